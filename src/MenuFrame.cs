/*
 * Drives the menu frame's title plate, its two-line chat balloon ticker and the guild-battle popup
 * through one registered instance. Static SetTitlePlate and SetTitlePlateActive go to the instance
 * that Awake stores in _implemented. That instance finds an atlas index and a sprite name in a
 * table indexed by TitlePlateType. While the chat menu is hidden, Update shows a new line at most
 * once every GetChatInterval seconds: a server chat balloon when either log popup flag is set,
 * otherwise the next fixed phrase. updateBalloon and SpringPanel scroll that line in. Update also
 * chooses each frame between the guild-battle popup and the campaign medal object, using
 * dataContainer state.
 */
using UnityEngine;
using System.Collections.Generic;
using CalreTo.SummonRoad;
using System;
using LitJson.CalreTo;

public class MenuFrame : MonoBehaviour {
        /// <summary>
        /// Each member's integer value is the row read from m_TitlePlateList, so members and table
        /// rows must stay in the same order and count (58 each); inserting a member in the middle
        /// shifts every later plate.
        /// </summary>
        public enum TitlePlateType
        {
                Notification,
                MessageBox_R,
                MessageBox_S,
                Home,
                Present,
                Trophy,
                Artifact,
                IDSearch,
                FriendSearch,
                AllDownload,
                Item,
                Approval,
                Friend,
                FriendList,
                Pending,
                BlockUser,
                Favorite,
                Profile,
                Rule,
                Setting,
                SNS,
                Story,
                Menu,
                Status,
                Library,
                GuildBattle,
                Scout,
                Recruit,
                GuildSetting,
                Facility,
                Member,
                GuildTop,
                GuildSoloTop,
                MakeGuild,
                SearchGuild,
                SearchGuildResult,
                WaitScoutList,
                Schedule,
                ScoutGuildHope,
                PowerUp,
                UnitStatus,
                SelectParty,
                RejectMember,
                Evolution,
                Summary,
                Shop,
                Loto,
                LotoResult,
                LotoList,
                World,
                Area,
                Mission,
                Support,
                Confirmation,
                EventQuest,
                HeroQuest,
                UserEmblem,
                GuildEmblem,
        }
        /// <summary>
        /// One table row: m_Index picks the atlas in m_Atlases, and m_SpriteName names the sprite
        /// inside that atlas.
        /// </summary>
        struct TitlePlate
        {
                public int m_Index;
                public string m_SpriteName;

                public TitlePlate(int index, string name)
                {
                        m_Index = index;
                        m_SpriteName = name;
                }
        }
        /// <summary>
        /// Registered instance used by the static methods; set in Awake and cleared in OnDestroy
        /// only while it still points to that object.
        /// </summary>
        private static MenuFrame _implemented = null;

        /// <summary>
        /// Atlases indexed by TitlePlate.m_Index; the table uses values 0 to 7, so this list needs
        /// at least eight entries.
        /// </summary>
        [SerializeField]
        private List<UIAtlas> m_Atlases = new List<UIAtlas>();
        [SerializeField]
        private UISprite m_TitlePlateSprite;

