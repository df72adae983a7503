/*
 * Runs the terms-of-use consent step. Update opens the consent window, and button presses and the
 * Escape key then move between the terms web view, a confirmation window and the final decision.
 * Agreeing saves the AGREEMENT_END tutorial phase and loads Tutorial, while declining, or pressing
 * Escape with only the consent window open, loads Title. Both routes load the next scene
 * asynchronously and hold activation until the fade-out has ended. MyBackKeyAction records which
 * layer is on top, so Escape closes that layer instead of leaving.
 */
using UnityEngine;

public class TutorialAgreement : MonoBehaviour
{
    private enum STATE
    {
        OPEN,
        WAIT,
        END,

        ASYNC,
        TRANS,

        TITLE,
        TITLE_LOAD,
        TITLE_TRANS
    }

    /// <summary>
    /// WAIT means only the consent window is open. AGREEMENT and CONFIRMATION mean the web view or
    /// the confirmation window is on top of it, and NONE makes Escape do nothing.
    /// </summary>
    private enum BACKKEY_ACTION
    {
        NONE,
        WAIT,
        AGREEMENT,
        CONFIRMATION
    }

    [SerializeField]
    private GameObject MyConsentWindowObject = default(GameObject);

    [SerializeField]
    private GameObject MyConfirmationCameraObject = default(GameObject);

    [SerializeField]
    private GameObject MyConfirmationWindowObject = default(GameObject);

    private STATE MyState = default(STATE);

    private AsyncOperation MyAsyncOperation = default(AsyncOperation);

    private BACKKEY_ACTION MyBackKeyAction = default(BACKKEY_ACTION);

    private GameObject MyWebViewObject = default(GameObject);

    public void PressCall_Click(string code)
    {
        switch (code)
        {
            //利用規約
            case "Agreement":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyWebViewObject = Global.CreateWebViewObject();
                // The web view's close callback resets the back key to WAIT, so Escape pressed
                // after closing it leaves for Title again.
                MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState().Set("利用規約", dataContainer.InfoURL + "webview_html/rules.html", () => { MyBackKeyAction = BACKKEY_ACTION.WAIT; }));
                MyBackKeyAction = BACKKEY_ACTION.AGREEMENT;
                break;

            //承認しない
            case "ConsentNo":
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                AgreementEnd(false);
                break;

            //承認する
            case "ConsentYes":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // The confirmation window is popped up and its camera enabled, while
                // ConfirmationClose only disables the camera and resets the back key.
                Global.PopUpObject(MyConfirmationWindowObject);
                MyBackKeyAction = BACKKEY_ACTION.CONFIRMATION;
                MyConfirmationCameraObject.SetActive(true);
                break;

            //いいえボタン
            case "ConfirmationNo":
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                ConfirmationClose();
                break;

            //はいボタン
            case "ConfirmationYes":
                CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);
                AgreementEnd(true);
                break;

        }
    }

    /// <summary>
    /// This acts only in WAIT, so presses after a decision cannot change the destination. True
    /// moves to END and false moves to TITLE.
    /// </summary>
    public void AgreementEnd(bool result)
    {
        if (MyState == STATE.WAIT)
        {
            if (result == true)
            {
                MyState = STATE.END;
            }
            else
            {
                MyState = STATE.TITLE;
            }
        }
    }

    private void ConfirmationClose()
    {
        MyBackKeyAction = BACKKEY_ACTION.WAIT;

        MyConfirmationCameraObject.SetActive(false);
    }

    /// <summary>
    /// This is reached only from Escape in the WAIT state.
    /// </summary>
    private void BackKeyAction()
    {
        switch (MyBackKeyAction)
        {
            case BACKKEY_ACTION.WAIT:
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyState = STATE.TITLE;
                break;

            case BACKKEY_ACTION.AGREEMENT:
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyWebViewObject.GetComponent<WebViewPopup>().Close();
                MyBackKeyAction = BACKKEY_ACTION.WAIT;
                break;

            case BACKKEY_ACTION.CONFIRMATION:
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                ConfirmationClose();
                break;
        }
    }

    void Awake()
    {
        Application.targetFrameRate = Global.DefaultFPS;

        if (dataContainer.Connecting == false)
        {
            Application.LoadLevel("Title");
        }

        MyBackKeyAction = BACKKEY_ACTION.NONE;

        MyConfirmationCameraObject.SetActive(false);

     

            // The CrossKing prefab is instantiated only while the CrossKing preference is 0 or
            // missing.
            int crossking = PlayerPrefs.GetInt("CrossKing", 0);
            if (crossking == 0)
            {
                GameObject crosskingobj = Instantiate(Resources.Load("Prefabs/CrossKing") as GameObject, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            }
        
    }

    private void Update()
    {
        switch (MyState)
        {
            //初期設定
            case STATE.OPEN:
                // MyState starts at OPEN through its default value, so this runs on the first
                // frame.
                FadeManager.Instance.FadeIn();
                Global.PopUpObject(MyConsentWindowObject);
                MyState = STATE.WAIT;
                MyBackKeyAction = BACKKEY_ACTION.WAIT;
                break;

            case STATE.WAIT:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    BackKeyAction();
                    return;
                }
                break;

            //終了
            case STATE.END:
                // Setting allowSceneActivation to false lets the scene load during the fade, and
                // TRANS sets it to true once FadeManager reports the fade has ended.
                MyAsyncOperation = Application.LoadLevelAsync("Tutorial");
                MyAsyncOperation.allowSceneActivation = false;
                Global.Save_TutorialPhase(Global.TUTORIAL_STATE.AGREEMENT_END);
                FadeManager.Instance.FadeOut();
                MyState = STATE.TRANS;
                break;

            case STATE.ASYNC:
                break;

            //遷移待ち
            case STATE.TRANS:
                if (FadeManager.Instance.isEnd)
                {
                    MyAsyncOperation.allowSceneActivation = true;
                }
                break;

            case STATE.TITLE:
                // Unlike END, this path saves no tutorial phase before loading Title.
                MyAsyncOperation = Application.LoadLevelAsync("Title");
                MyAsyncOperation.allowSceneActivation = false;
                FadeManager.Instance.FadeOut();
                MyState = STATE.TITLE_TRANS;
                break;

            case STATE.TITLE_LOAD:
                break;

            //遷移待ち
            case STATE.TITLE_TRANS:
                if (FadeManager.Instance.isEnd)
                {
                    MyAsyncOperation.allowSceneActivation = true;
                }
                break;
        }
    }

    void OnDestroy()
    {
        // The web view is created by this component, so it is destroyed together with it.
        Destroy(MyWebViewObject);
        MyWebViewObject = null;
    }
}
