// Stand-in for the NGUI widget kit: widgets, event listener, input, toggles, tables, panels,
// scroll views, tweens that run over their duration and then call onFinished, and NGUITools.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	Callback callback;
	public EventDelegate(Callback call) { callback = call; }

	public static void Set(List<EventDelegate> list, Callback call) { list.Clear(); list.Add(new EventDelegate(call)); }
	public static bool IsValid(List<EventDelegate> list) { return list != null && list.Count > 0; }
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToList()) d.callback();
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l ?? go.AddComponent<UIEventListener>();
	}
}

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
	public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget { public string text = ""; }

public class UITexture : UIWidget { public Texture mainTexture; }

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UIButton : MonoBehaviour { public bool isEnabled = true; }

public class UIProgressBar : UIWidget { public float value; }

public class UIDragScrollView : MonoBehaviour { }

public class UIRoot : MonoBehaviour { public int activeHeight = 1136; }

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// Always returns Camera.main in this stub, unlike NGUI, where it is the camera that handled
	/// the current event.
	/// </summary>
	public static Camera currentCamera { get { return Camera.main; } }
}

public class UIToggle : MonoBehaviour
{
	public bool value;
	/// <summary>
	/// Only stores the state in this stub, unlike NGUI, whose toggles also notify onChange and
	/// update their group.
	/// </summary>
	public void Set(bool state) { value = state; }
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool isSelected;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string _value = "";
	string defaultText;
	/// <summary>
	/// Setting the value shows it on the label and calls onChange, as typing does; an empty value
	/// shows the label's first text, the default.
	/// </summary>
	public string value
	{
		get { return _value; }
		set
		{
			_value = value ?? "";
			if (label != null)
			{
				if (defaultText == null) defaultText = label.text;
				label.text = _value == "" ? defaultText : _value;
			}
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIPanel : UIWidget
{
	public Vector2 clipOffset;
}

/// <summary>A drag with the mouse held moves the list: the panel's clip offset follows the pointer.</summary>
public class UIScrollView : MonoBehaviour
{
	float lastY;
	bool dragging;
	public void ResetPosition() { GetComponent<UIPanel>().clipOffset = new Vector2(0, 0); }
	/// <summary>
	/// Does nothing in this stub, unlike NGUI, where it updates the scroll bars to the current
	/// position.
	/// </summary>
	public void UpdatePosition() { }
	void Update()
	{
		if (!Input.GetMouseButton(0)) { dragging = false; return; }
		float y = Input.mousePosition.y;
		if (dragging)
		{
			UIRoot root = (UIRoot)Object.FindObjectOfType(typeof(UIRoot));
			float scale = root == null ? 1 : (float)Screen.height / root.activeHeight;
			UIPanel panel = GetComponent<UIPanel>();
			float off = panel.clipOffset.y - (y - lastY) / scale;
			panel.clipOffset = new Vector2(panel.clipOffset.x, off > 0 ? 0 : off);
		}
		dragging = true;
		lastY = y;
	}
}

/// <summary>Stacks its active children from the top, each by its widget's height.</summary>
public class UITable : MonoBehaviour
{
	public bool repositionNow;
	public void Reposition()
	{
		float y = 0;
		foreach (Transform c in Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i)))
		{
			if (!c.gameObject.activeSelf) continue;
			UIWidget w = c.GetComponent<UIWidget>();
			float h = w != null ? w.height : 0;
			c.localPosition = new Vector3(c.localPosition.x, y - h / 2, 0);
			y -= h;
		}
	}
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor, direction;
	protected abstract void Apply(float f);
	protected virtual void Begin() { }

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }
	void Play(float dir)
	{
		direction = dir;
		enabled = true;
		if (dir > 0) { factor = 0; Begin(); }
		if (duration <= 0) Finish();
	}
	public void ResetToBeginning() { factor = 0; Apply(0); }

	void Update()
	{
		if (direction == 0) return;
		factor += Time.deltaTime / duration * direction;
		if (factor >= 1 || factor <= 0) Finish(); else Apply(factor);
	}

	void Finish()
	{
		factor = direction > 0 ? 1 : 0;
		Apply(factor);
		direction = 0;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Begin() { from = transform.localPosition; }
	protected override void Apply(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
	/// <summary>
	/// Changes no alpha in this stub, unlike NGUI, which sets the widget's or panel's alpha.
	/// </summary>
	protected override void Apply(float f) { }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Apply(float f) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }
}

public static class NGUITools
{
	/// <summary>A live copy of the prefab under the parent, named as the prefab.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		// Only the name and parent are set in this stub, unlike NGUI, which also takes the
		// parent's layer and resets local position, rotation and scale.
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		go.transform.parent = parent.transform;
		return go;
	}
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static void Destroy(Object o) { if (o != null) Object.Destroy(o); }
}
