/*
 * One row of the guild list. GetInstance loads and instantiates the prefab and, when given a
 * parent, attaches it at the local origin with unit scale. Set fills the labels from a
 * ClanListContainer and wires the main button, the info button and the leader's face icon. Set can
 * be called again to reuse the row, and the face icon is created only once.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using UnityEngine;

// ギルド一覧のノード
public class GuildNode : MonoBehaviour{
	public const string PrefabPath = "Prefabs/MyPage/Guild/GuildNode";
	
	
	
	// フェイスアイコン
	FaceIcon	m_FaceIcon;
	// 加入・脱退ボタン
	[SerializeField]
	OnClickCallAction m_Button;
	// 詳細ボタン
	[SerializeField]
	OnClickCallAction m_Info;
	// 説明文反映用画像
	[SerializeField]
	UISprite		m_ButtonTextImage;
	// ラベル 
 	[SerializeField]
	List<UILabel> m_Labels = new List<UILabel>();

	#region Static Method
	public static GuildNode GetInstance(Transform parent = null){
		GuildNode prefab = Resources.Load<GuildNode>(PrefabPath);
		GuildNode retval = Instantiate(prefab) as GuildNode;

		// Without a parent the node keeps the prefab's own transform at the scene root.
		if(parent != null){
			retval.transform.parent = parent;
			retval.transform.localPosition = Vector3.zero;
			retval.transform.localScale = Vector3.one;
		}

		return retval;
	}
	#endregion
		
	// クランデータをセットする
	public void Set(ClanListContainer clan_data, Action click, Action face_icon = null, bool is_scout = false, Action info = null){
		// Created lazily on the first Set, so later calls reuse one icon placed at the row's left
		// side.
		if(m_FaceIcon == null){
			m_FaceIcon = FaceIcon.GetInstance(transform);
			m_FaceIcon.transform.localPosition = new Vector3(-352f, 0f ,0f);
		}
			
		// データをセットしていく
		m_Labels[0].text = clan_data.name;																	// ギルド名称
		m_Labels[1].text = clan_data.leader_user_name;														// ギルドマスターネーム
		// Capacity is shown as a fixed 20; for example, 7 members displays "7／20".
		m_Labels[2].text = clan_data.member_count.ToString() + "／20";										// 人数
		m_Labels[3].text = MyPageData.GetClanStyleName(clan_data.plan);										// しぼり込み条件
		m_Labels[4].text = MyPageData.GetClanAddLimit(clan_data.add_limit);									// 入隊制限
		m_Button.m_Action = click;
		// The entry sprite is used when the caller flags a scout row or when add_limit is 0; any
		// other add_limit shows the scout sprite. Only the sprite changes, and the click action is
		// the same in every case.
		if(is_scout){
			m_ButtonTextImage.spriteName = "tx_c_g_btn_entry";
		}else if(clan_data.add_limit == 0){
			m_ButtonTextImage.spriteName = "tx_c_g_btn_entry";
		}else{
			m_ButtonTextImage.spriteName = "tx_g_scout2_btn";
		}
		m_FaceIcon.Click = face_icon;
		m_FaceIcon.Set(clan_data.leader_card_id, clan_data.leader_card_element_type, clan_data.leader_card_army_type);		// ギルドマスターカードID 

		m_Info.m_Action = info;
	}
}
