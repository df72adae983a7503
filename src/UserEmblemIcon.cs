/*
 * Shows one user emblem in a list. Set stores the emblem, wires the click action, refreshes the
 * frames and, unless auto_load is false, loads the award image; Load can load it later and does
 * nothing once an image exists. Update re-reads dataContainer each frame, so the selected and set
 * frames follow choices made elsewhere. ReleaseAward destroys the image and drops its AwardBase,
 * after which LoadEnd reads false and SetNewIcon returns at once.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;

/// <summary>
/// One selectable user emblem (title) in a list; shows selected and set frames and loads the emblem
/// award image.
/// </summary>
public class UserEmblemIcon : MonoBehaviour
{
    #region Serialize変数
    [SerializeField]
    private OnClickCallAction m_Click;
    [SerializeField]
    private Transform m_Frame;
    [SerializeField]
    private Transform m_Emblem;
    [SerializeField]
    private UIButtonScale m_Scale;
    #endregion

    #region パブリック変数
    public int m_EmblemNo = 0;
    #endregion

    #region プライベート変数
    Dictionary<string, UISprite> m_Sprites;
    UserEmblemContainer m_UserEmblem;
    MyPage.AwardBase m_AwardBase;
    GameObject m_AwardImage;
    #endregion

    #region カスタムメソッド
    private void Awake()
    {
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
    }

    // ユーザーエンブレム更新
    public void SelectEmblemEnabled()
    {
        // The sprites are looked up by child name; the dictionary indexer throws if no child is
        // named "SelectFlame" or "SetFrame".
        m_Sprites["SelectFlame"].enabled = dataContainer.IsSelectEmblemIcon == m_EmblemNo;
        // Without user data the set frame keeps whatever state it had.
        if(dataContainer.UserBase != null)
        {
            m_Sprites["SetFrame"].enabled = dataContainer.UserSetEmblem == m_EmblemNo;
        }
    }

    // アワード解放
    public void ReleaseAward()
    {
        if (m_AwardImage != null)
        {
            GameObject.Destroy(m_AwardImage);
            m_AwardImage = null;
        }
        m_AwardBase = null;
    }

    public bool LoadEnd()
    {
        if (m_AwardBase == null)
        {
            return false;
        }
        return m_AwardBase.LoadEnd;
    }

    public void SetNewIcon(bool active)
    {
        if (m_AwardBase == null)
        {
            return;
        }
        m_AwardBase.SetNewIcon(active, m_AwardImage.transform, MyPage.UserAward.NewIconPos);
    }

    public void Set(UserEmblemContainer user_emblem, System.Action click, bool auto_load = true)
    {
        m_EmblemNo = user_emblem.user_emblem_id;
        m_Click.m_Action = click;
        m_UserEmblem = user_emblem;
        SelectEmblemEnabled();
        if (m_AwardImage != null)
        {
           GameObject.Destroy( m_AwardImage);
           m_AwardImage = null;
        }
        if (auto_load)
        {
            LoadAward();
        }
    }

    // アワード読込
    private void LoadAward()
    {
        Color color;
        // Only an emblem whose exp equals next_exp is drawn in white; any other gets the dark
        // tint.
        if(m_UserEmblem.exp == m_UserEmblem.next_exp)
        {
            // 解放済み　もしくはユーザーデータのみ
            color = Color.white;
        }
        else
        {
            // 未解放：色を変更
            color = new Color32(25,25,25,255);
        }
        // The award is told it is new only when is_new is exactly 1.
        m_AwardImage = MyPage.UserAward.Load(m_EmblemNo, m_Emblem.transform, 5, (m_UserEmblem.is_new == 1), null, color);

        m_AwardImage.name = "Emblem" + m_EmblemNo;
        m_AwardBase = m_AwardImage.GetComponent<MyPage.AwardBase>();
    }

    public void Load()
    {
        // The early return makes repeated calls load the award once.
        if (m_AwardImage != null)
        {
            return;
        }
        LoadAward();
    }

    private void Update()
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }
        SelectEmblemEnabled();
    }
    #endregion
}
