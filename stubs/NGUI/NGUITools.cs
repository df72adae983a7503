// Stand-in for NGUI's NGUITools and NGUIMath (NGUI, a commercial UI library, is not on this machine). Written from
// the game's callers: adding children and widgets, destroying with an immediate detach, finding a component above,
// the spring interpolation, plus the geometry the scroll views need (pivot offsets, widget bounds, constraints).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of prefab under parent, at the parent's origin with unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	/// <summary>A new child object of go carrying a 100x100 T drawn above the widgets already under go.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		GameObject child = new GameObject(typeof(T).Name);
		Transform t = child.transform;
		t.parent = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		T widget = child.AddComponent<T>();
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
			depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	/// <summary>Destroys obj; a GameObject leaves its parent at once, so childCount drops before the frame ends.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	/// <summary>The first T on trans or above it. When there is none, trans is asked for one, which a placeholder
	/// (an object standing in for missing scene data) answers by adding it.</summary>
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		T comp = Search<T>(trans);
		return comp != null || trans == null ? comp : trans.GetComponent<T>();
	}

	/// <summary>The first T on trans or above it, or null; never adds one.</summary>
	internal static T Search<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = Own<T>(t.gameObject);
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>The T on go itself, or null; unlike GetComponent, a placeholder does not add one.</summary>
	internal static T Own<T>(GameObject go) where T : Component
	{
		T[] all = go.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}
}

public static class NGUIMath
{
	/// <summary>Moves from toward to as a spring of the given strength would over deltaTime seconds: each
	/// millisecond covers strength/1000 of the distance left.</summary>
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float keep = Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
		return to + (from - to) * keep;
	}

	/// <summary>Where the pivot sits inside a rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
	internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		float x = 0.5f, y = 0.5f;
		if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.BottomLeft) x = 0f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) x = 1f;
		if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) y = 1f;
		else if (pv == UIWidget.Pivot.BottomLeft || pv == UIWidget.Pivot.Bottom || pv == UIWidget.Pivot.BottomRight) y = 0f;
		return new Vector2(x, y);
	}

	/// <summary>A point p given in t's space, expressed in space's space.</summary>
	internal static Vector3 ToSpace(Transform t, Transform space, Vector3 p)
	{
		for (; t != null && t != space; t = t.parent)
			p = t.localRotation * Vector3.Scale(p, t.localScale) + t.localPosition;
		if (t == space || space == null) return p;
		return space.InverseTransformPoint(p);
	}

	/// <summary>Min and max corners, in relativeTo's space, of the enabled widgets under content (content
	/// included). False when there is none.</summary>
	internal static bool CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, out Vector3 min, out Vector3 max)
	{
		min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		bool any = false;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled || !w.gameObject.activeInHierarchy) continue;
			Vector2 po = GetPivotOffset(w.pivot);
			float x0 = -po.x * w.width, y0 = -po.y * w.height;
			Vector3[] corners = { new Vector3(x0, y0), new Vector3(x0, y0 + w.height), new Vector3(x0 + w.width, y0 + w.height), new Vector3(x0 + w.width, y0) };
			foreach (Vector3 c in corners)
			{
				Vector3 v = ToSpace(w.transform, relativeTo, c);
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			any = true;
		}
		return any;
	}

	/// <summary>The smallest move that brings the content rectangle inside the area, or, when the content is the
	/// larger, that leaves no part of the area uncovered.</summary>
	internal static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float extraX = (maxRect.x - minRect.x) - (maxArea.x - minArea.x);
		float extraY = (maxRect.y - minRect.y) - (maxArea.y - minArea.y);
		if (extraX > 0f) { minArea.x -= extraX; maxArea.x += extraX; }
		if (extraY > 0f) { minArea.y -= extraY; maxArea.y += extraY; }
		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}
}
