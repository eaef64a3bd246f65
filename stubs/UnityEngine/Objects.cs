// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and the built-in components): no renderer, no audio, no physics beyond
// the sphere triggers of Engine. Objects live in Engine's scene list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : false; }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Clones a GameObject with its components and children; for a component, the clone's one.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Engine.Clone(source, position, rotation);
			if (original is GameObject) return copy;
			return copy.GetComponent(original.GetType());
		}

		// Takes effect at the end of the frame; a component takes its object with it.
		public static void Destroy(Object o)
		{
			if (!o) return;
			// Destroying a component removes its whole GameObject and its children, unlike the
			// engine, which removes only that component.
			Engine.destroyQueue.Add(o as GameObject ?? ((Component)o).gameObject);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Only components are collected, so asking for GameObject gives an empty array, unlike the
		/// engine.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (go && go.active)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		public static void DontDestroyOnLoad(Object o)
		{
			(o as GameObject ?? ((Component)o).gameObject).keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep;
		public string tag = "Untagged";
		public bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		internal GameObject() { }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Component AddComponent(Type type)
		{
			// No Awake or OnEnable runs here, unlike the engine's AddComponent, which runs them at
			// once; objects built outside a level load or Instantiate are never woken.
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, true); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, true); }

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(go => go && go.active && go.name == name);
		}

		public static GameObject FindWithTag(string tag)
		{
			return Engine.objects.Find(go => go && go.active && go.tag == tag);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		internal virtual Component Copy(GameObject owner)
		{
			// MemberwiseClone copies every field, including private and non-serialized ones, where
			// the engine's Instantiate carries over only serialized fields.
			Component c = (Component)MemberwiseClone();
			c.go = owner;
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Run(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.Run(this, routine, null); }

		// Calls the method by name; one that is no iterator just runs once.
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Engine.Invoke(this, methodName) as IEnumerator;
			return routine == null ? null : Engine.Run(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.routines)
				if (c.owner == this && c.methodName == methodName) c.done = true;
		}
	}

	public class Transform : Component
	{
		Vector3 localPosition;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Scale is ignored, so a parent's localScale never moves or stretches its children's
			// positions as it does in the engine.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

		// Keeps the world position and rotation, as the engine does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public void Translate(Vector3 v) { position = position + rotation * v; }
		public void Rotate(Vector3 euler) { localRot = localRot * Quaternion.Euler(euler); }

		internal override Component Copy(GameObject owner)
		{
			Transform t = (Transform)base.Copy(owner);
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Material : Object { }

	public class Light : Behaviour { }

	public class Camera : Behaviour { }

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	// A sphere trigger: Engine reports overlaps that start and end with OnTriggerEnter/OnTriggerExit.
	public class Collider : Component
	{
		public float radius = 1;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		bool playing;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Nothing is heard, and isPlaying stays true until Stop, whereas the engine's turns false
		/// when the clip ends.
		/// </summary>
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class TextAsset : Object
	{
		public string text;
	}
}
