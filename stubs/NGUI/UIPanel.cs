// Stand-in for NGUI's UIPanel, UIDrawCall.Clipping and UIRoot (NGUI, a commercial UI library, is not on this machine).
// Written from the game's callers. A panel draws nothing: it keeps its widgets, alpha, depth, sorting order and its
// clip region (baseClipRegion moved by clipOffset, softened by clipSoftness), from which it reports its view size and
// corners; scroll views and springs move it by changing the transform and the clip offset in opposite directions.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	readonly List<UIWidget> mWidgets = new List<UIWidget>();

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

	/// <summary>Centre x, y and size z, w of the clip rectangle, before the clip offset.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	/// <summary>The clip rectangle where the view is now: baseClipRegion moved by clipOffset. Without clipping,
	/// the screen centred on the panel.</summary>
	internal Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			if (mClipping == UIDrawCall.Clipping.None) return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
		}
	}

	public int width { get { return Mathf.RoundToInt(GetViewSize().x); } }
	public int height { get { return Mathf.RoundToInt(GetViewSize().y); } }

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}

	/// <summary>Corners of the view in the panel's space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	/// <summary>Makes the clip rectangle width x height, centred on (x, y).</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		mClipRange = new Vector4(x, y, Mathf.Max(0f, width), Mathf.Max(0f, height));
	}

	public void AddWidget(UIWidget w)
	{
		if (w != null && !mWidgets.Contains(w)) mWidgets.Add(w);
	}

	public void RemoveWidget(UIWidget w)
	{
		mWidgets.Remove(w);
	}

	// Nothing is drawn, so there is nothing to rebuild.
	public void Refresh() { }
	public void SetDirty() { }
}

/// <summary>The root of a UI: how tall the virtual screen is.</summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}
