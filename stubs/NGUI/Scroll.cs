// Stand-in for NGUI's scrolling and layout components: UIScrollView, UIDragScrollView, UIGrid, UICenterOnChild,
// UIWrapContent, UIProgressBar, UISlider and UIScrollBar (NGUI, a commercial UI library, is not on this machine).
// Written from the game's callers. Content is measured from its widgets' rectangles; the view is the panel's clip
// region. Moving the view moves the panel's transform one way and its clip offset the other. A finger held on a
// UIDragScrollView (as UICamera delivers a drag: press, drag, release) moves its scroll view's content along the view's
// movement, and the release brings the content back within the view; a slider takes its press and drag.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }
	public enum DragEffect { None, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public float momentumAmount = 35f;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	[SerializeField] UIProgressBar mVerticalBar;
	UIPanel mPanel;
	bool mIgnoreCallbacks;
	EventDelegate mBarDelegate;
	bool mPressed;
	bool mDragged;

	/// <summary>The panel on the same object; a scroll view always has one, so it is added when missing.</summary>
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = NGUITools.Own<UIPanel>(gameObject) ?? gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool isDragging { get { return mPressed && mDragged; } }

	/// <summary>The bar that shows and sets the vertical position: 0 content top at the view top, 1 bottom at bottom.</summary>
	public UIProgressBar verticalScrollBar
	{
		get { return mVerticalBar; }
		set
		{
			if (mVerticalBar != null && mBarDelegate != null) mVerticalBar.onChange.Remove(mBarDelegate);
			mVerticalBar = value;
			if (mVerticalBar != null)
			{
				if (mBarDelegate == null) mBarDelegate = new EventDelegate(OnScrollBar);
				mVerticalBar.onChange.Add(mBarDelegate);
			}
		}
	}

	void Awake() { verticalScrollBar = mVerticalBar; }

	void OnScrollBar() { if (!mIgnoreCallbacks) UpdatePosition(); }

	/// <summary>Bounds are measured afresh on every use, so there is nothing to forget.</summary>
	public void InvalidateBounds() { }

	public void DisableSpring()
	{
		SpringPanel sp = NGUITools.Own<SpringPanel>(gameObject);
		if (sp != null) sp.enabled = false;
	}

	/// <summary>A finger put down on the content, or lifted: lifted, the content goes back within the view.</summary>
	public void Press(bool pressed)
	{
		mPressed = pressed;
		mDragged = false;
		if (pressed) DisableSpring();
		else if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(dragEffect == DragEffect.None);
	}

	/// <summary>The finger held on the content moved by delta (screen pixels, a UI unit each): the content follows it
	/// along the movement.</summary>
	public void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		mDragged = true;
		MoveRelative(new Vector3(movement == Movement.Horizontal ? delta.x : 0f, movement == Movement.Vertical ? delta.y : 0f, 0f));
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			panel.clipOffset = co;
		}
		UpdateScrollbars(false);
	}

	bool GetBounds(out Vector3 min, out Vector3 max)
	{
		return NGUIMath.CalculateRelativeWidgetBounds(transform, transform, out min, out max);
	}

	/// <summary>The view rectangle, softness taken off: min x, min y, max x, max y.</summary>
	Vector4 GetViewArea()
	{
		Vector4 cr = panel.finalClipRegion;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip) { hx -= panel.clipSoftness.x; hy -= panel.clipSoftness.y; }
		return new Vector4(cr.x - hx, cr.y - hy, cr.x + hx, cr.y + hy);
	}

	/// <summary>Moves the content back inside the view (spring unless instant). True when it had to move.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Vector3 min, max;
		if (panel == null || !GetBounds(out min, out max)) return false;
		Vector4 area = GetViewArea();
		Vector2 c = NGUIMath.ConstrainRect(min, max, new Vector2(area.x, area.y), new Vector2(area.z, area.w));
		if (movement != Movement.Horizontal) c.x = 0f;
		if (movement != Movement.Vertical) c.y = 0f;
		if (c.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			Vector3 pos = transform.localPosition + (Vector3)c;
			SpringPanel.Begin(panel.gameObject, new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z), 8f);
		}
		else
		{
			MoveRelative(c);
		}
		return true;
	}

	/// <summary>Scrolls to a place between the content's ends: x 0 left .. 1 right, y 0 top .. 1 bottom.</summary>
	void SetDragAmount(float x, float y)
	{
		Vector3 min, max;
		if (panel == null || !GetBounds(out min, out max)) return;
		Vector4 area = GetViewArea();
		float hx = (area.z - area.x) * 0.5f, hy = (area.w - area.y) * 0.5f;
		float cx = Mathf.LerpUnclamped(min.x + hx, max.x - hx, x);
		float cy = Mathf.LerpUnclamped(max.y - hy, min.y + hy, y);
		Vector3 rel = Vector3.zero;
		if (movement == Movement.Horizontal) rel.x = (area.x + hx) - cx;
		if (movement == Movement.Vertical) rel.y = (area.y + hy) - cy;
		MoveRelative(rel);
	}

	/// <summary>Scrolls to the start that contentPivot names (top-left by default).</summary>
	public void ResetPosition()
	{
		DisableSpring();
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		mIgnoreCallbacks = true;
		SetDragAmount(pv.x, 1f - pv.y);
		mIgnoreCallbacks = false;
	}

	/// <summary>Follows the scroll bar: moves the view to where the bar's value says.</summary>
	public void UpdatePosition()
	{
		if (mVerticalBar == null || movement != Movement.Vertical) return;
		mIgnoreCallbacks = true;
		SetDragAmount(0f, mVerticalBar.value);
		mIgnoreCallbacks = false;
	}

	public void UpdateScrollbars() { UpdateScrollbars(true); }

	/// <summary>Sets the bar's value from where the view now is on the content.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		Vector3 min, max;
		if (mVerticalBar == null || panel == null || !GetBounds(out min, out max)) return;
		Vector4 area = GetViewArea();
		float spare = (max.y - min.y) - (area.w - area.y);
		float v = spare > 0f ? (max.y - area.w) / spare : 0f;
		bool ignore = mIgnoreCallbacks;
		mIgnoreCallbacks = true;
		mVerticalBar.value = v;
		mIgnoreCallbacks = ignore;
	}
}

