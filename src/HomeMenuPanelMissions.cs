/*
 * Runs a two-sheet "panel mission" screen. Initialize fetches the mission groups from the server
 * into dataContainer.MissionGroupContainer, and IsInitializeEnd reports unfinished until they
 * arrive. Begin wires a tap handler to each mission panel and starts four asset-bundle loads;
 * their callbacks build the background, skin the UI from the atlas, lay out the current sheet's
 * panels and start the clear animations. Missions with status 1 are animated one at a time: a
 * panel-clear animation, then a reward popup, then Button_OK marks the mission status 2 and moves
 * to the next one. When every mission on a sheet is done, a completion animation plays; on the
 * first sheet it marks group 0 complete and switches to the second. seat_number picks the sheet,
 * mission_list_index = seat_number - 1 picks the data group, and the second sheet stays covered by
 * block sprites until group 0's is_complete is non-zero.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System;
using CalreTo.SummonRoad;

/// <summary>
/// Singleton menu whose MenuBaseSingleton overrides form its lifecycle: Initialize requests data,
/// IsInitializeEnd waits for it, Begin shows and builds the screen, and End destroys what was
/// created.
/// </summary>
public class HomeMenuPanelMissions : MenuBaseSingleton<HomeMenuPanelMissions>
{
	[SerializeField] private AssetBundleLoadAtlas MyAssetBundleLoadAtlas;		// アトラスホルダ


	// ローカル変数
	private UIAtlas m_Atlas;															// アトラス
	/// <summary>
	/// Holds the loader result only in AssetbundleLoadStart; every completion and error callback
	/// sets it back to null.
	/// </summary>
	private AssetBundleObjects m_AtlasAssetBundle;										// アトラスボックス

	// オブジェクト
	private UIAtlas Atlas_obj;
	private GameObject Bg_obj;
	private GameObject Panel_base;
	private GameObject Right_top_str;
	private GameObject Second_Mission_btn;
	private GameObject First_Mission_btn;
	private GameObject Left_top_str;
	private GameObject Left_bottom_str;
	private GameObject Left_bottom_btn;
	private GameObject Left_top_second_str;
	private GameObject Left_bottom_second_str;
	private GameObject BlockBox;
	private GameObject BlockChain;
	private GameObject ClearString;
	private Animator clearpanel_animation;

	private GameObject RewardMessageBox;
	private GameObject RewardMessageBoxPanel;
	private GameObject RewardMessageTitle;
	private GameObject RewardMessageLabel_L;
	private GameObject RewardMessageLabel_R;

	private  PresentItemFrameBase MissionPresentItemFrameBase;
	private GameObject RewardBox;

	private GameObject PopupRoot;
	private UIPanel Fade_items;

	private GameObject bg_cam;													// バックグラウンドカメラ
	/// <summary>
	/// Shadow and "clear" stamp sprites, two per cleared panel. CleanCleardPanels destroys them
	/// when the sheet changes.
	/// </summary>
	private List<GameObject> CleardPanels = new List<GameObject>();				// クリアしたパネル
	/// <summary>
	/// Panels whose mission has status 1 and still need their clear animation. They are processed
	/// in order, using ToClearPanelCount as the cursor.
	/// </summary>
	private List<GameObject> ToClearPanels = new List<GameObject>();			// クリアするパネル
	/// <summary>
	/// Instantiated objects (background instance, atlas object, panel-clear animations) that End
	/// destroys.
	/// </summary>
	private List<GameObject> ClearAnims = new List<GameObject>();				// クリアアニメーション一時保存位置

	/// <summary>
	/// Input blocker moved under UICamera_70 in Begin. It is active while clear or completion
	/// animations play, so the screen cannot be tapped underneath. Its own tap dismisses the
	/// completion animation.
	/// </summary>
	private GameObject touched_block;											// タッチされないように
	private GameObject pm_missionComplete;										// 完成オブジェクト
	private GameObject pm_missionComplete_prefab;								// 完成オブジェクト
	private GameObject pm_missionClear;											// クリアオブジェクト
	private GameObject clearAnimation;											// クリアアニメーション

	/// <summary>
	/// Index into ToClearPanels of the panel being animated. Button_OK advances it after the panel
	/// has been converted.
	/// </summary>
	private int ToClearPanelCount = 0;											// クリアするパネルのイテレータ
	/// <summary>
	/// Counts the panels on the sheet whose mission has status 1 or 2. AlldoneInSeat compares it to
	/// the mission count.
	/// </summary>
	private int AllDoneCount = 0;												// 完了済パネルのカウント

	private Animator pmc_anim;													// パネルミッションクリア画面

	private Dictionary<string, OnClickCallAction> m_Clicks;                     // クリック感知辞書
	public GameObject bg;														// バックグラウンド
	public List<int> clear_nums = new List<int>();								// クリアした数
	public System.Action m_Return;												//　ステータス画面用
	public List<Transform> mission_panels = new List<Transform>();				//　ミッションパネルのリスト
	/// <summary>
	/// Selects the sheet: 1 is the first sheet and 2 the second. SetPanel derives
	/// mission_list_index from it.
	/// </summary>
	public int seat_number = 1;													//　場所　1=前　2=後
	/// <summary>
	/// Index into MissionGroupContainer for the current sheet. SetPanel always sets it to
	/// seat_number - 1.
	/// </summary>
	public int mission_list_index;

	/// <summary>
	/// Set true while the mission-clear overlay waits, and false once Button_OK is pressed.
	/// </summary>
	public bool is_running_clear_anim = true;									// 処理を分ける
	public bool is_shadow_box = false;
	/// <summary>
	/// Becomes true only after the completion animation has finished, so the blocker tap cannot cut
	/// it short.
	/// </summary>
	public bool allow_touch_completed_anim = false;

	GameObject MyWebViewObject;
	private System.Action m_ReturnAction;

	public static HomeMenuPanelMissions GetInstance()
	{
		// The path is the Resources prefab the singleton base instantiates on first access.
		return MenuBaseSingleton<HomeMenuPanelMissions>.GetInstance("Prefabs/MyPage/Home/PanelMissions");
	}

	public MenuManagerBase Manager
	{
		get{ return HomeMenuManager.GetInstance(); }
	}

	protected override void Awake()
	{
		// シーンをまたぐようで
		base.Awake();

		seat_number = 1;

		// Maps each OnClickCallAction under this object by key. Every key used below, and the
		// mission names wired in Begin, must exist or the indexer throws KeyNotFoundException.
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);

		m_Clicks["FirstMissionBtn"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			changeToFirst();
		};
		m_Clicks["SecondMissionBtn"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			changeToSecond();
		};

		// Tapping the blocker after the completion animation destroys the completion object and
		// hides the reward message.
		m_Clicks["complete_touch_block"].m_Action = () => 
		{
			if(allow_touch_completed_anim){
				Debug.Log("aa");
				AfterCompleteAnim ();
				unvisibleCompleteRewardMessage ();
			}
		};

		// Order matters. changeCleadPanel reads ToClearPanels[ToClearPanelCount], so the cursor
		// may only advance after it. ClearPanels then either animates the next queued panel or
		// finishes the chain.
		m_Clicks["Button_OK"].m_Action = () => 
		{
			changeCleadPanel(clearpanel_animation.gameObject);
			ToClearPanelCount++;
			RewardBox.SetActive (false);
			is_running_clear_anim = false;
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Rewinds and disables the window's scale tween, so the next reward popup plays from
			// its start scale.
			RewardBox.transform.FindChild("Layer/Window").GetComponent<TweenScale>().ResetToBeginning();
			RewardBox.transform.FindChild("Layer/Window").GetComponent<TweenScale>().enabled=false;
			ClearPanels ();
			return;
		};

		m_Clicks["LeftBottomBtn"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Relative page path. OpenHelpWindow prefixes it with dataContainer.InfoURL.
			var base_url = "webview_html/event/panel_mission.php";
			OpenHelpWindow (base_url,"0","パネルミッションとは？");
		};

		//戻るボタン
		m_Return = () => {
			MyPageTransControl.Instance.Back();
		};

		// Kept hidden until Begin activates it.
		gameObject.SetActive(false);

		// Child lookups are cached once here. Later methods assume every path exists, because a
		// missing child makes .gameObject throw.
		Panel_base = transform.FindChild("PanelBase").gameObject;
		Right_top_str = transform.FindChild ("FadeItems/RightTopSTR").gameObject;
		Second_Mission_btn = transform.FindChild ("FadeItems/SecondMissionBtn").gameObject;
		First_Mission_btn = transform.FindChild ("FadeItems/FirstMissionBtn").gameObject;
		Left_top_str = transform.FindChild ("FadeItems/LeftTopSTR").gameObject;
		Left_bottom_str = transform.FindChild ("FadeItems/LeftBottomSTR").gameObject;
		Left_bottom_btn = transform.FindChild ("LeftBottomBtn").gameObject;
		Left_top_second_str = transform.FindChild ("FadeItems/LeftTopSecondSTR").gameObject;
		Left_bottom_second_str = transform.FindChild ("FadeItems/LeftBottomSecondSTR").gameObject;
		Fade_items = transform.FindChild ("FadeItems").GetComponent<UIPanel> ();
		BlockBox = transform.FindChild ("FadeItems/BlockBox").gameObject;
		BlockChain = transform.FindChild ("FadeItems/BlockChain").gameObject;
		ClearString = transform.FindChild ("FadeItems/Clear_String").gameObject;
		touched_block = transform.FindChild ("complete_touch_block").gameObject;

		// The message panel is the outer object that gets reparented and tweened. Its Background,
		// title and labels are cached separately.
		RewardMessageBoxPanel = transform.FindChild ("RewardMessageBox").gameObject;
		RewardMessageBox = transform.FindChild ("RewardMessageBox/Background").gameObject;
		RewardMessageTitle = transform.FindChild ("RewardMessageBox/RewardMessageTitle").gameObject;
		RewardMessageLabel_L = transform.FindChild ("RewardMessageBox/Label_L").gameObject;
		RewardMessageLabel_R = transform.FindChild ("RewardMessageBox/Label_R").gameObject;

		touched_block.SetActive(true);

		// Hides the completion message at start-up so it appears only after the completion
		// animation.
		PrepareCompleteRewardMessage ();
	}

	/// <summary>
	/// RewardBox is only found in Begin, so this must run after that lookup.
	/// </summary>
	void PrepareCompleteRewardBox()
	{
		RewardBox.transform.localPosition = new Vector3(180f, -35f,0f);
		RewardBox.SetActive (false);
	}

	/// <summary>
	/// Runs in the atlas callback because the title sprite needs Atlas_obj.
	/// </summary>
	void setAtlasCompleteRewardBox()
	{
		var Title = RewardBox.transform.FindChild ("Layer/Window/plate_title").GetComponent<UISprite>();
		Title.atlas = Atlas_obj;
		Title.spriteName = "tx_pm_result_mozi1";
		Title.MakePixelPerfect();
		Title.depth = 20;
		RewardBox.transform.FindChild ("Layer/Window/InFrame").transform.localPosition = new Vector3(0f, -22f,0f);
	}

	void PrepareCompleteRewardMessage()
	{
		RewardMessageBoxPanel.SetActive (false);
		var backGround = RewardMessageBox.GetComponent<UISprite>();
		backGround.MakePixelPerfect();
	}

	/// <summary>
	/// Expects the current group to have at least one comp_rewards entry; only the first one is
	/// shown. The panel is moved under PopupRoot so it draws above the screen, and its tween is
	/// rewound before PlayForward so it scales in again on each showing.
	/// </summary>
	void visibleCompleteRewardMessage()
	{
		var Title = RewardMessageTitle.GetComponent<UISprite> ();
		Title.atlas = Atlas_obj;
		Title.spriteName = "tx_pm_result_mozi2";
		Title.MakePixelPerfect ();
		Title.depth = 4;
		RewardMessageTitle.transform.localPosition = new Vector3 (0f, 50f, 0f);
		RewardMessageBoxPanel.transform.parent = GameObject.Find ("PopupRoot").transform;
		RewardMessageBoxPanel.transform.localPosition = new Vector3 (0f, -162f, 0f);
		UILabel Label_L = RewardMessageLabel_L.GetComponent<UILabel> ();
		Label_L.text = "【"+dataContainer.MissionGroupContainer [mission_list_index].comp_rewards [0].name.ToString () +"】";
		Label_L.depth = 4;
		UILabel Label_R = RewardMessageLabel_R.GetComponent<UILabel> ();
		Label_R.text = "" + dataContainer.MissionGroupContainer [mission_list_index].comp_rewards [0].amount.ToString () + dataContainer.MissionGroupContainer [mission_list_index].comp_rewards [0].unit_name.ToString () + "がプレゼントボックスに贈られました。";
		RewardMessageBoxPanel.SetActive (true);
		RewardMessageBoxPanel.GetComponent<TweenScale>().enabled = true;
		RewardMessageBoxPanel.GetComponent<TweenScale>().ResetToBeginning ();
		RewardMessageBoxPanel.GetComponent<TweenScale>().PlayForward();
	}

	/// <summary>
	/// Returns the message panel to HomeMenuManager before hiding it, undoing the reparent done
	/// when it was shown.
	/// </summary>
	void unvisibleCompleteRewardMessage()
	{
		RewardMessageBoxPanel.transform.parent = GameObject.Find ("HomeMenuManager").transform;
		RewardMessageBoxPanel.SetActive (false);

	}

	/// <summary>
	/// Both sheet switches only set seat_number; ChangePanels does the fade and the rebuild.
	/// </summary>
	void changeToSecond(){
		seat_number = 2;
		ChangePanels ();
	}
	void changeToFirst(){
		seat_number = 1;
		ChangePanels ();
	}

	/// <summary>
	/// The pm_missionclear load chains a fifth load, pm_clear, and that one's completion starts
	/// ClearAnimation.
	/// </summary>
	void LoadImages()
	{
		LoadAssetBundle ("PanelMission/tx_pm_bg");
		LoadAssetBundle ("PanelMission/PanelMissionAtlas");
		LoadAssetBundle ("PanelMission/pm_missionclear");
		LoadAssetBundle ("PanelMission/pm_complete");
	}

	/// <summary>
	/// Spawns a loader per path. The completion lambda dispatches on the path string, so each of
	/// the five paths handled below gets its own setup.
	/// </summary>
	void LoadAssetBundle (string path)
	{
		// 読み込みスクリプトを起動
		AssetBundleLoadAuto load_asset = (AssetBundleLoadAuto)Instantiate (Resources.Load<AssetBundleLoadAuto> ("Prefabs/System/AssetBundleLoadAuto"));

		// ロード完了時呼び出しアクション
		System.Action<UnityEngine.Object> complete_action = (UnityEngine.Object asset) => {

			// メニューマネージャーが存在するなら処理を行う
			if (this != null && gameObject != null) {
				
				// アセットバンドルを解放
				m_AtlasAssetBundle = null;

				// ロードに成功していたら完了
				if (asset != null) {
					// Each result is used only if the asset arrived and this component still
					// exists.
					if (path == "PanelMission/tx_pm_bg") {
						// SetBackground clones this instance again under the background camera.
						// This first instance goes into ClearAnims so End destroys it.
						var bg = (GameObject)Instantiate (asset);
						SetBackground (bg);
						ClearAnims.Add (bg);
					} else if (path == "PanelMission/PanelMissionAtlas") {
						var Atlas = (GameObject)Instantiate (asset);
						Atlas_obj = Atlas.GetComponent<UIAtlas>();
						setTitlePlate();
						setAtlasCompleteRewardBox ();
						SetParts ();
						ClearAnims.Add(Atlas);

						// プレゼントボックスから来た時の処理
						if(firstMisssionIsComplete() && ZeroCleardMission4one ())
						{
							seat_number = 2;
						}

						// SetPanel sets mission_list_index and fills ToClearPanels.
						// ClearAnimation, started by the pm_clear chain, reads both.
						SetPanel ();
						currentParts();
					}else if (path == "PanelMission/pm_missionclear") {
						// Kept as a prefab, not instantiated; ClearAnimation creates the instance.
						pm_missionClear = asset as GameObject;
						LoadAssetBundle("PanelMission/pm_clear");
					}else if (path == "PanelMission/pm_clear") {
						clearAnimation = asset as GameObject;
						ClearAnimation();
					}else if (path == "PanelMission/pm_complete") {
						pm_missionComplete_prefab = asset as GameObject;

					}
				}
			}
		};
		// 失敗時呼び出しアクション
		System.Action error_action = () => {
			// A failed load only stops the wait icon; the screen stays without that asset.
			if (gameObject != null) {
				WaitIcon.Stop();
				m_AtlasAssetBundle = null;
			}
		};

		// ロード開始
		load_asset.LoadStart(path, complete_action, error_action, false);
	}

	/// <summary>
	/// Returns true when no mission in group 0 has status 1, for example statuses {2,2,0}. An empty
	/// mission list also gives true, since 0 == 0.
	/// </summary>
	bool ZeroCleardMission4one()
	{
		var clearCounter = 0;
		for (int i = 0; i < dataContainer.MissionGroupContainer[0].mission_list.Length; i++){
			if(dataContainer.MissionGroupContainer [0].mission_list [i].status != 1)clearCounter++;
		}
		if(clearCounter == dataContainer.MissionGroupContainer [0].mission_list.Length){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears the container first, so IsInitializeEnd returns false until the response arrives. The
	/// error handler receives get_mission itself, so a retry reruns the whole request.
	/// </summary>
	void GetMission ()
	{
		dataContainer.MissionGroupContainer = null;
		System.Action get_mission = null;
		get_mission = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetMission(
				(GetMissionResponse getMissionList) => {
				// The group list is stored as an array. Group index 0 is the first sheet and index
				// 1 the second.
				dataContainer.MissionGroupContainer = getMissionList.MissionGroupList.ToArray();
					Debug.Log ("GetMission Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				},
				PopupError.GetHandler(get_mission),					// エラーハンドラ
				() => {
					// キャンセルした
				},
				new System.Action<float>(WaitIcon.Progress)) // 進捗
			);
		};
		get_mission();
    }

	/// <summary>
	/// Prev invokes this without a null check, so it has to be assigned before Prev runs.
	/// </summary>
	public System.Action ReturnAction
	{
		set{ m_ReturnAction = value; }
		get{ return m_ReturnAction; }
	}

	/// <summary>
	/// Retitles the shared main-menu title sprite with this screen's atlas. It needs Atlas_obj, so
	/// it is called from the atlas callback.
	/// </summary>
	void setTitlePlate(){
		var title = GameObject.Find ("MyPageMainMenuPrefab").transform.FindChild ("Depth_50/Title").gameObject.GetComponent<UISprite>();
		title.atlas = Atlas_obj;
		title.spriteName = "tx_pm_title0";
		title.MakePixelPerfect ();
	}

	public override void Initialize()
	{
		GetMission();
	}

	/// <summary>
	/// Holds initialization open until GetMission has stored the groups.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		// コースのデータが設定されていないなら、
		if (dataContainer.MissionGroupContainer == null)
		{
			return false;
		}

		return base.IsInitializeEnd();
	}

	public override void Begin()
	{
		// 画面をフェードインさせる
		if (FadeManager.Instance.isActive && !FadeManager.Instance.isFade) {
			FadeManager.Instance.FadeIn (0.4f);
		}

		// 画面を表示
		gameObject.SetActive(true);

		// ステータスバーを設定
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(m_Return);

		// タイトルプレートを設定
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Present);

		// Object names are 1-based, "mission{group}_{mission}". For example, group index 0,
		// mission index 2 is wired to "mission1_3".
		for (int i = 0; i < dataContainer.MissionGroupContainer.Length; i++) {
			var group_list_index = i + 1;
			for (int j = 0; j < dataContainer.MissionGroupContainer [i].mission_list.Length; j++) {
				var list_index = j + 1;
				var objName = "mission" + group_list_index + "_" + list_index;
				// Copied into a loop-local variable so each lambda keeps its own jump target.
				string jump_to = dataContainer.MissionGroupContainer [i].mission_list [j].jump_to;

				m_Clicks[objName].m_Action = () => {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					JumpTo(jump_to);
				};
			}
		}

		// The blocker moves under the UI camera at identity scale and position, then stays hidden
		// until an animation needs it.
		GameObject UICamera = GameObject.Find ("UICamera_70");
		touched_block.transform.parent = UICamera.transform;
		touched_block.transform.localScale = new Vector3 (1f, 1f, 1f);
		touched_block.transform.localPosition = new Vector3 (0f, 0f, 0f);
		touched_block.SetActive(false);

		// Found by name in the scene, so the popup must exist before Begin.
		// PrepareCompleteRewardBox then positions and hides it.
		RewardBox = GameObject.Find ("MissionBonusPopup").gameObject;
		PrepareCompleteRewardBox();

		// The screen stays mostly unskinned until the asset callbacks run; the tutorial may start
		// meanwhile.
		LoadImages ();
		GoTutorial ();

		Global.Save_PanelMissionIsFirst();
	}
	/// <summary>
	/// Maps a server jump_to key to a menu transition. Unknown keys do nothing.
	/// </summary>
	void JumpTo(string jump_to){
		switch(jump_to){
			// 入手アイテム図鑑
		case "ArtifactTop"		: MyPageTransControl.Instance.Trans("ArtifactMenu");break;
			// マイページ
		case "ProfileTop"		: MyPageTransControl.Instance.Trans("MyProfileMenu");break;
			// 昇格
		case "EvolutionUpUnitSelect"	: MyPageTransControl.Instance.Trans("PartyEvolutionMenu"); 	break;
			// イベントクエスト
		case "EventQuestTop"	: MyPageTransControl.Instance.Trans("EventQuestMenu", true); 	break;
			// 交換
		case "TradeTop"			: MyPageTransControl.Instance.Trans("TradeMenu"); break;
			// ストーリー再生
		case "StoryPlayMain"	: MyPageTransControl.Instance.Trans("StoryViewMenu"); break;
			// イベントストーリー再生
		case "StoryPlayEvent"	: MyPageTransControl.Instance.Trans("EventViewMenu"); break;
			// レイドメイン
		case "RaidMain"			: MyPageTransControl.Instance.Trans("RaidMainMenu", false); break;
			// レイドプロローグ
		case "RaidPrologue"		: MyPageTransControl.Instance.Trans("RaidPrologueMenu"); break;
			// シリアルコード
		case "SerialCode"		: MyPageTransControl.Instance.Trans("SerialCodeMenu"); break;
			// 英雄クエスト
		case "HeroQuestTop"		: MyPageTransControl.Instance.Trans("HeroQuestMenu", true); break;
			// パーティ編成
		case "UnitFormation"	: MyPageTransControl.Instance.Trans("PartyFormationMenu"); break;
			// ユニットサマリ
		case "UnitSummary"		: MyPageTransControl.Instance.Trans("PartySummaryMenu"); break;
			// 強化
		case "PowerUpUnitSelect": MyPageTransControl.Instance.Trans("PartyPowerUpMenu"); break;
			// ギルドトップ
		case "GuildTop"			: MyPageTransControl.Instance.Trans("GuildTopMenu"); break;
			// ラビリンスクエスト
		case "QuestWorldTop"	: MyPageTransControl.Instance.Trans("QuestWorldMenu"); break;
			// デイリークエスト
		case "QuestDailyTop"	: MyPageTransControl.Instance.Trans("DailyQuestMenu"); break;
		case "MusouQuestTop":
			MyPageTransControl.Instance.Trans("MusouQuestMenu");
			break;
		default:
			// A key that only starts with QuestDailyTop carries a number suffix. For example,
			// "QuestDailyTop3" opens DailyQuestMenu with 3. The exact key is handled by the case
			// above, and a non-numeric suffix makes int.Parse throw.
			if (jump_to.StartsWith("QuestDailyTop")) {
				MyPageTransControl.Instance.Trans("DailyQuestMenu",int.Parse(jump_to.Replace("QuestDailyTop","")));
			}
			break;
		}
	}

	/// <summary>
	/// Ends the completion screen and releases the input blocker.
	/// </summary>
	void AfterCompleteAnim()
	{
		Destroy(pm_missionComplete) ;
		touched_block.SetActive(false);
	}

	/// <summary>
	/// Shows the mission-clear overlay and then starts the per-panel chain. It needs
	/// pm_missionClear, clearAnimation, and the state SetPanel fills.
	/// </summary>
	void ClearAnimation()
	{
		// クリアアニメがいる場所にはクリア画面はないので早期リターン
		// 現在のパネルミッションシートにクリア済みアイテムがあるかクリア済みの前のパネルミッションがクリア済みならアニメーションさせる
		var early_return = false;
		for (int i = 0; i < dataContainer.MissionGroupContainer[mission_list_index].mission_list.Length; i++) {
			if (dataContainer.MissionGroupContainer [mission_list_index].mission_list [i].status == 1) {
				early_return = true;
			}
		}
		
		// Skips the whole sequence when the sheet has no status-1 mission, or when it is the
		// still-locked second sheet.
		if (!early_return || (!firstMisssionIsComplete() && seat_number == 2)) {
			touched_block.SetActive (false);
			return;
		} else {
			touched_block.SetActive (true);
		}

		// The overlay goes under UICamera_70. OnDestroy removes any leftover instance by its clone
		// name.
		GameObject missionclear = Instantiate (pm_missionClear) as GameObject;
		GameObject Cam = GameObject.Find ("UICamera_70");
		missionclear.transform.parent = Cam.transform;

		missionclear.transform.localScale = new Vector3 (1f, 1f, 1f);
		missionclear.transform.localPosition = new Vector3 (0f, 0f, 0f);

		// アニメーション設定
		pmc_anim = missionclear.GetComponent<Animator>();

		// Started by name, so the overlay object is passed as the coroutine's single argument.
		StartCoroutine("WaitPMCAnimCoroutine", missionclear);
	}

	/// <summary>
	/// Polls every 0.3 s until the overlay's layer-0 state passes normalizedTime 1, meaning one
	/// full playthrough. It then removes the overlay and starts the panel chain.
	/// </summary>
	private IEnumerator WaitPMCAnimCoroutine(GameObject ps_missionclear)
	{
		var flg = true;
		is_running_clear_anim = true;

		while(flg)
		{
			if(pmc_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
			{
				flg = false;
				Destroy(ps_missionclear) ;
				ClearPanels();
				yield break;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Processes one step of the clear chain. For example, with two queued panels: cursor 0
	/// animates the first, Button_OK moves it to 1 and the second plays, then 2 equals Count and
	/// the sheet check runs.
	/// </summary>
	void ClearPanels()
	{
		// At the end of the queue, a completely done sheet plays the completion animation;
		// otherwise input is released.
		if (ToClearPanels.Count == ToClearPanelCount) {
			if (AlldoneInSeat ()) {
				CompleteAnimation ();
			} else {
				touched_block.SetActive (false);
			}
			return;
		}

		GameObject panelClear = Instantiate (clearAnimation) as GameObject;
		clearpanel_animation = panelClear.GetComponent<Animator>();
		ClearAnims.Add (panelClear);

		// Parented to the panel so it plays in place. WaitPCAnimCoroutine also identifies the
		// mission through this parent's name.
		panelClear.transform.parent = ToClearPanels[ToClearPanelCount].transform;
		panelClear.transform.localScale = new Vector3 (1f, 1f, 1f);
		panelClear.transform.localPosition = new Vector3 (0f, 0f, 0f);

		StartCoroutine("WaitPCAnimCoroutine", clearpanel_animation);
	}

	/// <summary>
	/// True when every mission of the current group was counted as status 1 or 2 by SetPanel.
	/// </summary>
	bool AlldoneInSeat(){
		if(AllDoneCount == dataContainer.MissionGroupContainer[mission_list_index].mission_list.Length){
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Puts the completion prefab under UICamera_60. Its Animator sits on the child "word", which
	/// is what the wait coroutine polls.
	/// </summary>
	public void CompleteAnimation()
	{
		pm_missionComplete = Instantiate(pm_missionComplete_prefab) as GameObject;
		GameObject Cam = GameObject.Find("UICamera_60");
		Animator pmcomp_anim = pm_missionComplete.transform.FindChild("word").GetComponent<Animator>();
		pm_missionComplete.transform.parent = Cam.transform;

		pm_missionComplete.transform.localScale = new Vector3(1f,1f,1f);
		pm_missionComplete.transform.localPosition = new Vector3 (0f,0f,0f);

		touched_block.SetActive (true);

		StartCoroutine("WaitCompleteAnimCoroutine", pmcomp_anim);
	}

	/// <summary>
	/// After the animation, shows the group reward message and allows the tap that dismisses it. On
	/// the first sheet it marks group 0 complete locally; firstMisssionIsComplete then reads true,
	/// so the switch to the second sheet also unlocks it.
	/// </summary>
	private IEnumerator WaitCompleteAnimCoroutine(Animator pca)
	{
		var flg = true;
		while(flg)
		{
			if(pca.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
			{
				flg = false;
				visibleCompleteRewardMessage ();
				allow_touch_completed_anim = true;
				if(seat_number == 1){
					dataContainer.MissionGroupContainer[mission_list_index].is_complete = 1;
					changeToSecond();
				}
				yield break;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Fills the reward popup before waiting, then opens it once the panel animation has finished.
	/// Button_OK continues the chain from there.
	/// </summary>
	private IEnumerator WaitPCAnimCoroutine(Animator pca)
	{
		var flg = true;

		string Item_name = string.Empty;
		string Amount = string.Empty;
		string Unit_name = string.Empty;
		string Mission_name = string.Empty;

		for(int i = 0; i < dataContainer.MissionGroupContainer [mission_list_index].mission_list.Length; i ++){
			var real_i = i + 1;
			var missionObj = "mission" + seat_number + "_" + real_i;
			// Matches the animation's parent panel name against "mission{seat}_{n}". If nothing
			// matches, the labels below show empty strings.
			if (pca.transform.parent.gameObject.name == missionObj) {
				Item_name = dataContainer.MissionGroupContainer [mission_list_index].mission_list [i].rewards [0].name;
				Amount = dataContainer.MissionGroupContainer [mission_list_index].mission_list [i].rewards [0].amount.ToString();
				Unit_name = dataContainer.MissionGroupContainer [mission_list_index].mission_list [i].rewards [0].unit_name;
				Mission_name = dataContainer.MissionGroupContainer [mission_list_index].mission_list [i].name;

				// Removes the previous icon clone so PresentItemFrameBase.Set does not stack a
				// second icon in the frame.
				if (RewardBox.transform.FindChild ("Layer/Window/InFrame/ItemFrameBase/ItemIconPrefab(Clone)") != null) {
					Debug.Log (RewardBox.transform.FindChild ("Layer/Window/InFrame/ItemFrameBase/ItemIconPrefab(Clone)").gameObject);
					Destroy (RewardBox.transform.FindChild ("Layer/Window/InFrame/ItemFrameBase/ItemIconPrefab(Clone)").gameObject);
				}
					
				MissionPresentItemFrameBase = RewardBox.transform.FindChild ("Layer/Window/InFrame/ItemFrameBase").GetComponent<PresentItemFrameBase>();
				MissionPresentItemFrameBase.Set(dataContainer.MissionGroupContainer [mission_list_index].mission_list [i].rewards [0]);
			}
		}
		UILabel rbin	= RewardBox.transform.FindChild ("Layer/Window/InFrame/ItemName").GetComponent<UILabel>();
		// Joins item name, the full-width x, amount and unit. For example, "Gem", 5 and "pcs" give
		// "Gemｘ5pcs".
		rbin.text =	Item_name +"ｘ"+ Amount + Unit_name;
		UILabel rbmes = RewardBox.transform.FindChild ("Layer/Window/Message").GetComponent<UILabel>();
		// One specific long mission name gets the smaller 23 font so it fits; all others use 26.
		if (Mission_name == "☆3以上の英雄クエストを最終話までクリアしよう！") {
			rbmes.fontSize = 23;
		} else {
			rbmes.fontSize = 26;
		}
		// NGUI color markup: [FF0000] colors the mission name red and [-] pops back before the
		// rest is drawn in black.
		rbmes.text = "[FF0000]["+Mission_name + "][-][000000]の\n達成報酬がプレゼントボックスに贈られました。[-][000000][-]";

		while(flg)
		{
			if(pca.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
			{
				flg = false;
				RewardBox.SetActive (true);
				RewardBox.transform.FindChild("Layer/Window").GetComponent<TweenScale>().enabled = true;
				RewardBox.transform.FindChild("Layer/Window").GetComponent<TweenScale>().ResetToBeginning ();
				RewardBox.transform.FindChild("Layer/Window").GetComponent<TweenScale>().PlayForward();
				yield break;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Turns an animated panel into its cleared look. It destroys the animation, drops a shadow at
	/// the panel position and the stamp offset by (+17, -33). For example, a panel at (190, 11)
	/// gets its stamp at (207, -22). It then sets the mission's status to 2 locally.
	/// </summary>
	void changeCleadPanel(GameObject pca)
	{
		Destroy(pca) ;
		GameObject clearblock_shadow = Instantiate (BlockBox) as GameObject;
		clearblock_shadow.transform.parent = Fade_items.transform;
		clearblock_shadow.transform.localPosition = ToClearPanels[ToClearPanelCount].transform.localPosition;
		clearblock_shadow.transform.localScale = new Vector3(1f, 1f, 1f);
		clearblock_shadow.SetActive(true);
		UISprite cb_shadow = clearblock_shadow.GetComponent<UISprite>();
		cb_shadow.atlas = Atlas_obj;
		cb_shadow.spriteName = "tx_pm_clear_shadow";
		cb_shadow.MakePixelPerfect ();
		cb_shadow.depth = 3;

		GameObject clearblock = Instantiate (BlockBox) as GameObject;
		clearblock.transform.parent = Fade_items.transform;
		float sh_block_x = ToClearPanels[ToClearPanelCount].transform.localPosition.x + 17f;
		float sh_block_y = ToClearPanels[ToClearPanelCount].transform.localPosition.y - 33f;
		clearblock.transform.localPosition = new Vector3(sh_block_x, sh_block_y, 0f);
		clearblock.transform.localScale = new Vector3(1f, 1f, 1f);
		clearblock.SetActive(true);
		UISprite cb = clearblock.GetComponent<UISprite>();
		cb.atlas = Atlas_obj;
		cb.spriteName = "tx_pm_clear";
		cb.MakePixelPerfect ();
		cb.depth = 4;

		CleardPanels.Add(clearblock_shadow);
		CleardPanels.Add(clearblock);

		// Finds the mission whose 1-based name matches the panel, so only that mission's local
		// status changes.
		for(int i = 0; i < dataContainer.MissionGroupContainer [mission_list_index].mission_list.Length; i ++){
			var real_i = i + 1;
			var missionObj = "mission" + seat_number + "_" + real_i;
			if(ToClearPanels[ToClearPanelCount].name == missionObj){
				dataContainer.MissionGroupContainer [mission_list_index].mission_list [i].status = 2;
			}
		}
	}

	/// <summary>
	/// Shows the labels and the switch button for the current sheet. Each sheet offers the button
	/// to the other one.
	/// </summary>
	void currentParts(){
		if (seat_number == 1) {
			First_Mission_btn.SetActive (false);
			Second_Mission_btn.SetActive (true);
			Left_top_str.SetActive (true);
			Left_top_second_str.SetActive (false);
			Left_bottom_str.SetActive (true);
			Left_bottom_second_str.SetActive (false);
			var Right_top_str_sprite = Right_top_str.GetComponent<UISprite> ();
			Right_top_str_sprite.spriteName = "tx_pm_title1";
			Right_top_str_sprite.MakePixelPerfect ();
		} else {
			First_Mission_btn.SetActive (true);
			Second_Mission_btn.SetActive (false);
			Left_top_str.SetActive (false);
			Left_top_second_str.SetActive (true);
			Left_bottom_str.SetActive (false);
			Left_bottom_second_str.SetActive (true);
			var Right_top_str_sprite = Right_top_str.GetComponent<UISprite> ();
			Right_top_str_sprite.spriteName = "tx_pm_title2";
			Right_top_str_sprite.MakePixelPerfect ();
		}
	}

	/// <summary>
	/// Switching sheets always runs through the fade so the rebuild happens while FadeItems is
	/// invisible.
	/// </summary>
	void ChangePanels()
	{
		OnChangeFade ("start");
	}

	/// <summary>
	/// フェードエフェクト
	/// </summary>
	/// <param name="state">State.</param>
	void OnChangeFade (string state)
	{
		// A three-state machine driven by iTween callbacks. "start" fades out over 0.25 s and
		// calls back with "completeOut", which rebuilds and fades in over 0.15 s, then
		// "completeIn" re-enables the sheet buttons. Any running iTween on FadeItems is destroyed
		// first so two fades never overlap.
		Hashtable args = new Hashtable ();
		iTween iTween_instance = Fade_items.gameObject.GetComponent<iTween> ();
		if (iTween_instance != null) {
			Destroy (iTween_instance);
		}

		switch (state)
		{
		case "start":
			// Both sheet buttons stay disabled from the start of the fade until "completeIn", so a
			// second switch cannot start mid-fade.
			Second_Mission_btn.GetComponent<Collider>().enabled = false;
			First_Mission_btn.GetComponent<Collider>().enabled = false;

			// Starting from the current alpha keeps the fade smooth if it replaces one already in
			// progress.
			args.Add ("from", Fade_items.alpha);
			args.Add ("to", 0.0f);
			args.Add ("time", 0.25f);
			args.Add ("easetype", iTween.EaseType.easeInOutQuad);
			args.Add ("onstart",  "OnStartCallBack");
			args.Add ("onupdate", "OnFrameAlpha");
			args.Add ("onupdatetarget", gameObject);
			args.Add ("oncomplete", "OnChangeFade");
			args.Add ("oncompletetarget", gameObject);
			args.Add ("oncompleteparams", "completeOut");
			iTween.ValueTo (Fade_items.gameObject, args);
			break;

		case "completeOut":
			// Removes the old sheet's stamps before SetPanel draws the new sheet's, then resets
			// the labels for the new seat.
			CleanCleardPanels ();
			SetPanel ();
			currentParts ();
			args.Add ("from", Fade_items.alpha);
			args.Add ("to", 1.0f);
			args.Add ("time", 0.15f);
			args.Add ("easetype", iTween.EaseType.easeInQuad);
			args.Add ("onupdate", "OnFrameAlpha");
			args.Add ("onupdatetarget", gameObject);
			args.Add ("oncomplete", "OnChangeFade");
			args.Add ("oncompletetarget", gameObject);
			args.Add ("oncompleteparams", "completeIn");
			iTween.ValueTo (Fade_items.gameObject, args);
			break;

		case "completeIn":
			Second_Mission_btn.GetComponent<Collider>().enabled = true;
			First_Mission_btn.GetComponent<Collider>().enabled = true;
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Destroys every stamp object listed; SetPanel adds new ones for the sheet being built.
	/// </summary>
	void CleanCleardPanels (){
		for (int i = 0; i < CleardPanels.Count; i++) {
			Destroy (CleardPanels [i]);
		}
	}

	/// <summary>
	/// iTween onupdate target: receives the interpolated alpha each frame and applies it to the
	/// whole FadeItems panel.
	/// </summary>
	private void OnFrameAlpha(float alpha)
	{
		Fade_items.alpha = alpha;
	}

	/// <summary>
	/// Named as the fade's onstart message target; it has no body.
	/// </summary>
	private void OnStartCallBack()
	{

	}

	/// <summary>
	/// Starts the mission tutorial only on the first visit. Its completion callback records that
	/// tutorial as seen.
	/// </summary>
	void GoTutorial(){
		if(Global.Get_PanelMissionTutorialIsFirst()){
			MyPageTutorialManager.Set (MyPageTutorialManager.Type.Mission, () => {
				MyPageTutorialData.Set (MyPageTutorialData.TutorialType.Mission, true);
			});
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Mission);
		}
	}

	void CallPartyMenu(){
		MyPageTransControl.Instance.Trans("PartyPowerUpMenu");
	}

	/// <summary>
	/// Clones the given object under BackGroundCamera_0 at identity scale and position, and keeps
	/// the clone in bg for End.
	/// </summary>
	void SetBackground (GameObject Bg_obj)
	{
		// バックグラウンドカメラ
		bg_cam = GameObject.Find ("BackGroundCamera_0");

		// バックグラウンド画面生成
		bg = (GameObject)Instantiate (Bg_obj);
		bg.transform.parent = bg_cam.transform;

		// 位置・スケールを調整
		bg.transform.localScale = new Vector3 (1f, 1f, 1f);
		bg.transform.localPosition = new Vector3 (0f, 0f, 0f);
	}

	/// <summary>
	/// Skins every static part from the atlas at fixed layout positions. Colliders are sized from
	/// each sprite after MakePixelPerfect, so the tap area matches the image.
	/// </summary>
	void SetParts()
	{
		//Panel_Baseの設定
		var pBase = Panel_base.GetComponent<UISprite>();
		pBase.atlas = Atlas_obj;
		pBase.spriteName = "tx_pm_basefrm";
		pBase.MakePixelPerfect ();
		Panel_base.transform.localPosition = new Vector3(190f, 24f, 0f);

		//右上の画像の設定
		var rtsSprite = Right_top_str.GetComponent<UISprite>();
		rtsSprite.atlas = Atlas_obj;
		rtsSprite.spriteName = "tx_pm_title1";
		rtsSprite.MakePixelPerfect ();
		rtsSprite.depth = 1;
		Right_top_str.transform.localPosition = new Vector3(190f, 238f, 0f);

		//２番めのミッションボタンの設定
		var sMBSprite = Second_Mission_btn.GetComponent<UISprite>();
		sMBSprite.atlas = Atlas_obj;
		sMBSprite.spriteName = "tx_pm_btn2";
		sMBSprite.MakePixelPerfect();
		sMBSprite.depth = 4;
		Second_Mission_btn.transform.localPosition = new Vector3(429f, 226f, 0f);
		// AddComponent adds a new collider on every call, and the size is set on the first one
		// GetComponent returns.
		Second_Mission_btn.AddComponent<BoxCollider>();
		Second_Mission_btn.GetComponent<BoxCollider>().size = new Vector3(sMBSprite.width, sMBSprite.height, 0f);

		//１番めのミッションボタンの設定
		var fMBSprite = First_Mission_btn.GetComponent<UISprite>();
		fMBSprite.atlas = Atlas_obj;
		fMBSprite.spriteName = "tx_pm_btn3";
		fMBSprite.MakePixelPerfect();
		fMBSprite.depth = 5;
		First_Mission_btn.transform.localPosition = new Vector3(-50f, 226f, 0f);
		First_Mission_btn.AddComponent<BoxCollider>();
		First_Mission_btn.GetComponent<BoxCollider>().size = new Vector3(fMBSprite.width, fMBSprite.height, 0f);

		//左上の文字画像の設定
		var ltsSprite = Left_top_str.GetComponent<UISprite>();
		ltsSprite.atlas = Atlas_obj;
		ltsSprite.spriteName = "tx_pm_mozi1_1";
		ltsSprite.MakePixelPerfect();
		ltsSprite.depth = 1;
		Left_top_str.transform.localPosition = new Vector3(-294f, 216f, 0f);

		var lts2Sprite = Left_top_second_str.GetComponent<UISprite>();
		lts2Sprite.atlas = Atlas_obj;
		lts2Sprite.spriteName = "tx_pm_mozi2_1";
		lts2Sprite.MakePixelPerfect();
		lts2Sprite.depth = 1;
		Left_top_second_str.transform.localPosition = new Vector3(-293f, 220f, 0f);


		//左下の文言の設定
		var lbsSprite = Left_bottom_str.GetComponent<UISprite>();
		lbsSprite.atlas = Atlas_obj;
		lbsSprite.spriteName = "tx_pm_mozi1_2";
		lbsSprite.MakePixelPerfect();
		lbsSprite.depth = 1;
		Left_bottom_str.transform.localPosition = new Vector3(-196f, -105f, 0f);

		var lb2sSprite = Left_bottom_second_str.GetComponent<UISprite>();
		lb2sSprite.atlas = Atlas_obj;
		lb2sSprite.spriteName = "tx_pm_mozi2_2";
		lb2sSprite.MakePixelPerfect();
		lb2sSprite.depth = 1;
		Left_bottom_second_str.transform.localPosition = new Vector3(-275f, -91f, 0f);
		Left_bottom_second_str.transform.Rotate (new Vector3 (0f, 0f,2f));


		//左下のボタンの設定
		var lbbSprite = Left_bottom_btn.GetComponent<UISprite>();
		lbbSprite.atlas = Atlas_obj;
		lbbSprite.spriteName = "tx_pm_btn1";
		lbbSprite.MakePixelPerfect();
		lbbSprite.depth = 1;
		Left_bottom_btn.transform.localPosition = new Vector3(-295f, -171f, 0f);
		Left_bottom_btn.AddComponent<BoxCollider>();
		Left_bottom_btn.GetComponent<BoxCollider>().size = new Vector3(lbbSprite.width, lbbSprite.height, 0f);
	}

	/// <summary>
	/// Builds the current sheet: activates its panel group, skins and places up to nine panels in a
	/// 3x3 grid, queues or stamps cleared ones, and locks the second sheet while group 0 is
	/// incomplete.
	/// </summary>
	void SetPanel()
	{
		mission_list_index = seat_number - 1;

		// Drops destroyed entries, then appends this sheet's panel transforms.
		mission_panels.RemoveAll (x => x == null);
		float mission_pos_x = 5f;
		float mission_pos_y = 140f;
		GameObject panels;
		UISprite sprite;

		if (seat_number == 1) {
			panels = transform.FindChild ("FadeItems/Panels/1").gameObject;
			panels.SetActive (true);
			transform.FindChild ("FadeItems/Panels/2").gameObject.SetActive(false);
		} else {
			panels = transform.FindChild ("FadeItems/Panels/2").gameObject;
			panels.SetActive (true);
			transform.FindChild ("FadeItems/Panels/1").gameObject.SetActive(false);
		}

		foreach(Transform panel in panels.transform) {
			mission_panels.Add (panel);
		}

		// Locked second sheet: the BlockBox and BlockChain originals are skinned as the shadow and
		// chain over the first slot.
		if (!firstMisssionIsComplete() && seat_number == 2) {

					UISprite bBsp = BlockBox.GetComponent<UISprite> ();
					UISprite bChsp = BlockChain.GetComponent<UISprite> ();

					bBsp.atlas = Atlas_obj;
					bBsp.spriteName = "tx_pm_clear_shadow";
					bBsp.MakePixelPerfect ();
					bBsp.depth = 3;

					BlockBox.transform.localPosition = new Vector3 (mission_pos_x, mission_pos_y, 0f);

					bChsp.atlas = Atlas_obj;
					bChsp.spriteName = "tx_pm_close";
					bChsp.MakePixelPerfect ();
					bChsp.depth = 4;

					BlockChain.transform.localPosition = new Vector3 (190f, 112f, 0f);
		}
		for (int  i = 0 ; i < dataContainer.MissionGroupContainer [mission_list_index].mission_list.Length; i ++){
			// Drops destroyed panels from the queue before new ones are added.
			ToClearPanels.RemoveAll (x => x == null);
			int real_i = i + 1;
			var spriteName = "tx_pm_panel" + seat_number + "_" + real_i;
			var name = "FadeItems/Panels/" + seat_number + "/mission" + seat_number + "_" + real_i;
			// Columns come from the 1-based index: 1/4/7 give x 5, 2/5/8 give 190, 3/6/9 give 375.
			// Rows: 1-3 give y 136, 4-6 give 11, 7-9 give -114. For example, mission 5 lands at
			// (190, 11).
			switch(real_i){
			case 2:
			case 5:
			case 8:
				mission_pos_x = 190f;
				break;
			case 3:
			case 6:
			case 9:
				mission_pos_x = 375f;
				break;
			default:
				mission_pos_x = 5f;
				break;
			}
			if (real_i > 3 && real_i < 7) {
				mission_pos_y = 11f;
			} else if (real_i > 6 && real_i < 10) {
				mission_pos_y = -114f;
			} else {
				mission_pos_y = 136f;
			}
			GameObject obj = transform.FindChild(name).gameObject;
			sprite = obj.GetComponent<UISprite>();
			sprite.atlas = Atlas_obj;
			sprite.spriteName = spriteName;
			sprite.MakePixelPerfect ();
			sprite.depth = 2;
			obj.transform.localPosition = new Vector3 (mission_pos_x, mission_pos_y, 0f);

			// The collider is added only once, so later rebuilds keep the existing one and its
			// size.
			BoxCollider bc = obj.GetComponent<BoxCollider> ();
			if (bc == null) {
				obj.AddComponent<BoxCollider> ();
				obj.GetComponent<BoxCollider> ().size = new Vector3 (sprite.width, sprite.height, 0f);
			}

			// クリア済み、けどのちに完全にクリア認識にする
			if (dataContainer.MissionGroupContainer [mission_list_index].mission_list [i].status == 1) {
				// A status-1 mission is queued for the clear animation and counted as done, and
				// its panel stops taking taps. This applies on the first sheet, or on the second
				// once it is unlocked.
				if((firstMisssionIsComplete() && seat_number == 2) || seat_number == 1){
					ToClearPanels.Add (obj);
					AllDoneCount++;
					obj.GetComponent<BoxCollider> ().enabled = false;
				}
			} else if (dataContainer.MissionGroupContainer [mission_list_index].mission_list [i].status == 2) {
				// A status-2 mission gets its shadow and stamp right away, with the same offsets
				// as changeCleadPanel.
				if((firstMisssionIsComplete() && seat_number == 2) || seat_number == 1){

					GameObject clearblock_shadow = Instantiate (BlockBox) as GameObject;
					clearblock_shadow.transform.parent = Fade_items.transform;
					clearblock_shadow.transform.localPosition = new Vector3 (mission_pos_x, mission_pos_y, 0f);
					clearblock_shadow.transform.localScale = new Vector3 (1f, 1f, 1f);
					clearblock_shadow.SetActive (true);
					UISprite cb_shadow = clearblock_shadow.GetComponent<UISprite> ();
					cb_shadow.atlas = Atlas_obj;
					cb_shadow.spriteName = "tx_pm_clear_shadow";
					cb_shadow.MakePixelPerfect ();
					cb_shadow.depth = 3;

					GameObject clearblock = Instantiate (BlockBox) as GameObject;
					clearblock.transform.parent = Fade_items.transform;
					float sh_block_x = mission_pos_x + 17f;
					float sh_block_y = mission_pos_y - 33f;
					clearblock.transform.localPosition = new Vector3 (sh_block_x, sh_block_y, 0f);
					clearblock.transform.localScale = new Vector3 (1f, 1f, 1f);
					clearblock.SetActive (true);
					UISprite cb = clearblock.GetComponent<UISprite> ();
					cb.atlas = Atlas_obj;
					cb.spriteName = "tx_pm_clear";
					cb.MakePixelPerfect ();
					cb.depth = 4;

					CleardPanels.Add (clearblock_shadow);
					CleardPanels.Add (clearblock);

					AllDoneCount++;
					obj.GetComponent<BoxCollider> ().enabled = false;
				}
			}
			// While locked, each panel after the first gets a shadow clone named "shadow_N" so it
			// can be found later. The first shows the original block and chain, and no panel takes
			// taps.
			if (!firstMisssionIsComplete () && seat_number == 2) {
				if (real_i > 1) {
					GameObject blockBox_shadow = Instantiate (BlockBox) as GameObject;
					blockBox_shadow.transform.parent = Fade_items.transform;
					blockBox_shadow.transform.localPosition = new Vector3 (mission_pos_x, mission_pos_y, 0f);
					blockBox_shadow.transform.localScale = new Vector3 (1f, 1f, 1f);
					blockBox_shadow.name = "shadow_" + real_i;

					is_shadow_box = true;

				} else {
					BlockBox.SetActive (true);
					BlockChain.SetActive (true);
				}
				obj.GetComponent<BoxCollider> ().enabled = false;
			}
			else if (is_shadow_box) {
				if (real_i > 1) {
					GameObject shadow_box = GameObject.Find ("shadow_" + real_i);
					if(shadow_box != null) Destroy (shadow_box);
				} else {
					BlockBox.SetActive (false);
					BlockChain.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Any non-zero is_complete on group 0 counts as complete.
	/// </summary>
	bool firstMisssionIsComplete(){
		if (dataContainer.MissionGroupContainer [0].is_complete == 0) {
			return false;
		} else {
			return true;
		}
	}

	//終了
	public override void Terminate()
	{

	}

	//終了したね
	public override void End()
	{
		// Destroys the tracked instances, then the screen, background clone, reward popup and the
		// reparented blocker, which would otherwise survive under other parents.
		for (int c = 0; c < ClearAnims.Count; c++) {
			Destroy (ClearAnims [c]);
		}
		ClearAnims.RemoveAll (x => x == null);

		Destroy (gameObject);
		Destroy (bg);
		Destroy (RewardBox);
		Destroy (touched_block);
		Debug.Log ("hit end");
	}

	/// <summary>
	/// Removes any mission-clear overlay still parented to UICamera_70, matched by its clone name.
	/// </summary>
	void OnDestroy(){
		GameObject UICamera = GameObject.Find("UICamera_70");
		if(UICamera != null){
			for (int i = 0; i < UICamera.transform.GetChildCount (); ++i) {
				GameObject panelClear = UICamera.transform.GetChild (i).gameObject;
				if(panelClear.name == ("pm_missionclear(Clone)"))if(panelClear != null)Destroy (panelClear);
			}
		}
	}

	public override bool Prev()
	{
		// Back first closes an open help web view and stops there. Otherwise it runs the return
		// action.
		if(MyWebViewObject != null){
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		m_ReturnAction();
		return true;
	}
	void Update(){

	}
	#region ブラウザ表示
	/// <summary>
	/// Opens a full-mode web view on InfoURL plus base_url with "&amp;page=" and the page appended.
	/// The field is cleared again by the close callback.
	/// </summary>
	void OpenHelpWindow (string base_url, string page, string title)
	{
		MyWebViewObject = Global.CreateWebViewObject();
		var webview = MyWebViewObject.GetComponent<WebViewPopup>();

		var init = new WebViewPopup.InitialState();
		var state = init.Set (title, dataContainer.InfoURL + base_url, () => {
			// 閉じるボタン処理
			MyWebViewObject = null;
		})
			.SetURLParameter(string.Format("&page={0}", page))                // webviewで表示するページのURLにパラメータを付け加える
			.SetReceiver((link) => {                // アプリ内へのリンクからMenuItem.json内に記載のメニュー名を遷移先に指定できる
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// An in-app link closes the view only when ChangeMenu accepted the menu name.
				if(MainMenu.GetInstance().ChangeMenu(link, Manager))
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
		})
			.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)((float)Screen.width * 0.9f), 60, 0))	// サイズ小さめ、左上にずらす
			.SetFullModeAction(
				new WebViewPopup.InitialState.FullModeAction(
					// open
					() => {
						// The main-menu root is hidden while the full-mode view is open and shown
						// again on close.
						Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
					},
					// close
					() => {
						Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
					}
				));
		webview.Opening(state);
	}
	#endregion


	#region　アトラス受け取り
	/// <summary>
	/// アセットバンドル（アトラス）受け取り
	/// </summary>
	/// <param name="path">Path.</param>
	void AssetbundleLoadStart (string path)
	{
		// 読み込みスクリプトを起動
		AssetBundleLoadAuto load_asset = (AssetBundleLoadAuto)Instantiate (Resources.Load<AssetBundleLoadAuto> ("Prefabs/System/AssetBundleLoadAuto"));

		// ロード完了時呼び出しアクション
		System.Action<UnityEngine.Object> complete_action = (UnityEngine.Object asset) => {
			// Stores the loaded atlas in m_Atlas and drops the loader handle.
			GameObject obj = (GameObject)asset;
			UIAtlas m_atlas = obj.GetComponent<UIAtlas>();
			m_Atlas = m_atlas;

			//アセットバンドルを解放
			m_AtlasAssetBundle = null;

		};

		// 失敗時呼び出しアクション
		System.Action error_action = () => {
			WaitIcon.Stop();
			m_AtlasAssetBundle = null;
		};

		// m_Atlas is nulled before the request so a null value means the load has not finished.
		WaitIcon.Go(0.8f);
		m_Atlas = null;

		// ロード開始
		m_AtlasAssetBundle = load_asset.LoadStart(path, complete_action, error_action, false);
	}
	#endregion

}
