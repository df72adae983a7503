/*
 * Gathers app-wide static helpers around shared state held in dataContainer and PlayerPrefs. The
 * path builders turn numeric ids into asset paths without file extensions, and the save/get/delete
 * trios keep tutorial and mission flags under fixed PlayerPrefs keys. Each notification method
 * first cancels the id stored by its last run, then schedules a new reminder and stores the new
 * id, so repeated calls replace reminders instead of stacking them. SetGVGInfoNotification fetches
 * the clan schedule from the server and needs dataContainer.GvgInfo to be loaded already, or it
 * schedules nothing. The time helpers express server seconds as UTC+9 wall-clock values, and the
 * rest drive NGUI tweens, widget depths and clipping checks.
 */
using UnityEngine;

public class Global : UnityEngine.MonoBehaviour
{
	public static readonly int LoadInitialValue = -1;

	// 初めてデータ取得用
	public static bool firstDataCheck = false;

	// メイン画面チャットのタブインデックス
	public static int MainChatMenuTab = 0;

	public static string PRESENT_TX_ITEM_UNI = "tx_t_login_icon_uni";
	public static string PRESENT_TX_ITEM_ORB = "tx_t_login_icon_orb";
	public static string PRESENT_TX_ITEM_JW = "tx_t_login_icon_jw";
	public static string PRESENT_TX_ITEM_MEDAL = "tx_t_login_icon_medal";
	public static string PRESENT_TX_ITEM_FRIEND = "tx_t_login_icon_friend";

	/// <summary>
	/// serverUrl, TutorialSkip and DefaultFPS read dataContainer on every access, so a later change
	/// there shows at once. MaintenaceMessage below also writes back to it.
	/// </summary>
	public static string serverUrl
	{
		get { return dataContainer.serverUrl; }
	}

	public static bool TutorialSkip
	{
		get { return dataContainer.TutorialSkip; }
	}
	public static int DefaultFPS
	{
		get{return dataContainer.DefaultFPS;
		}
	}
	public static string MaintenaceMessage {
		get { return dataContainer.MaintenaceMessage; }
		set { dataContainer.MaintenaceMessage = value; }
	}
	/// <summary>
	/// This is an instance field of the component, so it can be assigned in the Unity inspector,
	/// unlike the static members around it.
	/// </summary>
	public GameObject textDialogTemplate;

	public static GameObject objectNGUIRoot;

	//----------------------------------------------
	// 画像URL作成
	//----------------------------------------------

	/// <summary>有効なイラストURLを取得</summary>
	public static string GetLImageUrl (int card_id)
	{
		// "D4" pads the id to at least four digits, so card 7 gives "CardImage/L/tx_chr_l_0007"
		// while 12345 keeps all five digits. The M, S and SS variants differ only in folder and
		// prefix.
		string sCard_id = card_id.ToString ("D4");
		string result = "CardImage/L/tx_chr_l_" + sCard_id;
		return result;
	}

	/// <summary>有効なイラストURLを取得</summary>
	public static string GetMImageUrl (int card_id)
	{
		string sCard_id = card_id.ToString ("D4");
		string result = "CardImage/M/tx_chr_m_" + sCard_id;
		return result;
	}

	/// <summary>有効なイラストURLを取得</summary>
	public static string GetSImageUrl (int card_id)
	{
		string sCard_id = card_id.ToString ("D4");
		string result = "CardImage/S/tx_chr_s_" + sCard_id;
		return result;
	}

	/// <summary>有効なイラストURLを取得</summary>
	public static string GetSSImageUrl (int card_id)
	{
		string sCard_id = card_id.ToString ("D4");
		string result = "CardImage/SS/tx_chr_ss_" + sCard_id;
		return result;
	}

	// Unit
	public static string GetUnitImageUrl (int unit_id)
	{
		string id = unit_id.ToString ("D4");
		// The padded id appears twice, as folder and as file name: unit 12 gives
		// "Unit/Unit0012/Unit0012". The Enemy, Boss and General builders follow the same pattern.
		string result = "Unit/Unit" + id + "/Unit" + id;
		return result;
	}

	// Enemy
	public static string GetEnemyImageUrl (int unit_id)
	{
		string id = unit_id.ToString ("D4");
		string result = "Enemy/Enemy" + id + "/Enemy" + id;
		return result;
	}

	// Boss
	public static string GetBossImageUrl (int unit_id)
	{
		string id = unit_id.ToString ("D4");
		string result = "Boss/Boss" + id + "/Boss" + id;
		return result;
	}

	// BattleBG
	public static string GetBattleBgImageUrl (int bg_id)
	{
		// Unlike the unit paths, this id is not padded: background 3 gives
		// "BattleBg/BattleBg3/BattleBg3".
		string id = bg_id.ToString ();
		string result = "BattleBg/BattleBg" + id + "/BattleBg" + id;
		return result;
	}

	// 進化演出画像
	public static string GetCutInC2ImageUrl (int card_id)
	{
		string sCard_id = card_id.ToString ("D4");
		string result = "CutInImage/C2/tx_chr_c2_" + sCard_id;
		return result;
	}

