/*
 * Shows one row of a login-bonus display using three serialized sprites: sprite 0 is the icon
 * chosen by type, sprite 1 is the count sprite built from view_no, and sprite 2 is the stamp.
 * StampOn plays a scale tween on the stamp. iTween calls StampActive and StampAnimEnd by name, and
 * these set the flag that IsStampAnimEnd reports.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginNode : MonoBehaviour
{
	private bool m_StampAnimEnd;
	[SerializeField] private List<UISprite> m_Sprites=new List<UISprite>();

	/// <summary>
	/// A type outside the listed cases leaves sprite 0's name unchanged. An already-stamped row
	/// counts as finished, so IsStampAnimEnd is true at once.
	/// </summary>
	public void Set(int view_no, int type, bool stamp)
	{
		//タイトル部分
		switch (type) {
		case 0:		//一般ガチャ
			m_Sprites [0].spriteName = "tx_t_login_icon_uni";
			break;
		case 1://希魔神ガチャ
			m_Sprites [0].spriteName = "tx_t_login_icon_orb";
			break;
		case 5://ジュエルガチャ
			m_Sprites [0].spriteName = "tx_t_login_icon_jw";
			break;
		case 6://勲章ガチャ
			m_Sprites [0].spriteName = "tx_t_login_icon_medal";
			break;
		case 11://フレンドガチャ
			m_Sprites [0].spriteName = "tx_t_login_icon_friend";
			break;
		}
		m_Sprites [0].MakePixelPerfect ();
		//カウント部分
		m_Sprites [1].spriteName = "tx_t_login_nom_20_" + view_no.ToString();
		//完了部分
		m_Sprites [2].gameObject.SetActive (stamp);
		m_StampAnimEnd = stamp;
	}

	private void StampActive()
	{
		m_Sprites [2].enabled = true;
	}

	private void StampAnimEnd()
	{
		m_StampAnimEnd = true;
	}

	public bool IsStampAnimEnd()
	{
		return m_StampAnimEnd;
	}

	public void StampOn()
	{
		m_Sprites [2].gameObject.SetActive (true);
		// The stamp is active but invisible until the tween's onstart callback enables it after
		// the 0.4 s delay.
		m_Sprites [2].enabled = false;
		m_StampAnimEnd = false;

		Hashtable h = new Hashtable ();
		h.Add ("islocal", true);
		h.Add ("x", 6f);
		h.Add ("y", 6f);
		h.Add ("time", 1f);
		h.Add ("delay", 0.4f);
		h.Add ("easetype", iTween.EaseType.easeOutBack);
		h.Add ("onstart", "StampActive");
		h.Add ("onstarttarget", this.gameObject);
		h.Add ("oncomplete", "StampAnimEnd");
		h.Add ("oncompletetarget", this.gameObject);
		iTween.ScaleFrom (m_Sprites [2].gameObject, h);
	}
}
