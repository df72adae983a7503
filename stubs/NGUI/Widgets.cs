// Stand-in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture, UI2DSprite, UIAtlas,
// UISpriteData, UIFont and NGUIText (NGUI, a commercial UI library, is not on this machine). Written from the game's
// callers. Nothing is drawn: a widget holds and reports its state (text, sprite, colour, alpha, depth, size, pivot),
// sizes itself from its image in MakePixelPerfect, and fits its BoxCollider in ResizeCollider.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One edge anchor: the edge follows target's edge, moved by absolute pixels.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public int absolute = 0;
	}

	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	/// <summary>The nearest UIRect above this one.</summary>
	public UIRect parent
	{
		get { return NGUITools.Search<UIRect>(transform.parent); }
	}

	// Anchors are kept as set; the layout they would drive is not rebuilt.
	public void ResetAnchors() { }
	public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	protected UIPanel mPanel;

	public bool autoResizeBoxCollider = false;

	/// <summary>Set by a change that NGUI would redraw.</summary>
	protected bool mChanged;

	public Color color { get { return mColor; } set { mColor = value; mChanged = true; } }
	public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; mChanged = true; } }
	public int depth { get { return mDepth; } set { mDepth = value; mChanged = true; } }

	public virtual int minWidth { get { return 2; } }
	protected virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(value, minWidth); mChanged = true; if (autoResizeBoxCollider) ResizeCollider(); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(value, minHeight); mChanged = true; if (autoResizeBoxCollider) ResizeCollider(); }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>The panel that draws this widget: set by the caller, or else the nearest UIPanel above.</summary>
	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = NGUITools.Search<UIPanel>(transform); return mPanel; }
		set { mPanel = value; }
	}

	public virtual Texture mainTexture { get { return null; } set { } }

	public void SetDimensions(int w, int h) { width = w; height = h; }

	/// <summary>Places the widget so its rectangle has the bottom-left corner (x, y) in the parent's space.</summary>
	public void SetRect(float x, float y, float w, float h)
	{
		Vector2 po = NGUIMath.GetPivotOffset(mPivot);
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Floor(x + w * po.x + 0.5f);
		pos.y = Mathf.Floor(y + h * po.y + 0.5f);
		transform.localPosition = pos;
		width = Mathf.FloorToInt(w + 0.5f);
		height = Mathf.FloorToInt(h + 0.5f);
	}

	public void ResizeCollider()
	{
		BoxCollider box = NGUITools.Own<BoxCollider>(gameObject);
		if (box == null) return;
		Vector2 po = NGUIMath.GetPivotOffset(mPivot);
		box.center = new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	public void SetDirty() { mChanged = true; }

	/// <summary>Sizes the widget to its image; the base widget has none.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}

	protected void SizeTo(float w, float h)
	{
		if (w > 0f && h > 0f) { width = Mathf.RoundToInt(w); height = Mathf.RoundToInt(h); }
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally }

	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;

	public Flip flip { get { return mFlip; } set { mFlip = value; mChanged = true; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); mChanged = true; } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; mChanged = true; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; mChanged = true; } }

	public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } set { } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sd = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sd != null) SizeTo(sd.width, sd.height);
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	// A placeholder prefab's texture widget (an image bundle's asset) shows a blank texture, as the prefab's own.
	public override Texture mainTexture
	{
		get
		{
			if (mTexture == null && gameObject != null && gameObject.IsPlaceholder) mTexture = new Texture2D(1, 1);
			return mTexture;
		}
		set { mTexture = value; mChanged = true; }
	}
	public Rect uvRect { get { return mRect; } set { mRect = value; mChanged = true; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null) SizeTo(mTexture.width * mRect.width, mTexture.height * mRect.height);
	}
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;

	/// <summary>A sprite to show from the next Update on.</summary>
	public Sprite nextSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; mChanged = true; } }
	public override Texture mainTexture { get { return mSprite != null ? mSprite.texture : null; } set { } }

	void Update()
	{
		if (nextSprite != null)
		{
			if (nextSprite != mSprite) sprite2D = nextSprite;
			nextSprite = null;
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mSprite != null) SizeTo(mSprite.rect.width, mSprite.rect.height);
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] int mFontSize = 16;
	[SerializeField] int mSpacingY = 0;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] Color mEffectColor = Color.black;

	/// <summary>The text as set: no font, so nothing is wrapped, encoded or shrunk.</summary>
	public string text { get { return mText; } set { mText = value ?? ""; mChanged = true; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; mChanged = true; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; mChanged = true; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; mChanged = true; } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; mChanged = true; } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; mChanged = true; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; mChanged = true; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; mChanged = true; } }

	/// <summary>Text processing needs a font; there is none, so the text stays as set.</summary>
	public void ProcessText() { }

	/// <summary>Hands this label's settings to NGUIText, which then measures text for it.</summary>
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
		NGUIText.rectWidth = mWidth;
		NGUIText.rectHeight = mHeight;
		NGUIText.finalLineHeight = mFontSize + mSpacingY;
		NGUIText.maxLines = mMaxLineCount;
	}
}

/// <summary>Measures text for the last label that called UpdateNGUIText: no glyphs here, so a character is
/// half the font size wide when it is ASCII and the full size otherwise, and lines break at rectWidth.</summary>
public static class NGUIText
{
	public static int fontSize = 16;
	public static int rectWidth = 1000000;
	public static int rectHeight = 1000000;
	public static int maxLines = 0;
	public static float finalLineHeight = 16f;

	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		float maxX = 0f, x = 0f;
		int lines = 1;
		foreach (char ch in text)
		{
			if (ch == '\n') { maxX = Mathf.Max(maxX, x); x = 0f; ++lines; continue; }
			float w = ch < 128 ? fontSize * 0.5f : fontSize;
			if (x > 0f && x + w > rectWidth) { maxX = Mathf.Max(maxX, x); x = 0f; ++lines; }
			x += w;
		}
		if (maxLines > 0 && lines > maxLines) lines = maxLines;
		return new Vector2(Mathf.Max(maxX, x), lines * finalLineHeight);
	}
}

public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
}

/// <summary>An atlas: the list of its sprites and its texture.</summary>
public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	public Texture texture;

	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sd in mSprites)
			if (sd != null && sd.name == name) return sd;
		return null;
	}
}

/// <summary>A bitmap font: used by the callers only as a reference to hand to labels.</summary>
public class UIFont : MonoBehaviour { }
