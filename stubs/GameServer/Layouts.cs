// Stand-in for the game's server: the layout files GetLayoutXml serves, made here in the forms the client's
// readers take: XML with a <Version> (home, gacha, guild, emblem, event pages), the server-driven XUI pages
// (<root name="..."> naming a scene object), and the ".txt" files, which are JSON lists of one of the client's
// own container classes. No art exists here, so asset paths are left empty, and the pictures of the XUI pages (banners,
// the card page) are plain one-colour PNGs made here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using LitJson;

namespace GameServer
{
	public static class Layouts
	{
		/// <summary>The text of a layout file, or null when the server has none by that name.</summary>
		public static string Get(string name, Call c)
		{
			if (name == null) return null;
			if (name.StartsWith("XUI/") || name.StartsWith("UI/")) return Xui(name);
			switch (name)
			{
				case "HelpMessage.txt": return Json("dataContainer+HelpMessageContainer", o => Fill(o, f => f.Name + "のヘルプです。"));
				case "TutorialBreakBonus.txt":
					return Json("TutorialBreakBonusContainer", o =>
					{
						Set(o, "Message", "おかえりなさい！ボーナスをどうぞ。");
						var days = Array.CreateInstance(Type("TutorialBreakBonusContainer+_PresentDays"), 3);
						for (int i = 0; i < 3; i++)
						{
							var d = Activator.CreateInstance(days.GetType().GetElementType());
							Set(d, "Contents", i == 2 ? Master.ContentsJuel : Master.ContentsMoney);
							Set(d, "ItemID", 0);
							Set(d, "Amount", i == 2 ? 10 : 1000);
							days.SetValue(d, i);
						}
						Set(o, "PresentDays", days);
					});
				case "NoGuild.txt":
					return Json("NoGuildContainer", o =>
					{
						var pages = Array.CreateInstance(Type("NoGuildContainer+_InfoPages"), 1);
						var p = Activator.CreateInstance(pages.GetType().GetElementType());
						Fill(p, f => "");
						Set(p, "ButtonName", "HowToPlay");
						Set(p, "LabelName", "ギルドとは");
						Set(p, "OpenURL", "webview_html/help.php");
						pages.SetValue(p, 0);
						Set(o, "InfoPages", pages);
					});
				case "Loto/StepUpGacha.txt": return Json("StepUpGachaInfoContainer", o => { Set(o, "KeyID", Master.Gachas.First(g => g.gacha_type == Master.GachaStepUp).gacha_id); Set(o, "HelpURL", "webview_html/gacha.php"); });
				case "Loto/BeginnerSUGacha.txt": return Json("BeginnerSUGachaInfoContainer", o => { Set(o, "KeyID", Master.Gachas.First(g => g.gacha_type == 32).gacha_id); Set(o, "HelpURL", "webview_html/gacha.php"); });
				case "Loto/ElementGacha.txt":
					// the element tab's pair (28/29) for each of the five elements, keyed by its single draw; a unit of each element shown
					return Json("ElementGachaContainer", o =>
					{
						Fill(o, f => ""); Set(o, "BonusInfo", ""); Set(o, "HelpURL", "webview_html/gacha.php");
						int one = Master.Gachas.First(g => g.gacha_type == 28).gacha_id, ten = Master.Gachas.First(g => g.gacha_type == 29).gacha_id;
						Set(o, "KeyID", one);
						var units = o.GetType().GetField("UnitIDs").GetValue(o);
						var ids = o.GetType().GetField("GachaIDs").GetValue(o);
						string[] colors = { "Red", "Blue", "Green", "Yellow", "Purple" };
						for (int i = 0; i < colors.Length; i++) { Set(units, colors[i], new[] { 1002, 1102, 1202, 1302, 1402 }[i]); Set(ids, colors[i] + "1", one); Set(ids, colors[i] + "10", ten); }
					});
				case "Raid/RaidBossConfig.txt": return Json("RaidBossConfigContainer", o => Fill(o, f => ""));
				case "Raid/RaidPrologueConfig.txt":
					return Json("RaidPrologueContainer", o =>
					{
						Fill(o, f => "");
						Set(o, "LabelEdgeColorR", 0); Set(o, "LabelEdgeColorG", 0); Set(o, "LabelEdgeColorB", 0); Set(o, "LabelEdgeColorA", 255);
						Set(o, "PeriodLabelFormat", "{0}～{1}");
					});

				case "Home/TopMenu.xml":
					return Xml("<HelpIcon><LimitRank>10</LimitRank><FileName></FileName><URL>webview_html/help.php</URL><Pos1 x=\"0\" y=\"0\"/><Pos2 x=\"0\" y=\"0\"/></HelpIcon>");
				case "LotoMenu.xml": return LotoMenu();
				case "LotoParcentage.xml":
					return Xml("<LotoData><disp>1</disp><probability1>70</probability1><probability2>25</probability2><probability3>5</probability3>"
						+ "<rarity1>1</rarity1><rarity2>2</rarity2><rarity3>3</rarity3><sentence>出現する戦士の確率です。\\n各レアリティの中では等しい確率です。</sentence></LotoData>");
				case "GuildTop.xml": return Xml("<HowToPlayURL>webview_html/help.php</HowToPlayURL>");
				case "GuildEmblem.xml": return Xml("<BGData type=\"Normal\"><Object type=\"Local\" id=\"0\"/></BGData><BGData type=\"Event\"><Object type=\"Local\" id=\"1\"/></BGData>");
				case "GuildEmblemEffectWindow.xml":
				case "UserEmblemEffectWindow.xml":
					return Xml(string.Concat(Enumerable.Range(0, 4).Select(i => "<EmblemData type=\"" + i + "\"><Normal str=\"効果" + (i + 1) + "：{0}%\"/><Limit str=\"期間限定効果" + (i + 1) + "：{0}%\"/></EmblemData>")) + "<EmblemData type=\"-1\"><Normal str=\"発動中の効果はありません\"/><Limit str=\"\"/></EmblemData>");	// type -1: the text when no effect is on
				case "GVGMapData.xml": return Xml("<GVGMapBG id=\"1\"><AssetBundle path=\"GvG/MapBG/gvg_map_bg1\"/></GVGMapBG><GVGMapLayout id=\"-1\">" + string.Concat(Enumerable.Range(0, World.GvgElements).Select(i => "<Base x=\"" + (i * 50 - 250) + "\" y=\"" + (i % 2 == 0 ? 0 : i % 4 == 1 ? 80 : -80) + "\"/>")) + "</GVGMapLayout>");	// a place for each of a map's 11 elements
				case "StoryQuest.xml":
				case "Quest/MiniStoryQuest.xml":
					return Xml("<QuestData id=\"-1\"><BGUrl>Event/StoryQuest/Story_bg</BGUrl><AtlasUrl>Event/StoryQuest/Story_UI</AtlasUrl><StageNum>2</StageNum><WebviewInfo page=\"1\">webview_html/event.php</WebviewInfo><WebviewReward page=\"2\">webview_html/event.php</WebviewReward></QuestData>");
				case "Round1Quest.xml": return Xml("<Round1QuestData id=\"-1\"><Asset obj_name=\"Atlas\" file_name=\"Event/Round1/Round1_UI\" object_type=\"UIAtlas\"/>"
					+ "<Asset obj_name=\"BG\" file_name=\"Event/Round1/Round1_bg\" object_type=\"GameObject\"/></Round1QuestData>");
				case "MusouQuest.xml": return Xml("<MusouData id=\"" + Server.MusouId + "\"><AssetBundle obj_name=\"Atlas\" file_name=\"Event/Musou/Musou_UI\" object_type=\"UIAtlas\"/>"
					+ "<WebView obj_name=\"info\" url=\"webview_html/musou.php\" page=\"1\"/><WebView obj_name=\"reward\" url=\"webview_html/musou.php\" page=\"2\"/><WebView obj_name=\"ranking\" url=\"webview_html/musou.php\" page=\"3\"/></MusouData>");
				case "Loto/LotoMenuEvent.xml":
					return Xml("<Layout gacha_id=\"-1\"><Sprite game_object=\"Summon1\" atlas=\"LotoImage/Loto_Bundle_Common\" sprite_name=\"tx_g_gacya_btn_event01\"/>"
						+ "<Sprite game_object=\"Summon10\" atlas=\"LotoImage/Loto_Bundle_Common\" sprite_name=\"tx_g_gacya_btn_event02\"/>"
						+ "<Atlas game_object=\"GachaAdPage\" atlas=\"LotoImage/Loto_Bundle_Gacha\"/></Layout>");
				case "Loto/LotoMenuLimit.xml":
					return Xml("<Layout gacha_id=\"-1\"><Sprite game_object=\"Summon1\" atlas=\"LotoImage/Loto_Bundle_Common\" sprite_name=\"tx_g_gacya_btn_limit01\"/>"
						+ "<Sprite game_object=\"Summon10\" atlas=\"LotoImage/Loto_Bundle_Common\" sprite_name=\"tx_g_gacya_btn_limit02\"/></Layout>");
				case "Loto/LotoMenuFriend.xml":
					return Xml("<Layout gacha_id=\"-1\"><Sprite game_object=\"LowSummon1\" atlas=\"LotoImage/Loto_Bundle_Common\" sprite_name=\"tx_g_gacya_btn_01\"/>"
						+ "<Sprite game_object=\"LowSummon10\" atlas=\"LotoImage/Loto_Bundle_Common\" sprite_name=\"tx_g_gacya_btn_02\"/>"
						+ "<Sprite game_object=\"HighSummon1\" atlas=\"LotoImage/Loto_Bundle_Common\" sprite_name=\"tx_g_gacya_btn_chance01\"/>"
						+ "<Sprite game_object=\"HighSummon10\" atlas=\"LotoImage/Loto_Bundle_Common\" sprite_name=\"tx_g_gacya_btn_chance02\"/></Layout>");
				case "ScratchAnimMenu.xml":
					return Xml("");
				// The army tab: its art, and a tab for each class at its slot (the slots in the order of the class tabs; type: the class
				// number), each drawing from its class's army pair (24/25) and showing a card (one card picture has a texture in the start's table).
				case "Loto/LotoMenuArmy.xml":
					return Xml("<LotoData id=\"11\"><BG>LotoImage/Army/Loto_class_bg</BG><Atlas>LotoImage/Army/Loto_class_UI</Atlas><BonusRate>おまけ：強化石 100%</BonusRate>"
						+ string.Concat(new[] { 0, 4, 1, 5, 3, 2 }.Select((type, i) => "<ArmyTab index=\"" + i + "\" type=\"" + type + "\" gacha1_id=\"" + ArmyGacha(24, type) + "\" gacha10_id=\"" + ArmyGacha(25, type) + "\" card_no=\"1501\"/>"))
						+ "</LotoData>");
			}
			return null;
		}

