/*
 * Drives a small card widget built from a prefab. Awake gathers its sprites and labels into
 * dictionaries keyed by string, and the View methods fill them from a UserDetailCardContainer
 * through the shared _Set and then ViewIcon with a mode number. The card image is not loaded in
 * _Set. Update calls LoadImage every frame while a card is set, and LoadImage either takes the
 * texture from a static cache or starts an asset bundle loader. A static list of loading cards
 * caps how many load at once across all instances. Taps, zoom taps and long presses report
 * UnitStatsuID to callbacks the caller supplies, and SetAddParam and SetAddParams show stat
 * changes on the HP, attack and defence labels.
 */
using LitJson.CalreTo;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 表示用のカード 
/// </summary>
public class CardSmall : MonoBehaviour {
	/// <summary>
	/// Resources path that GetInstance loads on each call; the typed load returns the CardSmall
	/// component on the prefab root.
	/// </summary>
	public const string PrefabPath = "Prefabs/MyPage/Common/CardSmall";

	/// <summary>
	/// 星の表示数
	/// </summary>
	private const int StarCount = 6;

	/// <summary>
	/// ロードエフェクトの最大同時表示数
	/// </summary>
	private const int LoadingBandleMax = 5;
	

	/// <summary>
	/// 小さいサイズキャッシュ
	/// </summary>
	private static ResourceCacheManager m_CacheManager;

	/// <summary>
	/// Shared by every card: holds the GameObjects of cards whose image bundle is still loading, so
	/// LoadImage can cap concurrent loads across all instances; the first Awake creates it and
	/// LoadingCount purges destroyed entries.
	/// </summary>
	private static List<GameObject> m_LoadingList;

	/// <summary>
	/// データ
	/// </summary>
	private long UnitStatsuID;

	/// <summary>
	/// Card currently shown; null until a View method succeeds. Update and SetViewParamGroup do
	/// nothing while it is null, but SetAddParam and SetAddParams read it directly, so call them
	/// after a View method.
	/// </summary>
	private UserDetailCardContainer m_Param;

	[SerializeField]
	UITexture	m_CardImage;	//!< カード画像
	[SerializeField]
	OnClickCallAction	m_ZoomButton;	//!<　拡大ボタン

	/// <summary>
	/// SetViewParamGroup shows exactly one of the two status panels: this one for group 0 and
	/// m_Status2 for group 1.
	/// </summary>
	[SerializeField]
	GameObject m_Status1;	//!< HP Atk Def
	[SerializeField]
	GameObject m_Status2;	//!< クリティカル率 スピード 覚醒

	/// <summary>
	/// Awake overwrites the inspector value with whatever SafeGetComponent returns for this
	/// GameObject; LongPressAction installs its wrapper in reAction.
	/// </summary>
	[SerializeField]
	OnLongPress		m_LongPress;	//長押し

	/// <summary>
	/// 長押し時の処理
	/// </summary>
	private Action<long> _LongPressAction;

	/// <summary>
	/// 使用スプライト
	/// </summary>
	private Dictionary<string, UISprite> m_Sprites;
	/// <summary>
	/// 使用テキスト
	/// </summary>
	private Dictionary<string, UILabel>	m_Labels;

	/// <summary>
	/// 増減の矢印
	/// </summary>
	private GameObject[]	m_UpDownIcon;

	/// <summary>
	/// Card number of the image LoadImage last requested, or -1 when none is current; _Set resets
	/// it when the card number changes, and the error retry resets it to force a fresh load.
	/// </summary>
	private int m_LastLoadImageID =-1;

		/// <summary>
		/// ロード中の画像
		/// </summary>
	AssetBundleLoadAuto AssetBundleLoader;

	/// <summary>
	/// デッキに入っている場合
	/// </summary>
	private bool m_InDeck;
	

	/// <summary>
	/// インスタンス化
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="parent">Parent.</param>
	public static CardSmall GetInstance( Transform parent ) {
		// Each call loads the prefab and clones it, then parents the clone with zero local
		// position and unit scale so it sits at the parent's origin whatever the prefab's own
		// transform was.
		var prefab = (CardSmall)Resources.Load<CardSmall>( PrefabPath );

		var ins = (CardSmall)GameObject.Instantiate( prefab ) as CardSmall;	
		ins.transform.parent = parent;
		ins.transform.localPosition = Vector3.zero;
		ins.transform.localScale = Vector3.one;

		return ins;
	}

	/// <summary>
	/// _Set assigns card_click here, or zoom_click when there is no card_click; OnClick calls it
	/// only while NotSelectStr is empty.
	/// </summary>
	Action<long>		m_Click;	//!< これ自体が押された時

	/// <summary>
	/// 長押し時の処理
	/// </summary>
	public Action<long> LongPressAction {
		private get{ return _LongPressAction; }
		set {
			_LongPressAction = value;
			// The wrapper fires at most once: it clears reAction after running, so later presses
			// do nothing until LongPressAction is assigned again, which each View method does
			// through _Set. Assigning null still installs a wrapper, and that wrapper does
			// nothing.
			Action action = () => {
				if (_LongPressAction != null) {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					_LongPressAction(UnitStatsuID);
					m_LongPress.reAction = null;
				}
			};
			m_LongPress.reAction = action;
		}
	}

