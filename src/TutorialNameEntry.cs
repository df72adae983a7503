/*
 * Lets the player choose a name during the tutorial. Start loads the character and background
 * bundles, and Update waits for both before fading in. Typed input is passed through
 * StringAssist.Wide, and the confirm button is enabled only when the name is not blank. Enter
 * opens a NameEntryConfirmationPopup whose yes callback sends the name to the server through
 * CheckUserName, and a success response moves the state machine to END. In END the name and the
 * NAME_ENTRY_END phase are saved and Tutorial is loaded behind a fade-out.
 */
using UnityEngine;
using CalreTo.SummonRoad;

/// <summary>
/// 名前を入力して、
/// チュートリアルに遷移
/// </summary>
public class TutorialNameEntry : MonoBehaviour
{
    private enum STATE
    {
        LOAD,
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
    /// The back key is CONFIRMATION while the popup exists and NONE otherwise, and in NONE Escape
    /// does nothing.
    /// </summary>
    private enum BACKKEY_ACTION
    {
        NONE,
        CONFIRMATION,
        ERROR
    }

    [SerializeField]
    private AssetBundleLoadObject MyCharacterAssetBundleLoadObject = default(AssetBundleLoadObject);

    [SerializeField]
    private AssetBundleLoadObject MyBGAssetBundleLoadObject = default(AssetBundleLoadObject);

    /// <summary>
    /// The _False object is shown while the trimmed name is empty, and the _True object is shown
    /// once the name has at least one non-blank character.
    /// </summary>
    [SerializeField]
    private GameObject MyConnectButtonObject_False = default(GameObject);

    [SerializeField]
    private GameObject MyConnectButtonObject_True = default(GameObject);

    [SerializeField]
    private UIInput MyNameEntryInput;

    [SerializeField]
    private GameObject MyNameEntryConfirmationPopupPrefab = default(GameObject);

    private STATE MyState = default(STATE);

    private GameObject MyNameEntryConfirmationPopupObject = default(GameObject);

    private AsyncOperation MyAsyncOperation = default(AsyncOperation);

    private BACKKEY_ACTION MyBackKeyAction = default(BACKKEY_ACTION);

    public void PressCall_Click(string code)
    {
        switch (code)
        {
            //ランダム
            case "Random":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                //表示用の名前を格納
                MyNameEntryInput.value = "ウィル";
                break;

            //確認する
            case "Enter":

                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                // Each Enter press makes a new popup instance. Both callbacks destroy it first,
                // and the yes callback then starts the server check.
                MyNameEntryConfirmationPopupObject = Instantiate(MyNameEntryConfirmationPopupPrefab) as GameObject;
                MyNameEntryConfirmationPopupObject.GetComponent<NameEntryConfirmationPopup>().Opening(
                    new NameEntryConfirmationPopup.InitialState().Set(MyNameEntryInput.value,
                                               () =>
                                               {
                                                   ConfirmationWindowClose();

                                                   //CheckUserNameで不正な名前が無いかチェック
                                                   CheckUserName();
                                               },
                                               () =>
                                               {
                                                   ConfirmationWindowClose();
                                               }
                                              ));
                MyBackKeyAction = BACKKEY_ACTION.CONFIRMATION;

                break;
        }
    }

    /// <summary>
    /// Both buttons are reset first, then the text is rewritten through StringAssist.Wide. For
    /// example, input of only spaces trims to length 0 and leaves _False showing.
    /// </summary>
    public void OnChange_Input()
    {
        MyConnectButtonObject_False.SetActive(true);
        MyConnectButtonObject_True.SetActive(false);

        MyNameEntryInput.value = StringAssist.Wide(MyNameEntryInput.value);

        if (MyNameEntryInput.value.Trim().Length >= 1)
        {
            MyConnectButtonObject_False.SetActive(false);
            MyConnectButtonObject_True.SetActive(true);
        }
    }