		// The army gacha of that type (24 one draw, 25 ten) that draws the class's cards.
		static int ArmyGacha(int gachaType, int army)
		{
			return Master.Gachas.First(g => g.gacha_type == gachaType && Master.Card(Master.Lineups[g.gacha_id][0]).army_type == army).gacha_id;
		}

		/// <summary>The picture of an XUI page (its path under layout/XUI/), or null when the server has none by that name: a banner's, or a card's on the card page.</summary>
		public static byte[] Image(string path)
		{
			var banner = Master.Banners.FirstOrDefault(b => b.asset_url == path);
			if (banner != null) return banner.type == 0 ? Png(600, 200) : Png(300, 100);
			return Master.Cards.Any(c => path == "large_card/card_" + c.card_id.ToString("D4") + ".png") ? Png(320, 480) : null;
		}

		/// <summary>A picture of one colour, as a PNG file.</summary>
		static byte[] Png(int w, int h)
		{
			var rows = new byte[(w * 3 + 1) * h];	// each row: its filter (0), then the pixels
			for (int i = 0; i < rows.Length; i++) rows[i] = (byte)(i % (w * 3 + 1) == 0 ? 0 : 160);
			var png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(w).Concat(BigEndian(h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", Ionic.Zlib.ZlibStream.CompressBuffer(rows));
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(System.IO.Stream png, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			png.Write(BigEndian(data.Length));
			png.Write(body);
			png.Write(BigEndian(new Ionic.Crc.CRC32().GetCrc32(new System.IO.MemoryStream(body))));
		}

		static byte[] BigEndian(int v)
		{
			return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		}

		static string Xml(string body)
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<root><Version>0.1</Version>" + body + "</root>";
		}

		/// <summary>An XUI page with nothing on it; its root names the scene object of the same name.</summary>
		static string Xui(string name)
		{
			string root = name.Substring(name.LastIndexOf('/') + 1).Replace(".xml", "").TrimStart('_');
			// the news page: a row for each news (a tap reads it: TopNews.ReadNews), marked new while the player hasn't read it;
			// the count page asks TopNews which are unread and puts their number on the home's notice icon
			if (root == "TopNews")
				return "<root name=\"TopNews\"><div name=\"top_news_list\">" + string.Concat(Master.News.Select(n => "<label name=\"top_news_" + n.news_id + "\"><text>お知らせ " + n.news_id
					+ "</text><click action=\"TopNews.ReadNews(" + n.news_id + ")\"/><if comp=\"TopNews.isReadNews(" + n.news_id + ") = 0\"><label name=\"top_news_new\"><text>NEW</text></label></if></label>")) + "</div></root>";
			if (root == "TopBanner")	// the news's banner: a link to the scratch gacha (MainMenu.ChangeMenu's "Move19" and its id)
				return "<root name=\"TopNews\"><div name=\"top_banner\"><label name=\"top_banner_scratch\"><text>スクラッチ召喚開催中</text><click action=\"TopNews.jumpTo(Move19"
					+ Master.Gachas.First(g => g.gacha_type == 14).gacha_id + ")\"/></label></div></root>";
			if (root == "TopNewsCount")
				return "<root name=\"Icon_Notice\">" + string.Concat(Master.News.Select(n => "<init method=\"TopNews.isReadNews(" + n.news_id + ")\"/>")) + "<complete method=\"TopNews.updateNumNew()\"/></root>";
			if (root == "EventBanner")	// the event list: a banner an event (a label's parent is a div: XUI._loadLabel), to its top (MainMenu.ChangeMenu's "Move16" daily, "Move17" story, "Move18" drop, and the event's id)
				return "<root name=\"EventBanner\"><div name=\"event_banner_list\">" + string.Concat(Master.Events.Where(e => e.category == Server.EventDaily || e.category == Server.EventStory || e.category == Server.EventDrop).Select(e => "<label name=\"event_banner_" + e.questlist_event_id
					+ "\"><text>" + e.name + "</text><click action=\"XUIUtil.jumpTo(Move" + (e.category == Server.EventDaily ? 16 : e.category == Server.EventStory ? 17 : 18) + e.questlist_event_id + ")\"/></label>"))
					// the raid's prologue and its boss, and the musou (MainMenu.ChangeMenu's "RaidPrologue", "RaidMain", "MusouQuestTop")
					+ "<label name=\"event_banner_raid_prologue\"><text>レイド前哨戦</text><click action=\"XUIUtil.jumpTo(RaidPrologue)\"/></label><label name=\"event_banner_raid\"><text>レイドボス</text><click action=\"XUIUtil.jumpTo(RaidMain)\"/></label>"
					+ "<label name=\"event_banner_musou\"><text>無双</text><click action=\"XUIUtil.jumpTo(MusouQuestTop)\"/></label></div></root>";
			// My page's banners (the root names their place on the home): a picture each, which the server serves, and a tap jumps to the banner's link
			if (root == "MypageLbanner" || root == "MypageSbanner")
				return "<root name=\"" + root + "\">" + string.Concat(Master.Banners.Where(b => b.type == (root == "MypageLbanner" ? 0 : 1)).Select(b => "<img name=\"" + name.Split('/')[1] + "_" + b.banner_id
					+ "\"><url>" + b.asset_url + "</url><click action=\"XUIUtil.jumpTo(" + b.link + ")\"/></img>")) + "</root>";
			if (root == "FullBanner")	// the large banner over the news until the player has seen it (FullBanner.jumpTo reads it)
				return "<root name=\"TopNews\">" + string.Concat(Master.Banners.Where(b => b.type == 0).Select(b => "<if comp=\"UserInfo.isReadBanner(" + b.banner_id + ") = 0\"><img name=\"full_banner_" + b.banner_id
					+ "\"><url>" + b.asset_url + "</url><click action=\"FullBanner.jumpTo(" + b.link + "," + b.banner_id + ")\"/></img></if>")) + "</root>";
			if (root == "TopNewsUpdate")	// what the news and banners are now: the home opens the news at start-up when they changed (TopNews.isUpdatedNews)
				return "<root name=\"FrontmostScreen_55\"><set group=\"news_update\" id=\"news_update_time\">" + Master.News.Max(n => n.news_id) + "</set><set group=\"news_update\" id=\"top_banner_update_time\">"
					+ Master.Banners.Max(b => b.banner_id) + "</set><set group=\"news_update\" id=\"full_banner_update_time\">" + Master.Banners.Where(b => b.type == 0).Max(b => b.banner_id) + "</set></root>";
			if (root == "LargeCard")	// the card page: the card's picture (a tap closes it) and its name (LargeCard.init finds both)
				return "<root name=\"FrontmostScreen_55\"><img name=\"LargeCard\"><url replace=\"LargeCard.createPath()\">large_card/card_{0}.png</url><click action=\"LargeCard.zoomOut()\"/></img>"
					+ "<div name=\"LargeCardDetail\"><label name=\"large_card_name\"><text replace=\"LargeCard.getCardName()\">{0}</text></label></div><complete method=\"LargeCard.init()\"/></root>";
			return "<root name=\"" + root + "\"></root>";
		}

		// A tab's name is its gacha's kind, as the client's top parts name their tabs (LotoMenuTopParts.ConvertType2TabName).
		static string TabKind(int type)
		{
			return type <= 2 ? "Normal" : type <= 4 ? "Rare" : type <= 6 ? "Event" : type == 7 ? "Trade" : type <= 12 ? "Killer" : type <= 14 ? "Scratch"
				: type <= 23 || type == 30 || type == 31 ? "Limit" : type <= 25 ? "Army" : type <= 27 ? "StepUp" : type <= 29 ? "Element" : type <= 33 ? "BeginnerSU" : "Medal";
		}

		/// <summary>The gacha menu: one LotoData for each gacha (its type is the gacha's type; no group, as a tab opened without a gacha id looks for), the rare gacha first.</summary>
		static string LotoMenu()
		{
			var sb = new StringBuilder();
			sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<root><Version>0.2</Version>");
			foreach (var g in Master.Gachas)
			{
				sb.Append("<LotoData id=\"" + g.gacha_id + "\" type=\"" + g.gacha_type + "\">");
				sb.Append("<Tab name=\"" + TabKind(g.gacha_type) + "\" onImage=\"\" offImage=\"\" closeImage=\"\" atlas=\"\" deco=\"\" weight=\"" + g.priority + "\"/>");
				sb.Append("<WebView url=\"webview_html/gacha.php\" page=\"" + g.gacha_id + "\"/>");
				// the step-up, element and beginner step-up tabs: each a screen of its own, a bundle's prefab
				string screen = g.gacha_type == Master.GachaStepUp || g.gacha_type == Master.GachaStepUp + 1 ? "StepUp/LotoStepUpPrefab" : g.gacha_type == 28 || g.gacha_type == 29 ? "Element/LotoElementPrefab" : g.gacha_type == 32 || g.gacha_type == 33 ? "BeginnerSU/LotoBeginnerSUPrefab" : null;
				if (screen != null) sb.Append("<Prefab path=\"LotoImage/" + screen + "\"/>");
				sb.Append("</LotoData>");
			}
			sb.Append("<LotoFirstMenu><GachaID>2</GachaID></LotoFirstMenu></root>");
			return sb.ToString();
		}

		// ---- JSON layouts built on the client's own container classes ----

		static System.Type Type(string name)
		{
			return typeof(global::dataContainer).Assembly.GetType(name, true);
		}

		static string Json(string typeName, Action<object> fill)
		{
			var o = Activator.CreateInstance(Type(typeName));
			fill(o);
			var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(o.GetType()));
			list.Add(o);
			return JsonMapper.ToJson(list);
		}

		/// <summary>Sets every string field by the given rule, and every array field to an empty array.</summary>
		static void Fill(object o, Func<FieldInfo, string> text)
		{
			foreach (var f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.FieldType == typeof(string)) f.SetValue(o, text(f));
				else if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsClass && f.FieldType.GetConstructor(System.Type.EmptyTypes) != null && !f.FieldType.IsGenericType)
				{
					f.SetValue(o, Activator.CreateInstance(f.FieldType));
				}
			}
		}

		static void Set(object o, string field, object value)
		{
			o.GetType().GetField(field).SetValue(o, value);
		}
	}
}