	/// <summary>
	/// 拒否状態
	/// </summary>
	/// <value><c>true</c> if reject; otherwise, <c>false</c>.</value>
	public bool Reject {
		// The reject state lives only in the active flag of the "Reject" sprite, so Hide's sweep
		// over all sprites also clears it.
		get{ return m_Sprites["Reject"].gameObject.activeSelf; }
		set {
			// Writing the current value again skips the curtain refresh.
			if ( value != m_Sprites["Reject"].gameObject.activeSelf )
			{
				m_Sprites["Reject"].gameObject.SetActive(value);
				SetBlackCurtain();
			}
		}
	}

	/// <summary>
	/// 選択出来ないテキスト
	/// </summary>
	public string NotSelectStr {
		get{ return m_Labels["NotSelect"].text; }
		set {
			// Any non-empty text both blocks taps through CheckClick and shows the curtain;
			// setting it back to empty makes the card tappable again.
			if ( value != m_Labels["NotSelect"].text )
			{
				m_Labels["NotSelect"].text = value;
				SetBlackCurtain();
			}
		}

	}

	/// <summary>
	/// Taps count only when the not-select text equals string.Empty; a null text blocks them as
	/// well.
	/// </summary>
	bool CheckClick(){
		if (NotSelectStr != string.Empty) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 暗幕の表示
	/// </summary>
	void SetBlackCurtain()
	{
		// Both the Reject and NotSelectStr setters call this, so the curtain always reflects the
		// two current states together.
		m_Sprites["BlackCurtain"].gameObject.SetActive( Reject || NotSelectStr != string.Empty );	
	}

	int m_ViewParamLvHpAtkDef;

	public int ViewParamLvHpAtkDef {
		get {
			return m_ViewParamLvHpAtkDef;
		}
		set {
			// Storing and then redrawing means that assigning the same group again still refreshes
			// the labels from m_Param; _Set relies on this when it assigns 0 for each new card.
			m_ViewParamLvHpAtkDef = value;
			SetViewParamGroup(m_ViewParamLvHpAtkDef);
		}
	}

	/// <summary>
	/// ステータスのグループ切り替え
	/// </summary>
	/// <param name="group">Group.</param>
	public void SetViewParamGroup(int group)
	{
		// With no card, or a card whose id is -1, the panels keep whatever they showed before.
		if (m_Param == null) {
			return;
		}
		if (m_Param.user_card_id == -1)
		{
			return;
		}
		Action<UILabel, int> get_add_color = (UILabel label, int _c) => {
				if (_c > 0) {
					label.color = Color.green;
				} else if (_c < 0) {
					label.color = Color.red;	
				} else {
					label.color = Color.white;
				}
		};
		var paramcolor = get_add_color;
		// Group 0 shows level as "level/max_level", e.g. level 12 of 50 gives "12/50", and resets
		// the label colours to white, undoing a tint applied by SetAddParam or SetAddParams.
		if (group == 0) {
			m_Status1.SetActive (true);
			m_Status2.SetActive (false);

			m_Labels ["Status1Line1Value"].text = m_Param.level + "/" + m_Param.max_level;
			m_Labels ["Status1Line2Value"].text = "" + m_Param.last_hp;
			m_Labels ["Status1Line3Value"].text = "" + m_Param.last_atk;
			m_Labels ["Status1Line4Value"].text = "" + m_Param.last_def;

			//カラフル
			m_Labels ["Status1Line2"].color = Color.white;
			m_Labels ["Status1Line3"].color = Color.white;
			m_Labels ["Status1Line4"].color = Color.white;

			m_Labels ["Status1Line2Value"].color = Color.white;
			m_Labels ["Status1Line3Value"].color = Color.white;
			m_Labels ["Status1Line4Value"].color = Color.white;

		}
		else if (group == 1) {
			m_Status1.SetActive (false);
			m_Status2.SetActive (true);

			m_Labels ["Status2Line1Value"].text = "" + m_Param.critical;
			m_Labels ["Status2Line2Value"].text = "" + m_Param.sp;
			m_Labels ["Status2Line3Value"].text = "" + m_Param.awake;
			// Attack speed is displayed with a floor of 0.25, e.g. 0.1 shows as "0.25" and 0.5
			// stays "0.5". A group other than 0 or 1 changes nothing.
			var s = Mathf.Max (m_Param.attackSpeed, 0.25f);
			m_Labels ["Status2Line4Value"].text = "" + s;
		}
	}

	#region Life	
	void Awake() {
		// Both dictionaries are filled first because the Reject and NotSelectStr setters below
		// index them. Every later lookup by key throws KeyNotFoundException if the prefab lacks
		// that entry.
		m_Sprites = MyPageUtility.ListupComponent<UISprite>( gameObject, false );
		m_Labels = MyPageUtility.ListupComponent<UILabel>( gameObject, false );

		Reject = false;
		NotSelectStr = string.Empty;

		// Only the first card to wake creates the shared list; later cards reuse it.
		if (m_LoadingList == null) {
			m_LoadingList = new List<GameObject>();
		}

		m_LongPress = gameObject.SafeGetComponent<OnLongPress>();
	}

	public void Dispose()
	{
		// Cancels an in-flight load by releasing this card's slot and destroying the loader
		// object. m_Param and m_LastLoadImageID are left as they are, so while the card stays
		// active, Update's next LoadImage call starts the load again.
		if (AssetBundleLoader != null) {
			m_LoadingList.Remove (gameObject);
			UnityEngine.GameObject.Destroy (AssetBundleLoader.gameObject);
			AssetBundleLoader = null;
		} 

		m_CardImage.mainTexture = null;
	}

	public void Hide( Action<long> click = null )
	{
		// Empty-slot look: the click callback is still stored so the empty frame can be tapped,
		// while the long press gets a wrapper that does nothing.
		m_Click = click;
		LongPressAction = null;

		m_CardImage.gameObject.SetActive(false);
		Reject = false;
		NotSelectStr = string.Empty;
		// Every collected sprite is deactivated, including stars, icons, badges and the curtain,
		// and then only the empty frame is turned back on.
		foreach (UISprite sprite in m_Sprites.Values) {
			sprite.gameObject.SetActive (false);
		}
		m_Sprites["EmptyFrame"].gameObject.SetActive(true);
	}

	/// <summary>
	/// リーダーボタンの表示
	/// </summary>
	/// <returns>The leader icon.</returns>
	/// <param name="user_card_id">User card identifier.</param>
	float SetLeaderIcon( long user_card_id, int deck )
	{		
		UISprite sprite_leader = m_Sprites["LeaderIcon"];
		// Only slot 0 of the deck is compared. The method returns the icon's height when this card
		// is in that slot, and hides the icon and returns 0 otherwise; ViewIcon uses the result to
		// stack the next icon lower.
		var card = dataContainer.GetUserDeckCard(deck, 0);

		if (card == null) {
			sprite_leader.gameObject.SetActive (false);
			return 0.0f;
		}

		float h = sprite_leader.height;

		if (card.user_card_id != user_card_id) {
			sprite_leader.gameObject.SetActive (false);
			return 0.0f;
		}
		sprite_leader.gameObject.SetActive (true);
		return h;
	}

	float SetLeaderIcon( long user_card_id )
	{
		// Scans decks 0–7 and stops at the first match, e.g. a card in slot 0 of deck 3: decks 0–2
		// hide the icon, deck 3 shows it and returns its height. With no match every call hides it
		// and the result is 0.
		for (int i = 0; i < 8; i++)
		{
			var height = SetLeaderIcon(user_card_id, i);

			if (height > 0)
				return height;
		}

		return 0.0f;
	}


	/// <summary>
	/// パーティアイコン
	/// </summary>
	/// <returns>The party icon.</returns>
	/// <param name="user_card_id">User card identifier.</param>
	float SetPartyIcon( long user_card_id )
	{
		UISprite sprite_party = m_Sprites["PartyIcon"] ;
		sprite_party.gameObject.SetActive(false);

		// Checks slots 1–3 of decks 0–7, which skips slot 0 because SetLeaderIcon checks that
		// slot, and returns the party icon's height at the first deck holding this card.
		for( int dno = 0; dno < 8; ++dno )
		{
			for( int i = 1; i < 4; ++i )
			{
				var pc = dataContainer.GetUserDeckCard(dno, i);
				if ( pc == null )
				{
					continue;
				}
				if ( pc.user_card_id == user_card_id )
				{
					sprite_party.gameObject.SetActive( true );
					return sprite_party.height;
				}
			}
		}
		return 0.0f;
	}
	/// <summary>
	/// アイコンの表示
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="deck_no">Deck no.</param>
	void ViewIcon( int type, int deck_no = 0 )
	{
		UISprite sprite_leader = m_Sprites["LeaderIcon"];
		UISprite sprite_party = m_Sprites["PartyIcon"] ;
		UISprite sprite_servant = m_Sprites["ServantIcon"] ;
		UISprite sprite_lock = m_Sprites["LockIcon"] ;
		UISprite sprite_support = m_Sprites["SupportIcon"] ;
		UISprite sprite_partner = m_Sprites["PartnerIcon"];

		// All six icons are hidden first so each mode starts from a clean state.
		sprite_servant.gameObject.SetActive( false );
		sprite_party.gameObject.SetActive( false );
		sprite_leader.gameObject.SetActive( false );
		sprite_lock.gameObject.SetActive( false );
		sprite_support.gameObject.SetActive( false );
		sprite_partner.gameObject.SetActive( false );

		if (type == 0) {

			// Mode 0 stacks icons downward from the leader icon's y, and each visible icon lowers
			// y by its own height. For example, with leader y 0 and icons 20 high: if the leader
			// icon shows, the party icon goes to -20 and the next icon to -40; if it doesn't, the
			// party icon goes to 0.
			float y = sprite_leader.transform.localPosition.y;

			//リーダすでに使用中
			y -= SetLeaderIcon (m_Param.user_card_id);

			//パーティ表示
			var c = sprite_party.transform.localPosition;
			sprite_party.transform.localPosition = new Vector3 (c.x, y, c.z);
			y -= SetPartyIcon (m_Param.user_card_id);

			// This mode and mode 2 compare the user's leader and support ids with cardno, not with
			// user_card_id.
			if (dataContainer.UserBase.leader_card_id == m_Param.cardno) {
				sprite_servant.gameObject.SetActive (true);
				//本体配置
				var c3 = sprite_servant.transform.localPosition;
				sprite_servant.transform.localPosition = new Vector3 (c3.x, y, c3.z);

				y -= sprite_servant.height;
			}

			if (dataContainer.UserBase.support_card_id == m_Param.cardno) {
				sprite_support.gameObject.SetActive (true);
				//サポート
				var c2 = sprite_support.transform.localPosition;
				sprite_support.transform.localPosition = new Vector3 (c2.x, y, c2.z);
				y -= sprite_support.height;
			} 

			// The lock icon is always placed after the others, but it is shown only when protect
			// is 1.
			var c4 = sprite_lock.transform.localPosition;
			sprite_lock.transform.localPosition = new Vector3 (c4.x, y, c4.z);
			y-= sprite_lock.height;
			if (m_Param.protect == 1) {
				sprite_lock.spriteName = "tx_c_lock";
				sprite_lock.gameObject.SetActive (true);
			}

		} else if (type == 1) {
			//強化 進化記録用は出していない

		} else if (type == 2) {
			//出撃メンバーのユニット選択時

			float y = sprite_leader.transform.localPosition.y;
			//リーダすでに使用中
			y -= SetLeaderIcon (m_Param.user_card_id, deck_no);


			if (dataContainer.UserBase.support_card_id == m_Param.cardno) {
				sprite_support.gameObject.SetActive (true);
				//サポート
				var c2 = sprite_support.transform.localPosition;
				sprite_support.transform.localPosition = new Vector3 (c2.x, y, c2.z);
				y -= sprite_support.height;
			} 
		}
		else if (type == 3)
		{
			//パートナー表示
			sprite_partner.gameObject.SetActive( true );
		}
		else if (type == 4)
		{
			//ダミーはリーダーのみ
			float y = sprite_leader.transform.localPosition.y;
			//リーダすでに使用中
			y -= SetLeaderIcon (m_Param.user_card_id, deck_no);

		}
	}
	#endregion

	#region View

	/// <summary>
	/// 表示共通化メソッド
	/// </summary>
	/// <param name="param">Parameter.</param>
	/// <param name="zoom_click">Zoom click.</param>
	/// <param name="card_click">Card click.</param>
	/// <param name="card_press">Card press.</param>
	void _Set( UserDetailCardContainer param, Action<long> zoom_click = null, Action<long> card_click = null, Action<long> card_press = null,
	          bool is_raid_boss = false, bool is_story_killer = false) {
		// These guards make _Set return silently, so callers repeat them to avoid running ViewIcon
		// on a stale or null m_Param.
		if ( param == null )
		{
			return;
		}
		if (param.user_card_id == -1) {
			return;
		}

		//初期化
		if (m_CacheManager == null) {
			// One cache manager with a capacity of 100 is created on first use and shared by every
			// card through the static field.
			var prefab = (ResourceCacheManager)(Resources.Load<ResourceCacheManager> ("Prefabs/MyPage/Utility/ResourceCacheManager"));
		
			m_CacheManager = (ResourceCacheManager)GameObject.Instantiate (prefab) as ResourceCacheManager;
			m_CacheManager.CacheCapacity = 100;
		}
		//パラメータ適用
		m_Param = param;
		m_CardImage.gameObject.SetActive(true);
		// UnitStatsuID starts as user_card_id; ViewSupport later replaces it with the user id.
		UnitStatsuID = m_Param.user_card_id;
	

		Debug.Log("card user id "  + m_Param.user_id);
		//カードイメージ
		//すでにカードイメージが適用されているなら読み直さない
		if (m_LastLoadImageID != m_Param.cardno) {
			m_LastLoadImageID = -1;
			m_CardImage.mainTexture = null;
		}
		m_Sprites["EmptyFrame"].gameObject.SetActive( false );

		//属性枠
		m_Sprites["Frame"].gameObject.SetActive( true );
		m_Sprites["Frame"].spriteName = MyPageData.GetElementCardFrameName( m_Param.elementType );
		
		//レアリティシールド
		m_Sprites["StatusFrame"].gameObject.SetActive( true );
		m_Sprites["StatusFrame"].spriteName = MyPageData.GetRarityCardFrame( m_Param.rarity );

		//属性
		m_Sprites["Job"].gameObject.SetActive( true );
		m_Sprites["Job"].spriteName = MyPageData.GetElementIconName( m_Param.elementType );

		//種族
		m_Sprites["TypeIcon"].gameObject.SetActive( true );
		m_Sprites["TypeIcon"].spriteName = MyPageData.GetArmyIconName( m_Param.army_type );
	

		//拡大ボタン
		m_Sprites["ZoomButton"].gameObject.SetActive( true );

		//討伐対象なら表示
		bool raid_killer_unit = false;
		// Raid info is consulted only when is_raid_boss is true, but the musou check below can
		// overwrite the flag either way. It does so when musou info exists, the musou type isn't
		// Period, the quest type is Musou or None and IsStoryQuest is 0, even if is_raid_boss is
		// false.
		if (is_raid_boss && dataContainer.CommonRaidInfo != null) {
			raid_killer_unit = dataContainer.CommonRaidInfo.IsKillerUnit(m_Param.card_id);

		} 
		if (dataContainer.MusouInfo != null && dataContainer.CurrentMusouType != (int)MusouType.Period) {
			if (dataContainer.QuestTypeID == dataContainer.QuestType.Musou || dataContainer.QuestTypeID == dataContainer.QuestType.None) {
				if (dataContainer.IsStoryQuest == 0) {
					raid_killer_unit = dataContainer.MusouInfo.IsKillerUnit (m_Param.card_id);
				}
			}
		} 
		Debug.Log(" mypagedata last page " + dataContainer.QuestTypeID);
		Debug.Log(" data container isStory " + dataContainer.IsStoryQuest);
		m_Sprites["RaidKillerUnit"].gameObject.SetActive(raid_killer_unit);

		// The story badge comes from sp_card_ids only when is_story_killer is true and the musou
		// type is None; the Period-musou check below overrides it, but only for cards whose
		// user_id matches the current user.
		bool story_killer = false;
		if (is_story_killer && dataContainer.CommonStoryInfo != null 
		    && dataContainer.CommonStoryInfo.sp_card_ids != null 
		    && dataContainer.CurrentMusouType == (int)MusouType.None) {
			story_killer = Array.Exists (dataContainer.CommonStoryInfo.sp_card_ids, x => x == m_Param.card_id);
		}
		
		//討伐対象のキャラに対して表示する場合
		if(dataContainer.MusouInfo != null 
		   && dataContainer.CurrentMusouType == (int)MusouType.Period 
		   && dataContainer.QuestTypeID == dataContainer.QuestType.Musou
		     && dataContainer.UserID == m_Param.user_id) {
			story_killer = dataContainer.MusouInfo.IsKillerUnit(m_Param.card_id);
		}
		
		m_Sprites["StoryKillerUnit"].gameObject.SetActive(story_killer);
		
		var lp = m_Sprites["StoryKillerUnit"].transform.localPosition;
		// When both badges can show, the story badge moves up 26 so the two don't overlap;
		// otherwise it sits at 0.
		lp.y = raid_killer_unit ? 26f : 0;
		m_Sprites["StoryKillerUnit"].transform.localPosition = lp;
		
		//星
		SetStarIcon ( m_Param.rarity );
		
		//進化アイコン
		SetEvoIcon( m_Param.evo_lv, m_Param.evo_max );
		//ステータスは初期化
		ViewParamLvHpAtkDef = 0;
		
		//拡大
		m_ZoomButton.m_Action = () => {
			if( zoom_click != null )
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				zoom_click(UnitStatsuID);
			}
		};
		
	
		//カードクリックアクションを優先
		m_Click = card_click ?? zoom_click  ;
		//カードクリックアクションがある場合はカードの長押し
		//なければ、拡大ボタンの長押し
		if (card_press != null) {
			LongPressAction = (card_id) => {
				card_press(card_id);
			};
		} else {
			// If zoom_click is also null, the resulting wrapper does nothing on a long press.
			LongPressAction = zoom_click;
		}

	}