        /// <summary>
        /// Row order follows TitlePlateType: for example TitlePlateType.Home is 3, so it reads row
        /// 3, which gives atlas 0 and sprite tx_t_title_home1.
        /// </summary>
        TitlePlate[] m_TitlePlateList =
        {
                // トレジャー
                new TitlePlate(0,	"tx_t_friend_title_friend1"),		// fn01	さそってみましょう
                new TitlePlate(0,	"tx_t_friend_title_friend2"),		// fn02	はながさいていますね
                new TitlePlate(0,	"tx_t_friend_title_friend3"),		// fn03	はりきって探索中-
                new TitlePlate(0,	"tx_t_title_home1"),				// hm01	とじこめられてしまいました	
                new TitlePlate(0,	"tx_t_present_title_present1"),		// pr01	プレゼントはこちらから
                new TitlePlate(0,	"tx_t_trophy_title1"),				// tr01	トロフィーがかがやいている

                // マイページ
                new TitlePlate(1,	"tx_m_badge_title_badge1"),			// bg01	精鋭たちの記録
                new TitlePlate(1,	"tx_m_code_title_idserch1"),		// cd01	ゆきに託す想い
                new TitlePlate(1,	"tx_m_friend_title_idserch1"),		// fg01	ゆきに託す想い
                new TitlePlate(1,	"tx_m_dl_title_dl1"),				// dl01	遺構アクセス
                new TitlePlate(1,	"tx_m_fitem_title_item1"),			// fm01	フレンド情報
                new TitlePlate(1,	"tx_m_friend_title_approval"),		// fr01	承認しましょう
                new TitlePlate(1,	"tx_m_friend_title_friend"),		// fr02	フレンドリスト
                new TitlePlate(1,	"tx_m_friend_title_friendlist"),	// fr03	フレンドリスト
                new TitlePlate(1,	"tx_m_friend_title_pending"),		// fr04	申請してみましょう
                new TitlePlate(1,	"tx_m_profile_title_block1"),		// pf01	ブロックリスト
                new TitlePlate(1,	"tx_m_profile_title_favorite1"),	// pf02	ファボリスト
                new TitlePlate(1,	"tx_m_profile_title_profile1"),		// pf03	プロフィールを書き換える
                new TitlePlate(1,	"tx_m_rule_title_rule1"),			// rl01	ざせつした
                new TitlePlate(1,	"tx_m_set_title_set1"),				// st01	設定変更
                new TitlePlate(1,	"tx_m_sns_title_sns1"),				// sn01	外部世界との接続
                new TitlePlate(1,	"tx_m_story_title_story1"),			// sy01	記憶の継承完了
                new TitlePlate(1,	"tx_m_top_title_menu1"),			// tp01	メニュー
                new TitlePlate(1,	"tx_m_zukan_title_status1"),		// zk01	図鑑情報
                new TitlePlate(1,	"tx_m_zukan_title_unitlist1"),		// zk02	アートレリック一覧

                // ギルド
                new TitlePlate(2,	"tx_c_g_title_battle"),				// cg01	冒険者ギルドwork1
                new TitlePlate(2,	"tx_g_scout1_title_scout"),			// gc01	招待する
                new TitlePlate(2,   "tx_g_recruit_title_recruit1"),		// gc02	ギルドメンバー勧誘
                new TitlePlate(2,	"tx_g_setting1_title_setting"),		// gc03	設定&状態変更
                new TitlePlate(2,	"tx_g_invest_title_guildinvest"),	// gc04	投資
                new TitlePlate(2,	"tx_c_g_title_member1"),			// gl01	メンバーたち
                new TitlePlate(2,	"tx_c_g_title_guild1"),				// gl02	選ばれし精鋭part1
                new TitlePlate(2,	"tx_c_g_title_guild1"),				// gl03	選ばれし精鋭part2
                new TitlePlate(2,	"tx_g_search2_title_formation"),	// gm01	陣形選定
                new TitlePlate(2,	"tx_c_g_title_search1"),			// gm02	考える
                new TitlePlate(2,	"tx_c_g_title_search1"),			// gs01	考える-
                new TitlePlate(2,	"tx_c_g_title_scout1"),				// gs02	仲間を招集する
                new TitlePlate(2,	"tx_c_g_title_schedule1"),			// gw01	ギルドウォー before
                new TitlePlate(2,	"tx_g_scout2_title_scout"),			// gw02	我がギルド-

                // パワーアップ
                new TitlePlate(3,	"tx_p_title_strong1"),				// pp01	強化する	－
                new TitlePlate(3,	"tx_p_title_status1"),				// pp02	アートレリックのステータス
                new TitlePlate(3,	"tx_p_title_custom1"),				// pp03	印象を操る	－
                new TitlePlate(3,	"tx_p_title_sale1"),				// pp04	別の世界へ	－
                new TitlePlate(3,	"tx_p_title_evo1"),					// pp05	さらに強くなれる	－
                new TitlePlate(3,	"tx_p_title_list1"),				// pp06	メンバー選択	－

                // ショップ
                new TitlePlate(4,	"tx_s_title_syop1"),				// sp01	イザナギショップ

                // ガチャ
                new TitlePlate(5,	"tx_g_title_gacya1"),				// gc01	呼び寄せる
                new TitlePlate(5,   "tx_g_title_result"),				// gc02	呼び寄せた好機
                new TitlePlate(5,	"tx_g_title_kakutoku"),				// gc03	手に入れたモノ

                // クエスト
                new TitlePlate(6,	"tx_q_world_title_world1"),			// qu01	遺構
                new TitlePlate(6,	"tx_q_quest_title_quest1"),			// qu02	大地の記憶
                new TitlePlate(6,	"tx_q_mission_title_mission1"),		// qu03	任務一覧	_
                new TitlePlate(6,	"tx_q_friend__title_friend1"),		// qu04	友よ	-
                new TitlePlate(6,	"tx_q_title_confirmation1"),		// qu05	出撃サポート選択
                new TitlePlate(6, "tx_q_world_title_event"),			// qu06	特別な意味をもつ場所」
                new TitlePlate(6, "tx_q_title_hero"),					// qu07	英雄への試練」

                // アリーナ
                new TitlePlate(7,	"tx_a_title1"),						// ar01
                new TitlePlate(7,	"tx_a_title2"),						// ar02
        };

