/*
 * Drives the profile screen: Initialize requests the player's profile from the server, and Begin
 * then fills labels, rank and emblem from dataContainer.Profile and dataContainer.UserBase. Begin
 * also wires the click slots and the one-line comment button. Some open input, confirmation and
 * server-call popups whose result code picks the message shown; others move to other menus. Prev
 * goes back through m_ReturnAct only while no popup is open. PressCall_Click opens achievements,
 * connecting the native game service first when its flag is not yet 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalreTo.SummonRoad;

// プロフィールメニュー
public class OtherMenuProfile : MenuBaseSingleton<OtherMenuProfile> {

    // Over Wright ---------------------------------
    [SerializeField] LeaderCardImage m_LeaderCardImage;
    /// <summary>
    /// Set from the profile's rank in Begin.
    /// </summary>
    [SerializeField] AtlasNumber m_Rank;
    /// <summary>
    /// Made active at the end of every Begin.
    /// </summary>
    [SerializeField] GameObject MyAchievementsObject;


    /// <summary>
    /// 一言コメントラベル
    /// </summary>
    [SerializeField] UILabel m_LabelHitokoto;
    /// <summary>
    /// 一言コメント編集ボタン
    /// </summary>
    [SerializeField] OnClickCallAction m_ClickHitokotoEdit;

    // -----------------------------

    // 追加 2015/05/08 List -------
    [SerializeField]
    List<OnClickCallAction> m_Clicks = new List<OnClickCallAction>();
    /// <summary>
    /// Begin uses index 0 for the user name, 1 for the clan, 2 for the last login text and 3 for
    /// the player ID, so the inspector list needs at least four entries.
    /// </summary>
    [SerializeField]
    List<UILabel> m_Labels = new List<UILabel>();
    [SerializeField] List<ButtonCollider> m_ButtonCollider = new List<ButtonCollider>();
    // -----------------------------

    //アワードエンブレム用のオブジェクト
    GameObject m_EmblemObj = null;

    //-----------------------------

    // 外部から設定されるコールバック
    public Action m_ReturnAct;
    /// <summary>
    /// Set only when GetProfile answers with result code 0; IsInitializeEnd reports it.
    /// </summary>
    private bool m_IsGetProfile;
    /// <summary>
    /// Set when GetProfile answers with any non-zero code; IsInitializeCancel reports it.
    /// </summary>
    private bool m_IsCancelInitilize;
    private bool m_PopupWindowOpen;

    /// <summary>
    /// Returns the shared instance from MenuBaseSingleton, passing the resource path of this menu's
    /// prefab.
    /// </summary>
    public static OtherMenuProfile GetInstance() {
        return MenuBaseSingleton<OtherMenuProfile>.GetInstance(
            "Prefabs/MyPage/Other/ProfileMenu"
            );
    }

    /// <summary>
    /// Always the OtherMenu instance, whatever menu is current.
    /// </summary>
    public MenuManagerBase Manager {
        get {
            return OtherMenu.GetInstance();
        }
    }

    /// <summary>
    /// Hidden right after creation, so nothing shows until Begin activates it.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 初期処理を行います。
    /// </summary>
    public override void Initialize() {
        // Both flags are reset, so a repeated Initialize waits for a fresh response instead of
        // reusing the last outcome.
        m_IsGetProfile = false;
        m_IsCancelInitilize = false;

        // 通信
        Action get_profile = null;
        // Declared as null first so the delegate can pass a reference to itself to
        // PopupError.GetHandler.
        get_profile = delegate () {

            // 通信中LOG
            WaitIcon.Go();

            // 通信 ----------------------------
            dataContainer.Cm.setTask(
                dataContainer.Con.GetProfile(dataContainer.UserBase.user_id,
                (GetProfileResponse GetProfileRes) => {

                    // 通信完了
                    Debug.Log("GetProfile Complete.\n");


                    // 受信データの処理
                    dataContainer.Profile = GetProfileRes.Profile[0];

                    // 通信終了
                    dataContainer.Cm.finish();

                    // 通信終了
                    WaitIcon.Stop();

                    // 処理終了
                    if (GetProfileRes.Rescode == 0) {
                        // 正常に取得完了
                        m_IsGetProfile = true;

                    } else if (GetProfileRes.Rescode == 201) {
                        // 相手にブロックされています。
                        m_IsCancelInitilize = true;
                        // Code 201 means the player is blocked: only the cancel flag is set, so
                        // IsInitializeEnd stays false and an OK popup explains why.
                        string text = "ブロックされているため、\n表示することができません。";
                        PopupMessage.Builder builder = new PopupMessage.Builder();
                        builder.setText(text).addButton(PopupButton.typeOk, null).open();

                    } else {
                        // データが壊れているなど
                        m_IsCancelInitilize = true;
                        // Any other non-zero code takes the same cancel path with a generic error
                        // popup. dataContainer.Profile has already been overwritten with the first
                        // profile entry by this point.
                        string text = "エラーが発生しました。";
                        PopupMessage.Builder builder = new PopupMessage.Builder();
                        builder.setText(text).addButton(PopupButton.typeOk, null).open();
                    }


                }, PopupError.GetHandler(get_profile),
                delegate () { },
                    WaitIcon.Progress
                    )
                    );

            // ---------------------------------
        };
        // Only starts the request; the response arrives later through the callback above, so the
        // lines below run before the profile is known.
        get_profile();


        // 一言コメント
        // リーダーカード
        m_LeaderCardImage.Reload(Global.GetMImageUrl(dataContainer.UserBase.leader_card_id));

        // The one-line comment is blanked until Begin fills it from the loaded profile.
        m_LabelHitokoto.text = string.Empty;

        // Until Begin runs, the edit button is given an empty action, so a tap does nothing.
        m_ClickHitokotoEdit.m_Action = delegate () {
        };
    }

    /// <summary>
    /// 初期処理が完了したかを返却します。
    /// </summary>
    /// <returns>処理中のはfalse, 完了はtrue</returns>
    public override bool IsInitializeEnd() {
        // False both while waiting and after a failure; the failure case is reported through
        // IsInitializeCancel instead.
        return m_IsGetProfile;
    }

    /// <summary>
    /// 初期処理途中解放処理を行います。
    /// </summary>
    public override void InitializeCancel() {
    }

    /// <summary>
    /// 初期処理途中解放が完了したかを返却します。
    /// </summary>
    /// <returns>解放処理中はfalse, 完了はtrue</returns>
    public override bool IsInitializeCancel() {
        // True once GetProfile has failed. InitializeCancel itself does no work, so this flag
        // alone decides the result.
        return m_IsCancelInitilize;
    }

    /// <summary>
    /// フレーム開始前処理を行います。
    /// </summary>
    public override void Begin() {
        // Begin reads dataContainer.Profile throughout, so it relies on Initialize's response
        // having arrived.
        gameObject.SetActive(true);

        // ステータスバー設定
        MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAct);

        // メニューフレーム設定
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Profile);

        // The click slots are fixed by index: 0 name change, 1 PostMenu, 2 FavListMenu, 3
        // BlockListMenu, 4 change ID, 5 TrophyMenu, 6 guild battle comment. m_Clicks therefore
        // needs at least seven entries.
        m_Clicks[0].m_Action = delegate () {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            // ポップアップ出す
            PopupNameChange.Builder builder = new PopupNameChange.Builder();
            // The name popup starts with the current name. Its Decide button opens a second popup
            // asking for confirmation, and only Yes there sends the new name.
            builder.setTitle("ユーザー名変更")
                .setText(dataContainer.UserBase.name)
                .addButton(PopupButton.typeCancel, null)
                .addButton(PopupButton.typeDecide, delegate (PopupNameChange x) {
                    // 確認のポップアップ
                    PopupMessage.Builder builder_confirm = new PopupMessage.Builder();
                    // The bracketed hex codes are NGUI colour tags: the new name shows in red and
                    // the question in black.
                    builder_confirm.setText("[ff0000]" + x.text + "\n[000000]このユーザー名で本当によろしいでしょうか？\n※ユーザー名は何回でも変更可能です。")
                        .addButton(PopupButton.typeNo, null)
                        .addButton(PopupButton.typeYes, delegate (PopupMessage x2) {
                            // Both the input and confirmation popups start closing before the
                            // request, so neither stays open behind the wait icon.
                            x.delayClose();
                            x2.delayClose();
                            dataContainer.SendMessage = x.text;

                            Action func = null;
                            func = delegate () {
                                // 通信中ローディング画面表示
                                int delay = 800; // ｍｓｅｃ
                                // 800 ms becomes 800 / 1000 = 0.8 seconds for WaitIcon.Go.
                                WaitIcon.Go((float)delay / 1000.0f);

                                // 通信 ----------------------------
                                dataContainer.Cm.setTask(
                                    dataContainer.Con.SetUserName(x.text, delegate (SetUserNameResponse res) {

                                        // 通信中ローディング画面終了
                                        WaitIcon.Stop();

                                        // 通信終了
                                        dataContainer.Cm.finish();

                                        PopupMessage.Builder builder_msg = new PopupMessage.Builder();

                                        // Only result code 0 counts as success. Every other code
                                        // gets the same message saying the name contains a
                                        // disallowed word.
                                        if (res.Rescode == 0) {
                                            // 成功
                                            Debug.Log("SetUserName Complete.\n");

                                            // The new name is copied to UserBase, Username and the
                                            // name label, so all three agree without reloading the
                                            // profile.
                                            dataContainer.UserBase.name = x.text;
                                            dataContainer.Username = x.text;
                                            m_Labels[0].text = x.text;

                                            // ユーザー名をローカルにセーブ
                                            if (!PlayerPrefs.GetString("userName").Equals(x.text)) {
                                                // PlayerPrefs is written and saved only when the
                                                // stored "userName" differs, which avoids needless
                                                // disk writes.
                                                PlayerPrefs.SetString("userName", x.text);
                                                PlayerPrefs.Save();
                                            }

                                            builder_msg.setTitle("完了");
                                            builder_msg.setText("[000000]ユーザー名を\n[ff0000]" + x.text + "\n[000000]に変更しました。");

                                        }
                                        else {
                                            // 失敗
                                            Debug.Log("SetUserName Failed.\n");

                                            builder_msg.setTitle("エラー");
                                            builder_msg.setText("[000000]不正なワードが含まれています。");

                                        }
                                        // Opened for both outcomes, after the title and text have
                                        // been chosen above.
                                        builder_msg.open();


                                    }, PopupError.GetHandler(func),
                                        delegate () {
                                        },
                                        WaitIcon.Progress
                                        )
                                        );
                                // ---------------------------------
                            };
                            func();


                        })
                        .open();
                })
                .setOnChange(delegate (PopupNameChange x) {
                    // Decide is enabled only for a changed name that is not blank. For example, "
                    // " trims to length 0, so Decide stays disabled.
                    x.setButtonEnabled(PopupButton.typeDecide, x.text != dataContainer.UserBase.name && x.text.Trim().Length != 0);
                })
                .open();
        };

        m_Clicks[1].m_Action = delegate () {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            MyPageTransControl.Instance.Trans("PostMenu");

        };

        m_Clicks[2].m_Action = delegate () {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            MyPageTransControl.Instance.Trans("FavListMenu");
        };

        m_Clicks[3].m_Action = delegate () {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            MyPageTransControl.Instance.Trans("BlockListMenu");
        };

        m_Clicks[4].m_Action = delegate () {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            // Declared null first so the request can pass itself to PopupError.GetHandler.
            Action get_user_change_id = null;
            get_user_change_id = delegate () {

                // 通信中LOG
                WaitIcon.Go(0.8f);

                // 通信 ----------------------------
                dataContainer.Cm.setTask(
                    dataContainer.Con.GetUserChangeId(
                    (GetUserChangeIdResponse GetUserChangeIdRes) => {

                        // 通信完了
                        Debug.Log("GetUserChangeId Complete.\n");

                        // 次の画面に受け渡し
                        string changeId = GetUserChangeIdRes.ChangeId;

                        // 通信終了
                        dataContainer.Cm.finish();

                        // 通信終了
                        WaitIcon.Stop();
                        // ポップアップを表示
                        InheritingInputWindow.Open();

                    }, PopupError.GetHandler(get_user_change_id),
                        () => { },
                    WaitIcon.Progress));

            };
            // The change ID from the response is held in a local only; InheritingInputWindow.Open
            // is called with no arguments.
            get_user_change_id();
        };

        m_Clicks[5].m_Action = delegate () {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            MyPageTransControl.Instance.Trans("TrophyMenu");
        };


        // Edits the guild battle sortie comment, limited to 30 characters. It uses the same input,
        // confirm and send flow as the name change.
        m_Clicks[6].m_Action = delegate () {

            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);


            PopupInput.Builder builder = new PopupInput.Builder();
            builder.setTitle("ギルバト出撃コメント編集")
                .setCharacterLimit(30)
                .setText(dataContainer.UserBase.gvg_message)
                .addButton(PopupButton.typeCancel, null)
                .addButton(PopupButton.typeDecide, delegate (PopupInput x) {
                    // 確認のポップアップ
                    PopupInputReadonly.Builder builder_confirm = new PopupInputReadonly.Builder();
                    builder_confirm.setDesc("以下のコメントを使用しますか？")
                        .setText(x.text)
                        .addButton(PopupButton.typeNo, null)
                        .addButton(PopupButton.typeYes, delegate (PopupInputReadonly x2) {

                            x.delayClose();
                            x2.delayClose();


                            Action func = null;
                            func = delegate () {
                                // 通信中ローディング画面表示
                                int delay = 800; // ｍｓｅｃ
                                WaitIcon.Go((float)delay / 1000.0f);

                                // 通信 ----------------------------
                                dataContainer.Cm.setTask(
                                    dataContainer.Con.SetGvgMessage(x.text, delegate (SetGvgMessageResponse res) {

                                        // 通信中ローディング画面終了
                                        WaitIcon.Stop();

                                        // 通信終了
                                        dataContainer.Cm.finish();

                                        PopupMessage.Builder builder_msg = new PopupMessage.Builder();

                                        // Code 0 stores the new comment in UserBase. The
                                        // invalid-chat-word code, 530 and 531 each show their own
                                        // message; 530 and 531 both say comments cannot be edited
                                        // while a guild battle or guild battle event is running.
                                        // Any other code shows a generic error. The untitled cases
                                        // leave the popup title unset.
                                        switch (res.Rescode) {
                                            case 0:
                                                builder_msg.setTitle("完了");
                                                builder_msg.setText("[000000]ギルバト出撃コメントを更新しました。");
                                                // 更新
                                                dataContainer.UserBase.gvg_message = x.text;
                                                break;
                                            case ResCode.typeInvalidChatWord:
                                                builder_msg.setText("[000000]不適切な表現が含まれています。");
                                                break;
                                            case 530:
                                                builder_msg.setText("[000000]ギルドバトル開催中は\nコメントの編集はできません。");
                                                break;
                                            case 531:
                                                builder_msg.setText("[000000]ギルドバトルイベント開催中は\nコメントの編集はできません。");
                                                break;
                                            default:
                                                builder_msg.setText("[000000]エラーが発生しました。");
                                                break;
                                        }
                                        builder_msg.open();


                                    }, PopupError.GetHandler(func),
                                        delegate () {

                                        },
                                        WaitIcon.Progress
                                        )
                                        );
                                // ---------------------------------
                            };
                            func();
                        })
                        .open();
                })
                .setOnChange(delegate (PopupInput x) {
                    // Like the name popup, Decide needs a changed, non-blank text.
                    x.setButtonEnabled(PopupButton.typeDecide, x.text != dataContainer.UserBase.gvg_message && x.text.Trim().Length != 0);
                })
                .open();

        };


        //----

        // 一言コメント
        m_LabelHitokoto.text = dataContainer.Profile.profile;

        // Replaces the empty action set in Initialize now that the profile is loaded.
        m_ClickHitokotoEdit.m_Action = delegate () {

            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            PopupInput.Builder builder = new PopupInput.Builder();
            // The one-line comment allows up to 50 characters and starts from the profile's
            // current text.
            builder.setTitle("一言コメント編集")
                .setCharacterLimit(50)
                .setText(dataContainer.Profile.profile)
                .addButton(PopupButton.typeCancel, null)
                .addButton(PopupButton.typeDecide, delegate (PopupInput x) {
                    // 確認のポップアップ
                    PopupInputReadonly.Builder builder_confirm = new PopupInputReadonly.Builder();
                    builder_confirm.setDesc("以下の一言コメントを使用しますか？")
                        .setText(x.text)
                        .addButton(PopupButton.typeNo, null)
                        .addButton(PopupButton.typeYes, delegate (PopupInputReadonly x2) {

                            x.delayClose();
                            x2.delayClose();


                            Action func = null;
                            func = delegate () {
                                // 通信中ローディング画面表示
                                int delay = 800; // ｍｓｅｃ
                                WaitIcon.Go((float)delay / 1000.0f);

                                // 通信 ----------------------------
                                dataContainer.Cm.setTask(
                                    dataContainer.Con.SetUserProfile(x.text, delegate (SetUserProfileResponse res) {

                                        // 通信中ローディング画面終了
                                        WaitIcon.Stop();

                                        // 通信終了
                                        dataContainer.Cm.finish();

                                        PopupMessage.Builder builder_msg = new PopupMessage.Builder();

                                        switch (res.Rescode) {
                                            case 0:
                                                builder_msg.setTitle("完了");
                                                builder_msg.setText("[000000]一言コメントを更新しました。");
                                                // 更新
                                                m_LabelHitokoto.text = dataContainer.Profile.profile = x.text;
                                                break;
                                            case ResCode.typeInvalidChatWord:
                                                builder_msg.setText("[000000]不適切な表現が含まれています。");
                                                break;
                                            default:
                                                builder_msg.setText("[000000]エラーが発生しました。");
                                                break;
                                        }
                                        builder_msg.open();


                                    }, PopupError.GetHandler(func),
                                        delegate () {

                                        },
                                        WaitIcon.Progress
                                        )
                                        );
                                // ---------------------------------
                            };
                            func();
                        })
                        .open();
                })
                .setOnChange(delegate (PopupInput x) {
                    // Unlike the other two editors, only a change is required here. An empty
                    // comment is allowed, which lets the player clear it.
                    x.setButtonEnabled(PopupButton.typeDecide, x.text != dataContainer.Profile.profile);
                })
                .open();
        };


        // ユーザー名
        m_Labels[0].text = dataContainer.Profile.name;

        // クランは未参加なら「未所属」と表示する
        if (dataContainer.UserBase != null && dataContainer.UserBase.clan_id != -1L) {
            // The clan name is shown only when UserBase exists and clan_id is not -1L. Otherwise
            // the label reads "未所属" (unaffiliated).
            m_Labels[1].text = dataContainer.UserBase.clan_name;
        }
        else {
            m_Labels[1].text = "未所属";
        }
        
        // 最終ログイン
        m_Labels[2].text = SummonUtil.GetLastTime(dataContainer.Profile.time_ago);
        // プレイヤーID
        m_Labels[3].text = dataContainer.Profile.disp_id.ToString();
        // ランク
        m_Rank.m_Value = dataContainer.Profile.rank;


        // エンブレム
        if ( m_EmblemObj != null ) {
            // Begin can run more than once on the same instance, so the old emblem is destroyed
            // before a new one is loaded; without this, emblems would pile up.
            GameObject.Destroy(m_EmblemObj);
        }
        // アワードエンブレムのボタン処理
        Action Profile_AwardEmblemAction = delegate () {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // Tapping the emblem opens the emblem menu for this profile's user_id.
            MyPageTransControl.Instance.Trans("UserEmblemMenuID", dataContainer.Profile.user_id);
        };
        // Loads the award emblem as a child of this menu at display size 5, without a hit-box
        // update, with the tap action above.
        m_EmblemObj = MyPage.UserAward.Load(
            dataContainer.Profile.user_emblem_id,
            transform,
            5,  // 表示サイズ
            false, // HitBox更新
            Profile_AwardEmblemAction );
        // Fixed local position inside the menu, plus a name that makes the object easy to find in
        // the hierarchy.
        m_EmblemObj.transform.localPosition = new Vector3( -381.0f, 223.0f, 0.0f );
        m_EmblemObj.name = "EmblemIcon";

        MyAchievementsObject.SetActive( true );
    }

    /// <summary>
    /// フレーム開始前処理が完了したかを返却します。
    /// </summary>
    /// <returns>処理中のはfalse, 完了はtrue</returns>
    public override bool IsBeginEnd() {
        // Begin finishes synchronously, so it reports completion at once.
        return true;
    }

    /// <summary>
    /// フレーム終了前処理を行います。
    /// </summary>
    public override void Terminate() {
    }

    /// <summary>
    /// フレーム終了前処理が完了したかを返却します。
    /// </summary>
    /// <returns>処理中のはfalse, 完了はtrue</returns>
    public override bool IsTerminateEnd() {
        // Terminate does nothing, so it is always finished.
        return true;
    }

    /// <summary>
    /// フレーム完全終了時に行います。
    /// </summary>
    public override void End() {
        // Hides the menu again, matching the state Awake leaves it in.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// True while PopupBase reports at least one popup open.
    /// </summary>
    private bool PopupCheck() {
        //ポップアップが開いているかチェック
        if (PopupBase.PopupBaseTotal() > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 戻る動作が完了したかを返却します。
    /// </summary>
    /// <returns>処理中のはtrue, 完了はfalse</returns>
    public override bool Prev() {
        // With no popup open, the cancel sound plays and m_ReturnAct runs. This needs m_ReturnAct
        // to have been set from outside. With a popup open, false is returned and nothing happens.
        if (!PopupCheck()) {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            m_ReturnAct();
            return true;
        }

        return false;
    }

    //
    //  アチーブメント関連
    //
    IEnumerator _ServiceConnect() {

        // The loading icon stays on while the coroutine waits, one frame per loop, for isInit to
        // become true.
        LoadingIcon.Instance.ON();
        NativeGameService.GetInstance.Init();

        do {
            yield return null;
        } while (NativeGameService.GetInstance.isInit == false);

        // Achievements open only if GameService reads 1 after initialisation; either way the icon
        // is turned off.
        if (dataContainer.GameService == 1) {
            NativeGameService.GetInstance.ShowAchievements();
        }

        LoadingIcon.Instance.OFF();
    }

    // ボタンコール用
    // 2015/08/04 施策 CODE 追加
    // CODEを外部から呼んで任意のアクションを起こす系の処理はここに書いてください。（直接指定はしないで）
    public void PressCall_Click(string code) {
        // Only "AchievementsButton" is handled; any other code is ignored.
        switch (code) {
            case "AchievementsButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                if (dataContainer.GameService == 1) {
                    NativeGameService.GetInstance.ShowAchievements();
                }
                else {
                    // Started by name, so the string must match the coroutine's method name
                    // _ServiceConnect.
                    StartCoroutine("_ServiceConnect");
                }
                break;
        }
    }
}