	/// <summary>
	/// ユニットとして表示
	/// </summary>
	/// <param name="param">Parameter.</param>
	/// <param name="zoom_click">Zoom click.</param>
	/// <param name="card_click">Card click.</param>
	/// <param name="card_press">Card press.</param>
	public void ViewUnit( UserDetailCardContainer param, Action<long> zoom_click = null, Action<long> card_click = null, Action<long> card_press = null,
	                     bool left_top_icon = true,
	                  bool is_raid_boss = false , bool is_story_killer = false){
		if ( param == null )
		{
			return;
		}
		if (param.user_card_id == -1) {
			return;
		}
		//表示共通処理
		_Set (param, zoom_click, card_click, card_press, is_raid_boss, is_story_killer);

		//アイコン
		int icon_type;
		// left_top_icon false selects mode 1, which leaves every icon hidden.
		if (left_top_icon) {
			icon_type = 0;
		} else {
			icon_type = 1;
		}
		ViewIcon (icon_type);		
	}

	/// <summary>
	/// パーティ編成時のダミーカード
	/// </summary>
	/// <param name="param">Parameter.</param>
	/// <param name="zoom_click">Zoom click.</param>
	/// <param name="card_click">Card click.</param>
	/// <param name="card_press">Card press.</param>
	public void ViewPartyDummy( UserDetailCardContainer param, int deck_no, Action<long> zoom_click = null, Action<long> card_click = null, Action<long> card_press = null){
		// Mode 4 can show only the given deck's leader icon; the raid and story arguments take
		// their defaults of false.
		if ( param == null )
		{
			return;
		}
		if (param.user_card_id == -1) {
			return;
		}
		//表示共通処理
		_Set (param, zoom_click, card_click, card_press);
		//アイコン 0
		ViewIcon (4, deck_no);
	}

