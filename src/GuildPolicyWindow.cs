/*
 * Lets the user pick one of three guild policies and returns the choice through a callback. _Open
 * preselects dataContainer.ClanTop.plan through ChangePolicy, and the three clicks move the
 * highlight and m_Policy. YES passes m_Policy to the callback before closing. Escape instead
 * passes dataContainer.ClanBase.plan, so the selection made in the window is dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ギルド方針ウィンドウ
/// </summary>
public class GuildPolicyWindow : PopupStackable {

    const float OpenTime = 0.3f;

    [SerializeField] private UISprite m_Frame;

    [SerializeField] private OnClickCallAction m_YESButton;
    private Action<int> m_CloseAction;

    [SerializeField] private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();

    /// <summary>
    /// Two colliders per policy: entries i and i + 3 belong to policy i, so at least six entries
    /// are needed.
    /// </summary>
    [SerializeField] private List<ButtonCollider> m_Button = new List<ButtonCollider>();

    private int m_Policy;

    /// <summary>
    /// ギルド方針ウィンドウを開く
    /// </summary>
    /// <param name="closeAct"></param>
    public static bool Open(Action<int> closeAct = null)
    {
        GuildPolicyWindow win = load<GuildPolicyWindow>("Prefabs/Frontmost/GuildPolicyWindow");
        return win._Open (closeAct);
    }

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="closeAct"></param>
    /// <returns></returns>
    private bool _Open(Action<int> closeAct)
    {
        this.m_YESButton.gameObject.SetActive(true);
        //現在設定中の方針を取ってくる
        m_Policy = dataContainer.ClanTop.plan;
        ChangePolicy( m_Policy );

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

        //クリックリスナー登録
        m_Click[ 0 ].m_Action = () => {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            ChangePolicy( 0 );
        };

        m_Click[ 1 ].m_Action = () => {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            ChangePolicy( 1 );
        };

        m_Click[ 2 ].m_Action = () => {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            ChangePolicy( 2 );
        };

        m_YESButton.m_Action = () => {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            //現在設定中の方針を送る
            if (this.m_CloseAction != null) {
                this.m_CloseAction(this.m_Policy);
            }
            close();
        };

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
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            //開いたウィンドウの挙動に合わせて方針を送る
            if (this.m_CloseAction != null) {
                // Escape reports ClanBase.plan rather than m_Policy, so the window closes with the
                // stored plan.
                this.m_CloseAction(dataContainer.ClanBase.plan);
            }
            close();
        }
    }
    void Update () {

        EscapeKeyAction();
    }

    //雑にボタンの色変える
    private void ChangePolicy(int policy)
    {
        // Example: policy 1 turns on buttons 1 and 4 and turns off 0, 3, 2 and 5. A value outside
        // 0 to 2 turns every button off and leaves m_Policy unchanged.
        for( int i = 0; i < 3; i++ )
        {
            if(i == policy)
            {
                this.m_Policy = i;
                m_Button[i].Set(true);
                m_Button[i+3].Set(true);
            }
            else
            {
                m_Button[i].Set(false);
                m_Button[i+3].Set(false);
            }

        }
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public override void close () {
        base.close ();
    }
}
