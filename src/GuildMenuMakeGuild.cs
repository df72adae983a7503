/*
 * Runs the guild-creation form: a name, a description, one of three join policies and one of two
 * join levels. Initialize wires the click actions in m_ClickActions by fixed index: 0–2 pick the
 * policy, 3–4 pick the level, 5 and 6 open text popups, and 7 submits. Update runs every frame and
 * enables the create button only while a name is present. Submitting copies the values into
 * dataContainer, then sends a CreateClan request whose result code picks one of three paths: go to
 * the guild top, show a message, or show an error popup. Begin and End show and hide the object,
 * and Prev goes back only while no popup is open.
 */
using UnityEngine;
using System;
using CalreTo.SummonRoad;
using System.Collections.Generic;


/// <summary>
/// ギルド作成メニュークラス
/// </summary>
public class GuildMenuMakeGuild : MenuBaseSingleton<GuildMenuMakeGuild>
{
    /// <summary>ギルド名前</summary>
    [SerializeField]
    private UILabel m_GuildName = null;
    /// <summary>ギルド説明</summary>
    [SerializeField]
    private UILabel m_GuildInfo = null;
    /// <summary>ギルド名入力欄</summary>
    [SerializeField]
    private UIInput m_inputGuildName = null;
    /// <summary>ギルド説明入力欄</summary>
    [SerializeField]
    private UIInput m_inputGuildInfo = null;
    /// <summary>作成ボタン</summary>
    [SerializeField]
    private ButtonCollider m_MakeButton = null;
    /// <summary>加入方針</summary>
    private int m_Policy = 0;
    /// <summary>加入可能レベル</summary>
    private int m_Approval = 0;
    /// <summary>アクションクリック</summary>
    [SerializeField]
    private System.Collections.Generic.List<OnClickCallAction> m_ClickActions = new System.Collections.Generic.List<OnClickCallAction>();
    /// <summary>ボタン群</summary>
    [SerializeField]
    private System.Collections.Generic.List<ButtonCollider> m_PolicyButtons = new System.Collections.Generic.List<ButtonCollider>();
    /// <summary>ボタン群</summary>
    [SerializeField]
    private System.Collections.Generic.List<ButtonCollider> m_ApprovalButtons = new System.Collections.Generic.List<ButtonCollider>();
    /// <summary>入力ウインドウ幅</summary>
    private const int InputWindowWidth = 750;
    /// <summary>入力ウインドウ高さ</summary>
    private const int InputWindowHeight = 300;

    /// <summary>
    /// Returns the shared instance through the base singleton, passing this menu's prefab path.
    /// </summary>
    public static GuildMenuMakeGuild GetInstance()
    {
        return MenuBaseSingleton<GuildMenuMakeGuild>.GetInstance("Prefabs/MyPage/Guild/MakeGuildMenu");
    }

    /// <summary>
    /// マネージャー
    /// </summary>
    public override MenuManagerBase Manager { get { return GuildMenu.GetInstance(); } }

    /// <summary>
    /// 起動
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // The menu stays hidden from creation until Begin activates it.
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Update.
    /// </summary>
    private void Update()
    {
        UpdateMakeButton();
    }