	/// <summary>
	/// パーティとして表示
	/// </summary>
	/// <param name="param">Parameter.</param>
	/// <param name="zoom_click">Zoom click.</param>
	/// <param name="card_click">Card click.</param>
	/// <param name="card_press">Card press.</param>
	public void ViewParty( UserDetailCardContainer param, int deck_no, Action<long> zoom_click = null, Action<long> card_click = null, Action<long> card_press = null,
		bool is_raid_boss = false, bool is_story_killer = false){
		// Mode 2 shows the leader icon for deck_no and the support icon.
		if ( param == null )
		{
			return;
		}
		if (param.user_card_id == -1) {
			return;
		}
		//表示共通処理
		_Set (param, zoom_click, card_click, card_press, is_raid_boss, is_story_killer);
		//アイコン 2
		ViewIcon (2, deck_no);
	}

	/// <summary>
	/// オート出撃を受けて表示
	/// </summary>
	/// <param name="param">Parameter.</param>
	/// <param name="zoom_click">Zoom click.</param>
	/// <param name="card_click">Card click.</param>
	/// <param name="card_press">Card press.</param>
	public void ViewSupport(SupportUserListContainer support_user_card, Action<long> zoom_click = null, Action<long> card_click = null, Action<long> card_press = null,
		bool is_raid_boss = false, bool is_story_killer = false){
		// Support data is copied into a new container before _Set. leader_card_id fills
		// user_card_id, card_id and cardno alike, so image lookup and the badge checks all use
		// that one number, and protect is 0, so no lock icon can appear.
		if (support_user_card == null) {
			return;
		}
		if (support_user_card.leader_card_id == -1) {
			return;
		}

		//常駐パートナーからサポート
		m_Param = new UserDetailCardContainer ();
		m_Param.user_id = support_user_card.user_id;
		m_Param.user_card_id = support_user_card.leader_card_id;
		m_Param.card_id = support_user_card.leader_card_id;
		m_Param.cardno = support_user_card.leader_card_id;
		m_Param.level = support_user_card.card_level;
		m_Param.max_level = support_user_card.card_max_level;
		m_Param.last_hp = support_user_card.card_hp;
		m_Param.last_atk = support_user_card.card_atk;
		m_Param.last_def = support_user_card.card_def;
		m_Param.protect = 0;
		m_Param.rarity = (short) support_user_card.rarity;
		m_Param.elementType = support_user_card.elementType;
		m_Param.army_type = support_user_card.army_type;
		m_Param.evo_lv = support_user_card.evo_lv;
		m_Param.evo_max = support_user_card.evo_max;
		
		//表示共通処理
		_Set (m_Param, zoom_click, card_click, card_press, is_raid_boss, is_story_killer);

		//アイコン 3
		ViewIcon (3);

		//サポートIDで上書き
		UnitStatsuID = m_Param.user_id;
	}