    /// <summary>
    /// ユーザー名の確認
    /// </summary>
    private void CheckUserName()
    {
        LoadingIcon.Instance.ON();
        // The request is queued on dataContainer.Cm. A Rescode of 0 accepts the name, END is
        // handled on a later Update, and the loading icon stays on through the scene change. Any
        // other code hides the icon and shows a message with an OK button, leaving the state in
        // WAIT so the name can be edited. Connection errors go to PopupError.GetHandler, which is
        // given CheckUserName itself.
        dataContainer.Cm.setTask(dataContainer.Con.CheckUserName(MyNameEntryInput.value, delegate(CheckUserNameResponse checkUserNameRes)
        {
            dataContainer.Cm.finish();
            if (checkUserNameRes.Rescode == 0)
            {
                MyState = STATE.END;
            }
            else
            {
                LoadingIcon.Instance.OFF();
                PopupMessage.Builder builder = new PopupMessage.Builder();
                builder.setText("不正なワードが含まれております。")
                       .addButton(PopupButton.typeOk, delegate(PopupMessage win)
                       {
                           win.close();
                       })
                       .open();
            }
        },
        PopupError.GetHandler(CheckUserName) // 共通
        ));
    }

    private void BackKeyAction()
    {
        switch (MyBackKeyAction)
        {
            case BACKKEY_ACTION.CONFIRMATION:
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                ConfirmationWindowClose();
                break;

            case BACKKEY_ACTION.ERROR:
                MyBackKeyAction = BACKKEY_ACTION.NONE;
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                break;
        }
    }

    /// <summary>
    /// キャラ登録用
    /// </summary>
    private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
    {
        // A failed bundle is added to the retry list, and the retry window is opened with
        // GOTO_SCENE.TITLE and an empty callback.
        Global.assetBundleManager.AddRetryList(assetBundleLoad);
        Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.TITLE, () => { });
    }

    private void ConfirmationWindowClose()
    {
        Destroy(MyNameEntryConfirmationPopupObject);

        MyBackKeyAction = BACKKEY_ACTION.NONE;
    }

    void Awake()
    {
        Application.targetFrameRate = Global.DefaultFPS;

        if (dataContainer.Connecting == false)
        {
            Application.LoadLevel("Title");
        }

        MyBackKeyAction = BACKKEY_ACTION.NONE;
    }

    void Start()
    {
        FadeManager.Instance.Wait(true);

        // LOAD is the default state, so Update holds in it until both loaders report isDone.
        MyCharacterAssetBundleLoadObject.Load(Global.GetStoryChrImageUrl(0), new string[] { "chr000" }, CreateErrorAssetBundleWindow);
        MyBGAssetBundleLoadObject.Load(Global.GetStoryBgImageUrl(1), new string[] { "bg01" }, CreateErrorAssetBundleWindow);
    }

    private void Update()
    {
        // While Cm.update() returns false, no state handling runs this frame, including the Escape
        // check.
        if (dataContainer.Cm.update() == false)
        {
            return;
        }

        switch (MyState)
        {
            //初期設定
            case STATE.LOAD:
                if (MyCharacterAssetBundleLoadObject.isDone && MyBGAssetBundleLoadObject.isDone)
                {
                    MyState = STATE.OPEN;
                }
                break;

            case STATE.OPEN:
                FadeManager.Instance.FadeIn();
                MyConnectButtonObject_False.SetActive(true);
                MyConnectButtonObject_True.SetActive(false);
                MyState = STATE.WAIT;
                break;

            //入力待ち
            case STATE.WAIT:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    BackKeyAction();
                    return;
                }
                break;

            //終了
            case STATE.END:
                // The name and then the phase are saved before the async load starts.
                Global.Save_TutorialName(MyNameEntryInput.value);

                MyAsyncOperation = Application.LoadLevelAsync("Tutorial");
                MyAsyncOperation.allowSceneActivation = false;
                Global.Save_TutorialPhase(Global.TUTORIAL_STATE.NAME_ENTRY_END);
                FadeManager.Instance.FadeOut();
                MyState = STATE.TRANS;
                break;

            case STATE.ASYNC:
                break;

            //遷移待ち
            case STATE.TRANS:
                // Activation is held until the fade-out ends, so the Tutorial scene appears only
                // after the screen has faded.
                if (FadeManager.Instance.isEnd)
                {
                    MyAsyncOperation.allowSceneActivation = true;
                }
                break;
        }
    }

    void OnDestroy()
    {
        MyNameEntryConfirmationPopupPrefab = null;
        Destroy(MyNameEntryConfirmationPopupObject);
        MyNameEntryConfirmationPopupObject = null;
    }
}
