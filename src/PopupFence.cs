/*
 * A full-screen blocking backdrop for popups. create adds a box collider and a solid black sprite
 * 32 pixels larger than the screen in each direction, at depth -99. The fluent setters return the
 * same fence so calls can be chained. appear and disappear tween the alpha between c_AlphaZero and
 * m_AppearAlpha over m_AppearDuration. Every alpha passed in is raised to at least c_AlphaZero.
 */
using UnityEngine;
using System;

public class PopupFence : MonoBehaviour
{
	/// <summary>
	/// This is the lowest alpha the fence is ever set to; setAlpha, setAppearAlpha and tweenAlpha
	/// all clamp up to it.
	/// </summary>
	[NonSerialized]const float c_AlphaZero = 0.0015f;
	[NonSerialized]UI2DSprite m_Sprite;
	[NonSerialized]TweenAlpha m_Tweener;
	[NonSerialized]float m_AppearAlpha = 0.5f;
	[NonSerialized]float m_AppearDuration = 0.1f;

	public static PopupFence create()
	{
		PopupFence _me = new GameObject("PopupFence").AddComponent<PopupFence>();
		_me.internal_create();
		return _me;
	}

	void internal_create()
	{
		Global.AddBoxCollider( gameObject );

		m_Sprite = gameObject.AddComponent<UI2DSprite>();
		m_Sprite.sprite2D = WhiteSolidSprite.getInstance();
		m_Sprite.autoResizeBoxCollider = true;
		m_Sprite.width = dataContainer.ScreenWidth + 32;
		m_Sprite.height = dataContainer.ScreenHeight + 32;
		m_Sprite.color = Color.black;
		m_Sprite.alpha = c_AlphaZero;
		m_Sprite.depth = -99;
	}

	public PopupFence setParent( Transform parent )
	{
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		return this;
	}

	public PopupFence setColor( Color color )
	{
		m_Sprite.color = color;
		return this;
	}

	public PopupFence setAlpha( float alpha )
	{
		m_Sprite.alpha = Math.Max( alpha, c_AlphaZero );
		return this;
	}

	public PopupFence setDepth( int depth )
	{
		m_Sprite.depth = depth;
		return this;
	}

	public PopupFence tweenAlpha( float from, float to, float duration, System.Action finished = null )
	{
		from = Math.Max( from, c_AlphaZero );
		to = Math.Max( to, c_AlphaZero );
		// If a tween is still running, the duration is cut to the part still left. For example, a
		// tween from 0.0015 to 0.5 over 0.1 seconds, with the current value at 0.25, gives 0.1 ×
		// (0.25 / 0.4985), about 0.05 seconds.
		if (m_Tweener != null && m_Tweener.enabled) {
			float divider = to - from;
			duration *= 0 < divider ? (to - m_Tweener.value) / divider : 0;
		}
		m_Tweener = TweenAlpha.Begin( gameObject, duration, to );
		m_Tweener.ignoreTimeScale = false;
		// Callbacks from an earlier tween on the same tweener are removed, so only the latest
		// finished action runs.
		m_Tweener.onFinished.Clear();
		if (finished != null) {
			// If Begin left the tweener disabled, no finish event will come, so finished is called
			// right away.
			if (m_Tweener.enabled) {
				m_Tweener.onFinished.Add( new EventDelegate( () => finished() ) );
			}
			else {
				finished();
			}
		}
		return this;
	}

	public PopupFence setAppearAlpha( float alpha )
	{
		m_AppearAlpha = Math.Max( alpha, c_AlphaZero );
		return this;
	}

	public PopupFence setAppearDuration( float duration )
	{
		m_AppearDuration = duration;
		return this;
	}

	public PopupFence appear( System.Action finished = null )
	{
		tweenAlpha( c_AlphaZero, m_AppearAlpha, m_AppearDuration, finished );
		return this;
	}

	public PopupFence disappear( System.Action finished = null )
	{
		// disappear always starts from m_AppearAlpha, whatever the current alpha is.
		tweenAlpha( m_AppearAlpha, c_AlphaZero, m_AppearDuration, finished );
		return this;
	}
}
