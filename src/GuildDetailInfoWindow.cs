/*
 * Fills a read-only guild profile popup from one ClanListContainer: name, leader, rank sprite,
 * member count, rate, five equipment levels, win/loss record, profile text, the leader's face icon
 * and the guild emblem. Awake collects the labels into a string-keyed dictionary and hides the
 * window. Each _Open writes into that dictionary, rebuilds the emblem object and rebinds the
 * member and leader buttons to the caller's actions before showing the window. The emblem, member
 * and leader actions each run the caller's callback when it is given and then close the window.
 */
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using UnityEngine;

/// <summary>
/// ギルド詳細情報ウィンドウ
/// </summary>
public class GuildDetailInfoWindow : PopupStackable {

    [SerializeField] private UISprite m_Frame;
    [SerializeField] private UISprite m_RankImage;
    [SerializeField] private OnClickCallAction m_CloseButton;
    [SerializeField] private OnClickCallAction m_GuildMemberButton;
    [SerializeField] private OnClickCallAction m_LeaderStateButton;
    [SerializeField] private UIScrollView m_ScrollView;

    /// <summary>
    /// ラベル
    /// </summary>
    private Dictionary<string, UILabel> m_Labels;

    /// <summary>
    /// クリック
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Clicks;

    /// <summary>
    /// Created on the first open and reused afterwards; later opens only change which card it
    /// shows.
    /// </summary>
    private FaceIcon m_FaceIcon;
    /// <summary>
    /// Emblem object returned by MyPage.GuildAward.Load; it is destroyed and rebuilt on each open.
    /// </summary>
    private GameObject m_AwardObj;

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="clan_data"></param>
    /// <param name="member"></param>
    /// <param name="face_click"></param>
    /// <param name="guild_emblem"></param>
    public static void Open(ClanListContainer clan_data, Action member = null, Action face_click = null, Action guild_emblem = null) {

        // face_click is passed on as the leader action bound to m_LeaderStateButton.
        GuildDetailInfoWindow win = load<GuildDetailInfoWindow>("Prefabs/Frontmost/GuildStateWindow");
        win._Open(clan_data, member, face_click, guild_emblem);
    }

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="clan_data"></param>
    /// <param name="member"></param>
    /// <param name="leader"></param>
    /// <param name="guild_emblem"></param>
    private void _Open(ClanListContainer clan_data, Action member, Action leader, Action guild_emblem) {
        // A null container returns before activation, so the window stays hidden.
        if (clan_data == null) {
            return;
        }

        //ギルド名
        m_Labels["GuildNameValue"].text = clan_data.name;
        //代表者名
        m_Labels["TopNameValue"].text = clan_data.leader_user_name;
        //ギルドランク
        var clan_rank_idx = clan_data.clan_area_id;
        string[] sprite_names = new string[]{
            "tx_c_g_rank_d",
            "tx_c_g_rank_c",
            "tx_c_g_rank_b",
            "tx_c_g_rank_a",
            "tx_c_g_rank_s",
        };
        // clan_area_id indexes the five sprites directly: 0 shows rank D and 4 shows rank S. Any
        // other value throws IndexOutOfRangeException.
        m_RankImage.spriteName = sprite_names[clan_rank_idx];

        //メンバー人数
        m_Labels["MemberValue"].text = clan_data.member_count.ToString() + "／20";
        //ギルドレート
        m_Labels["RateValue"].text = clan_data.clan_rate.ToString();

        int equip_0 = clan_data.equip_id0_lv;           // プレイヤのＨＰ
        int equip_1 = clan_data.equip_id1_lv;           // SPボーナス
        int equip_2 = clan_data.equip_id2_lv;           // ギルドダンジョン内でのＨＰ
        int equip_3 = clan_data.equip_id3_lv;           // ギルドダンジョン内でのＡＴＫ
        int equip_4 = clan_data.equip_id4_lv;           // ギルドダンジョン内でのＤＥＦ

        // Each level is shown as Lv followed by the number, so 3 becomes Lv3.
        m_Labels["PlayerHP"].text = "Lv" + equip_0;
        m_Labels["SPBonusValue"].text = "Lv" + equip_1;
        m_Labels["HPValue"].text = "Lv" + equip_2;
        m_Labels["AtkValue"].text = "Lv" + equip_3;
        m_Labels["DefValue"].text = "Lv" + equip_4;
        //勝ち敗け
        m_Labels["WinLoseValue"].text = clan_data.win.ToString() + "勝" + clan_data.lose.ToString() + "敗";
        //まったりメッセージ
        m_Labels["MessageValue"].text = clan_data.profile;

        if (m_FaceIcon == null) {
            // Parented to the frame at half scale and a fixed local position, with m_Depth set to
            // 10.
            m_FaceIcon = Instantiate (Resources.Load<FaceIcon> ("OnRom/MyPage/FaceIcon")) as FaceIcon;
            m_FaceIcon.transform.parent = this.m_Frame.transform;
            m_FaceIcon.transform.localScale = Vector3.one * 0.5f;
            m_FaceIcon.transform.localPosition = new Vector3 (265, 172, 0);
            m_FaceIcon.m_Depth = 10;
        }
        //ユニットアイコンの設定
        m_FaceIcon.Set(clan_data.leader_card_id, clan_data.leader_card_element_type, clan_data.leader_card_army_type);

        // The previous emblem is destroyed first so that repeated opens do not stack emblems under
        // the frame.
        if (m_AwardObj != null) {
            Destroy(m_AwardObj);
        }
        //エンブレムが押されたらウィンドウを閉じる
        var clickEvent = new Action(()=>{
            if(guild_emblem!=null){
                guild_emblem();
            }

            close();
        });
        // The emblem is built with clickEvent, so tapping it runs guild_emblem and closes this
        // window.
        m_AwardObj = MyPage.GuildAward.Load(clan_data.clan_emblem_id, this.m_Frame.transform, 10, false, clickEvent);
        m_AwardObj.transform.localPosition = new Vector3(-311, 213, 0);

        // Rebound on every open, so the buttons call the actions passed to the latest Open.
        m_GuildMemberButton.m_Action = () =>
                {
                    if(member!=null) {
                        member();
                    }

                    close();
                };


        m_LeaderStateButton.m_Action = () =>
        {
            if(leader!=null) {
                leader();
            }

            close();
        };

        //出る演出
        this.appear(null);

        //オブジェクト開始
        base.gameObject.SetActive(true);
        // Reset after activation so that the scroll content starts from its initial position each
        // time.
        m_ScrollView.ResetPosition();
    }

    private void Awake() {

        //コンポーネントリストアップ
        this.m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
        //ボタンリストアップ
        this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
        
        //Close
        m_CloseButton.m_Action = () =>
        {
            // Close only plays a sound and closes; no caller callback is involved.
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            close();
        };

        //リセットして起動する
        base.gameObject.SetActive (false);
    }

    // Backerがエスケープキーを監視するとポップアップのCloseボタンを押下したのと同様の挙動になるので
    // ここで監視を行い、クロースボタンを押下したら終わり。
    // パソコン系とスマホ系以外では監視を行わない
    private void EscapeKeyAction() {
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor) {

            //通信中は動かない
            if (WaitIcon.IsMoving () == true) {
                return;
            }
            if (!Input.GetKeyUp (KeyCode.Escape)) {
                return;
            }
            //ロード中閉じる挙動をしない
            //Closeボタンを押したのと同じ挙動
            if (this.m_CloseButton != null && this.m_CloseButton.m_Action != null) {
                // Escape reuses the close button's action, subject to the platform and wait-icon
                // checks above.
                this.m_CloseButton.m_Action();
            }
        }
    }
    void Update () {

        EscapeKeyAction();
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public override void close () {
        base.close ();
    }
}
