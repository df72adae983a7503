/*
 * Runs the quest confirmation screen shown before a battle starts. It builds eight party nodes in
 * a centered scroll view, loads start buttons (and, for Musou and Story, an atlas) from asset
 * bundles according to dataContainer.QuestTypeID, then sends the matching start request to the
 * server. Awake and LoadButtonBundle put click, label and collider components into name-keyed
 * dictionaries, and IsInitializeEnd waits until the keys the current mode needs exist. Begin
 * assigns decks and wires the buttons, Update keeps QuestActiveDeckID on the centered party, and
 * each start method copies the response into dataContainer before fading to the Story or
 * BattleLoad scene. End destroys everything built here.
 */
#pragma warning disable 0414
using UnityEngine;
using System;
using System.Linq;
using LitJson.CalreTo;
using CalreTo.SummonRoad;
using System.Collections.Generic;

/// <summary>
/// Singleton menu whose lifecycle is Awake, then Initialize, then polling IsInitializeEnd, then
/// Begin, then End; the methods rely on that order because Initialize fills m_Partys and Begin
/// reads the dictionaries that the asynchronous bundle loads complete.
/// </summary>
public class QuestMenuConfirmation : MenuBaseSingleton<QuestMenuConfirmation>
{
	#region SerializeField

	/// <summary>
	/// Panel of the party scroll view; Begin resets its horizontal clip offset and x position, and
	/// its parent is where the Musou BP widget and the raid TP object are attached.
	/// </summary>
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private Transform m_LeftArrow;
	/// <summary>
	/// Held for the screen's right scroll arrow; nothing in this class reads it.
	/// </summary>
	[SerializeField]
	private Transform m_RightArrow;
	/// <summary>
	/// Parent transform that every loaded start-button prefab is attached to, keeping that prefab's
	/// own local position.
	/// </summary>
	[SerializeField]
	private Transform m_Pivot;

	#endregion

	#region ReferenceComponent

	/// <summary>
	/// Centering component of the scroll view; its centeredObject decides which party, and so which
	/// deck, a start request uses.
	/// </summary>
	private UICenterOnChild     					m_Center;
	private ScrollButton 							m_ScrollButton;
	/// <summary>
	/// GameObjects created from the button bundles; DestroyButton destroys them and clears the list
	/// before a rebuild and in End.
	/// </summary>
	private List<GameObject>						m_ButtonObj;
	/// <summary>
	/// The eight party nodes created in Initialize, in scroll order; Begin gives each one a deck
	/// index, offset so that node 0 shows the active deck.
	/// </summary>
	private List<QuestPartyManager> 				m_Partys;
	/// <summary>
	/// Click handlers keyed by GameObject name. Awake fills it from the prefab, LoadButtonBundle
	/// adds the loaded buttons, and the first component seen for a name wins, because later
	/// duplicates are skipped.
	/// </summary>
	private Dictionary<string, OnClickCallAction> 	m_Clicks;
	private Dictionary<string, UILabel>           	m_Labels;
	private Dictionary<string, ButtonCollider>    	m_Colliders;
	/// <summary>
	/// Atlas for the Musou or Story buttons; it stays null until AtlasLoad's callback sets it, and
	/// IsInitializeEnd waits on it for those two modes.
	/// </summary>
	private UIAtlas									m_Atlas;
	/// <summary>
	/// BP widget created lazily in Begin, for Musou only; destroyed and nulled in End.
	/// </summary>
	private MusouBPButton							m_MusouBP;

	/// <summary>
	/// Bundle paths are built as directory plus file name, and the file name alone is also the
	/// dictionary key the loaded button is looked up by (GameObject names with "(Clone)" removed).
	/// </summary>
	const string GVGStartDir = "Guild/";
	const string GVGStartEasyFile = "GVGStartEasy";
	const string GVGStartNormalFile = "GVGStartNormal";
	const string GVGStartHardFile = "GVGStartHard";

	const string RaidStartDir = "Event/Raid/";
	const string RaidStartNormalFile = "Raid_btnStartNormal";
	const string RaidStartSupportFile = "Raid_btnStartSupport";
	const string RaidStartSupportGuildFile = "Raid_btnStartSupport_guild";
	const string RaidStartHardFile = "Raid_btnStartHard";
	const string RaidStartHardJewelFile = "Raid_btnStartHard_jewel";

	const string MusouStartDir = "Event/Challenge/";
	const string MusouStartNormalFile = "Challenge_btnStartNormal";
	const string MusouStartHardFile = "Challenge_btnStartHard";
	const string MusouUIAtlas = "Challenge_UI";

	/// <summary>
	/// Story paths carry their directory inline, so IsInitializeEnd removes it with
	/// Path.GetFileName to get the dictionary key.
	/// </summary>
	const string StoryStartEasyFile = "Event/StoryQuest/Story_btnStartNormal";
	const string StoryStartNormalFile = "Event/StoryQuest/Story_btnStartNormal";
	const string StoryStartHardFile = "Event/StoryQuest/Story_btnStartHard";
	const string StoryUIAtlas = "Event/quest/story_event";

	#endregion

	#region Constructor

	#region Singleton

