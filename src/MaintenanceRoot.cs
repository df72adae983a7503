/*
 * Shows the maintenance message and offers only a help web view and an application exit window.
 * Update fades in on the first frame; then, in WAIT, Escape is routed through MyBackKeyAction,
 * which is WAIT for toggling the exit window and WEBVIEW_CLOSE while the help page is open.
 */
using UnityEngine;


/// <summary>
/// メンテナンスシーン処理クラス
/// </summary>
public class MaintenanceRoot : MonoBehaviour
{
    /// <summary>メンテナンス文言ラベル</summary>
    [SerializeField]
    private UILabel MyMessageLabel;
    /// <summary>HelpボタンからシーンへWebPopupで開く</summary>
    private GameObject MyWebViewObject;
    /// <summary>状態</summary>
    private STATE MyState;
    private enum STATE
    {
        /// <summary>初期化</summary>
        INIT,
        /// <summary>待機中</summary>
        WAIT,
    };
    /// <summary>
    /// Chooses what Escape does; it stays NONE until the first Update.
    /// </summary>
    private BACKKEY_ACTION MyBackKeyAction;
    /// <summary>EditorのバックキーやアンドロイドのHOMEキーのように他アプリケーションに動作が行わない場合の設定</summary>
    private enum BACKKEY_ACTION
    {
        NONE,
        WAIT,
        WEBVIEW_CLOSE,
    }

    //ボタンを押したとき
    private void BackKeyAction()
    {
        switch (MyBackKeyAction)
        {
            case BACKKEY_ACTION.NONE:
                break;
            // Escape toggles the exit window: it opens if closed and closes if open.
            case BACKKEY_ACTION.WAIT:
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                if (!ApplicationExitWindow.isActive()) {
                    ApplicationExitWindow.Open();
                }
                else {
                    ApplicationExitWindow.Close();
                }
                break;
            case BACKKEY_ACTION.WEBVIEW_CLOSE:
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // ContactButton sets MyWebViewObject before this mode is chosen, so here it refers
                // to the open help page.
                MyWebViewObject.GetComponent<WebViewPopup>().Close();
                MyBackKeyAction = BACKKEY_ACTION.WAIT;
                break;
        }
    }

    /// <summary>
    /// 各ボタンに設定したタグに関数で処理を記入する
    /// </summary>
    /// <param name="code">クリックしたボタンのタグ名</param>
    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "ContactButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // Each press makes a new web view object; its close callback resets the back key
                // to WAIT, so closing the page by its own control also returns Escape to the exit
                // window.
                MyWebViewObject = Global.CreateWebViewObject();
                MyWebViewObject.GetComponent<WebViewPopup>().Opening(
                    new WebViewPopup.InitialState()
                    .Set("ヘルプ", dataContainer.InfoURL + "cms/help/12.php", () => { MyBackKeyAction = BACKKEY_ACTION.WAIT; })
                    );
                // Set after Opening, so Escape closes the help page instead of toggling the exit
                // window.
                MyBackKeyAction = BACKKEY_ACTION.WEBVIEW_CLOSE;
                break;
            case "ExitButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // Unlike Escape, this button only opens the window and never closes it.
                ApplicationExitWindow.Open();
                break;
            default:
                break;
        }
    }

    ///<summary>オブジェクトを生成した時に呼ばれる</summary>
    private void Awake()
    {
        // Restores the default frame rate.
        Application.targetFrameRate = Global.DefaultFPS;
        MyState = STATE.INIT;
        MyBackKeyAction = BACKKEY_ACTION.NONE;
    }
    ///<summary>一番最初のフレーム更新前に呼ばれる</summary>
    private void Start()
    {
        MyMessageLabel.text = Global.MaintenaceMessage;
    }

    ///<summary>フレーム更新ごとに呼ばれる</summary>
    private void Update()
    {
        switch (MyState)
        {
            case STATE.INIT:
                // INIT lasts one frame, then enables the back key.
                FadeManager.Instance.FadeIn(0.4f);
                MyState = STATE.WAIT;
                MyBackKeyAction = BACKKEY_ACTION.WAIT;
                break;
            case STATE.WAIT:
                #region BackButton
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    BackKeyAction();
                    return;
                }
                #endregion
                break;
        }
    }
}
