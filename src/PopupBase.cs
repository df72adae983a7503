using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base of every popup window. load makes the popup from its prefab under the popup root and runs
/// init, which registers it; appear shows it with a short fade; close destroys it. Popups made with
/// Instantiate call init themselves in Awake. PopupBaseTotal counts the popups still alive, so the
/// menus can leave the back key to an open popup.
/// </summary>
public abstract class PopupBase : MonoBehaviour
{
	//--------------------------------------------------
	const float c_AppearDuration = 0.1f;

	//--------------------------------------------------
	/// <summary>
	/// The part of the popup that fades in on appear (its frame); the whole popup when unset.
	/// </summary>
	[SerializeField]
	protected GameObject m_AppearHandler;

	//--------------------------------------------------
	[NonSerialized]
	private static List<PopupBase> m_Popups = new List<PopupBase>();

	//--------------------------------------------------
	[NonSerialized]
	private bool m_IsClosed;
	protected bool isClosed { get { return m_IsClosed; } }

	//--------------------------------------------------
	public static int PopupBaseTotal()
	{
		// Popups destroyed without close (Destroy, a scene change) drop out here; Unity's
		// overloaded == reports them as null.
		m_Popups.RemoveAll(x => x == null);
		return m_Popups.Count;
	}

	//--------------------------------------------------
	protected static T load<T>(string prefabPath) where T : PopupBase
	{
		T prefab = Resources.Load<T>(prefabPath);
		GameObject obj = NGUITools.AddChild(Global.objectNGUIRoot, prefab.gameObject);
		T popup = obj.GetComponent<T>();
		popup.init();
		return popup;
	}

	//--------------------------------------------------
	protected virtual void init()
	{
		// Awake and load may both call init, so a popup is registered once.
		if(!m_Popups.Contains(this))
		{
			m_Popups.Add(this);
		}
	}

	//--------------------------------------------------
	public virtual void appear(Action finished = null)
	{
		gameObject.SetActive(true);

		GameObject target = (m_AppearHandler != null) ? m_AppearHandler : gameObject;

		// Starts transparent, as Global.FadeInObject does, then fades in.
		TweenAlpha.Begin(target, 0.0f, 0.0f);
		TweenAlpha tweener = TweenAlpha.Begin(target, c_AppearDuration, 1.0f);
		tweener.onFinished.Clear();
		if(finished != null)
		{
			// A tween that already ended cannot fire its event, so the callback runs at once.
			if(tweener.enabled)
			{
				tweener.onFinished.Add(new EventDelegate(() => finished()));
			}
			else
			{
				finished();
			}
		}
	}

	//--------------------------------------------------
	public virtual void close()
	{
		if(m_IsClosed)
		{
			return;
		}

		m_IsClosed = true;
		m_Popups.Remove(this);
		Destroy(gameObject);
	}
}