/// <summary>An object whose drags scroll the given view (the one above it when none is given).</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null) scrollView = NGUITools.Search<UIScrollView>(transform);
	}

	void OnPress(bool pressed) { if (scrollView != null) scrollView.Press(pressed); }

	void OnDrag(Vector2 delta) { if (scrollView != null) scrollView.Drag(delta); }
}

/// <summary>Lays its active children out in one row (Horizontal) or one column (Vertical) of cells.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start() { Reposition(); }

	/// <summary>The children that take a cell (the active ones), in cell order.</summary>
	public BetterList<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		BetterList<Transform> result = new BetterList<Transform>();
		foreach (Transform t in list) result.Add(t);
		return result;
	}

	public Transform GetChild(int index)
	{
		BetterList<Transform> list = GetChildList();
		return index >= 0 && index < list.size ? list[index] : null;
	}

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}

	public void Reposition()
	{
		BetterList<Transform> list = GetChildList();
		bool horizontal = arrangement == Arrangement.Horizontal;
		for (int i = 0; i < list.size; ++i)
		{
			Vector3 pos = list[i].localPosition;
			list[i].localPosition = horizontal ? new Vector3(i * cellWidth, 0f, pos.z) : new Vector3(0f, -i * cellHeight, pos.z);
		}
		if (pivot == UIWidget.Pivot.TopLeft || list.size == 0) return;

		// Shift the line of cells so that its pivot point, not its first cell, sits at the origin.
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		int last = list.size - 1;
		float fx = horizontal ? Mathf.Lerp(0f, last * cellWidth, po.x) : 0f;
		float fy = horizontal ? 0f : Mathf.Lerp(-last * cellHeight, 0f, po.y);
		for (int i = 0; i < list.size; ++i)
		{
			Vector3 pos = list[i].localPosition;
			list[i].localPosition = new Vector3(pos.x - fx, pos.y - fy, pos.z);
		}
	}
}

/// <summary>Springs the scroll view above so that a child of this object sits in the middle of the view.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	const float springStrength = 8f;
	public OnCenterCallback onCenter;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>Starts centred on the nearest child, unless CenterOn already picked one.</summary>
	void Start() { if (mCenteredObject == null) Recenter(); }

	/// <summary>Centres on the active child nearest the middle of the view.</summary>
	public void Recenter()
	{
		UIScrollView sv = NGUITools.Search<UIScrollView>(transform);
		UIPanel panel = sv != null ? sv.panel : null;
		if (panel == null) return;
		Vector4 cr = panel.finalClipRegion;
		Vector3 mid = new Vector3(cr.x, cr.y, 0f);
		Transform best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			Vector3 p = NGUIMath.ToSpace(t, panel.transform, Vector3.zero);
			p.z = 0f;
			float d = (p - mid).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.Search<UIScrollView>(transform);
		UIPanel panel = sv != null ? sv.panel : null;
		if (target != null && panel != null)
		{
			Vector4 cr = panel.finalClipRegion;
			Vector3 offset = NGUIMath.ToSpace(target, panel.transform, Vector3.zero) - new Vector3(cr.x, cr.y, 0f);
			if (sv.movement != UIScrollView.Movement.Horizontal) offset.x = 0f;
			if (sv.movement != UIScrollView.Movement.Vertical) offset.y = 0f;
			offset.z = 0f;
			SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, springStrength);
		}
		mCenteredObject = target != null ? target.gameObject : null;
		if (onCenter != null) onCenter(mCenteredObject);
	}
}

