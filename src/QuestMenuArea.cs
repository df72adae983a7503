/*
 * Shows the area-select screen for the current quest world. Initialize grows a pool of
 * QuestAreaNode instances to at least the world's area count and starts loading the world's map
 * texture. IsInitializeEnd waits for that texture. Begin fills, positions and wires the pooled
 * nodes, hides the extras, optionally plays an entrance zoom, fade and waiting animations, and
 * sets the status bar handlers. Update opens a review window once per request while the menu runs,
 * and End drops the map reference and hides the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;
using System.Linq;

public class QuestMenuArea : MenuBaseSingleton<QuestMenuArea>
{

    /// <summary>
    /// Run lets Update check for a review request. AppReview blocks further checks until the review
    /// window's close action sets Run again.
    /// </summary>
    enum MenuState
    {
        Non = 0,
        Run,
        AppReview,
    }

    MenuState m_MenuState;

    /// <summary>
    /// Pooled nodes are reused across worlds and never removed; Begin shows only as many as the
    /// world has areas.
    /// </summary>
    List<QuestAreaNode> m_Node = new List<QuestAreaNode>();
    [SerializeField]
    Transform m_AreaParts;
    [SerializeField]
    private QuestAreaNode m_Prefab;
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    UITexture m_LocalMap;

    bool m_IsMoveStart = false;
    /// <summary>
    /// When true, Begin plays the entrance zoom and fade, starts the waiting animations and
    /// replaces the status bar handlers. Otherwise the map is shown at full scale and alpha at
    /// once.
    /// </summary>
    public bool isMoveStart
    {
        get
        {
            return m_IsMoveStart;
        }

        set
        {
            m_IsMoveStart = value;
        }
    }

    /// <summary>
    /// Set in Initialize to a random int from 300 to 799, since the integer Random.Range excludes
    /// its upper bound, together with the time it was picked.
    /// </summary>
    int m_WaitSecond;
    System.DateTime m_PrevTime;

    GameObject m_PopupObj;

    /// <summary>
    /// Handle of the pending map load. The success callback clears it, and the failure callback
    /// passes it to the error popup before clearing it.
    /// </summary>
    AssetBundleObjects m_AssetBundleObjects = null;


    public static QuestMenuArea GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Quest/SelectAreaMenu");
    }

    public MenuManagerBase Manager
    {
        get
        {
            return QuestMenu.GetInstance();
        }
    }

    /// <summary>
    /// The menu starts hidden; Begin shows it and End hides it again.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }

    // このページは毎回一定数のノードが維持される前提が入っているのでわりかし大変
    public override void Initialize()
    {
        // ゲームObjectの待機
        QuestAreaContainer[] list = dataContainer.getCurrentQuestMap().area;
        // Adds nodes only for the shortfall; for example, 3 pooled nodes and 5 areas creates 2. A
        // world with fewer areas keeps the extra nodes for Begin to hide.
        for (int num = m_Node.Count; num < list.Length; ++num)
        {
            QuestAreaNode node = Instantiate(m_Prefab);
            node.transform.parent = m_Panel.transform;
            node.transform.localScale = Vector3.one;
            node.transform.localPosition = Vector3.zero;
            m_Node.Add(node);
        }

        m_WaitSecond = Random.Range(300, 800);
        m_PrevTime = System.DateTime.Now;


        LoadMapImage();

        m_MenuState = MenuState.Non;
    }

    public override bool IsInitializeEnd()
    {
        #region エラーポップアップのキャンセル判定

        if (IsInitializeCancel() == true)
        {
            return false;
        }

        #endregion

        // Ready only after the load's success callback assigns the map texture, which LoadMapImage
        // clears first.
        if (m_LocalMap.mainTexture == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Loads the bundle named from the world's country id plus one, padded to two digits; id 0
    /// gives tx_q_quest_map01 under Quest/Area/. On success it copies the loaded object's UITexture
    /// texture onto the map. On failure it shows an error popup whose retry calls this method
    /// again.
    /// </summary>
    void LoadMapImage()
    {
        WaitIcon.Go(0.8f);

        AssetBundleLoadAuto assetBundleLoadAuto = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

        System.Action<Object> success = (Object asset) =>
            {
                // Stops if the menu was destroyed before the load returned, relying on Unity's
                // null check for destroyed objects.
                if (this == null)
                {
                    return;
                }
                if (gameObject == null)
                {
                    return;
                }

                m_AssetBundleObjects = null;

                GameObject obj = (GameObject)asset;

                UITexture tex = obj.GetComponent<UITexture>();

                if (tex != null)
                {
                    m_LocalMap.mainTexture = tex.mainTexture;
                }

                WaitIcon.Stop();
            };

        System.Action failure = () =>
            {
                if (gameObject == null)
                {
                    return;
                }

                WaitIcon.Stop();

                PopupError.Open(m_AssetBundleObjects, () =>
                    {
                        LoadMapImage();
                    });

                m_AssetBundleObjects = null;
            };

        // Cleared before loading so IsInitializeEnd waits for this load instead of accepting an
        // earlier texture.
        m_LocalMap.mainTexture = null;


        var com = dataContainer.getCurrentQuestMap().country;
        string bundlename = "tx_q_quest_map" + string.Format("{0:D2}", com.id + 1);
        string path = "Quest/Area/";

        m_AssetBundleObjects = assetBundleLoadAuto.LoadStart(path + bundlename, success, failure, false);
    }

    public override void Begin()
    {
        m_MenuState = MenuState.Run;

		// Reset on each Begin so the raid button can act again. The right-side handler sets the
		// flag so repeated taps cannot start a second transition.
		MyRaidMoveFlg = false;

		bool isQuestTutorial = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest);
		if (!isQuestTutorial) {
			MyPageTutorialManager.Forward (MyPageTutorialManager.Type.Quest);
		}

        if (isMoveStart == true)
        { 

            // Starts at 1.2 scale and tweens back to 1 over 0.4 seconds while the panel fades to
            // alpha 1.
            m_LocalMap.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            {
                System.Collections.Hashtable hash = new System.Collections.Hashtable();
                hash.Add("scale", Vector3.one);
                hash.Add("islocal", true);
                hash.Add("easetype", iTween.EaseType.easeOutQuad);
                hash.Add("time", 0.4f);

                iTween.ScaleTo(m_LocalMap.gameObject, hash);
            }
            TweenAlpha.Begin(m_Panel.gameObject, 0.4f, 1f);
        }
        else
        {
            m_LocalMap.transform.localScale = Vector3.one;
            m_Panel.alpha = 1f;
        }

        QuestMapContainer data = dataContainer.getCurrentQuestMap();
        QuestMapContainer data_ex = dataContainer.getCurrentQuestMapEx();
        int length = data.area.Length;
        for (int num = 0; num < m_Node.Count; ++num)
        {
            // Copied on each iteration so every click closure captures its own index rather than
            // the shared loop variable.
            int area_no = num;
            if (num < length)
            {
                QuestAreaContainer ex_area = null;
                // Extra area data is optional; a node gets null when the extra world is missing or
                // has fewer areas.
                if (data_ex != null && data_ex.area != null && num < data_ex.area.Length)
                {
                    ex_area = data_ex.area[num];
                }
                m_Node[num].gameObject.SetActive(true);
                m_Node[num].Set(data.area[num], ex_area);
                // A click stops all animations, stores the area index for mission select and opens
                // it.
                m_Node[num].Click = () =>
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                        StopAnimAll();
                        dataContainer.QuestAreaSelectId = area_no;
                        MyPageTransControl.Instance.Trans("QuestMissionMenu");
                    };

				m_Node[num].transform.localPosition = new Vector3(data.area[num].area.area_pos_x, data.area[num].area.area_pos_y, 0);
            }
            else
            {
                m_Node[num].gameObject.SetActive(false);
            }
        }

        // All animations stop first so SetWaitAnim starts from a clean state.
        StopAnimAll();

        if (isMoveStart == true)
        {
            SetWaitAnim();
        }

        if (isMoveStart == true)
        {

            System.Action leftAnotherFunc = () =>
            {
                MyPageTransControl.Instance.Back();
            };

	        System.Action rightAnotherFunc = () =>
	            {
	                if (!MyRaidMoveFlg)
	                {
						MyRaidMoveFlg = true;
	                    MyPageTransControl.Instance.Trans("RaidMainMenu", false);
	                }
	            };

			// The raid variant of the status bar is used only when raid info reports an appeared
			// boss.
			if (dataContainer.CommonRaidInfo != null && dataContainer.CommonRaidInfo.appeared_boss > 0)
            {
                MenuStatusBar.GetInstance().SetHpExpRaidBar_Return(leftAnotherFunc, rightAnotherFunc);
            }
            else
            {
                MenuStatusBar.GetInstance().SetHpExpBar_Return(leftAnotherFunc);
            }
        }

        gameObject.SetActive(true);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Area);
    }

    /// <summary>
    /// Finishes when the panel alpha is exactly 1. The non-animated path sets this at once, and the
    /// fade reaches it at its end.
    /// </summary>
    public override bool IsBeginEnd()
    {
        if (m_Panel.alpha == 1f)
        {
            return true;
        }
        return false;
    }

    public override void End()
    {
        AssetBundleRelease();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Ignores back input while a popup is open and returns false. Otherwise it plays the cancel
    /// sound and either lets an active mission menu return to areas or goes back a page, then
    /// returns true.
    /// </summary>
    public override bool Prev()
    {
        if (QuestMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

        if (MenuBaseSingleton<QuestMenuMission>.hasInstance == true && 
            QuestMenuMission.GetInstance().gameObject.activeSelf == true)
        {
            QuestMenuMission.GetInstance().ReturnArea();
        }
        else
        {
            MyPageTransControl.Instance.Back();
        }
        return true;
    }

    /// <summary>
    /// Acts only while a load handle is held, clearing both the handle and the map texture.
    /// </summary>
    void AssetBundleRelease()
    {
        if (m_AssetBundleObjects != null)
        {
            m_AssetBundleObjects = null;
            m_LocalMap.mainTexture = null;
        }
    }

	bool MyRaidMoveFlg = false;

    public void SetState(bool flag)
    {
        for (int i = 0; i < m_Node.Count; i++)
        {
            m_Node[i].StateActive(flag);
        }
    }

    /// <summary>
    /// A review request is consumed once: the flag is reset and the state moves to AppReview, so no
    /// second window opens until the first one closes.
    /// </summary>
    void Update()
    {
        switch (m_MenuState)
        {
            case MenuState.Non:
                break;
            case MenuState.Run:
                if (dataContainer.IsPopupReviewWindow == true)
                {
                    dataContainer.IsPopupReviewWindow = false;
                    m_MenuState = MenuState.AppReview;
                    System.Action closeAction = () =>
                        {
                            m_MenuState = MenuState.Run;
                        };

                    OpenReviewWindow open = new OpenReviewWindow();
                    open.Open(closeAction);
                }
                break;
            case MenuState.AppReview:
                break;
        }
    }


    void EndPopUp()
    {
        StopAnimAll();
        MyPageTransControl.Instance.Trans("QuestMissionMenu");
    }

    /// <summary>
    /// Moves the object along a three-point path from its origin to 10 units up and back, over 1
    /// second, ping-ponging in a loop.
    /// </summary>
    void WaitMove(GameObject obj)
    {
        obj.transform.localPosition = Vector3.zero;
        float length = 10f;
        Vector3[] path =
            {
                Vector3.zero,
                new Vector3(0, length, 0),
                Vector3.zero,
            };

        Hashtable hash = new Hashtable();
        hash.Add("islocal", true);
        hash.Add("path", path);
        hash.Add("movetopath", false);
        hash.Add("time", 1f);
        hash.Add("easetype", iTween.EaseType.easeInOutCubic);
        hash.Add("looptype", iTween.LoopType.pingPong);
        iTween.MoveTo(obj, hash);
    }

    /// <summary>
    /// An out-of-range index is ignored.
    /// </summary>
    void StopAnim(int index)
    {
        if (index >= m_Node.Count)
        {
            return;
        }

        m_Node[index].StopAnim();
    }

    void StopAnimAll()
    {
        for (int num = 0; num < m_Node.Count; ++num)
        {
            m_Node[num].StopAnim();
        }
    }

    /// <summary>
    /// Animates a node when its area is not cleared, or when it is cleared but the matching extra
    /// area exists and is not; otherwise the node's animation is stopped. The loop returns at the
    /// first node beyond the world's area count, leaving later nodes untouched.
    /// </summary>
    public void SetWaitAnim()
    {
        for (int num = 0; num < m_Node.Count; ++num)
        {
            QuestMapContainer data = dataContainer.getCurrentQuestMap();
            if (num >= data.area.Length)
            {
                return;
            }

            if (data.area[num].isClear() == false)
            {
                m_Node[num].WaitMove();
            }
            else
            {
                QuestMapContainer data_ex = dataContainer.getCurrentQuestMapEx();
                if (data_ex != null && data_ex.area != null && num < data_ex.area.Length)
                {
                    if (data_ex.area[num].isClear() == false)
                    {
                        m_Node[num].WaitMove();
                    }
                    else
                    {
                        m_Node[num].StopAnim();
                    }
                }
                else
                {
                    m_Node[num].StopAnim();
                }
            }
        }
    }

}
