// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenScale, TweenColor), SpringPanel and RealTime (NGUI, a
// commercial UI library, is not on this machine). Written from the game's callers. A tween is a component whose
// Update moves its factor from 0 to 1 over `duration` seconds after `delay` (game time, or real time when
// ignoreTimeScale), applies from..to at that factor, and, when a Once tween ends, disables itself and runs onFinished.
// Loop starts over; PingPong turns round. Begin with a duration of 0 or less applies `to` at once and finishes quietly.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Time that does not follow Time.timeScale.</summary>
public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mDelayLeft = 0f;
	float mDirection = 1f;
	float mFactor = 0f;

	float amountPerDelta { get { return duration > 0f ? mDirection / duration : mDirection * 1000f; } }

	void Start() { Update(); }

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;

		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
			delta = 0f;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}

		if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			OnUpdate(mFactor, false);
		}
	}

	/// <summary>Applies the value at factor t (0..1, linear).</summary>
	void Sample(float t, bool isFinished) { OnUpdate(Mathf.Clamp01(t), isFinished); }

	public void PlayForward()
	{
		mDirection = 1f;
		enabled = true;
	}

	/// <summary>Puts the tween back at its start, to run again from the delay on.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets or adds a T on go, restarts it over duration seconds and enables it. A duration of 0 or
	/// less: the caller sets the target, then Finish applies it at once without running onFinished.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	protected static T Finish<T>(T comp) where T : UITweener
	{
		if (comp.duration <= 0f)
		{
			comp.mFactor = 1f;
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>Tweens the alpha of the UIRect (widget or panel) on its object, or of its SpriteRenderer.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;
	SpriteRenderer mSr;
	bool mCached;

	void Cache()
	{
		mCached = true;
		mRect = NGUITools.Own<UIRect>(gameObject);
		if (mRect == null) mSr = NGUITools.Own<SpriteRenderer>(gameObject);
		if (mRect == null && mSr == null) mRect = GetComponentInChildren<UIRect>();
	}

	public float value
	{
		get
		{
			if (!mCached) Cache();
			if (mRect != null) return mRect.alpha;
			return mSr != null ? mSr.color.a : 1f;
		}
		set
		{
			if (!mCached) Cache();
			if (mRect != null) mRect.alpha = value;
			else if (mSr != null) { Color c = mSr.color; c.a = value; mSr.color = c; }
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return Finish(comp);
	}
}

/// <summary>Tweens the local scale of its transform.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }
}

/// <summary>Tweens the colour of the widget on its object, or of its SpriteRenderer.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;
	SpriteRenderer mSr;
	bool mCached;

	void Cache()
	{
		mCached = true;
		mWidget = NGUITools.Own<UIWidget>(gameObject);
		if (mWidget == null) mSr = NGUITools.Own<SpriteRenderer>(gameObject);
	}

	public Color value
	{
		get
		{
			if (!mCached) Cache();
			if (mWidget != null) return mWidget.color;
			return mSr != null ? mSr.color : Color.white;
		}
		set
		{
			if (!mCached) Cache();
			if (mWidget != null) mWidget.color = value;
			else if (mSr != null) mSr.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		return Finish(comp);
	}
}

/// <summary>Springs a panel's transform to `target`, moving its clip offset the opposite way so the view scrolls;
/// disables itself on arrival and then calls onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;
	UIScrollView mDrag;

	void Start()
	{
		mPanel = NGUITools.Own<UIPanel>(gameObject);
		mDrag = NGUITools.Own<UIScrollView>(gameObject);
	}

	void Update()
	{
		if (mPanel == null) Start();
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
		bool arrived = (after - target).sqrMagnitude < 0.01f;
		if (arrived) after = target;

		transform.localPosition = after;
		if (mPanel != null)
		{
			Vector3 diff = after - before;
			Vector2 co = mPanel.clipOffset;
			co.x -= diff.x;
			co.y -= diff.y;
			mPanel.clipOffset = co;
		}
		if (mDrag != null) mDrag.UpdateScrollbars(false);

		if (arrived)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
