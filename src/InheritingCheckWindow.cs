/*
 * Shows the account transfer ID and password, with the expiry time in the note text. _Open fetches
 * the user's change ID from the server and activates the window only when it arrives, so the
 * labels and the copy button work from the fetched ID. The done button and Escape close the
 * window. The copy button puts the ID on the clipboard and shows a confirmation popup.
 */
using System;
using UnityEngine;

/// <summary>
/// 引き継ぎ確認ウィンドウ
/// </summary>
public class InheritingCheckWindow : PopupStackable
{

    [SerializeField] private OnClickCallAction m_DoneButton; //はいボタン
    [SerializeField] private OnClickCallAction m_CopyButton; //コピーボタン
    [SerializeField] private UISprite m_WindowSprite; //WindowSprite

    [SerializeField] private UILabel m_Password;//パスワードラベル
    [SerializeField] private UILabel m_ID;//IDラベル
    [SerializeField] private UILabel m_Info2; //引き継ぎ情報

    /// <summary>
    /// Escape is ignored while this holds a popup.
    /// </summary>
    private PopupMessage m_PopupMessageWindow; //ポップアップウィンドウ


    /// <summary>
    /// 成功時ウィンドウを表示するメソッド
    /// </summary>
    /// <param name="pass_word"></param>
    /// <param name="limit_time"></param>
    public static void Open(string pass_word = "", string limit_time = "")
    {
        InheritingCheckWindow win = load<InheritingCheckWindow>("Prefabs/Frontmost/InheritingCheckWindow");
        win._Open (pass_word, limit_time);
    }

    private void CopyPopup()
    {
        string pop_up_text = "クリップボードにコピーしました。\n";

        // Copies the ID label text, which _Open fills with the fetched change ID; the password is
        // not copied.
        ClipboardHelper.ClipBoard = m_ID.text;
        new PopupMessage.Builder ()
           .setText (pop_up_text)
           .addButton (PopupButton.typeOk, x => { x.close (); })
           .open ();
    }

    private void _Open(string pass_word, string limit_time)
    {

        // limit_time is inserted exactly as given.
        this.m_Info2.text = "※引き継ぎIDは忘れないように必ずメモ等で残してください。\nこのIDとパスワードは" + limit_time + "まで有効です。";

        //自身の変更用IDを取得
        string user_change_id = string.Empty;
        //変更ID取得メソッド
        Action get_user_change_id = null;

        //変更ID取得メソッドにラムダ式を代入する
        get_user_change_id = () =>
        {
            //ロード開始
            WaitIcon.Go(0.8f);
            //自身の引き継ぎID取得処理
            dataContainer.Cm.setTask(dataContainer.Con.GetUserChangeId(
                (GetUserChangeIdRes) =>
            {
                // This is the success path. A failed request goes to PopupError with
                // get_user_change_id as the retry action, which repeats the whole fetch.
                Debug.Log("GetUserChangeId Complete.\n");
                user_change_id = GetUserChangeIdRes.ChangeId;
                dataContainer.Cm.finish();
                //ローディング表示終了
                WaitIcon.Stop();
                //ウィンドウ有効化
                base.gameObject.SetActive(true);
                // The window first becomes visible here, after the task is finished and the wait
                // icon stopped.
                appear(null);

                //IDとパスワードをラベルに貼り付け
                this.m_Password.text = pass_word;
                //変更ID取得処理が終わったらIDラベルに変更IDを貼り付ける
                this.m_ID.text = user_change_id;

            }, PopupError.GetHandler(get_user_change_id), () => {

            }, (progress) => {
                // 通信の途中経過

                //プログレスバーの進捗情報
                WaitIcon.Progress(progress);

            }));
        };
        //自身の変更ID取得処理
        get_user_change_id();

        //OKボタンを押したら閉じるのみ
        this.m_DoneButton.m_Action = () => {
            // Done only closes; no callback is involved.
            close ();
        };

        // Both buttons are bound before the fetch completes, but the window stays hidden until it
        // does.
        this.m_CopyButton.m_Action = () =>
        {
            CopyPopup();
        };
    }

    private void Awake() {
        //リセットして起動する
        base.gameObject.SetActive(false);
    }

    // Backerがエスケープキーを監視するとポップアップのCloseボタンを押下したのと同様の挙動になるので
    // ここで監視を行い、クロースボタンを押下したら終わり。
    // パソコン系とスマホ系以外では監視を行わない
    private void EscapeKeyAction() {
        // Escape is handled only on Android and in the Windows and macOS editors, and it calls
        // close directly instead of going through the done button.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor)
        {

            //通信中は動かない
            if (WaitIcon.IsMoving() == true)
            {
                return;
            }
            //閉じるポップアップ表示中は閉じないようにする。
            if (m_PopupMessageWindow != null)
            {
                return;
            }

            if (!Input.GetKeyUp(KeyCode.Escape))
            {
                return;
            }
            //ロード中閉じる挙動をしない
            //Closeボタンを押したのと同じ挙動
            close();
        }
    }
    void Update()
    {

        EscapeKeyAction();
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public override void close () {
        base.close ();
    }
}