        /// <summary>
        /// A duplicate removed in Awake was never registered, so this check keeps its destruction
        /// from unregistering the live instance.
        /// </summary>
        private void OnDestroy()
        {
                if (_implemented == this)
                {
                        _implemented = null;
                }
        }
        
	/// <summary>
	/// Requires a registered instance; before any Awake has run, or after OnDestroy, _implemented
	/// is null and this call throws a NullReferenceException.
	/// </summary>
	public static void SetTitlePlate(TitlePlateType type)
        {
                _implemented._SetTitlePlate(type);
        }
        /// <summary>
        /// Toggles the frame's whole GameObject; a later SetTitlePlate turns it back on.
        /// </summary>
        public static void SetTitlePlateActive(bool active)
        {
                _implemented.gameObject.SetActive(active);
        }
        
        private void _SetTitlePlate(TitlePlateType type)
        {
                // Activating first means a frame hidden by SetTitlePlateActive(false) becomes
                // visible again whenever a plate is set.
                gameObject.SetActive(true);
                int typeID = (int)type;
                int atlasID = m_TitlePlateList[typeID].m_Index;
                // Atlas and sprite name come from the same row, because a sprite name only refers
                // to an image inside its own atlas.
                m_TitlePlateSprite.atlas = m_Atlases[atlasID];
                m_TitlePlateSprite.spriteName = m_TitlePlateList[typeID].m_SpriteName;
                // MakePixelPerfect resizes the sprite to the new image's native size, and SetDirty
                // makes the widget redraw.
                m_TitlePlateSprite.MakePixelPerfect();
                m_TitlePlateSprite.SetDirty();
        }
        /// <summary>
        /// Minimum number of seconds between balloon updates, measured from m_LastGetData.
        /// </summary>
        private const int GetChatInterval = 30;
        [SerializeField]
        List<UILabel> m_BalloonLabel = new List<UILabel>();
        [SerializeField]
        List<UISprite> m_BalloonIcon = new List<UISprite>();

        [SerializeField]
	private UIPanel m_Panel;

        /// <summary>
        /// True while a GetChatBalloon request is outstanding; ChatLogUpdate returns early until
        /// the success or error callback clears it, so requests never overlap.
        /// </summary>
        bool m_IsReqlog;

        /// <summary>
        /// Time of the last balloon update or request; setting it to MinValue in Awake makes the
        /// first interval check pass at once.
        /// </summary>
        System.DateTime m_LastGetData;

        /// <summary>
        /// Last server balloon shown; comparing its date keeps the same balloon from scrolling in
        /// twice, and it is set to null while fixed phrases are shown.
        /// </summary>
        LitJson.CalreTo.ChatBalloonContainer m_PrevBalloon;

