// Stand-in for the NGUI menu widgets: a label's text, a slider's value and a popup list's selection
// (a change is sent to the eventReceiver as the real widgets do), and the two button helpers that
// act on OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float value = 1;

	public float sliderValue
	{
		get { return value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == this.value) return;
			this.value = v;
			if (eventReceiver != null) Engine.Send(eventReceiver, functionName, v, true, false);
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public List<string> items = new List<string>();
	string selected;

	public string selection
	{
		get { return selected; }
		set
		{
			if (value == selected) return;
			selected = value;
			if (eventReceiver != null) Engine.Send(eventReceiver, functionName, value, true, false);
		}
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	public void OnClick() { target.SendMessage(functionName); }
}

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	public void OnClick() { target.SetActiveRecursively(state); }
}
