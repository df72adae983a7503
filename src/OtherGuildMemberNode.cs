/*
 * One row of another guild's member list. Awake collects the object's UILabels into a dictionary.
 * Set fills name, job, rank, combat power and last login through fixed keys, and creates the face
 * icon once, whose click runs face_click.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using UnityEngine;

// クランメンバーリストのノード
public class OtherGuildMemberNode : MonoBehaviour{
	public const string PrefabPath = "Prefabs/MyPage/Guild/OtherGuildMemberNode";
	
	FaceIcon m_FaceIcon;
	
	Dictionary<string, UILabel> m_Labels;
	Action m_Reload;
	
	void Awake(){
		// Set reads five fixed keys from this dictionary; a missing key throws
		// KeyNotFoundException.
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
	}
	
		
	// クランデータをセットする
	public void Set(ClanMemberContainer member_data, Action face_click){
		
		if(m_FaceIcon == null){
			// Loaded and attached only on the first Set, enlarged 1.3 times and placed at the
			// row's left side.
			m_FaceIcon = Instantiate(Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon")) as FaceIcon;
			m_FaceIcon.transform.parent = transform;
			m_FaceIcon.transform.localScale = Vector3.one * 1.3f;
			m_FaceIcon.transform.localPosition = new Vector3(-369f, 4f, 0f);
		}
		m_FaceIcon.Set(member_data.leader_card_id, member_data.elementType, member_data.army_type);
		m_FaceIcon.m_Depth = 3;
		
		// データをセットする
		m_Labels["Name"].text			= member_data.name;									// 名前
		m_Labels["JobValue"].text		= MyPageData.GetClanJobName(member_data.job_id);	// 役職
		m_Labels["UserRankValue"].text	= member_data.rank.ToString();						// ユーザーランク
		
		m_Labels["CombatPowerValue"].text = member_data.total_battle_param.ToString();										// 総合戦闘力
			
		string time = SummonUtil.GetLastTime(member_data.time_ago);			// 最終ログイン
		m_Labels["LastLoginValue"].text = time;
		
		m_FaceIcon.Click = face_click;
	}
}
