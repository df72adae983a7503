/*
 * Runs the pre-quest confirmation screen for the Round1 event quest: it shows the party, a
 * partner-skill viewer and a start button, then starts the quest on the server and changes scene.
 * Initialize builds the party node once and loads the button atlas asynchronously; IsInitializeEnd
 * stays false until that load calls back, so Begin, which assigns the atlas to the start button
 * sprite, should run only after it reports true. The start button first checks that the companion
 * Android package is installed and that the "RegistUser" preference is set. It then goes through
 * Round1Check and Round1Start, which branch on a result code, and reaches QuestStart, which stores
 * the StartQuest response in dataContainer.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

public class QuestStartRound1 : MenuBaseSingleton<QuestStartRound1>
{
	const string StoryAtlasDir = "Event/Round1/";
	const string AtlasFile		= "Round1Atlas";

	[SerializeField] Transform m_Pivot;

	QuestPartyManager m_Party;
	Dictionary <string, OnClickCallAction>	m_Clicks;
	Dictionary <string, UISprite>			m_Sprites;


	UIAtlas m_Atlas;
    bool m_IsInitilizeEnd;

    public static QuestStartRound1 GetInstance()
	{
		// The string is the prefab path passed to the shared singleton getter.
		return MenuBaseSingleton<QuestStartRound1>.GetInstance("Prefabs/MyPage/Quest/QuestStartRound1");
	}
	public MenuManagerBase Manager	{ get { return QuestMenu.GetInstance();} }

	protected override void Awake()
	{
		base.Awake();

		// Both dictionaries are keyed by string, and Begin reads "SkillViewButton", "StartButton"
		// and "StartButtonImage" from them, so those entries must exist or Begin throws.
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>( gameObject, false);

		// The screen starts hidden and is only shown in Begin.
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		// The party node is created only once under m_Pivot. Later Initialize calls reuse it and
		// only reload the atlas.
		if (null == m_Party)
		{
			m_Party = QuestPartyManager.GetInstance( m_Pivot);
			m_Party.transform.localPosition = new Vector3(0f, 66f, 0f);
			m_Party.name = "PartyNode";
		}
        // The flag is cleared before the load starts, so IsInitializeEnd reports false until the
        // load callback runs.
        m_IsInitilizeEnd = false;
        this.AtlasLoad(()=>{ m_IsInitilizeEnd=true;});

    }

    public override bool IsInitializeEnd()
    {
        if (!m_IsInitilizeEnd)
            return false;

        return base.IsInitializeEnd();
    }

    void AtlasLoad(System.Action next_)
    {
		AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry(
			StoryAtlasDir + AtlasFile,
			delegate(UnityEngine.Object asset)
			{
				// Unity's overloaded null check: if End destroyed this object before the load
				// finished, nothing is assigned and next_ is not called.
				if (this != null && gameObject != null)
				{
					GameObject go = asset as GameObject;
					if (go != null)
					{
						// The UIAtlas is searched on the root first, then on its children. If the
						// asset is not a GameObject or has no atlas, m_Atlas stays null but next_
						// still runs.
						m_Atlas = go.GetComponent<UIAtlas>();
						if (m_Atlas == null)
						{
							m_Atlas = go.GetComponentInChildren<UIAtlas>();
						}
					}
					if (next_ != null)
					{
						next_();
					}
				}
			}, false, true);
    }

    public override void Begin()
    {
		WaitIcon.Stop();

		gameObject.SetActive(true);

        MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Confirmation);
		MenuStatusBar.GetInstance().SetHpExpBar_Return(() =>
			{
				MyPageTransControl.Instance.Back();
			});

		// パーティメンバーのタップ後の動き
		System.Action<long> parameter_action = delegate(long card_pos)
		{
			// Deck index -1 with the tapped slot. Type 3 is sent when a card occupies that slot
			// and 0 when the slot is empty; the card data passed along may therefore be null.
			UserDetailCardContainer card_data = dataContainer.GetUserDeckCard( -1, (int)card_pos);
			int type = 3;
			if (card_data == null)
			{
				type = 0;
			}
			MyPageTransControl.Instance.Trans( "UnitStatusParam",
				new MyPageTransControl.UNIT_STATUS_INFO (type, card_pos,	delegate { MyPageTransControl.Instance.Back(); }, card_data));
		};

		// パーティ作り
		var qp = m_Party;
		// -1 selects the same deck index that the tap handler and QuestStart use.
		qp.m_DeckIndex = -1;
		qp.ViewAction = parameter_action;
		qp.Initialize( QuestPartyManager.Mode.Round1);

		// パートナースキル表示（正面のみ有効、後は無効）
		m_Clicks["SkillViewButton"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Only slot 0's leader skill is shown for the player, matching the Japanese note that
			// only the front member counts.
			var my_unit = dataContainer.GetUserDeckCard(-1, 0);
			var support_unit = dataContainer.SupportUser;
			string support_name = string.Empty;
			string support_summary = "フレンド以外はパートナースキルが有効になりません。";
			// A non-friend supporter gets an empty skill name and a fixed notice instead of its
			// own skill text.
			if (support_unit.is_friend == 1)	// 友達のみ
			{
				support_name = support_unit.leader_skill_name;
				support_summary = support_unit.leader_skill_summary;
			}
			SkillInfoWindow.Open( my_unit.leader_skill_name, my_unit.leader_skill_summary, 
				support_name, support_summary);
		};
		// This relies on AtlasLoad having finished; otherwise a null atlas is assigned.
		m_Sprites["StartButtonImage"].atlas = m_Atlas;

		m_Clicks["StartButton"].m_Action = ClickQuestStart;
	}	

    public override void End()
	{
        m_Atlas = null;
		gameObject.SetActive(false);

		// The object is destroyed rather than only hidden, so the next use goes through
		// GetInstance again.
		Destroy( gameObject);
	}

	public override bool Prev()
	{
		// Back is refused while an alert window or any popup is open, so the back key does not
		// leave this screen from under a popup.
		if( QuestMenu.GetInstance().IsOpenAlretMessageWindow()) {
			return(false);
		}

		if( PopupBase.PopupBaseTotal() > 0) {
			return(false);
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return(true);
	}

    void ClickQuestStart()
    {
	    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

        // The handler is subscribed just before the check and removes itself when the result
        // arrives, so each click gets one result callback.
        AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;
		SA_Singleton<AndroidNativeUtility>.instance.CheckIsPackageInstalled("com.Round1");
    }

	void OnPackageCheckResult(AN_PackageCheckResult result)
	{	        
		//важно не забывать отписываться от эвента, иначе библиотека не будет работать, так как мы никогда не сможем узнать, что она больше не используется и ее можно деактивировать
		AndroidNativeUtility.OnPackageCheckResult-= OnPackageCheckResult;

        // A missing "RegistUser" key reads as 0 and is treated as not registered, which shows the
        // registration notice instead of continuing.
        if (result.IsSucceeded)
        {
            //Device has the package installed

            if (PlayerPrefs.GetInt("RegistUser", 0) == 0)
            {
                PopupMessage.Builder popup = new PopupMessage.Builder();
                popup.setText("Round1アプリ内にて参加登録を行って下さい。")
                    .addButton(PopupButton.typeOk, (x) =>
                    {
                        x.close();
                    })
                    .open();
            }
            else
            {
				Round1Check();
            }
        }
        else
        {
            //Device does NOT have the package installed

            PopupMessage.Builder popup = new PopupMessage.Builder();
            popup.setText("※Round1アプリがインストールされていません※\n\nRound1アプリのインストールと、\nRound1アプリ内にて参加登録を行って下さい。")
                .addButton(PopupButton.typeOk, (x) =>
                {
                    x.close();
                    // After closing the notice, the store page for the package is opened.
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.Round1");
                })
                .open();
        }
    }

    void Round1Check()
    {
		// The wait icon brackets the check. The code is then handled as follows: 10 asks for
		// confirmation and moves on to Round1Start, 11 and 90 offer a retry that reruns this
		// method, 0 does nothing, 99 shows a fixed error, and any other code shows message.
		WaitIcon.Go(0.8f);
        int rescode = 0;
        string message = string.Empty;
        WaitIcon.Stop();

		switch( rescode)
		{
		case 10:	// OK
            PopupMessage.Builder popup = new PopupMessage.Builder();
            popup.setText(message)
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes, (x) =>
                {
                    x.close();
                    // Round1Start is reached only through the Yes button of the code-10 popup.
                    Round1Start();
                })
                .open();

			break;

		case 11:	// bit超過
		case 90:	// ユーザーエラー
			PopupMessage.Builder popup2 = new PopupMessage.Builder();
			popup2.setText(message)
				.addButton( PopupButton.typeCancel, null)
				.addButton( PopupButton.typeRetry, (x) =>
                {
                    x.close();
                    Round1Check();
                })
				.open ();
			break;

		case 0:		// 成功
			break;

		case 99:	// システムエラー
			PopupMessage.Builder popup3 = new PopupMessage.Builder();
			popup3.setText ("チェックエラーが発生しました。")
				.addButton ( PopupButton.typeClose, null)
				.open ();
			break;

		default:	// 上記以外はエラー
			PopupMessage.Builder popup4 = new PopupMessage.Builder ();
            popup4.setText(message)
                .addButton(PopupButton.typeClose, null)
                .open();
            break;
        }
    }

    void Round1Start()
    {
		WaitIcon.Go(0.8f);
        int rescode = 0;
        string message = string.Empty;
        WaitIcon.Stop();

        // Same code mapping as Round1Check, except that 10 goes straight to QuestStart and the
        // retry reruns Round1Start.
        switch (rescode)
        {
        case 10:    // OK
            QuestStart();

            break;

        case 11:    // bit超過
        case 90:    // ユーザーエラー
            PopupMessage.Builder popup2 = new PopupMessage.Builder();
            popup2.setText(message)
                .addButton(PopupButton.typeCancel, null)
                .addButton(PopupButton.typeRetry, (x) =>
				{
					x.close();
					Round1Start ();
				})
                .open();
            break;

        case 0:     // 成功
			break;
        
		case 99:    // システムエラー
			PopupMessage.Builder popup3 = new PopupMessage.Builder();
            popup3.setText("チェックエラーが発生しました。")
                .addButton(PopupButton.typeClose, null)
                .open();
            break;
        
		default:    // 上記以外はエラー
			PopupMessage.Builder popup4 = new PopupMessage.Builder();
            popup4.setText(message)
                .addButton(PopupButton.typeClose, null)
                .open();
            break;
        }
    }

    private void QuestStart()
	{
		// The quest id and supporter id are read now and captured by the request callback below.
		int quest_id = dataContainer.getCurrentEventQuestRank().id;

		dataContainer.QuestActiveDeckID = -1;
		long supporter_id = dataContainer.SupportUser.user_id;
        System.Action action_start_quest=null;
		action_start_quest = delegate()
		{
			Debug.Log(string.Format("Start StoryQuest: quest_id ={0} deck_index ={1}",
				quest_id, dataContainer.QuestActiveDeckID));
			WaitIcon.Go(0.8f);
			// The supporter id is sent as a string. The remaining arguments are the response
			// callback, the shared error handler, an empty delegate and the wait icon's progress
			// reporter.
			dataContainer.Cm.setTask(dataContainer.Con.StartQuest(quest_id, 0, supporter_id.ToString(),
				delegate(StartQuestResponse getStartQuestResponse)
				{
					WaitIcon.Stop();
					if (getStartQuestResponse.Rescode == 0)
					{
						// Only the first element of Quest, ClanEquipList and UserBase is used, so
						// each list must be non-empty when Rescode is 0.
						dataContainer.QuestInfo = getStartQuestResponse.Quest[0];
						dataContainer.MapXml = getStartQuestResponse.MapXml;
						dataContainer.FormationXml = getStartQuestResponse.FormationXml;
						dataContainer.QuestCardList = getStartQuestResponse.QuestCardList.ToArray();
						dataContainer.QuestDeckList = getStartQuestResponse.QuestDeckList.ToArray();
						dataContainer.ClanEquipBattle = getStartQuestResponse.ClanEquipList[0];
						dataContainer.QuestEnemyList = getStartQuestResponse.QuestEnemyList.ToArray();
						dataContainer.QuestBossList = getStartQuestResponse.QuestBossList.ToArray();
						dataContainer.GetExp = getStartQuestResponse.GetExp;
						dataContainer.GetMoney = getStartQuestResponse.GetMoney;
						dataContainer.GetAp = getStartQuestResponse.GetAp;
						dataContainer.GetJuel = getStartQuestResponse.GetJuel;
						dataContainer.GetOrb = getStartQuestResponse.GetOrb;
						dataContainer.GetTicket = getStartQuestResponse.GetTicket;
						dataContainer.QuestItemList = getStartQuestResponse.QuestItemList.ToArray();
						dataContainer.QuestBadgeList = getStartQuestResponse.QuestBadgeList.ToArray();
						dataContainer.QuestGetCardList = getStartQuestResponse.QuestGetCardList.ToArray();
						dataContainer.CollaborationType = getStartQuestResponse.CollaborationType;
						Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID.ToString());
						dataContainer.SetUserBase(getStartQuestResponse.UserBase[0]);
						dataContainer.SupportUserList = null;

						QuestDataContainer data = dataContainer.getCurrentEventQuestData();

                        MyPageData.m_LastPage = MyPageData.LastPage.Round1Quest;

						bool isFirstClear = true;
						if (data != null)
						{
							// isFirstClear stays true only when no entry of disp_clear is true. An
							// empty array also gives true, and so does missing quest data.
							isFirstClear = System.Array.TrueForAll<bool>(data.disp_clear, delegate(bool x)	{ return !x; });
						}
						if (isFirstClear)
						{
							string novel_prev = dataContainer.QuestInfo.novel_prev;
							// When novel_prev is "0.0", the story scene is skipped and the battle
							// loads directly. If novel_after is not "0.0", StoryEndFlag is set so
							// the after-story can still play.
							if (novel_prev.CompareTo("0.0") == 0) {
								string novel_after = dataContainer.QuestInfo.novel_after;
								if (novel_after.CompareTo("0.0") != 0) {
									BattleData.StoryEndFlag = true;
						}
						isFirstClear = false;
							}
						}
						if (isFirstClear)
						{
							MainMenu.GetInstance().ChangeSceneFade("Story");
						}
						else
						{
							MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
						}
					}
					else
					{
						string message = "エラーが発生しました。";
						System.Action<PopupMessage> action=null;
						// Codes 6, 8, 9, 11 and 12 get specific texts; any other code shows the
						// generic message. Only code 12 attaches an OK action, which opens the
						// present box before closing. For the other codes the OK button gets a
						// null action.
						if (getStartQuestResponse.Rescode == 6)
						{
							message = "クエストの期限が切れています。";
						}
						else if (getStartQuestResponse.Rescode == 8)
						{
							message = "敵のデータの取得に失敗しました。";
						}
						else if (getStartQuestResponse.Rescode == 9)
						{
							message = "ボスのデータの取得に失敗しました。";
						}
						else if (getStartQuestResponse.Rescode == 11)
						{
							message = "アーティファクトの所持数が、\n" +
								"上限を超えているため、\n" +
								"売却して" + dataContainer.UserBase.badge_count_max.ToString() + "個以下にして下さい。";
						}
						else if (getStartQuestResponse.Rescode == 12)
						{
							message = "プレゼントボックスが" + 200.ToString() + "件を超えています。\nプレゼントを受け取ってください。";
							action=(x)=>{
								MyPageTransControl.Instance.Trans( "PresentMenu", null);
								x.close();
							};
						}
						PopupMessage.Builder popup = new PopupMessage.Builder();
							popup.setText(message)
							.addButton(PopupButton.typeOk, 
								action)
								.open();

					}
                // finish runs after both the success and the error branch of the response.
                dataContainer.Cm.finish();
				}, PopupError.GetHandler(),
				delegate(){ return;},
			new System.Action<float>( WaitIcon.Progress)	));

		};
        action_start_quest();

	}
}