	// ボイスキャラクタ
	public static string GetVoiceDataUrl (int card_id, bool bSkill = false)
	{
		string sCard_id = card_id.ToString ("D4");
		string result;
		// bSkill picks the suffix: card 25 gives "Sound/Voice/vo_0025_0" by default and
		// "Sound/Voice/vo_0025_1" when true.
		if (bSkill) {
			result = "Sound/Voice/vo_" + sCard_id + "_1";
		} else {
			result = "Sound/Voice/vo_" + sCard_id + "_0";
		}
		return result;
	}

	// スキルSE
	public static string GetSkillSeDataUrl (int se_id)
	{
		// Sound effect ids are not padded, so 7 gives "Sound/SkillSe/SkillSe_7". The boss and
		// attack SE builders work the same way.
		string id = se_id.ToString ();
		string result = "Sound/SkillSe/SkillSe_" + id;
		return result;
	}

	// ボスSE
	public static string GetBossSeDataUrl (int se_id)
	{
		string id = se_id.ToString ();
		string result = "Sound/BossSe/BossSe_" + id;
		return result;
	}

	// ストーリー立ち絵
	public static string GetStoryChrImageUrl (int chr_id)
	{
		// Any negative id, including LoadInitialValue, falls through to the fixed dummy path.
		// Otherwise "D3" pads the id, so 5 gives "Story/Chr/chr005".
		if (chr_id > -1) {
			string id = chr_id.ToString ("D3");
			string result = "Story/Chr/chr" + id;
			return result;
		}
		string s = "Story/Chr/chrDummy";
		return s;
	}
	
	// ストーリー背景
	public static string GetStoryBgImageUrl (int bg_id)
	{
		// Pads to two digits: background 3 gives "Story/Bg/bg03".
		string id = bg_id.ToString ("D2");
		string result = "Story/Bg/bg" + id;
		return result;
	}

	// BC素材
	public static string GetBcDataImageUrl ()
	{
		// マニフェストがあるので.txtは除く
		string result = "BCData/Data/BCData";
		return result;
	}

	// 属性エフェクト背景
	public static string GetElementAuraImageUrl (int element_id)
	{
		// The aura path pads to four digits and GetElementEffectImageUrl below does not, so
		// element 2 maps to "efc_element_aura0002" and to "ElementEffect2".
		string id = element_id.ToString ("D4");
		string result = "ElementEffect/Data/efc_element_aura" + id;
		return result;
	}

	// 属性エフェクト
	public static string GetElementEffectImageUrl (int element_id)
	{
		string id = element_id.ToString ();
		string result = "ElementEffect/Data/ElementEffect" + id;
		return result;
	}

	// シーンエフェクト
	public static string GetSceneEffectImageUrl (int ef_id)
	{
		string id = ef_id.ToString ("D4");
		string result = "SceneEffect/efc_scene" + id;
		return result;
	}

	// 傭兵
	public static string GetGeneralImageUrl (int general_id)
	{
		string id = general_id.ToString ("D4");
		string result = "General/General" + id + "/General" + id;
		return result;
	}

	// ユニットの通常攻撃エフェクト
	public static string GetAtkEffectImageUrl (int atk_id)
	{
		string id = atk_id.ToString ();
		string result = "UnitAtkEffect/UnitAtkEffect" + id;
		return result;
	}

	// スキル演出
	public static string GetSkillEffectImageUrl (int skill_id)
	{
		string id = skill_id.ToString ("D4");
		string result = "SkillEffect/efc_skill" + id;
		return result;
	}

	// 弾エフェクト
	public static string GetBulletEffectImageUrl (int bullet_id)
	{
		// マニフェストがあるので.prefabは除く
		string result = "BulletEffect/Bullet/BulletEffect" + bullet_id.ToString ();
		return result;
	}

	// ユニットの通常攻撃SE
	public static string GetAtkSeDataUrl (int se_id)
	{
		string id = se_id.ToString ();
		string result = "Sound/AtkSe/AtkSe_" + id;
		return result;
	}

	//----------------------------------------------
	// チュートリアル関連
	//----------------------------------------------

	public enum TUTORIAL_STATE
	{
		/// <summary>
		/// Save_TutorialPhase stores these values as ints in PlayerPrefs, so inserting or
		/// reordering members would change the meaning of phases already saved on devices.
		/// </summary>
		INIT = 0,
		AGREEMENT,		// 利用規約
		AGREEMENT_END,	// 利用規約　終了
		FIRST_DL,		// 初回DL
		FIRST_DL_END,	// 初回DL　終了
		PROLOGUE,		// プロローグ
		PROLOGUE_END,	// プロローグ　終了
		STORY1,			// 1st ストーリー
		STORY1_END,		// 1st ストーリー　終了
		BATTLE,			// 1st バトル
		BATTLE_END,		// 1st バトル　終了
		STORY2,			// 2nd ストーリー
		STORY2_END,		// 2nd ストーリー　終了
		NAME_ENTRY,		// 名前入力
		NAME_ENTRY_END,	// 名前入力　終了
		STORY3,			// 3rd ストーリー
		STORY3_END,		// 3rd ストーリー　終了
		STORY4,			// 4th ストーリー
		STORY4_END,		// 4th ストーリー　終了
		END,			// ここまででチュートリアル終了
		/// <summary>
		/// Get_TutorialPhase also returns NONE when no phase has ever been saved.
		/// </summary>
		NONE,			// pivdeでのチュートリアル中断
	}
	// チュートリアル　ステート
	private static TUTORIAL_STATE TutorialState;

