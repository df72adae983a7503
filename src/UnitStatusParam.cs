/*
 * Shows the status screen for one unit card: its stats, badges, rarity stars, experience gauge,
 * model and two voice clips, plus buttons that change the card on the server. SetParam stores the
 * list type, index and return action. Initialize then chooses where the card data comes from, and
 * Begin builds every widget from m_CardData and starts asset bundle loads. Update and the
 * LoadingVoice coroutine check those load handles each frame until they finish. Terminate and
 * OnDestroy stop the coroutine and release the loads. Editing buttons are enabled only when
 * isModification holds, which means the card is the player's own unit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalreTo;
using LitJson.CalreTo;

public class UnitStatusParam : MenuBaseSingleton<UnitStatusParam>
{
    /// <summary>
    /// Values for SetParam's type. The isOtherPlayerUnit, isLibrary, isDummyUnit and isModification
    /// checks compare m_ListType against these, so only ListType_GetMyUnit (1) turns on the editing
    /// buttons.
    /// </summary>
    public const int ListType_GetLeader = 0;
    public const int ListType_GetMyUnit = 1;
    public const int ListType_GetLibrary = 2;
    public const int ListType_GetDummy = 3;

    /// <summary>
    /// Filled once in Awake. Every later read uses a fixed key, and the Dictionary indexer throws
    /// KeyNotFoundException if the key is missing.
    /// </summary>
    private Dictionary<string, UISprite> m_Sprites;
    private Dictionary<string, UILabel> m_Labels;
    private Dictionary<string, OnClickCallAction> m_Clicks;
    private Dictionary<string, ButtonCollider> m_ButtonCollider;
    [SerializeField] private LeaderCardImage m_Card;
    [SerializeField] private GridItemList m_GridItemList;
    [SerializeField] private ScrollButton m_ScrollButton;
    [SerializeField] private UIPanel m_SkillPanel;

    [SerializeField] private Transform m_UnitModelPivot;
    [SerializeField] private Camera m_UnitModelCamera;

    [SerializeField] private UIGrid m_StarGrid;
    [SerializeField] private AtlasNumber m_LevelValue;

	/// <summary>
	/// Read by Initialize. What m_ListIndex means depends on the type: a GetLeaderCardDetail
	/// argument, a getUserCardContainer key, or a ZukanCardList index.
	/// </summary>
	private int m_ListType;
	private Int64 m_ListIndex;
    private Action m_ReturnAct;
    private UserDetailCardContainer m_CardData;
    private AssetBundleObjects m_UnitModel;
    /// <summary>
    /// Load handle for the model bundle, returned by assetBundleManager.Load in LoadModel. Update
    /// and OnDestroy pass it to Unload.
    /// </summary>
    private int m_UnitLoadNo =  Global.LoadInitialValue;
    private GameObject m_Model;
    private AudioSource m_AudioSource;
    /// <summary>
    /// Begin fills this with exactly two entries, and the voice button's m_PlayVoiceIndex cycles
    /// over them.
    /// </summary>
    private List<Voice> m_Voices;
    private int m_PlayVoiceIndex;
    /// <summary>
    /// Non-null only while LoadingVoice runs. Terminate and OnDestroy stop it through this field.
    /// </summary>
    private Coroutine m_LoadingVoice;

    /// <summary>
    /// True when m_CardData.protect is 1. After a successful UpdateCardLock it is set again from
    /// the server's IsLock.
    /// </summary>
    private bool m_IsLock;


    public static UnitStatusParam GetInstance()
    {
	    // Resolves the singleton by its prefab path.
	    return MenuBaseSingleton<UnitStatusParam>.GetInstance("Prefabs/MyPage/UnitStatus/UnitParamMenu");
    }

    override public MenuManagerBase Manager
	{
        get { return OtherMenu.GetInstance(); }
    }

    /// <summary>
    /// Gathers the widget lookup tables and adds an AudioSource with playOnAwake off, so assigning
    /// a clip never starts playback by itself. It wires the arrows to GridItemList paging and
    /// deactivates the object until Begin turns it on again.
    /// </summary>
    override protected void Awake() 
    {
	    base.Awake();
	    m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
	    m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
        m_ButtonCollider = MyPageUtility.ListupComponent<ButtonCollider>(gameObject, false);

        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.playOnAwake = false;

        m_Clicks["LeftArrow"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_GridItemList.Prev();
        };
        m_Clicks["RightArrow"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_GridItemList.Next();
        };

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run before Initialize, because nothing else assigns these three fields.
    /// </summary>
    public void SetParam(int type, Int64 index, Action ret)
    {
        m_ListType = type;
        m_ListIndex = index;
        m_ReturnAct = ret;
    }

    /// <summary>
    /// Card shown for ListType_GetDummy and assigned from outside. If it is null, IsInitializeEnd
    /// stays false.
    /// </summary>
    public UserDetailCardContainer m_DummyUser;

    /// <summary>
    /// Picks the card source from m_ListType. The leader type is the only asynchronous one; the
    /// others assign m_CardData at once.
    /// </summary>
    public override void Initialize()
    {
        if(m_ListType == ListType_GetLeader)
        {
            // Cleared first so IsInitializeEnd reports false until the server response arrives.
            m_CardData = null;
            Action get_leader_card_detail = null;
            // The action refers to itself, so PopupError.GetHandler can rerun the whole request
            // after an error.
            get_leader_card_detail = () =>
            {
                WaitIcon.Go(0.0f);
                dataContainer.Cm.setTask(dataContainer.Con.GetLeaderCardDetail(m_ListIndex, (GetLeaderCardDetailRes) => {
                    Debug.Log("GetLeaderCardDetail Complete.\n");
                    // Only the first element of LeaderCardDetail is used.
                    m_CardData = GetLeaderCardDetailRes.LeaderCardDetail[0];
                    dataContainer.Cm.finish();
                    WaitIcon.Stop();
                }, PopupError.GetHandler(get_leader_card_detail)
                , () => {}
                , WaitIcon.Progress));
            };
            get_leader_card_detail();
        }
        else if(m_ListType == ListType_GetMyUnit)
        {
            m_CardData = dataContainer.getUserCardContainer(m_ListIndex);
        }
        else if(m_ListType == ListType_GetLibrary)
        {
            // Library entries are master data, so they are converted into the detail shape that
            // Begin and UpdateParameter read.
            var master_data = dataContainer.ZukanCardList[m_ListIndex];
            m_CardData = ConvertMasterToDetail(master_data);
        }
		else if(m_ListType == ListType_GetDummy)
		{
			m_CardData = m_DummyUser;
		}

        // Removes the model created for the previous card.
        if(m_Model != null)
        {
            GameObject.Destroy(m_Model);
        }

        // The voice button stays disabled with an empty action until Begin installs the playback
        // handler and a clip finishes loading.
        m_ButtonCollider["VoiceButton"].Set(false);
        m_Clicks["VoiceButton"].m_Action = ( ) =>
        {
        };
        // The skill panel's position and clip offset are set as a matching pair (-59 and 59),
        // which puts the skill text back at its starting scroll.
        Vector3 v = m_SkillPanel.transform.localPosition;
        m_SkillPanel.transform.localPosition = new Vector3(-59,v.y,v.z);
        m_SkillPanel.clipOffset = new Vector2(59, m_SkillPanel.clipOffset.y);
    }
    public override bool IsInitializeEnd()
    {
        // Returns false until m_CardData is set. For the leader type that happens only inside the
        // request callback.
        return m_CardData != null;
    }

    /// <summary>
    /// Requires m_CardData to be non-null, since it is dereferenced throughout. Each button gets
    /// both a collider state and an action, and disabled buttons just play the cancel sound.
    /// </summary>
    public override void Begin()
    {
        gameObject.SetActive(true);

        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.UnitStatus);
        MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAct);

        m_ScrollButton.Initialize(2);

        m_UnitModelPivot.transform.localScale = Vector3.one;

        /// サーバント・救援ボタン
        SetClickServantButton();
        SetClickSupportButton();

        /// パワーアップボタン
        if(isModification() && m_CardData.level < m_CardData.max_level)
        {
            // Power-up is offered only for the player's own units that are below max level. For
            // example, a card at level 50 with max_level 50 gets the cancel action instead.
            m_Clicks["PowerUpButton"].m_Action = ()=>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("UnitPowerUpMenuID", m_CardData.user_card_id);
            };
            m_ButtonCollider["PowerUpButton"].Set(true);
        }
        else
        {
            m_Clicks["PowerUpButton"].m_Action = ()=>
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            };
            m_ButtonCollider["PowerUpButton"].Set(false);
        }

        /// バッジボタン
        if(isModification())
        {
            m_Clicks["BadgeSlotButton"].m_Action = ()=>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("UnitStatusBadge", m_CardData);
            };
            m_ButtonCollider["BadgeSlotButton"].Set(true);
        }
        else
        {
            m_Clicks["BadgeSlotButton"].m_Action = ()=>
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            };
        }

        /// Wait再生
        if(m_Model != null)
        {
            UnitBaseAnim anim = m_Model.GetComponent<UnitBaseAnim>();
            anim.ChangeAnim(BattleUnitAnimeTbl.Wait_R_Anim,0.0f);
        }

        SetClickCardViewButton();

        // パラメータの更新
        UpdateParameter();

        // protect 1 counts as locked, and any other value as unlocked.
        m_IsLock = (m_CardData.protect == 1 ? true : false);
        SetClickLockButton();

        // The model pivot is hidden here. Update treats a hidden pivot plus a finished load as the
        // signal to create the model, then shows the pivot.
        m_UnitModelPivot.gameObject.SetActive(false);
        LoadModel();
        
        // Hero quest opens only when the card has a story (card_story_id_max > 0) and belongs to
        // the logged-in user.
        if(m_CardData.card_story_id_max > 0 && dataContainer.UserBase.user_id == m_CardData.user_id)
        {
            m_ButtonCollider["HeroQuestButton"].Set(true);
            m_Clicks["HeroQuestButton"].m_Action = ()=>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("HeroQuestMenuID", m_CardData.root_id);
            };
        }
        else
        {
            m_ButtonCollider["HeroQuestButton"].Set(false);
            m_Clicks["HeroQuestButton"].m_Action = ()=>
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            };
        }

        // The icon shows when card_story_id falls in 1..card_story_id_max for the user's own card.
        // For example, story id 2 with max 3 shows it, while 0 or 4 hides it.
        if(m_CardData.card_story_id > 0 && m_CardData.card_story_id <= m_CardData.card_story_id_max && dataContainer.UserBase.user_id == m_CardData.user_id)
        {
            m_Sprites["NotClearHeroQuestIcon"].gameObject.SetActive(true);
        }
        else
        {
            m_Sprites["NotClearHeroQuestIcon"].gameObject.SetActive(false);  
        }

        // set card physical parameter
        m_Card.Reload(Global.GetMImageUrl( m_CardData.cardno));
        
        // 音声特設データのパス設定
        m_Voices = new List<Voice>();
        m_Voices.Add(new Voice());
        m_Voices.Add(new Voice());
        // A fully evolved card (evo_lv == evo_max) takes its voices from its own cardno, and any
        // other card from root_id. The two paths differ only by the boolean flag.
        if(m_CardData.evo_max == m_CardData.evo_lv)
        {
            m_Voices[0].m_Path = Global.GetVoiceDataUrl(m_CardData.cardno, false);
            m_Voices[1].m_Path = Global.GetVoiceDataUrl(m_CardData.cardno, true);
        }
        else
        {
            m_Voices[0].m_Path = Global.GetVoiceDataUrl(m_CardData.root_id, false);
            m_Voices[1].m_Path = Global.GetVoiceDataUrl(m_CardData.root_id, true);
        }
        // Starts both bundle loads. LoadingVoice then waits for them and pulls out the clips.
        m_Voices.ForEach(x => { LoadVoice(x); });

        m_LoadingVoice = StartCoroutine(LoadingVoice());
        m_PlayVoiceIndex = 0;
        
        m_Clicks["VoiceButton"].m_Action = ( ) =>
        {
            // Taps are ignored while a clip is playing.
            if(!m_AudioSource.isPlaying)
            {
                if(m_PlayVoiceIndex < 0 || m_Voices.Count <= m_PlayVoiceIndex)
                {
                    return;
                }
                // Searches from the current index for the next voice whose clip has loaded, and
                // wraps to index 0 if none is found. For example, if only voice 1 is loaded, index
                // 0 finds 1, plays it, and then 2 % 2 gives 0 again.
                m_PlayVoiceIndex = m_Voices.FindIndex(m_PlayVoiceIndex, x => x.m_VoiceClip != null);
                if(m_PlayVoiceIndex == -1)
                {
                    m_PlayVoiceIndex = m_Voices.FindIndex(0, x => x.m_VoiceClip != null);
                }
                if(m_PlayVoiceIndex == -1)
                {
                    return;
                }

                m_AudioSource.clip = m_Voices[m_PlayVoiceIndex].m_VoiceClip;
                m_AudioSource.volume = MyPageData.m_VoiceVolume;
                m_AudioSource.Play();
                m_PlayVoiceIndex++;
                m_PlayVoiceIndex %= m_Voices.Count;
            }
        };

    	// initialize status data
		int awake = m_CardData.awake;
        // Library cards show their badge slots as if fully awakened.
        if(isLibrary())
        {
            awake = m_CardData.awake_max;
        }
		// Number of badge slots to show. Slots at or above this index are hidden completely.
		int equipNum = MyPageData.GetEquipBadgeNum(m_CardData.rarity, awake);

		int[] badgeId = new int[]
        {
			m_CardData.badge_pos0_id,
			m_CardData.badge_pos1_id,
			m_CardData.badge_pos2_id,
			m_CardData.badge_pos3_id,
			m_CardData.badge_pos4_id,
        };
		int[] badgeRarity = new int[]
        {
			m_CardData.badge_pos0_rarity,
			m_CardData.badge_pos1_rarity,
			m_CardData.badge_pos2_rarity,
			m_CardData.badge_pos3_rarity,
			m_CardData.badge_pos4_rarity,
		};

        UISprite[] badgeIconSprites = new UISprite[]
        {
            m_Sprites["Badge1"],
            m_Sprites["Badge2"],
            m_Sprites["Badge3"],
            m_Sprites["Badge4"],
            m_Sprites["Badge5"]
        };
        UISprite[] badgeFrameSprites = new UISprite[]
        {
            m_Sprites["BadgeFrame1"],
            m_Sprites["BadgeFrame2"],
            m_Sprites["BadgeFrame3"],
            m_Sprites["BadgeFrame4"],
            m_Sprites["BadgeFrame5"]
        };
		// For each slot below equipNum, the frame is shown, and the icon is shown only when a
		// badge id is set (not -1) outside the library. For example, with equipNum 3, slots 0 to 2
		// show frames and slots 3 and 4 are hidden. Icons are gray unless the card is the player's
		// own.
		for(int i = 0; i < badgeIconSprites.Length; i++)
		{
			UISprite icon = badgeIconSprites[i];
			UISprite frame = badgeFrameSprites[i];
			if(i < equipNum)
			{
                if(badgeId[i] != -1 && !isLibrary())
                {
                    icon.gameObject.SetActive(true);
                    frame.gameObject.SetActive(true);
                    icon.spriteName = MyPageData.GetBadgeIconName(badgeId[i], badgeRarity[i]);
                    icon.MakePixelPerfect();
                    // The scale is set after MakePixelPerfect, because that call resizes the
                    // widget to the sprite's native size.
                    icon.transform.localScale = Vector3.one * 0.4f;
                }
                else
                {
                    icon.gameObject.SetActive(false);
                    frame.gameObject.SetActive(true);
                }
                if(isModification())
                {
                    icon.color = Color.white;
                }
                else
                {
                    icon.color = Color.gray;
                }
			}
			else
			{
				icon.gameObject.SetActive(false);
				frame.gameObject.SetActive(false);
			}
		}

        if(isModification())
        {
            m_Sprites["BadgeSlotButton"].color = Color.white;
        }
        else
        {
            m_Sprites["BadgeSlotButton"].color = Color.gray;
        }

		UISprite[] rareSprite = new UISprite[]{
			m_Sprites["Rare1"],
			m_Sprites["Rare2"],
			m_Sprites["Rare3"],
			m_Sprites["Rare4"],
			m_Sprites["Rare5"],
			m_Sprites["Rare6"]
		};
		// rarity is zero-based. For example, rarity 2 turns on Rare1 to Rare3, and the grid is
		// laid out again afterwards.
		for(int i = 0; i < rareSprite.Length; i++)
		{
			rareSprite[i].gameObject.SetActive(i < m_CardData.rarity+1);
		}
		m_StarGrid.Reposition();

        // The sprite name is built directly from the army_type number.
        m_Sprites["ArmyIcon"].spriteName = "tx_p_status_job_" + m_CardData.army_type.ToString();

        if(isModification())
        {
            m_Sprites["ExpGaugeFrame"].gameObject.SetActive(true);
            // ExpTbl[n].total is read as the cumulative exp at a level. For example, at level 3
            // with totals 200 and 350 and exp 260: curExp is 60, nextLevelExp is 150, the width is
            // 187*60/150 = 74, and 90 remains. When the level is outside the table, the defaults 0
            // and 1 keep the division defined.
            int MaxGaugeWidth = 187;
            int curLevelExp = 0;
            if(m_CardData.level-1 < dataContainer.ExpTbl.Length)
            {
                curLevelExp = dataContainer.ExpTbl[m_CardData.level-1].total;
            }
            int nextLevelExp = 1;
            if(m_CardData.level < dataContainer.ExpTbl.Length)
            {
                nextLevelExp = dataContainer.ExpTbl[m_CardData.level].total-curLevelExp;
            }

            int curExp = m_CardData.exp - curLevelExp;
            // At max level the gauge empties, and the remaining count below is forced to 0.
            if(m_CardData.level >= m_CardData.max_level)
            {
                curExp = 0;
            }

            int gaugeWidth = MaxGaugeWidth * curExp / nextLevelExp;
            // Widths below the widget's minWidth can't be drawn, so the gauge is hidden instead.
            if(gaugeWidth < m_Sprites["ExpGauge"].minWidth)
            {
                m_Sprites["ExpGauge"].gameObject.SetActive(false);
            }
			else
			{
                m_Sprites["ExpGauge"].gameObject.SetActive(true);
				m_Sprites["ExpGauge"].width = MaxGaugeWidth * curExp / nextLevelExp;
			}
            int toNextLevelExp = nextLevelExp - curExp;
            if(m_CardData.level >= m_CardData.max_level)
            {
                toNextLevelExp = 0;
            }
            m_Labels["NextLevel"].text = "次のレベルまで " + toNextLevelExp;
        }
        else
        {
            m_Sprites["ExpGaugeFrame"].gameObject.SetActive(false);
        }
        
        // Advances the party tutorial while its PartyTop flag is still unset.
        bool flag = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.PartyTop);
        if(!flag)
        {
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Party);
        }
    }

    private void LoadModel()
    {
        // Only starts the load and keeps the handle. Update checks isDone and isError on
        // m_UnitModel.
        m_UnitLoadNo = Global.assetBundleManager.Load(Global.GetUnitImageUrl(m_CardData.cardno));
        m_UnitModel = Global.assetBundleManager.Get(m_UnitLoadNo);
    }

    private void LoadVoice(Voice voice_param)
    {
        string url = voice_param.m_Path;
        // Overwrites the entry's handle, so a retry after an error unloads and checks the new
        // load.
        voice_param.m_VoiceLoadNo = Global.assetBundleManager.Load(url);
        voice_param.m_LoadObj = Global.assetBundleManager.Get(voice_param.m_VoiceLoadNo);
    }

    /// <summary>
    /// State for one voice: the bundle path, the pending load, the extracted clip, and the handle
    /// needed for Unload.
    /// </summary>
    private class Voice
    {
        public string m_Path;
        public AssetBundleObjects m_LoadObj;
        public AudioClip m_VoiceClip;
        public int m_VoiceLoadNo;
    }

    /// <summary>
    /// Runs once per frame while any clip is missing. When a load fails, its handle is unloaded and
    /// an error popup opens whose retry calls LoadVoice again. Its m_LoadObj is set to null so the
    /// error is reported only once. When a load finishes, the first clip enables the voice button
    /// and the bundle handle is released after the asset is read.
    /// </summary>
    private IEnumerator LoadingVoice()
    {
        while(m_Voices.Exists(x=>x.m_VoiceClip == null))
        {
            m_Voices.ForEach(x =>
            {
                if(x.m_LoadObj == null)
                {
                    return;
                }
                if(x.m_LoadObj.isError)
                {
                    Global.assetBundleManager.Unload(x.m_VoiceLoadNo);
                    WaitIcon.Stop();
                    PopupError.Open(x.m_LoadObj, () => {
                        WaitIcon.Go(0.8f);
                        LoadVoice(x);
                    });
                    x.m_LoadObj = null;
                }
                else if(x.m_VoiceClip == null && x.m_LoadObj.isDone)
                {
                    Debug.Log("Set Voice");

                    m_ButtonCollider["VoiceButton"].Set(true);

                    // The clip is read from an AudioSource on the bundle's first asset.
                    GameObject obj = (GameObject)x.m_LoadObj.Object[0].asset;
                    Global.assetBundleManager.Unload(x.m_VoiceLoadNo);
                    x.m_VoiceClip = obj.GetComponent<AudioSource>().clip;
                }
            });

            yield return null;
        }
        // The field is cleared so Terminate and OnDestroy don't stop a coroutine that has already
        // ended.
        m_LoadingVoice = null;
    }

	/// <summary>
	/// Other-player and dummy units get a disabled button and return early. Library and own units
	/// go on to the leader-icon check.
	/// </summary>
	private void SetClickServantButton() 
	{
		if(isOtherPlayerUnit() || isDummyUnit())
		{
			if(!isLibrary())
			{
				m_ButtonCollider["ServantButton"].Set(false);
				m_Clicks["ServantButton"].m_Action = ()=>
				{
	                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				};
				return;
			}
		}
		// A card that is already the icon card can't be set again.
		if(m_CardData.cardno == dataContainer.UserBase.leader_card_id)
		{
			m_ButtonCollider["ServantButton"].Set (false);
			m_Clicks["ServantButton"].m_Action = () => {
				CommonAudio.PlaySE (CommonAudio.SE.CANCEL);
			};
		}
		else
		{
            m_ButtonCollider["ServantButton"].Set(true);
            m_Clicks["ServantButton"].m_Action = ()=>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

	            new PopupMessage.Builder()
		            .setText("[000000]ユニットをアイコンに設定しますか？")
		            .addButton(PopupButton.typeNo)
		            .addButton(PopupButton.typeYes, ( PopupMessage x ) => {
						// delayClose keeps the confirmation popup until the request flow below
						// takes over.
						x.delayClose();
						Action set_leader_user_card_id = null;
						set_leader_user_card_id = () =>
						{
							WaitIcon.Go(0.8f);
							// Sends card_id. On Rescode 0 it stores the returned IconCardId
							// locally. The completion popup opens whatever the result, and closing
							// it calls SetClickServantButton again so the button reflects the new
							// leader_card_id.
							dataContainer.Cm.setTask(dataContainer.Con.SetIconCardId(m_CardData.card_id, (setLeaderUserCardIdRes) => {
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								if (setLeaderUserCardIdRes.Rescode == 0) {
									// 更新
									dataContainer.UserBase.leader_card_id = setLeaderUserCardIdRes.IconCardId;
									Debug.Log ("setLeaderUserCardIdRes Complete.\n");
								}
								else {
									Debug.Log ("setLeaderUserCardIdRes Failed.\n");
								}

								new PopupMessage.Builder()
									.setTitle("完了")
									.setText("[000000]ユニットをアイコンに設定しました。")
									.addButton(PopupButton.typeClose, ( PopupMessage message ) => {
										message.close();
										SetClickServantButton();
									})
									.open();
							}, PopupError.GetHandler(set_leader_user_card_id)
							, () => {}
							, WaitIcon.Progress));
						};
						set_leader_user_card_id();
					})
					.open();
            };
        }
    }

    private void SetClickSupportButton() 
    {
        // Enabled only for own units that aren't already the support card. The comparison uses
        // cardno, while the request sends user_card_id.
        ButtonCollider collider = m_ButtonCollider["SupportButton"];
        OnClickCallAction click = m_Clicks["SupportButton"];
        if(!isModification() || m_CardData.cardno == dataContainer.UserBase.support_card_id)
        {
            collider.Set(false);
            click.m_Action = ()=>
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            };
        }
        else
        {
            collider.Set(true);
            click.m_Action = ()=>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

	            new PopupMessage.Builder()
		            .setText("[000000]ユニットを救援者に設定しますか？")
		            .addButton(PopupButton.typeNo)
		            .addButton(PopupButton.typeYes, ( PopupMessage x ) => {
						x.delayClose();
						Action set_support_user_card_id = null;
						set_support_user_card_id = () =>
						{
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(dataContainer.Con.SetSupportUserCardId(m_CardData.user_card_id, (SetSupportUcRes) => {
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								if (SetSupportUcRes.Rescode == 0) {
									// Stored only on success. The re-wiring in the close handler
									// then disables the button for this card.
									dataContainer.UserBase.support_card_id = SetSupportUcRes.SupportCardId;
								}
								new PopupMessage.Builder()
									.setTitle("完了")
									.setText("[000000]ユニットを救援者に設定しました。")
									.addButton(PopupButton.typeClose, ( PopupMessage message ) => {
										message.close();
										SetClickSupportButton();
									})
									.open();
							}, PopupError.GetHandler(set_support_user_card_id)
							, () => {}
							, WaitIcon.Progress));
						};
						set_support_user_card_id();
					})
					.open();
            };
        }
    }

    private void SetClickCardViewButton()
    {
        // Writes the static LargeCard fields before the zoom view loads, so that view reads this
        // card's values.
        LargeCard.card_id = m_CardData.card_id;
        LargeCard.summary = m_CardData.card_summary;
        LargeCard.name = m_CardData.card_name;
        m_Clicks["ZoomButton"].m_Action = ( ) =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            // Stops any playing voice before the large card view opens.
            m_AudioSource.Stop();
            XUIManager.getInstance().loadXml("XUI/large_card/LargeCard.xml", true);

        };
    }

    /// <summary>
    /// Always refreshes the icon. A tap action is installed only for own units.
    /// </summary>
    private void SetClickLockButton()
    {
        UpdateLockIcon(m_IsLock);

        if(isModification())
        {
            m_Clicks["LockButton"].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                
                // The requested state is the opposite of the current lock, decided when the tap
                // happens. The popup text and the request both use it.
                int is_lock = (m_IsLock ? 0 : 1);
                Action request_update_card_lock = null;
                request_update_card_lock = () =>
                {
                    WaitIcon.Go(0.8f);
                    dataContainer.Cm.setTask(dataContainer.Con.UpdateCardLock(m_CardData.user_card_id.ToString(), is_lock, (res) => {
                        WaitIcon.Stop();
                        dataContainer.Cm.finish();
                        Debug.Log ("UpdateCardLock Complete.\n");
                        Debug.Log ("Rescode\t : " + res.Rescode);
                        if (res.Rescode == 0) {
                            // protect and m_IsLock are taken from the server's answer, not from
                            // the requested value. The icon changes only when the completion popup
                            // closes.
                            m_CardData.protect = res.IsLock;
                            m_IsLock = (res.IsLock == 1 ? true : false);

                            new PopupMessage.Builder()
                                .setTitle("完了")
                                .setText(is_lock == 1 ? "[000000]ユニットを保護しました。" : "[000000]ユニットの保護を解除しました。")
                                .addButton(PopupButton.typeClose, ( PopupMessage message ) => {
                                    message.close();
                                    UpdateLockIcon(m_IsLock);
                                })
                                .open();
                        }
                    }, PopupError.GetHandler(request_update_card_lock)
                    , () => {}
                    , WaitIcon.Progress));
                };
                
              	new PopupMessage.Builder()
	                .setText(is_lock == 1 ? "[000000]ユニットを保護しますか？" : "[000000]ユニットの保護を解除しますか？")
	                .addButton(PopupButton.typeNo)
	                .addButton(PopupButton.typeYes, ( PopupMessage x ) => {
		                x.delayClose();
		                request_update_card_lock();
	                })
	                .open();
            };
        }
    }

    private void UpdateLockIcon(bool isLock)
    {
        // The lock sprite is visible only for own units and switches between the lock and unlock
        // sprite names.
        UISprite lock_button = m_Sprites["LockButton"];

        if(isModification())
        {
            lock_button.gameObject.SetActive(true);
            lock_button.spriteName = (isLock == false ? "tx_c_unlock" : "tx_c_lock");
        }
        else
        {
      	    lock_button.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the stat labels. Each bonus label is shown only when its ex value is positive, except
    /// attack speed, whose bonus is shown when negative and printed without a plus sign.
    /// </summary>
    private void UpdateParameter()
    {
        if(m_CardData == null)
        {
            return;
        }
        m_Labels["CostValue"].text = m_CardData.cost.ToString();
        // The level shows as at least 1. Converted library cards leave level at its default, so 0
        // shows as 1.
        m_LevelValue.m_Value = Math.Max(m_CardData.level, 1);
        // Places the Lv sprite half the number's width to the left of the number's position. For
        // example, a width of 40 at x=100 puts it at x=80.
        float half_width = m_LevelValue.Width / 2;
        Vector3 pos = m_Sprites["Lv"].transform.localPosition;
        pos.x = m_LevelValue.transform.localPosition.x - half_width;
        m_Sprites["Lv"].transform.localPosition = pos;
        m_Labels["SPBonusValue"].text = m_CardData.sp.ToString();
        m_Labels["EXSPBonusValue"].gameObject.SetActive(m_CardData.ex_sp > 0);
        if(m_CardData.ex_sp > 0)
        {
            m_Labels["EXSPBonusValue"].text = "(+" + m_CardData.ex_sp + ")";
        }
        m_Labels["HPValue"].text = m_CardData.last_hp.ToString();
        m_Labels["EXHPValue"].gameObject.SetActive(m_CardData.ex_base_hp > 0);
        if(m_CardData.ex_base_hp > 0)
        {
            m_Labels["EXHPValue"].text = "(+" + m_CardData.ex_base_hp + ")";
        }
        m_Labels["AtkValue"].text = m_CardData.last_atk.ToString();
        m_Labels["EXAtkValue"].gameObject.SetActive(m_CardData.ex_base_attack > 0);
        if(m_CardData.ex_base_attack > 0)
        {
            m_Labels["EXAtkValue"].text = "(+" + m_CardData.ex_base_attack + ")";
        }
        m_Labels["DefValue"].text = m_CardData.last_def.ToString();
        m_Labels["EXDefValue"].gameObject.SetActive(m_CardData.ex_base_defense > 0);
        if(m_CardData.ex_base_defense > 0)
        {
            m_Labels["EXDefValue"].text = "(+" + m_CardData.ex_base_defense + ")";
        }
		// Attack speed is shown as no lower than 0.25.
		float nowAspPlus = Math.Max(m_CardData.attackSpeed, 0.25f);
        m_Labels["AspValue"].text = nowAspPlus.ToString();
        m_Labels["EXAspValue"].gameObject.SetActive(m_CardData.ex_attackSpeed < 0);
        if(m_CardData.ex_attackSpeed < 0)
        {
            m_Labels["EXAspValue"].text = "(" + m_CardData.ex_attackSpeed + ")";
        }
        m_Labels["CriValue"].text = m_CardData.critical.ToString();
        m_Labels["EXCriValue"].gameObject.SetActive(m_CardData.ex_critical > 0);
        if(m_CardData.ex_critical > 0)
        {
            m_Labels["EXCriValue"].text = "(+" + m_CardData.ex_critical + ")";
        }
        m_Labels["EvoValue"].text = Math.Max(m_CardData.awake, 0).ToString();
        m_Labels["LeaderSkillName"].text = m_CardData.leader_skill_name;
		m_Labels["LeaderSkillName"].color = Color.white;
        m_Labels["LeaderSkillInfo"].text = m_CardData.leader_skill_summary;
		m_Labels["LeaderSkillInfo"].color = Color.white;

		// When active, a ping-pong tween to green over 1.5 seconds starts. Otherwise any existing
		// tween is destroyed. The label colors are reset to white first, so a removed tween
		// doesn't leave a tint behind.
		Action<UILabel, bool> SetCustomColor = ( UILabel label, bool active ) =>
		{
			if(active)
			{
				TweenColor c = TweenColor.Begin(label.gameObject, 1.5f, new Color32(60, 255, 125, 255));
				c.style = UITweener.Style.PingPong;
			}
			else
			{
				TweenColor c = label.GetComponent<TweenColor>();
				if(c != null)
				{
					GameObject.Destroy(c);
				}
			}
		};

		SetCustomColor(m_Labels["LeaderSkillName"], ( m_CardData.ex_leader_skill_id > 0 ));
		SetCustomColor(m_Labels["LeaderSkillInfo"], ( m_CardData.ex_leader_skill_id > 0 ));

        m_Labels["UnitSkillName"].text = m_CardData.skill_name;
		m_Labels["UnitSkillName"].color = Color.white;
        m_Labels["UnitSkillInfo"].text = m_CardData.skill_summary;
		m_Labels["UnitSkillInfo"].color = Color.white;

		SetCustomColor(m_Labels["UnitSkillName"], ( m_CardData.ex_skill_id > 0 ));
		SetCustomColor(m_Labels["UnitSkillInfo"], ( m_CardData.ex_skill_id > 0 ));

        m_Labels["NickName"].text = m_CardData.name_f;
        m_Labels["NameLabel"].text = m_CardData.card_name;
        m_Labels["VoiceActor"].text = m_CardData.cv;
        // The illustrator frame appears only when a name is present.
        if(!String.IsNullOrEmpty(m_CardData.illustrator))
        {
            m_Labels["Illustrator"].text = m_CardData.illustrator;
            m_Sprites["IllustFrame"].gameObject.SetActive(true);
        }
        else
        {
            m_Sprites["IllustFrame"].gameObject.SetActive(false);
        }

        m_Sprites["Attribute"].spriteName = MyPageData.GetElementMissionIconName(m_CardData.elementType);
    }

    public override bool IsBeginEnd()
    {
        return true;
    }

    public override void Terminate()
    {
        // Releases the clip and voice references and stops the loader coroutine. Bundle handles
        // are unloaded in OnDestroy and in the load paths.
        m_AudioSource.clip = null;
        if(m_LoadingVoice != null)
        {
            StopCoroutine(m_LoadingVoice);
            m_LoadingVoice = null;
        }
        if(m_Voices != null)
        {
            m_Voices.ForEach(x => {x.m_LoadObj = null; x.m_VoiceClip = null;});
            m_Voices.Clear();
        }
    }
    public override bool IsTerminateEnd()
    {
        return true;
    }

    public override void End()
    {
        // Hides the menu. Begin activates it again.
        gameObject.SetActive(false);
    }

	void OnDestroy()
	{
		// Releases the model handle and any voice handles still held in m_Voices.
		if(m_UnitModel != null)
		{
            Global.assetBundleManager.Unload(m_UnitLoadNo);
		}
        if(m_LoadingVoice != null)
        {
            StopCoroutine(m_LoadingVoice);
            m_LoadingVoice = null;
        }
        if(m_Voices != null)
        {
            m_Voices.ForEach(x => {Global.assetBundleManager.Unload(x.m_VoiceLoadNo);});
        }
	}

	void Update()
	{
		// Checks the model load each frame. On error, a popup offers to retry through LoadModel,
		// and m_UnitModel is set to null so the popup opens only once.
		if(m_UnitModel != null)
		{
			if(m_UnitModel.isError == true)
			{
				PopupError.Open(m_UnitModel, ()=>{
                    LoadModel();
				});
				m_UnitModel = null;
			}
			else if(m_UnitModelPivot.gameObject.activeSelf == false && m_UnitModel.isDone == true)
			{
				Debug.Log("Set Unit Model");
				// Creates the model from the bundle's first asset, then releases the bundle handle
				// and attaches the model to the pivot at 1.1 scale.
				m_Model = UnityEngine.Object.Instantiate((GameObject)m_UnitModel.Object[0].asset, Vector3.zero, Quaternion.identity) as GameObject;
                Global.assetBundleManager.Unload(m_UnitLoadNo);
				m_Model.transform.SetParent(m_UnitModelPivot, false);
				m_Model.transform.localScale = Vector3.one * 1.1f;
				m_Model.SetActive(true);
				m_UnitModelPivot.gameObject.SetActive(true);

                // Z fighting 対策用
                m_Model.GetComponent<SpriteRenderer>().sortingOrder = 1;

	            Animator ani = m_Model.GetComponent<Animator>();
	            // Starts the Wait_R animation state on the new model.
	            ani.Play("Wait_R");
			}
        }

        // The arrows act as a two-page switch. Left is enabled away from page 0, and right only on
        // page 0.
        int centerIndex = m_GridItemList.GetCenterObjectIndex();
        m_ScrollButton.Update(centerIndex);
        m_ButtonCollider["LeftArrow"].Set(centerIndex != 0);
        m_ButtonCollider["RightArrow"].Set(centerIndex == 0);
    }

	/// <summary>
	/// Copies the master card fields into a detail container. last_hp, last_atk and last_def take
	/// the base values, and fields with no master source (level, exp, badges, protect and others)
	/// keep their defaults.
	/// </summary>
	private UserDetailCardContainer ConvertMasterToDetail(MasterCardContainer master_data)
	{
		UserDetailCardContainer detail_data = new UserDetailCardContainer();
		detail_data.card_id = master_data.card_id;
        detail_data.root_id = master_data.root_id;
        detail_data.cardno = master_data.cardno;
		detail_data.evo_lv = master_data.evo_lv;
        detail_data.evo_max = master_data.evo_max;
        detail_data.name_f = master_data.name_f;
		detail_data.card_name = master_data.card_name;
		detail_data.card_summary = master_data.card_summary;
        detail_data.cv = master_data.cv;
        detail_data.illustrator = master_data.illustrator;
		detail_data.rarity = master_data.rarity;
		detail_data.army_type = master_data.army_type;
		detail_data.critical = master_data.critical;
		detail_data.base_hp = master_data.base_hp;
		detail_data.last_hp = master_data.base_hp;
		detail_data.base_attack = master_data.base_attack;
		detail_data.last_atk = master_data.base_attack;
		detail_data.base_defense = master_data.base_defense;
		detail_data.last_def = master_data.base_defense;
		detail_data.growth_type = master_data.growth_type;
		detail_data.leader_skill_id = master_data.leader_skill_id;
		detail_data.skill_id = master_data.skill_id;
        detail_data.elementType = master_data.elementType;
		detail_data.attackSpeed = master_data.attackSpeed;
		detail_data.evoOffsetX = master_data.evoOffsetX;
		detail_data.evoOffsetY = master_data.evoOffsetY;
		detail_data.card_sub = master_data.card_sub;
		detail_data.skill_name = master_data.skill_name;
		detail_data.skill_summary = master_data.skill_summary;
		detail_data.leader_skill_name = master_data.leader_skill_name;
		detail_data.leader_skill_summary = master_data.leader_skill_summary;
		detail_data.rarity_name = master_data.rarity_name;
		detail_data.sell_price = master_data.sell_price;
        detail_data.cost = master_data.cost;
        detail_data.sp = master_data.sp;
        detail_data.max_level = master_data.max_level;
        detail_data.awake_max = master_data.awake_max;
		detail_data.g_state = master_data.g_state;
		detail_data.g_message = master_data.g_message;
		detail_data.max_hp = master_data.max_hp;
		detail_data.max_attack = master_data.max_attack;
		detail_data.max_defense = master_data.max_defense;

		return detail_data;
	}

    private bool isOtherPlayerUnit(){
        return m_ListType == ListType_GetLeader;
	}

    private bool isLibrary(){
        return m_ListType == ListType_GetLibrary;
    }

	private bool isDummyUnit(){
        return m_ListType == ListType_GetDummy;
	}

    private bool isModification(){
        // True only when the list type is none of 0, 2 or 3, which for the defined constants means
        // ListType_GetMyUnit.
        return !isOtherPlayerUnit() && !isLibrary() && !isDummyUnit();
    }

    private bool PopupCheck()
    {
        // True while at least one popup is open.
        if(PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles back in order: an open large card view is zoomed out first, and otherwise the menu
    /// returns through m_ReturnAct. It returns false, doing nothing, while any popup is open.
    /// </summary>
    public override bool Prev()
    {
        if(LargeCard.isActive == true)
        {
            LargeCard.zoomOut();
            return true;
        }
        if(!PopupCheck())
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            m_ReturnAct();
            return true;
        }
        return false;
    }
}