    /// <summary>
    /// Both selection groups are reset to option 0 before wiring, so every Initialize starts from
    /// policy 0 and level 0; m_ClickActions needs at least eight entries because indices 0 to 7 are
    /// written directly.
    /// </summary>
    public override void Initialize()
    {
        PolicyChange(0);
        ApprovalChange(0);

        // Indices 0, 1 and 2 map straight to policy ids 0, 1 and 2, and 3 and 4 below map to level
        // ids 0 and 1.
        m_ClickActions[0].m_Action = () =>
        {
            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
            PolicyChange(0);
        };
        m_ClickActions[1].m_Action = () =>
        {
            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
            PolicyChange(1);
        };
        m_ClickActions[2].m_Action = () =>
        {
            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
            PolicyChange(2);
        };

        m_ClickActions[3].m_Action = () =>
        {
            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
            ApprovalChange(0);
        };
        m_ClickActions[4].m_Action = () =>
        {
            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
            ApprovalChange(1);
        };

        // ギルド名
        m_ClickActions[5].m_Action = () =>
        {
            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
            // The name popup is seeded with the current name, and its decide handler closes the
            // popup before writing the entered text back into m_inputGuildName.
            PopupNameChange.Builder nameInputDialog = new PopupNameChange.Builder();
            nameInputDialog.setTitle( "ギルド名" ).setDesc("作成するギルド名を入力して下さい。").setText(m_inputGuildName.value)
                .addButton( PopupButton.typeCancel, null)
                    .addButton( PopupButton.typeDecide, delegate(PopupNameChange inputWindow)
                    {
                        inputWindow.close();
                        m_inputGuildName.value = inputWindow.text;
                    } )
                    .setOnChange( delegate(PopupNameChange inputWindow)
                    {
                        // Decide is enabled only when the text differs from the stored name and is
                        // not blank after trimming; for example "   " or an unchanged name keeps
                        // it disabled.
                        inputWindow.setButtonEnabled( PopupButton.typeDecide, inputWindow.text != m_inputGuildName.value && inputWindow.text.Trim().Length != 0);
                    })
                    .open();
        };
        // ギルド説明
        m_ClickActions[6].m_Action = () =>
        {
            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
            PopupInput.Builder inputWindow = new PopupInput.Builder();
            // The description popup allows 300 characters, the same constant as the text height,
            // in a 750 by 300 area, and Return inserts a newline so the text can span lines.
            inputWindow.setTitle("説明入力").setText(m_inputGuildInfo.value).setCharacterLimit(InputWindowHeight).setOnReturnKey(UIInput.OnReturnKey.NewLine).setTextSize(InputWindowWidth, InputWindowHeight)
                    .addButton( PopupButton.typeCancel, null)
                    .addButton( PopupButton.typeDecide, 
                        delegate( PopupInput controller )
                        {
                            controller.close();
                            m_inputGuildInfo.value = controller.text;
                        } )
                    .open();
        };

        // Submit action: an exactly empty name shows a message and sends nothing; otherwise the
        // values are stored in dataContainer as strings while the request itself uses the raw
        // ints.
        m_ClickActions[7].m_Action = () =>
        {
            // ギルド名が入っていない場合
            if(m_inputGuildName.value == string.Empty)
            {
                // The warning is built as a delegate and invoked at once; it plays the cancel
                // sound and opens a single OK message.
                Action act = delegate()
                {
                    CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
                    PopupMessage.Builder popup = new PopupMessage.Builder ();
                    popup.setText ("ギルド名を入力して下さい。").addButton (PopupButton.typeOk, null).open();
                };
                act.Invoke();
            }
            else
            {
                // サウンド再生
                CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

                // ギルド名
                dataContainer.Cran_create_name = m_inputGuildName.value;
                // ギルド説明
                dataContainer.Cran_create_summary = m_inputGuildInfo.value;
                // ギルド加入方針
                dataContainer.Cran_create_plan = m_Policy.ToString();
                // 加入可能レベル
                dataContainer.Cran_create_addlimit = m_Approval.ToString();

                // Declared null first so the lambda can pass itself to PopupError.GetHandler as
                // the action for the error path.
                Action create_clan = null;
                create_clan = () =>
                {
                    // 通信中アイコンをセット
                    WaitIcon.Go();

                    // The wait icon is shown before the task is registered with Cm; the success
                    // callback stops it and calls Cm.finish before looking at Rescode, so both
                    // happen for every result code.
                    dataContainer.Cm.setTask(dataContainer.Con.CreateClan( m_inputGuildName.value,
                                                                           m_inputGuildInfo.value,
                                                                           m_Policy,
                                                                           m_Approval,
                                                                           //成功時の処理
                                                                           delegate( CreateClanResponse res )
                                                                           {
                                                                               Debug.Log("CreateClan Complete.\n");
                                                                               Debug.Log("Rescode\t : " + res.Rescode + "\n");
                                                                               WaitIcon.Stop();

                                                                               dataContainer.Cm.finish();
                                                                               switch(res.Rescode)
                                                                               {
                                                                               case 0: // 処理成功
                                                                                   // On success the local user is marked with
                                                                                   // is_clan_master 2 before the my-page data is
                                                                                   // requested again.
                                                                                   dataContainer.UserBase.is_clan_master = 2;
                                                                                   //マイページを更新し、ギルドトップへ
                                                                                   MyPageConnectAPI.GetMyPage.Request( getMyPageRes => 
                                                                                   {
                                                                                       // The move to GuildTopMenu waits until the my-page
                                                                                       // refresh response arrives.
                                                                                       MyPageTransControl.Instance.Trans( "GuildTopMenu", null );    
                                                                                   } );
                                                                                   break;

                                                                               // Code 6 shows a fixed rank-requirement message and
                                                                               // stays on this menu.
                                                                               case 6: // ギルドランク条件未達成
                                                                                   {
                                                                                       string restricttext = "ランク" + 10 + "に達していないため、\nギルドを作成する事ができません。";
                                                                                       PopupMessage.Builder popup = new PopupMessage.Builder ();
                                                                                       popup.setText ( restricttext ).addButton ( PopupButton.typeOk, null ).open();
                                                                                   }
                                                                                   break;

                                                                               // Code 300 shows the invalid-word message; the
                                                                               // inputs are kept so the user can edit and resend.
                                                                               case 300: // ギルド名にNGワードが含まれる
                                                                                   string errortext = "不正なワードが含まれているため、\nギルドの作成に失敗しました。";
                                                                                   PopupMessage.Builder popup2 = new PopupMessage.Builder ();
                                                                                   popup2.setText ( errortext ).addButton ( PopupButton.typeOk, null ).open();
                                                                                   break;

                                                                               case 301:
                                                                                   break;

                                                                               default:
                                                                                   // Any code not handled above opens the generic error
                                                                                   // popup with no arguments.
                                                                                   PopupError.Open( null, null );
                                                                                   break;
                                                                               }
                                                                           },
                                                                           //エラー時の処理
                                                                           PopupError.GetHandler(create_clan),
                                                                           null,
                                                                           null
                                                                         )
                                         );
                };
                // Sends the first attempt immediately.
                create_clan.Invoke();
            }
        };

        // The inputs are cleared after wiring, so the create button reads as disabled on the next
        // Update until a name is entered.
        m_inputGuildName.value = string.Empty;
        m_inputGuildInfo.value = string.Empty;
    }