	// チュートリアルステートをセーブする
	public static void Save_TutorialPhase (TUTORIAL_STATE state)
	{
		// Updates the cached state first, then writes it. PlayerPrefs.Save flushes at once, so the
		// phase survives the app being killed.
		TutorialState = state;
		PlayerPrefs.SetInt ("TutorialPhase", (int)TutorialState);
		PlayerPrefs.Save ();
	}
	// チュートリアルステートを削除する
	public static void Delete_TutorialPhase ()
	{
		// Only removes the key. The cached TutorialState keeps its value until Get_TutorialPhase
		// next reads, and that read then gives NONE.
		PlayerPrefs.DeleteKey ("TutorialPhase");
	}
	// チュートリアルステートを取得する
	public static TUTORIAL_STATE Get_TutorialPhase ()
	{
		if (PlayerPrefs.HasKey ("TutorialPhase")) {
			// The stored int is cast back without a range check, so it relies on the enum order
			// above.
			TutorialState = (TUTORIAL_STATE)PlayerPrefs.GetInt ("TutorialPhase");
		} else {
			TutorialState = TUTORIAL_STATE.NONE;
		}
		return TutorialState;
	}

	// チュートリアルユーザー名セーブ
	public static void Save_TutorialName (string name)
	{
		// A null name is stored as an empty one. Base64 over the UTF-8 bytes keeps any characters
		// the player typed as plain ASCII in PlayerPrefs, and Get_TutorialName reverses both
		// steps.
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes (name ?? string.Empty);
		string str = System.Convert.ToBase64String (bytes);
		PlayerPrefs.SetString ("TutorialName", str);
		PlayerPrefs.Save ();
	}
	// チュートリアルユーザー名ロード
	public static string Get_TutorialName ()
	{
		if (PlayerPrefs.HasKey ("TutorialName")) {
			string @base64String = PlayerPrefs.GetString ("TutorialName");
			return System.Text.Encoding.UTF8.GetString (System.Convert.FromBase64String (@base64String));
		}
		// With no saved name this returns a fixed placeholder, not null or an empty string.
		return "？？？";
	}

	// チュートリアル中断フラグ
	public static void Save_TutorialBreak ()
	{
		// The key's presence is the flag. Get_TutorialBreak only checks HasKey and never reads the
		// stored 1.
		PlayerPrefs.SetInt ("TutorialBreak", 1);
		PlayerPrefs.Save ();
	}
	// チュートリアル中断フラグ削除
	public static void Delete_TutorialBreak ()
	{
		PlayerPrefs.DeleteKey ("TutorialBreak");
	}
	// チュートリアル中断フラグ取得
	public static bool Get_TutorialBreak ()
	{
		if (PlayerPrefs.HasKey ("TutorialBreak")) {
			return true;
		} else {
			return false;
		}
	}
	
	//----------------------------------------------
	// ミッション関連
	//----------------------------------------------

	// キャラクタ選択でのミッション表示初回チェック
	public static void Save_PanelMissionIsFirst ()
	{
		PlayerPrefs.SetInt ("PanelMissionIsFirst", 1);
		PlayerPrefs.Save ();
	}
	public static void Delete_PanelMissionIsFirst ()
	{
		PlayerPrefs.DeleteKey ("PanelMissionIsFirst");
	}
	public static bool Get_PanelMissionIsFirst ()
	{
		// Returns true until Save_PanelMissionIsFirst has run once; here "is first" means the key
		// is still absent.
		if (PlayerPrefs.HasKey ("PanelMissionIsFirst")) {
			return false;
		} else {
			return true;
		}
	}

	// チュートリアルでのミッション表示初回チェック
	public static void Save_PanelMissionTutorialIsFirst ()
	{
		PlayerPrefs.SetInt ("PanelMissionTutorialIsFirst", 1);
		PlayerPrefs.Save ();
	}
	public static void Delete_PanelMissionTutorialIsFirst ()
	{
		PlayerPrefs.DeleteKey ("PanelMissionTutorialIsFirst");
	}
	public static bool Get_PanelMissionTutorialIsFirst ()
	{
		// This has the opposite sense to Get_PanelMissionIsFirst: it returns true only after
		// Save_PanelMissionTutorialIsFirst has stored the key.
		if (PlayerPrefs.HasKey ("PanelMissionTutorialIsFirst")) {
			return true;
		} else {
			return false;
		}
	}

	//----------------------------------------------
	// ローカル通知
	//----------------------------------------------

	private enum LPREC_NOTI
	{
		TEXT1 = 0,
		TEXT2,
		TEXT3,
		TEXT4,
		TEXT5,
		TEXT6,
		MAX_TEXT,
	};

	/// <summary>
	/// One message is drawn at random for each scheduled reminder. The array length, not
	/// LPREC_NOTI.MAX_TEXT, limits the draw.
	/// </summary>
	private static string[] LPRecNotification = new string[] {
		"LP全回復！早速クエストを進めよう！今日はどんな冒険が待ち受けているかな♪",
		"LP全回復♪毎日開催中の曜日クエストも要チェック☆",
		"LP全回復！クエスト達成率をあげると豪華報酬が♪",
		"LP全回復完了☆ゆっくり休めたかな？冒険へ急げ！",
		"LP全回復♪冒険の仲間たちが君を待ってるよ！",
		"LP全回復したよ☆いつもたくさん遊んでくれてありがとう♪",
	};

