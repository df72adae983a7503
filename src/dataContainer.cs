using UnityEngine;
using System.Collections;

using System.Text;
using System.IO;
using System;

using LitJson.CalreTo;
using Ionic.Zip;
using System.Collections.Generic;
using System.Security.Cryptography;

using CalreTo.SummonRoad;

public static class dataContainer
{
	#region CONST
	public const		string	MANAGEMENT_MAIL						= "support@studio.example";
	
	/// <summary>
	/// Candidate API hosts for each environment; none of these constants is read in this class,
	/// where BaseURL is initialised from the production host value through ServerAddress instead.
	/// </summary>
	public const		string	IN_DEVELOP_SERVER					= "http://203.0.113.10";// メインで使われてる開発用サーバー
	public const		string	IN_DEVELOP_SERVER2					= "http://203.0.113.11:10280";
	public const		string	IN_DEVELOP_SERVER3					= "http://203.0.113.12:10380";
	public const		string	IN_STAGING_SERVER					= "http://203.0.113.13";//ｽﾃｰｼﾞﾝｸﾞｻｰﾊﾞｰ
	public const		string	IN_SAKAKIBARA_SERVER				= "http://203.0.113.14";
	public const		string	IN_ASADA_SERVER						= "http://203.0.113.15";
	public const		string	IN_NUMATA_SERVER					= "http://203.0.113.16";
	public const		string	IN_AONO_SERVER						= "http://203.0.113.17";
	public const		string	IN_NEGAKI_SERVER					= "http://203.0.113.15";
	public const		string	OUT_TEST_SERVER						= "http://203.0.113.18/summon";//社外秘のテストサーバー(ｻｰﾊﾞｰは内部ｻｰﾊﾞと共有)
	public const		string	OUT_STAGING_SERVER					= "http://203.0.113.19";//社外秘の正式公開サーバー
	public const		string	OUT_PRODUCTION_SERVER				= "http://gameapp.example";//正式公開サーバー

	/// <summary>
	/// Relative page paths with no leading slash, so whatever is put in front of them must end in
	/// '/', as the *_INFO_ADDRESS hosts below do.
	/// </summary>
	public const		string	RAID_REWARD_PAGE_URL					= "webview_html/event/raid_reward.php";
	public const		string	EXRTA_DETAIL_PAGE_URL					= "webview_html/event/extra.php";
	public const		string	SCRATCH_PAGE_URL						= "webview_html/event/scratch.php";
	public const		string	STORY_PAGE_URL							= "webview_html/event/story.php";// (controllerから提供)
	public const		string	ROUND1_INFO_URL							= "webview_html/event/collabo/round1.php";// (controllerから提供)

	/// <summary>
	/// Per-platform asset-bundle folders that start and end with '/', fitting hosts written without
	/// a trailing slash such as the *_ASSETBUNDLE constants.
	/// </summary>
	public const		string	ASSETBUNDLE_IOS						= "/summonroad_data/AssetBundle/ios/";
	public const		string	ASSETBUNDLE_ANDROID					= "/summonroad_data/AssetBundle/android/";
	public const		string	ASSETBUNDLE_PC						= "/summonroad_data/AssetBundle/PC/";

	public const		string	IN_DEVELOP_ASSETBUNDLE				= "http://203.0.113.20";//メインで使われてるアセットバンドル開発用サーバー(AssetBundle)
	public const		string	IN_DEVELOP_ASSETBUNDLE2				= "http://203.0.113.11:10290";
	public const		string	IN_DEVELOP_ASSETBUNDLE3				= "http://203.0.113.12:10390";
	public const		string	IN_STAGING_ASSETBUNDLE				= "http://203.0.113.13:10080";//ｽﾃｰｼﾞﾝｸﾞｻｰﾊﾞｰ
	public const		string	IN_ASADA_ASSETBUNDLE				= "http://203.0.113.15:8083";
	public const		string	IN_NUMATA_ASSETBUNDLE				= "http://203.0.113.16:8083";
	public const		string	IN_AONO_ASSETBUNDLE					= "http://203.0.113.17:8083";

	public const		string	OUT_TEST_ASSETBUNDLE				= "http://203.0.113.18";//社外秘のテストサーバー(ｻｰﾊﾞｰは内部ｻｰﾊﾞと共有)(AssetBundle)
	public const		string	OUT_PRODUCTION_ASSETBUNDLE			= "http://cdn.gameapp.example";//正式公開サーバー(AssetBundle)

	public const		string	MENTENANCE_URL						= "http://gamesite.example/mainte/metaInfo.json";

	public const		string	DEVELOP_INFO_ADDRESS					= "http://203.0.113.12:40080/";
	public const		string	TEST_INFO_ADDRESS					= "http://203.0.113.18/";
	public const		string	PRODUCTION_INFO_ADDRESS				= "http://gamesite.example/";
	public const		string	NEWS_INFO_PAGE_URL						= "webview_html/event/info_top.php";
	public const		string	INPUT_CODE_PAGE_URL						= "webview_html/code.php";
	public const		string	HELP_TOP_PAGE_URL						= "webview_html/help_top.html";
	public const		string	HELP_CONTACT_PAGE_URL					= "cms/help/12.php";
	public const		string	RULE_PAGE_URL							= "webview_html/rules.html";
	public const		string	LAW_PAGE_URL							= "webview_html/law.html";
	public const		string	POLICY_PAGE_URL							= "webview_html/policy.html";
	public const		string	PAYMENT_PAGE_URL						= "webview_html/payment.html";
	public const		string	CREDIT_PAGE_URL							= "webview_html/credit.html";
	public const		string	GVG_REWARD_URL							= "webview_html/event/gvg_ranking_reward.php";

	public const int DEVELOP_SERVER_VER	= 1000; //1000以上でオプションのログを取ります。

	public const int GAME_SERVICE_FIRST	= 0; // 通信もアセットバンドルも取ってきません。
	public const int GAME_SERVICE_IN	= 1; // 社内秘はサーバーから取ってきます
	public const int GAME_SERVICE_OUT	= 2; // 社外秘はサーバーから取ってきます
	#endregion

	#region --VARIABLE
	public static string Deviceinfo;
	public static int Devicetype;

	public static bool TutorialSkip		= false;
	public static bool EnableVerboseDebugLog	= true;

	public static int ScreenWidth		= 1136;
	public static int ScreenHeight		= 640;
	public static int ScreenMinimumWidth		= 960;
	public static int DefaultFPS		= 30;
	public static int WWW_TIMEOUT		= 10;
	/// <summary>
	/// Static initialisers run ServerAddress once, when the class is first used, so GAME_SERVER_URL
	/// must be set before then; changing it later does not move BaseURL, serverUrl or InfoURL.
	/// </summary>
	public static string BaseURL		= ServerAddress("http://gameapp.example");
	/// <summary>
	/// Starts as the production asset-bundle host joined with the Android folder path; with
	/// GAME_SERVER_URL set, only that path part survives.
	/// </summary>
	public static string serverUrl		= ServerAddress("http://cdn.gameapp.example/summonroad_data/AssetBundle/android/");
	public static string MaintenaceMessage		= string.Empty;

	public static string InfoURL		= ServerAddress("http://gamesite.example/");

	// The one setting: GAME_SERVER_URL points every server address of the program at a server on this machine,
	// keeping the address's path. Unset, the addresses stay the placeholders written here.
	public static string ServerAddress(string url)
	{
		// A missing or empty variable leaves the url untouched.
		string root = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		// Finds the first '/' after the scheme's '//', where the path begins; a bare host with no
		// later slash, like the BaseURL value, gives -1.
		int path = url.IndexOf('/', url.IndexOf("//") + 2);
		return string.IsNullOrEmpty(root) ? url : root.TrimEnd('/') + (path < 0 ? "" : url.Substring(path));
	}