/// <summary>Lines its children up itemSize apart along the scroll direction and moves those that fall more than
/// half the row's length from the middle of the view to the other end, so the row seems endless.</summary>
public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
	/// <summary>Whether Start sorts the children before the first wrap.</summary>
	public bool initSort = true;

	void Start()
	{
		if (initSort) SortBasedOnScrollMovement();
		WrapContent();
	}

	bool Horizontal(out UIPanel panel)
	{
		UIScrollView sv = NGUITools.Search<UIScrollView>(transform);
		panel = sv != null ? sv.panel : NGUITools.Search<UIPanel>(transform);
		return sv == null || sv.movement == UIScrollView.Movement.Horizontal;
	}

	List<Transform> Children()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i) list.Add(transform.GetChild(i));
		return list;
	}

	/// <summary>Orders the children by position (left to right, or top to bottom) and puts them itemSize apart.</summary>
	public void SortBasedOnScrollMovement()
	{
		UIPanel panel;
		bool horizontal = Horizontal(out panel);
		List<Transform> list = Children();
		if (horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < list.Count; ++i)
		{
			Vector3 pos = list[i].localPosition;
			list[i].localPosition = horizontal ? new Vector3(i * itemSize, 0f, pos.z) : new Vector3(0f, -i * itemSize, pos.z);
		}
	}

	public void WrapContent()
	{
		UIPanel panel;
		bool horizontal = Horizontal(out panel);
		List<Transform> list = Children();
		if (panel == null || list.Count == 0 || itemSize <= 0) return;
		Vector4 cr = panel.finalClipRegion;
		Vector3 mid = new Vector3(cr.x, cr.y, 0f) - NGUIMath.ToSpace(transform, panel.transform, Vector3.zero);
		float extents = itemSize * list.Count * 0.5f;
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			float d = horizontal ? pos.x - mid.x : pos.y - mid.y;
			float shift = d < -extents ? extents * 2f : d > extents ? -extents * 2f : 0f;
			if (shift == 0f) continue;
			if (horizontal) pos.x += shift; else pos.y += shift;
			t.localPosition = pos;
		}
	}
}

/// <summary>A value 0..1 shown by a foreground widget; onChange runs when the value changes.</summary>
public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
	public delegate void OnDragFinished();

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public FillDirection fillDirection = FillDirection.LeftToRight;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnDragFinished onDragFinished;

	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			ForceUpdate();
			EventDelegate.Execute(onChange);
		}
	}

	public float alpha
	{
		get
		{
			if (foregroundWidget != null) return foregroundWidget.alpha;
			return backgroundWidget != null ? backgroundWidget.alpha : 1f;
		}
		set
		{
			if (foregroundWidget != null) foregroundWidget.alpha = value;
			if (backgroundWidget != null) backgroundWidget.alpha = value;
		}
	}

	/// <summary>Shows the value on the foreground: a sprite's fill amount.</summary>
	public void ForceUpdate()
	{
		UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
		if (sprite != null) sprite.fillAmount = mValue;
	}
}

/// <summary>A touch on it sets the value from the touch point, along the foreground (or the background) widget; the drag
/// follows the finger, and the release fires onDragFinished.</summary>
public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }

	void OnPress(bool pressed)
	{
		value = ScreenToValue(UICamera.lastTouchPosition);
		if (!pressed && onDragFinished != null) onDragFinished();
	}

	void OnDrag(Vector2 delta) { value = ScreenToValue(UICamera.lastTouchPosition); }

	float ScreenToValue(Vector2 screen)
	{
		UIWidget w = foregroundWidget != null ? foregroundWidget : backgroundWidget;
		if (w == null) return value;
		// the UI's units are screen pixels, counted from where the widget's point is on the screen
		return (screen.x - UICamera.ScreenPosition(w.gameObject).x) / w.width + NGUIMath.GetPivotOffset(w.pivot).x;
	}
}

public class UIScrollBar : UISlider { }
