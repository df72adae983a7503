/*
 * Spins and grows a sprite when asked. StartAnimation only flags START, and the next Update starts
 * both tweens and moves to ROLLING, so motion begins one frame later. RotateEnd is the completion
 * callback named in the rotation tween; it sets END, and Update then returns to IDLE.
 */
using UnityEngine;
using System.Collections;

public class CardAnimation : MonoBehaviour
{
	public UISprite m_Sprite = null;

	private enum ANIME_PATTERN
	{
		IDLE = 0,
		START,
		ROLLING,
		END,
	}

	const float m_AnimationTime = 1f;

	ANIME_PATTERN m_State = ANIME_PATTERN.IDLE;	
	
	// Update is called once per frame
	void Update () 
	{
		if( m_State == ANIME_PATTERN.START )
		{
			m_State = ANIME_PATTERN.ROLLING;

			//回ります。
			Hashtable hash = iTween.Hash("z", 360*5, "time", m_AnimationTime, "oncomplete", "RotateEnd", "easetype", iTween.EaseType.linear);
			iTween.RotateTo(m_Sprite.gameObject, hash);

			//大きくなります。
			Hashtable hash2 = iTween.Hash("scale", Vector3.zero, "time", m_AnimationTime, "easetype", iTween.EaseType.linear);
			iTween.ScaleFrom(m_Sprite.gameObject, hash2);
		}
		else if( m_State == ANIME_PATTERN.ROLLING)
		{
		}
		else if( m_State == ANIME_PATTERN.END)
		{
			m_State = ANIME_PATTERN.IDLE;
		}
	}

	void RotateEnd()
	{
		m_State = ANIME_PATTERN.END;

	}

	public void StartAnimation()
	{
		m_State = ANIME_PATTERN.START;
	}
}