	public static float LastGetCommonStoryInfo;

	public static int GachaNewJuel;
	public static int GachaNewMoney;
	public static PresentContainer[] GachaBonusItem;

	public static int up_unit_element;
	public static float up_unit_percent;
	public static int down_unit_element;
	public static float down_unit_percent;

	public static BattleMessageContainer[] BattleMessage;

	public static int GetExp;
	public static int GetMoney;
	public static int GetOrb;
	public static int GetAp;
	public static int GetJuel;
	public static int GetTicket;

	public static int CollaborationType;

	public static ConnectManager Cm		= null;
    public static CalreTo.SummonRoad.Connecter Con = null;
	public static bool Connecting		= false;

	public static RSACryptoServiceProvider Rsa		= null;
	public static string EncodedPublicKey		= "";

	/// <summary>
	/// -1 until setGeneralTime gets a reply; GetGeneralTimeLocaltime holds the local epoch seconds
	/// taken at that same moment, so the two form a pair.
	/// </summary>
	public static long GeneralTime		= -1;
	public static long GetGeneralTimeLocaltime		= -1;
	/// <summary>
	/// "-1" is the no-account value that IsLogin rejects, together with null and an empty string.
	/// </summary>
	public static string AccountID		= "-1";
	public static long UserID		= -1;
	public static string DeviceToken		= string.Empty;
	public static string NCMB_ID		= string.Empty;

	public static int ServerVer		= 0;
	public static int ClientVer		= 40;					// ゲーム挙動変更用定数
	public static string ClientVerName		= "0.0.0";			// ゲームクライアントバージョン
	public static int ResourceVer		= 0;					// ゲームリソース用定数
	public static string RootPath		= null;
	public static int GameService		= GAME_SERVICE_FIRST;
	public static string XUIResourceURL		= null;
	
	public static string Username		= string.Empty;
	public static UserBaseContainer UserBase		= null;
	public static UserDetailCardContainer[] UserCardList		= null;
	public static UserDeckContainer[] UserDeckList		= null;
	/// <summary>
	/// Extra-deck cards that GetUserDeckCard returns when deck_no is -1; only UpdateUserExDeck
	/// replaces it, and only with a non-null array.
	/// </summary>
	private static UserDetailCardContainer[] m_ExtraDeck		= null;
	public static UserItemContainer[] UserItemList		= null;
	public static int UnitMax		= 200;
	public static UserBadgeContainer[] UserBadgeList		= null;
	/// <summary>
	/// Both set by SetUserBase: the local time of the last UserBase update and the hp it carried.
	/// </summary>
	public static DateTime UpdateUserBaseTime		= DateTime.MinValue;
	public static float UpdateUserBaseLp		= 0;
	public static List<UserLimitData> UserLimitList		= null;
	public static bool IsReloadUserCardList		= true;
	public static bool IsReloadUserItemList		= true;
	public static bool IsReloadUserBadgeList		= true;
	public static bool IsReloadQuestList		= true;
	public static int[] CardParamIndexList 		= null;

	public static string BestSupportUserName		= string.Empty;
	public static int SupportCount		= 0;
	public static int SupportFp		= 0;

	public static LoginDataContainer FirstLoginData		= null;
	public static NewsContainer[] NewsList		= null;
	public static UserSettingContainer UserSetting		= null;

	public static MypageBannerContainer[] BannerListL		= null;
	public static MypageBannerContainer[] BannerListS		= null;

	public static int NumPresent		= 0;
	public static int NumTrophy		= 0;
	public static int NumFriendRequest		= 0;

	public static UserListContainer[] UserList		= null;
	public static int FriendListCapacity		= 0;
	public static UserProfileContainer Profile		= null;
	public static ClanListContainer ProfileClan		= null;
	public static int IsBlocked		= 0;
	public static int IsFavorite		= 0;
	public static int IsFriend		= 0;
	public static int IsFriendRequested		= 0;

	public static PaymentItemContainer[] PaymentItemList		= null;
	public static int ShopSaleMode		= 0;

	public static DbResNovelChar[] NovelChar		= null;
	public static DbResUserExpTable[] UserExpTbl		= null;
	public static DbResCardExpTable[] ExpTbl		= null;

	public static string[] WorldPaths		= null;
	public static QuestMapContainer[] QuestList		= null;
	public static QuestMapContainer[] QuestListEx		= null;
	public static EventQuestContainer[] Guerrillalist		= null;
	public static EventQuestContainer[] Dailylist		= null;
	public static EventQuestContainer[] Storylist		= null;
	public static EventQuestContainer[] Droplist		= null;
	public static EventQuestContainer[] RaidQuestList		= null;
	public static EventQuestContainer[] Round1Quest		= null;
	public static EventQuestContainer[] MiniStoryQuest		= null;
	public static EventQuestContainer CurrentEventQuest		= null;
	public static CardQuestContainer CurrentCardQuest		= null;
	public static int LoadXmlCount		= 0;

	public static QuestDataContainer[] HeroQuestList		= null;
	public static string HeroQuestRequireMsg		= string.Empty;
	public static string HeroQuestRewardMsg		= string.Empty;

	public static SupportUserListContainer[] SupportUserList		= null;
	public static SupportUserListContainer SupportUser		= null;

	/// <summary>
	/// Indices into QuestList or QuestListEx, then the chosen map's area array, that area's quest
	/// array and that quest's rank array; the getCurrentQuest* getters bounds-check each one and
	/// return null when it is out of range.
	/// </summary>
	public static int QuestMapSelectId		= 0;
	public static int QuestAreaSelectId		= 0;
	public static int QuestDataSelectId		= 0;
	public static int QuestRankSelectId		= 0;
	public static int QuestActiveDeckID		= 0;
	public static int QuestExSelect		= 0;

	/// <summary>
	/// Values count from 0 in declaration order, so None, the last, is 12.
	/// </summary>
	public enum QuestType {
		Normal = 0,
		Expert,
		Story,
		Drop,
		Daily,
		RaidPrologue,
		RaidMain,
		Hero,
		GVG,
		Musou,
		Round1,
		MiniStory,
		None,
	};		// クエストタイプ
	public static QuestType QuestTypeID		= QuestType.Normal;
	public static int IsStoryQuest		= 0;

	/// <summary>
	/// Only the data and rank indices are read by getters in this class; the event itself comes
	/// from CurrentEventQuest.
	/// </summary>
	public static int EventQuestSelectId		= 0;
	public static int EventQuestDataSelectId		= 0;
	public static int EventQuestRankSelectId		= 0;

	public static int[] SelectAreaMode		= new int[ 5 ];

	public static StoryContainer[] NormalNovelList		= null;				// ノーマルの説明文
	public static StoryContainer[] EventNovelList		= null;				// イベントの説明文
	public static string Noveldata		= "";	// 小説ID取得用

	public static string QuestRunLabel		= "クエスト実行中";

	public static UserBattleCardContainer[] QuestCardList		= null;		// バトル情報
	public static EnemyContainer[] QuestEnemyList		= null;
	public static BossContainer[] QuestBossList		= null;
	public static long[] QuestDeckList		= null;
	public static UserItemContainer[] QuestItemList		= null;
	public static UserBadgeContainer[] QuestBadgeList		= null;
	public static MasterCardContainer[] QuestGetCardList		= null;
	public static QuestLvUpUserContainer QuestLvUpUser		= null;
	public static QuestLvUpCardContainer[] QuestLvUpCardList		= null;