	public static void CancelLPRecTimeNotification ()
	{
		// Cancels the reminder whose id the last LPRecTimeNotification stored, then drops the key,
		// so a second call does nothing.
		if (PlayerPrefs.HasKey ("LPRec_Noti")) {
			int notificationId = PlayerPrefs.GetInt ("LPRec_Noti");
			NativePluginLocalNotification.Cancel(notificationId);
			PlayerPrefs.DeleteKey ("LPRec_Noti");
		}
	}

	public static void LPRecTimeNotification ()
	{
		// Cancelling first keeps at most one LP reminder pending, even when the setting is off or
		// nothing is left to recover and nothing new is scheduled.
		CancelLPRecTimeNotification ();

		if (!MyPageData.m_NotifyLPRest) return;
		// A comp_recovery_time of 0 means nothing is left to recover, so no reminder is set.
		if (dataContainer.UserBase.comp_recovery_time == 0) return;

		// Random.Range with int arguments excludes the upper bound, so indices 0 to 5 are drawn.
		int message_id = Random.Range (0, LPRecNotification.Length);
		string message = LPRecNotification [message_id];

		// Recovery time is held in milliseconds and scheduled in seconds: 5,400,000 ms becomes a
		// 5,400-second delay. Integer division drops any remainder under a second.
		int s = dataContainer.UserBase.comp_recovery_time / 1000;

		int notificationId = NativePluginLocalNotification.Schedule("輝星のリベリオン", message, s);

		// CancelLPRecTimeNotification later cancels this stored id.
		PlayerPrefs.SetInt ("LPRec_Noti", notificationId);
		PlayerPrefs.Save ();
	}

    //------------------------------
    //前回プレイ3日後通知
    //------------------------------
	
	private enum AFTER3D_NOTI
	{
		TEXT1 = 0,
		TEXT2,
		TEXT3,
		TEXT4,
		TEXT5,
		MAX_TEXT,
	};

	private static string[] After3DNotification = new string[] {
		"仲間が君の帰りを待っているよ！さあ冒険の続きを♪",
		"惑星を救うには君の力が必要…お願い！力を貸して！",
		"ゆっくり休めたかな？久々に遊びに来てね♪",
		"君がいないとやっぱりだめみたい！もう一度仲間と心を一つに、いざ冒険へ！",
		"白熱のギルドバトル、毎日開催中！のぞきにきてね♪",
	};

	public static void CancelAfter3DTimeNotification ()
	{
		if (PlayerPrefs.HasKey ("After3D_Noti")) {
			int notificationId = PlayerPrefs.GetInt ("After3D_Noti");
			// Cancels by the stored id but leaves the key in place. After3DTimeNotification
			// overwrites the key on its next run.
			NativePluginLocalNotification.Cancel(notificationId);
		}
	}
	
	public static void After3DTimeNotification ()
	{
		// Cancelling first means each call moves the reminder out to three days from now instead
		// of adding another one.
		CancelAfter3DTimeNotification ();

		// Three days is 259,200 seconds.
		int s = 60 * 60 * 24 * 3;	// 3日後

		// MAX_TEXT is 5, the message count, and Random.Range excludes it, so indices 0 to 4 are
		// drawn.
		int notificationId = NativePluginLocalNotification.Schedule("輝星のリベリオン", After3DNotification[Random.Range(0, (int)AFTER3D_NOTI.MAX_TEXT)], s);
		
		PlayerPrefs.SetInt ("After3D_Noti", notificationId);
		PlayerPrefs.Save ();
	}
	
	//------------------------------
	//ギルド対戦開始通知
	//------------------------------
	
	private enum GVG_JOIN_DAYS
	{
		/// <summary>
		/// Each weekday owns three bits of the clan schedule mask: Monday has bits 0-2 (value 7),
		/// Tuesday bits 3-5 (value 56), up to Sunday at bits 18-20. CheckTodaySchedule counts a day
		/// as scheduled if any of its three bits is set.
		/// </summary>
		MONDAY		= 7 << 0,
		TUESDAY		= 7 << 3,
		WEDNESDAY	= 7 << 6,
		THURSDAY	= 7 << 9,
		FRIDAY		= 7 << 12,
		SATURDAY	= 7 << 15,
		SUNDAY		= 7 << 18,
	}
	
	/// <summary>
	/// The first, second and third arrays hold the messages for rounds 1, 2 and 3.
	/// SetGVGInfoNotification picks one message at random for each round.
	/// </summary>
	private static string[] GVGInfoNotificationFirst = new string[] 
	{
		"まもなく1回戦スタート！コンボをつなげて勝利をつかもう！",
		"まもなく1回戦スタート！今日もがんばろうね",
		"まもなく1回戦スタート！勝利を飾ってランキング1位を目指そう！",
	};
	
	private static string[] GVGInfoNotificationSecond = new string[] 
	{
		"まもなく2回戦スタート！準備はOK？",
		"まもなく2回戦スタート！チャットでギルメンにも呼びかけよう☆",
		"まもなく2回戦スタート！本日のランキングを左右する重要な一戦だよ",
	};
	private static string[] GVGInfoNotificationThird = new string[] 
	{
		"もうすぐ3回戦スタート！最後まであきらめないでね！",
		"もうすぐ3回戦スタート！いよいよ最終バトル☆気合入れていこう！",
		"もうすぐ3回戦スタート！勝利を掴んで明日につなげよう♪",
	};
	