	/// <summary>
	/// 増減分の表示（クエスト詳細）
	/// 
	/// Parameter.なものは0を指定してください
	/// </summary>
	/// <param name="atk">Atk.</param>
	/// <param name="def">Def.</param>
	/// <param name="hp">Hp.</param>
	public void SetAddParam( int atk, int def, int hp ){
		
		// Arguments come in atk, def, hp order, while the labels run hp, atk, def. Each shown
		// value is the stored value plus its delta, e.g. last_hp 1000 and hp 200 shows "1200" in
		// green; negatives turn red and zero stays white.
		Action<UILabel, int> get_add_color = (UILabel label, int _c) => {
			if (_c > 0) {
				label.color = Color.green;
			} else if (_c < 0) {
				label.color = Color.red;	
			} else {
				label.color = Color.white;
			}
		};
		var paramcolor = get_add_color;

		int now_hp = m_Param.last_hp + hp;
		int now_atk = m_Param.last_atk + atk;
		int now_def = m_Param.last_def + def;

		//テキストの反映
		m_Labels ["Status1Line2Value"].text = "" + now_hp;
		m_Labels ["Status1Line3Value"].text = "" + now_atk;
		m_Labels ["Status1Line4Value"].text = "" + now_def;

		paramcolor (m_Labels ["Status1Line2"], hp);
		paramcolor (m_Labels ["Status1Line3"], atk);
		paramcolor (m_Labels ["Status1Line4"], def);
		
		paramcolor (m_Labels ["Status1Line2Value"], hp);
		paramcolor (m_Labels ["Status1Line3Value"], atk);
		paramcolor (m_Labels ["Status1Line4Value"], def);

	}