	public static GameObject RaidTPObject		= null;
	public static RaidBossContainer CurrentRaidBoss		= null;
	public static int QuestCost		= 0;
	public static int QuestCostSp		= 0;

	public static int RaidRescode		= (int)CalreTo.Constant.ResCode.SUCCESS;
	public static RaidInfoContainer CommonRaidInfo		= null;
	public static StoryEventInfoContainer CommonStoryInfo		= null;
	public static int RaidDamage		= 0;
	public static RaidFriendContainer RaidFriendList		= null;
	public static UserCardBoostContainer[] RaidBoostCard		= null;
	public static int IsEncountRaid		= 0;

	public static bool IsJustClearPrologue		= true;

	public static int CurrentMusouType		= (int)MusouType.None;
	public static HelpMemberBattleCardContainer[] MusouHelpMemberList		= null;
	public static UserCardBoostContainer[] MusouBoostCard		= null;
	public static MusouInfoContainer MusouInfo		= null;
	public static float BPLastGetTime		= 0f;

	public static MusouQuestContainer MusouQuest		= null;

	public static int[] StoryKillerUnitIDs		= null;

	// すごろく関連のテスト用
	public static string MyInvitedCode		= null;

	public static CampaignContainer[] CampaignList		= null;

	public static UserTrophyContainer[] TrophyList		= null;

	public static int CurrentPostType		= 0;
	public static int CurrentPostPage		= 0;
	public static float CurrentPostIndexRecv		= 0;
	public static float CurrentPostIndexSend		= 0;
	
	public static RewardContainer[] RewardList		= null;
	
	public static Dictionary<long, long> payoutBadgeList		= null;
	
	public static BadgeItemContainer BadgeCompositionItem		= null;
	public static int BadgeCompositionItemMaxNum		= 0;

	public static GachaListContainer[] GachaList		= null;
	public static GachaPartsContainer[] GachaParts		= null;
	public static List<UserLimitData> GachaLimitList		= null;

	public static List<ScratchPannelContainer> ScratchPannelList		= null;
	public static List<ScratchPannelContainer> ScratchedPannel		= null;
	public static List<ScratchPannelContainer> ScratchCompItem		= null;
	public static int ScratchNum		= 0;
	public static int NextScratchNum		= 0;
	public static string ScratchCompMessage		= string.Empty;

	public static LotoMenuDataContainers.LotoTab[] LotoTabs		= null;
	public static List<LotoMenuDataContainers.LotoPrefab> LotoPrefabs		= null;
	public static LotoMenuDataContainers.LotoWebView[] LotoWebViews		= null;
	public static List<LotoMenuDataContainers.LotoData> LotoDatas		= null;


	public static MasterCardContainer[] GachaCardList		= null;
	public static UserDetailCardContainer[] GachaResultList		= null;

	public static string[] GachaRecommendUrlList		= null;

	// ユーザ検索
	public static string SearchID		= "ココをタップして入力！";

	// チャット
	public static string SendMessage		= "ココをタップして入力！";
	public static long ChatRoomId		= -1;
	public static bool TodayRoomCreate		= false;

	public static ChatRoomContainer[] ChatRoomList		= null;

	public static ChatContainer[] ClanChatList		= null;
	public static ChatContainer[] ClanSupportChatList		= null;
	public static ChatContainer[] ClanRecordChatList		= null;
	public static ChatContainer[] RoomChatList		= null;
	
	/// <summary>
	/// Chat IDs already answered, newest first, capped at 40 by SetHelpAnswered.
	/// </summary>
	private static List<long> HelpAnswered		= new List<long>();
	public static ChatBalloonContainer Balloon		= null;

	public static string SendChat		= string.Empty;
	public static string ChatOffset		= "0";
	public static string ChatLimit		= "100";
	public static string SearchWord		= string.Empty;
	public static bool IsType0		= true;
	public static bool IsType1		= true;
	public static bool IsType2		= true;
	public static bool IsType3		= true;

	public static string ChatRoomName		= string.Empty;	
	public static string ChatRoomInfo		= string.Empty;
	public static int ChatRoomType		= 0;

	public static MissionContainer[] MissionContainer		= null;
	public static MissionGroupContainer[] MissionGroupContainer		= null;

	public static ShopItemContainer[] ShopItemList		= null;
	public static ShopCardContainer[] ShopCardList		= null;
	public static ShopMedalContainer[] ShopMedalList		= null;	

	public static MasterCardContainer EvolutionAfterCard		= null;
	public static UserDetailCardContainer[] ResultCardList		= null;

	public static string[] PayoutIds		= null;
	public static EvolutionContainer EvolutionInfo		= null;
	public static int NumPaybackTicket		= 0;
	public static int PayoutMoney		= 0;
	public static int EvolutionState		= 0;

	public static ClanContainer ClanTop		= null;
	public static ClanBaseContainer ClanBase		= null;
	public static ClanEquipContainer[] ClanEquipList		= null;
	public static ClanMemberContainer[] ClanMemberList		= null;	
	public static GvgResultContainer GvgResult		= null;
	public static LayoutClanTopContainer ClanTopLayout		= null;

	public static int NewEmblemNum = 0;

	public static ClanListContainer[] ClanRecruitList		= null;
	public static ClanListContainer[] ClanScoutList		= null;
	public static ClanRecruitUserListContainer[] ClanRecruitUserList		= null;
	public static ClanScoutUserListContainer[] ClanScoutUserList		= null;

	public static GvgInfoContainer GvgInfo		= null;
	/// <summary>
	/// Local time at which GvgInfo was last set; IsGVGTime measures each round's window from its
	/// time of day.
	/// </summary>
	public static DateTime GetGvgInfoTime		= DateTime.MinValue;
	public static ClanMemberBattleCardContainer[] ClanMemberCardList		= null;
	
	public static int GvgQuestAction		= 0;
	public static long GvgQuestTargetId		= -1;
	public static int GvgBoostSp		= 0;

	public static string[] AttackApStr		= null;
	public static int[] AttackAp		= null;

	public static string GvgSupportAnswerChatId		= "1";
	public static string GvgGetSupportAnswerChatId		= "1";
	public static string GvgGetSupportAnswerLastCheckDate		= "1970-01-01 00:00:00";

	public static MasterCardContainer[] ZukanCardList		= null;
	public static int AllCardNum		= 0;

	public static ClanEmblemContainer[] GuildEmblemList		= null;
	public static int IsSelectEmblemIcon		= -1;
	public static int UserSetEmblem		= 0;
	public static int GuildSetEmblem		= 0;

	public static string DebugAddContentsTargetUser		= "-1";
	public static string DebugAddContentsType		= "0";
	public static string DebugAddContentsAmount		= "0";

	public static string Cran_create_name		= "テスト兵団000";
	public static string Cran_create_summary		= "兵団の説明";
	public static string Cran_create_plan		= "0";
	public static string Cran_create_addlimit		= "0";

	public static bool IsPopupReviewWindow;

	public static MasterCardContainer[] DebugCardList		= null;
	public static UserDetailCardContainer[] DebugUserCardList		= null;
	public static UserItemContainer[] DebugItemList		= null;
	public static ClanEquipContainer[] DebugClanEquipList		= null;
	public static DbResQuest[] DebugQuestList		= null;
	public static DbResUserQuestUnlock[] DebugQuestUnlockList		= null;
	public static int DebugBoostSp		= 0;
	public static float DebugBadgePower		= 0;
	public static int DebugBadgeId		= 0;

	public static string DebugLog		= string.Empty;
	public static string DebugLogFileName		= "dlog";

	public static ClanEquipBattleContainer ClanEquipBattle		= null;
	public static ClanEquipBattleContainer ClanEquipBattleEnemy		= null;

