/*
 * One row of a guild's join request list. It shows the applicant's face icon, name, elapsed time,
 * rank, plan and card HP, ATK and DEF, and wires yes and no buttons that play a tap sound before
 * calling the caller's actions. Those two buttons are shown only when the local user appears in
 * dataContainer.ClanMemberList with a nonzero job_id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;


// ギルドの入隊リストのノード
public class JoinHopeNode : MonoBehaviour {
	[SerializeField]
	FaceIcon m_Prefab;
	FaceIcon m_FaceIcon;
	// ラベル 
	[SerializeField]
	List<UILabel> m_Labels = new List<UILabel>();
	[SerializeField]
	List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
	
	// クランデータをセットする
	public void Set(ClanRecruitUserListContainer clan_data, Action yes, Action no, Action face_click){
		
		if(m_FaceIcon == null){
			// Instantiated from the serialized prefab on the first Set only; later calls reuse it.
			m_FaceIcon = Instantiate(m_Prefab) as FaceIcon;
			m_FaceIcon.transform.parent = transform;
			m_FaceIcon.transform.localScale = Vector3.one;
			m_FaceIcon.transform.localPosition = new Vector3(-352f, 0f ,0f);
		}
		m_FaceIcon.Set(clan_data.leader_card_id, clan_data.elementType, clan_data.army_type);
		m_FaceIcon.Click = face_click;
		
		// データをセットしていく
		m_Labels[0].text = clan_data.name;																	// ギルド名称
//		時間の計算を行う
		string time = SummonUtil.GetLastTime(clan_data.time_ago);
		m_Labels[1].text = time;																			// 更新日付
		m_Labels[2].text = clan_data.rank.ToString();														// ランク
		m_Labels[3].text = MyPageData.GetClanStyleName(clan_data.plan);										// しぼり込み条件
		m_Labels[4].text = clan_data.card_hp.ToString();													// HP
		m_Labels[5].text = clan_data.card_atk.ToString();													// 攻撃力					
		m_Labels[6].text = clan_data.card_def.ToString();													// 防御力
		// The wrapped yes and no are invoked without a null check, so callers must pass non-null
		// actions.
		m_Click[0].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			yes();
		};
		m_Click[1].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			no();
		};
		
		// job_id stays 0 when the member list is null or the local user is not found. That hides
		// both buttons exactly as having no job does.
		int job_id = 0;
		if(dataContainer.ClanMemberList != null){
			for(int i = 0 ;i < dataContainer.ClanMemberList.Length; i++){
				if(dataContainer.UserID == dataContainer.ClanMemberList[i].user_id){
					job_id = dataContainer.ClanMemberList[i].job_id;
					break;
				}
			}
		}
		
		
		// 自分に役職がある時だけボタンをアクティブにする
		if(job_id == 0){
			m_Click[0].gameObject.SetActive(false);
			m_Click[1].gameObject.SetActive(false);
		}else{
			m_Click[0].gameObject.SetActive(true);
			m_Click[1].gameObject.SetActive(true);
		}
	}	
}
