/*
 * Runs a story-event quest menu: Initialize turns dataContainer.Storylist into page data, then
 * chains three asynchronous steps (fetch the event's point and reward state from the server, fetch
 * and parse a layout XML, then load the background, atlas and eight animation asset bundles one
 * after another) and sets m_IsInitComplete only when the last finishes, which is what
 * IsInitializeEnd reports. Begin reads m_GameParam, m_XMLParam, m_Atlas and m_AnimObj, so it must
 * run after that chain has finished. Begin fills the labels and buttons, builds one StoryQuestNode
 * per page, rotated so a chosen page comes first, and starts the optional bonus animation. That
 * animation leads to the point result window and then one popup per reward reached. End stops
 * coroutines and destroys the nodes, the animation objects and the menu object itself.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System;

/// <summary>
/// Singleton menu created from a prefab through GetInstance. Most of its state is empty until
/// Initialize's request chain completes.
/// </summary>
public class StoryQuest : MenuBaseSingleton<StoryQuest> {

	/// <summary>
	/// ゲーム進行パラメータ
	/// 通信後にセットする。
	/// </summary>
	private class GameParam {
		/// <summary>
		/// First entry of the server's NextReward list. An empty present name here, together with
		/// at least one reward gained this time, marks the event as completed in the result window.
		/// </summary>
		public StoryEventPointRewardContainer m_NextReward;
		public int m_TotalPoint;
		public int m_NextRewardPoint;
		public string m_Text1;
		public string m_Text2;
		/// <summary>
		/// Points gained by the last play; the result window opens only when this is above zero.
		/// </summary>
		public int m_LastGetPoint;
		public int m_LastGetPointBonus2;
		public int m_LastGetPointBonus3;
		public int m_LastGetPointSpUnit;
		/// <summary>
		/// Rewards reached by the last play; each one is shown in its own popup, in array order.
		/// </summary>
		public StoryEventPointRewardContainer[] m_LastGetRewardList;
		/// <summary>
		/// A value of -1 hides the summon link; m_GachaType is passed on when the link is tapped.
		/// </summary>
		public int m_GachaID;
		public int m_GachaType;
	}
	/// <summary>
	/// XML設定
	/// </summary>
	private class XMLParam {
		public string m_BGUrl;
		public string m_AtlasUrl;
		/// <summary>
		/// Passed unchanged to every page node's SetParam.
		/// </summary>
		public int m_StageNum;
		/// <summary>
		/// Appended to dataContainer.InfoURL when the info web view opens; an empty value leaves
		/// the button without effect.
		/// </summary>
		public string m_WebInfoURL;
		public string m_WebInfoPage;
		public string m_WebRewardURL;
		public string m_WebRewardPage;
	}
	/// <summary>
	/// 表示ページデータ
	/// </summary>
	private class PageData {
		/// <summary>
		/// Index into dataContainer.Storylist; entries duplicated for the two-page case keep their
		/// original index.
		/// </summary>
		public int m_No;
		public int m_Element;
		public QuestDataContainer[] m_Quest;
	}

	/// <summary>
	/// メニュー状態
	/// </summary>
	private enum MenuState {
		Non,
		Run,
		AppReview,
		WebView,
	}

	/// <summary>
	/// メニューの状態
	/// </summary>
	private MenuState m_MenuState = MenuState.Non;
	/// <summary>
	/// ダイアログ設置してキー操作フィルター無視
	/// </summary>
	private bool m_Keeping = false;
	public bool IsPageKeeping {
		get {
			return m_Keeping;
		}
		private set {
			m_Keeping = value;
		}
	}

	/// <summary>
	/// インスタンスを返す
	/// </summary>
	/// <returns></returns>
	public new static StoryQuest GetInstance() {
		string prefab_path = "Prefabs/MyPage/Quest/Story/StoryQuest";
		return MenuBaseSingleton<StoryQuest>.GetInstance(prefab_path);
	}
	/// <summary>
	/// メニューマネージャがBack/Nextを飛ばす先
	/// StoryQuestはMenuManagerBase空なのでQuestMenuにとばす
	/// </summary>
	public MenuManagerBase Manager { get { return QuestMenu.GetInstance(); } }
	/// <summary>
	/// クエスト情報
	/// </summary>
	private GameParam m_GameParam = null;
	/// <summary>
	/// Filled by DecompressXmlVer_0_1 from the XML entry whose id matches the event, or from the id
	/// -1 default; stays null if neither exists.
	/// </summary>
	private XMLParam m_XMLParam = null;
	/// <summary>
	/// One entry per Storylist element, plus copies of the first two when there are exactly two
	/// pages.
	/// </summary>
	private List<PageData> m_PageData = null;
	/// <summary>
	/// 背景UIRoot
	/// </summary>
	private GameObject m_BGObj;
	/// <summary>
	/// Atlas from the atlas bundle; applied to the menu's own sprites and to each page node.
	/// </summary>
	private UIAtlas m_Atlas;
	/// <summary>
	/// Animation instances keyed by their bundle name (for example "Story_tokkou"); each starts
	/// inactive, parented under the menu.
	/// </summary>
	private Dictionary<string, GameObject> m_AnimObj;
	/// <summary>
	/// イベントデータ
	/// </summary>
	private QuestlistEventContainer m_EventData;
	/// <summary>
	/// ラベル
	/// </summary>
	private Dictionary<string, UILabel> m_Labels = null;
	/// <summary>
	/// スプライト
	/// </summary>
	private Dictionary<string, UISprite> m_Sprites = null;
	/// <summary>
	/// ボタン
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks = null;
	/// <summary>
	/// ページノードのピボット
	/// </summary>
	[SerializeField]
	private Transform m_PageNodePivot;
	/// <summary>
	/// アイテムフレームトランスフォーム
	/// </summary>
	[SerializeField]
	private Transform m_ItemFrame;
	/// <summary>
	/// 表示確認用のボタン
	/// </summary>
	[SerializeField]
	private ScrollButton m_ScrollButton;
	/// <summary>
	/// 中央座標を管理するスクリプト
	/// </summary>
	[SerializeField]
	private UICenterOnChild m_CenterOnChild;
	/// <summary>
	/// Parent for the start bonus animation; it is active only while that animation plays.
	/// </summary>
	[SerializeField]
	private Transform m_BonusAnimCamera;
	/// <summary>
	/// Container for the remaining bonus time label; hidden when there is no bonus or the time has
	/// run out.
	/// </summary>
	[SerializeField]
	private Transform m_BonusTime;
	/// <summary>
	/// Nodes in on-screen order from left to right; the onCenter handler maps a centred node back
	/// to a button by its index here.
	/// </summary>
	private List<StoryQuestNode> m_PageNode = null; 

	private bool m_IsInitComplete = false;
	/// <summary>
	/// Animator of the bonus animation chosen by feever_stat; WaitAnimFinish polls it.
	/// </summary>
	private Animator m_PlayAnim;

	/// <summary>
	/// Collects child labels, sprites and click handlers into dictionaries that later code indexes
	/// with fixed keys. A key missing from the prefab throws KeyNotFoundException at that lookup.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject);

		// 起動直後は非表示にしておく
		this.gameObject.SetActive(false);
	}

	public override void Initialize() {
		base.Initialize();

		// イベントデータを先にセットしておく
		m_EventData = dataContainer.Storylist[0].eventdata;

		// 回ごとの固体データ作成
		{
			m_PageData = new List<PageData>();
			for( int i = 0;i < dataContainer.Storylist.Length;i++ ) {
				PageData data = new PageData();
				data.m_No = i;
				data.m_Element = dataContainer.Storylist[i].eventdata.element;
				data.m_Quest = dataContainer.Storylist[i].quest;
				m_PageData.Add(data);
			}

			// The real page count is captured before duplication, so the scroll buttons and the
			// modulo below count original pages. With 2 pages the list holds 4 entries; a centred
			// node at index 3 gives 3 % 2 = 1, the second button.
			int view_button_count = m_PageData.Count;
			if(view_button_count == 2) {
				// ボタンが２つの場合はセンタリングされないことがあるので、固体を２回分増やす
				m_PageData.Add(m_PageData[0]);
				m_PageData.Add(m_PageData[1]);
			}

			m_ScrollButton.Initialize(view_button_count);
			// スクロール値のセット
			m_CenterOnChild.onCenter = (GameObject center_obj) => {
				// 選択したSingleNodeのインデックスを求めてボタン表示に渡す
				int center_index = m_PageNode.FindIndex(x => x.gameObject == center_obj);
				m_ScrollButton.Update(center_index % view_button_count);
			};
		}

		m_IsInitComplete = false;

		// The order is required: the asset bundle step reads URLs from m_XMLParam, which
		// RequestXml sets, and the data step must be done before Begin reads m_GameParam.
		RequestData(() => {
			RequestXml(() => {
				RequestAssetbundle(() => {
					m_IsInitComplete = true;
				});
			});
		});
	}

	public override bool IsInitializeEnd() {
		return m_IsInitComplete;
	}

	public override void Begin() {
		base.Begin();
		// ウェイトアイコン除去
		WaitIcon.Stop();
		// XML読み込み回数をリセットする
		dataContainer.LoadXmlCount = 0;

		// ステータスバー表示
		MenuStatusBar.GetInstance().SetHpExpBar_Return(() => {
			dataContainer.LoadXmlCount = 0;
			MyPageTransControl.Instance.Trans("EventQuestMenu", true);
		});
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
		// アトラスをセットする
		SetAtlas(m_Atlas);
		// 召喚リンクをセットする
		SetSummonLink();
		// ボーナスタイムをセットする
		SetBonusTime();

		// 報酬
		ItemIcon.Param item_param = new ItemIcon.Param(m_GameParam.m_NextReward.present);
		// The next reward's icon is placed under m_ItemFrame.
		ItemIcon item_icon = ItemIcon.GetInstance(m_ItemFrame);
		item_icon.Set(item_param,0.6f,0.7f);

		UILabel value_label = m_Labels["TotalPointValue"];
		value_label.text = m_GameParam.m_Text1;
		// 総ポイント値の右にユニットをセットする
		float unit_posx = value_label.transform.localPosition.x + value_label.width / 2f;
		Vector3 unit_pos = m_Labels["TotalPointUnit"].transform.localPosition;
		unit_pos.x = unit_posx;
		m_Labels["TotalPointUnit"].transform.localPosition = unit_pos;

		// [次の報酬まで]のあと。
		m_Labels["NextPoint"].text = m_GameParam.m_Text2;
		// 次の報酬
		m_Labels["Reward"].text = m_GameParam.m_NextReward.present.name;

		// Webviewを使う
		m_Clicks["InfoButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			string url = m_XMLParam.m_WebInfoURL;
			string page = m_XMLParam.m_WebInfoPage;
			if(string.IsNullOrEmpty(url) == false) {
				OpenWebView(url, page, "イベント詳細");
			}
		};

		// Webviewを使う
		m_Clicks["RewardButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			string url = m_XMLParam.m_WebRewardURL;
			string page = m_XMLParam.m_WebRewardPage;
			if(string.IsNullOrEmpty(url) == false) {
				OpenWebView(url, page, "報酬リスト");
			}
		};

		// Clears nodes left by an earlier Begin before new ones are built.
		DestroyNode();

		// どのページを表示するまで全部簡易表示でとばすかを求める
		int head_view_index = 0;
		EventQuestContainer event_data = dataContainer.getCurrentEventQuest();
		Debug.Log("event data " + event_data);
		if(event_data != null) {
			// クエストリストの先頭クエストがどのページにあるかをさがす
			int last_quest_id = event_data.quest[0].quest[0].id;
			// Finds the page whose first quest matches the current event quest's first quest.
			// FindIndex returns -1 when nothing matches, which Math.Max turns into page 0.
			head_view_index = Array.FindIndex(dataContainer.Storylist, x => x.quest[0].quest[0].id == last_quest_id);
			// この場だと1ページめで-1がもらえるので修正
			head_view_index = Math.Max(head_view_index, 0);
		}

		// 未開封クエストがあるページを探す
		// 未プレイクエストの前のページまで全部簡易表示にする。
		int total_quest = 0;
		// The first page holding any quest with disp_new overrides the index above. total_quest
		// counts quests up to and including that page, or all pages if none has one.
		for(int i = 0;i < m_PageData.Count;i++) {
			QuestDataContainer[] quest = m_PageData[i].m_Quest;
			total_quest += quest.Length;

			if(Array.Exists(quest, x => x.disp_new) == false) {
				continue;
			}

			head_view_index = i;
			break;
		}
		// Example: three pages of 3 quests, none new, and no earlier match: total_quest is 9 and
		// the index stays 0, so the view starts at the third page (index 2).
		if(head_view_index == 0 && total_quest == 9) {
			// 9クエストまで終了している場合は3ページ目から表示する
			head_view_index = 2;
		}

		// 回ごとの表示ノードを生成する
		m_PageNode = new List<StoryQuestNode>();
		for(int i = 0;i < m_PageData.Count;i++) {
			// The data order is rotated so the chosen page comes first. With 3 pages and a head
			// index of 2, nodes 0, 1 and 2 show pages 2, 0 and 1, spaced one unit apart along x.
			int data_index = (i + head_view_index) % m_PageData.Count;
			StoryQuestNode node = StoryQuestNode.GetInstance(m_PageNodePivot);
			node.transform.localPosition = new Vector3(1f * i, 0f, 0f);
			PageData data = m_PageData[data_index];
			node.SetAtlas(m_Atlas);
			GameObject anim_obj = null;
			// A feever_start_stat of 1 or 2 selects the matching up-animation; any other value
			// passes null.
			if(dataContainer.CommonStoryInfo.feever_start_stat == 1) {
				anim_obj = m_AnimObj["Story_bonus_up1"];
			} else if(dataContainer.CommonStoryInfo.feever_start_stat == 2) {
				anim_obj = m_AnimObj["Story_bonus_up2"];
			}
			node.SetBonusSign(dataContainer.CommonStoryInfo.feever_start_stat, anim_obj);
			node.SetParam(data.m_No, data.m_Element, data.m_Quest, StoryQuest.GetInstance(), m_XMLParam.m_StageNum);
			m_PageNode.Add(node);
		}
		// Recentres after the nodes are rebuilt, which fires onCenter and updates the scroll
		// buttons.
		m_CenterOnChild.Recenter();

		// 特別ボーナスの演出がおわったら結果表示する
		SetStartBonusAnim();

		// 動作開始
		m_MenuState = MenuState.Run;
	}

	// 演出終了待ち
	private IEnumerator WaitAnimFinish() {
		// Records the layer 0 state at start, then waits frame by frame until the Animator leaves
		// it. After that it hides the effect camera and opens the result window.
		AnimatorStateInfo state = m_PlayAnim.GetCurrentAnimatorStateInfo(0);
		while(m_PlayAnim.GetCurrentAnimatorStateInfo(0).nameHash == state.nameHash) {
			yield return null;
		}
		// 演出用カメラを閉じる
		m_BonusAnimCamera.gameObject.SetActive(false);
		OpenResultWindow();
	}
	// スタート時ボーナスアニメをセットする
	private void SetStartBonusAnim() {
		// The effect camera is shown only when is_new_feever is 1; in every other case the result
		// window opens directly.
		m_BonusAnimCamera.gameObject.SetActive(dataContainer.CommonStoryInfo.is_new_feever == 1);
		if(dataContainer.CommonStoryInfo.is_new_feever == 1) {
			if(dataContainer.CommonStoryInfo.feever_stat == 1) {
				m_PlayAnim = m_AnimObj["Story_bonusAnim1"].GetComponent<Animator>();
			} else if(dataContainer.CommonStoryInfo.feever_stat == 2) {
				m_PlayAnim = m_AnimObj["Story_bonusAnim2"].GetComponent<Animator>();
			}
			if(m_PlayAnim != null) {
				// Inactive children are included, so every audio source in the animation plays at
				// the current sound-effect volume.
				AudioSource[] audiolist = m_PlayAnim.GetComponentsInChildren<AudioSource>(true);
				foreach(var audio in audiolist) {
					audio.volume = CommonAudio.GetSeVolume();
				}
				m_PlayAnim.transform.SetParent(m_BonusAnimCamera, false);
				m_PlayAnim.gameObject.SetActive(true);
				m_PlayAnim.Play(0);
				m_Clicks["BonusAnim"].m_Action = null;
				this.StartCoroutine(this.WaitAnimFinish());
			}
		} else {
			OpenResultWindow();
		}
	}
	// ポイント演出
	private void OpenResultWindow() {
		// 今回のポイント反映演出
		if(m_GameParam.m_LastGetPoint > 0) {
			StoryQuestResultWindow.Param param = new StoryQuestResultWindow.Param();
			param.m_Bonus2 = m_GameParam.m_LastGetPointBonus2;
			param.m_Bonus3 = m_GameParam.m_LastGetPointBonus3;
			param.m_BonusKiller = m_GameParam.m_LastGetPointSpUnit;
			// The event counts as completed now when there is no next reward name and this play
			// reached at least one reward.
			param.m_CompleteNow = (m_GameParam.m_NextReward.present.name == string.Empty) && (m_GameParam.m_LastGetRewardList.Length > 0);
			param.m_LastGetPoint = m_GameParam.m_LastGetPoint;
			param.m_TotalGetPoint = m_GameParam.m_TotalPoint;
			param.m_NextPoint = m_GameParam.m_NextReward.point;
			param.m_NextReward = m_GameParam.m_NextReward.present.name;
			// OpenPresentWindows is passed as the callback, so reward popups follow the result
			// window.
			StoryQuestResultWindow.Open(param, m_Atlas, OpenPresentWindows);
		}
	}

	/// <summary>
	/// 達成報酬を開封する
	/// </summary>
	private void OpenPresentWindows() {
		// 開封リストをバックアップしておく
		List<StoryEventPointRewardContainer> resourceList = new List<StoryEventPointRewardContainer>(m_GameParam.m_LastGetRewardList);

		this.OpenPresentWindow(resourceList);
	}

	/// <summary>
	/// 達成報酬を開封する
	/// </summary>
	/// <param name="list"></param>
	private void OpenPresentWindow(List<StoryEventPointRewardContainer> list) {
		// Each popup's close action removes the head entry and reopens with the rest, showing
		// rewards one at a time in order; an empty list ends the chain.
		if(list.Count == 0) {
			return;
		}

		Action action = null;
		action = () => {
			list.RemoveAt(0);
			OpenPresentWindow(list);
		};

		ItemIcon.Param item_param = new ItemIcon.Param(list[0].present);

		string info = string.Format("[FF0000]{0}[-][320703]ポイント達成報酬が\nプレゼントボックスに贈られました。[-]", list[0].point);
		string rewards = "[320703]" + list[0].present.name + "[-]";
		// Amount and unit are appended only when the reward has a unit name.
		if(!string.IsNullOrEmpty(list[0].present.unit_name)) {
			rewards += "[320703]×" + list[0].present.amount + list[0].present.unit_name + "[-]";
		}

		QuestPresentWindow.Open(info, rewards, item_param, action);
	}

	// 外部リンクを表示する
	// base_url:InfoURLからの相対パス(サーバーで設定しているリンクを使用)
	// page:遷移先
	private GameObject MyWebViewObject = null;
	/// <summary>
	/// Opens a popup at InfoURL plus base_url, with page sent as a "&amp;page=" parameter. Its
	/// close callback clears MyWebViewObject, which Prev checks to decide whether Back closes the
	/// view or leaves the menu. A link tapped inside asks MainMenu to change menu through QuestMenu
	/// and closes the popup only if that succeeds; full mode hides the completion object and normal
	/// mode shows it again.
	/// </summary>
	private void OpenWebView(string base_url, string page, string title) {
		MyWebViewObject = Global.CreateWebViewObject();
		WebViewPopup webviewer = MyWebViewObject.GetComponent<WebViewPopup>();
		WebViewPopup.InitialState initialState = new WebViewPopup.InitialState();
		webviewer.Opening(initialState.Set(title, dataContainer.InfoURL + base_url, () => {
			MyWebViewObject = null;
		}
		).SetURLParameter(string.Format("&page={0}", page))
		.SetReceiver((link) => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(MainMenu.GetInstance().ChangeMenu(link, this.Manager)) {
				MyWebViewObject.GetComponent<WebViewPopup>().Close();
			}
		}).SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0)
		).SetFullModeAction(
			new WebViewPopup.InitialState.FullModeAction(
				()=>{ // to FullMode 
					Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false); // hide completion
				},
				()=>{ // to NormalMode
					Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true); // Active completion
				}
			)
		)
		);
	}

	// 指定したアトラスをすべてのスプライトにセットする
	private void SetAtlas(UIAtlas atlas) {
		// Only names present in m_Sprites receive the atlas; absent ones are skipped without
		// error.
		string[] sp_flist = new string[]{
			"StateFrame",
			"TotalPointTitle",
			"InfoButton",
			"RewardButton",
			"Title",
		};

		foreach(string name in sp_flist) {
			UISprite sprite;
			if(m_Sprites.TryGetValue(name, out sprite) ) {
				sprite.atlas = atlas;
			}
		}
	}

	public override void End() {
		base.End();
		// Coroutines are stopped before the objects they update are destroyed.
		StopAllCoroutines();
		DestoryAnim();
		DestroyNode();
		Destroy(this.gameObject);
	}
	/// <summary>
	/// 配信取得
	/// </summary>
	private void RequestData(System.Action complete) {
		// 全部同じイベントを使う
		int event_id = m_EventData.questlist_event_id;
		Action story_event_top = null;
		// The delegate refers to itself, so the error popup and the error handler can rerun
		// exactly the same request.
		story_event_top = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetStoryEventTop(
					event_id,
					(GetStoryEventTopRes) => {
						if(GetStoryEventTopRes.Rescode == 0) {
							m_GameParam = new GameParam();

							// An empty NextReward list would throw here.
							m_GameParam.m_NextReward = GetStoryEventTopRes.NextReward[0];
							m_GameParam.m_TotalPoint = GetStoryEventTopRes.CurrentPoint;
							m_GameParam.m_NextRewardPoint = GetStoryEventTopRes.NextReward[0].point;
							m_GameParam.m_Text1 = GetStoryEventTopRes.Text1;
							m_GameParam.m_Text2 = GetStoryEventTopRes.Text2;
							m_GameParam.m_LastGetPoint = GetStoryEventTopRes.GetPoint;
							m_GameParam.m_LastGetPointBonus2 = GetStoryEventTopRes.GetPointBoostDouble;
							m_GameParam.m_LastGetPointBonus3 = GetStoryEventTopRes.GetPointBoostTriple;
							m_GameParam.m_LastGetPointSpUnit = GetStoryEventTopRes.GetPointSpUnit;
							m_GameParam.m_LastGetRewardList = GetStoryEventTopRes.GetRewardList.ToArray();
							dataContainer.CommonStoryInfo = GetStoryEventTopRes.StoryEventInfo[0];
							// The fetch time is kept so DrawBonusTime can subtract the time
							// elapsed since feever_limit was received.
							dataContainer.LastGetCommonStoryInfo = Time.realtimeSinceStartup;

							m_GameParam.m_GachaID = GetStoryEventTopRes.GachaId;
							m_GameParam.m_GachaType = GetStoryEventTopRes.GachaType;

							// コールバックは利用する側で存在チェックすること。
							if(complete != null) {
								complete();
							}
						} else {
							PopupError.Open(null, story_event_top);
						}
					},
					PopupError.GetHandler(story_event_top),
					() => {
					},
					WaitIcon.Progress
				)
			);
		};
		story_event_top();
	}
	/// <summary>
	/// XML取得
	/// </summary>
	private void RequestXml(System.Action complete) {
		System.Action get_xml = null;
		get_xml = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetLayoutXml(
					"StoryQuest.xml",
					(GetLayoutXmlRes) => {
						dataContainer.Cm.finish();
						// On a nonzero code, an error popup opens that reruns this same request.
						if (GetLayoutXmlRes.Rescode == 0) {
							DecompressSwitching(GetLayoutXmlRes.XmlData);
							// コールバックは利用する側で存在チェックすること。
							if(complete != null) {
								complete();
							}
						} else {
							PopupError.Open(null, get_xml);
						}
					},
					PopupError.GetHandler(get_xml),
					() => {
					},
					WaitIcon.Progress
				)
			);
		};
		get_xml();
	}

	// Xml解凍
	private void DecompressSwitching(string xml_text) {
		// Only a Version of "0.1" is parsed; any other value leaves m_XMLParam as it was.
		XmlDocument doc = new XmlDocument();
		// A null resolver keeps XmlDocument from fetching external DTDs or entities.
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		XmlElement root = doc.DocumentElement;
		string version = root["Version"].InnerText;
		switch(version) {
		case "0.1":
			DecompressXmlVer_0_1(xml_text);
			break;
		}
	}
	private void DecompressXmlVer_0_1(string xml_text) {
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		XmlElement root = doc.DocumentElement;

		// Entries without children or without an id are skipped; a non-numeric id makes int.Parse
		// throw. If several entries share a matching id, the last one wins; the id -1 default is
		// used only when no entry matches the event.
		XmlNodeList quest_data_list = root.GetElementsByTagName("QuestData");
		m_XMLParam = null;
		XMLParam default_param = null;
		foreach(XmlNode quest_data in quest_data_list) {
			if(!quest_data.HasChildNodes){continue;}
			XmlNode id_node = quest_data.Attributes["id"];
			if(id_node == null) {continue;}
			int id = int.Parse(id_node.Value);
			if(id == -1) {
				// デフォルト
				default_param = new XMLParam();
				GetXMLData(default_param, quest_data);
			} else if(id == m_EventData.questlist_event_id) {
				// クエストリストイベント
				m_XMLParam = new XMLParam();
				GetXMLData(m_XMLParam, quest_data);
			}
		}

		// 該当データが取れなかったらデフォルトを使う
		if(m_XMLParam == null) {
			m_XMLParam = default_param;
		}
	}

	/// <summary>
	/// Child elements with other names are ignored, and elements that are absent leave their field
	/// at null or 0. StageNum must be an integer or int.Parse throws.
	/// </summary>
	private void GetXMLData(XMLParam param, XmlNode quest_data) {
		foreach(XmlNode node in quest_data.ChildNodes) {
			switch(node.LocalName) {
			case "BGUrl":
				param.m_BGUrl = node.InnerText;
				break;
			case "AtlasUrl":
				param.m_AtlasUrl = node.InnerText;
				break;
			case "StageNum":
				param.m_StageNum = int.Parse(node.InnerText);
				break;
			case "WebviewInfo":
				param.m_WebInfoURL = node.InnerText;
				XmlNode info_page = node.Attributes["page"];
				if(info_page != null) {
					param.m_WebInfoPage = info_page.Value;
				} else {
					param.m_WebInfoPage = string.Empty;
				}
				break;
			case "WebviewReward":
				param.m_WebRewardURL = node.InnerText;
				XmlNode reward_page = node.Attributes["page"];
				if(reward_page != null) {
					param.m_WebRewardPage = reward_page.Value;
				} else {
					param.m_WebRewardPage = string.Empty;
				}
				break;
			}
		}
	}

	/// <summary>
	/// アッセトバンドルをリクエストする
	/// </summary>
	/// <param name="complete"></param>
	private void RequestAssetbundle(System.Action complete) {
		LoadBG(() => {
			LoadAtlas(() => {
				LoadBonusAnim(() => {
					// コールバックは利用する側で存在チェックすること。
					if(complete != null) {
						complete();
					}
				});
			});
		});
	}
	/// <summary>
	/// 背景ロード
	/// </summary>
	/// <param name="complete"></param>
	private void LoadBG(System.Action complete) {
		System.Action<GameObject> action = (obj) => {
			// The background is instantiated under the menu's own transform.
			m_BGObj = Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
			m_BGObj.transform.SetParent(transform, false);

			// コールバックは利用する側で存在チェックすること。
			if(complete != null) {
				complete();
			}
		};
		this.LoadAssetBundle(m_XMLParam.m_BGUrl, action);
	}

	/// <summary>
	/// アトラスロード
	/// </summary>
	/// <param name="complete"></param>
	private void LoadAtlas(System.Action complete) {
		System.Action<GameObject> action = (obj) => {
			// Takes the UIAtlas from the bundle's root object; it is null if the root has none.
			m_Atlas = obj.GetComponent<UIAtlas>();
			// コールバックは利用する側で存在チェックすること。
			if(complete != null) {
				complete();
			}
		};
		this.LoadAssetBundle(m_XMLParam.m_AtlasUrl, action);
	}

	/// <summary>
	/// ボーナスアニメロード
	/// </summary>
	/// <param name="complete"></param>
	private void LoadBonusAnim(System.Action complete) {
		// Each name is both the bundle path under "Event/StoryQuest/" and the m_AnimObj key, so
		// the names must stay distinct or Dictionary.Add throws.
		List<string> anim_list = new List<string>();
		// 演出でだすアニメーション名
		anim_list.Add("Story_bonusAnim1");
		anim_list.Add("Story_bonusAnim2");

		anim_list.Add("Story_bonus_time1");
		anim_list.Add("Story_bonus_time2");

		anim_list.Add("Story_bonus_up1");
		anim_list.Add("Story_bonus_up2");
		anim_list.Add("Story_btn_gacya");
		anim_list.Add("Story_tokkou");
		m_AnimObj = new Dictionary<string, GameObject>();

		Action load = null;
		// Loads strictly one bundle at a time: each callback stores the instance under the current
		// head name, removes that name and calls load again. Once the list is empty it calls
		// complete.
		load = () => {
			System.Action<GameObject> action = (obj) => {
				GameObject anim = Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
				anim.transform.SetParent(GetInstance().transform, false);
				anim.SetActive(false);
				m_AnimObj.Add(anim_list[0], anim);
				anim_list.RemoveAt(0);
				load();
			};

			if(anim_list.Count > 0) {
				this.LoadAssetBundle("Event/StoryQuest/" + anim_list[0], action);
			} else {
				// コールバックは利用する側で存在チェックすること。
				if(complete != null) {
					complete();
				}
			}
		};

		load();
	}
	// アセットバンドルの読み込みをリクエストする
	// 再試行無限ループで試行してくれる
	private void LoadAssetBundle(string path, Action<GameObject> next_) {
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, (asset) => {
			if(next_ != null) {
				// The loaded asset is cast directly, so a bundle whose asset isn't a GameObject
				// throws InvalidCastException.
				GameObject obj = (GameObject)asset;
				next_(obj);
			}
		});
	}

	/// <summary>
	/// ノードを削除する
	/// </summary>
	private void DestroyNode() {
		// Nothing to destroy before the first Begin.
		if(m_PageNode == null) {
			return;
		}

		foreach(var node in m_PageNode) {
			Destroy(node.gameObject);
		}
		m_PageNode.Clear();
	}
	/// <summary>
	/// アニメを削除する
	/// </summary>
	private void DestoryAnim() {
		if(m_AnimObj == null) {
			return;
		}

		foreach(var item in m_AnimObj.Values) {
			Destroy(item);
		}
		m_AnimObj.Clear();
	}
	// 召喚リンク表示
	private void SetSummonLink() {
		// An id of -1 hides the link. Otherwise a sp_card_point_rate of 0 or more, say 2, shows
		// only the "Story_tokkou" child named "Story_bonus_tokkou2". If no child has that name, if
		// the rate is negative or if CommonStoryInfo is null, "Story_btn_gacya" is used instead.
		// The two cases place the link at slightly different positions, and the chosen animation
		// becomes the button's scale tween target.
		if(m_GameParam.m_GachaID == -1) {
			// 召喚リンクが見えなくしてクリックも無効にする
			m_Clicks["LotoLink"].gameObject.SetActive(false);
		} else {
			// アニメ取得、アニメの親をリンクにする
			Transform anim_tras;
			bool is_register_teiban = true;
			m_Clicks["LotoLink"].gameObject.SetActive(true);
			if(dataContainer.CommonStoryInfo != null) {
				int tokkou_index = (int)dataContainer.CommonStoryInfo.sp_card_point_rate;
				if(tokkou_index > -1) {
					bool is_active = false;
					anim_tras = m_AnimObj["Story_tokkou"].transform;
					string target_name = "Story_bonus_tokkou" + tokkou_index;
					for(int i = 0; i < anim_tras.childCount; i++) {
						GameObject obj = anim_tras.GetChild(i).gameObject;
						if(obj.name == target_name) {
							obj.SetActive(true);
							is_active = true;
						} else {
							obj.SetActive(false);
						}
					}
					// アニメがない場合は、通常のアニメを使う
					if(!is_active) {
						anim_tras = m_AnimObj["Story_btn_gacya"].transform;
						is_register_teiban = false;
					}
				} else {
					anim_tras = m_AnimObj["Story_btn_gacya"].transform;
					is_register_teiban = false;
				}
			} else {
				anim_tras = m_AnimObj["Story_btn_gacya"].transform;
				is_register_teiban = false;
			}

			// アニメによって位置をずらす
			if(is_register_teiban) {
				m_Clicks["LotoLink"].transform.localPosition = new Vector3(-420f, -22f, 0f);
			} else {
				m_Clicks["LotoLink"].transform.localPosition = new Vector3(-422f, -24f, 0f);
			}
			// アニメを指定のトランスフォームに移す
			anim_tras.SetParent(m_Clicks["LotoLink"].transform, false);
			anim_tras.gameObject.SetActive(true);

			// ボタンにあるアニメ側のトランスフォームを登録
			UIButtonScale btn_scale_anim = m_Clicks["LotoLink"].GetComponent<UIButtonScale>();
			if(btn_scale_anim != null) {
				btn_scale_anim.tweenTarget = anim_tras;
			}
			m_Clicks["LotoLink"].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// 召喚へ
				MyPageTransControl.Instance.Trans("LotoMenuID", new MyPageTransControl.LOTO_INFO(m_GameParam.m_GachaType, -1));
			};
		}
	}
	// ボーナスタイム表示
	private void SetBonusTime() {
		// A feever_stat of 1 or 2 shows the matching time animation and starts the countdown, but
		// only if that animation was loaded.
		if(dataContainer.CommonStoryInfo.feever_stat == 1) {
			GameObject bonus_time;
			if(m_AnimObj.TryGetValue("Story_bonus_time1", out bonus_time)) {
				bonus_time.transform.SetParent(m_BonusTime, false);
				bonus_time.SetActive(true);
				m_BonusTime.gameObject.SetActive(true);
				StartCoroutine(DrawBonusTime());
			}
		} else if(dataContainer.CommonStoryInfo.feever_stat == 2) {
			GameObject bonus_time;
			if(m_AnimObj.TryGetValue("Story_bonus_time2", out bonus_time)) {
				bonus_time.transform.SetParent(m_BonusTime, false);
				bonus_time.SetActive(true);
				m_BonusTime.gameObject.SetActive(true);
				StartCoroutine(DrawBonusTime());
			}
		} else {
			m_BonusTime.gameObject.SetActive(false);
		}
	}
	// ボーナス時間制限表示、時間経過でおわる
	private IEnumerator DrawBonusTime() {
		// Each frame the remaining time is feever_limit minus the whole seconds since the data was
		// fetched. With a limit of 3600, fetched at 100.4 s and checked at 160.9 s: 160 - 100 =
		// 60, giving 3540, shown as 59 minutes 0 seconds. The loop exits once the value drops
		// below zero, then hides the container.
		long now_limit = dataContainer.CommonStoryInfo.feever_limit;
		UILabel value_label = m_BonusTime.GetComponentInChildren<UILabel>();
		if(value_label == null) {
			yield break;
		}
		while(now_limit >= 0) {
			long now = (long)Time.realtimeSinceStartup;
			long delta = now - (long)dataContainer.LastGetCommonStoryInfo;
			now_limit = dataContainer.CommonStoryInfo.feever_limit - delta;
			value_label.text = "あと" + GetLimitStr(now_limit);
			yield return null;
		}
		m_BonusTime.gameObject.SetActive(false);
	}
	// 残り時間を文字列にする
	private string GetLimitStr(long second) {
		// Shows the two largest units starting from days, or seconds alone under a minute. For
		// example, 90061 seconds gives 1 day and 1 hour.
		TimeSpan limit = new TimeSpan(0, 0, (int)second);
		string text = string.Empty;
		// おおきいほうから表示する
		if(limit.Days > 0) {
			text += limit.Days.ToString() + "日";
			text += limit.Hours.ToString() + "時間";
		} else if(limit.Hours > 0) {
			text += limit.Hours.ToString() + "時間";
			text += limit.Minutes.ToString() + "分";
		} else if(limit.Minutes > 0) {
			text += limit.Minutes.ToString() + "分";
			text += limit.Seconds.ToString() + "秒";
		} else {
			text += limit.Seconds.ToString() + "秒";
		}
		return text;
	}

	public override bool Prev() {
		// Closes an open web view instead of navigating back; in both cases it returns true.
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		// WebView表示中ならWebViewを閉じる
		if(MyWebViewObject == null) {
			MyPageTransControl.Instance.Back();
		} else {
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
		}
		return true;
	}

}
