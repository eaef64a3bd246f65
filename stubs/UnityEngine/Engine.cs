// Stand-in for the game engine's player loop, and the host's handle on it (not engine API): the
// example and the tests register level builders, load levels, step frames, set the platform, the
// screen, keys and touches, and list the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 1f / 60;
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string deviceModel = "PC";
		public static int screenWidth = 800, screenHeight = 480;
		public static int rearWidth = 966, rearHeight = 360;
		public static HashSet<string> keys = new HashSet<string>();
		public static List<Touch> touches = new List<Touch>(), rearTouches = new List<Touch>();
		public static System.Random random = new System.Random();
		public static bool quit;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyQueue = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static string pendingLevel;
		static int frame;
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string, bool), MethodInfo[]> methods = new Dictionary<(Type, string, bool), MethodInfo[]>();

		public static void RegisterLevel(string name, Action builder) { levels[name] = builder; }
		public static bool HasLevel(string name) { return levels.ContainsKey(name); }
		internal static void QueueLevel(string name) { pendingLevel = name; }

		// Destroys what is not kept, builds the level, then wakes every object that has not woken.
		public static void LoadLevel(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go && !Root(go).keep) Destroy(go);
			levels[name]();
			// Inactive objects are woken here too, and OnEnable and OnDisable are never called,
			// whereas the engine runs Awake only on active objects and follows it with OnEnable.
			foreach (GameObject go in objects.ToArray()) Wake(go);
		}

		// Takes prefabs out of the scene: they are only cloned.
		public static GameObject Prefab(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		public static void Step()
		{
			frame++;
			// Every frame lasts exactly frameTime scaled by timeScale, where the engine measures
			// the real time between frames; at timeScale 1, sixty steps make one second.
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Component[] live = Live();
			foreach (Behaviour b in live.OfType<Behaviour>())
				if (b.enabled && !b.started && b.gameObject.active && b)
				{
					b.started = true;
					Call(b, "Start", null, false);
				}
			Triggers(live.OfType<Collider>());
			foreach (Behaviour b in live.OfType<Behaviour>())
				if (b.enabled && b.started && b.gameObject.active && b) Call(b, "Update", null, false);
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.owner && (c.waitFor == null || c.waitFor.done) && (c.wakeFrame != 0 ? frame >= c.wakeFrame : Due(c.wakeTime))) Resume(c);
			routines.RemoveAll(c => c.done || !c.owner);
			foreach (GameObject go in destroyQueue.ToArray()) Destroy(go);
			destroyQueue.Clear();
			foreach (List<Touch> list in new[] { touches, rearTouches })
			{
				list.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
				for (int i = 0; i < list.Count; i++) list[i] = new Touch(list[i].fingerId, TouchPhase.Stationary, list[i].position);
			}
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				LoadLevel(name);
			}
		}

		// Whether that much game time has passed; a frame's rounding does not count against it.
		internal static bool Due(float time) { return Time.time >= time - 1e-4f; }

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - frameTime / 2 && !quit; t += frameTime) Step();
		}

		// The end of the program: OnApplicationQuit everywhere, then the prefs are written.
		public static void Quit()
		{
			foreach (GameObject go in objects.ToArray()) Send(go, "OnApplicationQuit", null, false, false);
			PlayerPrefs.Save();
		}

		// A clean engine for a new run; the prefs file goes too unless kept.
		public static void Reset(bool keepPrefs)
		{
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			overlaps.Clear();
			pendingLevel = null;
			keys.Clear();
			touches.Clear();
			rearTouches.Clear();
			quit = false;
			platform = RuntimePlatform.WindowsPlayer;
			deviceModel = "PC";
			Time.time = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			ZeemoteInput.Reset();
			PlayerPrefs.Reset(keepPrefs);
		}

		// Each visible active object with its position and any label text; repeats are counted.
		public static string Describe()
		{
			StringBuilder sb = new StringBuilder();
			string last = null;
			int repeats = 0;
			foreach (GameObject go in objects)
			{
				if (!go || !Visible(go.transform)) continue;
				string text = null;
				foreach (Component c in go.components)
				{
					if (c is UILabel) text = ((UILabel)c).text;
					if (c is exSpriteFont) text = ((exSpriteFont)c).text;
				}
				if (text == null && go.name == last) { repeats++; continue; }
				if (repeats > 0) sb.AppendLine("  ... and " + repeats + " more " + last);
				repeats = 0;
				last = go.name;
				sb.AppendLine(go.name + " " + go.transform.position + (text == null ? "" : " \"" + text.Replace("\n", "\\n") + "\""));
			}
			if (repeats > 0) sb.AppendLine("  ... and " + repeats + " more " + last);
			return sb.ToString();
		}

		static bool Visible(Transform t)
		{
			Renderer r = t.gameObject.renderer;
			for (; t != null; t = t.parent)
				if (!t.gameObject.active) return false;
			return r == null || r.enabled;
		}

		static GameObject Root(GameObject go)
		{
			Transform t = go.transform;
			while (t.parent != null) t = t.parent;
			return t.gameObject;
		}

		static Component[] Live()
		{
			return objects.Where(go => go.active).SelectMany(go => go.components).ToArray();
		}

		static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (!c.awoken && go)
				{
					c.awoken = true;
					Call(c, "Awake", null, false);
				}
		}

		static void Destroy(GameObject go)
		{
			if (!go) return;
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
			foreach (Component c in go.components) Call(c, "OnDestroy", null, false);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			Func<object, object> remap = v => v is Object && map.ContainsKey((Object)v) ? map[(Object)v] : v;
			foreach (Object o in map.Values.ToArray())
			{
				if (!(o is Component) || o is Transform) continue;
				for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(o);
						if (v is Object[])
						{
							Array a = (Array)((Array)v).Clone();
							for (int i = 0; i < a.Length; i++) a.SetValue(remap(a.GetValue(i)), i);
							f.SetValue(o, a);
						}
						else f.SetValue(o, remap(v));
					}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject go in map.Values.OfType<GameObject>().ToArray()) Wake(go);
			return copy;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject();
			copy.name = source.name;
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				Component cc = c.Copy(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.transform = (Transform)map[source.transform];
			objects.Add(copy);
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parent = copy.transform;
			}
			return copy;
		}

		// The engine's SendMessage: every script on the object with a method of that name.
		internal static void Send(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) received |= Call(c, name, value, hasValue);
			if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static object Invoke(MonoBehaviour b, string name)
		{
			object result = null;
			Call(b, name, null, false, r => result = r);
			return result;
		}

		static bool Call(Component c, string name, object value, bool hasValue, Action<object> result = null)
		{
			MethodInfo[] found = Methods(c.GetType(), name, hasValue);
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value) && !(value is IConvertible)) continue;
				object[] args = ps.Length == 0 ? null : new[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
				try
				{
					object r = m.Invoke(c, args);
					if (r is IEnumerator && result == null) Run((MonoBehaviour)c, (IEnumerator)r, null);
					if (result != null) result(r);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException.ToString());
				}
				return true;
			}
			return false;
		}

		static MethodInfo[] Methods(Type type, string name, bool hasValue)
		{
			MethodInfo[] found;
			if (!methods.TryGetValue((type, name, hasValue), out found))
			{
				found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && (m.GetParameters().Length == 0 || (hasValue && m.GetParameters().Length == 1)))
					.OrderByDescending(m => m.GetParameters().Length).ToArray();
				methods[(type, name, hasValue)] = found;
			}
			return found;
		}

		// Coroutines run at once to their first yield.
		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			routines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
				c.done = true;
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			// A yielded coroutine is waited for until it ends.
			c.waitFor = c.routine.Current as Coroutine;
			c.wakeFrame = wait == null ? frame + 1 : 0;
			c.wakeTime = wait == null ? 0 : Time.time + wait.seconds;
		}

		// Sphere triggers: sorted on x so that only neighbours are measured.
		static void Triggers(IEnumerable<Collider> colliders)
		{
			// Any two overlapping spheres under different roots get the trigger messages, with no
			// isTrigger flag or Rigidbody needed as the engine requires; Rigidbody here only holds
			// isKinematic.
			Collider[] all = colliders.OrderBy(c => c.transform.position.x - c.radius).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
			{
				Vector3 p = all[i].transform.position;
				for (int j = i + 1; j < all.Length && all[j].transform.position.x - all[j].radius <= p.x + all[i].radius; j++)
				{
					if (Root(all[i].gameObject) == Root(all[j].gameObject)) continue;
					if (Vector3.Distance(p, all[j].transform.position) > all[i].radius + all[j].radius) continue;
					(Collider, Collider) pair = all[i].GetHashCode() < all[j].GetHashCode() ? (all[i], all[j]) : (all[j], all[i]);
					now.Add(pair);
					if (!overlaps.Contains(pair)) Touching(pair, "OnTriggerEnter");
				}
			}
			foreach ((Collider, Collider) pair in overlaps)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2) Touching(pair, "OnTriggerExit");
			overlaps = now;
		}

		static void Touching((Collider, Collider) pair, string message)
		{
			Send(pair.Item1.gameObject, message, pair.Item2, true, false);
			Send(pair.Item2.gameObject, message, pair.Item1, true, false);
		}
	}
}
