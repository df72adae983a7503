/*
 * Renders one chat post as a table cell. Set fills the face icon, name, message and post time from
 * a chat record, mirrors the layout for a left or right face side, and for help posts picks one of
 * three help states. Update then moves the post age and help countdown forward with real time each
 * frame. While a countdown is live, DrawHelpLimit redraws it until it reaches zero and switches
 * the post to the unavailable state. The static height helpers are shared by every cell:
 * prepareCalculateHeight must run on a laid-out cell before calculateHeight, whose result is then
 * applied with setHeight.
 */
using UnityEngine;

public class BasicPost : TableViewExtend.CellBase
{
    //ヘルプ押下時の画像
    [SerializeField]
    UISprite m_HelpButtonImage;
    [SerializeField]
    ButtonCollider m_HelpButtonCollider;
    [SerializeField]
    OnClickCallAction m_HelpButton;
    [SerializeField]
    UISprite m_Balloon;

    public enum FaceSide
    {
        Left,
        Right
    }

    [SerializeField]
    System.Collections.Generic.List<Transform> m_Trans = new System.Collections.Generic.List<Transform>();

    [SerializeField]
    System.Collections.Generic.List<UILabel> m_Labels = new System.Collections.Generic.List<UILabel>();

    [SerializeField]
    FaceIcon m_Prefab;

    /// <summary>
    /// Created on the first Set that has data and kept for reuse, so SetFace and setHeight need one
    /// earlier Set with a non-null record.
    /// </summary>
    FaceIcon m_FaceIcon;

    //ヘルプ残り時間系
    bool m_IsUpdateCheck;
    /// <summary>
    /// realtimeSinceStartup value at the previous Update or at the last Set.
    /// </summary>
    float m_DataGetTime;

    FaceSide m_FaceSide;

    //データ
    public string m_Contributor;
    public string m_Message;

    /// <summary>
    /// Both are in milliseconds, which is why DrawHelpLimit multiplies by 10000 to get TimeSpan
    /// ticks; Update moves both with real time.
    /// </summary>
    public long m_PostTime;
    public long m_HelpLimit;

    public System.Action m_HelpClick;