    public override void Begin()
    {
        // Activation happens before base.Begin, so the object is visible while the base starts the
        // menu.
        this.gameObject.SetActive(true);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.MakeGuild);
        base.Begin();
        // The status-bar return button always goes back through MyPageTransControl, the same as
        // Prev.
        MenuStatusBar.GetInstance().SetReturnBar( () => 
        {
            MyPageTransControl.Instance.Back();
        } );
    }

    public override void End()
    {
        base.End();
        // Hiding after base.End mirrors the order used in Begin.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// ギルド加入方針セット
    /// </summary>
    /// <param name="id">0:自由 1:要審査 2:加入不可</param>
    private void PolicyChange(int id)
    {
        // m_PolicyButtons must hold six buttons: entries i and i+3 belong to the same option and
        // switch together. For example, id 1 turns on 1 and 4 and turns off 0, 3, 2 and 5. An id
        // outside 0–2 turns all six off and leaves m_Policy unchanged.
        for( int i = 0; i < 3; ++i )
        {
            if( i == id )
            {
                m_Policy = i;

                m_PolicyButtons[i].Set(true);
                m_PolicyButtons[i + 3].Set(true);
            }
            else
            {
                m_PolicyButtons[i].Set(false);
                m_PolicyButtons[i + 3].Set(false);
            }
        }
    }

    /// <summary>
    /// 加入可能レベルセット
    /// </summary>
    /// <param name="id">0 または 1</param>
    private void ApprovalChange(int id)
    {
        // Same pairing with four buttons: entries i and i+2 go together, so id 0 turns on 0 and 2
        // and turns off 1 and 3.
        for( int i = 0; i < 2; ++i )
        {
            if( i == id )
            {
                m_Approval = i;

                m_ApprovalButtons[i].Set(true);
                m_ApprovalButtons[i + 2].Set(true);
            }
            else
            {
                m_ApprovalButtons[i].Set(false);
                m_ApprovalButtons[i + 2].Set(false);
            }
        }
    }

    /// <summary>
    /// 作成ボタン状態監視
    /// </summary>
    private void UpdateMakeButton()
    {
        // 名前がない場合 ----------
        if(m_inputGuildName.value == string.Empty)
        {
            // Checked every frame, so the button follows the name however it was changed.
            m_MakeButton.Set(false);
        }
            // 名前がある場合 ----------
        else
        {
            m_MakeButton.Set(true);
        }
    }

    /// <summary>
    /// True while any popup counted by PopupBase is open.
    /// </summary>
    private bool PopupCheck()
    {
        if(PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// When no popup is open it plays the cancel sound, goes back and returns true; otherwise it
    /// returns false and does nothing.
    /// </summary>
    public override bool Prev()
    {
        if(!PopupCheck())
        {
            CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
            MyPageTransControl.Instance.Back();
            return true;
        }
        return false;
    }
}
