/*
 * Offers eight orb amounts for supplying magic power and, after a confirmation popup, hands the
 * chosen amount to the caller's callback. _Open stores the callback, shows the orbs the user holds
 * and calls UpdateItem, which enables or disables each button against dataContainer.UserBase.orb
 * and binds its click. The window sends no request itself; it closes and passes the amount to
 * m_Confine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ギルド施設ウィンドウ
/// </summary>
public class GuildFacilityWindow : PopupStackable {

    const float OpenTime = 0.3f;

    [SerializeField] private UIPanel m_Panel;
    [SerializeField] private UISprite m_Frame;
    [SerializeField] private UILabel m_PocketMoney;
    [SerializeField] private OnClickCallAction m_Close;

    /// <summary>
    /// Holds the last confirmation popup; Escape is ignored while this is non-null.
    /// </summary>
    PopupMessage m_CheckWindow;

    /// <summary>
    /// クリックボタン
    /// </summary>
    [SerializeField] private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();

    /// <summary>
    /// Paired with m_Click by index. Both lists need at least eight entries, one per amount in
    /// UpdateItem.
    /// </summary>
    [SerializeField] private List<ButtonCollider> m_ButtonColl = new List<ButtonCollider>();

    //購入するクリスタルの種類
    private int m_CrystalType;

    //魔力供給時に呼ぶ関数
    private Action<int> m_Confine;

    /// <summary>
    /// 魔力供給を行う
    /// </summary>
    /// <param name="confine"></param>
    public static void Open(Action <int> confine)
    {

        GuildFacilityWindow win = load<GuildFacilityWindow>("Prefabs/Frontmost/GuildFacilityWindow");
        win._Open (confine);
    }

    private void PanelDirty()
    {
        Debug.Log("m_Panel.SetDirty ();");
        m_Panel.SetDirty();
    }

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="confine"></param>
    private void _Open(Action<int> confine)
    {
        base.gameObject.SetActive(true);
        m_Confine = confine;

        //クリスタル表示を切り替える
        m_PocketMoney.text = "所持オーブ : " + dataContainer.UserBase.orb;

        //アイテム表示の初回の設定
        this.UpdateItem ();

        //Close
        m_Close.m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            close ();
        };
        //出る演出
        appear (() => {
            Debug.Log("m_Panel.SetDirty ();");
            m_Panel.SetDirty();
        });

    }

    /// <summary>
    /// アイテム表示の初回の設定
    /// </summary>
    private void UpdateItem()
    {
        // Seven fixed amounts, followed by the entire orb balance as the last choice.
        int[] money = new int[8] { 100, 500, 1000, 5000, 10000, 50000, 100000, dataContainer.UserBase.orb };


        // A balance of 0 or less becomes 1, so with no orbs the last button fails the check below
        // and is disabled.
        if (money[ money.Length - 1 ] <= 0)
        {
            money[ money.Length - 1 ] = 1;
        }

        for( int i = 0; i < money.Length; i++ )
        {
            // Example: with 1200 orbs, the 100, 500, 1000 and all-orbs (1200) buttons are enabled.
            // The 5000 and higher buttons are disabled and only play the cancel sound.
            if (dataContainer.UserBase.orb < money[i])
            {
                //ボタンを処理不可にする
                m_ButtonColl[i].Set(false);

                // クリックしてもアクションさせない。
                m_Click[i].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                };
                continue;
            }
            else
            {
                //ボタンを処理可能にする
                m_ButtonColl[i].Set(true);

                
                // Copied per iteration so each closure keeps its own amount instead of reading
                // money through the shared loop variable.
                int tempMoney = money[i];
                // 石
                m_Click[i].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    m_CheckWindow = new PopupMessage.Builder ()
                        .setText ("[ff0000]オーブを消費して魔力を供給します。\n本当によろしいですか？\n\n[000000]※供給の途中で最大レベルに達した場合、\n余ったオーブは消費されません。")
                        .addButton (PopupButton.typeNo, null)
                        .addButton (PopupButton.typeYes, x => {
                            // Yes closes the popup and this window, then calls m_Confine with the
                            // amount; No is added with no action.
                            x.close ();
                            close ();
                            if (m_Confine != null) {
                                m_Confine ( tempMoney );

                            }
                        })
                        .open ();
                };
            }
        }



    }

    /// <summary>
    /// ゲームオブジェクトにスクリプトが割り当てられたら呼ばれる。
    /// </summary>
    private void Awake() {
        //リセットして起動する
        base.gameObject.SetActive (false);

    }

    // Backerがエスケープキーを監視するとポップアップのCloseボタンを押下したのと同様の挙動になるので
    // ここで監視を行い、クロースボタンを押下したら終わり。
    // パソコン系とスマホ系以外では監視を行わない
    private void EscapeKeyAction() {
        // Escape is handled only on Android and in the Windows and macOS editors, and not during a
        // request.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor) {

            //通信中は動かない
            if (WaitIcon.IsMoving () == true) {
                return;
            }
            //購入確認画面が表示されてるとき（発注画面が表示されて時は動かない）
            if (m_CheckWindow != null) {
                return;
            }


            if (!Input.GetKeyUp (KeyCode.Escape)) {
                return;
            }
            //ロード中閉じる挙動をしない
            //Closeボタンを押したのと同じ挙動
            if (m_Close != null && m_Close.m_Action != null) {
                // Escape reuses the close handler set in _Open; before the first open that handler
                // is null and nothing runs.
                m_Close.m_Action();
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