	/// <summary>
	/// 増減分の表示
	/// 
	/// 配列で指定ください
	/// </summary>
	/// <param name="add_v">Add v.</param>
	public void SetAddParams( params int[] add_v){

		// add_v must hold at least three values in the order hp, atk, def; fewer throws
		// IndexOutOfRangeException and extra values are ignored.
		UILabel[] target_labels = new UILabel[]{
			m_Labels["Status1Line2Value"]
		,m_Labels["Status1Line3Value"]
		,m_Labels["Status1Line4Value"]
		};

		//色変更
		Action<UILabel, UILabel, int> get_add_color = (UILabel label1, UILabel label2, int c_) => {
		
			if (c_ > 0) {
				// This method uses its own palette: an increase is (255,80,80), a decrease is
				// (0,192,255) and zero is white, applied to both the name label and the value
				// label.
				label1.color = new Color32(255,80,80,255);
				label2.color = new Color32(255,80,80,255);
			} else if (c_ < 0) {
				label1.color = new Color32(0,192,255,255);
				label2.color = new Color32(0,192,255,255);
	
			} else {
				label1.color = Color.white;
				label2.color = Color.white;
			}
		};
		var paramcolor = get_add_color;

		paramcolor (target_labels[0],m_Labels["Status1Line2"],add_v[0]);
		paramcolor(target_labels[1],m_Labels["Status1Line3"],add_v[1]);
		paramcolor(target_labels[2],m_Labels["Status1Line4"],add_v[2]);

		int now_hp = m_Param.last_hp + add_v[0];
		int now_atk = m_Param.last_atk + add_v[1];
		int now_def = m_Param.last_def + add_v[2];

		//テキストの反映
		target_labels [0].text = now_hp.ToString();
		target_labels [1].text = now_atk.ToString();
		target_labels [2].text = now_def.ToString();

		//矢印破棄
		if (m_UpDownIcon != null) {
			foreach (GameObject obj in m_UpDownIcon) {
				if(obj == null){
					continue;
				}
				//破棄
				UnityEngine.GameObject.Destroy (obj);
			}
		}
		m_UpDownIcon = new GameObject[target_labels.Length];

		for (int i = 0; i < m_UpDownIcon.Length; i++) {
			// A zero delta gets no arrow, so the "<= 0" test below only ever sees negative values,
			// which get the down arrow.
			if (add_v [i] == 0) {
				continue;
			}

			//矢印生成
			string s = (add_v [i] <= 0) ? "Guild_StatesDown_icon" : "Guild_StatesUp_icon";
			m_UpDownIcon[i] = GameObject.Instantiate(Resources.Load("OnRom/Effect/Guild/GvG_battle/"+s)) as GameObject;
			// Each arrow is parented to its value label and placed 71 units to its left.
			m_UpDownIcon[i].transform.parent = target_labels[i].transform;
			m_UpDownIcon[i].transform.localScale = Vector3.one;
			m_UpDownIcon[i].transform.localPosition = new Vector3(-71f,0f,0f);

	
		}

	}

