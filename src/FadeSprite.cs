/*
 * Drives a full-screen tinted overlay. Awake builds a white sprite on the attached UI2DSprite and
 * tints it black or white at zero alpha, and Start sizes the sprite and its collider to the screen
 * plus a margin. Callers then change the alpha directly through Fade, or start TweenAlpha tweens
 * in one of two ways. FadeIn and FadeOut keep their tween in m_TweenAlpha for IsEnd and IsFade.
 * appear and disappear go through tweenAlpha, which tracks its own tweener and status and runs a
 * completion callback. Awake must run first, because most members use m_2dSprite.
 */
using UnityEngine;

public class FadeSprite : MonoBehaviour {

    /// <summary>
    /// These are used only by appear and disappear, which tween between alpha 0 and 0.7 over 0.1
    /// seconds.
    /// </summary>
    private const float cDefaultDuration = 0.1f;
    private const float cDefaultAlpha = 0.7f;

    public enum FadeColor
    {
        Black,
        White,
    }

    [SerializeField]
    FadeColor m_FadeColor;  //黒か白か

    [SerializeField]
    UI2DSprite m_Sprite;    //Spriteのラベル

    /// <summary>
    /// Fetched by GetComponent in CreateTexture, separately from the serialized m_Sprite that Depth
    /// reads and writes.
    /// </summary>
    UI2DSprite m_2dSprite;  //UI2Dのスプライト
    BoxCollider m_Collider; //Boxコライダー

    [SerializeField]
    float m_BaseFadeSecond = 0.2f;

    /// <summary>
    /// Holds the last tween started by FadeIn or FadeOut; it stays null until one runs, and IsEnd
    /// and IsFade treat null as no fade.
    /// </summary>
    TweenAlpha m_TweenAlpha;

    public int Depth
    {
        get
        {
            return m_Sprite.depth;
        }
        set
        {
            m_Sprite.depth = value;
        }
    }

    public void Fade(float alpha)
    {
        // Keeps the current RGB tint and replaces only alpha, then marks the widget dirty so the
        // change is redrawn.
        m_2dSprite.color = new Color(m_2dSprite.color.r, m_2dSprite.color.g, m_2dSprite.color.b, alpha);
        m_2dSprite.SetDirty();
    }

    // alpha 1->0
    public void FadeIn()
    {
        FadeIn(m_BaseFadeSecond);
    }
    public void FadeIn(float second, float alpha = 0.0f)
    {
        // Snaps to opaque first, so the tween always runs from 1 to the target whatever the
        // current alpha is.
        Fade(1.0f);
        m_TweenAlpha = TweenAlpha.Begin(this.gameObject, second, alpha);
    }

    // alpha 0->1
    public void FadeOut()
    {
        FadeOut(m_BaseFadeSecond);
    }
    public void FadeOut(float second, float alpha = 1.0f)
    {
        // Snaps to transparent first, so the tween always runs from 0 to the target.
        Fade(0.0f);
        m_TweenAlpha = TweenAlpha.Begin(this.gameObject, second, alpha);
    }

    /// <summary>
    /// フェードが終わっているかどうか
    /// </summary>
    public bool IsEnd()
    {
        if (m_TweenAlpha == null)
        {
            return true;
        }
        // The tween counts as finished once its component has disabled itself.
        return (!m_TweenAlpha.enabled);
    }

    /// <summary>
    /// フェードしているかどうか
    /// </summary>
    public bool IsFade()
    {
        if (m_TweenAlpha == null)
        {
            return false;
        }

        // Stays true after the tween ends whenever the overlay is left with any alpha, for example
        // after FadeOut.
        return m_2dSprite.color.a > 0.0f;
    }

    public void SetColor(FadeColor color)
    {
        m_FadeColor = color;

        // Before Awake, m_2dSprite is null, so only the choice is stored and CreateTexture applies
        // it later.
        if (m_2dSprite != null)
        {
            if (m_FadeColor == FadeColor.Black)
            {
                m_2dSprite.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            }
            else if (m_FadeColor == FadeColor.White)
            {
                m_2dSprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
        }           
    }

    public void SetDepth(int depth)
    {
        m_2dSprite.depth = depth;
    }

    void CreateTexture()
    {
        // A point-filtered, all-white 2x2 texture lets the widget colour alone decide the tint.
        var texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        texture.filterMode = FilterMode.Point;
        texture.SetPixel(0, 0, Color.white);
        texture.SetPixel(0, 1, Color.white);
        texture.SetPixel(1, 0, Color.white);
        texture.SetPixel(1, 1, Color.white);
        texture.Apply();
        m_2dSprite = gameObject.GetComponent<UI2DSprite>();
        m_2dSprite.sprite2D = Sprite.Create(texture, new Rect(0, 0, 2, 2), new Vector2());
        if (m_FadeColor == FadeColor.Black)
        {
            m_2dSprite.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        }
        else if (m_FadeColor == FadeColor.White)
        {
            m_2dSprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        m_Collider = gameObject.GetComponent<BoxCollider>();
    }

    void Awake()
    {
        CreateTexture();
        // Applies the serialized colour after creation.
        SetColor(m_FadeColor);
    }


    void Start()
    {
        // The 32-unit margin overshoots the screen edges; for example, a width of 1280 gives 1312.
        m_2dSprite.width = dataContainer.ScreenWidth + 32;
        m_2dSprite.height = dataContainer.ScreenHeight + 32;

        // The collider matches the widget so it covers the whole overlay.
        m_Collider.size = new Vector3(m_2dSprite.width, m_2dSprite.height, 1.0f);
    }

    public static void setFade( float alpha )
    {
        GameObject obj_ogp_fade = GameObject.Find("UIMenuRootFade");
        FadeSprite fade_sp = obj_ogp_fade.GetComponent<FadeSprite>();
        fade_sp.Fade(alpha);
    }

    private void tweenAlpha(Status status, float duration, float from, float to, System.Action onFinished)
    {
        // A repeated request for a status already in progress is ignored; finishing resets the
        // status to nop so the same request can run again.
        if (status != mCurrentStatus) {
            mCurrentStatus = status;
            if (mTweener != null && mTweener.enabled) {
                // When a tween is reversed mid-way, the duration is scaled by the distance left.
                // For example, disappear at value 0.35 gives 0.1 * (0 - 0.35) / (0 - 0.7) = 0.05
                // seconds.
                duration *= (to - mTweener.value) / (to - from);
            }
            mTweener = TweenAlpha.Begin(gameObject, duration, to);
            // The tween follows Time.timeScale, so it stalls when the game is paused at scale 0.
            mTweener.ignoreTimeScale = false;
            // Clearing drops the callback of an interrupted tween so that it never fires.
            mTweener.onFinished.Clear();
            EventDelegate.Callback func = delegate () {
                mCurrentStatus = Status.nop; //念押し
                if(onFinished!=null){
                    onFinished();
                }
            };
            // A tweener already disabled on return raises no finish event, so the callback runs at
            // once.
            if (mTweener.enabled) {
                mTweener.onFinished.Add(new EventDelegate(func));
            } else {
                func();
            }
        }
    }
    private enum Status{
        nop,
        appearing,
        disappearing,
    }
    private Status mCurrentStatus = Status.nop;
    private TweenAlpha mTweener = null;
    public void appear(System.Action onFinished = null)
    {
        tweenAlpha(Status.appearing,cDefaultDuration,0.0f,cDefaultAlpha,onFinished);
    }
    public void disappear(System.Action onFinished = null)
    {
        tweenAlpha(Status.disappearing, cDefaultDuration, cDefaultAlpha, 0.0f, onFinished);
    }
}