        string[] FixedPhrase = { "進化素材を手に入れるなら曜日限定クエストがおすすめ！", "公式Twitterでは耳寄り情報を配信中！是非フォローしてね！" };
        /// <summary>
        /// Index of the next FixedPhrase entry, wrapped by modulo after each use.
        /// </summary>
        int m_FixedPhraseID;

        /// <summary>
        /// Shown while the user is in a guild-battle slot that is both in time and joined; see
        /// NotifyGVGUpdate.
        /// </summary>
        [SerializeField]
        Transform m_GVGPopup;

        private void Awake()
        {
                // A second MenuFrame destroys only this component and keeps the first
                // registration; its GameObject stays in the scene.
                if (MenuFrame._implemented != null)
	        {
                        Destroy(this);
                        return;
		 }
		
		MenuFrame._implemented = this;
		
                m_IsReqlog = false;
                m_LastGetData = System.DateTime.MinValue;

                //バルーン初期化
                m_BalloonLabel[0].gameObject.SetActive(false);
                // Both balloon slots start hidden; each list needs at least two entries, because
                // indexes 0 and 1 are used here and in updateBalloon.
                m_BalloonLabel[1].gameObject.SetActive(false);
                m_BalloonIcon[0].gameObject.SetActive(false);
                m_BalloonIcon[1].gameObject.SetActive(false);
        }
        void Update()
        {
                // Balloon polling pauses while the chat menu is open, but the guild-battle check
                // below runs every frame regardless.
                if (ChatMenu.GetInstance().gameObject.activeSelf == false)
                {
                        ChatLogUpdate();
                }

                NotifyGVGUpdate();
        }

        void ChatLogUpdate()
        {
                if (m_IsReqlog)
                {
                        return;
                }
                // No task is queued until dataContainer.Cm reports the connection complete; the
                // timer is not touched, so the request goes out on the first frame after that.
                if (dataContainer.Cm.isConnectComplete() == false)
                {
                        return;
                }

                // Example: if the last update happened at time t, this passes from t plus 30
                // seconds on; with MinValue the very first check passes.
                if ((System.DateTime.Now - m_LastGetData).TotalSeconds >= GetChatInterval)
                {
                        // ギルドログか攻略ログが有効だったら、チャットログを更新する
                        if (MyPageData.m_IsPopupGuildLog == true || MyPageData.m_IsPopupRoomLog == true)
                        {
                                // Timestamp and flag are set before the request is queued, so
                                // later frames neither resend nor retry while it is running.
                                m_LastGetData = System.DateTime.Now;
                                m_IsReqlog = true;

                                // The two popup flags tell the server whether to include guild log
                                // and room log balloons; the callbacks that follow handle success,
                                // error, and two unused events.
                                dataContainer.Cm.setTask(
                                        dataContainer.Con.GetChatBalloon(MyPageData.m_IsPopupGuildLog
                                                , MyPageData.m_IsPopupRoomLog
                                                , getChatBalloonRes =>
                                                {
                                                        Debug.Log("GetChatBalloon Complete.\n");

                                                        dataContainer.Cm.finish();

                                                        // Resetting the timer on the response makes the next
                                                        // interval count from completion, not from when the
                                                        // request was sent.
                                                        m_LastGetData = System.DateTime.Now;
                                                        m_IsReqlog = false;

                                                        // Only the first balloon in the response is used; a
                                                        // null array or a null first entry leaves the
                                                        // display unchanged.
                                                        if (getChatBalloonRes.Balloon != null
                                                                && getChatBalloonRes.Balloon[0] != null)
                                                        {
                                                                dataContainer.Balloon = getChatBalloonRes.Balloon[0];

                                                                // Scrolling needs no previous balloon or a different
                                                                // date, so an unchanged balloon returned again is
                                                                // ignored.
                                                                if (m_PrevBalloon == null
                                                                        || m_PrevBalloon.date != dataContainer.Balloon.date)
                                                                {
                                                                        m_PrevBalloon = dataContainer.Balloon;

                                                                        if (m_Panel != null
                                                                                && m_BalloonLabel[0] != null && m_BalloonLabel[1] != null)
                                                                        {
                                                                                // スプリングが上手く動かないので、一旦現在位置＆クリップ情報をリセット
                                                                                m_Panel.gameObject.transform.localPosition = Vector3.zero;
                                                                                m_Panel.clipOffset = Vector2.zero;

                                                                                // The balloon type chooses the icon: 0 shows the
                                                                                // room icon, 1 the guild icon, any other value none.
                                                                                updateBalloon(dataContainer.Balloon.message, dataContainer.Balloon.type);

                                                                                // The spring moves the panel from the reset origin
                                                                                // up 38 units at strength 8, which scrolls the new
                                                                                // line into view.
                                                                                Vector3 endPosition = new Vector3(0f, 38f, 0f);
                                                                                SpringPanel.Begin(m_Panel.gameObject, endPosition, 8f);
                                                                        }
                                                                }
                                                        }
                                                }
                                                , (string errorType, string message, string targetScene, object errorData) =>
                                                {
                                                        // On error only the timer and flag are reset, so the
                                                        // next try waits a full interval and the lines
                                                        // already shown stay.
                                                        m_LastGetData = System.DateTime.Now;
                                                        m_IsReqlog = false;
                                                }
                                                , () =>
                                                {
                                                }
                                                , (float x) =>
                                                {
                                                }));
                        }
                        // 無効だったら、一定間隔で固定メッセージ
                        else
                        {
                                // Clearing m_PrevBalloon makes the next server balloon show even
                                // if its date matches one shown before the phrases.
                                m_LastGetData = System.DateTime.Now;
                                m_PrevBalloon = null;

                                // スプリングが上手く動かないので、一旦現在位置＆クリップ情報をリセット
                                m_Panel.gameObject.transform.localPosition = Vector3.zero;
                                m_Panel.clipOffset = Vector2.zero;

                                // text更新
                                string text = FixedPhrase[m_FixedPhraseID];
                                ++m_FixedPhraseID;
                                // With two phrases the index runs 0, 1, 0, 1 and so on.
                                m_FixedPhraseID = m_FixedPhraseID % FixedPhrase.Length;

                                // No icon argument is given, so the default int.MinValue hides the
                                // icon.
                                updateBalloon(text);

                                Vector3 endPosition = new Vector3(0f, 38f, 0f);
                                SpringPanel.Begin(m_Panel.gameObject, endPosition, 8f);
                        }
                }
        }

