// Stand-in for NGUI's input side: UICamera (which turns touches into OnPress/OnClick messages), UIInput, UIButtonActivate and
// UIButtonScale (NGUI, a commercial UI library, is not on this machine). Written from the game's callers. There is no
// touch screen: the host calls UICamera.Click(go) for a tap typed on standard input, and the click reaches go's
// components as NGUI would deliver a tap on it; from Press to Release a finger is held on Input at go's screen position,
// and Drag moves it, delivering OnDrag.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Screen position of the last touch.</summary>
	public static Vector2 lastTouchPosition = Vector2.zero;

	/// <summary>The object that was last pressed.</summary>
	public static GameObject selectedObject;

	/// <summary>A tap on go within one frame: Press, then Release. An object that is not active in the hierarchy
	/// cannot be touched and gets nothing.</summary>
	public static void Click(GameObject go)
	{
		if (Press(go)) Release(go);
	}

	/// <summary>The touch going down on go (a tap's first frame); false where go cannot be touched (inactive, or its
	/// collider switched off: a touch's raycast passes through it).</summary>
	public static bool Press(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider hit = go.FindComponent(typeof(Collider)) as Collider;
		if (hit != null && !hit.enabled) return false;
		selectedObject = go;
		lastTouchPosition = ScreenPosition(go);
		// The finger is on the screen where the object is, for the tap's frames: code that reads Input sees it there.
		if (sFingers.ContainsKey(go)) Input.ReleaseTouch(sFingers[go]);
		sFingers[go] = Input.PressTouch(lastTouchPosition);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	static readonly Dictionary<GameObject, int> sFingers = new Dictionary<GameObject, int>();

	/// <summary>Where go is on the screen: its position seen through the camera drawn last (the highest depth), as the UI's
	/// camera is. (Also the host's, for what its "look" writes out.)</summary>
	public static Vector2 ScreenPosition(GameObject go)
	{
		Camera cam = null;
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
			if (o is Camera c && c.enabled && c.gameObject.activeInHierarchy && (cam == null || c.depth > cam.depth)) cam = c;
		if (cam == null) return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		return new Vector2(p.x, p.y);
	}

	static readonly HashSet<GameObject> sDragged = new HashSet<GameObject>();

	/// <summary>The finger held on go (since Press) moved to a screen point: OnDrag(delta) to go, as NGUI delivers a drag.</summary>
	public static void Drag(GameObject go, Vector2 to)
	{
		int finger;
		if (go == null || !sFingers.TryGetValue(go, out finger)) return;
		Vector2 delta = to - lastTouchPosition;
		lastTouchPosition = to;
		Input.MoveTouch(finger, to);
		sDragged.Add(go);
		if (go.activeInHierarchy) go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The touch coming up on go a frame later, as a finger's tap does: OnPress(false), then OnClick() (none after a drag).</summary>
	public static void Release(GameObject go)
	{
		int finger;
		// the finger comes up even where the object went away under it (a tap whose press changed the scene)
		if ((object)go != null && sFingers.TryGetValue(go, out finger))
		{
			sFingers.Remove(go);
			Input.ReleaseTouch(finger);
		}
		bool dragged = (object)go != null && sDragged.Remove(go);
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (!dragged) go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A text field: holds its value and shows it on its label; onSubmit runs on a submitted entry.</summary>
public class UIInput : MonoBehaviour
{
	public enum OnReturnKey { Default, Submit, NewLine }

	public UILabel label;
	public int characterLimit = 0;
	public bool hideInput = false;
	public OnReturnKey onReturnKey = OnReturnKey.Default;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}

	/// <summary>Nothing holds the keyboard focus here, so there is nothing to let go of.</summary>
	public void RemoveFocus() { }
}

/// <summary>Scales tweenTarget while the object is pressed (and hovered), back again on release.</summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted;

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnDisable()
	{
		if (mStarted && tweenTarget != null) tweenTarget.localScale = mScale;
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Start();
		tweenTarget.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
	}

	void OnHover(bool isOver)
	{
		if (!enabled) return;
		Start();
		tweenTarget.localScale = isOver ? Vector3.Scale(mScale, hover) : mScale;
	}
}

/// <summary>A click sets target active (state true) or inactive: a scene's button that opens or shuts a window.</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick() { if (target != null) target.SetActive(state); }
}