	/// <summary>
	/// レアリティに応じた星アイコン
	/// </summary>
	/// <param name="rarity">Rarity.</param>
	void SetStarIcon( int rarity )
	{
		// Shows rarity+1 stars aligned to the right, with star i at x = -(rarity - i)*16. For
		// example, rarity 2 puts Star1 at -32, Star2 at -16 and Star3 at 0, and hides Star4–Star6;
		// rarity 5 or more shows all six, and a negative rarity hides all of them.
		for(int i = 0; i < StarCount; ++i )
		{
			string s = "Star" + (i+1);
			UISprite sprite = m_Sprites [s];
			if (i < (rarity + 1)) {
				sprite.gameObject.SetActive (true);
				//位置調整
				var l = sprite.transform.localPosition;
				float x = (rarity - i) * 16;
				sprite.transform.localPosition = new Vector3(-x,l.y,l.z);

			} else {
				sprite.gameObject.SetActive (false);
			}
		}
	}


	/// <summary>
	/// 進化数表示
	/// </summary>
	/// <param name="evo_lv">Evo lv.</param>
	void SetEvoIcon( int evo_lv, int evo_max )
	{
		UISprite sprite_frame = m_Sprites["EvoFrame"];
		UISprite sprite_icon1 = m_Sprites["EvoIcon1"];
		UISprite sprite_icon2 = m_Sprites["EvoIcon2"];
		UISprite sprite_icon3 = m_Sprites["EvoIcon3"];
		UISprite sprite_icon4 = m_Sprites["EvoIcon4"];

		// A negative evo_lv hides only the frame and leaves the icons as they were. Otherwise the
		// frame sprite's name ends in evo_max+1, and MakePixelPerfect resizes it to that sprite.
		if (evo_lv >= 0) {
			//UI差し替え maxに合わせて

			int awake_count = evo_max+1;
			string s = "tx_c_card_awake" + awake_count;
			sprite_frame.gameObject.SetActive (true);
			sprite_frame.spriteName = s;
			sprite_frame.MakePixelPerfect();

			// In each branch, icon k shows when evo_lv is at least k-1, so icon 1 always shows
			// here. For example, evo_max 2 and evo_lv 1 shows icons 1 and 2 and hides icon 3. An
			// evo_max outside 0–3 sets the frame but leaves the icons as they were.
			if( evo_max == 3 ) // 覚醒4
			{
				//アイコン表示
				if (evo_lv >= 3) {
					sprite_icon4.gameObject.SetActive (true);
				} else {
					sprite_icon4.gameObject.SetActive (false);
				}
				if (evo_lv >= 2) {
					sprite_icon3.gameObject.SetActive (true);
				} else {
					sprite_icon3.gameObject.SetActive (false);
				}
				if (evo_lv >= 1) {
					sprite_icon2.gameObject.SetActive (true);
				} else {
					sprite_icon2.gameObject.SetActive (false);
				}
				if (evo_lv >= 0) {
					sprite_icon1.gameObject.SetActive (true);
				} else {
					sprite_icon1.gameObject.SetActive (false);
				}

				//位置
				sprite_icon1.transform.localPosition = new Vector3 (-14f, -12f, 0f);
				sprite_icon2.transform.localPosition = new Vector3 (-14f, -30f, 0f);
				sprite_icon3.transform.localPosition = new Vector3 (-13f, -47f, 0f);
				sprite_icon4.transform.localPosition = new Vector3 (-13f, -61f, 0f);


			}else if (evo_max == 2) // 覚醒3
			{
				sprite_icon4.gameObject.SetActive (false);

				//アイコン表示
				if( evo_lv >= 2 ) {
					sprite_icon3.gameObject.SetActive(true);
				}else{
					sprite_icon3.gameObject.SetActive(false);
				}
				if( evo_lv >= 1 ) {
					sprite_icon2.gameObject.SetActive(true);
				}else{
					sprite_icon2.gameObject.SetActive(false);
				}
				if( evo_lv >= 0 ) {
					sprite_icon1.gameObject.SetActive(true);
				}else{
					sprite_icon1.gameObject.SetActive(false);
				}

				
				//位置
				sprite_icon1.transform.localPosition = new Vector3(-14f,-13f,0f);
				sprite_icon2.transform.localPosition = new Vector3(-14f,-30.5f,0f);
				sprite_icon3.transform.localPosition = new Vector3(-13f,-47f,0f);

			}// 覚醒2
			else if (evo_max == 1) {
				// With two levels, icon 3 serves as the second marker and icon 2 stays hidden.
				sprite_icon4.gameObject.SetActive (false);
				sprite_icon2.gameObject.SetActive (false);

				//アイコン表示

				if (evo_lv >= 1) {
					sprite_icon3.gameObject.SetActive (true);
				} else {
					sprite_icon3.gameObject.SetActive (false);
				}
				if (evo_lv >= 0) {
					sprite_icon1.gameObject.SetActive (true);
				} else {
					sprite_icon1.gameObject.SetActive (false);
				}

				//位置
				sprite_icon1.transform.localPosition = new Vector3 (-14f, -13f, 0f);
				sprite_icon3.transform.localPosition = new Vector3 (-13f, -30f, 0f);
			}
		// 覚醒1
			else if(evo_max == 0 ){
				sprite_icon4.gameObject.SetActive (false);
				sprite_icon3.gameObject.SetActive (false);
				sprite_icon2.gameObject.SetActive (false);

				//１覚醒
				if (evo_lv >= 0) {
					sprite_icon1.gameObject.SetActive (true);
				} else {
					sprite_icon1.gameObject.SetActive (false);
				}
				sprite_icon1.transform.localPosition = new Vector3 (-15f, -13f, 0f);

			}
			
		} else {
			sprite_frame.gameObject.SetActive( false );
		}
	}