	/// <summary>
	/// Returns the single instance, creating it from the given prefab resource path when the base
	/// class has none yet.
	/// </summary>
	public static QuestMenuConfirmation GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Quest/ConfirmationQuestMenu");
	}
	#endregion

	public QuestMenuConfirmation()
	{
	}
	#endregion

	/// <summary>
	/// The menu manager of the surrounding quest menu; read only in the rest-window branches, where
	/// the value is not used further.
	/// </summary>
	public MenuManagerBase Manager {
		get {
			return QuestMenu.GetInstance ();
		}
	}

	/// <summary>
	/// Collects components once, wires the two buttons present in every mode, and leaves the object
	/// inactive until Begin activates it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_ScrollButton = this.GetComponentInChildren<ScrollButton>();
		m_Center       = this.GetComponentInChildren<UICenterOnChild>();

		// コンポーネント取得
		m_Clicks    = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
		m_Labels    = MyPageUtility.ListupComponent<UILabel>(this.gameObject, false);
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider>(this.gameObject, false);

		// Opens the skill window for the leader of the centered party's deck. The support user's
		// skill is shown only when is_friend equals 1; otherwise the name stays empty and the
		// fixed notice text takes the summary's place.
		MyPageUtility.SetDictionaryClick(m_Clicks, "SkillViewButton", delegate() {
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			var manager = GetCenterManager();
			// Card index 0 of the deck is taken as the leader whose skill is displayed.
			UserDetailCardContainer user_card  = dataContainer.GetUserDeckCard(manager.m_DeckIndex, 0);
			SupportUserListContainer support_user = dataContainer.SupportUser;
			string support_skill_name = string.Empty;
			string support_skill_summary = "フレンド以外はパートナースキルが有効になりません。";
			if(support_user.is_friend == 1){
				support_skill_name    = support_user.leader_skill_name;
				support_skill_summary = support_user.leader_skill_summary;
			}
			SkillInfoWindow.Open(user_card.leader_skill_name,user_card.leader_skill_summary,support_skill_name,support_skill_summary);
		});
		// Opens party formation on the deck of the party currently centered in the scroll view.
		MyPageUtility.SetDictionaryClick(m_Clicks, "PartyMenuButton", delegate() {
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			var manager = GetCenterManager();
			MyPageTransControl.Instance.Trans ("PartyFormationMenu", manager.m_DeckIndex);
		});

		// Disabled here so the screen stays hidden while Initialize and the bundle loads run;
		// Begin turns it back on.
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Loads one button prefab asynchronously, instantiates it under m_Pivot and registers its
	/// components and those of its children in the name-keyed dictionaries, appending the object to
	/// list. A failed load opens an error popup whose retry calls this method again with the same
	/// arguments.
	/// </summary>
	private void LoadButtonBundle(string url,List<GameObject> list)
	{
		// Registers the root's components before its children's. A name already present is skipped
		// rather than replaced, so Add never throws on duplicates.
		Action<GameObject> init_gameobject = delegate(GameObject obj) {
			Debug.Log("obj_name:" + obj.name);
			Vector3 pos = obj.transform.localPosition;
			OnClickCallAction click = obj.GetComponent<OnClickCallAction>();
			if(click != null && ! m_Clicks.ContainsKey(click.name) ){
				m_Clicks.Add(click.name,click);
			}
			OnClickCallAction[] click_child_list = obj.GetComponentsInChildren<OnClickCallAction>();
			for(int i=0;i<click_child_list.Length;i++){
				if(m_Clicks.ContainsKey(click_child_list[i].name))continue;
				m_Clicks.Add(click_child_list[i].name,click_child_list[i]);
			}
			UILabel label = obj.GetComponent<UILabel>();
			if(label != null && ! m_Labels.ContainsKey(label.name) ){
				m_Labels.Add(label.name,label);
			}
			UILabel[] label_child_list = obj.GetComponentsInChildren<UILabel>();
			for(int i=0;i<label_child_list.Length;i++){
				if(m_Labels.ContainsKey(label_child_list[i].name))continue;
				m_Labels.Add(label_child_list[i].name,label_child_list[i]);
			}
			ButtonCollider collider = obj.GetComponent<ButtonCollider>();
			if(collider != null && ! m_Colliders.ContainsKey(collider.name) ){
				m_Colliders.Add(collider.name,collider);
			}
			ButtonCollider[] collider_child_list = obj.GetComponentsInChildren<ButtonCollider>();
			for(int i=0;i<collider_child_list.Length;i++){
				if(m_Colliders.ContainsKey(collider_child_list[i].name))continue;
				m_Colliders.Add(collider_child_list[i].name,collider_child_list[i]);
			}
			// The local position is saved before reparenting and restored afterwards, so the
			// prefab keeps its authored offset under the pivot; scale is reset to one.
			obj.transform.parent = m_Pivot;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = pos;
			list.Add(obj);
		};
		AssetBundleObjects AsObj = null;

		AssetBundleLoadAuto AssetBundler = AssetBundleLoadAuto.GetInstance();

		// Runs when the asset arrives. The this and gameObject checks skip the work when the menu
		// has already been destroyed, for example after End ran while the load was still pending.
		Action<UnityEngine.Object> on_complete = delegate(UnityEngine.Object asset) {
			if (this != null && gameObject != null) {
				GameObject prefab_obj = (GameObject)Instantiate (asset);
				// Removing "(Clone)" makes the instance name match the file name, which
				// IsInitializeEnd and the SetQuestButton methods use as the dictionary key.
				prefab_obj.name = prefab_obj.name.Replace ("(Clone)", string.Empty);
				init_gameobject (prefab_obj);
				AsObj = null;
			}
		};

		// On failure the wait icon is stopped before the error popup, and retrying re-enters
		// LoadButtonBundle, which starts a new load.
		Action on_noload = delegate() {
			if (this != null && gameObject != null) {
				WaitIcon.Stop ();
				PopupError.Open (AsObj, delegate() {
					this.LoadButtonBundle (url, list);
				});
			}
		};
		// AsObj is assigned after the callbacks are built; the completion callback sets it back to
		// null once it has run.
		AsObj = AssetBundler.LoadStart(url,on_complete,on_noload);
	}
	/// <summary>
	/// Loads a UIAtlas asynchronously from a bundle path. m_Atlas is cleared first, so
	/// IsInitializeEnd reports not ready until this load has set it again.
	/// </summary>
	private void AtlasLoad(string path)
	{
		m_Atlas = null;

		Action<UnityEngine.Object> on_loadcomplete = delegate(UnityEngine.Object asset) {
			if(this != null && gameObject != null){
				Debug.Log("Load MusouAtlas");
				GameObject asset_obj = asset as GameObject;
				// The atlas may sit on the root object or on a child, so the root is checked first
				// and the children afterwards.
				if(asset_obj != null){
					m_Atlas = asset_obj.GetComponent<UIAtlas>();
					if(m_Atlas == null){
						m_Atlas = asset_obj.GetComponentInChildren<UIAtlas>();
					}
				}
			}
		};
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path,on_loadcomplete,false,true);
	}

	/// <summary>
	/// Creates the eight party nodes as children of the centering object, named PartyNode0 to
	/// PartyNode7, drops dictionary entries whose components have since been destroyed, and starts
	/// the mode-specific button loads.
	/// </summary>
	public override void Initialize()
	{
		m_Partys = new List<QuestPartyManager>();
		for (int i = 0; i < 8; i++) {
			var party = QuestPartyManager.GetInstance(m_Center.transform);
			party.name = "PartyNode" + i;
			m_Partys.Add(party);
		}

		// The keys are copied into a new list first, because removing entries while enumerating
		// the dictionary's own key collection would throw.
		new List<string>(m_Clicks.Keys).ForEach(x => {if(m_Clicks[x]==null)m_Clicks.Remove(x);});
		new List<string>(m_Labels.Keys).ForEach(x => {if(m_Labels[x]==null)m_Labels.Remove(x);});
		new List<string>(m_Colliders.Keys).ForEach(x => {if(m_Colliders[x]==null)m_Colliders.Remove(x);});

		CreateButton ();
	}
	/// <summary>
	/// Starts the asynchronous loads for the current quest type after removing any earlier buttons.
	/// Each of the four listed types starts the wait icon; Begin, or a load failure, stops it. Any
	/// other type loads nothing and relies on the prefab's QuestStartButton.
	/// </summary>
	void CreateButton()
	{
		DestroyButton ();
		m_ButtonObj = new List<GameObject>();
		switch(dataContainer.QuestTypeID)
		{
		case dataContainer.QuestType.GVG:
			WaitIcon.Go (0.8f);
			// All loads share m_ButtonObj, so its order follows completion order, not call order.
			LoadButtonBundle (GVGStartDir + GVGStartNormalFile,m_ButtonObj);
			LoadButtonBundle (GVGStartDir + GVGStartEasyFile,m_ButtonObj);
			LoadButtonBundle (GVGStartDir + GVGStartHardFile,m_ButtonObj);
			break;
		case dataContainer.QuestType.RaidMain:
			WaitIcon.Go (0.8f);
			LoadButtonBundle (RaidStartDir + RaidStartNormalFile,m_ButtonObj);
			LoadButtonBundle (RaidStartDir + RaidStartSupportFile,m_ButtonObj);
			LoadButtonBundle (RaidStartDir + RaidStartSupportGuildFile,m_ButtonObj );
			LoadButtonBundle (RaidStartDir + RaidStartHardFile,m_ButtonObj);
			LoadButtonBundle (RaidStartDir + RaidStartHardJewelFile,m_ButtonObj);
			break;
		case dataContainer.QuestType.Musou:
			WaitIcon.Go (0.8f);
			LoadButtonBundle (MusouStartDir + MusouStartNormalFile,m_ButtonObj);
			LoadButtonBundle (MusouStartDir + MusouStartHardFile,m_ButtonObj);
			AtlasLoad(MusouStartDir + MusouUIAtlas);
			break;
		case dataContainer.QuestType.Story:
			WaitIcon.Go (0.8f);
			LoadButtonBundle (StoryStartEasyFile,m_ButtonObj);
			LoadButtonBundle (StoryStartNormalFile,m_ButtonObj);
			LoadButtonBundle (StoryStartHardFile,m_ButtonObj);
			AtlasLoad(StoryUIAtlas);
			break;
		}
	}
	/// <summary>
	/// Destroys every loaded button and empties the list; it does nothing when CreateButton has not
	/// run yet.
	/// </summary>
	void DestroyButton()
	{
		if (m_ButtonObj == null)
			return;
		foreach (GameObject obj in m_ButtonObj) {
			Destroy (obj);
		}
		m_ButtonObj.Clear();
	}
	/// <summary>
	/// True only when every given name has a click entry, which happens once the matching bundle
	/// prefab has been instantiated and registered. With no names it is true.
	/// </summary>
	bool IsInitializedButton(params string[] keys)
	{
		return Array.TrueForAll(keys,x => m_Clicks.ContainsKey(x));
	}

	/// <summary>
	/// Readiness check polled by the menu system: the mode's button keys must all be registered,
	/// and Musou and Story also need m_Atlas; only then is the base class's own check consulted.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		if(dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
		{
			if(! IsInitializedButton(GVGStartNormalFile,GVGStartEasyFile,GVGStartHardFile) )
				return false;
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.RaidMain)
		{
			if(! IsInitializedButton(RaidStartSupportFile,RaidStartNormalFile,RaidStartHardFile,RaidStartSupportGuildFile,RaidStartHardJewelFile) )
				return false;
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.Musou)
		{
			if(! IsInitializedButton(MusouStartNormalFile,MusouStartHardFile) )
				return false;
			if(m_Atlas == null)
				return false;
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.Story)
		{
			// Path.GetFileName strips the directory, so "Event/StoryQuest/Story_btnStartHard"
			// becomes the key "Story_btnStartHard".
			if(! IsInitializedButton(System.IO.Path.GetFileName(StoryStartEasyFile),System.IO.Path.GetFileName(StoryStartNormalFile),System.IO.Path.GetFileName(StoryStartHardFile)) )
				return false;
			if(m_Atlas == null)
				return false;
		}
		return base.IsInitializeEnd();
	}

	/// <summary>
	/// Shows the screen: moves the tutorial forward when it is not finished, recenters the scroll
	/// view, sets the status bar for the mode, hands each party node a deck index and mode, then
	/// wires the start buttons.
	/// </summary>
	public override void Begin()
    {
		//デッキチュートリアルフラグ取得
		bool tutorial_flg = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest);
		//デッキチュートリアルが未だ完了してない場合のみ
		if (tutorial_flg == false)
		{
			//次のチュートリアルへ
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Quest);
		}

		// Stops the wait icon that CreateButton started, now that loading has finished.
		WaitIcon.Stop();
        gameObject.SetActive( true );

		// Resets the horizontal scroll on both the clip offset and the panel position, keeping y
		// and z, so the view starts from its origin before Recenter.
		m_Panel.clipOffset = new Vector2(0.0f, m_Panel.clipOffset.y);
		m_Panel.transform.localPosition = new Vector3(0.0f, m_Panel.transform.localPosition.y, m_Panel.transform.localPosition.z);
		m_Center.Recenter();

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Confirmation);
		// ステータスバーの設定
		if(dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
		{
			// Every branch installs a status bar whose return action goes back one screen; which
			// bar is shown depends on the mode and, for raids, on cost_type.
			MenuStatusBar.GetInstance().SetOrbApBar_Return(delegate{
				MyPageTransControl.Instance.Back();
			});
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.Musou)
		{
			MenuStatusBar.GetInstance().SetExpBar_Return(delegate{
				MyPageTransControl.Instance.Back();
			});
			// The widget is created only once per screen lifetime; End destroys it and sets it to
			// null, so the next Begin builds it again.
			if(m_MusouBP == null){
				m_MusouBP = MusouBPButton.GetInstance(m_Panel.transform.parent);
				m_MusouBP.transform.localPosition = new Vector3(210f,287f,0f);
				// Begin runs after IsInitializeEnd has required m_Atlas for Musou, so the loaded
				// atlas is available to pass here.
				m_MusouBP.Set(dataContainer.MusouInfo,m_Atlas,dataContainer.BPLastGetTime);
				m_MusouBP.BPFreeRestPosScale(new Vector3(10f,21f,0f),Vector3.one * 0.8f);
				m_MusouBP.NextFreeFramePosScale(new Vector3(-9f,21f,0f));
				m_MusouBP.InfoFramePos(new Vector3(-12f,-32f,0f));
				// Whenever the BP value changes, the hard button's collider is enabled only while
				// bp is above 1; for example bp 1 disables it and bp 2 enables it.
				m_MusouBP.m_BPUpdateAction = delegate() {
					this.m_Colliders[MusouStartHardFile].Set(m_MusouBP.Param.bp > 1);
				};
				m_MusouBP.SetClick(MusouBPRestWindow);
				m_MusouBP.UpdateView();
			}
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.RaidMain)
		{
			// cost_type 0 takes the HP/EXP bar; any other value takes the EXP bar and shows the
			// shared raid TP object if it exists.
			if(dataContainer.CommonRaidInfo.cost_type == 0){
				MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate{
					MyPageTransControl.Instance.Back();
				});
			}else{
				MenuStatusBar.GetInstance().SetExpBar_Return(delegate{
					MyPageTransControl.Instance.Back();
				});
				// The TP object belongs to dataContainer and is parented here only while this
				// screen is shown; End unparents and hides it again.
				if(dataContainer.RaidTPObject != null){
					dataContainer.RaidTPObject.transform.parent = m_Panel.transform.parent;
					dataContainer.RaidTPObject.transform.localPosition    = new Vector3(210f,288f,0f);
					dataContainer.RaidTPObject.transform.localScale       = new Vector3(0.8f,0.8f,0f);
					dataContainer.RaidTPObject.SetActive(true);
				}
			}
		}
		else
		{
			MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate{
				MyPageTransControl.Instance.Back();
			});
		}

		// コンポーネント有効化
		m_ScrollButton.Initialize(m_Partys.Count);

		// プレイヤーデータの設定
		// カードクリック発火
		Action<long> fire_click = delegate(long user_card_id) {
			UserDetailCardContainer user_card_now = dataContainer.getUserCardContainer(user_card_id);
			int new_flg = 1;
			if(user_card_now == null){
				new_flg =0;
			}
			MyPageTransControl.Instance.Trans("UnitStatusParam",new MyPageTransControl.UNIT_STATUS_INFO(new_flg,user_card_id,() => MyPageTransControl.Instance.Back(),null));
		};
		for(int i = 0; i < m_Partys.Count; i++) {
			// ﾃﾞｯｷ割り振り
			int deck_index = (dataContainer.QuestActiveDeckID + i) % m_Partys.Count;
			QuestPartyManager party = m_Partys[i];
			party.m_DeckIndex = deck_index;
			party.ViewAction = fire_click;
			// The mode passed to each node follows the quest type; every type other than RaidMain,
			// GVG and Musou uses Normal.
			if(dataContainer.QuestTypeID == dataContainer.QuestType.RaidMain){
				party.Initialize(QuestPartyManager.Mode.Raid);
			}else if(dataContainer.QuestTypeID == dataContainer.QuestType.GVG){
				party.Initialize(QuestPartyManager.Mode.GVG);
			}else if(dataContainer.QuestTypeID == dataContainer.QuestType.Musou){
				party.Initialize(QuestPartyManager.Mode.Musou);
			}else{
				party.Initialize(QuestPartyManager.Mode.Normal);
			}
		}

		SetQuestButton();
    }

	/// <summary>
	/// クエストボタン設定(クエスト選択の「スタート」ボタンとは別物)
	/// </summary>
	void SetQuestButton()
	{
		// Chooses the button layout for the quest type. Types without their own case, Story among
		// them, take the normal layout with the generic start button.
		if(dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
		{
			SetQuestButtonGVG();
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.RaidMain)
		{
			SetQuestButtonRaid();
		}
		else if(dataContainer.QuestTypeID == dataContainer.QuestType.Musou)
		{
			SetQuestButtonMusou();
		}
		else
		{
			SetQuestButtonNormal();
		}
	}
	/// <summary>
	/// Hides the generic start button and sets up the three GVG buttons from the AP costs. It does
	/// nothing unless AttackAp has at least three entries, since indexes 0 to 2 are read.
	/// </summary>
	void SetQuestButtonGVG()
	{
		if(dataContainer.QuestTypeID != dataContainer.QuestType.GVG) return;
		if(dataContainer.AttackAp == null) return;
		if(dataContainer.AttackAp.Length < 3) return;

		m_Clicks["QuestStartButton"].gameObject.SetActive(false);
		UIFont font = GetComponent<UIFont>();
		// The labels read AttackApStr at indexes 0, 1 and 2 for Normal, Easy and Hard, which is
		// the same order as BUTTON_NAME_LIST below.
		MyPageUtility.SetDictionaryLabel(m_Labels,"NormalAP",dataContainer.AttackApStr[0],font);
		MyPageUtility.SetDictionaryLabel(m_Labels,"EasyAP"  ,dataContainer.AttackApStr[1],font);
		MyPageUtility.SetDictionaryLabel(m_Labels,"HardAP"  ,dataContainer.AttackApStr[2],font);
		string[] BUTTON_NAME_LIST = new string[] {
			GVGStartNormalFile,
			GVGStartEasyFile,
			GVGStartHardFile,
		};
		// Index i pairs each button with its AP cost and is sent as the start mode: Normal 0, Easy
		// 1, Hard 2. With ap 10 and costs {5, 3, 15}, Normal and Easy start a battle, while Hard
		// has its collider off and only plays the cancel sound.
		int ap = dataContainer.UserBase.ap;
		for(int i = 0;i < BUTTON_NAME_LIST.Length ; i++){
			string BUTTON_NAME = BUTTON_NAME_LIST[i];
			bool is_over = ap >= dataContainer.AttackAp[i];
			m_Colliders[BUTTON_NAME].Set(is_over);
			// Copied into a local inside the loop so each delegate keeps its own index rather than
			// the loop variable.
			int start_mode = i;
			Action on_click = delegate {
				this.GVGStart(start_mode);
			};
			Action click_missed = delegate {
				CommonAudio.PlaySE (CommonAudio.SE.CANCEL);
			};
			m_Clicks[BUTTON_NAME].m_Action = is_over ? on_click : click_missed;
		}
		// Without the generic start button the party and skill buttons move further out, to x
		// ±366; the normal layout uses ±291.
		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(366f,-160f,0f);
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-366f,-160f,0f);
	}
	/// <summary>
	/// Shows exactly one raid button set. All five are hidden first, then chosen by cost_type, by
	/// whether the user is joining someone else's newly marked boss, and by jewel TP. Public,
	/// because the rest window's callback calls it again on the singleton to rebuild the buttons.
	/// </summary>
	public void SetQuestButtonRaid()
	{
		if(dataContainer.QuestTypeID != dataContainer.QuestType.RaidMain) return;
		m_Clicks["QuestStartButton"].gameObject.SetActive(false);
		RaidBossContainer raid_boss = dataContainer.CurrentRaidBoss;
		RaidInfoContainer raid_info = dataContainer.CommonRaidInfo;
		Global.SetActiveCompletion(m_Clicks[RaidStartNormalFile].gameObject, false);
		Global.SetActiveCompletion(m_Clicks[RaidStartSupportFile].gameObject, false);
		Global.SetActiveCompletion(m_Clicks[RaidStartSupportGuildFile].gameObject, false);
		Global.SetActiveCompletion(m_Clicks[RaidStartHardFile].gameObject, false);
		Global.SetActiveCompletion(m_Clicks[RaidStartHardJewelFile].gameObject, false);
		if(dataContainer.CommonRaidInfo.cost_type == 0){
			// Joining another user's boss flagged as a new entry shows only the support button;
			// owner_user_status 2 selects the guild variant. Both start with boost mode 0.
			if(raid_boss.owner_user_id != dataContainer.UserBase.user_id && raid_boss.new_flag == (int)CalreTo.Constant.NewEntry.ON){
				if(raid_boss.owner_user_status == 2){
					Global.SetActiveCompletion(m_Clicks[RaidStartSupportGuildFile].gameObject, true);
					m_Clicks[RaidStartSupportGuildFile].m_Action = () => RaidQuestStart(0);
				}else{
					Global.SetActiveCompletion(m_Clicks[RaidStartSupportFile].gameObject, true);
					m_Clicks[RaidStartSupportFile].m_Action = () => RaidQuestStart(0);
				}
			}else{
				Global.SetActiveCompletion(m_Clicks[RaidStartNormalFile].gameObject, true);
				m_Clicks[RaidStartNormalFile].m_Action = () => RaidQuestStart(0);
				Global.SetActiveCompletion(m_Clicks[RaidStartHardFile].gameObject, true);
				// The hard button starts boost mode 1 only when QuestCostSp does not exceed the
				// user's hp. Otherwise it opens the rest window, and closing that window rebuilds
				// these buttons.
				m_Clicks[RaidStartHardFile].m_Action = () => {
					if(dataContainer.QuestCostSp <= dataContainer.UserBase.hp)
					{
						RaidQuestStart(1);
					}
					else
					{
						var not_available = new RestWindow();
						not_available.Open(() => {GetInstance().SetQuestButtonRaid();});
					}
				};
				UIFont  font = this.GetComponent<UIFont>();
				m_Labels["RaidNormalLP"].bitmapFont = font;
				m_Labels["RaidNormalLP"].text = "LP-" + dataContainer.QuestCost;
				m_Labels["RaidHardLP"].bitmapFont = font;
				m_Labels["RaidHardLP"].text = "LP-" + dataContainer.QuestCostSp;
			}
		}else{
			if(raid_boss.owner_user_id != dataContainer.UserBase.user_id && raid_boss.new_flag == (int)CalreTo.Constant.NewEntry.ON){
				if(raid_boss.owner_user_status == 2){
					Global.SetActiveCompletion(m_Clicks[RaidStartSupportGuildFile].gameObject, true);
					m_Clicks[RaidStartSupportGuildFile].m_Action = () => RaidQuestStart(0);
				}else{
					Global.SetActiveCompletion(m_Clicks[RaidStartSupportFile].gameObject, true);
					m_Clicks[RaidStartSupportFile].m_Action = () => RaidQuestStart(0);
				}
			}else if(raid_info.tp.juel_tp > 0){
				Global.SetActiveCompletion(m_Clicks[RaidStartHardJewelFile].gameObject, true);
				m_Clicks[RaidStartHardJewelFile].m_Action = () => RaidQuestStart(0);
				UIFont  font = this.GetComponent<UIFont>();
				if(m_Labels.ContainsKey("RaidHardJewelLP")){
					m_Labels["RaidHardJewelLP"].bitmapFont = font;
					m_Labels["RaidHardJewelLP"].text = "TP-" + dataContainer.QuestCost;
				}
			}else{
				Global.SetActiveCompletion(m_Clicks[RaidStartNormalFile].gameObject, true);
				m_Clicks[RaidStartNormalFile].m_Action = () => RaidQuestStart(0);
				Global.SetActiveCompletion(m_Clicks[RaidStartHardFile].gameObject, true);
				m_Clicks[RaidStartHardFile].m_Action = () => {
					// In the TP variant the hard cost is checked against raid TP rather than hp.
					// When short, the recovery prompt appears and, once it succeeds, refreshes the
					// shared TP display.
					if(dataContainer.QuestCostSp <= raid_info.tp.tp)
					{
						RaidQuestStart(1);
					}
					else
					{
						RaidTPManager.TPRecover("ジュエル1個を消費して\nTPを回復(10ポイント)しますか？\n(ジュエルで回復したポイントは1TPで3倍攻撃ができます)",() => {
							dataContainer.RaidTPObject.GetComponent<RaidTPManager>().Set();
						});
					}
				};
				UIFont  font = this.GetComponent<UIFont>();
				m_Labels["RaidNormalLP"].bitmapFont = font;
				m_Labels["RaidNormalLP"].text = "TP-" + dataContainer.QuestCost;
				m_Labels["RaidHardLP"].bitmapFont = font;
				m_Labels["RaidHardLP"].text = "TP-" + dataContainer.QuestCostSp;
			}
		}
		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(366f,-160f,0f);
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-366f,-160f,0f);
	}
	/// <summary>
	/// Hides the generic start button, clears the two BP labels and wires Normal (mode 0) and Hard
	/// (mode 1). Hard both disables its collider and refuses the tap unless bp is above 1.
	/// </summary>
	void SetQuestButtonMusou()
	{
		if(dataContainer.QuestTypeID != dataContainer.QuestType.Musou) return;
		m_Clicks["QuestStartButton"].gameObject.SetActive(false);
		UIFont  font = this.GetComponent<UIFont>();
		MyPageUtility.SetDictionaryLabel(m_Labels,"ChallengeHardBP",null,font);
		MyPageUtility.SetDictionaryLabel(m_Labels,"ChallengeNormalBP",null,font);
		m_Clicks[MusouStartNormalFile].m_Action = delegate() {
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			MusouQuestStart(0);
		};
		ButtonCollider collider = null;
		// TryGetValue guards the collider lookup. The click entries are indexed directly, because
		// IsInitializeEnd has already required both Musou keys.
		if(m_Colliders.TryGetValue(MusouStartHardFile,out collider))
		{
			collider.Set(m_MusouBP.Param.bp > 1);
		}
		m_Clicks[MusouStartHardFile].m_Action = delegate() {
			if(m_MusouBP.Param.bp > 1){
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
				MusouQuestStart(1);
			}else{
				CommonAudio.PlaySE (CommonAudio.SE.CANCEL);
			}
		};
		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(366f,-160f,0f);
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-366f,-160f,0f);
	}
	/// <summary>
	/// Shows the generic start button and routes it to QuestStart; used for Normal, Expert, Story,
	/// Daily, Drop, Hero and any other type without its own layout.
	/// </summary>
	void SetQuestButtonNormal()
	{
		// クエスト開始ボタン設定
		m_Clicks["QuestStartButton"].gameObject.SetActive(true);
		m_Clicks["QuestStartButton"].m_Action = () => QuestStart();

		m_Clicks["PartyMenuButton"].transform.localPosition = new Vector3(291f,-160f,0f);
		m_Clicks["SkillViewButton"].transform.localPosition = new Vector3(-291f,-160f,0f);
	}

	/// <summary>
	/// END
	/// </summary>
	public override void End()
	{
		// Detached before Destroy, so it is not destroyed with this menu if Begin placed it under
		// the menu's hierarchy.
		if(dataContainer.RaidTPObject != null){
			dataContainer.RaidTPObject.transform.parent = null;
			dataContainer.RaidTPObject.SetActive(false);
		}
		DestroyButton();
		m_Atlas = null;
		if(m_MusouBP != null){
			Destroy(m_MusouBP.gameObject);
			m_MusouBP = null;
		}

		for(int IDX = 0;IDX < m_Partys.Count;IDX ++){
			Destroy( m_Partys[IDX].gameObject );
			m_Partys[IDX] = null;
		}
		m_Partys.Clear();

		this.gameObject.SetActive( false );
		Destroy(this.gameObject);
    }

	/// <summary>
	/// 前の画面に戻るときの処理
	/// </summary>
    public override bool Prev( )
    {
		//ダイアログが出ているなら戻れない
		if (QuestMenu.GetInstance ().IsOpenAlretMessageWindow ()) {
			return false;
		}

		//ポップアップ出てるなら戻れない
		if (PopupBase.PopupBaseTotal () > 0) {
			return false;
		}

		CommonAudio.PlaySE (CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
    }
	// Update is called once per frame
	void Update ()
	{
		if (m_Center.centeredObject != null)
		{
			var manager = GetCenterManager();
			if ( manager != null )
			{
				int IDX = manager.m_DeckIndex;
				
				// QuestActiveDeckIDの更新
				dataContainer.QuestActiveDeckID = IDX;
				m_ScrollButton.Update(IDX);
			}
		}
	}
	// クエストスタート
	public void QuestStart()
	{
		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
		int		quest_id = -1;

		// クエストID取得
		if      (dataContainer.QuestTypeID == dataContainer.QuestType.Normal)
		{
			quest_id = dataContainer.getCurrentQuestRank().id;
		}
		else if (dataContainer.QuestTypeID == dataContainer.QuestType.Expert)
		{	// Expert
			quest_id = dataContainer.getCurrentQuestRankEx().id;
		}
		else if (dataContainer.QuestTypeID == dataContainer.QuestType.Daily		||
		    	 dataContainer.QuestTypeID == dataContainer.QuestType.Drop		||
		    	 dataContainer.QuestTypeID == dataContainer.QuestType.Story		||
				 dataContainer.QuestTypeID == dataContainer.QuestType.RaidPrologue)
		{	// Event
			quest_id = dataContainer.getCurrentEventQuestRank().id;
		}
		else if (dataContainer.QuestTypeID == dataContainer.QuestType.Hero)
		{	// 英雄
			quest_id = dataContainer.CurrentCardQuest .quest_id;
		}

		var manager = GetCenterManager();
		// The deck is taken from the centered party at the moment of the tap, not from the last
		// Update.
		dataContainer.QuestActiveDeckID = manager.m_DeckIndex;

		System.Action sendAction = null;
		sendAction = () =>
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask (dataContainer.Con.StartQuest (quest_id, dataContainer.QuestActiveDeckID, dataContainer.SupportUser.user_id.ToString (), (StartQuestResponse getStartQuestResponse) => {
				WaitIcon.Stop ();
				if (getStartQuestResponse.Rescode == 0) {
					// Only the first element of Quest, ClanEquipList and UserBase is used.
					dataContainer.QuestInfo = getStartQuestResponse.Quest [0];
					dataContainer.MapXml = getStartQuestResponse.MapXml;
					dataContainer.FormationXml = getStartQuestResponse.FormationXml;
					dataContainer.QuestCardList = getStartQuestResponse.QuestCardList.ToArray ();
					dataContainer.QuestDeckList = getStartQuestResponse.QuestDeckList.ToArray ();
					dataContainer.ClanEquipBattle = getStartQuestResponse.ClanEquipList [0];
					dataContainer.QuestEnemyList = getStartQuestResponse.QuestEnemyList.ToArray ();
					dataContainer.QuestBossList = getStartQuestResponse.QuestBossList.ToArray ();
					dataContainer.GetExp = getStartQuestResponse.GetExp;
					dataContainer.GetMoney = getStartQuestResponse.GetMoney;
					dataContainer.GetAp = getStartQuestResponse.GetAp;
					dataContainer.GetJuel = getStartQuestResponse.GetJuel;
					dataContainer.GetOrb = getStartQuestResponse.GetOrb;
					dataContainer.GetTicket = getStartQuestResponse.GetTicket;
					dataContainer.QuestItemList = getStartQuestResponse.QuestItemList.ToArray ();
					dataContainer.QuestBadgeList = getStartQuestResponse.QuestBadgeList.ToArray ();
					dataContainer.QuestGetCardList = getStartQuestResponse.QuestGetCardList.ToArray ();
					dataContainer.CollaborationType = getStartQuestResponse.CollaborationType;
					Debug.Log ("Recv Deck ID = " + dataContainer.QuestActiveDeckID.ToString ());
					dataContainer.SetUserBase (getStartQuestResponse.UserBase [0]);
			  
					Debug.Log ("dataContainer.QuestGetCardList : " + dataContainer.QuestGetCardList.Length.ToString ());
					Debug.Log ("After LP = " + dataContainer.UserBase.hp.ToString ());

					dataContainer.SupportUserList = null;
					// The start action is cleared after success so another tap cannot send a
					// second request while the scene changes.
					m_Clicks ["QuestStartButton"].m_Action = null;

					QuestDataContainer questData = null;

					// Normal and Expert remember the selected map, area, data and rank ids and
					// return to the quest page, or to none while the tutorial break flag is set.
					// Event types return to the event page, and Hero to the hero page without
					// quest data for the story check.
					if (dataContainer.QuestTypeID == dataContainer.QuestType.Normal)
					{	// 通常クエスト。
						MyPageData.LastQuestMapSelectId = dataContainer.QuestMapSelectId;
						MyPageData.LastQuestAreaSelectId = dataContainer.QuestAreaSelectId;
						MyPageData.LastQuestDataSelectId = dataContainer.QuestDataSelectId;
						MyPageData.LastQuestRankSelectId = dataContainer.QuestRankSelectId;
						// チュートリアル中はタイトルに戻るように
						if (Global.Get_TutorialBreak ()) {
							MyPageData.m_LastPage = MyPageData.LastPage.Non;
						} else {
							MyPageData.m_LastPage = MyPageData.LastPage.Quest;
						}
						questData = dataContainer.getCurrentQuestData ();
					} else if (dataContainer.QuestTypeID == dataContainer.QuestType.Expert) {	// エキスパート
						MyPageData.LastQuestMapSelectId = dataContainer.QuestMapSelectId;
						MyPageData.LastQuestAreaSelectId = dataContainer.QuestAreaSelectId;
						MyPageData.LastQuestDataSelectId = dataContainer.QuestDataSelectId;
						MyPageData.LastQuestRankSelectId = dataContainer.QuestRankSelectId;
						// チュートリアル中はタイトルに戻るように
						if (Global.Get_TutorialBreak ()) {
							MyPageData.m_LastPage = MyPageData.LastPage.Non;
						} else {
							MyPageData.m_LastPage = MyPageData.LastPage.Quest;
						}
						questData = dataContainer.getCurrentQuestDataEx ();
					} else if (dataContainer.QuestTypeID == dataContainer.QuestType.Daily || 
					           dataContainer.QuestTypeID == dataContainer.QuestType.Drop || 
					           dataContainer.QuestTypeID == dataContainer.QuestType.Story || 
					           dataContainer.QuestTypeID == dataContainer.QuestType.RaidPrologue) {	// イベント
					    MyPageData.m_LastPage = MyPageData.LastPage.EventQuest;
						questData = dataContainer.getCurrentEventQuestData ();
					} else if (dataContainer.QuestTypeID == dataContainer.QuestType.Hero) {	// 英雄
					    MyPageData.m_LastPage = MyPageData.LastPage.HeroQuest;
					}

					bool storybattlech = true;
					
					if (questData != null) {
						// When any entry of disp_clear is true, the quest counts as cleared and
						// the pre-battle story is skipped.
						if (Array.Exists (
					    questData.disp_clear, x => {
							bool tp1 = true;
							return x == tp1;
						})) {
							// クリア済みはストーリーを再生しない
							storybattlech = false;
						}
					}
				
					if (storybattlech == true) {
						string strprenovel = dataContainer.QuestInfo.novel_prev;
						
						// 会話バトル前がない場合、会話バトル後があるかチェック
						if (strprenovel.CompareTo ("0.0") == 0) {
							string strafternovel = dataContainer.QuestInfo.novel_after;
							if (strafternovel.CompareTo ("0.0") != 0) {
								BattleData.StoryEndFlag = true;
							}							
							
							storybattlech = false;
						}
					}
					
					if (storybattlech == true) {
						MainMenu.GetInstance().ChangeSceneFade("Story");
					} else {
						MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
					}		
				} else if (getStartQuestResponse.Rescode == 2) {
					MenuManagerBase menu_manager = Manager;
					RestWindow window = new RestWindow();
					window.Open(() => { MyPageTransControl.Instance.Trans("ShopMenu"); });
				} else {
					// Error!!
					string error_message = "エラーが発生しました。";
					System.Action ok_click = null;
					// Codes 1, 3, 4, 5, 7 and 10 and any unknown code keep the generic message. 6,
					// 8, 9, 11 and 12 get specific texts, and only 12 also opens the present menu
					// after OK.
					if (getStartQuestResponse.Rescode == 1
						|| getStartQuestResponse.Rescode == 3
							|| getStartQuestResponse.Rescode == 4
								|| getStartQuestResponse.Rescode == 5
									|| getStartQuestResponse.Rescode == 7
										|| getStartQuestResponse.Rescode == 10) {	
						error_message = "エラーが発生しました。";
					} else if (getStartQuestResponse.Rescode == 6) {	
						error_message = "クエストの期限が切れています。";
					} else if (getStartQuestResponse.Rescode == 8) {	
						error_message = "敵のデータの取得に失敗しました。";
					} else if (getStartQuestResponse.Rescode == 9) {	
						error_message = "ボスのデータの取得に失敗しました。";
					} else if (getStartQuestResponse.Rescode == 11) {	
						error_message = "アーティファクトの所持数が、\n上限を超えているため、\n売却して" + dataContainer.UserBase.badge_count_max.ToString () + "個以下にして下さい。";	
					} else if (getStartQuestResponse.Rescode == 12) {	
						error_message = "プレゼントボックスが" + 200.ToString () + "件を超えています。\nプレゼントを受け取ってください。";	
						ok_click = () => MyPageTransControl.Instance.Trans("PresentMenu");
					}
					new PopupMessage.Builder()
						.setText(error_message)
						.addButton(PopupButton.typeOk,(mes) => {
							mes.close();
							if (ok_click != null) ok_click();
						})
						.open();
				}

				// Called on every response path, success or error, to finish the task registered
				// with setTask.
				dataContainer.Cm.finish ();
			}, StartQuestError (), () => {}, WaitIcon.Progress));
			return;
		};
		sendAction();
	}	// QuestStart

	/// <summary>
	/// GVGStart
	/// </summary>
	void GVGStart( int mode = 0)
	{
		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

		System.Action start_quest = null;
		start_quest = () =>
		{
			QuestPartyManager manager = GetCenterManager();
			dataContainer.QuestActiveDeckID = manager.m_DeckIndex;
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask( dataContainer.Con.StartGvgQuest(   dataContainer.GvgQuestAction
			                                                           , dataContainer.GvgQuestTargetId
			                                                           , manager.m_DeckIndex
			                                                           , dataContainer.SupportUser.user_id.ToString()
			                                                           , mode
			                                                           , (StartGvgQuestResponse StartGvgQuestRes) => {
				Debug.Log("StartGvgQuestRes Complete.\n");
				Debug.Log("StartGvgQuestRes.Rescode : " + StartGvgQuestRes.Rescode);
				// Unlike the other start methods, the task is finished and the wait icon stopped
				// before the response is read.
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				// 通信正常時
				if(StartGvgQuestRes.Rescode == 0){
					// Both Rescode and GvgRescode must be 0 to enter battle. GvgRescode 5 and
					// Rescode 2 show the same message and lead to the guild top menu, and other
					// failures get their own popup or the generic error handler.
					if(StartGvgQuestRes.GvgRescode == 0){
						dataContainer.QuestInfo 		= StartGvgQuestRes.Quest[0];
						dataContainer.MapXml    		= StartGvgQuestRes.MapXml;
						dataContainer.FormationXml 		= StartGvgQuestRes.FormationXml;
						dataContainer.QuestCardList 	= StartGvgQuestRes.QuestCardList.ToArray();
						dataContainer.ClanMemberCardList= StartGvgQuestRes.ClanMemberCardList.ToArray();
						dataContainer.QuestDeckList 	= StartGvgQuestRes.QuestDeckList.ToArray();
						dataContainer.ClanEquipBattle	= StartGvgQuestRes.ClanEquipList[0];
						dataContainer.ClanEquipBattleEnemy = StartGvgQuestRes.EnemyClanEquipList[0];
						dataContainer.QuestEnemyList   	= StartGvgQuestRes.QuestEnemyList.ToArray();
						dataContainer.QuestBossList    	= StartGvgQuestRes.QuestBossList.ToArray();
						dataContainer.GvgGetSupportAnswerChatId 
														= StartGvgQuestRes.ChatId.ToString();

						dataContainer.BattleMessage     = StartGvgQuestRes.BattleMessage.ToArray ();
						dataContainer.CollaborationType = StartGvgQuestRes.CollaborationType;

						dataContainer.SetUserBase(StartGvgQuestRes.UserBase[0]);

						// Guild battles report no rewards at start, so the gain values and lists
						// are reset to zero and empty arrays rather than left from an earlier
						// quest.
						dataContainer.GetExp			= 0;
						dataContainer.GetMoney			= 0;
						dataContainer.GetAp				= 0;
						dataContainer.GetJuel			= 0;
						dataContainer.GetTicket			= 0;
						dataContainer.QuestItemList		= new UserItemContainer[0];
						dataContainer.QuestBadgeList	= new UserBadgeContainer[0];
						dataContainer.QuestGetCardList	= new MasterCardContainer[0];

						MyPageData.m_LastPage = MyPageData.LastPage.GuildBattle;
						MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
						m_Clicks["QuestStartButton"].m_Action = null;

					}else if(StartGvgQuestRes.GvgRescode == 5){
						Action click = () => MyPageTransControl.Instance.Trans("GuildTopMenu");
						new PopupMessage.Builder()
							.setText("戦闘状況が最新ではありません。\n更新後に改めて選択して下さい。")
							.addButton(PopupButton.typeOk,(mes) => {
								mes.close();
								click();
							})
							.open();
					}else{
						PopupError.GetHandler();
					}
				}else if(StartGvgQuestRes.Rescode == 1){	// サーバーエラー
					PopupError.GetHandler();
				}else if(StartGvgQuestRes.Rescode == 2){	// 戦闘状況確認結果
					Action click = () => MyPageTransControl.Instance.Trans("GuildTopMenu");
					new PopupMessage.Builder()
						.setText("戦闘状況が最新ではありません。\n更新後に改めて選択して下さい。")
						.addButton(PopupButton.typeOk,(mes) =>{
							mes.close();
							click();
						})
						.open();
				}else if(StartGvgQuestRes.Rescode == 3){	// 指定したコマンドが不正
					new PopupMessage.Builder()
						.setText("存在しないコマンドが選択されており、\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk,(mes) => {
							mes.close();
						})
						.open();
				}else if(StartGvgQuestRes.Rescode == 4){	// クエストIDが不正
					new PopupMessage.Builder()
						.setText("クエストIDが不正です。\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk,(mes) => {
							mes.close();
						})
						.open();
				}else if(StartGvgQuestRes.Rescode == 5){	// ユーザーIDの指定が不正だった場合
					new PopupMessage.Builder()
						.setText("ユーザー情報が見つかりません。\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk,(mes) => {
							mes.close();
						})
						.open();
				}else if(StartGvgQuestRes.Rescode == 6){	// APが足りない場合
					new PopupMessage.Builder()
						.setText("APが不足しています。\n戦闘を開始する事ができません。")
						.addButton(PopupButton.typeOk,(mes) => {
							mes.close();
						})
						.open();
				}else{
					PopupError.GetHandler();
				}

				// Cleared after every response, success or failure.
				dataContainer.SupportUserList = null;
			}, PopupError.GetHandler(start_quest) ));
		};
		start_quest();
	}	// GVGStart

	/// <summary>
	/// Starts a raid battle against the current boss. boost_mode 1 is sent only from the hard
	/// button after its cost check; every other raid button sends 0. It does nothing outside
	/// RaidMain.
	/// </summary>
	void RaidQuestStart(int boost_mode)
	{
		if(dataContainer.QuestTypeID != dataContainer.QuestType.RaidMain) return;
		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
		// The boss identifiers are read once when the button is tapped; a retry of SendAction
		// reuses these values.
		int		    raid_id = dataContainer.CurrentRaidBoss.raid_id;
		long	owner_user_id = dataContainer.CurrentRaidBoss.owner_user_id;
		int		 boss_seq_id  = dataContainer.CurrentRaidBoss.boss_seq_id;

		// Shared failure handling for a non-zero Rescode or a failing RaidRescode. It resets
		// RaidRescode to SUCCESS, opens the rest window for quest code 2, and otherwise picks a
		// message by quest code first and raid code second, some of which navigate home or back
		// after OK.
		System.Action<int,int> error_reaction = (quest_rescode,raid_rescode) =>
		{
			dataContainer.RaidRescode = (int)CalreTo.Constant.ResCode.SUCCESS;
			if (quest_rescode == 2)
			{	// LP回復選択時。
				MenuManagerBase manager = Manager;
				RestWindow window = new RestWindow();
				window.Open(() => { MyPageTransControl.Instance.Trans("ShopMenu"); });
			}
			else
			{
				// Error!!
				string error_message = "エラーが発生しました。";
				System.Action ok_click = null;
				if (quest_rescode == 1
					|| quest_rescode == 3
					|| quest_rescode == 4
					|| quest_rescode == 5
					|| quest_rescode == 7
					|| quest_rescode == 10) {	
					error_message = "エラーが発生しました。";
				} else if (quest_rescode == 6) {	
					error_message = "クエストの期限が切れています。";
				} else if (quest_rescode == 8) {	
					error_message = "敵のデータの取得に失敗しました。";
				} else if (quest_rescode == 9) {	
					error_message = "ボスのデータの取得に失敗しました。";
				} else if (quest_rescode == 11) {	
					error_message = "アーティファクトの所持数が、\n上限を超えているため、\n売却して" + dataContainer.UserBase.badge_count_max.ToString () + "個以下にして下さい。";	
				} else if (quest_rescode == 12) {	
					error_message = "プレゼントボックスが" + 200.ToString () + "件を超えています。\nプレゼントを受け取ってください。";	
					ok_click = () => MyPageTransControl.Instance.Trans("PresentMenu");
				} else if (raid_rescode == (int)CalreTo.Constant.ResCode.RAID_ALREADY_FINISHED) {
					error_message       = "開催期間が終わっています。\nホームに戻ります。";
					ok_click = () => MyPageTransControl.Instance.Trans("HomeTopMenu");
				} else if (raid_rescode == (int)CalreTo.Constant.ResCode.RAID_BOSS_ALREADY_FINISHED) {
					error_message       = "すでに凶敵が討伐されています。";
					ok_click = () => MyPageTransControl.Instance.Back();
				} else if (raid_rescode == (int)CalreTo.Constant.ResCode.RAID_BOSS_UP_TIME) {
					error_message       = "すでに凶敵は立ち去りました。";
					ok_click = () => MyPageTransControl.Instance.Back();
				}
				new PopupMessage.Builder()
					.setText(error_message)
					.addButton(PopupButton.typeOk,(mes) => {
						mes.close();
						if (ok_click != null) ok_click();
					})
					.open();
			}
		};

		System.Action SendAction = null;
		SendAction = () =>
		{
			// RaidRescode is set to the failure value before sending and only reset by
			// error_reaction or the connection error handler; the success path leaves it as it is.
			dataContainer.RaidRescode = (int)CalreTo.Constant.ResCode.RAID_QUEST_FAIL;
			QuestPartyManager manager = GetCenterManager();
			dataContainer.QuestActiveDeckID = manager.m_DeckIndex;
			Debug.Log("Send Deck ID = " + manager.m_DeckIndex.ToString());
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask ( dataContainer.Con.StartRaidQuest ( raid_id , owner_user_id , boss_seq_id
			                                                            , manager.m_DeckIndex, dataContainer.SupportUser.user_id.ToString()
			                                                            , boost_mode
			                                                            , (StartRaidQuestResponse getStartRaidQuestResponse) => {
				WaitIcon.Stop ();
					if(getStartRaidQuestResponse.Rescode == 0)
					{
					    // Success needs both Rescode 0 and a RaidRescode of SUCCESS; either
					    // failure goes to error_reaction with both codes.
					    if(getStartRaidQuestResponse.RaidRescode == (int)CalreTo.Constant.ResCode.SUCCESS)
					    {
						dataContainer.QuestInfo    			= getStartRaidQuestResponse.Quest[0];
						dataContainer.MapXml        		= getStartRaidQuestResponse.MapXml;
						dataContainer.FormationXml      	= getStartRaidQuestResponse.FormationXml;
						dataContainer.QuestCardList     	= getStartRaidQuestResponse.QuestCardList.ToArray();
						dataContainer.QuestDeckList     	= getStartRaidQuestResponse.QuestDeckList.ToArray();
						dataContainer.ClanEquipBattle		= getStartRaidQuestResponse.ClanEquipList[0];
						dataContainer.QuestEnemyList   		= getStartRaidQuestResponse.QuestEnemyList.ToArray();
						dataContainer.QuestBossList    		= getStartRaidQuestResponse.QuestBossList.ToArray();
						dataContainer.RaidBoostCard      	= getStartRaidQuestResponse.QuestCardBoost.ToArray();
						dataContainer.RaidDamage            = getStartRaidQuestResponse.Damage;
						dataContainer.SetUserBase(getStartRaidQuestResponse.UserBase[0]);
						dataContainer.GetExp				= getStartRaidQuestResponse.GetExp;
						dataContainer.GetMoney			    = getStartRaidQuestResponse.GetMoney;
						dataContainer.GetAp				    = getStartRaidQuestResponse.GetAp;
						dataContainer.GetJuel				= getStartRaidQuestResponse.GetJuel;
						dataContainer.GetOrb				= getStartRaidQuestResponse.GetOrb;
						dataContainer.GetTicket			    = getStartRaidQuestResponse.GetTicket;
						dataContainer.QuestItemList	        = getStartRaidQuestResponse.QuestItemList.ToArray();
						dataContainer.QuestBadgeList	    = getStartRaidQuestResponse.QuestBadgeList.ToArray();
						dataContainer.QuestGetCardList      = getStartRaidQuestResponse.QuestGetCardList.ToArray();
						dataContainer.CollaborationType     = getStartRaidQuestResponse.CollaborationType;

						Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID.ToString());
						dataContainer.SupportUserList = null;
						MyPageData.m_LastPage = MyPageData.LastPage.RaidMain;
						MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
						m_Clicks["QuestStartButton"].m_Action = null;
					    }
					    else
					    {
						error_reaction(getStartRaidQuestResponse.Rescode,getStartRaidQuestResponse.RaidRescode);
					    }
					}
					else
					{
						error_reaction(getStartRaidQuestResponse.Rescode,getStartRaidQuestResponse.RaidRescode);
				}
				dataContainer.Cm.finish ();
			}, StartQuestError(),
			                                                            () => {},WaitIcon.Progress));
		};
		SendAction();
	}	// RaidQuestStart

	/// <summary>
	/// Handles a tap on the BP widget: refuses when BP is full, otherwise offers a free or
	/// jewel-paid recovery, or the shop when the user has no jewels. Confirming sends RestBp and,
	/// on success, refreshes MusouInfo and the widget.
	/// </summary>
	void MusouBPRestWindow()
	{
		System.Action<PopupMessage> rest = null;
		System.Action<string> check_mes = delegate(string mes) {
			new PopupMessage.Builder()
				.setTitle("確認")
					.setText(mes)
						.addButton(PopupButton.typeOk, null)
							.open();
		};

		// Captured before the request so the success message can show the value before and after,
		// for example 1 to 5.
		int prev_bp = m_MusouBP.Param.bp;
		rest = (PopupMessage popup) => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask( dataContainer.Con.RestBp( (RestBpResponse ResRestBp) => {
				popup.close();
				WaitIcon.Stop();
				if(ResRestBp.Rescode == 0)
				{
					dataContainer.MusouInfo.num_free_rest = ResRestBp.NumFreeRest;
					dataContainer.MusouInfo.free_rest_reset_time = ResRestBp.FreeRestResetTime;
					dataContainer.MusouInfo.bp = ResRestBp.Bp;
					dataContainer.MusouInfo.max_bp = ResRestBp.MaxBp;
					// The recovery timers are zeroed and BPLastGetTime restarted, so the widget's
					// countdown starts from the server's new values.
					dataContainer.MusouInfo.bp_recovery_time = 0;
					dataContainer.MusouInfo.max_bp_recovery_time = 0;
					dataContainer.BPLastGetTime = Time.realtimeSinceStartup;
					dataContainer.SetUserBase(ResRestBp.UserBase[0]);
					new PopupMessage.Builder()
						.setTitle("確認")
							.setText("回復(" + prev_bp.ToString() + "⇒" + dataContainer.MusouInfo.bp.ToString() + ")しました。")
								.addButton(PopupButton.typeOk,(mes) => {
									mes.close();
									// The atlas argument is null on this refresh, while Begin's
									// first Set received m_Atlas.
									m_MusouBP.Set(dataContainer.MusouInfo,null,dataContainer.BPLastGetTime);
									m_MusouBP.UpdateView();
								})
									.open();
				}
				else if(ResRestBp.Rescode == 802)
				{
					check_mes("BPが回復しているため、\nキャンセルされました。");
				}
				else if(ResRestBp.Rescode == 804)
				{
					check_mes("イベントが終了しているため、\nキャンセルされました。");
				}
				else
				{
					check_mes("エラーが発生したため、\nキャンセルされました。");
				}
			}, PopupError.GetHandler(() => { rest(popup); }) ,() => {},WaitIcon.Progress));
		};
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		if(m_MusouBP.Param.bp == m_MusouBP.Param.max_bp){
			check_mes("BPが全快のため回復できません。");
			return;
		}
		if(m_MusouBP.Param.num_free_rest > 0)
		{
			// The amount shown is 5 minus the current BP for a free recovery; with bp 2 the text
			// offers 3 points. The jewel branch below uses 6 minus BP, offering 4 for the same
			// value.
			int recovery = 5 - m_MusouBP.Param.bp;
			new PopupMessage.Builder()
				.setTitle("確認")
					.setText("無料で回復できます。\nBPを回復(" + recovery.ToString() + "ポイント)しますか？")
						.addButton(PopupButton.typeNo)
							.addButton(PopupButton.typeYes,rest)
								.open();
		}else if(dataContainer.UserBase.juel > 0){
			int recovery = 6 - m_MusouBP.Param.bp;
			new PopupMessage.Builder()
				.setTitle("確認")
					.setText("ジュエル1個を消費して\nBPを回復(" + recovery.ToString() + "ポイント)しますか？")
						.addButton(PopupButton.typeNo)
							.addButton(PopupButton.typeYes,rest)
								.open();
		}else{
			System.Action<PopupMessage> open = (PopupMessage x) => {
				x.close();
				MyPageTransControl.Instance.Trans("ShopMenu");
			};
			new PopupMessage.Builder()
				.setTitle("確認")
					.setText("回復に必要なジュエルが不足しています。\nジュエルを購入しますか？")
						.addButton(PopupButton.typeNo)
							.addButton(PopupButton.typeYes,open)
								.open();
		}
	}

	/// <summary>
	/// Starts a Musou battle with the centered deck and the given boost mode (0 Normal, 1 Hard). On
	/// success it stores the response, zeroes the gains the mode does not report and fades to Story
	/// or BattleLoad. Any non-zero code shows a generic error.
	/// </summary>
	void MusouQuestStart(int boost_mode)
	{
		QuestPartyManager manager = GetCenterManager();
		dataContainer.QuestActiveDeckID = manager.m_DeckIndex;
		Debug.Log("Send Deck ID = " + manager.m_DeckIndex.ToString());
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask ( dataContainer.Con.StartMusouQuest ( dataContainer.CurrentMusouType
		                                                             , manager.m_DeckIndex, dataContainer.SupportUser.user_id.ToString()
		                                                             , boost_mode											,
		                                                             (StartMusouQuestResponse getStartMusouQuestResponse) => {
			WaitIcon.Stop ();
			Debug.Log("StartMusouQuest ResCode: " + getStartMusouQuestResponse.Rescode.ToString());
			if(getStartMusouQuestResponse.Rescode == 0){
				dataContainer.QuestInfo    			= getStartMusouQuestResponse.Quest[0];
				dataContainer.MapXml        		= getStartMusouQuestResponse.MapXml;
				dataContainer.FormationXml      	= getStartMusouQuestResponse.FormationXml;
				dataContainer.QuestCardList     	= getStartMusouQuestResponse.QuestCardList.ToArray();
				dataContainer.QuestDeckList     	= getStartMusouQuestResponse.QuestDeckList.ToArray();
				dataContainer.ClanEquipBattle		= getStartMusouQuestResponse.ClanEquipList[0];
				dataContainer.QuestEnemyList   		= getStartMusouQuestResponse.QuestEnemyList.ToArray();
				dataContainer.QuestBossList    		= getStartMusouQuestResponse.QuestBossList.ToArray();
				dataContainer.MusouHelpMemberList   = getStartMusouQuestResponse.HelpMemberCardList.ToArray();
				dataContainer.MusouBoostCard      	= getStartMusouQuestResponse.QuestCardBoost.ToArray();
				dataContainer.SetUserBase(getStartMusouQuestResponse.UserBase[0]);
				dataContainer.GetMoney			    = getStartMusouQuestResponse.GetMoney;
				dataContainer.GetOrb				= getStartMusouQuestResponse.GetOrb;
				dataContainer.CollaborationType     = getStartMusouQuestResponse.CollaborationType;
				// 非表示ドロップアイテム
				{
					dataContainer.GetExp				= 0;
					dataContainer.GetAp				    = 0;
					dataContainer.GetJuel				= 0;
					dataContainer.GetTicket			    = 0;
					dataContainer.QuestItemList	        = new UserItemContainer[0];
					dataContainer.QuestBadgeList	    = new UserBadgeContainer[0];
					dataContainer.QuestGetCardList      = new MasterCardContainer[0];
				}

				Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID.ToString());
				dataContainer.SupportUserList = null;
				MyPageData.m_LastPage = MyPageData.LastPage.MusouQuest;

				// Same story check as QuestStart, without the cleared-quest test: a novel_prev of
				// "0.0" skips the story, and a novel_after other than "0.0" sets StoryEndFlag.
				string strprenovel = dataContainer.QuestInfo.novel_prev;
				bool novel_prev = true;
				if (strprenovel.CompareTo ("0.0") == 0) {
					string strafternovel = dataContainer.QuestInfo.novel_after;
					if (strafternovel.CompareTo ("0.0") != 0) {
						BattleData.StoryEndFlag = true;
					}							
					novel_prev = false;
				}
				if (novel_prev) {
					MainMenu.GetInstance().ChangeSceneFade("Story");
				} else {
					MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
				}		
			} else {
				new PopupMessage.Builder()
					.setText("エラーが発生しました。")
					.addButton(PopupButton.typeOk,(mes) => {
						mes.close();
					})
					.open();
			}
			dataContainer.Cm.finish ();
		}, StartQuestError(),
		                                                            () => {},WaitIcon.Progress));
	}

    /// <summary>
    /// Returns the party node at the scroll center, or null when the centering component is missing
    /// or nothing is centered yet. The start methods read m_DeckIndex from it without a null check.
    /// </summary>
    QuestPartyManager GetCenterManager()
    {
		if ( m_Center == null )
		{
			return null;
		}
		if ( m_Center.centeredObject == null )
		{
			return null;
		}
	    var manager = m_Center.centeredObject.GetComponent<QuestPartyManager>();
	    return manager;
    }
	/// <summary>
	/// Builds the connection-error handler shared by the quest, raid and Musou requests. It stops
	/// the wait icon, shows the failure with its cause, and on OK resets RaidRescode to SUCCESS and
	/// goes to the home menu.
	/// </summary>
	public RpcoderErrorHandler StartQuestError()
	{
		RpcoderErrorHandler error_handler = (errorType, message, targetScene,errorData) =>
		{
			System.Action ret_home = 
				() => {
					dataContainer.RaidRescode = (int)CalreTo.Constant.ResCode.SUCCESS;
					MyPageTransControl.Instance.Trans("HomeTopMenu");
				};
			WaitIcon.Stop();
			Debug.Log("StartQuestError:" + message);
			new PopupMessage.Builder()
				.setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nホームに戻ります。")
					.addButton(PopupButton.typeOk,(mes) => {
						mes.close();
						ret_home();
					})
						.open();
		} ;
		return error_handler;
	}
}
