/*
 * Drives a menu screen for a musou event. Initialize fetches the event's top data from the server,
 * then a layout XML, then each asset bundle the XML lists, one at a time, and only after the last
 * one does IsInitializeEnd return true. Begin builds the screen from that shared state: it applies
 * the loaded atlas and background, lays out rank, kill count, period and next-reward icon, creates
 * a node per boss, and shows pending reward popups one after another. Tapping a node spends the
 * player into the quest flow when BP is left, or offers RestWindow, which asks the server to
 * restore BP either free or for one jewel. End destroys the nodes, the face icon and the menu
 * object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Ionic.Zlib;
using System.Xml;
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using Ionic.Zip;

public class QuestMenuMusouMission : MenuBaseSingleton<QuestMenuMusouMission>
{
	/// <summary>
	/// Snapshot of a successful GetMusouTop response, built only in LoadMusoData; Begin, ViewItem,
	/// CreateNode and the present popups all read from it.
	/// </summary>
	private class MusouTopParam
	{
		public int KillCount { get; set; }
		public List<MusouQuestContainer> BossList { get; set; }
		public List<PresentContainer> GetReward { get; set; }
		public PresentContainer NextReward { get; set; }
		public int TotalRank { get; set; }
		public int DailyRank { get; set; }
		public int NumFreeRest { get; set; }
	}

	/// <summary>
	/// LoadMusoData replaces this with a fresh instance on every successful load; OpenResultWindow
	/// is the reader.
	/// </summary>
	private class GameParam
	{
		public StoryEventPointRewardContainer m_NextReward;
		public int m_TotalPoint;
		public int m_NextRewardPoint;
		public string m_Text1;
		public string m_Text2;
		public int m_LastGetPoint;
		public int m_LastGetPointBonus2;
		public int m_LastGetPointBonus3;
		public int m_LastGetPointSpUnit;
		public StoryEventPointRewardContainer[] m_LastGetRewardList;
		public int m_GachaID;
		public int m_GachaType;
	}

	/// <summary>
	/// One entry per AssetBundle element of the XML, keyed by obj_name. m_Obj stays null until the
	/// bundle loads, and for component types it holds the found component rather than the
	/// GameObject.
	/// </summary>
	private class LocalAsset
	{
		public UnityEngine.Object m_Obj;
		public string m_FileName;
		public string m_ObjType;
	}

	/// <summary>
	/// Target of a web view button; Awake's handlers look entries up under the keys "info",
	/// "reward" and "ranking".
	/// </summary>
	private class LocalWebView
	{
		public string m_Url;
		public string m_Page;
	}

	/// <summary>
	/// These two only feed the point count shown in the confirm text: with bp 2, a free rest shows
	/// 5-2=3 points and a jewel rest shows 6-2=4. The BP actually restored comes from the server
	/// response.
	/// </summary>
	const int FreeBP = 5;
	const int BPMax = 6;
	private MusouTopParam m_MusouTopParam;
	private GameParam m_GameParam;
	private Dictionary<string,LocalAsset> m_LocalAssets;
	/// <summary>
	/// Work queue drained from the front by the loaders. It holds the same LocalAsset instances as
	/// m_LocalAssets, so setting m_Obj here is what Begin later sees through the dictionary.
	/// </summary>
	private List<LocalAsset> m_LoadLocalAsset;
	private Dictionary<string,LocalWebView> m_LocalWebViews;
	private List<MusouNode> m_MusouNode;

	[SerializeField()] UIScrollView m_NodePivot;
	[SerializeField()] Transform m_BGPivot;
	[SerializeField()] BoxCollider m_Box;
	[SerializeField()] Transform m_ItemFrame;

	MusouBPButton m_BPButton;
	FaceIcon m_FaceIcon;
	string m_JumpTo;

	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, AtlasNumber> m_Numbers;
	private UIAtlas m_Atlas;
	private GameObject MyWebViewObject;

	public static QuestMenuMusouMission GetInstance(){
		return MenuBaseSingleton<QuestMenuMusouMission>.GetInstance("Prefabs/MyPage/Quest/SelectMusouMissionMenu");
	}

	public override MenuManagerBase Manager {
		get {
			return QuestMenu.GetInstance();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Components are gathered once, keyed by name; later indexer lookups such as
		// m_Sprites["RankUnit"] throw KeyNotFoundException if the prefab has no child of that
		// name.
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
		m_Numbers = MyPageUtility.ListupComponent<AtlasNumber>(gameObject, false);
		// The BP button is parented beside the background pivot, and tapping it opens RestWindow.
		m_BPButton = MusouBPButton.GetInstance(m_BGPivot.parent);
		m_BPButton.SetClick(RestWindow);
		m_BPButton.transform.localPosition = new Vector3(-365f, 12f, 0f);

		// Each of these handlers relies on m_LocalWebViews having been filled by the XML step, and
		// does nothing when the XML gave no entry for its key.
		Action action_info = delegate () {
			LocalWebView web_view = null;
			if (m_LocalWebViews.TryGetValue("info", out web_view)) {
				OpenWebView(web_view.m_Url, web_view.m_Page, "イベント詳細");
			}
		};
		MyPageUtility.SetDictionaryClick(m_Clicks, "InfoButton", action_info);

		Action action_reward = delegate () {
			LocalWebView web_view = null;
			if (m_LocalWebViews.TryGetValue("reward", out web_view)) {
				OpenWebView(web_view.m_Url, web_view.m_Page, "報酬リスト");
			}
		};
		MyPageUtility.SetDictionaryClick(m_Clicks, "RewardListButton", action_reward);

		Action action_ranking = delegate () {
			LocalWebView web_view = null;
			if (m_LocalWebViews.TryGetValue("ranking", out web_view)) {
				OpenWebView(web_view.m_Url, web_view.m_Page, "ランキング確認");
			}
		};
		MyPageUtility.SetDictionaryClick(m_Clicks, "RankingButton", action_ranking);
		// The menu stays hidden until Begin activates it.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Picks one of four prompts from the button's cached state, in this order: full BP only
	/// informs; free rests left offers a free restore; no jewels offers the shop; otherwise it
	/// offers a restore for one jewel. Because the free check comes first, a free restore never
	/// needs jewels.
	/// </summary>
	void RestWindow()
	{
		Action<string> check_mes = (mes) => {
			PopupMessage.Builder mes_builder = new PopupMessage.Builder();
			mes_builder
				.setTitle("確認")
				.setText(mes)
				.addButton(PopupButton.typeOk, null)
				.open();
		};
		// Captured before the request so the success text can show old⇒new BP.
		int prev_bp = m_BPButton.Param.bp;
		Action<PopupMessage> rest = null;
		// Declared before assignment so the communication-error handler can call rest again; the
		// same confirm popup is passed along so whichever attempt succeeds is the one that closes
		// it.
		rest = (popup) => {
			WaitIcon.Go(AppCoroutine.WAIT_ICON_APPEAR_TIME);
			dataContainer.Cm.setTask(
				dataContainer.Con.RestBp((ResRestBp) => {
					popup.close();

					WaitIcon.Stop();

					// On success the server values overwrite the cached MusouInfo, both recovery
					// timers are zeroed and BPLastGetTime becomes now. The button is refreshed
					// only when the player dismisses the success popup. Codes 802 and 804 each get
					// their own cancellation text, and any other nonzero code gets the generic
					// one.
					if (ResRestBp.Rescode == 0) {
						dataContainer.MusouInfo.num_free_rest = ResRestBp.NumFreeRest;
						dataContainer.MusouInfo.free_rest_reset_time = ResRestBp.FreeRestResetTime; 
						dataContainer.MusouInfo.bp = ResRestBp.Bp;
						dataContainer.MusouInfo.max_bp = ResRestBp.MaxBp;
						dataContainer.MusouInfo.bp_recovery_time = 0;
						dataContainer.MusouInfo.max_bp_recovery_time = 0;
						dataContainer.BPLastGetTime = Time.realtimeSinceStartup;
						dataContainer.SetUserBase(ResRestBp.UserBase[0]);
						PopupMessage.Builder mes_builder = new PopupMessage.Builder();
						mes_builder
							.setTitle("確認")
							.setText("回復("+ prev_bp.ToString() +"⇒"+ dataContainer.MusouInfo.bp.ToString() +")しました。")
							.addButton(PopupButton.typeOk, (x)=>{
							x.close();
							m_BPButton.Set(dataContainer.MusouInfo, null, dataContainer.BPLastGetTime);
							m_BPButton.UpdateView(false);
							})
							.open();

					} else if (ResRestBp.Rescode == 802) {
						check_mes("BPが回復しているため、\nキャンセルされました。");
					} else if (ResRestBp.Rescode == 804) {
						check_mes("イベントが終了しているため、\nキャンセルされました。");
					} else {
						check_mes("エラーが発生したため、\nキャンセルされました。");
					}
				},
					PopupError.GetHandler(() => {
					// A transport failure retries the whole request with the same popup.
					rest(popup);
				}),
					() => {
					// nothing to do 何もしない
				},
					WaitIcon.Progress
				)
			);
		};

		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

		if (m_BPButton.Param.bp == m_BPButton.Param.max_bp) {
			check_mes("BPが全快のため回復できません。");
			return;
		}

		if (m_BPButton.Param.num_free_rest > 0) {
			// Free path: the Yes button runs rest, the same request the jewel path uses; the
			// server decides what is spent.
			int restBP = FreeBP - m_BPButton.Param.bp;
			PopupMessage.Builder mesBuilder1 = new PopupMessage.Builder();
			mesBuilder1
				.setTitle("確認")
				.setText("無料で回復できます。\nBPを回復("+ restBP.ToString() +"ポイント)しますか？")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, rest)
				.open();
		}
		else if (dataContainer.UserBase.juel <= 0) {
			// With no free rests and zero or fewer jewels, Yes moves to ShopMenu instead of
			// sending a request.
			Action<PopupMessage> ok = (x) => {
				x.close();
				MyPageTransControl.Instance.Trans("ShopMenu", null);
			};
			PopupMessage.Builder mesBuilder1 = new PopupMessage.Builder();
			mesBuilder1
				.setTitle("確認")
				.setText("回復に必要なジュエルが不足しています。\nジュエルを購入しますか？")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, ok)
				.open();
		} else {
			int restBP = BPMax - m_BPButton.Param.bp;
			PopupMessage.Builder mesBuilder1 = new PopupMessage.Builder();
			mesBuilder1
				.setTitle("確認")
				.setText("ジュエル1個を消費して\nBPを回復("+ restBP.ToString() +"ポイント)しますか？")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, rest)
				.open();
		}
	}

	void OpenWebView(string base_url, string page, string title)
	{
		// The full URL is InfoURL, then base_url, then an "&page=" query. The close callback
		// clears MyWebViewObject so Prev can tell whether a web view is open. Links tapped inside
		// go through ChangeMenu, and the view closes only when that returns true. In full mode
		// hasRoot is hidden while open and shown again on exit. The close button is 90% of the
		// screen width, so 972 px on a 1080 px screen.
		MyWebViewObject = Global.CreateWebViewObject();
		MyWebViewObject.GetComponent<WebViewPopup>().Opening(
			new WebViewPopup.InitialState().
				Set(title, dataContainer.InfoURL + base_url, delegate () {
					MyWebViewObject = null;
				}).
				SetURLParameter(string.Format("&page={0}", page)).
				SetReceiver((link) => {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					if(MainMenu.GetInstance().ChangeMenu(link, Manager)) {
						MyWebViewObject.GetComponent<WebViewPopup>().Close();
					}
				}).
				SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0)).
				SetFullModeAction(
					new WebViewPopup.InitialState.FullModeAction(
						() => {
							Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
						},
						() => {
							Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
						}
					)
				)
		);
	}

	/// <summary>
	/// Polled by the menu manager through IsInitializeEnd, and set only at the end of the load
	/// chain.
	/// </summary>
	bool m_InitializeEnd;
	/// <summary>
	/// The order is required. The XML filter needs MusouInfo.musou_id from LoadMusoData, and the
	/// asset queue needs m_LocalAssets from the XML. The queue is a separate list so the loaders
	/// can RemoveAt without touching the dictionary.
	/// </summary>
	public override void Initialize()
	{
		m_InitializeEnd = false;
		LoadMusoData(() => {
			LoadXml(() => {
				m_LoadLocalAsset = new List<LocalAsset>();
				foreach(LocalAsset asset in m_LocalAssets.Values) {
					m_LoadLocalAsset.Add(asset);
				}
				LoadAssetBundles(() => {
					m_InitializeEnd = true;
				});
			});
		});
		gameObject.SetActive(false);
	}

	// XML読込から入る事ができる
	void LoadXml(System.Action complete = null)
	{
		Action get_xml = null;
		// Self-referencing so that both a nonzero rescode (through the error popup) and a
		// transport error rerun the same request; complete runs only after the XML has been
		// parsed.
		get_xml = () => {
			WaitIcon.Go(AppCoroutine.WAIT_ICON_APPEAR_TIME);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetLayoutXml(
					"MusouQuest.xml",
					(GetLayoutXmlRes) => {
						dataContainer.Cm.finish();
						if (GetLayoutXmlRes.Rescode == 0) {
							DecompressSwitching(GetLayoutXmlRes.XmlData);
							if (complete != null)
								complete();
						} else {
							WaitIcon.Stop();
							PopupError.Open(null, get_xml);
						}
					},
					PopupError.GetHandler(get_xml),
					() => {
						// nothing to do 何もしない
					},
					WaitIcon.Progress
				)
			);
		};
		get_xml();
	}

	// XMLのバージョンによって変数の取得方法を変える
	void DecompressSwitching(string xml_text)
	{
		// Parses once just to read Version; a missing Version element throws
		// NullReferenceException. Only "0.1" matches a case, and any other value leaves
		// m_LocalAssets, m_LocalWebViews and m_JumpTo as they were.
		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver keeps XmlDocument from resolving external entities or DTDs.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xml_text);
		XmlElement root = xmlDoc.DocumentElement;
		string version = root["Version"].InnerText;

		switch (version) {
		case "0.1":
			DecompressXmlVer_0_1(xml_text);
			break;
		}
	}

	// バージョン0.1の時
	void DecompressXmlVer_0_1(string xml_text)
	{
		// Walks every MusouData element but keeps only those whose numeric id equals the current
		// musou_id. int.Parse throws FormatException on a non-numeric id. If MusouInfo is null the
		// loop stops and empty collections are stored. Several matching elements are merged into
		// the same collections.
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		XmlElement root = doc.DocumentElement;
		XmlNodeList musou_node = root.GetElementsByTagName("MusouData");
		Dictionary<string,LocalAsset> load_list = new Dictionary<string,LocalAsset>();
		Dictionary<string,LocalWebView> web_views = new Dictionary<string,LocalWebView>();
		string lStrJumpTo = string.Empty;
		// A missing attribute yields an empty string, which the obj_name checks below treat as
		// "skip this node".
		System.Func<XmlNode, string, string> get_attr = (XmlNode node, string key) => {
			return node.Attributes[key] == null ? string.Empty : node.Attributes[key].Value;
		};

		foreach (XmlNode node in musou_node) {
			if (!node.HasChildNodes) {
				continue;
			}

			XmlNode id_node = node.Attributes["id"];
			if (id_node == null)
				continue;

			int lIntID = int.Parse(id_node.Value);

			if (dataContainer.MusouInfo == null)
				break;

			if (dataContainer.MusouInfo.musou_id != lIntID)
				continue;

			XmlNodeList asset_node_list = node.SelectNodes("AssetBundle");
			foreach (XmlNode asset_node in asset_node_list) {
				if (asset_node == null) {
					continue;
				}
				string lStrObjName = get_attr(asset_node, "obj_name");
				// The first AssetBundle with a given obj_name wins and later duplicates are
				// ignored.
				if (string.IsNullOrEmpty(lStrObjName) || load_list.ContainsKey(lStrObjName)) {
					continue;
				}
				LocalAsset lAssetBundle = new LocalAsset();
				lAssetBundle.m_FileName = get_attr(asset_node, "file_name");
				lAssetBundle.m_ObjType = get_attr(asset_node, "object_type");
				if (!load_list.ContainsKey(lStrObjName)) {
					load_list.Add(lStrObjName, lAssetBundle);
				}
			}
			XmlNodeList web_view_node_list = node.SelectNodes("WebView");
			foreach(XmlNode web_view_node in web_view_node_list) {
				if(web_view_node == null) {
					continue;
				}
				string lStrWebViewName = get_attr(web_view_node, "obj_name");
				if(string.IsNullOrEmpty(lStrWebViewName) || load_list.ContainsKey(lStrWebViewName)) {
					continue;
				}
				LocalWebView lAssetWebView = new LocalWebView();
				lAssetWebView.m_Url = get_attr(web_view_node, "url");
				lAssetWebView.m_Page = get_attr(web_view_node, "page");
				// Add throws ArgumentException if two WebView nodes share an obj_name.
				web_views.Add(lStrWebViewName, lAssetWebView);
			}
			XmlNodeList gacha_node_list = node.SelectNodes("EventGacha");
			foreach (XmlNode gacha_node in gacha_node_list)
			{
				if (gacha_node == null)
				{
					continue;
				}
				string lStrGachaName = get_attr(gacha_node, "obj_name");
				if (string.IsNullOrEmpty(lStrGachaName) || load_list.ContainsKey(lStrGachaName))
				{
					continue;
				}
				// Only jumpTo is kept; when several EventGacha nodes qualify, the last one wins.
				// Begin's bonus button passes it to ChangeMenu.
				lStrJumpTo = get_attr(gacha_node, "jumpTo");

			}
		}
		// All three fields are replaced together, only after the walk completes.
		m_LocalAssets = load_list;
		m_LocalWebViews = web_views;
		m_JumpTo = lStrJumpTo;
	}

	void LoadMusoData(System.Action complete = null)
	{
		// Only the first element of NextReward, MusouInfo and UserBase is used, so an empty array
		// throws IndexOutOfRangeException. BPLastGetTime is the reference time the BP button
		// counts recovery from. On a nonzero rescode or a transport error, the whole call is
		// retried with the same complete.
		WaitIcon.Go(AppCoroutine.WAIT_ICON_APPEAR_TIME);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetMusouTop(
				(getMusouTopRes) => {
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					if (getMusouTopRes.Rescode == 0) {
						m_MusouTopParam = new MusouTopParam();
						m_MusouTopParam.KillCount = getMusouTopRes.KillCount;
						m_MusouTopParam.BossList = getMusouTopRes.BossList;
						m_MusouTopParam.GetReward = getMusouTopRes.GetReward;
						m_MusouTopParam.NextReward = getMusouTopRes.NextReward[0];
						dataContainer.MusouInfo = getMusouTopRes.MusouInfo[0];
						m_MusouTopParam.TotalRank = getMusouTopRes.TotalRank;
						m_MusouTopParam.DailyRank = getMusouTopRes.DailyRank;
						dataContainer.BPLastGetTime = Time.realtimeSinceStartup;
						m_GameParam = new GameParam();
						// The BP button's cached Param, which RestWindow and the node clicks read,
						// is filled here.
						m_BPButton.Set(dataContainer.MusouInfo, null, dataContainer.BPLastGetTime);
						dataContainer.SetUserBase(getMusouTopRes.UserBase[0]);
						Debug.Log("boss list is " + m_MusouTopParam.BossList.Count);
						if (complete != null)
							complete();
					}
					else {
						PopupError.Open(null, () => {
							LoadMusoData(complete);
						});
					}

				},
				PopupError.GetHandler(() => {
					LoadMusoData(complete);
				}),
				() => {
					// nothing to do 何もしない
				},
				WaitIcon.Progress
			)
		);
	}

	/// <summary>
	/// Dispatches on the front item's object_type: "GameObject" stores the loaded object itself,
	/// and the three component types store the component found on it. An empty queue ends the chain
	/// by calling the completion.
	/// </summary>
	void LoadAssetBundles(System.Action compete)
	{
		if (m_LoadLocalAsset.Count == 0) {
			if (compete != null) {
				compete();
			}
			return;
		}
		string lStrObjType = m_LoadLocalAsset[0].m_ObjType;
		switch (lStrObjType) {
		case "UIAtlas":
			LoadAssetBundleComponent<UIAtlas>(compete);
			break;
		case "UITexture":
			LoadAssetBundleComponent<UITexture>(compete);
			break;
		case "GameObject":
			LoadAssetBundle(compete);
			break;
		case "AudioSource":
			LoadAssetBundleComponent<AudioSource>(compete);
			break;
		}
	}

	/// <summary>
	/// The success handler stores the object, pops the front and recurses, so bundles load strictly
	/// one after another in queue order. The error handler offers a retry of the same front entry.
	/// </summary>
	private void LoadAssetBundle(System.Action complete_act)
	{
		AssetBundleObjects loading_asset_bundle = null;
		AssetBundleLoadAuto lub = AssetBundleLoadAuto.GetInstance();
		Action<UnityEngine.Object> complete_action = (UnityEngine.Object asset) => {
			m_LoadLocalAsset[0].m_Obj = asset;
			loading_asset_bundle = null;
			m_LoadLocalAsset.RemoveAt(0);
			LoadAssetBundles(complete_act);
		};
		Action error_action = delegate() {
			WaitIcon.Stop();
			PopupError.Open(loading_asset_bundle, () => {
				LoadAssetBundle(complete_act);
			});
			// Cleared only after the error popup has been handed the failing bundle.
			loading_asset_bundle = null;
		};
		WaitIcon.Go(AppCoroutine.WAIT_ICON_APPEAR_TIME);
		string file_name = m_LoadLocalAsset[0].m_FileName;
		loading_asset_bundle = lub.LoadStart(file_name,
			complete_action,
			error_action,
			false);
	}

	/// <summary>
	/// Looks on the root first, then in the children. If neither has T, m_Obj stays null but the
	/// entry is still dequeued. The cast throws InvalidCastException if the loaded asset is not a
	/// GameObject.
	/// </summary>
	private void LoadAssetBundleComponent<T>(System.Action complete_act) where T : UnityEngine.Component
	{
		AssetBundleObjects loading_asset_bundle = null;
		AssetBundleLoadAuto lub = AssetBundleLoadAuto.GetInstance();
		Action<UnityEngine.Object> complete_action = (UnityEngine.Object asset) => {
			GameObject game_obj = (GameObject)asset;
			T comp = game_obj.GetComponent<T>();
			if(comp == null) {
				comp = game_obj.GetComponentInChildren<T>();
			}
			if(comp != null) {
				m_LoadLocalAsset[0].m_Obj = comp;
			}
			loading_asset_bundle = null;
			m_LoadLocalAsset.RemoveAt(0);
			LoadAssetBundles(complete_act);
		};
		Action error_action = delegate () {
			WaitIcon.Stop();
			PopupError.Open(loading_asset_bundle, () => {
				LoadAssetBundleComponent<T>(complete_act);
			});
			loading_asset_bundle = null;
		};
		WaitIcon.Go(AppCoroutine.WAIT_ICON_APPEAR_TIME);
		string file_name = m_LoadLocalAsset[0].m_FileName;
		loading_asset_bundle = lub.LoadStart(file_name,
			complete_action,
			error_action,
			false);
	}

	public override bool IsInitializeEnd()
	{
		return m_InitializeEnd;
	}

	/// <summary>
	/// The atlas is resolved before CreateNode because CreateNode builds no nodes without it, and
	/// the sprite fill and BP button also use it.
	/// </summary>
	public override void Begin()
	{
		WaitIcon.Stop();

		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
		MenuStatusBar.GetInstance().SetHpExpBar_Return(() => {
			MyPageTransControl.Instance.Back();
		});

		LocalAsset lLocalAtlas = null;
		if (m_LocalAssets.TryGetValue("Atlas", out lLocalAtlas)) {
			UIAtlas lAtlas = lLocalAtlas.m_Obj as UIAtlas;
			if (lAtlas != null) {
				m_Atlas = lAtlas;
			}
		}

		CreateNode();
		LocalAsset bg_asset = null;
		// The background prefab is instantiated under m_BGPivot, with its local position and scale
		// reset so it sits at the pivot origin.
		if (m_LocalAssets.TryGetValue("BG", out bg_asset) && bg_asset != null && bg_asset.m_Obj != null) {
			GameObject bg00 = Instantiate(bg_asset.m_Obj) as GameObject;
			if (bg00 != null) {
				bg00.transform.parent = m_BGPivot;
				bg00.transform.localPosition = Vector3.zero;
				bg00.transform.localScale = Vector3.one;
			}
		}

		if (m_Atlas != null) {
			// Only sprites with no atlas of their own receive the event atlas.
			foreach (UISprite sprite in m_Sprites.Values) {
				if (sprite.atlas != null) {
					continue;
				}

				sprite.atlas = m_Atlas;
			}
		}

		m_BPButton.SetAtlas(m_Atlas);

		// ギルド情報
		if (dataContainer.UserBase.clan_id == -1) {
			// A clan_id of -1 makes the banner tappable, with its collider on, and tapping leads
			// to guild search; otherwise the collider is turned off and no handler is added.
			MyPageUtility.SetDictionarySprite(m_Sprites, "GuildBannerImage", null, "tx_e_challenge_guild1");
			m_Box.enabled = true;
			Action lActGuildBox = delegate () {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("GuildSearchMenu", null);
			};
			MyPageUtility.SetDictionaryClick(m_Clicks, "GuildBanner", lActGuildBox);
		} else {
			MyPageUtility.SetDictionarySprite(m_Sprites, "GuildBannerImage", null, "tx_e_challenge_guild2");
			m_Box.enabled = false;
		}

		// 総合順位
		m_Numbers["TotalRankValue"].m_Value = m_MusouTopParam.TotalRank;

		// 総合順位の単位
		Vector3 lVecRankUnitPosition = m_Sprites["RankUnit"].transform.localPosition;
		// Places the rank unit to the right of the number: number at x 100 with width 60 and a
		// unit 20 wide gives 100+60+10 = 170.
		lVecRankUnitPosition.x = m_Numbers["TotalRankValue"].transform.localPosition.x + m_Numbers["TotalRankValue"].Width + m_Sprites["RankUnit"].width / 2;
		m_Sprites["RankUnit"].transform.localPosition = lVecRankUnitPosition;

		// 撃破数
		UILabel lainDefeatedNum;
		UILabel lainDefeatedUnit;
		if (m_Labels.TryGetValue("DefeatedValue", out lainDefeatedNum)
		 && m_Labels.TryGetValue("DefeatedUnit", out lainDefeatedUnit)) {
			lainDefeatedNum.text = m_MusouTopParam.KillCount.ToString();

			// The unit x is number x plus half of each width plus 1: number at 0 with width 40 and
			// a unit 30 wide gives 0+20+15+1 = 36.
			Vector3 xDefeated = lainDefeatedUnit.transform.localPosition;
			xDefeated.x = lainDefeatedNum.transform.localPosition.x;
			xDefeated.x = xDefeated.x + (lainDefeatedNum.width / 2);
			xDefeated.x = xDefeated.x + (lainDefeatedUnit.width / 2);
			xDefeated.x = xDefeated.x + 1.0f;
			lainDefeatedUnit.transform.localPosition = xDefeated;
		}

		// 次の獲得報酬の名称
		m_Labels["InfoValue"].text = m_MusouTopParam.NextReward.message_text;

		m_Sprites["EventBanner"].MakePixelPerfect();
		m_Sprites["GuildBannerImage"].MakePixelPerfect();
		// FindChild returns null for a missing path, so the casts below would throw
		// NullReferenceException.
		Transform Period = transform.FindChild("pivot/EventPeriod");
		((UISprite)Period.GetComponent(typeof(UISprite))).atlas = m_Atlas;
		((UISprite)Period.GetComponent(typeof(UISprite))).spriteName = "tx_e_challenge_font_bg2";
		Transform periodStr = transform.FindChild("pivot/EventPeriod/periodStr");
		DateTime dtstart = UnixTimeToDateTime(dataContainer.MusouInfo.start_date);
		DateTime dtend = UnixTimeToDateTime(dataContainer.MusouInfo.end_date);
		// Builds "MM/dd(weekday)~MM/dd(weekday)HH:mm" plus a suffix. DayOfWeek is cast to 0..6,
		// formatted as a decimal string and mapped by ConvertDDDD.
		string strp = dtstart.ToString("MM/dd") + "(" + ConvertDDDD(((int)dtstart.DayOfWeek).ToString("d")) + ")~" + dtend.ToString("MM/dd") + "(" + ConvertDDDD(((int)dtend.DayOfWeek).ToString("d")) + ")" + dtend.ToString("HH:mm") + "まで";
		((UILabel)periodStr.GetComponent(typeof(UILabel))).text = strp;
		Transform Challenge2_bonus = transform.FindChild("pivot/Challenge2_tokkou");
		Challenge2_bonus.localPosition=new Vector3(-416,114,0);

		// Capped at 35 and written back into the shared BossList entry, so for example 40 becomes
		// 35. The cap picks the child named Story_bonus_tokkou followed by the number. BossList
		// must not be empty.
		if(m_MusouTopParam.BossList[0].sp_bonus_num>35) {
			m_MusouTopParam.BossList[0].sp_bonus_num=35;
		}
		Transform Challenge2_b1 = Challenge2_bonus.FindChild("Story_bonus_tokkou"+ m_MusouTopParam.BossList[0].sp_bonus_num);
		if (Challenge2_b1!= null){
			// The click handler is registered only when that child exists.
			Action Challenge2_bonus_action = delegate () {
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
				MainMenu.GetInstance().ChangeMenu(m_JumpTo, Manager);
				Debug.Log("jump to " + m_JumpTo);
			};
			// 撃破ボタンまたは画像を押したらメニュー遷移するように設定
			MyPageUtility.SetDictionaryClick(m_Clicks, "Challenge2_tokkou", Challenge2_bonus_action);
			Challenge2_b1.gameObject.SetActive(true);
		}
		Debug.Log("bonus_num "+m_MusouTopParam.BossList[0].sp_bonus_num);

		// BP
		m_BPButton.UpdateView(false);

		ViewItem();

		m_NodePivot.ResetPosition();

		// The reward popups are queued last, after the screen has been laid out.
		OpenPresentWindows();
	}

	void OpenResultWindow()
	{
		// Shows the result window only for a positive point gain. CompleteNow is true when the
		// next reward has an empty name and at least one reward was obtained. When closed, it
		// chains into the present popups.
		if (m_GameParam.m_LastGetPoint > 0) {
			StoryQuestResultWindow.Param lParamSqrw = new StoryQuestResultWindow.Param();
			lParamSqrw.m_Bonus2 = m_GameParam.m_LastGetPointBonus2;
			lParamSqrw.m_Bonus3 = m_GameParam.m_LastGetPointBonus3;
			lParamSqrw.m_BonusKiller = m_GameParam.m_LastGetPointSpUnit;
			lParamSqrw.m_CompleteNow = (m_GameParam.m_NextReward.present.name == string.Empty && m_GameParam.m_LastGetRewardList.Length > 0);
			lParamSqrw.m_LastGetPoint = m_GameParam.m_LastGetPoint;
			lParamSqrw.m_TotalGetPoint = m_GameParam.m_TotalPoint;
			lParamSqrw.m_NextPoint = m_GameParam.m_NextReward.point;
			lParamSqrw.m_NextReward = m_GameParam.m_NextReward.present.name;
			StoryQuestResultWindow.Open(lParamSqrw, m_Atlas, OpenPresentWindows);
		}
	}

	void OpenPresentWindows()
	{
		// Passes the live GetReward list, so each popup removes its entry from m_MusouTopParam;
		// once shown, a reward is not shown again unless the data is reloaded.
		List<PresentContainer> lLisPres = m_MusouTopParam.GetReward;

		OpenPresentWindow(lLisPres);
	}

	void OpenPresentWindow(List<PresentContainer> list)
	{
		// Stops at an empty list or a null front entry; otherwise each popup's close action pops
		// the front and recurses, showing one reward at a time.
		if (list.Count == 0) {
			return;
		}

		if (list[0] == null) {
			return;
		}

		Action lActPresentNext = null;
		lActPresentNext = () => {
			list.RemoveAt(0);
			OpenPresentWindow(list);
		};

		ItemIcon.Param lParamIcon = new ItemIcon.Param(list[0]);

		// The leading red number is the entry's sub_param, formatted with NGUI color tags.
		string lStrTitle = string.Format("[FF0000]{0}[-][320703]体討伐達成報酬が\nプレゼントボックスに贈られました。[-]", list[0].sub_param.ToString());

		string lStrContents = "[320703]" + list[0].name + "[-]";
		// When unit_name is set, "×" followed by the amount and the unit is appended after the
		// name.
		if (!string.IsNullOrEmpty(list[0].unit_name)) {
			string lStrName = lStrContents;
			lStrContents = lStrName + "[320703]×" + list[0].amount.ToString() + list[0].unit_name + "[-]";
		}

		QuestPresentWindow.Open(lStrTitle, lStrContents, lParamIcon, lActPresentNext);
	}

	// 数値を文字変換のため、一次進法を0～とする(戻り値は必ず日～土)
	string ConvertDDDD(string d_num)
	{
		// Maps "0" through "6" to the Sunday-through-Saturday characters; any other input yields
		// an empty string.
		switch(d_num) {
		case "0":return "日";
		case "1":return "月";
		case "2":return "火";
		case "3":return "水";
		case "4":return "木";
		case "5":return "金";
		case "6":return "土";
		}
		return string.Empty;
	}

	// UNIXタイムからの変換
	DateTime UnixTimeToDateTime(double unixTime)
	{
		// Starts from the UTC epoch, shifts it by nine hours, then adds the seconds, so unixTime 0
		// gives 09:00 on the epoch day. The Kind stays Utc.
		DateTime baseTime = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
		baseTime = baseTime.AddHours(9);
		baseTime = baseTime.AddSeconds(unixTime);
		return baseTime;
	}


	void ViewItem()
	{
		// All four sprites are hidden first so icons from an earlier Begin don't linger; each case
		// below turns on only what it uses.
		m_Sprites["ItemFrame"].enabled = false;
		m_Sprites["Image1"].enabled = false;
		m_Sprites["Badge"].enabled = false;
		m_Sprites["Image2"].enabled = false;

		Action<string> lActItemSprite = (item_sprite) => {
			m_Sprites["ItemFrame"].enabled = true;
			m_Sprites["Image1"].enabled = true;
			m_Sprites["Image1"].spriteName = item_sprite;
			m_Sprites["Image1"].MakePixelPerfect();
		};
		Action<string> lActItemSprite2 = (item_sprite) => {
			m_Sprites["ItemFrame"].enabled = true;
			m_Sprites["Image2"].enabled = true;
			m_Sprites["Image2"].spriteName = item_sprite;
			m_Sprites["Image2"].MakePixelPerfect();
		};
		// Chooses the icon by contents_type: cases 0, 1, 5, 6 and 10 use Image1 with a fixed
		// sprite; 4, 11 and 12 use Image2; 2 uses a face icon; 3 uses a badge; 7 to 9 show
		// nothing.
		switch (m_MusouTopParam.NextReward.contents_type)
		{
		case 0:
			lActItemSprite("tx_t_login_icon_uni");
			break;
		case 1:
			lActItemSprite("tx_t_login_icon_orb");
			break;
		case 2:
			// The face icon is created once at 0.6 scale and reused on later calls.
			if(m_FaceIcon == null) {
				m_FaceIcon = FaceIcon.GetInstance( m_Sprites["ItemFrame"].transform.parent );
				m_FaceIcon.transform.localScale = Vector3.one * 0.6f;
				m_FaceIcon.transform.localPosition = new Vector3(-304.0f, -104.0f, 0.0f);
				m_FaceIcon.m_Depth = 2;
			}
			m_FaceIcon.Set(m_MusouTopParam.NextReward.card_id, m_MusouTopParam.NextReward.element_type, m_MusouTopParam.NextReward.army_type);
			m_FaceIcon.gameObject.SetActive(true);
			break;
		case 3:
			m_Sprites["ItemFrame"].enabled = true;
			m_Sprites["Badge"].enabled = true;
			string lStrImageName = MyPageData.GetBadgeIconName(m_MusouTopParam.NextReward.badge_id, m_MusouTopParam.NextReward.badge_rarity);
			m_Sprites["Badge"].spriteName = lStrImageName;
			m_Sprites["Badge"].MakePixelPerfect();
			break;
		case 4:
			// item_id is zero-padded to three digits, so 7 gives "tx_i_item007".
			string number = m_MusouTopParam.NextReward.item_id.ToString("D3");
			lActItemSprite2("tx_i_item" + number);
			break;
		case 5:
			lActItemSprite("tx_t_login_icon_jw");
			break;
		case 6:
			lActItemSprite("tx_t_login_icon_medal");
			break;
		case 7:
		case 8:
		case 9:
			break;
		case 10:
			lActItemSprite("tx_t_login_icon_friend");
			break;
		case 11:
			lActItemSprite2("tx_i_item300");
			break;
		case 12:
			lActItemSprite2("tx_i_item300");
			break;
		}

	}

	private void CreateNode()
	{
		// Clears earlier nodes first. Without an atlas the list is left empty.
		DestroyNode();
		m_MusouNode = new List<MusouNode>();
		if(m_Atlas == null) {
			return ;
		}

		for(int i=0; i<m_MusouTopParam.BossList.Count; i++) {
			Transform pivotTransform = m_NodePivot.transform;
			MusouNode node = MusouNode.GetInstantiate(pivotTransform);
			if(node == null) {
				continue;
			}
			// Declared inside the loop, so each click closure captures its own boss.
			MusouQuestContainer quest_data = m_MusouTopParam.BossList[i];

			Action on_click = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// With BP left, the chosen boss and quest type are stored in dataContainer before
				// moving to QuestFriendMenu; with none, the player is offered RestWindow.
				if (m_BPButton.Param.bp > 0) {
				dataContainer.QuestTypeID = dataContainer.QuestType.Musou;
				dataContainer.CurrentMusouType = quest_data.musou_type;
				dataContainer.MusouQuest = quest_data;
				MyPageTransControl.Instance.Trans("QuestFriendMenu", null);
				}
				else
				{
					PopupMessage.Builder mseg1_builder = new PopupMessage.Builder();
					mseg1_builder
						.setTitle("確認")
						.setText("クエストに必要なBPが不足しています。\nBPを回復しますか？")
						.addButton(PopupButton.typeNo, null)
						.addButton(PopupButton.typeYes,
									(x)=>{
						x.close();
						RestWindow();
						})
						.open();
				}

			};

			// musou_id 4 uses a fixed two-slot layout: musou_type 1 at y -94 and every other type
			// at -268, with SetDLLL. Other events stack nodes 114 apart, so i=2 sits at y -228.
			if (dataContainer.MusouInfo.musou_id == 4) {
				if (quest_data.musou_type == 1) {
					node.transform.localPosition = new Vector3(0.0f, -94.0f, 0.0f);
				} else {
					node.transform.localPosition = new Vector3(0.0f, -268.0f, 0.0f);
				}
				node.SetDLLL(m_Atlas, quest_data, on_click);
			} else {
				node.transform.localPosition = new Vector3(0.0f, -114.0f * i, 0.0f);
				node.Set(m_Atlas, quest_data, on_click);
			}

			m_MusouNode.Add(node);
		}
	}

	private void DestroyNode()
	{
		// Safe before the first CreateNode; afterwards the list is emptied so CreateNode can
		// refill it.
		if (m_MusouNode == null) {
			return;
		}
		foreach (MusouNode node in m_MusouNode) {
			Destroy(node);
		}
		m_MusouNode.Clear();
	}

	public override bool Prev()
	{
		// Back is ignored while an alert or any popup is open. An open web view is closed before
		// the menu itself goes back, and true is returned for both outcomes.
		if(QuestMenu.GetInstance().IsOpenAlretMessageWindow()) {
			return false;}
		else if (PopupBase.PopupBaseTotal() > 0) {return false;}

		// WebView開いていたら閉じて
		if(MyWebViewObject != null) {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();

		return true;
	}

	public override void End()
	{
		// Tears down the nodes and the face icon before destroying the menu object.
		DestroyNode();
		if (m_FaceIcon != null) {
			Destroy(m_FaceIcon.gameObject);
			m_FaceIcon = null;
		}
		Destroy(gameObject);
	}
}