	public static DbResQuest QuestInfo		= null;
	public static string MapXml		= null;
	public static string FormationXml		= null;

	/// <summary>
	/// One help text per screen, with each field's comment naming the screen path it belongs to.
	/// </summary>
	public class HelpMessageContainer
	{
		// mypage/calender/index
		public	string	Post;
		public	string	Present;
		public	string	Partner;

		// mypage/my_castle/card_list
		public	string	UnitList;

		// mypage/my_castle/deckSelect
		public	string	PartyUnitSelect;

		// mypage/my_castle/party_edit
		public	string	PartyEdit;

		// mypage/my_castle/card_detail/4-1
		public	string	UnitPowerUp;

		// mypage/my_castle/card_detail/4-2
		public	string	UnitEvolution;

		// mypage/my_castle/card_detail/4-3
		public	string	UnitSell;

		// mypage/my_castle/item_list
		public	string	ItemUse;

		// mypage/my_castle/artifact_list
		public	string	ArtifactList;


		// mypage/my_castle/equip_list
		public	string	UnitEquitList;

		// mypage/my_castle/equip_list/6-1
		public	string	ArtifactTakeOffList;

		// mypage/my_castle/equip_list/6-2
		public	string	ArtifactPowerUpList;

		// mypage/my_castle/equip_list/6-3
		public	string	ArtifactSellList;

		// mypage/help/friend_list
		public	string	FavoriteUserList;

		// mypage/help/friend_list/5-2-2
		public	string	BlockUserList;

		// mypage/help/emblem
		public	string	UserEmblemList;

		// mypage/help/emblem
		public	string	GuildEmblemList;

		//mypage/help/friend_list
		public	string	FriendList;
		public	string	FriendRequestList;
		public	string	FriendApprovalList;

		// mypage/help/evolution
		public	string	PictureBook;
	};

	// ヘルプ文言コンテナ
	public static HelpMessageContainer	MyHelpMessageContainer;

	#endregion

	#region FUNCTION
	//CSV確認用
	public static void addDebugLog(string str)
	{
		DateTime dt = DateTime.Now;

		// Each entry is a bracketed local timestamp, the text, and a newline.
		DebugLog += dt.ToString("[yyyy-MM-dd HH:mm:ss]") + str + "\n";
		
		// Trims only once the log passes 1152 characters, then keeps the last 1024, so trimming
		// happens about once per 128 added characters rather than on every call; e.g. a
		// 1200-character log keeps characters 176 to 1199, and the cut may fall inside an entry.
		if(DebugLog.Length > (1024+128))
		{
			DebugLog = DebugLog.Substring(DebugLog.Length-1024,1024);
		}
	}

	//端末にCSV吐き出し
	public static void saveDebugLog()
	{
		Debug.Log("saveDebugLog " + DebugLog);
		
		{
			// RootPath must already be set; the file name comes from DebugLogFileName.
			string strDestPath = RootPath+"/"+DebugLogFileName;

			FileInfo commandFile = new FileInfo(strDestPath);
			StreamWriter commandstream;

			// Removes any earlier dump first so the file ends up holding only the current buffer.
			commandFile.Delete();
			commandstream = commandFile.CreateText();
			commandstream.Write(DebugLog);

			commandstream.Flush();
			commandstream.Close();
		}
	}

	//CSVアップロード
	public static IEnumerator uploadDebugLog()
	{
		// Same path saveDebugLog writes to.
		string adminFile	= RootPath+"/"+DebugLogFileName;

		string log = string.Empty;
		string upload_url = ServerAddress("http://gameapp.example/UploadDebugLog");

		// No file means nothing to send, so the coroutine ends without making a request.
		if(File.Exists(adminFile))
		{
			var buf = File.ReadAllBytes(adminFile);
			log = Encoding.UTF8.GetString(buf);
			// The file is removed as soon as it is read, before the upload starts.
			File.Delete( adminFile );
		}
		else
		{
			yield break;
		}

		WWWForm form = new WWWForm();
		// disp_id is sent empty when no user base has been loaded yet.
		form.AddField("disp_id", UserBase == null ? string.Empty : UserBase.disp_id.ToString());
		form.AddField("log", log);
		
		Debug.Log("uploadDebugLog " + upload_url);
		
		WWW www = new WWW(upload_url, form.data, form.headers);
		
		
		// Waits until the request finishes; its response and error are not read.
		yield return www;
	}

	public static IEnumerator uploadUserProgress(int progress_id)
	{
		// ServerAddress runs on every call here, so GAME_SERVER_URL is read afresh each time,
		// unlike the static fields.
		string upload_url = ServerAddress("http://gameapp.example/UploadUserProgress");

		WWWForm form = new WWWForm();
		form.AddField("progress_id", progress_id.ToString());
		form.AddField("user_id", UserID.ToString());
		// EncodedPublicKey is sent as-is, an empty string until something assigns it.
		form.AddField("pub_key", EncodedPublicKey);

		Debug.Log("uploadUserPrgress " + upload_url);

		WWW www = new WWW(upload_url, form.data, form.headers);
				
		yield return www;
	}

	public static IEnumerator setGeneralTime()
	{
		// BaseURL starts with no trailing slash, so the endpoint is joined with a leading '/'.
		var www = new WWW(BaseURL+"/GetServerTime");
		
		yield return www;

		// On a network error both time fields keep their previous values, -1 at start.
		if(www.error == null)
		{
			// long.Parse throws if the response body is not an integer.
			GeneralTime		= long.Parse(www.text);
			GetGeneralTimeLocaltime		= getLocalTime();
		}
		
		yield return null;
	}

	/// <summary>
	/// Seconds since the Unix epoch in UTC, truncated toward zero by the cast; getLocalTimeMs below
	/// does the same in milliseconds.
	/// </summary>
	public static long getLocalTime()
	{
		DateTime CreatedDay	= new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		TimeSpan SpanDay	= DateTime.Now.ToUniversalTime() - CreatedDay;
		
		return (long)SpanDay.TotalSeconds;
	}

	public static long getLocalTimeMs()
	{
		DateTime CreatedDay	= new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		TimeSpan SpanDay	= DateTime.Now.ToUniversalTime() - CreatedDay;
		
		return (long)SpanDay.TotalMilliseconds;
	}

	public static void SetUserBase(UserBaseContainer user_base)
	{
		// Raises IsPopupReviewWindow only when an existing user base is replaced by one whose rank
		// crosses from below 10 to 10 or more, e.g. 9 to 10; the first base received and a null
		// argument never set it, and nothing here clears it.
		if(dataContainer.UserBase != null && user_base != null)
		{
			if(dataContainer.UserBase.rank < 10 && user_base.rank >= 10)
			{
				IsPopupReviewWindow = true;
			}
		}

		// A null argument clears UserBase and skips all the stamping below.
		UserBase					= user_base;

		if(UserBase != null)
		{
			UpdateUserBaseTime		= DateTime.Now;
			UpdateUserBaseLp		= UserBase.hp;
			// When LP is below max and the server sent no recovery time, a default is filled in:
			// 300000 per point, and comp_recovery_time for the whole gap, e.g. max_hp 20 and hp 17
			// give 3 × 300000 = 900000.
			if(UserBase.hp < UserBase.max_hp && UserBase.recovery_time == 0)
			{
				UserBase.recovery_time	= 300000;
				UserBase.comp_recovery_time	= (int)(UserBase.max_hp - UserBase.hp)*UserBase.recovery_time;
				Debug.Log("LP回復時間をクライアント側で設定しています......");
			}
			// Runs on every non-null update, after the recovery fields are final.
			Global.LPRecTimeNotification();
		}
	}