        /// <summary>
        /// Scrolls two balloon slots: slot 1 holds the newest line and slot 0 the one before it.
        /// The current state of slot 1 (visibility, text, icon sprite and x positions) is copied
        /// into slot 0 first. Slot 1 then gets the new text and icon. Only x is copied, so each
        /// slot keeps its own y and z, and the two lines stay stacked.
        /// </summary>
        void updateBalloon(string text, int icon = int.MinValue)
        {
                // neart ラベルデータ移動
                m_BalloonLabel[0].gameObject.SetActive(m_BalloonLabel[1].gameObject.activeSelf);
                m_BalloonLabel[0].text = m_BalloonLabel[1].text;
                // near アイコンデータ移動
                m_BalloonIcon[0].gameObject.SetActive(m_BalloonIcon[1].gameObject.activeSelf);
                m_BalloonIcon[0].spriteName = m_BalloonIcon[1].spriteName;

                // neart ポジションデータ移動
                Vector3 pos = m_BalloonLabel[0].transform.localPosition;
                pos.x = m_BalloonLabel[1].transform.localPosition.x;
                m_BalloonLabel[0].transform.localPosition = pos;
                // near アイコンポジション情報移動
                pos = m_BalloonIcon[0].transform.localPosition;
                pos.x = m_BalloonIcon[1].transform.localPosition.x;
                m_BalloonIcon[0].transform.localPosition = pos;

                // next ラベルデータセット
                m_BalloonLabel[1].gameObject.SetActive(true);
                m_BalloonLabel[1].text = text;
                // UpdateNGUIText loads this label's font settings into NGUIText, and
                // CalculatePrintedSize below measures with them; without it the width would come
                // from whatever settings were loaded last.
                m_BalloonLabel[1].UpdateNGUIText();

                // 文字列幅取得
                float width = NGUIText.CalculatePrintedSize(text).x;

                string s = null;

                // Example: icon 1 selects tx_ch_icon_guild; the default int.MinValue, or any value
                // other than 0 and 1, leaves s null and the icon hidden.
                switch (icon)
                {
                        case 0: s = "tx_ch_icon_room"; break;
                        case 1: s = "tx_ch_icon_guild"; break;
                }

                float iconWidth = 0;

                if (s != null)
                {
                        m_BalloonIcon[1].spriteName = s;
                        m_BalloonIcon[1].gameObject.SetActive(true);

                        // Fixed icon width; it only shifts the label's x below.
                        iconWidth = 69f;
                }
                else
                {
                        m_BalloonIcon[1].gameObject.SetActive(false);
                }

                // near ラベルポジションセット
                pos = m_BalloonLabel[1].transform.localPosition;
                // Example: with an icon, x is 69 × 0.5 + 2 = 36.5; without one, x is 2.
                pos.x = (iconWidth * 0.5f) + (float)2;
                m_BalloonLabel[1].transform.localPosition = pos;
                // near アイコンポジションセット
                pos = m_BalloonIcon[1].transform.localPosition;
                // Example: text 200 units wide gives x = 200 × -0.5 - 4 = -104; this x is set even
                // when the icon is hidden.
                pos.x = (width * -0.5f) + (float)-4;
                m_BalloonIcon[1].transform.localPosition = pos;
        }

