/*
 * Numbers the menu pages in blocks of a thousand per area, with no 7000 block, and uses hundreds
 * for sub-areas such as 3100 for the guild top pages and 5100 for loto results.
 */
using UnityEngine;

public class PageConst : MonoBehaviour
{
	/// <summary>
	/// Every value is explicit, so adding a member never shifts the others; C# accepts a duplicate
	/// value without error, so a new member needs an unused number inside its block.
	/// </summary>
	public enum Page
	{
		// ホーム
		Home					= 1000,
		Shop					= 1001,
		Notification			= 1002,
		Present					= 1003,
		Trophy					= 1004,
		UserEmblem				= 1005,
		
		// ワールド
		World					= 2000,
		Area					= 2001,
		Mission					= 2002,
		Support					= 2003,
		Confirmation			= 2004,
		EventQuest				= 2005,
		HeroQuest				= 2006,

		//ギルド
		GuildSoloTop			= 3000,
		MakeGuild				= 3001,
		SearchGuild				= 3002,
		SearchGuildResult		= 3003,
		ScoutGuildHope			= 3004,
		WaitScout				= 3005,

		GuildTop				= 3100,
		GuildEmblem				= 3101,
		Schedule				= 3102,
		Member					= 3103,
		OtherMember				= 3104,
		Facility				= 3105,
		GuildSetting			= 3106,
		Recruit					= 3107,
		Scout					= 3108,

		GuildBattle				= 3200,
		
		// コモン
		Summary					= 4000,
		SelectParty				= 4001,
		// ユニットステータス
		UnitStatus				= 4002,
		PowerUp					= 4003,
		Evolution				= 4004,
		UnitArtifact			= 4005,

		// コボル
		// 通常
		LotoNormal				= 5000,
		LotoRare				= 5001,
		LotoEvent				= 5002,
		LotoTrade				= 5003,
		LotoBeginner			= 5004,
		LotoMedal				= 5005,
		LotoKiller				= 5006,
		LotoAdvanced			= 5007,
		LotoScratch				= 5008,
		// 証明
		LotoResult				= 5100,
		LotoList				= 5101,

		// 配置
		Menu					= 6000,
		Item					= 6001,
		ItemUnit				= 6002,
		Artifact				= 6003,
		Profile					= 6004,

		Favorite				= 6005,
		BlockUser				= 6006,

		Friend					= 6007,
		FriendList				= 6008,
		FriendProfile			= 6009,
		Pending					= 6010,
		Approval				= 6011,
		FriendIdSearch			= 6012,

		Story					= 6013,
		Library					= 6014,
		Setting					= 6015,
		AllDownload				= 6016,
		Rule					= 6017,
		SNS						= 6018,

		// 曜日別
		EventDaily				= 8000,
		EventDailyMon			= 8001,
		EventDailyTue			= 8002,
		EventDailyWed			= 8003,
		EventDailyThu			= 8004,
		EventDailyFri			= 8005,
		/// <summary>
		/// Within the event block, tens separate groups: 8000s daily, 8010 extra, 8020 story, 8030s
		/// raid and 8040 musou.
		/// </summary>
		EventExtra				= 8010,
		EventStory				= 8020,

		//レイドバトル
		EventRaidPrologue		= 8030,
		EventRaidVersus			= 8031,

		//無双イベント
		EventMusou				= 8040,
	}
}