	public static void SetGvgInfo(GvgInfoContainer gvg_info)
	{
		GvgInfo					= gvg_info;
		// The arrival time that IsGVGTime uses as the base for every round window.
		GetGvgInfoTime			= DateTime.Now;
	}

	public static bool IsGVGTime(int round)
	{
		// Returns false instead of indexing when either time array is missing or holds no entry
		// for this round; GvgInfo itself must be non-null.
		if(GvgInfo.gvg_time_start == null)
		{
			return false;
		}
		if(round >= GvgInfo.gvg_time_start.Length)
		{
			return false;
		}
		if(GvgInfo.gvg_time_end == null)
		{
			return false;
		}
		if(round >= GvgInfo.gvg_time_end.Length)
		{
			return false;
		}

		long timetmp;
		long now;

		// Both sides of the test are milliseconds since local midnight: the current time of day,
		// and the time of day when GvgInfo arrived plus the round's offsets.
		DateTime Now = DateTime.Now;
		TimeSpan TodaySpan = Now.TimeOfDay;
		now = (long)TodaySpan.TotalMilliseconds;

		timetmp = (long)GetGvgInfoTime.TimeOfDay.TotalMilliseconds;

		// Strict on both ends; e.g. info stamped at 12:00 (43,200,000) with start 3,600,000 and
		// end 7,200,000 is true only strictly between 13:00 and 14:00.
		if(now > timetmp + GvgInfo.gvg_time_start[round] && now < timetmp + GvgInfo.gvg_time_end[round])
		{
			// 兵団戦してもいいぜ！
			return true;
		}

		return false;
	}
	
	public static bool IsGVGJoin(int round)
	{
		// Null info, a missing flag array or a round past its end all read as not joinable; only a
		// flag of exactly 1 counts.
		if(GvgInfo == null)
		{
			return false;
		}

		if(GvgInfo.gvg_join_flag == null)
		{
			return false;
		}

		if(round >= GvgInfo.gvg_join_flag.Length)
		{
			return false;
		}

		// 兵団戦に参加できるかフラグ
		if(GvgInfo.gvg_join_flag[round] == 1)
		{
			return true;
		}
		
		return false;
	}

	public static QuestMapContainer getCurrentQuestMap()
	{
		if(QuestList == null)
		{
			return null;
		}
		
		// Negative or too-large map index gives null rather than an exception.
		if(QuestMapSelectId < 0 || QuestList.Length <= QuestMapSelectId)
		{
			return null;
		}
		
		return QuestList[ QuestMapSelectId ];
	}
	
	public static QuestAreaContainer getCurrentQuestArea()
	{
		// Builds on the map getter, so a null anywhere higher up comes back as null here; the
		// area, data and rank getters chain the same way.
		var			container		= getCurrentQuestMap();
		
		if(container == null)
		{
			return null;
		}
		
		QuestAreaContainer[] area		= container.area;
		if(area == null)
		{
			return null;
		}
		
		if( QuestAreaSelectId < 0 || area.Length <= QuestAreaSelectId )
		{
			return null;
		}
		
		return area[ QuestAreaSelectId ];
	}
	
	public static QuestDataContainer getCurrentQuestData()
	{
		var			container		= getCurrentQuestArea();
		
		if(container == null)
		{
			return null;
		}
		
		QuestDataContainer[] data		= container.quest;
		if(data == null)
		{
			return null;
		}
		
		if( QuestDataSelectId < 0 || data.Length <= QuestDataSelectId )
		{
			return null;
		}
		
		return data[ QuestDataSelectId ];
	}
	
	public static DbResQuest getCurrentQuestRank()
	{
		var			container		= getCurrentQuestData();
		
		if(container == null)
		{
			return null;
		}
		
		DbResQuest[] quest		= container.quest;
		if(quest == null)
		{
			return null;
		}
		
		if( QuestRankSelectId < 0 || quest.Length <= QuestRankSelectId )
		{
			return null;
		}
		
		return quest[ QuestRankSelectId ];
	}
	
	
	/// <summary>
	/// Same walk as the getters above but over QuestListEx, using the same four select indices.
	/// </summary>
	public static QuestMapContainer getCurrentQuestMapEx()
	{
		if(QuestListEx == null)
		{
			return null;
		}
		
		if(QuestMapSelectId < 0 || QuestListEx.Length <= QuestMapSelectId)
		{
			return null;
		}
		
		return QuestListEx[ QuestMapSelectId ];
	}
	
	public static QuestAreaContainer getCurrentQuestAreaEx()
	{
		var			container		= getCurrentQuestMapEx();
		
		if(container == null)
		{
			return null;
		}
		
		QuestAreaContainer[] area		= container.area;
		if(area == null)
		{
			return null;
		}
		
		if( QuestAreaSelectId < 0 || area.Length <= QuestAreaSelectId )
		{
			return null;
		}
		
		return area[ QuestAreaSelectId ];
	}
	
	public static QuestDataContainer getCurrentQuestDataEx()
	{
		var			container		= getCurrentQuestAreaEx();
		
		if(container == null)
		{
			return null;
		}
		
		QuestDataContainer[] data		= container.quest;
		if(data == null)
		{
			return null;
		}
		
		if( QuestDataSelectId < 0 || data.Length <= QuestDataSelectId )
		{
			return null;
		}
		
		return data[ QuestDataSelectId ];
	}
	
	public static DbResQuest getCurrentQuestRankEx()
	{
		var			container		= getCurrentQuestDataEx();
		
		if(container == null)
		{
			return null;
		}
		
		DbResQuest[] quest		= container.quest;
		if(quest == null)
		{
			return null;
		}
		
		if( QuestRankSelectId < 0 || quest.Length <= QuestRankSelectId )
		{
			return null;
		}
		
		return quest[ QuestRankSelectId ];
	}

	public static EventQuestContainer getCurrentEventQuest()
	{
		return CurrentEventQuest;
	}

	public static QuestDataContainer getCurrentEventQuestData()
	{
		// The event walk starts from CurrentEventQuest directly instead of a list index, then
		// applies EventQuestDataSelectId and EventQuestRankSelectId.
		EventQuestContainer		container		= getCurrentEventQuest();

		if(container == null)
		{
			return null;
		}

		QuestDataContainer[] data		= container.quest;
		if(data == null)
		{
			return null;
		}
		
		if( EventQuestDataSelectId < 0 || data.Length <= EventQuestDataSelectId )
		{
			return null;
		}
		
		return data[ EventQuestDataSelectId ];
	}
	
	public static DbResQuest getCurrentEventQuestRank()
	{
		var			container		= getCurrentEventQuestData();
		
		if(container == null)
		{
			return null;
		}
		
		DbResQuest[] quest		= container.quest;
		if(quest == null)
		{
			return null;
		}
		
		if( EventQuestRankSelectId < 0 || quest.Length <= EventQuestRankSelectId )
		{
			return null;
		}
		
		return quest[ EventQuestRankSelectId ];
	}

	public static UserItemContainer getUserItemContainer(int item_id)
	{
		// Linear search by item_id; UserItemList must be non-null.
		int len = UserItemList.Length;
		
		for(int i = 0; i < len; i ++)
		{
			if(UserItemList[i].item_id == item_id)
			{
				return UserItemList[i];
			}
		}

		// A miss returns a fresh default container rather than null, so callers never get null
		// from here.
		return new UserItemContainer();
	}