    /// <summary>
    /// Requires m_Trans to hold at least seven entries and m_Labels five. A null record hides the
    /// cell but still replaces m_HelpClick first.
    /// </summary>
    public void Set(LitJson.CalreTo.ChatContainer chat_data, FaceSide _faceSide = FaceSide.Left, System.Action face_click = null, System.Action help_click = null, bool ishelp = false)
    {
        m_HelpClick = help_click;

        if (chat_data == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Slot 1 of m_Trans is replaced by the icon's transform, so the side-dependent positioning
        // below moves the icon together with the other anchors.
        if (m_FaceIcon == null)
        {
            m_FaceIcon = (FaceIcon)GameObject.Instantiate(m_Prefab);
            m_FaceIcon.transform.parent = transform;
            m_FaceIcon.transform.localScale = Vector3.one;
            // Places the new icon at the first anchor's height plus half the cell height;
            // setHeight later recentres it.
            m_FaceIcon.transform.localPosition = new Vector2(0.0f, m_Trans[0].localPosition.y + m_Pivot.height * 0.5f);

            //あとで使う
            m_Trans[1] = m_FaceIcon.transform;
        }

        //こいつは右か左で大きく変わる
        if (_faceSide == FaceSide.Right)
        {
            // Each anchor keeps its y and z and only takes a fixed x. The right branch uses
            // mirrored values and leaves the balloon unflipped, while the left flips it
            // horizontally.
            m_Trans[0].localPosition = new Vector3(-57.0f, m_Trans[0].localPosition.y, m_Trans[0].localPosition.z);
            m_Trans[1].localPosition = new Vector3(364.0f, m_Trans[1].localPosition.y, m_Trans[1].localPosition.z);
            m_Trans[2].localPosition = new Vector3(274.0f, m_Trans[2].localPosition.y, m_Trans[2].localPosition.z);
            m_Trans[3].localPosition = new Vector3(-309.0f, m_Trans[3].localPosition.y, m_Trans[3].localPosition.z);
            m_Trans[4].localPosition = new Vector3(-309.0f, m_Trans[4].localPosition.y, m_Trans[4].localPosition.z);
            m_Trans[5].localPosition = new Vector3(274.0f, m_Trans[5].localPosition.y, m_Trans[5].localPosition.z);
            m_Trans[6].localPosition = new Vector3(274.0f, m_Trans[6].localPosition.y, m_Trans[6].localPosition.z);

            m_HelpButton.transform.localPosition = new Vector3(228.0f, m_HelpButton.transform.localPosition.y, m_HelpButton.transform.localPosition.z);
            m_Balloon.flip = UIBasicSprite.Flip.Nothing;
        }
        else
        {
            m_Trans[0].localPosition = new Vector3(57.0f, m_Trans[0].localPosition.y, m_Trans[0].localPosition.z);
            m_Trans[1].localPosition = new Vector3(-364.0f, m_Trans[1].localPosition.y, m_Trans[1].localPosition.z);
            m_Trans[2].localPosition = new Vector3(314.0f, m_Trans[2].localPosition.y, m_Trans[2].localPosition.z);
            m_Trans[3].localPosition = new Vector3(-269.0f, m_Trans[3].localPosition.y, m_Trans[3].localPosition.z);
            m_Trans[4].localPosition = new Vector3(-269.0f, m_Trans[4].localPosition.y, m_Trans[4].localPosition.z);
            m_Trans[5].localPosition = new Vector3(314.0f, m_Trans[5].localPosition.y, m_Trans[5].localPosition.z);
            m_Trans[6].localPosition = new Vector3(314.0f, m_Trans[6].localPosition.y, m_Trans[6].localPosition.z);

            m_HelpButton.transform.localPosition = new Vector3(268.0f, m_HelpButton.transform.localPosition.y, m_HelpButton.transform.localPosition.z);
            m_Balloon.flip = UIBasicSprite.Flip.Horizontally;
        }

        m_FaceIcon.Click = face_click;
        m_FaceIcon.Set(chat_data.leader_card_id, chat_data.leader_card_element_type, chat_data.leader_card_army_type);


        m_Labels[1].text = chat_data.name;
        SetMessage(chat_data.message);

        //時間系
        m_PostTime = chat_data.time_ago;
        m_HelpLimit = chat_data.time_limit;
        m_Labels[3].text = SummonUtil.GetLastTime(chat_data.time_ago);
        
        // Only help posts start with the countdown redraw on, and the help-state setters below may
        // turn it off again.
        m_IsUpdateCheck = ishelp;
        // Restarting the frame clock here keeps Update from subtracting time that passed before
        // this data was set from the freshly loaded limit.
        m_DataGetTime = Time.realtimeSinceStartup;

        if (ishelp)
        {
            // States are checked in order: an answered post wins, then the user's own post, then a
            // positive remaining limit. A limit of zero or less falls through to unavailable.
            if (dataContainer.IsHelpAnswered(chat_data.chat_id))
            {
                //ここ救援済み
                SetAnsewerd();
            }
            else if (chat_data.user_id == dataContainer.UserBase.user_id)
            {
                //ここ救援不可
                SetNotHelp();
            }
            else if (m_HelpLimit > 0)
            {
                //ここ救援
                SetHelp(chat_data);
            }
            else
            {
                //ここ救援不可
                SetNotHelp();
            }
        }
        else
        {
            // Non-help posts hide the status label, label 4 and the help button entirely.
            m_Labels[0].gameObject.SetActive(false);
            m_Labels[4].gameObject.SetActive(false);
            m_HelpButton.gameObject.SetActive(false);
        }
    }

    

    //時間表記系
    void DrawHelpLimit()
    {
        //ここからは時間表記
        long time = m_HelpLimit * 10000;
        // Example: an m_HelpLimit of 90500 ms gives 905,000,000 ticks, or 1 minute 30 seconds, and
        // the text 残り1分30秒. Zero components are left out, so 500 ms shows just 残り.
        System.TimeSpan st = new System.TimeSpan(time);

        m_Labels[0].text = "残り";

        if (st.Minutes > 0)
        {
            m_Labels[0].text += st.Minutes.ToString() + "分";
        }

        if (st.Seconds > 0)
        {
            m_Labels[0].text += st.Seconds.ToString() + "秒";
        }

        //終了時間に達したら
        if (st.TotalSeconds <= 0)
        {
            // A limit at or below zero switches to the unavailable state, which overwrites the
            // text just built; clearing the flag stops further redraws.
            SetNotHelp();
            m_IsUpdateCheck = false;
        }
    }

    void HelpNonActive()
    {
        m_Labels[0].gameObject.SetActive(false);
        m_Labels[4].gameObject.SetActive(false);
        m_HelpButtonCollider.Set(false);
        m_HelpButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        };
    }

    /// <summary>
    /// Refreshes the age label from m_PostTime, which Update advances, so it shows the current age
    /// rather than the age at Set.
    /// </summary>
    public void UpdateTime()
    {
        //時間表記ここ
        m_Labels[3].text = SummonUtil.GetLastTime(m_PostTime);
    }

