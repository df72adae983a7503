/*
 * Runs the summon (loto) menu as a singleton manager, from the server gacha list to opening the
 * first submenu. Initialize calls InitLoad, which calls GetGachaList. That request fills the
 * shared dataContainer (gacha list sorted by priority, limit entries, parts, friend points) and
 * then calls LoadXml. LoadXml fetches LotoMenu.xml, turns it into tab, prefab, web-view and loto
 * data, loads the atlas bundles one at a time and picks the first submenu. IsInitializeEnd reports
 * completion only after m_LoadState reaches FINISH and the atlas loads have called back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

public class LotoMenu : MenuBaseManagerSingleton<LotoMenu>
{
	#region enum
	/// <summary>
	/// NON until InitLoad finds the connection complete, then REQUEST while waiting, and FINISH
	/// once the layout XML is parsed. CANCEL follows any other reply code from either request; the
	/// 9001 and 9002 replies in GetGachaList leave the state at REQUEST.
	/// </summary>
	private enum LoadState : int
	{
		NON = 0,
		REQUEST,
		FINISH,
		CANCEL,
	}

	/// <summary>
	/// Menu category used to pick the first submenu; ConvertGachaType2LotoType maps the server
	/// gacha type ints onto these values.
	/// </summary>
	public enum Type : int
	{
		NON = 0,
		FRIEND,
		RARE,
		EVENT,
		TICKET, //交換所
		TUTORIAL,
		KILLER, //キラー
		SCRATCH,	//スクラッチ
		LIMIT,
		MEDAL, //メダルガチャ/メダルトレード
		ARMY, //軍ガチャ

		ELEMENT, //エレメントスタートダッシュ
		STEPUP, // ステップアップガチャ
		BEGINNER_SU, // ビギナーズステップアップガチャ
	}

	// 限定タブのサーバーガチャタイプ (1回 / 10連); ints, as LotoData.type and gacha_type are
	public static class TYPE
	{
		/// <summary>
		/// ConvertGachaType2LotoType maps all six of these values to Type.LIMIT.
		/// </summary>
		public const int BEGINNER1 = 20;	// ビギナーガチャ
		public const int BEGINNER10 = 21;
		public const int ADVANCE1 = 22;		// アドバンスガチャ
		public const int ADVANCE10 = 23;
		public const int LIMIT1 = 30;		// 限定ガチャ
		public const int LIMIT10 = 31;
	}

	// サーバーガチャタイプ
	public enum LotoType : int
	{
		/// <summary>
		/// 14 maps to Type.SCRATCH, and 26 and 27 map to Type.STEPUP, in ConvertGachaType2LotoType.
		/// </summary>
		Scratch10 = 14,
		StepUp = 26,
		StepUp10 = 27,
	}

	// スクラッチの素材 (None is a panel with no item)
	public enum LotoMaterialType : int
	{
		None = -1,
	}

	/// <summary>
	/// Holds the first menu asked for through the static SetFirstMenu overloads; the default is
	/// Type.NON with id -1.
	/// </summary>
	private class ReserveParam
	{
		public Type m_GachaType;
		public int m_GachaID;

		public ReserveParam() : this(Type.NON, -1)
		{}

		public ReserveParam(Type gacha_type, int gacha_id)
		{
			m_GachaType = gacha_type;
			m_GachaID = gacha_id;
		}
	}
	#endregion enum
	#region member
	public int MyArmyIndex = -1;
	public int MyArmyType  = -1;

	private LoadState m_LoadState;

	private ReserveParam m_ReserveParam;

	[SerializeField]
	private GameObject MyLotoTopPartsPrefab;
	private LotoMenuTopParts m_TopParts;

	/// <summary>
	/// m_Keys keeps atlas names in load order so GetLotoAtlas(int) can index them, and m_Atlas
	/// looks atlases up by name. Awake and LoadXml both create the two afresh.
	/// </summary>
	private List<string> m_Keys;
	private Dictionary<string, UIAtlas> m_Atlas;

	/// <summary>
	/// Set only by the completion callback passed to AssetBundleLoad; IsInitializeEnd waits on it
	/// after the state reaches FINISH.
	/// </summary>
	private bool m_IsAssetBundleLoadEnd;

	// 最初の画面に出すガチャ
	private GachaListContainer m_DefaultGacha;
	#endregion member
	#region property
	/// <summary>
	/// Index 0 is the first atlas registered after the last reset; an index past m_Keys.Count
	/// throws from the List indexer.
	/// </summary>
	public UIAtlas GetLotoAtlas(int index = 0){
		return GetLotoAtlas(m_Keys[index]);
	}
	/// <summary>
	/// Returns null for an unknown name instead of throwing.
	/// </summary>
	public UIAtlas GetLotoAtlas(string key){
		UIAtlas ret;
		if(!m_Atlas.TryGetValue(key, out ret)){
			return null;
		}
		return ret;
	}
	public int  m_FriendPoint		{get; set;}
	public bool m_FrameOutEnd		{get; private set;}
#endregion property
	#region public_method
	public LotoMenuTopParts GetTopParts(){ return m_TopParts; }

	public bool MyListRenew = false;
	/// <summary>
	/// With a cached list, no renew flag and an active object, the request is skipped and LoadXml
	/// runs on the data already held.
	/// </summary>
	public void GetGachaList()
	{
		if (!MyListRenew && dataContainer.GachaList != null
		    && this.gameObject.activeSelf) {
			LoadXml();
			TopNews.close();
			return;
		}
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(dataContainer
		                         .Con
		                         .GetGachaListEx
		                         (
		response => {
	
			dataContainer.Cm.finish();
			Debug.Log("GetGachaList Complete.\n");
			int rescode = response.Rescode;
			// Cleared on every reply, so later calls use the cache unless a caller sets the flag
			// again.
			MyListRenew = false;
		switch(rescode)
		{
		// Both codes show a popup whose OK changes scene (9001 to MyPage, 9002 to Title);
		// m_LoadState stays REQUEST, so IsInitializeEnd keeps returning false.
		case 9001:
		{
			WaitIcon.Stop();
			string errorMsg = "新しい配信データがあります。\nロードするためにホームに戻ります。";
			Action<PopupMessage> ok_act = (x) => {
				MainMenu.GetInstance().ChangeSceneFade("MyPage");
				x.close();
			};
			new PopupMessage.Builder().setText(errorMsg).addButton(PopupButton.typeOk, ok_act).open();
			break;
		}
		case 9002:
		{
			WaitIcon.Stop();
			string errorMsg = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
			Action<PopupMessage> ok_act = (x) => {
				MainMenu.GetInstance().ChangeSceneFade("Title");
				x.close();
			};
			new PopupMessage.Builder().setText(errorMsg).addButton(PopupButton.typeOk, ok_act).open();
			break;
		}
		case 0:
			// Entries with gacha_limit below zero get no limit record, while a limit of 0 is still
			// recorded.
			dataContainer.GachaList = response.GachaList.ToArray();
			dataContainer.GachaLimitList = new List<UserLimitData>();
			for(int i = 0; i < dataContainer.GachaList.Length; i++){
				GachaListContainer list = dataContainer.GachaList[i];
				//リミット数数量無は除く
				if(list.gacha_limit < 0) continue;
				
				UserLimitData limitData = new UserLimitData();
				limitData.SetUserLimitContainer(list.gacha_id, list.gacha_time_limit);
				dataContainer.GachaLimitList.Add(limitData);
			}
			
			dataContainer.ShopSaleMode = response.ShopSaleMode;
			
			// Sorts into descending priority so that later Array.Find calls return the
			// highest-priority match.
			Array.Sort(dataContainer.GachaList, GachaListSort);
			dataContainer.GachaParts = response.GachaParts.ToArray();
			
			m_FriendPoint = response.FriendPoint;
			
			// The bundle hash table is updated before LoadXml, because LoadXml starts the bundle
			// loads.
			AssetBundleData.CheckAndUpdateBundleHashTbl(response.UrlList);

			LoadXml();
			break;
		default:
			WaitIcon.Stop();
			// CANCEL makes IsInitializeCancel return true.
			m_LoadState = LoadState.CANCEL;
			PopupError.Open(null, null);
			break;
			}
		TopNews.close();

		},
		PopupError.GetHandler(GetGachaList)
		)
		);
	}

	/// <summary>
	/// On success the XML is parsed, the atlas collections are reset and the bundle loads start
	/// without waiting. The first menu is then chosen from the freshly parsed data and FINISH is
	/// set; IsInitializeEnd still waits for the bundle flag.
	/// </summary>
	public void LoadXml()
	{
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(dataContainer
		                         .Con
		                         .GetLayoutXml
		                         ("LotoMenu.xml", 
		response => {
		switch(response.Rescode)
		{
		case 0:
			DecompressSwitching(response.XmlData);
			
			// Atlases from an earlier load are dropped here, so Begin passes only this load's
			// atlases to the top parts.
			m_Keys = new List<string>();
			m_Atlas = new Dictionary<string, UIAtlas>();
			
			AssetBundleLoad(
				()	=>{ m_IsAssetBundleLoadEnd = true;
					}
					);
			
			// 最初に表示するMenuの設定
			this.SetFirstMenu();
			m_LoadState = LoadState.FINISH;
			break;
		default:
			m_LoadState = LoadState.CANCEL;
			break;
		}
		},PopupError.GetHandler(LoadXml)));
	}
	#endregion public_method
	#region static_method
	public static LotoMenu GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Manager/LotoManager");
	}

	/// <summary>
	/// Example: 27 converts to Type.STEPUP before it is stored.
	/// </summary>
	public static void SetFirstMenu(int gacha_type, int gacha_id = -1)
	{
		Type gacha_type_enum = ConvertGachaType2LotoType(gacha_type);
		SetFirstMenu(gacha_type_enum, gacha_id);
	}

	/// <summary>
	/// Stored on the singleton; only the tutorial branch of the private SetFirstMenu reads it, and
	/// that runs inside LoadXml's reply, so it must be set before then.
	/// </summary>
	public static void SetFirstMenu(Type gacha_type, int gacha_id = -1)
	{
		GetInstance().m_ReserveParam = new ReserveParam(gacha_type, gacha_id);
	}

	/// <summary>
	/// Any type not listed, 0 included, falls back to RARE; for example 101 gives MEDAL and 8 gives
	/// RARE. Type 10 gives TUTORIAL, for which SetFirstMenuAtType opens no menu.
	/// </summary>
	private static Type ConvertGachaType2LotoType(int gacha_type)
	{
		switch(gacha_type)
		{
		case 1:
		case 2:
			return Type.FRIEND;
		case 3:
		case 4:
			return Type.RARE;
		case 5:
		case 6:
			return Type.EVENT;
		case 7:
			return Type.TICKET;
		case 10:
			return Type.TUTORIAL;
		case 11:
		case 12:
			return Type.KILLER;
		case 13:
		case 14:
			return Type.SCRATCH;
		case 20:
		case 21:
		case 22:
		case 23:
		case 30:
		case 31:
			return Type.LIMIT;
		case 101:
		case 102:
		case 103:
			return Type.MEDAL;
		case 24:
		case 25:
			return Type.ARMY;
		case 28:
		case 29:
			return Type.ELEMENT;
		case 26:
		case 27:
			return Type.STEPUP;
		case 32:
		case 33:
			return Type.BEGINNER_SU;
		default:
			return Type.RARE;
		}
	}
	
	public bool IsOpenAlretMessageWindow()
	{
		if(0 < PopupBase.PopupBaseTotal())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Collects the loto entries with this group and type, then the gacha list entries whose id
	/// matches any of them. It succeeds only when exactly one gacha matches; two matches return
	/// false with gacha_data null. In this code only DecompressXmlVer_0_2 fills LotoDatas.
	/// </summary>
	public static bool TryOnceLotoData(int type, int group, out GachaListContainer gacha_data)
	{
		gacha_data = null;
		List<LotoMenuDataContainers.LotoData> loto_data = dataContainer.LotoDatas.FindAll((x) => 
			{
				return x.groupId == group && x.type == type;
			});

		GachaListContainer[] arr = Array.FindAll(dataContainer.GachaList, (x) =>
			{
				return loto_data.Exists((y) => 
					{
						return y.id == x.gacha_id;
					});
			});

		if(arr != null && arr.Length == 1)
		{
			gacha_data = arr[0];
		}

		return (gacha_data != null);
	}

	/// <summary>
	/// Equal juel and price count as enough; for example, 50 juel and a price of 50 show the
	/// confirmation. On shortage, Yes closes the popup and calls shop_ret if it is given. Otherwise
	/// Yes closes the popup and then runs gacha.
	/// </summary>
	public void ClickGachaButton(GachaListContainer gacha_list, System.Action gacha, System.Action shop_ret)
	{
		if(dataContainer.UserBase.juel < gacha_list.value)
		{
			new PopupMessage.Builder().
				setText("[000000]ジュエルが不足しています。\n購入しますか？" +
				        "\n\n[ff0000]現在の所持ジュエル：" +dataContainer.UserBase.juel+"個")
				.addButton(PopupButton.typeNo, null)
				.addButton(
				PopupButton.typeYes,
				(x) => {
				x.close();
				if (shop_ret != null) {
					shop_ret();
				}
			})
				.open();
		}
		else
		{
			new PopupMessage.Builder().
				setTitle("召喚確認 ").
				setText("[ff0000]" +gacha_list.name + "[000000]をしますか？" +
				        "\n[ff0000]ジュエル" +gacha_list.value +"個[000000]必要")
				.addButton(PopupButton.typeNo, null)
				.addButton(				
				PopupButton.typeYes,
				(x) => {
				x.close();
				gacha();
			}).open();
		}
	}

	/// <summary>
	/// Chains the UserCardList request after the GetMyPage reply, then stops the wait icon and runs
	/// next_act if it is not null.
	/// </summary>
	public void GetMyPage(Action next_act = null)
	{
		int prev_juel = dataContainer.UserBase.juel;
		int prev_money = dataContainer.UserBase.money;
		//gachaで増えたものを反映
		MyPageConnectAPI.GetMyPage.Request((x) =>{
			// Writes back the juel and money read before the request, so these two fields keep
			// their earlier values after the reply.
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;
		
			MyPageConnectAPI.UserCardList.Request((y) =>
			{
				WaitIcon.Stop();
				if(next_act != null)
				{
					next_act();
				}
			});
		});
	}
	#endregion public_method
	#region private_method
	private int GachaListSort(GachaListContainer l, GachaListContainer r)
	{
		return r.priority - l.priority;
	}

	/// <summary>
	/// Does nothing until the connection is complete; the state stays NON, so IsInitializeEnd calls
	/// this again.
	/// </summary>
	private void InitLoad()
	{
		//接続完了
		if(dataContainer.Cm.isConnectComplete()){
			m_LoadState = LoadState.REQUEST;
			GetGachaList();
		}

	}

	/// <summary>
	/// GachaParts must have at least one entry, because its first url heads the list ahead of the
	/// three fixed bundle paths.
	/// </summary>
	private void AssetBundleLoad(Action complete)
	{
		List<string> list = new List<string>();
		list.Add(dataContainer.GachaParts[0].url);
		list.Add("LotoImage/Loto_Bundle_Common");
		list.Add("LotoImage/Loto_Bundle_medal");
		list.Add("LotoImage/TicketTrade/Trade");
		
		LoadStart(list, complete);
	}
	
	/// <summary>
	/// Loads the head of the list and, in its callback, removes it and calls this method again, so
	/// bundles load strictly one after another and the caller's list is emptied. An empty list
	/// returns without calling complete or base.Initialize.
	/// </summary>
	private void LoadStart(List<string> asset_bundle_file_names,
	                       System.Action complete)
	{
		//安全対策
		if(asset_bundle_file_names.Count == 0)
		{
			return;
		}
		
		AssetBundleLoadAuto.GetInstance			(null).LoadStartDefaultRetry
				(
				asset_bundle_file_names[0],
				asset => {
					// The asset must be a GameObject; a repeated asset name keeps the first atlas
					// but is still removed from the list.
					GameObject go = (GameObject)asset;
					UIAtlas atlas = go.GetComponent<UIAtlas>();

					if(!m_Atlas.ContainsKey(asset.name))
					{
						m_Keys.Add(asset.name);
						m_Atlas.Add(asset.name, atlas);
					}

					asset_bundle_file_names.RemoveAt(0);

					//終了判定
					if(asset_bundle_file_names.Count == 0){
						if(complete != null){
							complete();
						}
						
						//initialize完了
						base.Initialize();
					}
					else{
						LoadStart(asset_bundle_file_names, complete);
					}
				},
				false, true
				);
	}

	private void SetFirstMenu()
	{
		// When the GachaTop flag is false and no tutorial is running, the rare menu opens with no
		// gacha id.
		bool tutorial = MyPageTutorialData.Get		(
			         		MyPageTutorialData.TutorialType.GachaTop
			         		);
		if(!tutorial && !MyPageTutorialManager.IsTutorial())
		{
			this.SetFirstMenu((MenuBase)LotoMenuRare.GetInstance());
		}
		else{
			// This branch reads m_ReserveParam without a null check, so a reservation must have
			// been set before this runs; without a default gacha the rare tab is the fallback.
			int default_gacha_type = m_DefaultGacha != null ? m_DefaultGacha.gacha_type : 0;
			int gacha_id = m_DefaultGacha != null ? m_DefaultGacha.gacha_id : -1;
			
			// Order of choice: the reserved id first, then the first gacha (highest priority)
			// whose converted type equals the reserved type, then m_DefaultGacha. For example, a
			// reservation of (STEPUP, -1) with no gacha id -1 in the list picks the top-priority
			// type 26 or 27 entry.
			GachaListContainer gacha_data = 
				Array.Find(dataContainer.GachaList, (x) =>{ return x.gacha_id == m_ReserveParam.m_GachaID;});
			if(gacha_data != null){
				default_gacha_type = gacha_data.gacha_type;
				gacha_id = gacha_data.gacha_id;
			}
			else{
				gacha_data = 
					Array.Find(dataContainer.GachaList, (x) =>{ return ConvertGachaType2LotoType(x.gacha_type) == m_ReserveParam.m_GachaType;});
				if(gacha_data != null){
					default_gacha_type = gacha_data.gacha_type;
					gacha_id = gacha_data.gacha_id;
				}
			}
			
			SetFirstMenuAtType(ConvertGachaType2LotoType(default_gacha_type), gacha_id);
		}
	}

	/// <summary>
	/// Each type opens its own submenu singleton. TUTORIAL leaves the menu stack untouched, TICKET
	/// ignores gacha_id, and RARE and NON reach the default rare menu.
	/// </summary>
	private void SetFirstMenuAtType(Type type, int gacha_id = -1)
	{
		Debug.Log("First Gacha Type = " + type);
		switch(type)
		{
		case Type.FRIEND:
			this.SetFirstMenu((MenuBase)LotoMenuFriend.GetInstance(gacha_id));			
			break;
			
		case Type.EVENT:
			this.SetFirstMenu((MenuBase)LotoMenuEvent.GetInstance(gacha_id));			
			break;
			
		case Type.TICKET:
			this.SetFirstMenu((MenuBase)LotoMenuTrade.GetInstance());			
			break;
			
		case Type.TUTORIAL:
			break;
			
		case Type.KILLER:
			this.SetFirstMenu((MenuBase)LotoMenuKiller.GetInstance(gacha_id));			
			break;
			
		case Type.SCRATCH:
			this.SetFirstMenu((MenuBase)LotoMenuScratch.GetInstance(gacha_id));			
			break;

		case Type.LIMIT:
			this.SetFirstMenu((MenuBase)LotoMenuLimit.GetInstance(gacha_id));			
			break;

		case Type.MEDAL:
			this.SetFirstMenu((MenuBase)LotoMenuMedal.GetInstance(gacha_id));			
			break;

		case Type.ARMY:
			this.SetFirstMenu((MenuBase)LotoMenuArmy.GetInstance(gacha_id));			
			break;
				
		case Type.STEPUP:
			this.SetFirstMenu((MenuBase)LotoMenuStepUp.GetInstance(gacha_id));			
			break;
		
		case Type.ELEMENT:
			this.SetFirstMenu((MenuBase)LotoMenuElement.GetInstance(gacha_id));			
			break;
			
		case Type.BEGINNER_SU:
			this.SetFirstMenu((MenuBase)LotoMenuBeginnerSU.GetInstance(gacha_id));			
			break;

		default:
			this.SetFirstMenu((MenuBase)LotoMenuRare.GetInstance(gacha_id));			
			break;
		}
	}

	/// <summary>
	/// Clears any open menus before opening the chosen one.
	/// </summary>
	private void SetFirstMenu(MenuBase menu)
	{
		MenuClear();
		SetOpenMenu(menu, true);
	}

	/// <summary>
	/// Returns false before the list is loaded, so XML entries parsed then are all dropped.
	/// </summary>
	private bool isActiveGachaId(int id)
	{
		if(dataContainer.GachaList == null) return false;
		return Array.Exists(dataContainer.GachaList, (x) => {return x.gacha_id == id;} );
	}
	#endregion private_method
	#region Decompress
	/// <summary>
	/// The version is read with the invariant culture; for example "0.15" goes to the 0.1 parser
	/// and "0.2" to the 0.2 parser. A missing Version element throws a NullReferenceException.
	/// </summary>
	private void DecompressSwitching(string xml_text){
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		
		XmlElement root = doc.DocumentElement;
		//バージョンを取る
		string str_ver = root["Version"].InnerText;
		float ver = float.Parse(str_ver, CultureInfo.InvariantCulture);
		if(ver < 0.2f){
			DecompressXmlVer_0_1(xml_text);
		}else{
			DecompressXmlVer_0_2(xml_text);
		}
	}

	/// <summary>
	/// Reads Tab elements at any depth under the root; each needs a gachaid that is in the current
	/// gacha list. A missing attribute leaves the LotoTab default in place. Only LotoTabs is
	/// replaced here.
	/// </summary>
	private void DecompressXmlVer_0_1(string xml_text)
	{
		//XMLの読み込み
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		
		XmlElement root = doc.DocumentElement;
		XmlNodeList list = root.GetElementsByTagName("Tab");
		
		List<LotoMenuDataContainers.LotoTab> tab = new List<LotoMenuDataContainers.LotoTab>();
		for(int i = 0; i < list.Count; i++)
		{
			XmlNode node = list[i];
			XmlNode gachaid = node.Attributes["gachaid"];
			if(gachaid == null) continue;

			int res_gacha_id = int.Parse(gachaid.Value);
			//アクティブではない(表示されていない)なら、保持しない
			if(!isActiveGachaId(res_gacha_id)){
				continue;
			}

			LotoMenuDataContainers.LotoTab l = new LotoMenuDataContainers.LotoTab();
			l.id = res_gacha_id;
						
			XmlNode name = node.Attributes["name"];
			if(name != null) l.tabName = name.Value;
			
			XmlNode onImage = node.Attributes["onImage"];
			if(onImage != null) l.onImage = onImage.Value;
		
			XmlNode offImage = node.Attributes["offImage"];
			if(offImage != null) l.offImage = offImage.Value;
		
			XmlNode closeImage = node.Attributes["closeImage"];
			if(closeImage != null) l.closeImage = closeImage.Value;
			
			XmlNode atlas = node.Attributes["atlas"];
			if(atlas != null) l.atlas = atlas.Value;
			
			XmlNode deco = node.Attributes["deco"];
			if(deco != null) l.deco = deco.Value;
			
			XmlNode weight = node.Attributes["weight"];
			if(weight != null) l.weight = int.Parse(weight.Value);

			tab.Add(l);
		}
		
		dataContainer.LotoTabs = tab.ToArray();
	}

	/// <summary>
	/// Each LotoData element needs an id in the current list and a type attribute. A missing group
	/// gives -1, while a group that fails to parse gives 0, because TryParse writes 0 on failure.
	/// </summary>
	private void DecompressXmlVer_0_2(string xml_text)
	{
		//XMLの読み込み
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		
		XmlElement root = doc.DocumentElement;
		XmlNodeList list = root.GetElementsByTagName("LotoData");
		
		List<LotoMenuDataContainers.LotoTab> tab = new List<LotoMenuDataContainers.LotoTab>();
		List<LotoMenuDataContainers.LotoPrefab> prefab = new List<LotoMenuDataContainers.LotoPrefab>();
		List<LotoMenuDataContainers.LotoWebView> web_view = new List<LotoMenuDataContainers.LotoWebView>();
		List<LotoMenuDataContainers.LotoData> data = new List<LotoMenuDataContainers.LotoData>();
		for(int i = 0; i < list.Count; i++)
		{
			XmlNode node = list[i];
			XmlNode id = node.Attributes["id"];
			if(id == null) continue;

			int res_gacha_id = int.Parse(id.Value);
			//アクティブではない(表示されていない)なら、保持しない
			if(!isActiveGachaId(res_gacha_id)){
				continue;
			}

			XmlNode type = node.Attributes["type"];
			if(type == null) continue;
			
			int loto_type = int.Parse(type.Value);

			XmlNode groupId = node.Attributes["group"];
			int loto_group = -1;
			if(groupId != null)
			{
				int.TryParse(groupId.Value, out loto_group);
			}

			LotoMenuDataContainers.LotoData loto_data = new LotoMenuDataContainers.LotoData();

			loto_data = new LotoMenuDataContainers.LotoData();
			loto_data.id = res_gacha_id;
			loto_data.type = loto_type;
			loto_data.groupId = loto_group;
			data.Add(loto_data);

			// Tab
			XmlNode tab_node = node.SelectSingleNode("Tab");
			if(tab_node != null)
			{
				LotoMenuDataContainers.LotoTab l = new LotoMenuDataContainers.LotoTab();
				l.id = res_gacha_id;
			
				// The group is appended to the name; for example name "Step" with group 2 gives
				// "Step2", and with no group gives "Step-1".
				l.tabName = tab_node.Attributes["name"] == null ? string.Empty : string.Format("{0}{1}", tab_node.Attributes["name"].Value, loto_group);
				l.onImage = tab_node.Attributes["onImage"] == null ? string.Empty : tab_node.Attributes["onImage"].Value;
				l.offImage = tab_node.Attributes["offImage"] == null ? string.Empty : tab_node.Attributes["offImage"].Value;
				l.closeImage = tab_node.Attributes["closeImage"] == null ? string.Empty : tab_node.Attributes["closeImage"].Value;
				l.atlas = tab_node.Attributes["atlas"] == null ? string.Empty : tab_node.Attributes["atlas"].Value;
				l.deco = tab_node.Attributes["deco"] == null ? string.Empty : tab_node.Attributes["deco"].Value;
				l.weight = tab_node.Attributes["weight"] == null ? 0 : int.Parse(tab_node.Attributes["weight"].Value);

				tab.Add(l);
			}

			// Prefab
			XmlNode prefab_node = node.SelectSingleNode("Prefab");
			if(prefab_node != null)
			{
				LotoMenuDataContainers.LotoPrefab p = new LotoMenuDataContainers.LotoPrefab();
				p.id = res_gacha_id;

				p.path = prefab_node.Attributes["path"] == null ? string.Empty : prefab_node.Attributes["path"].Value;

				prefab.Add(p);
			}

			// WebView
			XmlNode web_view_node = node.SelectSingleNode("WebView");
			if(web_view_node != null)
			{
				LotoMenuDataContainers.LotoWebView w = new LotoMenuDataContainers.LotoWebView();
				w.id = res_gacha_id;

				w.url = web_view_node.Attributes["url"] == null ? string.Empty : web_view_node.Attributes["url"].Value;
				w.page = web_view_node.Attributes["page"] == null ? 0 : int.Parse(web_view_node.Attributes["page"].Value);
				
				web_view.Add(w);
			}
		}
		
		// The four containers are replaced together, so entries for dropped gachas disappear from
		// all of them.
		dataContainer.LotoTabs = tab.ToArray();
		dataContainer.LotoPrefabs = prefab;
		dataContainer.LotoWebViews = web_view.ToArray();
		dataContainer.LotoDatas = data;

		// デフォルトメインメニューの設定
		m_DefaultGacha = null;
		{
			// The absolute path matches only when the document element is named root. The first
			// GachaID whose text parses and that is in the gacha list wins, so XML order sets
			// precedence.
			XmlNodeList first_node_list = root.SelectNodes("/root/LotoFirstMenu/GachaID");
			if(first_node_list != null)
			{
				for(int i = 0; i < first_node_list.Count; i++)
				{
					XmlNode node = first_node_list.Item(i);
					int id = 0;
					if(!int.TryParse(node.InnerText, out id))
					{
						continue;
					}

					GachaListContainer gacha = Array.Find(dataContainer.GachaList, 
					                                      (GachaListContainer x) => 
					                                      {
						return x.gacha_id == id;
					});

					if(gacha == null){	// 該当がなかったら次を見る
						continue;
					}

					// メインで表示するガチャの設定完了
					m_DefaultGacha = gacha;
					break;
				}
			}

			// 該当がなかったら、順位付けに従って次を見に行く
			if(m_DefaultGacha == null)
			{
				m_DefaultGacha = SetDefaultFirstMenuPriority();
			}
		}
	}

	/// <summary>
	/// Checks the categories in this fixed order and returns the first gacha found. Because the
	/// list is sorted, that is the highest-priority gacha of the earliest category present; for
	/// example, with no 21 or 23 entries, the top type 6 gacha is chosen.
	/// </summary>
	private GachaListContainer SetDefaultFirstMenuPriority()
	{
		// メイン画面に表示するガチャを選出
		// priority順に、さまざまなタイプのガチャ制限を加えながら見る
		int[] category = new int[]{ 
			21,
			23, // リミテッドガチャ
			6, // 期間限定ガチャ
			12, // キラーダンクガチャ
			14, // スクラッチダンクガチャ
			25,
			4}; // レアガチャ
		
		GachaListContainer gacha = null;
		for(int i = 0; i < category.Length; i++)
		{
			gacha = Array.Find(dataContainer.GachaList, 
			                   (GachaListContainer x) => 
			                   {
				return x.gacha_type == category[i];
			} 
			                   );

			if(gacha == null){	// 該当がなかったら次を見る
				continue;
			}

			return gacha;
		}

		// どのガチャも選択されなかったら
		return null;
	}
	#endregion Decompress
	#region override
	/// <summary>
	/// Resetting both flags makes IsInitializeEnd wait for a fresh list, a fresh XML and fresh
	/// bundles.
	/// </summary>
	public override void Initialize()
	{
		m_LoadState = LoadState.NON;
		m_IsAssetBundleLoadEnd = false;

		InitLoad();
	}

	/// <summary>
	/// NON starts InitLoad again on each call. CANCEL returns false here and is reported through
	/// IsInitializeCancel.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		switch(m_LoadState)
		{
		case LoadState.NON:
			InitLoad();
			return false;
			
		case LoadState.REQUEST:	// 完了待ち
		case LoadState.CANCEL:
			return false;

		case LoadState.FINISH:
			break;
		}

		// AssetBundle待ち
		if(!m_IsAssetBundleLoadEnd) return false;

		return base.IsInitializeEnd();
	}

	/// <summary>
	/// Stops the wait icon left running by the requests and shows an OK-only popup.
	/// </summary>
	public override void InitializeCancel()
	{
		WaitIcon.Stop();
		new PopupMessage.Builder().setText("通信に失敗しました。").addButton(PopupButton.typeOk, null).open();
	}

	public override bool IsInitializeCancel()
	{
		if(m_LoadState == LoadState.CANCEL) return true;

		return base.IsInitializeCancel();
	}

	public override void Begin()
	{
		//FadeIn
		if(FadeManager.Instance.isActive){
			FadeManager.Instance.FadeIn(0.4f);
		}
		
		// Stops the wait icon started by GetGachaList or LoadXml.
		WaitIcon.Stop();
		
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
		BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE);

		if(m_TopParts != null){
			m_TopParts.gameObject.SetActive(true);
			// Passes the atlases loaded in the last LoadXml.
			m_TopParts.Initialize(new List<UIAtlas>(m_Atlas.Values));
		}

		base.Begin();
	}

	public override bool IsBeginEnd()
	{
		return base.IsBeginEnd();
	}

	public override void Terminate()
	{
		// The top parts are terminated before the base termination.
		m_TopParts.Terminate();
		base.Terminate();
	}

	public override void End()
	{
		// The base End runs first; the background is then enabled and the top parts hidden.
		base.End();

		BackGroundManager.EnableBG();
		this.GetTopParts().gameObject.SetActive(false);
	}

	protected override void Awake()
	{
		base.Awake();

		// 次に使うアトラスの作成
		m_Keys	= new List<string>();
		m_Atlas	= new Dictionary<string, UIAtlas>();

		// The top parts are instantiated under this object with the parent's local space
		// (worldPositionStays false) and kept inactive until Begin.
		GameObject obj = Instantiate(MyLotoTopPartsPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		obj.transform.SetParent(transform, false);
		obj.SetActive(false);
		m_TopParts = obj.GetComponent<LotoMenuTopParts>();

	}

	protected override void _OnDestroy()
	{
		// Destroys the instance made in Awake and drops both references.
		MyLotoTopPartsPrefab = null;
		if(m_TopParts != null)
		{
			Destroy(m_TopParts.gameObject);
			m_TopParts = null;
		}
	}
	#endregion override
}