	/// <summary>
	/// The index is day * 3 + round, with day 0 to 2 counted from today and round 0 to 2. For
	/// example, the second round two days ahead is index 7.
	/// </summary>
	private static string[] GVGInfoNotiKeys = new string[] 
	{
		"GVGInfoNotiDay1Round1",
		"GVGInfoNotiDay1Round2",
		"GVGInfoNotiDay1Round3",
		"GVGInfoNotiDay2Round1",
		"GVGInfoNotiDay2Round2",
		"GVGInfoNotiDay2Round3",
		"GVGInfoNotiDay3Round1",
		"GVGInfoNotiDay3Round2",
		"GVGInfoNotiDay3Round3",
	};
	
	public static void CancelGVGInfoNotification ()
	{
		// Cancels the stored id under each of the nine keys and skips absent keys. The keys are
		// not deleted, so the same id can be cancelled again on later calls.
		for(int i = 0; i < GVGInfoNotiKeys.Length; i++)
		{
			string noti_key = GVGInfoNotiKeys[i];
			if (PlayerPrefs.HasKey (noti_key)) {
				int notificationId = PlayerPrefs.GetInt (noti_key);
				NativePluginLocalNotification.Cancel(notificationId);
			}
		}
	}
	
	public static bool CheckTodaySchedule(int day)
	{
		int add_hours = 24 * day;
		
		System.DateTime now_jp = System.DateTime.UtcNow;
		// The date is worked out in UTC+9 whatever the device time zone, then moved forward by
		// whole days. For example, day 1 at Tuesday 23:30 UTC becomes Thursday 08:30.
		System.DateTime day_JP = now_jp.AddHours(9 + add_hours); // 日本時間に変換(+9)

		int weekindex = -1;
		// InvariantCulture keeps "ddd" as English abbreviations on any device language, so the
		// cases below match.
		switch(day_JP.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture))
		{
		case "Mon":
			weekindex = (int)Global.GVG_JOIN_DAYS.MONDAY;
			break;
		case "Tue":
			weekindex = (int)Global.GVG_JOIN_DAYS.TUESDAY;
			break;
		case "Wed":
			weekindex = (int)Global.GVG_JOIN_DAYS.WEDNESDAY;
			break;
		case "Thu":
			weekindex = (int)Global.GVG_JOIN_DAYS.THURSDAY;
			break;
		case "Fri":
			weekindex = (int)Global.GVG_JOIN_DAYS.FRIDAY;
			break;
		case "Sat":
			weekindex = (int)Global.GVG_JOIN_DAYS.SATURDAY;
			break;
		case "Sun":
			weekindex = (int)Global.GVG_JOIN_DAYS.SUNDAY;
			break;
		}