    void Update()
    {
        // This is the elapsed real time since the previous frame in milliseconds, unaffected by
        // Time.timeScale.
        float now = Time.realtimeSinceStartup;
        float time = now - m_DataGetTime;
        m_DataGetTime = now;

        float ms = time * 1000.0f;

        // m_PostTime keeps counting up and m_HelpLimit down even after the countdown display
        // stops; only the redraw is gated.
        m_PostTime += (long)ms;
        m_HelpLimit -= (long)ms;

        if (m_IsUpdateCheck)
        {
            DrawHelpLimit();
        }
    }

    /// <summary>
    /// セット系
    /// </summary>
    
    void SetNotHelp()
    {
        // In the unavailable state the status text is shown, label 4 is hidden and the button
        // collider is disabled, so a tap only plays the cancel sound.
        m_IsUpdateCheck = false;
        m_Labels[0].gameObject.SetActive(true);
        m_Labels[0].text = "救援不可";
        m_Labels[4].gameObject.SetActive(false);
        m_HelpButtonCollider.Set(false);
        m_HelpButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        };
    }

    public void SetAnsewerd()
    {
        // Gives the same result as SetNotHelp apart from the status text.
        m_IsUpdateCheck = false;
        m_Labels[0].gameObject.SetActive(true);
        m_Labels[0].text = "救援済み";
        m_Labels[4].gameObject.SetActive(false);
        m_HelpButtonCollider.Set(false);
        m_HelpButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        };
    }

    void SetHelp(LitJson.CalreTo.ChatContainer chat_data)
    {
        m_Labels[0].gameObject.SetActive(true);
        // Draws the countdown at once so the label is filled before the first Update; Set has
        // already turned m_IsUpdateCheck on.
        DrawHelpLimit();
        m_Labels[4].gameObject.SetActive(true);
        m_HelpButtonCollider.Set(true);

        // The handler reads m_HelpClick when tapped, so a later Set on this reused cell swaps the
        // callback without rebinding the button.
        m_HelpButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            //救援に推挙したときのイベント発生
            if (m_HelpClick != null)
            {
                m_HelpClick();
            }
        };
    }

    //テキスト系
    public void SetMessage(string str)
    {
        // Puts an NGUI colour tag in front of the message text.
        m_Labels[2].text = "[000000]" + str;
    }

    /// <summary>
    /// These values are shared by all cells. prepareCalculateHeight measures them once from a
    /// laid-out cell, and the static calculateHeight reads them.
    /// </summary>
    static float mBaseHeight;
    static float mLineHeight;
    static float mLineHeightMin;
    static float mLineHeightMax;

    public void prepareCalculateHeight()
    {
        // ProcessText lays out label 2 first, so its height and NGUIText's line height reflect
        // this cell.
        m_Labels[2].ProcessText();
        // mBaseHeight is everything in the cell except the message label; the message part is
        // later clamped between two and five lines.
        mBaseHeight = m_Pivot.height - m_Labels[2].height;
        mLineHeight = NGUIText.finalLineHeight;
        mLineHeightMin = mLineHeight * 2;
        mLineHeightMax = mLineHeight * 5;
    }

    public static float calculateHeight(string text)
    {
        // Example with a base of 80 and a line height of 30: a printed height of 30 gives 80 +
        // max(60, 60) = 140. A printed height of 200 gives 230, which is clamped to 150, for 230
        // in total.
        var size = NGUIText.CalculatePrintedSize(text);

        return mBaseHeight + System.Math.Min(System.Math.Max(size.y + mLineHeight, mLineHeightMin), mLineHeightMax);
    }

    public void setHeight(float height)
    {
        // dy is positive when the cell grows; the message label gains the same height and moves
        // up by half of it so it stays centred.
        var dy = height - m_Pivot.height;

        // Example: growing from 100 to 140 gives a dy of 40. The message label gains 40 and moves
        // up 20, the balloon becomes 136 tall at y 138, and the face icon sits at y 70.
        m_Pivot.height = (int)height;
        m_Balloon.height = (int)height - 4;
        m_Balloon.transform.localPosition = new Vector3(0, height - 2, 0);
        m_Labels[2].height += (int)dy;
        var pos = m_Labels[2].transform.localPosition;

        pos.y += dy * 0.5f;

        m_Labels[2].transform.localPosition = pos;

        var pos2 = m_FaceIcon.transform.localPosition;

        pos2.y = height * 0.5f;

        m_FaceIcon.transform.localPosition = pos2;
    }

    public void SetTime(LitJson.CalreTo.ChatContainer data)
    {
        // Unlike UpdateTime, this uses the record's time_ago and does not touch m_PostTime.
        m_Labels[3].text = SummonUtil.GetLastTime(data.time_ago);
    }

    public void SetFace(LitJson.CalreTo.ChatContainer data)
    {
        m_FaceIcon.Set(data.leader_card_id, data.leader_card_element_type, data.leader_card_army_type);
    }

    public void SetName(string str)
    {
        m_Labels[1].text = str;
    }
}
