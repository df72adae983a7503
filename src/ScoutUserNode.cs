/*
 * Fills one row of a scout user list from a ClanScoutUserListContainer. The row gets a face icon,
 * seven text labels and, only for a clan master, a button that plays the tap sound and then calls
 * the supplied action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ScoutUserNode : MonoBehaviour 
{
    [SerializeField]
    private FaceIcon m_Prefab;
    private FaceIcon m_FaceIcon;

    [SerializeField]
    private List<UILabel> m_Labels = new List<UILabel>();
    [SerializeField]
    private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
    public void Set(LitJson.CalreTo.ClanScoutUserListContainer clan_data, System.Action yes, System.Action face_click)
    {
        // The face icon is created from the prefab on the first Set and reused afterwards, placed
        // 352 units left of the row's origin. Its click handler is replaced on each call.
        if(this.m_FaceIcon == null) 
        {
            this.m_FaceIcon = (FaceIcon)UnityEngine.Object.Instantiate(this.m_Prefab);
            this.m_FaceIcon.transform.parent = this.transform;
            this.m_FaceIcon.transform.localScale = Vector3.one;
            this.m_FaceIcon.transform.localPosition = new Vector3(-352.0f, 0.0f, 0.0f);
        }

        this.m_FaceIcon.Set(clan_data.leader_card_id,clan_data.elementType,clan_data.army_type);
        this.m_FaceIcon.Click = face_click;

        m_Labels[0].text = clan_data.name;
        
        // DateTime.Parse throws FormatException when scout_regist_date cannot be parsed, so the
        // field must hold a date string.
        var day_last = SummonUtil.GetLastLoginTime(DateTime.Parse(clan_data.scout_regist_date));
        m_Labels[1].text = day_last;
        m_Labels[2].text = clan_data.rank.ToString();
        m_Labels[3].text = MyPageData.GetClanStyleName(clan_data.plan);
        m_Labels[4].text = clan_data.card_hp.ToString();
        m_Labels[5].text = clan_data.card_atk.ToString();
        m_Labels[6].text = clan_data.card_def.ToString();

        // An is_clan_master of 0 hides the yes button. Any other value shows it and replaces its
        // action.
        if(dataContainer.UserBase.is_clan_master == 0)
        {
            m_Click[0].gameObject.SetActive(false);
        }
        else
        {
            m_Click[0].gameObject.SetActive(true);
            m_Click[0].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                yes();
                return;
            };
        }
        return ;
        
    }
}