	public static UserDetailCardContainer getUserCardContainer(long user_card_id)
	{
		// Linear search; unlike getUserItemContainer, a miss returns null, and UserCardList must
		// be non-null.
		int len = UserCardList.Length;
			
		for(int i = 0; i < len; i ++)
		{
			if(UserCardList[i].user_card_id == user_card_id)
			{
				return UserCardList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Deck table of 8 decks by 4 positions, each cell an index into UserCardList or -1 for an
	/// empty slot; the indices only fit the UserCardList array that was in place when
	/// UpdateUserDeck last ran.
	/// </summary>
	static int[,] m_UserDeck = new int[8,4];
	public static void UpdateUserDeck(UserDeckContainer[] deck)
	{
		// Clears every cell first so slots absent from the new deck rows read as empty instead of
		// keeping old indices.
		for(int i = 0; i < m_UserDeck.GetLength(0); i ++)
		{
			for(int j = 0; j < m_UserDeck.GetLength(1); j ++)
			{
				m_UserDeck[i,j] = -1;
			}
		}

		// deck_id must be 0 to 7 and pos 0 to 3 for every row whose card is found in UserCardList.
		int len = deck.Length;
		for(int i = 0; i < len; i ++)
		{
			int card_num = UserCardList.Length;
			for(int j = 0; j < card_num; j ++)
			{
				// If a user_card_id occurred twice in UserCardList, the later index would be
				// stored.
				if(deck[i].user_card_id == UserCardList[j].user_card_id)
				{
					m_UserDeck[deck[i].deck_id, deck[i].pos] = j;
				}
			}
			// The last row with is_active == 1 sets QuestActiveDeckID; if none is active, it keeps
			// its previous value.
			if(deck[i].is_active == 1)
			{
				QuestActiveDeckID = deck[i].deck_id;
			}
		}
	}

	public static void UpdateUserExDeck(UserDetailCardContainer[] deck)
	{
		// A null argument keeps the previous extra deck.
		if(deck == null)
		{
			return;
		}
		m_ExtraDeck = deck;
	}
	
	public static UserDetailCardContainer GetUserDeckCard(int deck_no, int pos_no)
	{
		// -1 selects the extra deck, indexed by position alone; UpdateUserExDeck must have stored
		// an array first.
		if(deck_no == -1)
		{
			if(pos_no < m_ExtraDeck.Length)
			{
				return m_ExtraDeck[pos_no];
			}
			return null;
		}

		// An out-of-range deck or position yields null instead of an exception.
		if(deck_no < 0 || deck_no >= m_UserDeck.GetLength(0))
		{
			return null;
		}
		if(pos_no < 0 || pos_no >= m_UserDeck.GetLength(1))
		{
			return null;
		}

		int card_num = m_UserDeck[deck_no, pos_no];
		if(card_num != -1)
		{
			// Reads UserCardList at the stored index, which is why UpdateUserDeck has to run again
			// whenever UserCardList is replaced.
			return UserCardList[card_num];
		}
		return null;
	}

	public static UserBadgeContainer getUserBadge(long user_badge_id)
	{
		// Linear search; a miss returns a placeholder with user_badge_id, user_card_id and
		// badge_id all -1 rather than null.
		int num			= UserBadgeList.Length;
		for(int index = 0; index < num; index ++)
		{
			if(user_badge_id == UserBadgeList[index].user_badge_id)
			{
				return UserBadgeList[index];
			}
		}

		UserBadgeContainer user = new UserBadgeContainer();
		user.user_badge_id = -1;
		user.user_card_id = -1;
		user.badge_id = -1;
		return user;
	}

	public static int GetEquipBadgeID(UserDetailCardContainer user, int position)
	{
		// Collects the five slot fields so positions 0 to 4 can index them; any other position
		// returns -1.
		int[] id_list = new int[]
		{
			user.badge_pos0_id,
			user.badge_pos1_id,
			user.badge_pos2_id,
			user.badge_pos3_id,
			user.badge_pos4_id,
		};

		if(position < 0)
		{
			return -1;
		}

		if(position >= id_list.Length)
		{
			return -1;
		}

		return id_list[position];
	}

	public static long GetEquipUserBadgeID(UserDetailCardContainer user, int position)
	{
		// First badge in UserBadgeList equipped on this card at this position; -1 when there is
		// none.
		int num			= UserBadgeList.Length;
		for(int index = 0; index < num; index ++)
		{
			if(UserBadgeList[index].user_card_id == user.user_card_id && UserBadgeList[index].position == position)
			{
				return UserBadgeList[index].user_badge_id;
			}
		}
		return -1;
	}

	public static bool IsHelpAnswered(long chat_id)
	{
		for(int i = 0; i < HelpAnswered.Count; i ++)
		{
			if(HelpAnswered[i] == chat_id)
			{
				return true;
			}
		}
		return false;
	}

	public static void SetHelpAnswered(long chat_id)
	{
		// 追加で指定
		HelpAnswered.Insert(0, chat_id);
		// New IDs go to the front, so removing the last element keeps the 40 most recent; an ID
		// already in the list is added again rather than moved.
		if(HelpAnswered.Count > 40)
		{
			HelpAnswered.RemoveAt(HelpAnswered.Count-1);
		}
	}

	// 兵団に所属しているか
	public static bool IsJoinedClan()
	{
		// Having no user base and a clan_id of -1 both mean no clan.
		if(UserBase == null)
		{
			return false;
		}

		if(UserBase.clan_id == -1)
		{
			return false;
		}

		return true;
	}

	public static bool IsLogin()
	{
		// Null, empty and "-1" all mean no account; any other value counts as logged in.
		if(AccountID == null)
		{
			return false;
		}
		
		if(AccountID == string.Empty)
		{
			return false;
		}
		
		if(AccountID == "-1")
		{
			return false;
		}

		return true;
	}

	public static void AdjustGachaAwake()
	{
		// Null or empty results leave nothing to adjust.
		if(dataContainer.GachaResultList == null)
		{
			return;
		}
		if(dataContainer.GachaResultList.Length < 1)
		{
			return;
		}

		// Reverses in place so the loop meets the last results first; the second Reverse restores
		// the original order in the same array.
		Array.Reverse(dataContainer.GachaResultList);

		List<int> idlist = new List<int>();
		int num = dataContainer.GachaResultList.Length;

		for(int i = 0; i < num; i ++)
		{
			// Only results with g_state == 1 are compared and recorded.
			if(dataContainer.GachaResultList[i].g_state == 1)
			{
				// idlist keeps one entry per recorded result, so a card seen k more times later in
				// the original order is lowered k times, by 1 awake and 5 max_level per match;
				// e.g. three such results of one card, in original order, change by -2/-10, -1/-5
				// and not at all.
				foreach(int id in idlist)
				{
					if(dataContainer.GachaResultList[i].card_id == id)
					{
						dataContainer.GachaResultList[i].awake -= 1;
						dataContainer.GachaResultList[i].max_level -= 5;
					}
				}
				idlist.Add(dataContainer.GachaResultList[i].card_id);
			}
		}

		Array.Reverse(dataContainer.GachaResultList);

	}

	/// <summary>
	/// Highest rarity in the list, starting from 0, so a null or empty list gives 0.
	/// </summary>
	public static int GetRarest(UserDetailCardContainer[] result_list)
	{
		if(result_list == null)
		{
			return 0;
		}
		
		Int16 rarest = 0;
		int num = result_list.Length;
		for(int i = 0; i < num; i ++)
		{
			if(rarest < result_list[i].rarity)
			{
				rarest = result_list[i].rarity;
			}
		}
		
		return rarest;
	}

	/// <summary>
	/// Comparison for Array.Sort: higher cont_point first, ties broken by ascending user_id, whose
	/// difference is cast to int.
	/// </summary>
	private static int ContributionSort(ClanMemberContainer l, ClanMemberContainer r)
	{
		if(r.cont_point == l.cont_point)
		{
			return (int)(l.user_id - r.user_id);	// IDが昇順
		}
		return r.cont_point - l.cont_point;	// 貢献度が降順
	}
	
	// 兵団参加者のリストをセット
	public static void SetClanMemberList( ClanMemberContainer[] clan_member_list )
	{
		// Keeps the caller's array itself, which the sort then reorders in place.
		ClanMemberList = clan_member_list;
		
		Array.Sort( ClanMemberList, ContributionSort);	// ソート

		// Assigns competition ranks: tied points share the earlier rank and the next distinct
		// score skips ahead, e.g. 50, 30, 30, 10 give 1, 2, 2, 4.
		for(int i = 0; i < ClanMemberList.Length; i ++)
		{
			if(i > 0 && 
			   ClanMemberList[i].cont_point == ClanMemberList[i-1].cont_point)
			{
				// 同点
				ClanMemberList[i].cont_order = ClanMemberList[i-1].cont_order;
			}
			else
			{
				ClanMemberList[i].cont_order = i+1;
			}
		}
	}

#region SAVELOAD
	/// <summary>
	/// Writes the account ID and MyPageData display settings; load and saveDelete use the same key
	/// strings, including "suppoter_sort_mode", and a key renamed in only one place would no longer
	/// match.
	/// </summary>
	public static void save()
	{
		Debug.Log("dataContainer save()");
	
		PlayerPrefs.SetString( "pkey", AccountID );

		PlayerPrefs.SetInt(	"user_card_sort_type", MyPageData.m_UserCardListSortType );
		PlayerPrefs.SetInt(	"binder_sort_type", MyPageData.m_BinderSortType );
		PlayerPrefs.SetInt(	"supporter_sort_type", MyPageData.m_SupporterSortType );
		PlayerPrefs.SetInt(	"user_badge_sort_type", MyPageData.m_UserBadgeListSortType );

		PlayerPrefs.SetInt(	"user_card_sort_mode", MyPageData.m_UserCardListSortDir );
		PlayerPrefs.SetInt(	"binder_sort_mode", MyPageData.m_BinderSortDir );
		PlayerPrefs.SetInt(	"suppoter_sort_mode", MyPageData.m_SupporterSortDir );
		PlayerPrefs.SetInt(	"user_badge_sort_mode", MyPageData.m_UserBadgeListSortDir );

		// Filter enums are stored as plain ints and cast back in load.
		PlayerPrefs.SetInt(	"user_card_army_filter", (int)MyPageData.m_UserCardListArmyFilter );
		PlayerPrefs.SetInt(	"user_card_element_filter", (int)MyPageData.m_UserCardListElementFilter );

		PlayerPrefs.SetFloat(	"BGMVol", MyPageData.m_BGMVolume );
		PlayerPrefs.SetFloat(	"SEVol", MyPageData.m_SEVolume );
		PlayerPrefs.SetFloat(	"VoiceVol", MyPageData.m_VoiceVolume );

		// Booleans are stored as 1 or 0; load treats only 1 as true.
		PlayerPrefs.SetInt(	"PopupGuildLog" , MyPageData.m_IsPopupGuildLog ? 1 : 0 );
		PlayerPrefs.SetInt(	"PopupRoomLog"	, MyPageData.m_IsPopupRoomLog ? 1 : 0 );

		PlayerPrefs.SetInt(	"NotifyNews"			, MyPageData.m_NotifyNews ? 1 : 0 );
		PlayerPrefs.SetInt(	"NotifyGuild"			, MyPageData.m_NotifyGuild ? 1 : 0 );
		PlayerPrefs.SetInt(	"NotifyLPRest"			, MyPageData.m_NotifyLPRest ? 1 : 0 );
		PlayerPrefs.SetInt(	"NotifyExplore"			, MyPageData.m_NotifyExplore ? 1 : 0 );
		PlayerPrefs.SetInt(	"NotifyMessage"			, MyPageData.m_NotifyMessage ? 1 : 0 );
		PlayerPrefs.SetInt(	"NotifyGuildWelcome"	, MyPageData.m_NotifyGuildWelcome ? 1 : 0 );
		PlayerPrefs.SetInt(	"NotifyGuildApply"		, MyPageData.m_NotifyGuildApply ? 1 : 0 );
		PlayerPrefs.SetInt(	"NotifyMidnight"		, MyPageData.m_NotifyMidnight ? 1 : 0 );

		PlayerPrefs.SetInt(	"BattleSkillEffect"	, MyPageData.m_BattleSkillEffect ? 1 : 0 );
		PlayerPrefs.SetInt(	"BattleSpeed"	, MyPageData.m_BattleSpeed ? 1 : 0 );
		PlayerPrefs.SetInt(	"BattleAuto"	, MyPageData.m_BattleAuto ? 1 : 0 );

		// メンバーソート記憶
		PlayerPrefs.SetInt(	"user_list_sort_type", MyPageData.m_UserListSortType );
		PlayerPrefs.SetInt(	"user_list_sort_dir", MyPageData.m_UserListSortDir );

		PlayerPrefs.SetInt(	"guild_member_sort_type", MyPageData.m_GuildMemberSortType );
		PlayerPrefs.SetInt(	"guild_member_sort_dir", MyPageData.m_GuildMemberSortDir );

		PlayerPrefs.SetInt(	"other_guild_member_sort_type", MyPageData.m_OtherGuildMemberSortType );
		PlayerPrefs.SetInt(	"other_guild_member_sort_dir", MyPageData.m_OtherGuildMemberSortDir );

		PlayerPrefs.SetInt(	"present_card_filter", MyPageData.m_PresentUnitFilter );

		PlayerPrefs.SetInt(	"shop_juel_check", MyPageData.m_IsShopJuelCheck ? 1 : 0 );

		// Flushes the pending PlayerPrefs writes to storage.
		PlayerPrefs.Save();
	}

	public static void load()
	{
		Debug.Log("dataContainer load()");
		// GetString returns an empty string when "pkey" was never saved, which IsLogin treats as
		// not logged in.
		AccountID = PlayerPrefs.GetString( "pkey" );
		
		Debug.Log("AccountID : " + (IsLogin() ? "set" : "none"));

		// Settings are restored only for a logged-in account; otherwise the menu tutorial is reset
		// and MyPageData keeps its current values.
		if(IsLogin())
		{
			// Sort types and directions fall back to their current values when a key is missing.
			MyPageData.m_UserCardListSortType = PlayerPrefs.GetInt(	"user_card_sort_type", MyPageData.m_UserCardListSortType );
			MyPageData.m_BinderSortType = PlayerPrefs.GetInt(	"binder_sort_type", MyPageData.m_BinderSortType );
			MyPageData.m_SupporterSortType = PlayerPrefs.GetInt(	"supporter_sort_type", MyPageData.m_SupporterSortType );
			MyPageData.m_UserBadgeListSortType = PlayerPrefs.GetInt(	"user_badge_sort_type", MyPageData.m_UserBadgeListSortType );

			MyPageData.m_UserCardListSortDir = PlayerPrefs.GetInt(	"user_card_sort_mode", MyPageData.m_UserCardListSortDir );
			MyPageData.m_BinderSortDir = PlayerPrefs.GetInt(	"binder_sort_mode", MyPageData.m_BinderSortDir );
			MyPageData.m_SupporterSortDir = PlayerPrefs.GetInt(	"suppoter_sort_mode", MyPageData.m_SupporterSortDir );
			MyPageData.m_UserBadgeListSortDir = PlayerPrefs.GetInt(	"user_badge_sort_mode", MyPageData.m_UserBadgeListSortDir );

			// Both filters default to -1 when unset.
			MyPageData.m_UserCardListArmyFilter = (MyPageData.FilterArmy)PlayerPrefs.GetInt(	"user_card_army_filter", -1 );
			MyPageData.m_UserCardListElementFilter = (MyPageData.FilterElement)PlayerPrefs.GetInt(	"user_card_element_filter", -1 );

			// No explicit default here, so a missing volume key reads 0.
			MyPageData.m_BGMVolume = PlayerPrefs.GetFloat(	"BGMVol");
			MyPageData.m_SEVolume = PlayerPrefs.GetFloat(	"SEVol");
			MyPageData.m_VoiceVolume = PlayerPrefs.GetFloat(	"VoiceVol");
			
			// Missing flag keys read 0 and therefore false.
			MyPageData.m_IsPopupGuildLog = PlayerPrefs.GetInt(	"PopupGuildLog" ) == 1;
			MyPageData.m_IsPopupRoomLog = PlayerPrefs.GetInt(	"PopupRoomLog"	) == 1;

			MyPageData.m_NotifyNews = PlayerPrefs.GetInt(	"NotifyNews") == 1;
			MyPageData.m_NotifyGuild = PlayerPrefs.GetInt(	"NotifyGuild") == 1;
			MyPageData.m_NotifyLPRest = PlayerPrefs.GetInt(	"NotifyLPRest") == 1;
			MyPageData.m_NotifyExplore = PlayerPrefs.GetInt(	"NotifyExplore") == 1;
			MyPageData.m_NotifyMessage = PlayerPrefs.GetInt(	"NotifyMessage") == 1;
			MyPageData.m_NotifyGuildWelcome = PlayerPrefs.GetInt(	"NotifyGuildWelcome") == 1;
			MyPageData.m_NotifyGuildApply = PlayerPrefs.GetInt(	"NotifyGuildApply") == 1;
			MyPageData.m_NotifyMidnight = PlayerPrefs.GetInt(	"NotifyMidnight") == 1;

			MyPageData.m_BattleSkillEffect = PlayerPrefs.GetInt(	"BattleSkillEffect", 0) == 1;
			MyPageData.m_BattleSpeed = PlayerPrefs.GetInt(	"BattleSpeed", 0) == 1;
			// Unlike the other battle flags, auto battle defaults to on (1) when never saved.
			MyPageData.m_BattleAuto = PlayerPrefs.GetInt(	"BattleAuto", 1) == 1;
			

			// メンバーソート記憶
			MyPageData.m_UserListSortType = PlayerPrefs.GetInt(	"user_list_sort_type", MyPageData.m_UserListSortType );
			MyPageData.m_UserListSortDir = PlayerPrefs.GetInt(	"user_list_sort_dir", MyPageData.m_UserListSortDir );
			
			MyPageData.m_GuildMemberSortType = PlayerPrefs.GetInt(	"guild_member_sort_type", MyPageData.m_GuildMemberSortType );
			MyPageData.m_GuildMemberSortDir = PlayerPrefs.GetInt(	"guild_member_sort_dir", MyPageData.m_GuildMemberSortDir );

			MyPageData.m_OtherGuildMemberSortType = PlayerPrefs.GetInt(	"other_guild_member_sort_type", MyPageData.m_OtherGuildMemberSortType );
			MyPageData.m_OtherGuildMemberSortDir = PlayerPrefs.GetInt(	"other_guild_member_sort_dir", MyPageData.m_OtherGuildMemberSortDir );

			// Missing filter and shop-check keys fall back to 0.
			MyPageData.m_PresentUnitFilter = PlayerPrefs.GetInt(	"present_card_filter", 0 );

			MyPageData.m_IsShopJuelCheck = PlayerPrefs.GetInt(	"shop_juel_check", 0) == 1;

			MyPageTutorialData.Load();
			Debug.Log("MyPageTutorialData.Load");
		}
		else
		{
			MyPageTutorialData.InitMenuTutorial();
			Debug.Log("MyPageTutorialData.InitMenuTutorial");
		}
	}

	public static void saveDelete()
	{
		Debug.Log("dataContainer saveDelete()");
	
		// Removing the account key makes the next load see no login and reset the tutorial.
		PlayerPrefs.DeleteKey( "pkey" );

		PlayerPrefs.DeleteKey( "user_card_sort_type" );
		PlayerPrefs.DeleteKey( "binder_sort_type" );
		PlayerPrefs.DeleteKey( "supporter_sort_type" );
		PlayerPrefs.DeleteKey( "user_badge_sort_type" );


		PlayerPrefs.DeleteKey( "user_card_sort_mode" );
		PlayerPrefs.DeleteKey( "binder_sort_mode" );
		PlayerPrefs.DeleteKey( "suppoter_sort_mode" );
		PlayerPrefs.DeleteKey( "user_badge_sort_mode" );

		PlayerPrefs.DeleteKey( "user_card_army_filter" );
		PlayerPrefs.DeleteKey( "user_card_element_filter" );

		// Also removes several keys that save does not write.
		PlayerPrefs.DeleteKey( "userName" );
		PlayerPrefs.DeleteKey( "dispID" );

		PlayerPrefs.DeleteKey(	"BGMVol");
		PlayerPrefs.DeleteKey(	"SEVol");
		PlayerPrefs.DeleteKey(	"VoiceVol");
		
		PlayerPrefs.DeleteKey(	"PopupGuildLog" );
		PlayerPrefs.DeleteKey(	"PopupRoomLog"	);

		PlayerPrefs.DeleteKey(	"PopupLogSE" );

		PlayerPrefs.DeleteKey( "present_card_filter" );

		// Tutorial progress, the stored GVG ID and a mission first-time flag are cleared through
		// their own helpers.
		MyPageTutorialData.Delete();

		MyPageData.DeleteGVGID();

		Global.Delete_PanelMissionIsFirst();
	}

#endregion



	/// <summary>
	/// Only UserBase, UserCardList and UserDeckList are cleared; every other field keeps its value.
	/// </summary>
	public static void GameVariableInit()
	{
		Debug.Log("dataContainer - Initialization");

		//---------------------------------------
		dataContainer.UserBase = null;
		dataContainer.UserCardList = null;
		dataContainer.UserDeckList = null;
	}

#endregion

	//---------------------------------------
	// チュートリアル結果 (GetInitialUnits)
	//---------------------------------------
	public static List<int> TutorialClearSectionList	= new List<int>();	// クリアしたチュートリアルのセクション
	public static int OfferRate		= 0;		// オファー率
	public static int OfferUnitId	= 0;		// オファーユニットID
	public static List<CarouselGachaBanner> StoreData	= new List<CarouselGachaBanner>();	// ショップのデータ
	public static SaleGachaData SaleGacha	= null;		// セールガチャ (ショップ取得後に設定)
	public static List<int> StoryData	= new List<int>();		// 次のチュートリアルストーリー
	public static List<string> MyPageTutoReulst		= new List<string>();	// マイページチュートリアル結果
	public static List<string> StoryTitleTutoReulst	= new List<string>();	// ストーリータイトルチュートリアル結果

	/// <summary>
	/// Wrapper holding sale banners in a list that starts empty.
	/// </summary>
	public class SaleGachaData
	{
		public List<CarouselGachaBanner> banners = new List<CarouselGachaBanner>();
	}

	// チュートリアルのセクションをクリア済みにする
	public static void ClearTutorialScore(int section)
	{
		// A section is added only once, so repeated clears do not duplicate it.
		if(!TutorialClearSectionList.Contains(section))
		{
			TutorialClearSectionList.Add(section);
		}
	}

	/// <summary>
	/// Stores both offer values together, replacing any earlier pair.
	/// </summary>
	public static void SetOfferParam(int rate, int unit_id)
	{
		OfferRate = rate;
		OfferUnitId = unit_id;
	}
}
