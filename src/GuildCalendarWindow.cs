/*
 * Shows the guild's battle schedule as a row of on/off icons and, in Change mode, lets the user
 * toggle slots and send the new schedule to the server. The whole schedule is one int, m_Schedule,
 * in which each slot owns three bits. _Open copies that int from dataContainer.ClanBase, slot
 * clicks flip bits and redraw through SetSchedule, and the YES handler compares the result with
 * the stored value to decide whether a request is needed. Awake wires every handler once and hides
 * the object, so Open must run before the window is seen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ギルドカレンダーウィンドウ
/// </summary>
public class GuildCalendarWindow : PopupStackable {

    /// <summary>
    /// モード
    /// </summary>
    public enum Mode {
        /// <summary>
        /// Change shows YES and NO and turns the slot buttons on; View shows only OK and turns them
        /// off.
        /// </summary>
        Change,

        View,
    }

    const float OpenTime = 0.3f;

    [SerializeField] private UISprite m_Frame;

    [SerializeField] private OnClickCallAction m_OKButton;
    [SerializeField] private OnClickCallAction m_YESButton;
    [SerializeField] private OnClickCallAction m_NOButton;

    /// <summary>
    /// Slot click targets; entry i toggles bit group i of m_Schedule, so the order must match
    /// m_Icon.
    /// </summary>
    [SerializeField] private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();

    [SerializeField] private List<ButtonCollider> m_Button = new List<ButtonCollider>();

    /// <summary>
    /// Slot icons; icon i reflects bits 3i to 3i+2 of m_Schedule.
    /// </summary>
    [SerializeField] private List<UISprite> m_Icon = new List<UISprite>();

    /// <summary>
    /// スケジュール
    /// </summary>
    private int m_Schedule;

    /// <summary>
    /// 閉じた時に呼ぶ関数
    /// </summary>
    private Action m_CloseAction;

    /// <summary>
    /// カレンダーウィンドウを開く
    /// </summary>
    /// <param name="closeAct"></param>
    public static bool Open(Action closeAct = null, GuildCalendarWindow.Mode mode = GuildCalendarWindow.Mode.View) {

        GuildCalendarWindow win = load<GuildCalendarWindow>("Prefabs/Frontmost/GuildCalendarWindow");
        return win._Open (closeAct, mode);
    }

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="closeAct"></param>
    /// <returns></returns>
    private bool _Open(Action closeAct, GuildCalendarWindow.Mode mode) 
    {
        // Button visibility and slot interactivity are set again on each open, because the
        // handlers wired once in Awake serve both modes.
        switch (mode) {
            case GuildCalendarWindow.Mode.Change:
                this.m_OKButton.gameObject.SetActive(false);
                this.m_YESButton.gameObject.SetActive(true);
                this.m_NOButton.gameObject.SetActive(true);
                for (int i = 0; i < m_Button.Count; i++) {
                    m_Button[i].Set(true);
                }
                break;
            case GuildCalendarWindow.Mode.View:
                this.m_OKButton.gameObject.SetActive(true);
                this.m_YESButton.gameObject.SetActive(false);
                this.m_NOButton.gameObject.SetActive(false);
                for (int i = 0; i < m_Button.Count; i++) {
                    m_Button[i].Set(false);
                }
                break;
        }
        // When ClanBase is null, m_Schedule keeps whatever it held before, and the icons show that
        // value.
        if (dataContainer.ClanBase != null) {
            this.m_Schedule = dataContainer.ClanBase.schedule;
        }

        // Edits made before YES change only m_Schedule, not ClanBase, until the request below
        // runs.
        for (int i = 0; i < this.m_Icon.Count; i++) {
            this.SetSchedule(i);
        }

        //出る演出
        this.appear(null);
        //閉じる時の関数
        this.m_CloseAction = closeAct;

        //表示開始
        base.gameObject.SetActive (true);
        return true;
    }

    private void Awake() {
        //リセットして起動する
        base.gameObject.SetActive (false);

        // Runs the close callback before closing; in View mode no request follows.
        m_OKButton.m_Action = () => {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            if (this.m_CloseAction != null) {
                this.m_CloseAction();
            }
            this.close ();
        };

        // YES first runs the close callback and closes. The request starts only when the edited
        // bits differ from ClanBase.schedule.
        m_YESButton.m_Action = () => {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            if (this.m_CloseAction != null) {
                this.m_CloseAction();
            }
            this.close ();
            if (this.m_Schedule != dataContainer.ClanBase.schedule) {
                // Declared as null first so the lambda can pass itself to PopupError.GetHandler as
                // the retry action. A retry reruns the whole update, including the wait icon and
                // the assignment.
                Action update_schedule = null;
                update_schedule = () => {
                    //ロード開始
                    WaitIcon.Go(0.8f);
                    //ギルドスケジュール変更を行う
                    dataContainer.ClanBase.schedule = this.m_Schedule;
                    // ClanBase.schedule is written before the request is sent, so the stored value
                    // already holds the new bits while the request is in flight.
                    dataContainer.Cm.setTask(
                        dataContainer.Con.UpdateClanBattleSchedule(dataContainer.ClanBase.schedule,
                            (getUpdateClanBattleScheduleRes) => {

                            Debug.Log( "UpdateClanBattleSchedule Complete.\n" );
                            // On success the task is finished and the wait icon stopped before the
                            // confirmation popup opens.
                            dataContainer.Cm.finish();
                            //ローディング表示終了
                            WaitIcon.Stop();

                            // When the confirmation popup's OK is pressed, this runs the close
                            // callback again, after the run at the start of the YES handler.
                            var ok = new System.Action(()=>{
                                if (this.m_CloseAction != null) {
                                    this.m_CloseAction();
                                }
                            });

                            Global.SetGVGInfoNotification();
                            new PopupMessage.Builder()
                                .setText ("バトル設定を更新しました。")
                                .addButton (PopupButton.typeOk, x => { x.close (); ok(); })
                                .open ();

                        }, PopupError.GetHandler(update_schedule), () => { 
                            // ネットエラー発生時

                        }, (progress) => {
                            // 通信の途中経過

                            //プログレスバーの進捗情報
                            WaitIcon.Progress(progress);

                        }));
                };
                //ギルドスケジュール変更を行う
                update_schedule();
            }
        };

        m_NOButton.m_Action = () => {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            if (this.m_CloseAction != null) {
                this.m_CloseAction();
            }
            this.close ();
        };

        for(var i=0;i<m_Click.Count;i++){
            var index = i;
            // index is copied per iteration so each closure keeps its own slot. Example: slot 2
            // gives 7 << 6 = 448 (binary 111000000). With m_Schedule at 0, one click makes it 448
            // and the icon turns on; a second click returns it to 0.
            var check_bit = 7 << (index * 3);
            m_Click[i].m_Action = () =>
            {
                CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
                //選択した部分をビット反転させる
                this.m_Schedule ^= check_bit;
                this.SetSchedule(index);
            };
        }
    }

    // Backerがエスケープキーを監視するとポップアップのCloseボタンを押下したのと同様の挙動になるので
    // ここで監視を行い、クロースボタンを押下したら終わり。
    // パソコン系とスマホ系以外では監視を行わない
    private void EscapeKeyAction() {
        // Escape is handled here only on Android and in the Windows and macOS editors.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor) {

            //通信中は動かない
            if (WaitIcon.IsMoving () == true) {
                // Escape does nothing while the wait icon is moving, for example during the
                // schedule request.
                return;
            }
            if (!Input.GetKeyUp (KeyCode.Escape)) {
                return;
            }
            //ロード中閉じる挙動をしない
            //Closeボタンを押したのと同じ挙動
            if (this.m_NOButton != null && this.m_NOButton.m_Action != null) {
                // Reuses the NO handler, so Escape runs the close callback and closes without
                // sending changes.
                this.m_NOButton.m_Action();
            }
        }
    }
    void Update () {

        EscapeKeyAction();
    }

    /// <summary>
    /// スケジュールを拾ってくる
    /// </summary>
    /// <param name="index"></param>
    private void SetSchedule(int index) {

        // Out-of-range indices return early, so an m_Click entry beyond m_Icon still toggles its
        // bits but redraws nothing.
        if(index < 0 || index >= this.m_Icon.Count) {
            return;
        }
        //チェックビットを作る
        int check_bit = 7<<(index*3);
        // A slot counts as on when any of its three bits is set.
        bool is_on = (this.m_Schedule & check_bit) == 0 ? false : true;
        if (is_on) {
            this.m_Icon[index].spriteName = "tx_g_setting2_btn_ok";
        } else {
            this.m_Icon[index].spriteName = "tx_g_setting2_btn_ng";
        }
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public override void close () {
        base.close ();
    }
}
