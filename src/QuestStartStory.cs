/*
 * Drives the story-quest start screen: a horizontally scrolled strip of eight party nodes, three
 * difficulty start buttons with cost labels and clear markers, and the server request that starts
 * the chosen quest. Initialize creates the party nodes, then loads the three button prefabs, an
 * atlas and the clear-marker prefab one after another through callbacks, and raises the completion
 * flag only when the last load finishes. Begin then wires the loaded objects to the current quest
 * data. Click handlers and labels from the screen and from the loaded prefabs share name-keyed
 * dictionaries, which later code looks up by name. The party centered in the scroll view decides
 * the deck used for skill display, party editing and quest start.
 */
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using CalreTo.SummonRoad;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class QuestStartStory : MenuBaseSingleton<QuestStartStory> {
	//--------------------------------------------------
	//
	#region プロパティー

	/** 背景用Prefabフォルダ */
	private const string STORY_QUEST_DIR = "Event/StoryQuest/";

	/** ストーリークエストPrefab */
	private const string START_EASY_FILE = "Story_btnStartLv1";
	private const string START_NORMAL_FILE = "Story_btnStartLv2";
	private const string START_HARD_FILE = "Story_btnStartLv3";

	private const string STORY_ATLAS_DIR = "Event/quest/";
	private const string ATLAS_FILE = "story_event";

	/** 該当Prefab */
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private Transform m_Pivot;
	[SerializeField]
	private GridItemList m_GridItemList;
	private UIFont m_Font;
	private UICenterOnChild m_Center;
	private ScrollButton m_ScrollButton;
	/// <summary>
	/// Start-button instances in load order, so index 0, 1 and 2 are the Lv1, Lv2 and Lv3 buttons;
	/// SetStartButton relies on this order.
	/// </summary>
	private List<GameObject> m_ButtonObj;
	/// <summary>
	/// Clear markers, one per start button by index; SetStartButton moves each one under the button
	/// with the same index.
	/// </summary>
	private List<GameObject> m_ClearIcon;

	//ビュー管理のリスト
	private List<QuestPartyManager> m_Partys;

	/** OnClickCallActionのリスト */
	private Dictionary<string, OnClickCallAction> m_Clicks;

	/// <summary>
	/// Labels keyed by GameObject name, filled in Awake and extended by each loaded button prefab;
	/// when a name repeats, the first label found keeps the key.
	/// </summary>
	private Dictionary<string, UILabel> m_Labels;

	private UIAtlas m_Atlas;

	/** 初期化が終わったかどうかのフラグ */
	private bool m_IsInitilizeEnd = false;

	#endregion プロパティー

	//--------------------------------------------------
	//
	#region メソッド



	/**
	 * シングルトン取得
	 * @return QuestStartStory : インスタンス
	 */
	public static QuestStartStory	GetInstance()
	{
		return MenuBaseSingleton<QuestStartStory>.GetInstance("Prefabs/MyPage/Quest/QuestStartStory");
	}

	/** 呼び出し元のMenuManagerを得る */
	public MenuManagerBase	Manager{ 
		get{ return QuestMenu.GetInstance(); }
	}

	protected override void	Awake(){
		base.Awake();

		// The font is taken from this object and later applied to the cost labels of the start
		// buttons.
		m_Font = GetComponent<UIFont>();

		m_ScrollButton = GetComponentInChildren<ScrollButton>();
		m_Center = GetComponentInChildren<UICenterOnChild>();
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
		// Shows the centered party's leader skill next to the supporter's skill; the supporter's
		// skill name and summary are shown only when is_friend is 1, otherwise the name stays
		// empty and a fixed notice is shown instead.
		MyPageUtility.SetDictionaryClick(m_Clicks, "SkillViewButton", delegate {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			QuestPartyManager partyManager = GetCenterManager();
			
			UserDetailCardContainer userCard = dataContainer.GetUserDeckCard(partyManager.m_DeckIndex, 0);
			SupportUserListContainer supporter = dataContainer.SupportUser;

				string supportLeaderSkillName = string.Empty;
				string supportLeaderSkillSummary = "フレンド以外はパートナースキルが有効になりません。";

			if (supporter.is_friend == 1) {
					supportLeaderSkillName = supporter.leader_skill_name;
					supportLeaderSkillSummary = supporter.leader_skill_summary;
			}

			SkillInfoWindow.Open(userCard.leader_skill_name, userCard.leader_skill_summary,
			                     supportLeaderSkillName, supportLeaderSkillSummary);

		});
		// Opens party formation on the deck that is currently centered in the scroll view.
		MyPageUtility.SetDictionaryClick(m_Clicks, "PartyMenuButton", delegate {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			MyPageTransControl.Instance.Trans("PartyFormationMenu", GetCenterManager().m_DeckIndex);
		});
		// The screen stays hidden until Begin activates it.
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Instantiates one button prefab, registers its click components and labels, parents it under
	/// m_Pivot and then calls next_; on a load failure it stops the wait icon and offers a retry
	/// that repeats the same url and continuation.
	/// </summary>
	private void LoadButtonBundle(string url, Action next_ )
	{ 
		WaitIcon.Go(0.8f);

		// 戻るボタンのInitialize
		Action<GameObject> init_gameobject = (GameObject obj) => {
			Debug.Log("obj_name:"+obj.name);
			Vector3 pos = obj.transform.localPosition;
			OnClickCallAction[] ocas = obj.GetComponentsInChildren<OnClickCallAction>();
			Array.ForEach( ocas , 
		              ( OnClickCallAction x) => 
		              {
					if( !m_Clicks.ContainsKey(x.name))
					{
						m_Clicks.Add(x.name , x );
					}
			});

			UILabel[] uilabels = obj.GetComponentsInChildren<UILabel>();
			Array.ForEach( uilabels , 
		              ( UILabel x) => 
		              {
					if( !m_Labels.ContainsKey(x.name))
					{
						m_Labels.Add(x.name , x );
					}
			});

			obj.transform.SetParent( m_Pivot , false );
			obj.transform.localPosition = pos;

			m_ButtonObj.Add( obj );

			if (next_ != null) next_ ();
		};

		AssetBundleObjects asset = null;
		asset = AssetBundleLoadAuto.GetInstance().LoadStart(url , 
		delegate (UnityEngine.Object asset_ ) {
			// Unity reports a destroyed object as equal to null, so a load that finishes after the
			// screen has been destroyed is ignored.
			if( this == null || gameObject == null ) return; 
			GameObject obj = (GameObject) Instantiate( asset_ );
			// Removing the "(Clone)" suffix gives the root the prefab name, so a click component
			// on the root is registered under a key such as "Story_btnStartLv1", the key
			// SetStartButton and QuestStart look up.
			obj.name = obj.name.Replace("(Clone)" , string.Empty );
			init_gameobject( obj );
			asset = null;
		},
		delegate {
			if( this == null || gameObject == null ) return; 
			WaitIcon.Stop();
			PopupError.Open( asset , delegate {
				LoadButtonBundle( url , next_ );
			});
		});
	}

	private void AtlasLoad( Action next_ )
	{ 
		AssetBundleObjects asset = null;
		asset = AssetBundleLoadAuto.GetInstance().LoadStart(STORY_ATLAS_DIR + ATLAS_FILE , 
		                                                    delegate (UnityEngine.Object asset_ ) {
			if( this == null || gameObject == null ) return; 
				// If the loaded asset is not a GameObject, m_Atlas keeps its previous value, but
				// the chain still continues through next_.
				GameObject obj = asset_ as GameObject;
				if( obj != null )
				{
					m_Atlas = obj.GetComponentInChildren<UIAtlas>();
				}
				asset = null;
				if (next_ != null) next_ ();
		},
		                                                    delegate {
			if( this == null || gameObject == null ) return; 
			WaitIcon.Stop();
			PopupError.Open( asset , delegate {
				AtlasLoad( next_ );
			});
		});
	}

	private void ClearIconLoad( Action next_ )
	{ 
		AssetBundleObjects asset = null;
		asset = AssetBundleLoadAuto.GetInstance().LoadStart(STORY_QUEST_DIR + "Story_btnStartClear" , 
		                                                    delegate (UnityEngine.Object asset_ ) {
			if( this == null || gameObject == null ) return; 
			// Three copies are made, one for each difficulty button; a copy that is not a
			// GameObject is skipped and leaves the list shorter.
			for( int i = 0 ; i < 3 ; ++i )
			{
				GameObject obj = Instantiate(
					asset_ , Vector3.zero , Quaternion.identity ) as GameObject;
				if( obj != null )
				{
					obj.transform.SetParent( m_Pivot , false );
					m_ClearIcon.Add( obj );
				}
			}

			asset = null;
			if (next_ != null) next_ ();
		},
		                                                    delegate {
			if( this == null || gameObject == null ) return; 
			WaitIcon.Stop();
			PopupError.Open( asset , delegate {
				ClearIconLoad( next_ );
			});
		});
	}
	#region 入場パーティー管理
	/// <summary>
	/// Creates eight party nodes under the centering object, then starts the load chain;
	/// IsInitializeEnd stays false until the final step of the chain has run.
	/// </summary>
	public override void		Initialize() {

		m_Partys = new List<QuestPartyManager> ();
		for ( int i = 0; i < 8; i++) {
			var partyManager = QuestPartyManager.GetInstance (m_Center.transform);
			partyManager.name = "PartyNode" + i;
			m_Partys.Add (partyManager);
		}

		m_ButtonObj = new List<GameObject>();
		m_ClearIcon = new List<GameObject>();
		m_IsInitilizeEnd = false;
		// The loads are nested so they run one at a time, which keeps m_ButtonObj in easy, normal,
		// hard order.
		LoadButtonBundle(STORY_QUEST_DIR + START_EASY_FILE , delegate{
			LoadButtonBundle( STORY_QUEST_DIR + START_NORMAL_FILE , delegate{
				LoadButtonBundle( STORY_QUEST_DIR + START_HARD_FILE , delegate{
					AtlasLoad( delegate{
						ClearIconLoad( delegate{
						m_IsInitilizeEnd = true;	
						});
					});
				});
			});
		});
	}


	/** ボタン破棄 **/
	void DestroyButton()
	{
		if( m_ButtonObj == null ) return;
		// m_ClearIcon is created together with m_ButtonObj in Initialize, so the single null check
		// covers both lists.
		for( int i = 0 ; i < m_ClearIcon.Count ; ++i )
		{
			Destroy( m_ClearIcon[i].gameObject );
			m_ClearIcon[i] = null;
		}
		m_ClearIcon.Clear();

		for( int i = 0 ; i < m_ButtonObj.Count ; ++i )
		{
			Destroy( m_ButtonObj[i].gameObject );
			m_ButtonObj[i] = null;
		}
		m_ButtonObj.Clear();
	}

	/// <summary>
	/// Reports completion only after this screen's asset chain and the base class both report
	/// completion.
	/// </summary>
	public override bool		IsInitializeEnd() {
		if (!m_IsInitilizeEnd)
			return false;

		return base.IsInitializeEnd ();
	}
	#endregion 入場パーティー管理

	public override void		Begin() {
		WaitIcon.Stop();
		gameObject.SetActive(true);

		// スクロールResetする
		m_Panel.clipOffset = new Vector2(0f, m_Panel.clipOffset.y);
		m_Panel.transform.localPosition = new Vector3( 
			0f , m_Panel.transform.localPosition.y , m_Panel.transform.localPosition.z);
		m_Center.Recenter();

		SetArrow();

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Confirmation);
		MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate {
			MyPageTransControl.Instance.Back();
		});

		// The scroll indicator gets one entry per party node, eight after Initialize.
		m_ScrollButton.Initialize(m_Partys.Count);

		// Opens the unit status screen for a tapped card; the selection type is 1 when the card id
		// is found in the user's cards and 0 otherwise.
		Action<long> act = delegate(long user_card_id) {			
			UserDetailCardContainer data = dataContainer.getUserCardContainer(user_card_id);
			int curren_select_type = 1;
			if(data == null)
			{
				curren_select_type = 0;
			}

			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(curren_select_type, user_card_id, delegate {
				MyPageTransControl.Instance.Back();	
			}, null));
		};

		for( int i = 0 ; i < m_Partys.Count ; ++i )
		{
			// Rotates the deck numbers so the first node shows the last active deck, e.g. with
			// QuestActiveDeckID 5 the nodes get decks 5, 6, 7, 0, 1, 2, 3, 4.
			int partyDeckIndex = (dataContainer.QuestActiveDeckID + i) % m_Partys.Count;
			QuestPartyManager partyManager = m_Partys[i];
			partyManager.m_DeckIndex = partyDeckIndex;
			partyManager.ViewAction = act;
			partyManager.Initialize( QuestPartyManager.Mode.Story );
		}

		// Must run after the load chain, because it indexes the button and clear-marker lists by
		// difficulty.
		SetStartButton();

		// The two buttons are placed at mirrored positions below the party strip.
		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3( 366f , -160 , 0f );
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3( -366f , -160 , 0f );
	}

	private void SetStartButton(){
		// Takes the quest currently selected in the event data; its quest entries and disp_clear
		// flags are read by difficulty index 0 to 2.
		QuestDataContainer current_quest = dataContainer.CurrentEventQuest.quest[dataContainer.EventQuestDataSelectId];		
		Action<int> action = (int index) => {
			// === 難易度ごとのコストのセットと見栄えの調整
			string cost_text = "LP-"+ current_quest.quest[index].cost.ToJson();
			int target_id = index + 1;
			string label_name = "LabelLPLv" + target_id;
			UILabel label = null;
			// The label named "LabelLPLv1" to "LabelLPLv3" is used when registered; otherwise the
			// first label inside the matching button is used.
			if(!m_Labels.TryGetValue(label_name,out label)){
				label = m_ButtonObj[index].GetComponentInChildren<UILabel>();
			}
			if (label != null){
				label.bitmapFont = m_Font;
				label.text = cost_text;
			}

			// The clear marker is moved under its button at a fixed offset and is shown only when
			// disp_clear for that difficulty is true.
			GameObject clear_icon = m_ClearIcon[index];
			clear_icon.transform.SetParent( m_ButtonObj[index].transform , false );
			clear_icon.transform.localPosition = new Vector3(
				55,28,0);
			
			clear_icon.SetActive( current_quest.disp_clear[index] );

			string action_key = "Story_btnStartLv" + (index + 1);
			// Tapping a difficulty stores its index as the selected rank before QuestStart reads
			// the current rank.
			m_Clicks[action_key].m_Action = delegate() { 
				
				dataContainer.EventQuestRankSelectId = index;
				
				//タッチ時
				QuestStart();
			};
		};
		
		action (0);
		action (1);
		action (2);
	}

	public override void		End()
	{
		// Destroys the buttons, clear markers and party nodes, then the screen itself, so a later
		// use has to run Initialize again.
		DestroyButton();
		m_Atlas = null;

		for( int i = 0 ; i < m_Partys.Count ; ++i )
		{
			Destroy( m_Partys[i].gameObject );
			m_Partys[i] = null;
		}
		m_Partys.Clear();

		gameObject.SetActive(false);
		Destroy(gameObject);

	}

	/**
	 * 戻る処理
	 * @return bool : 戻る先があるかどうか(true:ある false:ない)
	 */
	public override bool		Prev() {
		// Back navigation is refused while an alert window or any popup is open; otherwise it
		// plays the cancel sound and goes back.
		if(QuestMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			return false;
		}

		if( PopupBase.PopupBaseTotal() > 0 )
		{
			return false;
		}

		
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	/**
	 * 更新処理
	 */
	void	Update()
	{
		// Each frame passes the deck index of the centered party to the scroll indicator; nothing
		// happens while no node is centered.
		QuestPartyManager partyManager = GetCenterManager();
		if( partyManager != null )
		{
			m_ScrollButton.Update( partyManager.m_DeckIndex );
		}
	}



	private void SetArrow()
	{
		m_Clicks["RightArrow"].m_Action = delegate { 
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Next (true);
		};

		m_Clicks["LeftArrow"].m_Action = delegate { 
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Prev (true);
		};


		// Each arrow starts 454 units from the center and moves in a ping-pong loop to 444 units
		// and back every 0.5 seconds.
		Transform pt = m_Clicks["RightArrow"].transform;
		pt.localPosition = new Vector3(454f , 0f, 0f);
		Hashtable ht = new Hashtable();
		ht.Add("islocal", true);
		ht.Add("position", new Vector3(444f, 0f, 0f));
		ht.Add("time", 0.5f);
		ht.Add("easetype", iTween.EaseType.easeInOutSine);
		ht.Add("looptype", iTween.LoopType.pingPong);
		iTween.MoveTo(pt.gameObject, ht);

		pt = m_Clicks["LeftArrow"].transform;
		pt.localPosition = new Vector3(-454f , 0f, 0f);
		Hashtable ht2 = new Hashtable();
		ht2.Add("islocal", true);
		ht2.Add("position", new Vector3(-444f, 0f, 0f));
		ht2.Add("time", 0.5f);
		ht2.Add("easetype", iTween.EaseType.easeInOutSine);
		ht2.Add("looptype", iTween.LoopType.pingPong);
		iTween.MoveTo(pt.gameObject, ht2);
	}

	/// <summary>
	/// Quests the start.
	/// </summary>
	public void	 QuestStart()
	{

		// === サウンド（SE）
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		
		// 選択中のランクからクエストIDを取得する
		int 	quest_id = dataContainer.getCurrentEventQuestRank().id;
		
		// The centered party's deck becomes the active deck, so the next Begin puts this deck in
		// the first node.
		QuestPartyManager partyManager = GetCenterManager();
		dataContainer.QuestActiveDeckID = partyManager.m_DeckIndex;
		
		// The supporter id is read once, before the request is sent.
		long supporter_id = dataContainer.SupportUser.user_id;

		Action job = null;
		job = delegate() { 
			
			Debug.Log( string.Format( "Start StoryQuest: quest_id ={0} deck_index ={1}",quest_id , dataContainer.QuestActiveDeckID ) ); 
			
			WaitIcon.Go (0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.StartQuest(quest_id, dataContainer.QuestActiveDeckID, supporter_id.ToString(),
				                             delegate ( StartQuestResponse getStartQuestResponse ) {
					WaitIcon.Stop ();
					
					//正常に通信完了した場合
					if (getStartQuestResponse.Rescode == 0)
					{
						// 受信データを格納する
						dataContainer.QuestInfo =  getStartQuestResponse.Quest[0];								//＝＝クエスト情報
						dataContainer.MapXml = getStartQuestResponse.MapXml;									//＝＝マップ定義
						dataContainer.FormationXml = getStartQuestResponse.FormationXml;						//＝＝陣形定義
						dataContainer.QuestCardList = getStartQuestResponse.QuestCardList.ToArray();			//＝＝入場カード情報
						dataContainer.QuestDeckList = getStartQuestResponse.QuestDeckList.ToArray();			//＝＝入場デッキのカードID
						dataContainer.ClanEquipBattle = getStartQuestResponse.ClanEquipList[0];								//＝＝入場クラン装備						
						dataContainer.QuestEnemyList = getStartQuestResponse.QuestEnemyList.ToArray();			//＝＝出現モンスター情報
						dataContainer.QuestBossList = getStartQuestResponse.QuestBossList.ToArray();			//＝＝出現ボス情報
						dataContainer.GetExp = getStartQuestResponse.GetExp;									//＝＝報酬情報取得経験値
						dataContainer.GetMoney = getStartQuestResponse.GetMoney;								//＝＝報酬情報取得経費
						dataContainer.GetAp = getStartQuestResponse.GetAp;										//＝＝報酬情報取得AP
						dataContainer.GetJuel = getStartQuestResponse.GetJuel;									//＝＝報酬情報取得Juel
						dataContainer.GetOrb = getStartQuestResponse.GetOrb;									//＝＝報酬情報取得オーぶ
						dataContainer.GetTicket = getStartQuestResponse.GetTicket;								//＝＝チケット
						dataContainer.QuestItemList = getStartQuestResponse.QuestItemList.ToArray();			//＝＝アイテム報酬リスト
						dataContainer.QuestBadgeList = getStartQuestResponse.QuestBadgeList.ToArray();			//＝＝アーティファクト報酬リスト
						dataContainer.QuestGetCardList = getStartQuestResponse.QuestGetCardList.ToArray();		//＝＝入手済みカード用ID
						dataContainer.CollaborationType = getStartQuestResponse.CollaborationType;				//＝＝コラボ用識別ID
						Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID.ToString());
						
						//=== ユーザー情報更新
						dataContainer.SetUserBase(getStartQuestResponse.UserBase[0]);
						
						//================サポータ情報初期化		
						dataContainer.SupportUserList = null;
						
						// === ボタンの無効化
						m_Clicks[START_EASY_FILE].m_Action = null;
						// On success all three start buttons lose their actions, so further taps
						// do not send another request.
						m_Clicks[START_NORMAL_FILE].m_Action = null;
						m_Clicks[START_HARD_FILE].m_Action = null;
						
						// === 物語制御
						QuestDataContainer ex_quest = dataContainer.getCurrentEventQuestData ();
						
						MyPageData.m_LastPage = MyPageData.LastPage.EventQuest;	
						// Any cleared difficulty leads to "BattleLoad"; otherwise, when novel_prev
						// equals "0.0", the novel_after value is checked for the end-story flag
						// and "BattleLoad" is used as well; only a novel_prev other than "0.0" on
						// an uncleared quest leads to "Story".
						bool IsGoBattleLoad = true;
						if (ex_quest != null) {
							// Array.Exists is true when at least one difficulty of the current
							// quest has disp_clear set.
							if( Array.Exists(ex_quest.disp_clear , (bool x) => { bool t = true; return x == t; }) )
							{
								IsGoBattleLoad = false;
							}
						}
						
						
						if( IsGoBattleLoad )
						{
							string afterStory = dataContainer.QuestInfo.novel_prev;
							if( afterStory.CompareTo("0.0") == 0 )
							{
								afterStory = dataContainer.QuestInfo.novel_after;
								if( afterStory.CompareTo("0.0") != 0 )				
								{
									// The battle is marked to show a story at its end because
									// novel_after is not "0.0".
									BattleData.StoryEndFlag = true;
								}
								IsGoBattleLoad = false;
							}
						}
						
						if( IsGoBattleLoad )
						{
							MainMenu.GetInstance().ChangeSceneFade("Story");
						}else
						{
							MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
						}
					}
					else if (getStartQuestResponse.Rescode == 2)
					{
						// Result code 2 opens a rest window whose action moves to the shop.
						MenuManagerBase manager = this.Manager;	
						RestWindow dialog = new RestWindow();
						dialog.Open(delegate {
							MyPageTransControl.Instance.Trans("ShopMenu");
						} );
					}else
					{
					// AP不足でない場合ポップアップを表示する				
						string err_msg = "エラーが発生しました。";
						Action<PopupMessage> pm_job = null ;
					
						// Codes 6, 8, 9, 11 and 12 have their own messages and every other code
						// gets a general one; only code 12 adds a button action, which opens the
						// present menu and closes the popup.
						if( getStartQuestResponse.Rescode == 6 )
						{
							err_msg =  "クエストの期限が切れています。";
						}else
						if( getStartQuestResponse.Rescode == 8 )
						{
							err_msg =  "敵のデータの取得に失敗しました。";
						}else
						if( getStartQuestResponse.Rescode == 9 )
						{
							err_msg =  "ボスのデータの取得に失敗しました。";
						}else
						if( getStartQuestResponse.Rescode == 11 )
						{
							err_msg =  "アーティファクトの所持数が、\n上限を超えているため、\n売却して"+ dataContainer.UserBase.badge_count_max +"個以下にして下さい。";
						}else
						if( getStartQuestResponse.Rescode == 12 )
						{
						    err_msg =  "プレゼントボックスが"+ 200  +"件を超えています。\nプレゼントを受け取ってください。";
							pm_job =delegate (PopupMessage m)  {
								MyPageTransControl.Instance.Trans("PresentMenu");
								m.close();
							};
						}
						


						PopupMessage.Builder pm = new PopupMessage.Builder();
						pm.setText(err_msg)
							.addButton(PopupButton.typeOk , pm_job ).open();
					}
					// The task is finished after every result code, so the next request can run.
					dataContainer.Cm.finish();					
				},PopupError.GetHandler() ,() => {return;} , WaitIcon.Progress ));	// 他の処理中を拒否して通信	
			
		};

		// The request is sent immediately.
		job();
				
	}


	/// <summary>
	/// パーティ設定メニュー起動時のセンター取得
	/// </summary>
	///	<return  QuestPartyManager : センターデッキ管理オブジェクト</return>
	private QuestPartyManager GetCenterManager(){
		// Returns null when the centering component or its centered object is missing, and
		// otherwise the QuestPartyManager on the centered object, which may also be null.
		if (m_Center == null)  {
			return null;
		}	
		if (m_Center.centeredObject == null) {
			return null;
		}
		QuestPartyManager partyManager = m_Center.centeredObject.GetComponent<QuestPartyManager>();
		return partyManager;
	}

	#endregion メソッド

}