	/// <summary>
	/// 読み込みとそのロード
	/// </summary>
	/// <param name="card_no">Card no.</param>
	void LoadImage( int card_no ){
		// Update calls this every frame, so the common case must return cheaply: same card with a
		// texture already set, or a loader still present.
		if (m_LastLoadImageID == card_no) {
			//テクスチャが設定されているか、現在ロード中　なら処理終了
			if (m_CardImage.mainTexture != null || AssetBundleLoader != null) {
				return;
			}
		}

		//カードナンバーが異常値なら終了
		if (m_Param.cardno == -1) {
			return;
		}

		int count = LoadingCount ();
		//ロード同時実行数制限
		if( count >= 5 ){
			return;
		}

		// The id is recorded and the old texture cleared before any new load starts.
		m_LastLoadImageID = card_no;
		m_CardImage.mainTexture = null;

		//ロードしてたものをキャンセル
		if (AssetBundleLoader != null) {
			m_LoadingList.Remove (gameObject);
			UnityEngine.GameObject.Destroy (AssetBundleLoader.gameObject);
			AssetBundleLoader = null;
		}


		Action<UnityEngine.Texture> set_texture = tex => {
			//登録
			m_CardImage.mainTexture = tex;
			// Depth 2 and MakePixelPerfect resize the widget to the new texture's size.
			m_CardImage.depth = 2;
			m_CardImage.SetDirty ();
			m_CardImage.MakePixelPerfect ();
		};

		string path = Global.GetSImageUrl( card_no );
		// A cache hit applies the texture at once, with no loader and no loading slot.
		if (m_CacheManager.ContainsKey (path)) {
			set_texture ((UnityEngine.Texture)m_CacheManager.Get (path));
			
		} else {
	#region バンドル取得

			AssetBundleObjects assetbundle = null;

			//非同期ロード済んだ場合
			Action<UnityEngine.Object> LoadEnd = (asset) => {


			// The callback can arrive after this card is destroyed; Unity's overloaded null
			// comparison catches that case before any field is touched.
			if( this == null || this.gameObject == null)
			{
				return;
			}
				//リトライとか初期化が動いた場合の走る可能性を考慮して直ちに判定

			var loaded_gameobject = (GameObject)asset;
			// The loaded asset is cast to GameObject; its UITexture supplies the texture, which is
			// cached only the first time its path completes.
			var tex = loaded_gameobject.GetComponent<UITexture>();
			
				assetbundle = null;

				//ロードカウントを開放する
				m_LoadingList.Remove (gameObject);

				//正常ロード時
			if( tex != null )
			{
					if( m_CacheManager.ContainsKey( path ) == false)
					{
						m_CacheManager.Add( path, tex.mainTexture );
					}


				set_texture( tex.mainTexture );
			}
			
		};
			//失敗時の処理
		Action AssetBundleError = () => {
			// On failure the slot is released and the error popup offers a retry, which resets the
			// id so LoadImage does not return early for the same card.
			WaitIcon.Stop();

			//ロードカウントを開放する
			m_LoadingList.Remove (gameObject);

			if (this.gameObject != null) {
		
				PopupError.Open(assetbundle, () => {
					//再ロード
					m_LastLoadImageID = -1;
					LoadImage(card_no);
				});
			}
			assetbundle = null;
		};

		// Each load gets its own loader instance, which is kept in AssetBundleLoader until Dispose
		// or the next load replaces it.
		AssetBundleLoader = (AssetBundleLoadAuto)GameObject.Instantiate( Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto" ));

		assetbundle = AssetBundleLoader.LoadStart( path, LoadEnd, AssetBundleError, false);
		
		// The slot is claimed only after the loader starts. Dispose, LoadEnd and AssetBundleError
		// are the places that give it back.
		m_LoadingList.Add (gameObject);
		#endregion
		}

	
	
	}

	void Update(){

		// The image is driven from here rather than from _Set, so loads blocked by the cap start
		// automatically once a slot frees.
		if (m_Param != null) {
			//イメージ読み込み
			LoadImage (m_Param.cardno);
			
		}
	}


	/// <summary>
	/// タップ時のイベント
	/// </summary>
	void OnClick(){

		// Taps are ignored while the not-select text is set or no callback was given; otherwise
		// the tap sound plays and the callback gets UnitStatsuID.
		var bCheck = CheckClick ();
		if (bCheck && m_Click != null) {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_Click (UnitStatsuID);
		}
	}
	#endregion

	/// <summary>
	/// ロード中のユニット数取得
	/// </summary>
	/// <returns>The count.</returns>
	static int LoadingCount(){

		// Unity objects that have been destroyed compare equal to null, so cards destroyed
		// mid-load are dropped here instead of holding a slot forever.
		m_LoadingList.RemoveAll( (x) => x == null) ;

		return m_LoadingList.Count;
	}

	/// <summary>
	/// チュートリアル用
	/// </summary>
	public void TutorialClick(){
		// Unlike OnClick, this skips CheckClick and the null check, so m_Click must already be set
		// or a NullReferenceException is thrown.
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		m_Click(UnitStatsuID);
	}

}