		// The result is true when the clan schedule shares at least one bit with that weekday's
		// group. A schedule of 56 passes on Tuesday and fails on Monday.
		return (weekindex & dataContainer.ClanBase.schedule) != 0;
	}
	
	public static void SetGVGInfoNotification ()
	{
		// The delegate is declared before it is assigned so it can pass itself to
		// PopupError.GetHandler, which lets the error popup retry the whole request.
		System.Action get_clan_base = null;
		get_clan_base = delegate() 
		{
			// The request runs through dataContainer.Cm's task queue, and the success callback
			// must call finish so the queue can move on.
			dataContainer.Cm.setTask(dataContainer.Con.GetClanBase((GetClanBaseRes)=>
			                                                       {
				// Only the first clan returned is kept.
				dataContainer.ClanBase = GetClanBaseRes.ClanBase.ToArray()[0];
				
				Debug.Log("GetClanBase Complete.\n");
				dataContainer.Cm.finish();
				
				// Without GvgInfo nothing is cancelled or scheduled, so earlier guild reminders
				// stay pending.
				if(dataContainer.GvgInfo == null)
					return;
				
				// Old reminders are cancelled before the setting check, so turning guild
				// notifications off clears them.
				CancelGVGInfoNotification();
				
				if(!MyPageData.m_NotifyGuild) return;

				// The lead time is in seconds.
				int before_time = 180;	// ３分前
				for(int day = 0; day < 3; ++day)
				{	// 今日、明日、明後日
					// A null ClanBase skips the schedule check, so all three days are scheduled.
					if(dataContainer.ClanBase != null && !CheckTodaySchedule(day))
						continue;	// 今日はギルバト非開催日
					
					// Only today's rounds are filtered by gvg_join_flag. On the next two days,
					// every round of a scheduled day gets a reminder.
					for(int round = 0; round < 3; ++round)
					{	// 1回戦、2回戦、3回戦
						// ギルバト非参加ギルドは1回戦は通知を行わない
						if(day == 0 && dataContainer.GvgInfo.gvg_join_flag[round] == 0)
							continue;

						// gvg_time_start is in milliseconds and becomes a seconds delay, the same
						// unit the three-day reminder passes to Schedule. For example, 3,600,000
						// gives 3,600 seconds; minus 180 that is 3,420, and day 2 adds 172,800 for
						// 176,220.
						int time = (int)(dataContainer.GvgInfo.gvg_time_start[round] / 1000L);
						int add_time = 60 * 60 * 24 * day;	// 何日後か

						time -= before_time;

						time += add_time;
						// A round that starts in under three minutes, or has already begun, gives
						// a negative value and gets no reminder.
						if(time < 0)
							continue;	// 終了済み（デバッグで終了時間を早くしている時）

						string[][] gvginfo_notifications = {GVGInfoNotificationFirst,
							GVGInfoNotificationSecond,
							GVGInfoNotificationThird};
						// round selects the message set, and Random.Range excludes the length, so
						// any of its three entries can be drawn.
						string[] notifications = gvginfo_notifications[round];
						string message = notifications[Random.Range(0, notifications.Length)];

						int notificationId = NativePluginLocalNotification.Schedule("輝星のリベリオン", message, time);
						// The id is stored under the key for this day and round so
						// CancelGVGInfoNotification can cancel it next time. Skipped slots keep
						// whatever id they held before.
						int noti_index = day * 3 + round;
						PlayerPrefs.SetInt (GVGInfoNotiKeys[noti_index], notificationId);
					}
				}
				// A single flush after the loops writes all the stored ids together.
				PlayerPrefs.Save();
			},                                                       
			                                                       PopupError.GetHandler(get_clan_base),
			                                                       delegate() 
				{
					return;
				},WaitIcon.Progress));
		};
		
		// This call only starts the request, and the method returns before the response arrives,
		// so the reminders are set later.
		get_clan_base();
	}

	
	//------------------------------
	//GetServerVer
	//------------------------------

	public static bool CheckServerVer(int ver)
	{
		return true;
	}

	//------------------------------

	public static void FrameRate(int sync = 0,int fps = -1){
		// A vSyncCount of 0 lets targetFrameRate take effect, and an fps of -1 lets Unity use the
		// platform default rate.
		QualitySettings.vSyncCount = sync;
		Application.targetFrameRate = fps;
	}


	//------------------------------
	public static void SetActiveCompletion(GameObject obj, bool flg)
	{
		// SetActive is called only when the state would change.
		if(obj.activeSelf != flg)
		{
			obj.SetActive(flg);
		}
	}



	//------------------------------
	public static void GarbageCollection(bool unload = true, bool gc = true)
	{
		if(unload)
		{
			// When both flags are true, unused assets are unloaded first and the collection runs
			// after.
			Resources.UnloadUnusedAssets();
		}
		
		if(gc)
		{
			System.GC.Collect();
		}
	}

	//------------------------------
	public static bool isCourseTime(float before, float sec)
	{
		// realtimeSinceStartup ignores Time.timeScale. With before at 10 and sec at 2.5, the
		// result turns true from 12.5 seconds after startup.
		bool result = (before + sec <= Time.realtimeSinceStartup)? true : false;
		return result;
	}

	//------------------------------
	// サーバーの時間（日本時間）に変換
	//------------------------------
	// サーバーの時間
	public static System.DateTime ServerTime ()
	{
		// Adds the local time elapsed since GeneralTime was received to that server time, then
		// converts the sum. The device clock supplies only the elapsed part.
		return STime2CTime(dataContainer.GeneralTime + (dataContainer.getLocalTime () - dataContainer.GetGeneralTimeLocaltime));
	}

	//秒数を現在の日時から計算
	public static System.DateTime STime2CTime_Now(long seconds)
	{
		// Uses device local time, not server time.
		return System.DateTime.Now.AddSeconds(seconds);
	}

	//秒数をTimeに変更
	public static System.DateTime STime2CTime(double seconds)
	{
		// The result holds UTC+9 wall-clock time while its Kind still says Utc, so ToLocalTime or
		// ToUniversalTime would shift it again. 0 seconds gives the Unix epoch at 09:00.
		System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		return epoch.AddHours(9).AddSeconds(seconds);
	}

	public static string GetDayOfWeekJP(System.DateTime date){
		// Maps each day to its one-kanji weekday name. The empty string at the end is reached only
		// for values outside the seven DayOfWeek members.
		switch (date.DayOfWeek) {
		case System.DayOfWeek.Sunday:return "日";
		case System.DayOfWeek.Monday:return "月";
		case System.DayOfWeek.Tuesday:return "火";
		case System.DayOfWeek.Wednesday:return "水";
		case System.DayOfWeek.Thursday:return "木";
		case System.DayOfWeek.Friday:return "金";
		case System.DayOfWeek.Saturday:return "土";
		}
		return string.Empty;


	
	}



	/// <summary>
	/// UIをポップアップさせる
	/// </summary>
	/// <param name="obj">Popさせるオブジェクト</param>
	public static void PopUpObject(GameObject obj)
	{
		// The object starts at a tenth of full size and, through a zero-duration tween, at alpha
		// 0.1. It then grows to full scale with a back-eased overshoot and fades to opaque, both
		// over 0.3 seconds.
		obj.transform.localScale = new Vector3 (0.1f, 0.1f, 1.0f);
		TweenAlpha.Begin (obj, 0f, 0.1f);
		iTween.ScaleTo (obj, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeInOutBack));
		TweenAlpha.Begin (obj, 0.3f, 1.0f);
	}

	public static void FadeInObject(GameObject obj)
	{
		// A zero-duration tween snaps alpha to 0.1 before the 0.3-second fade up to 1.
		TweenAlpha.Begin (obj, 0f, 0.1f);
		TweenAlpha.Begin (obj, 0.3f, 1.0f);
	}

	public static void FadeOutObject(GameObject obj, EventDelegate act = null)
	{
		// Snaps alpha to 1 first, so the fade always starts from opaque. act runs when the
		// 0.3-second fade ends, and EventDelegate.Set replaces any earlier onFinished callbacks.
		TweenAlpha.Begin (obj, 0f, 1.0f);
		if (act != null) {
			EventDelegate.Set (TweenAlpha.Begin (obj, 0.3f, 0f).onFinished, act);
		} else {
			TweenAlpha.Begin (obj, 0.3f, 0f);
		}
	}

	// recover the cause message from the error data
	public static string getErrorCauseString(object errorData)
	{
		// Any object that is not a BaseError, including null, gives an empty string.
		if(errorData is BaseError == true)
		{
			return ((BaseError)errorData).getDisplayText();
		}
		else
		{
			return string.Empty;
		}
	}

	// recover the cause message from the error data
	public static string getErrorCauseString(AssetBundleObjects assetBundleObjects)
	{
		// Wraps the bundle objects in an AssetBundleObjectsError so the object overload can
		// produce the text.
		return getErrorCauseString(new AssetBundleObjectsError(assetBundleObjects));
	}

	/// <summary>
	/// UIWidget Depth 変更
	/// </summary>
	private static void _UIWidgetDepth(Transform parent, int depth) {
		// A transform without a UIWidget is left unchanged, but UIWidgetDepth_Loop still visits
		// its children.
		var widget = parent.GetComponent<UIWidget>();
		if (widget != null) {
			widget.depth = depth;
		}
	}

	/// <summary>
	/// UIWidget Depth 変更 ※最初の呼び出し
	/// ex.UIWidgetDepth_Start(popup_list, dataContainer.depth);
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="depth">Depth.</param>
	public static void UIWidgetDepth_Start(Transform parent, int depth)
	{
		// Sets the root to depth and each descendant to depth plus its nesting level. For example,
		// Start(root, 10) gives the root 10, its children 11 and its grandchildren 12.
		_UIWidgetDepth(parent, depth);
		UIWidgetDepth_Loop(parent, depth);
	}
	
	/// <summary>
	/// UIWidget Depth 変更 ※２回目以降の呼び出し
	/// _UIWidgetDepth(parent, depth); は二重処理になるため、下記でコールしないこと
	/// UIWidgetDepth_Loop(parent, depth);
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="depth">Depth.</param>
	public static void UIWidgetDepth_Loop(Transform parent, int depth)
	{
		// Depth grows by one per level, and siblings share the same depth.
		depth += 1;
		foreach (Transform child in parent) {
			_UIWidgetDepth(child, depth);
			UIWidgetDepth_Loop(child, depth);
		}
	}

	/// <summary>
	/// コライダーが完全に範囲内に入っているか判定
	/// </summary>
	public static bool Inside(UIPanel panel, BoxCollider collider, Vector3 basePos)
	{
		// The collider must pass on both axes.
		return InsideX(panel, collider, basePos) && InsideY(panel, collider, basePos);
	}

	/// <summary>
	/// コライダーが完全に範囲内に入っているか判定 X軸
	/// </summary>
	public static bool InsideX(UIPanel panel, BoxCollider collider, Vector3 basePos)
	{
		// With no panel there is no clipping area, so the collider counts as inside.
		if (panel == null) {
			return true;
		}
		float originX = panel.clipOffset.x;					// 原点
		// Despite the names, maxX is the left limit and minX the right limit, both centred on
		// clipOffset.x.
		float maxX = originX - (panel.width / 2);			// 左限界
		float minX = originX + (panel.width / 2);			// 右限界
		float colliderOrgX = collider.gameObject.transform.localPosition.x;	// targetCollider basePosX
		float leftX = basePos.x + colliderOrgX - (collider.size.x / 2);		// 自分左
		// Passes when either edge lies within the limits, so a partly visible collider counts.
		// With a panel 200 wide at offset 0 the limits are -100 and 100, and a 40-wide collider
		// centred at 90 passes: its left edge is at 70 even though its right edge is at 110.
		float rightX = basePos.x + colliderOrgX + (collider.size.x / 2);	// 自分右
		// 左が左限界の右にあるか or 右が右限界の左にあるか
		if ((maxX <= leftX && leftX <= minX) || (maxX <= rightX && rightX <= minX)) {
			// 範囲内
			return true;
		}
		// 範囲外
		return false;
	}
	
	/// <summary>
	/// コライダーが完全に範囲内に入っているか判定 Y軸
	/// </summary>
	public static bool InsideY(UIPanel panel, BoxCollider collider, Vector3 basePos)
	{
		if (panel == null) {
			return true;
		}
		float originY = panel.clipOffset.y;					// 原点
		// The vertical test uses maxY as the top limit and minY as the bottom limit.
		float maxY = originY + (panel.height / 2);			// 上限界
		float minY = originY - (panel.height / 2);			// 下限界
		float colliderOrgY = collider.gameObject.transform.localPosition.y;	// targetCollider basePosY
		float topY = basePos.y + colliderOrgY + (collider.size.y / 2);		// 自分上
		// As on the X axis, the collider passes when either its top or its bottom edge is within
		// the limits.
		float bottomY = basePos.y + colliderOrgY - (collider.size.y / 2);	// 自分下
		// 上が上限界の下にあるか or 下が下限界の上にあるか
		if ((maxY >= topY && topY >= minY) || (maxY >= bottomY && bottomY >= minY)) {
			// 範囲内
			return true;
		}
		// 範囲外
		return false;
	}

	/// <summary>
	/// ゲームオブジェクトに対しBoxColliderをアドします
	/// </summary>
	public static void AddBoxCollider(GameObject obj) 
	{
		// Rigidbodyをアドします
		var rigidbody = obj.AddComponent<Rigidbody>();
		
		// Rigidbody.useGravityをfalseにします
		rigidbody.useGravity = false;
		// isKinematic with gravity off keeps physics from moving the object. A Rigidbody is added
		// on every call, while a BoxCollider is added only if none exists yet.
		rigidbody.isKinematic = true;
		
		// BoxColliderをアドします
		if (obj.GetComponent<BoxCollider>() == null) {
			obj.AddComponent<BoxCollider>();
		}
	}

	/// <summary>
	/// WebView ポップアップを作成する
	/// </summary>
	/// <returns>ポップアップObj</returns>
	public static GameObject CreateWebViewObject()
	{
		// Loads the prefab from Resources and returns a new instance, which the caller then owns.
		return (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Frontmost/WebViewPopup"));
	}

	/// <summary>
	/// ギルドに所属しているか
	/// </summary>
	/// <returns>The guild.</returns>
	public static bool isGuild()
	{
		// A clan_id of -1 marks no guild membership, and any other value counts as a member.
		if(dataContainer.UserBase.clan_id == -1)
		{
			return false;	// ギルドに所属していない
		}
		return true;
	}

	/// <summary>
	/// ギルドバトル中か
	/// </summary>
	/// <returns>The guild battle.</returns>
	public static bool isGuildBattle(bool check = false)
	{
		if (dataContainer.GvgInfo == null) {
			return false;
		}
		if (dataContainer.GvgInfo.gvg_join_flag == null) {
			return false;
		}
		// The first round for which IsGVGTime is true decides the result. Without check the method
		// returns true; with check, only when that round's join flag is 1. If no round is active
		// it returns false.
		for (int i = 0; i < dataContainer.GvgInfo.gvg_join_flag.Length; i++) {
			if (dataContainer.IsGVGTime(i)) {
				// 開始時間から参加、不参加のフラグ
				if (check) {
					// ギルドバトルに参加している
					if (dataContainer.GvgInfo.gvg_join_flag[i] == 1) {
						return true;
					}
					return false;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true when the cost is at most the current juel, so an equal amount passes.
	/// </summary>
	public static bool JuelCheck(int consumJuel, string message, System.Action retAct){
		// 料金不足をチェック.
		if (consumJuel > dataContainer.UserBase.juel)
		{
			// On a shortage the player sees a confirmation whose yes button closes it and moves to
			// the shop menu. The method returns false at once, before any choice is made.
			System.Action<PopupMessage> yes_act = (x) =>
			{
				x.close();
				// 宝玉ショップへ遷移
				MyPageTransControl.Instance.Trans("ShopMenu", null);
			};
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText(message)
				.addButton(PopupButton.typeNo,  null)
				.addButton(PopupButton.typeYes, yes_act)
				.open();
			return false;
		}else{
			return true;
		}
	}

	/// <summary>
	/// Each entry pairs a store product id with the texture shown on its button.
	/// </summary>
	public static SHOP_LIMITEDITEM_DATA[] shop_limiteditem_list = new SHOP_LIMITEDITEM_DATA[] { 
		new SHOP_LIMITEDITEM_DATA("jp.co.calreto.hoshiribe.beginners_pack" ,"Shop/tx_s_72hrsale_btn" ),
	};

	public struct SHOP_LIMITEDITEM_DATA
	{
		public string name_id;			// ストア特典ID
		public string name_path;		// テクチャ名
		public SHOP_LIMITEDITEM_DATA(string name,string path)	{
			this.name_id = name;
			this.name_path = path;
		}
	};

	/// <summary>
	/// Each entry pairs a store product id with a decoration texture name, and several ids share
	/// the same texture.
	/// </summary>
	public static SHOP_ITEM_DATA[] shop_item_list = new SHOP_ITEM_DATA[] { 
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_limited", "tx_s_fast_btn_title_0"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_limited45", "tx_s_fast_btn_title_0"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel12_sale", "tx_s_fast_btn_title_1"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale217", "tx_s_fast_btn_title_2"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_limited80", "tx_s_fast_btn_title_0"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_limited21", "tx_s_fast_btn_title_0"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_limited120", "tx_s_fast_btn_title_0"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale5", "tx_s_fast_btn_title_2"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale21", "tx_s_fast_btn_title_2"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale45", "tx_s_fast_btn_title_2"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale80", "tx_s_fast_btn_title_2"),
		new SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale120", "tx_s_fast_btn_title_2"),

	};

	public struct SHOP_ITEM_DATA
	{
		public string name_id;			// ストア特典ID
		public string name_deco;		// 装飾テクチャ名
		public SHOP_ITEM_DATA(string name,string deco)	{
			this.name_id = name;
			this.name_deco = deco;
		}
	};

    /// <summary>
    /// This static auto-property holds whatever instance was last assigned.
    /// </summary>
    public static AssetBundleManager assetBundleManager {
        get;
        set;
    }

	/// <summary>
	/// Quest category of the tutorial quest (DbResQuest.category).
	/// </summary>
	public const int QUEST_CATEGORY_TUTORIAL = 999;
}
