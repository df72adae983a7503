/*
 * Fills one draw-result row from a UserDetailCardContainer. On the first Set it clones the new,
 * awake and payout badges and the face icon from their prefabs and parents them under this node,
 * and later calls reuse those clones. Set then writes the names and rarity stars and picks a badge
 * from g_state. For g_state 1 it also opens the parameter frame with before-and-after values for
 * level cap, awake count and equipped badge count, taken from MyPageData.GetEquipBadgeNum.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

/// <summary>
/// 抽選結果各ノードで共通のクラス
/// </summary>
public class LotoResultNode : MonoBehaviour {

	/// <summary>
	/// The serialized m_Prefab* fields are templates only, and the matching unserialized fields
	/// hold the clones that Set creates and then shows or hides.
	/// </summary>
	[SerializeField] private FaceIcon  	                m_Prefab		= null;
	[SerializeField] private GameObject	                m_ParamFrame    = null;
	[SerializeField] private Animator	                m_PrefabNewIcon = null;
	private                  Animator	                m_NewIcon		= null;
	[SerializeField] private Animator	                m_PrefabAwakeIcon = null;
	private                  Animator	                m_AwakeIcon		= null;
	[SerializeField] private SpriteRenderer	            m_PrefabPayout	= null;
	private                  SpriteRenderer	            m_Payout		= null;
	private                  FaceIcon						      m_FaceIcon		  = null;
	/// <summary>
	/// Index 0 takes name_f and 1 takes card_name. Indices 2 to 7 take the awake parameters, so the
	/// list needs eight entries when g_state is 1 and at least two otherwise.
	/// </summary>
	[SerializeField] private List<UILabel>	            m_Labels		    = new List<UILabel>();
	[SerializeField] private List<UISprite>				      m_Stars			    = new List<UISprite>();


	/// <summary>
	/// ガチャ結果設定
	/// </summary>
	/// <param name="gacha_data">抽選結果情報</param>
	public void Set(UserDetailCardContainer gacha_data, System.Action face_click) {
		
		// A null result returns before any clone is made and leaves whatever the row showed
		// before.
		if(gacha_data == null) return;

		// All three badges share the local position (-371, 64), so they overlap, and the g_state
		// checks below keep at most one of them visible.
		if(m_NewIcon == null) {
			m_NewIcon								 = (Animator)Animator.Instantiate(m_PrefabNewIcon);
			m_NewIcon.transform.parent               = transform;
			m_NewIcon.transform.localScale           = Vector2.one;
			m_NewIcon.transform.localPosition        = new Vector3(-371, 64f, 0);
		}

		if(m_AwakeIcon == null) {
			m_AwakeIcon								 = (Animator)Animator.Instantiate(m_PrefabAwakeIcon);
			m_AwakeIcon.transform.parent             = transform;
			m_AwakeIcon.transform.localScale         = Vector2.one;
			m_AwakeIcon.transform.localPosition      = new Vector3(-371, 64f, 0);
		}

		if(m_Payout == null) {
			m_Payout								 = (SpriteRenderer)SpriteRenderer.Instantiate(m_PrefabPayout);
			m_Payout.transform.parent                = transform;
			m_Payout.transform.localScale            = Vector2.one;
			m_Payout.transform.localPosition         = new Vector3(-371, 64f, 0);
		}

		if(m_FaceIcon == null) {
			m_FaceIcon								 = (FaceIcon)FaceIcon.Instantiate(m_Prefab);
			m_FaceIcon.transform.parent              = transform;
			m_FaceIcon.transform.localScale          = Vector2.one;
			m_FaceIcon.transform.localPosition       = new Vector3(-329f, -1f, 0);
		}

        // The click callback is replaced on every call, so a reused row reports taps to the latest
        // caller.
        m_FaceIcon.Click = face_click;
	    m_FaceIcon.Set( gacha_data.card_id, gacha_data.elementType, gacha_data.army_type );
	    m_Labels[0].text = gacha_data.name_f;
	    m_Labels[1].text = gacha_data.card_name;

		// Star i is shown when i is at most rarity. Rarity 0 lights one star and rarity 2 lights
		// three. Stars past the list count are never touched.
		for(var i = 0; i < m_Stars.Count; i++) {
			if(i < gacha_data.rarity + 1) m_Stars[i].gameObject.SetActive(true);
			else m_Stars[i].gameObject.SetActive(false);
		}

		// Only g_state 0 shows the new badge, and every other value hides it.
		if ( gacha_data.g_state == 0 ) m_NewIcon.gameObject.SetActive(true);
		else if ( gacha_data.g_state == 3 ) m_NewIcon.gameObject.SetActive(false);
		else m_NewIcon.gameObject.SetActive(false);

		// For example, awake 3 and max_level 65 give labels 60 → 65 and 2 → 3, with badge counts
		// for awake levels 2 and 3 at the card's rarity. The previous cap is always taken as five
		// below the current one.
		if ( gacha_data.g_state == 1 ) {
			m_AwakeIcon.gameObject.SetActive(true);
			m_ParamFrame.SetActive( true );
			int before_num = gacha_data.awake - 1;
			int now_before_num = MyPageData.GetEquipBadgeNum( gacha_data.rarity, before_num );//今までバッジ数
			int now_num = MyPageData.GetEquipBadgeNum( gacha_data.rarity, gacha_data.awake );//今回の開放バッジ数
			int before_max_lv = gacha_data.max_level - 5;//開放前のプレイヤーレベル上限
			m_Labels[2].text = before_max_lv.ToString();
			m_Labels[3].text = gacha_data.max_level.ToString();//今回のレベル上限
			m_Labels[4].text = before_num.ToString();
			m_Labels[5].text = gacha_data.awake.ToString();
			m_Labels[6].text = now_before_num.ToString();
			m_Labels[7].text = now_num.ToString();

		} else {
			m_AwakeIcon.gameObject.SetActive(false);
			m_ParamFrame.SetActive( false );
		}
		// g_state 2 is the only value that shows the payout sprite.
		if ( gacha_data.g_state == 2 ) m_Payout.gameObject.SetActive(true);
		else m_Payout.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clears the badge references so that the first Set on this instance creates fresh clones.
	/// </summary>
	void Awake() {
		m_NewIcon = null;
		m_AwakeIcon = null;
		m_Payout = null;
	}
}