        /// <summary>
        /// Runs every frame and shows at most one of two objects: the guild-battle popup or the
        /// campaign medal object.
        /// </summary>
        void NotifyGVGUpdate()
        {
                // With no user data, the popup is hidden and the medal object is left as it is.
                if (dataContainer.UserBase == null)
                {
                        m_GVGPopup.gameObject.SetActive(false);
                        return;
                }

                var sole = false;
                // A clan_id of -1, or a null GvgInfo, skips the scan, so sole stays false.
                if (dataContainer.UserBase.clan_id != -1 && dataContainer.GvgInfo != null)
                {
                        // Every slot of gvg_join_flag is checked; the first slot that is both in
                        // battle time and joined stops the scan and selects the popup.
                        for (int i = 0; i < dataContainer.GvgInfo.gvg_join_flag.Length; i++)
                        {
                                if (dataContainer.IsGVGTime(i) == true && dataContainer.IsGVGJoin(i) == true)
                                {
                                        sole = true;
                                        break;
                                }
                        }
                }

                if (sole)
                {
                        m_GVGPopup.gameObject.SetActive(true);

                        // The medal object is hidden while the popup is up, so the two never show
                        // together.
                        if (MyMedalGetLoader.hasObject != null)
                        {
                                MyMedalGetLoader.hasObject.SetActive(false);
                        }
                }
                else
                {
                        m_GVGPopup.gameObject.SetActive(false);

                        //ギルド対抗RTメダル用
                        if (dataContainer.GvgInfo != null && dataContainer.GvgInfo.get_campaign_reward_status == 0)
                        {
                                // Load is started only once per MenuFrame; on later frames
                                // hasObject is shown as soon as it exists.
                                if (!MyMedalLoadFlg)
                                {
                                        MyMedalLoadFlg = true;
                                        MyMedalGetLoader.Load();
                                }
                                else
                                {
                                        if (MyMedalGetLoader.hasObject != null)
                                        {
                                                MyMedalGetLoader.hasObject.SetActive(true);
                                        }
                                }
                        }
                        else
                        {
                                if (MyMedalGetLoader.hasObject != null)
                                {
                                        MyMedalGetLoader.hasObject.SetActive(false);
                                }
                        }

                }
        }

        [SerializeField]
        AssetBundleLoadObject MyMedalGetLoader;
        /// <summary>
        /// Set the first time the medal loader is started and never reset, so Load runs once.
        /// </summary>
        private bool MyMedalLoadFlg = false;
}
