/*
 * Drives the event summon menu. Initialize looks up two event gacha entries, fetched with types 5
 * and 6, for the current group. It then runs a chain of asynchronous steps: layout XML, atlas
 * loading, banner page creation and background load. Each step starts the next from its completion
 * callback, and the last one sets m_IsLoadEnd, which IsInitializeEnd checks. Begin shows the menu,
 * applies sprite atlases, arranges the banner carousel and starts a per-frame coroutine that plays
 * voices and auto-advances banners. The summon buttons go through a jewel check and a confirmation
 * popup, then RunGacha calls the server and EventGacha passes the result to the animation menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Ionic.Zip;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

/// <summary>
/// Singleton menu managed by LotoMenu; its prefab is loaded from the path given in
/// GetInstance(int).
/// </summary>
public class LotoMenuEvent : MenuBaseSingleton<LotoMenuEvent>
{
	/// <summary>
	/// Binds a named UISprite in this menu to an atlas and sprite name; filled by the XML
	/// &lt;Sprite&gt; tags or DefaultAtlasSetting and applied in SetAtlas.
	/// </summary>
	class SpriteAsset
	{
		public string m_ObjectName;
		public string m_AtlasName;
		public string m_SpriteName;
		public SpriteAsset() : this(string.Empty, string.Empty, string.Empty){}
		public SpriteAsset(string obj, string atlas, string sprite)
		{
			m_ObjectName = obj;
			m_AtlasName = atlas;
			m_SpriteName = sprite;
		}
	}

	/// <summary>
	/// Stays null until LoadXml's callback fills it, so LoadAtlasListUp and SetAtlas must only run
	/// after that point.
	/// </summary>
	List<SpriteAsset> m_SpriteAssets;
	string m_AdPageAtlasName;  //バナーページのSpriteAtlas
	/// <summary>
	/// Atlases loaded by this menu, keyed by the bundle path string they were loaded from; a new
	/// dictionary is made on every LoadAtlasListUp.
	/// </summary>
	Dictionary<string, UIAtlas> m_Atlas;
	/// <summary>
	/// Filled in Awake and keyed by strings such as "Summon1"; Awake indexes it directly, so the
	/// prefab must contain every name used there or a KeyNotFoundException is thrown.
	/// </summary>
	Dictionary<string, OnClickCallAction> m_Clicks;
	Dictionary<string, UISprite> m_Sprites;
	Dictionary<string, UIPanel> m_Panels;

	//バナーページのリスト
	List<GachaAdPage> m_AdPages = new List<GachaAdPage>();
	GridItemList m_GridItemList;  //バナーページのリスト
	UICenterOnChild m_CenterOnChild;  //バナーを中央に持ってくる
	UIWrapContent m_WrapContent;  //バナーページの数だけ並べる
	UIScrollView m_ScrollView;
	[SerializeField]
	UITexture m_BG;
	[SerializeField]
	ScrollButton m_ScrollButton;
	/// <summary>
	/// Its parts array drives the banner pages, the tag sprites, the scroll button and the voices;
	/// Summon1 charges its value.
	/// </summary>
	GachaListContainer m_EventGachaList;  //イベントガチャ1の情報
	/// <summary>
	/// Used for Summon10, the product list buttons and, together with the other list, for picking
	/// the XML layout and web view entry.
	/// </summary>
	GachaListContainer m_Event10GachaList;  //イベントガチャ2の情報

	/// <summary>
	/// -1 means no tracked voice; StopVoice resets it to -1 after stopping.
	/// </summary>
	int m_PlayVoiceID = -1;  //再生中のキャラクターボイスのID

	/// <summary>
	/// Only overwritten when GetInstance receives an id other than -1, so a plain GetInstance()
	/// keeps the id from the last call.
	/// </summary>
	int m_StartGachaId = -1;
	int m_Group = -1;  //グループ
	bool m_IsPlayVoice;
	bool m_IsBGLoaded;
	bool m_IsLoadEnd;
	/// <summary>
	/// Set in Start; when true, Begin re-sorts the wrap content before laying the pages out.
	/// </summary>
	bool m_ReSortCullContent;

	/// <summary>
	/// Non-null while the web view popup is open; Prev closes the popup instead of going back in
	/// that case.
	/// </summary>
	GameObject MyWebViewObject = null;
	public static LotoMenuEvent GetInstance ()
	{
		return GetInstance (-1);
	}

	/// <summary>
	/// For example, GetInstance(12) followed by GetInstance() still leaves 12 as the start id,
	/// which Initialize uses to find the group.
	/// </summary>
	public static LotoMenuEvent GetInstance(int gacha_id)
	{
		LotoMenuEvent ret = MenuBaseSingleton<LotoMenuEvent>.GetInstance("Prefabs/MyPage/Loto/EventLotoMenu");
		if(gacha_id != -1){
			ret.m_StartGachaId = gacha_id;
		}
		return ret;
	}

	public override MenuManagerBase Manager 
	{
		get { return LotoMenu.GetInstance(); }
	}

	protected override void Awake ()
	{
		base.Awake ();

		// Caches the carousel components once; Begin and UnitPageUpdate rely on them being found
		// in the children.
		m_GridItemList = GetComponentInChildren<GridItemList> ();
		m_CenterOnChild = GetComponentInChildren<UICenterOnChild>();
		m_WrapContent = GetComponentInChildren<UIWrapContent> ();
		m_ScrollView = GetComponentInChildren<UIScrollView> ();
		
		m_Panels = MyPageUtility.ListupComponent<UIPanel> (gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite> (gameObject, false);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);

		// 召喚ボタンをタップするとコスト分のジュエルを使用して、Gachaをして演出する
		m_Clicks ["Summon1"].m_Action = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The closure reads m_EventGachaList when the button is tapped, not when it is wired,
			// so it uses the list set by the latest Initialize.
			ClickGachaButton(m_EventGachaList, delegate{ EventGacha( m_EventGachaList, 1); }, this);
		};
		m_Clicks ["Summon10"].m_Action = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ClickGachaButton(m_Event10GachaList, delegate{ EventGacha( m_Event10GachaList, 1); }, this);
		};
		
		// 十字ボタンを押したら、１個前のバナーを表示
		m_Clicks["LeftArrow"].m_Action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Prev(true);
		};

		// 十字ボタンを押したら、次のバナーを表示
		m_Clicks["RightArrow"].m_Action = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Next(true);
		};

		m_Clicks["ProductList"].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Both product list buttons open the list for the type 6 entry's gacha id.
			MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Event10GachaList.gacha_id);
		};

		m_Clicks["ProductListMini"].m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Event10GachaList.gacha_id);
		};

		// Hidden right after setup; Begin activates it again.
		gameObject.SetActive (false);
	}

	public override void Initialize ()
	{
		m_EventGachaList = null;
		m_Event10GachaList = null;
		// If no loto data has the start id (for example the default -1), m_Group stays -1 and the
		// lookups below use -1.
		LotoMenuDataContainers.LotoData lotoData = dataContainer.LotoDatas.Find (x => x.id == m_StartGachaId);
		m_Group = -1;
		if (lotoData != null) {
			m_Group = lotoData.groupId;
		}

		//TryOnceLotoDataメソッドを使って召喚に関する情報を取得しているが、Eventは2つあるため、2つとも取得しておく
		if(!LotoMenu.TryOnceLotoData(5, m_Group, out m_EventGachaList)){Debug.Log("not once EventLoto1");}
		if(!LotoMenu.TryOnceLotoData(6, m_Group, out m_Event10GachaList)){Debug.Log("not once EventLoto10");}

		// If either lookup gave null, the method returns before clearing m_IsLoadEnd, and no XML,
		// atlas, banner or background load starts.
		if(m_EventGachaList == null || m_Event10GachaList == null) return;

		// Stops the banner coroutine from an earlier Begin before the pages it reads are destroyed
		// and rebuilt.
		StopAllCoroutines ();
		m_IsLoadEnd = false;

		//Loto/LotoMenuEvent.xmlファイルを読み込み
		LoadXml( delegate
		{
			// The order matters: LoadAtlasListUp needs m_SpriteAssets and m_AdPageAtlasName from
			// LoadXml, and InitializeBannerPage reads the ad page atlas that LoadAtlas stores.
			LoadAtlasListUp(delegate
			{
				InitializeBannerPage( delegate
				{
					BGLoad( delegate{ m_IsLoadEnd = true; });
				});
			});
		});
	}

	//spriteが使用しているatlasのリストを取得
	void LoadAtlasListUp(System.Action complete)
	{
		List<string> atlas_names = new List<string> ();

		//スプライトアセット
		for (int i=0; i<m_SpriteAssets.Count; i++) {
			// Example: sprite atlases "A", "A" and "B", with "B" already held by LotoMenu, give
			// ["A"]; the ad page atlas "C" then makes it ["A","C"].
			string atlas_name = m_SpriteAssets[i].m_AtlasName;
			// 重複しているatlasは読み込まない
			if (atlas_names.Contains (atlas_name)) {
				continue;
			}
			// すでに読み込んでいるものも無視
			if( LotoMenu.GetInstance ().GetLotoAtlas (atlas_name) != null ){
				continue;
			}
			atlas_names.Add (atlas_name);
		}

		//バナーページ
		if (!atlas_names.Contains (m_AdPageAtlasName)) {
			atlas_names.Add (m_AdPageAtlasName);
		}

		m_Atlas = new Dictionary<string, UIAtlas>();
		LoadAtlas (atlas_names, complete);
	}

	//使用しているatlasを1つずつ探索、読み込み
	void LoadAtlas(List<string> atlas_names, System.Action complete)
	{
		// An empty or null list completes at once, in the same call; this is also how the
		// recursion ends.
		if (atlas_names == null || atlas_names.Count == 0) {
			if(complete != null){ complete(); }
			return;
		}

		WaitIcon.Go (0);

		//使用しているatlasのディレクトリ階層、atlasの名前
		string atlas_dir = atlas_names [0];
		//ディレクトリ階層とatlasの名前から該当するatlasを読み込む
		AssetBundleLoadAuto.GetInstance (null).LoadStartDefaultRetry (atlas_dir, delegate(UnityEngine.Object asset) {
			GameObject obj = asset as GameObject;
			UIAtlas atlas = obj.GetComponent<UIAtlas>();
			//該当するatlasが存在し、まだ登録されていなければ登録する
			if(atlas != null && !m_Atlas.ContainsKey(atlas_dir))
			{
				m_Atlas.Add (atlas_dir, atlas);
			}

			// Removal happens inside the load callback, so the next load never starts before the
			// previous one has returned.
			atlas_names.RemoveAt (0);
			LoadAtlas(atlas_names, complete);
		},
		false, true);
	}

	//バナーページを生成する
	void InitializeBannerPage(System.Action complete)
	{
		int i;

		// バナー画像を準備
		for (i=0; i<m_AdPages.Count; i++) {
			// Pages from an earlier Initialize are destroyed immediately, so they are gone before
			// the new pages are parented to the grid.
			DestroyImmediate(m_AdPages[i].gameObject);
		}
		m_AdPages.Clear(); //m_AdPagesが保有するオブジェクトを配列から削除し、m_AdPagesを初期化する(再度生成するために)

		//prefabの取得
		GachaAdPage adPagePefab = Resources.Load<GachaAdPage> ("Prefabs/MyPage/Loto/" + "GachaAdPage");
		// The loop starts at m_AdPages.Count, which is 0 after Clear, so exactly one page is
		// created per part.
		for (i = m_AdPages.Count; i < m_EventGachaList.parts.Length; i++) {
			GachaAdPage ad_page = (GameObject.Instantiate(adPagePefab, Vector3.zero, Quaternion.identity) as GachaAdPage);
			ad_page.transform.SetParent(m_GridItemList.transform, false); //単純にバナーページをm_GridItemListの子オブジェクトにした
			m_AdPages.Add (ad_page); //m_AdPagesに上記で生成したad_pageを追加
		}

		// ガチャボタン用のタグ生成
		UIAtlas atlas = m_Atlas [m_AdPageAtlasName];
		int gacha_tag_index = 0;

		// バナー画像をjsonデータに合わせて再設定
		for (i=0; i<m_EventGachaList.parts.Length; i++) {
			// Pages are spaced 1136 units apart on x; for example, index 2 sits at 2272.
			m_AdPages[i].transform.localPosition = new Vector3(1136f * i, 0, 0);
			string gacha_tag_sprite_name=string.Empty;

			// Only type 1 parts get a tag sprite, numbered by how many type 1 parts came before:
			// types [1,2,1] give "tx_g_un_event00", an empty name and "tx_g_un_event01".
			if(m_EventGachaList.parts[i].type == 1){
				gacha_tag_sprite_name = string.Format ("tx_g_un_event{0:D2}", gacha_tag_index);
				++gacha_tag_index;
			}

			m_AdPages[i].Initialize(m_EventGachaList.parts[i], atlas, gacha_tag_sprite_name);
			// Pages stay hidden until Begin shows them all together.
			m_AdPages[i].gameObject.SetActive(false);
		}
		
		StopVoice ();
		m_IsPlayVoice = false;
		
		if(complete != null){ complete (); }
	}

	void BGLoad(System.Action complete)
	{
		WaitIcon.Go (0);

		string bg_dirname = m_EventGachaList.bg_path;

		// Completion runs even when the asset has no UITexture, so m_IsLoadEnd still becomes true;
		// m_BG then keeps its current texture.
		AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry (bg_dirname, delegate (UnityEngine.Object asset)
																  {
																    GameObject obj = asset as GameObject; //キャストしてる
																    UITexture newTexture = obj.GetComponent<UITexture>(); //上で作ったオブジェクト
																    //読み込んだ画像が取れている場合
																    if(newTexture != null){
																      m_BG.mainTexture = newTexture.mainTexture; //m_BG(元画像)の画像を差し替え
																      m_BG.SetDirty();  //差し替えたテクスチャを再描画
																    }
																    if(complete != null){ complete (); }
																  },
																  false, true);
	}

	
	/// <summary>
	/// True only when the user card list is non-empty, every banner page reports IsLoadEnd, and the
	/// Initialize chain has finished.
	/// </summary>
	public override bool IsInitializeEnd ()
	{
		//ユーザーのカードリスト情報が取れていない or カードリストのサイズが0
		if (dataContainer.UserCardList == null || dataContainer.UserCardList.Length == 0) {
			return false;
		}

		//Existsメソッド:条件に合致する要素が1つでも存在するかを検索
		//バナーページの読み込みが終わっていない時
		if (m_AdPages.Exists(x => !x.IsLoadEnd)) {
			return false;
		}

		return m_IsLoadEnd;
	}
	
	public override void Begin ()
	{
		//タイトルプレートを設定
		MenuFrame.SetTitlePlate (MenuFrame.TitlePlateType.Loto);
		
		gameObject.SetActive (true);
		WaitIcon.Stop ();

		// 上部のボタン再設定
		LotoMenu lotoMenu = LotoMenu.GetInstance();
		// The button name is built from the group id; for example group 3 gives "Event3", and the
		// default group gives "Event-1".
		lotoMenu.GetTopParts().SetActiveButton("Event" + m_Group);


		//ジュエル・マネーを描画
		MenuStatusBar.GetInstance ().SetMoneyJuelBar_Shop (delegate {
			//ショップメニューへ遷移
			MyPageTransControl.Instance.Trans("ShopMenu");
		});

		SetAtlas ();  //バナーページのspriteのatlasを設定



		//バナーページのvoiceを再生するフラグ
		m_IsPlayVoice = true;

		// バナーボタンだけ即時表示
		m_AdPages.ForEach(item => item.gameObject.SetActive(true));
		// Sets the clip offset to +155 and the panel x position to -155 on every Begin.
		m_Panels ["GachaAdPanel"].clipOffset = new Vector2 (155f, 0);
		m_Panels ["GachaAdPanel"].transform.localPosition = new Vector3 (-155f, 12f);

		if (m_ReSortCullContent) {
			m_WrapContent.SortBasedOnScrollMovement ();
		}

		// The grid and wrap content are arranged before CenterOn, so centering acts on the
		// laid-out first page.
		m_GridItemList.Init ();
		m_WrapContent.WrapContent ();  //バナーページを並べる
		if (m_AdPages.Count > 0) {
			
			//CenterOn（引数）で対象を中心に持っていく
			m_CenterOnChild.CenterOn (m_AdPages [0].transform);  //ガチャバナーの1番目のページを移動
			m_CenterOnChild.Recenter ();  //バナーを中央に持ってくる

		}
		
		SetListAndWebButton ();
		
		// With no parts the scroll button is hidden; otherwise it is sized to the part count.
		if (m_EventGachaList.parts.Length == 0) {
			m_ScrollButton.gameObject.SetActive (false);
		}
		else {
			m_ScrollButton.gameObject.SetActive (true);
			m_ScrollButton.Initialize (m_EventGachaList.parts.Length);
		}


		
		//バナーガチャの更新処理のStart
		StartCoroutine (UnitPageUpdate ());
		
		// The gacha tutorial is forwarded only while the GachaTop tutorial flag is not set.
		bool already = MyPageTutorialData.Get (MyPageTutorialData.TutorialType.GachaTop);
		if (!already) {
			MyPageTutorialManager.Forward (MyPageTutorialManager.Type.Gacha);
		}
	}
	
	void SetAtlas ()
	{
		// LotoMenu's shared atlas is preferred and m_Atlas is the fallback; an entry is skipped
		// when its sprite object or both atlases are missing.
		for (int i=0; i<m_SpriteAssets.Count; i++) {
			SpriteAsset sa = m_SpriteAssets[i];
			UISprite sprite_obj;
			
			if (!m_Sprites.TryGetValue (sa.m_ObjectName, out sprite_obj)) {
				continue;
			}
			
			UIAtlas atlas = LotoMenu.GetInstance().GetLotoAtlas(sa.m_AtlasName);
			if( atlas == null
			   && !m_Atlas.TryGetValue (sa.m_AtlasName, out atlas)){
				continue;
			}
			
			sprite_obj.atlas = atlas;
			sprite_obj.spriteName = sa.m_SpriteName;
			sprite_obj.MakePixelPerfect ();
		}
	}

	void SetListAndWebButton ()
	{
		string unique = string.Empty;
		int page = 0;

		if( dataContainer.LotoWebViews != null )
		{
			// Matches a web view entry for either event gacha id; Array.Find returns the first
			// match in array order.
			Predicate<LotoMenuDataContainers.LotoWebView> predicate
			= x => x.id == m_EventGachaList.gacha_id || x.id == m_Event10GachaList.gacha_id;
			LotoMenuDataContainers.LotoWebView webview = Array.Find(dataContainer.LotoWebViews, predicate);
			if (webview != null) {
				unique = webview.url;
				page = webview.page;
			}
		}
		
		//イベント詳細ページへのURLがなかったら
		if (unique == string.Empty) {
			ActiveClick ("ProductList", true); //大きいボタンをActiveに
			ActiveClick ("ProductListMini", false);  //小さいボタンをアクティブではなく
			ActiveClick ("WebViewButton", false);  //イベント詳細ページへのボタンをアクティブではなく
		}
		//イベント詳細ページへのURLがあったら
		else {
			ActiveClick ("ProductList", false);  //大きいボタンをアクティブではなく
			ActiveClick ("ProductListMini", true);  //小さいボタンをActiveに
			ActiveClick ("WebViewButton", true);  //イベント詳細ページへのボタンをActiveに

			// The handler is replaced on each Begin and captures the current unique path and page.
			m_Clicks["WebViewButton"].m_Action = delegate {
				StopVoice();
				m_IsPlayVoice = false;
				
				// WebViewが開いたら今開いてたシーンはサスペンドにする
				MyWebViewObject = Global.CreateWebViewObject();
				WebViewPopup wv = MyWebViewObject.GetComponent<WebViewPopup>();
				
				WebViewPopup.InitialState state = new WebViewPopup.InitialState();
				// The URL is InfoURL plus the unique path, with "&page=N" added (page 2 gives
				// "&page=2"); the close callback turns voices back on and clears MyWebViewObject.
				wv.Opening(
					state.Set("イベント召喚", dataContainer.InfoURL + unique, 
					          delegate
						  {
							m_IsPlayVoice = true;
							MyWebViewObject = null;
						  })
						  .SetURLParameter(string.Format("&page={0}", page))
						  .SetReceiver(delegate(string link) {
								// Links from the page are passed to MainMenu.ChangeMenu, and the
								// popup is closed only when that call returns true.
								CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
								if (MainMenu.GetInstance().ChangeMenu(link, Manager)){
									MyWebViewObject.GetComponent<WebViewPopup>().Close();
								}})
						.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
						.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() => 
			          {
									Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
								}, () => {
									Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
								}))
					);
			};
		}
	}

	void ActiveClick(string obj_name, bool active)
	{
		// Names not found in m_Clicks are ignored, unlike the direct indexing in Awake.
		if (!m_Clicks.ContainsKey (obj_name)) {
			return;
		}
		
		m_Clicks [obj_name].gameObject.SetActive (active);
	}
	
	public override void Terminate ()
	{
		//コルーチンの終了
		StopAllCoroutines ();
	}
	
	public override void End ()
	{
		StopVoice ();
		
		//ガチャのトップバーのplateを描画しないようにする
		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
		
		//ガチャページのgameobjectを停止
		gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Returns false only while the loto alert window is open; otherwise it handles the back press
	/// by closing an open web view first, or by going back.
	/// </summary>
	public override bool Prev ()
	{
		//ガチャのアラート出してたら何もしない
		if (LotoMenu.GetInstance ().IsOpenAlretMessageWindow ()) {
			return false;
		}
		
		//WEBページが開いてたら閉じる
		if (MyWebViewObject != null) {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup> ().Close ();
			return true;
		}
		
		//前のメニューに遷移
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
	
	void Start ()
	{
		m_ReSortCullContent = true;  //ソートのフラグを貼っておく
	}
	
	public void StopVoice ()
	{
		// The tracked id is passed to StopVOICE, including -1 when no voice is tracked.
		CommonAudio.StopVOICE (m_PlayVoiceID);
		m_PlayVoiceID = -1;
	}

	/// <summary>
	/// Runs every frame until StopAllCoroutines. A change of centered index updates the scroll
	/// button, resets the idle timer and restarts the voice. Dragging also resets the timer.
	/// </summary>
	IEnumerator UnitPageUpdate ()
	{
		//処理開始時に今の日時をlast_banner_moveに入れる
		DateTime last_banner_move = DateTime.Now;
		int prev_page_index = -1;
		while (true) {
			//イベントガチャの5秒更新処理
			int index = m_GridItemList.GetCenterObjectIndex ();
			if (index != prev_page_index) {
				m_ScrollButton.Update (index);
				prev_page_index = index;
				last_banner_move = DateTime.Now;
				
				StopVoice ();
				PlayUnitVoice (index);  //台詞の再生
			}
			if (m_ScrollView.isDragging) {
				last_banner_move = DateTime.Now;
			} else {
				TimeSpan sub = DateTime.Now - last_banner_move;
				//指定時間（5秒）を超えて、まだVoiceが再生中ではない、かつスクロールしていない時
				if (sub.TotalSeconds > 5 && !CommonAudio.isPlayVOICE (m_PlayVoiceID)) {
					m_GridItemList.Next (true);
				}
			}
			
			yield return null;
		}
	}

	//バナーページのバナーにキャラクター立ち絵が使われている場合、そのキャラクターの台詞(キャラクターボイス)を再生する
	void PlayUnitVoice(int index)
	{
		if (!m_IsPlayVoice) { //バナーページのVoiceのフラグが無効なら再生しない
			return;
		}

		if (m_EventGachaList == null) {
			return;
		}
		
		//パーツ情報が受け取れていなければ台詞再生は行わない
		if (m_EventGachaList.parts == null) {
			return;
		}
		
		//念のため
		if (index < 0 || index >= m_EventGachaList.parts.Length) {
			return;
		}

		//パーツの種類(type)が1の時のみ再生する
		if (m_EventGachaList.parts [index].type != 1) {
			return;
		}

		//台詞が再生中ならば台詞は上手く重ならないため、再生しない
		if (CommonAudio.isPlayVOICE (m_PlayVoiceID)) {
			return;
		}

		// Skips the voice while a ChatMenu instance exists and its object is active.
		if (MenuBaseManagerSingleton<ChatMenu>.hasInstance != null && MenuBaseManagerSingleton<ChatMenu>.hasInstance.gameObject.activeSelf) {
			// チャット音声と被るので鳴らさない
			return;
		}

		// The returned id is kept so StopVoice and isPlayVOICE refer to this voice.
		m_PlayVoiceID = m_AdPages [index].PlayVoice ();
	}
	
	//金額指定ガチャ実行ボタン
	void ClickGachaButton(GachaListContainer gacha_list, System.Action gacha, MenuBase shop_ret)
	{
		// A null list returns without any popup; EventGacha shows its own error for that case.
		if (gacha_list == null) {
			return;
		}
		
		//現在所持しているジュエルが値を下回っていたら
		if (dataContainer.UserBase.juel < gacha_list.value) {
			
			new PopupMessage.Builder ()
				.setText ("[000000]ジュエルが不足しています。\n購入しますか？\n\n[ff0000]現在の所持ジュエル："+dataContainer.UserBase.juel+"個")
					.addButton (PopupButton.typeNo)
					.addButton (PopupButton.typeYes, (x) => {
						x.close();

						//ショップに飛ばしてる
						MyPageTransControl.Instance.Trans("ShopMenu");
					})
				.open();
		}
		
		//現在所持しているジュエルがガチャを行うのに足りている場合
		else {
			new PopupMessage.Builder ()
				.setTitle ("召喚確認")
				.setText ("[ff0000]" + gacha_list.name + "[000000]をしますか？" + "\n[ff0000]ジュエル" + gacha_list.value + "個[000000]必要")
					.addButton(PopupButton.typeNo)
					.addButton(PopupButton.typeYes, (x) => {
						// The popup is closed before the gacha delegate runs.
						x.close();

						//ガチャを実行
						gacha();
					})
				.open();
		}
	}

	void RunGacha(int gacha_list_id, int amount, System.Action run_gacha_response)
	{
		System.Action result = null;
		result = delegate
		{
			WaitIcon.Go(0.8f);

			// Called with the server response: it stores the result cards, copies the new jewel
			// and money values, updates UserBase, marks the card list for reload, preloads card
			// images, then runs run_gacha_response.
			System.Action<RunGachaResponse> done = delegate(RunGachaResponse runGachaRes) {

				//ガチャを引いた結果のカード
				dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
				// Only the first UserBase entry of the response is read.
				dataContainer.GachaNewJuel = runGachaRes.UserBase[0].juel;
				dataContainer.GachaNewMoney = runGachaRes.UserBase[0].money;

				//ガチャを引いた結果からUserBase情報を更新
				dataContainer.SetUserBase(runGachaRes.UserBase[0]);

				//ユーザーカードのデータ再取得フラグ
				dataContainer.IsReloadUserCardList = true;

				//覚醒カードの調整
				dataContainer.AdjustGachaAwake();

				//ガチャ演出で必要になるリソースを先にダウンロードしておく
				//下位のコンポーネントからSendMessageでCallUnityしたら機能しないのでこういう使い方
				AssetBundleLoader abl_pre = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
				AssetBundleLoader abl = GameObject.Instantiate(abl_pre) as AssetBundleLoader;

				// One image URL per result card, in result order, passed to the preloading
				// AssetBundleLoader.
				string[] m_image_url = new string[dataContainer.GachaResultList.Length];
				for(int i = 0; i < dataContainer.GachaResultList.Length; i++)
				{
					m_image_url[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
				}

				abl.LoadAssetBundles(m_image_url, 0, true);

				//ガチャ実行後に行う処理
				run_gacha_response();
			};
			
			MyPageConnectAPI.RunGacha.Request(gacha_list_id, amount, done);
		};
		result ();
	}

	//金額指定ガチャ
	void EventGacha(GachaListContainer gacha_list, int amount)
	{
		//ガチャが見つからなかったら
		if (gacha_list == null) {
			new PopupMessage.Builder ()
				.setText ("エラーが発生しました。")
				.addButton (PopupButton.typeOk)
				.open ();
			return;
		}

		//現在所持しているジュエルから消費予定のジュエルを引く
		int prev_juel = dataContainer.UserBase.juel - gacha_list.value;

		//現在所持しているマネー(消費なし)
		int prev_money = dataContainer.UserBase.money;
		
		System.Action run_gacha_response = delegate
		{
			//ガチャ実行前に計算した数値を設定する
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;

			System.Action return_act = delegate
			{
				MyPageTransControl.Instance.Back();
			};
			
			// A retry from the result screen goes through the same jewel check and confirmation,
			// and runs EventGacha again with the same list and amount.
			System.Action retry = delegate
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				LotoMenuResultList lms = LotoMenuResultList.GetInstance();

				//再挑戦時も確認ポップアップを出してからガチャを実行する
				ClickGachaButton(gacha_list, delegate{ EventGacha( gacha_list, amount); }, lms);
			};
			
			System.Action ガチャ結果終了したら呼ばれる = delegate
			{
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);  //画面を白で塗っている
				FadeManager.Instance.Wait(false);

				StopVoice();
				m_IsPlayVoice = false;
				// Passes Back as the return action, the retry delegate and the rarest result card
				// to the animation menu.
				MyPageTransControl.Instance.Trans("LotoAnimMenu",new MyPageTransControl.LOTO_ANIM_INFO(return_act, LotoMenuResultList.ResultType.Event, LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest(dataContainer.GachaResultList), retry));
			};
			
			// The transition delegate is handed to GetMyPage, which receives it as its callback.
			LotoMenu.GetInstance().GetMyPage(ガチャ結果終了したら呼ばれる);
		};

		//ガチャ実行用APIを動かし、結果を受け取ったらrun_gacha_responseを実行する
		RunGacha(gacha_list.gacha_id, amount, run_gacha_response);
	}
	
	void LoadXml(System.Action complete)
	{
		System.Action get_xml = null;
		// get_xml refers to itself so PopupError.GetHandler can reissue the same request.
		get_xml = delegate
		{
			WaitIcon.Go (0.8f);
			
			dataContainer.Cm.setTask (dataContainer.Con.GetLayoutXml ("Loto/LotoMenuEvent.xml", delegate(GetLayoutXmlResponse GetLayoutXmlRes) {
				// Rescode 0 parses the XML; any other code falls back to DefaultAtlasSetting;
				// complete runs in both cases.
				if (GetLayoutXmlRes.Rescode == 0) {
					DecompressXmlVer_0_1 (GetLayoutXmlRes.XmlData);
				} else {
					DefaultAtlasSetting ();
				}
				
				if (complete != null) {
					complete ();
				}
			}, PopupError.GetHandler (get_xml), delegate {}, WaitIcon.Progress));
		};
		get_xml ();
	}


	//xmlの取得に失敗した時用
	void DefaultAtlasSetting ()
	{
		//m_SpriteAssetsにspriteの設定を登録する
		m_SpriteAssets = new List<SpriteAsset> ();
		// RightBanner and the ad pages use LotoMenu's atlas 0, and both summon buttons use
		// "Loto_Bundle_Common".
		m_SpriteAssets.Add (new SpriteAsset ("RightBanner", LotoMenu.GetInstance().GetLotoAtlas(0).name, "tx_g_event_mozi"));  //右バナー
		m_SpriteAssets.Add (new SpriteAsset ("Summon1", "Loto_Bundle_Common", "tx_g_gacya_btn_event01"));
		m_SpriteAssets.Add (new SpriteAsset ("Summon10", "Loto_Bundle_Common", "tx_g_gacya_btn_event02"));
		m_AdPageAtlasName = LotoMenu.GetInstance().GetLotoAtlas(0).name;
	}
	
	static string GetAttributeValue (XmlNode xn, string name)
	{
		XmlAttribute attr = xn.Attributes [name];
		// Returns null for a missing attribute, which callers treat differently from an empty
		// value.
		return attr == null ? null : attr.Value;
	}

	void DecompressXmlVer_0_1 (string xml_text)
	{
		XmlDocument document = new XmlDocument ();
		// With no resolver, no external resources are fetched while the document is parsed.
		document.XmlResolver = null;
		document.LoadXml (xml_text);
		XmlElement documentElement = document.DocumentElement;

		//<Layout>タグを取ってくる
		XmlNodeList xmlNodeList = documentElement.GetElementsByTagName("Layout");

		XmlNode optionLayout = null;

		//<Layout>タグを1つずつ精査
		foreach (XmlNode xmlNode in xmlNodeList) {

			//<Layout>タグに子要素がなかったら
			if (!xmlNode.HasChildNodes) {
				continue;
			}

			//<Layout>タグから、gacha_idのバリューを取得
			XmlNode attrs = xmlNode.Attributes["gacha_id"];
			if (attrs == null) {
				continue;
			}
			
			// int.Parse throws on a value that is not an integer.
			int gacha_id = int.Parse (attrs.Value);

			//gacha_idが-1だったら
			if (gacha_id == -1) {
				//まだ対象が決まっていなければ、この<Layout>タグを使う
				if (optionLayout == null) {
					optionLayout = xmlNode;
				}
			}
			
			//gacha_idが-1以外なら、表示中のガチャと一致する<Layout>タグを使う
			else {
				if (m_EventGachaList.gacha_id == gacha_id || m_Event10GachaList.gacha_id == gacha_id) {
					optionLayout = xmlNode;
				}
			}
		}
		
		//該当する<Layout>タグがなければデフォルト設定を使う
		if (optionLayout == null) {
			DefaultAtlasSetting ();
			return;
		}

		//spriteが管理している名前を格納するリストを作成
		m_SpriteAssets = new List<SpriteAsset> ();

		{
			//<Sprite>タグを取ってくる
			XmlNodeList xn_list = optionLayout.SelectNodes ("Sprite");
			
			foreach (XmlNode xn in xn_list) {
				string game_object = GetAttributeValue (xn, "game_object"); //objectからgameobjectというvalueの文字列を取得

				//対応しているgame_objectが無い時はスキップする
				if (game_object == null || !m_Sprites.ContainsKey (game_object)) {
					continue;
				}

				string atlas_name = GetAttributeValue (xn, "atlas"); //objectからatlasというvalueの文字列を取得
				// A missing atlas attribute skips the entry, while an empty one means LotoMenu's
				// atlas 0.
				if (atlas_name == null) {
					continue;
				} else if (atlas_name == string.Empty) {
					atlas_name = LotoMenu.GetInstance().GetLotoAtlas(0).name;
				}

				string sprite_name = GetAttributeValue (xn, "sprite_name"); //objectからsprite_nameというvalueの文字列を取得
				if (sprite_name == null) {
					continue;
				}

				m_SpriteAssets.Add (new SpriteAsset (game_object, atlas_name, sprite_name));
			}

			//<Atlas>タグを取ってくる
			xn_list = optionLayout.SelectNodes ("Atlas");
			foreach (XmlNode xn in xn_list) {
				string game_object = xn.Attributes ["game_object"].Value;
				string atlas_name;
				// Only the "GachaAdPage" entry is used; any other game_object value moves on to
				// the next tag.
				switch (game_object) {
					case "GachaAdPage": {
						//該当するバリューのatlasを持ってきている
						atlas_name = xn.Attributes["atlas"].Value;
						if (string.IsNullOrEmpty(atlas_name)){
							m_AdPageAtlasName = LotoMenu.GetInstance().GetLotoAtlas(0).name;
						}
						else{
							m_AdPageAtlasName = atlas_name;
						}
						break;
				    }

					default: {
					continue;
				    }
				}
			}
		}
	}
}
