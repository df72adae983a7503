/*
 * Downloads every asset bundle the server lists, then moves to the MyPage scene, using a
 * frame-driven state machine. The server callback fills the bundle CRC table and starts a
 * coroutine that adds one loader per URL, throttled by the asset bundle manager. Update counts
 * finished loaders into the progress bar and, once all are counted, fades out and activates
 * MyPage. A load error pauses loading behind a retry window. During WAIT, the back key or back
 * button switches to STOP, which stops queuing loaders and leaves for MyPage within three seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

/// <summary>
/// アセットバンドルダウンロード処理クラス
/// </summary>
public class FullDownloadRoot : MonoBehaviour
{
    /// <summary>プログレスバークラス</summary>
    [SerializeField]
    private DLManager MyDLManager;
    /// <summary>URLリスト</summary>
    private UrlContainer[] MyUrlContainers;
    /// <summary>読込済みファイルカウント</summary>
    private int MyLoadingCount;
    /// <summary>シーン遷移用クラス</summary>
    private AsyncOperation MyAsyncOperation;
    /// <summary>読込クラスのリスト</summary>
    private LinkedList<AssetBundleLoadOnly> MyAssetBundleLoadOnlyList = new LinkedList<AssetBundleLoadOnly>();
    /// <summary>
    /// Handle of the last mascot voice from CommonAudio.PlayVOICE; -1 until the first one plays.
    /// </summary>
    private int MyPlayingVoiceNo = -1;
    /// <summary>状態</summary>

    private STATE MyState;
    private enum STATE
    {
        /// <summary>初期化</summary>
        OPEN,
        /// <summary>サーバ接続中</summary>
        CONNECT,
        /// <summary>待機中</summary>
        WAIT,
        /// <summary>リソース不整合によるアセットバンドル再取得待ち</summary>
        PAUSE,
        /// <summary>アプリケーション強制終了待ち</summary>
        STOP,
        /// <summary>次の状態へシーン遷移する</summary>
        END,
        /// <summary>
        /// Entered from END while the next scene loads in the background; it is left only by the
        /// scene switch.
        /// </summary>
        TRANS,
    };
    #region BackKeyAction

    /// <summary>
    /// 各ボタンに設定したタグに関数で処理を記入する
    /// </summary>
    /// <param name="code">クリックしたボタンのタグ名</param>
    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "BackButton":
                // Acts only during WAIT; in any other state the button does nothing.
                if (MyState == STATE.WAIT) {
                    //ダウンロード中にバックキーを押した場合
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                    MyState = STATE.STOP;
                    // Real time keeps the three-second wait independent of Time.timeScale, and the
                    // STOP case compares against it; in STOP the WAIT case no longer runs, so no
                    // further loader is counted.
                    MyExitTime = Time.realtimeSinceStartup + 3.0f;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>EditorのバックキーやアンドロイドのHOMEキーのように他アプリケーションに動作が行わない場合の設定</summary>
    private enum BACKKEY_ACTION
    {
        NONE,
        EXIT,
    }
    /// <summary>
    /// Set to EXIT when the request is sent in OPEN and back to NONE at END, so Escape maps to the
    /// back button only while a download can run.
    /// </summary>
    private BACKKEY_ACTION MyBackKeyAction;
    private float MyExitTime;
    /// <summary>戻るボタン押下時の用の関数</summary>
    private void BackKeyAction()
    {
        // Called only from the WAIT case of Update, on release of Escape.
        switch (MyBackKeyAction)
        {
            case BACKKEY_ACTION.NONE:
                break;
            case BACKKEY_ACTION.EXIT:
                PressCall_Click("BackButton"); // ★1368★
                break;
        }
    }
    #endregion

    ///<summary>ダウンロードURL取得</summary>
    private void _GetDownloadUrlList()
    {
        // On error, the PopupError handler calls this method again, so the state stays CONNECT
        // until a list arrives; the success callback then does all the setup itself, with no
        // separate start state.
        dataContainer.Cm.setTask(dataContainer.Con.GetDownloadUrlListEx(
            dataContainer.ClientVer,
            dataContainer.ResourceVer,
            dataContainer.Devicetype,
            res =>
            {
                dataContainer.Cm.finish();
                // The table is rebuilt from scratch for each list: each URL maps to its crc text
                // parsed as UInt32, and UInt32.Parse throws on text that is not a whole number
                // from 0 to 4294967295.
                AssetBundleData.BundleHashTbl.Clear();
                foreach(var url in res.UrlList)
                    AssetBundleData.BundleHashTbl.Add(url.url, UInt32.Parse(url.crc));
                MyUrlContainers = res.UrlList.ToArray();
                MyDLManager.SetMaxFile(MyUrlContainers.Length);
                MyDLManager.SetNowFile(MyLoadingCount);
                // StartCoroutine runs Loading at once up to its first yield, so loaders can start
                // before MyState becomes WAIT.
                StartCoroutine(Loading());
                MyState = STATE.WAIT;
            },
            PopupError.GetHandler(() => _GetDownloadUrlList()),
            null,
            null));
    }

    ///<summary>ダウンロード</summary>
    private IEnumerator Loading()
    {
        foreach(UrlContainer container in MyUrlContainers)
        {
            // One loader component per URL is added to this object; Update destroys it after an
            // error-free load.
            AssetBundleLoadOnly loader = gameObject.AddComponent<AssetBundleLoadOnly>() as AssetBundleLoadOnly;
            loader.Load(container.url, CreateErrorAssetBundleWindow, false);
            MyAssetBundleLoadOnlyList.AddLast(loader);

            //アプリケーション強制終了チェック
            if(MyState == STATE.STOP){
                MyState = STATE.END;
                yield break;
            }
            // Yields each frame while the manager reports hasLoadList at or above
            // MyAssetBundleLoadLimit, or while PAUSE holds; STOP does not end this wait.
            while (Global.assetBundleManager.hasLoadList >= Global.assetBundleManager.MyAssetBundleLoadLimit
                    || MyState == STATE.PAUSE)
            {
                yield return null;
            }
        }
    }

    ///<summary>リトライウィンドウ生成</summary>
    private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
    {
        // PAUSE freezes both the coroutine and the list walk in Update until the retry window's
        // callback sets WAIT; the window is given HOME as its scene.
        MyState = STATE.PAUSE;
        Global.assetBundleManager.AddRetryList(assetBundleLoad);
        Global.assetBundleManager.RetryWindow( assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => MyState = STATE.WAIT );
    }
    #region マスコットボイス生成
    /// <summary>
    /// タッチされた瞬間かどうか取得
    /// </summary>
    /// <param name="no">チェックしたい配列番号。一番最初は0、複数指は1から</param>
    /// <returns>タッチされた瞬間かどうか</returns>
    private bool GetTouchDown(int no)
    {
        // Needs at least no+1 active touches, otherwise returns false.
        if (Input.touchCount <= no)
        {
            return false;
        }
        // True only on the frame a finger lands.
        return Input.GetTouch(no).phase == TouchPhase.Began ? true : false;
    }
    #endregion

    ///<summary>オブジェクトを生成した時に呼ばれる</summary>
    private void Awake()
    {
        // Hides the loading icon before the download screen shows.
        LoadingIcon.Instance.OFF(null);
        if (!dataContainer.Connecting) {
            Application.LoadLevel("Title");
        }

        // 各ブロックですでに読み込んでいるアセットバンドルか確認し、すでに読み込まれていれば解放する
        Global.assetBundleManager.CacheRelease();
    }

    ///<summary>一番最初のフレーム更新前に呼ばれる</summary>
    private void Start()
    {
        // ダウンロードはFPS制限を解除し処理を早く終える
        Application.targetFrameRate = -1;
        MyState = STATE.OPEN;
        // The back key starts disabled; OPEN enables it together with the request.
        MyBackKeyAction = BACKKEY_ACTION.NONE;
    }

    ///<summary>フレーム更新ごとに呼ばれる</summary>
    private void Update()
    {
        // Ticked every frame in all states, alongside the request sent from OPEN.
        dataContainer.Cm.update();
        switch (MyState)
        {
            case STATE.OPEN:
                //初期化
                FadeManager.Instance.FadeIn(0.4f);
                _GetDownloadUrlList();
                MyState = STATE.CONNECT;
                MyBackKeyAction = BACKKEY_ACTION.EXIT;
                break;
            case STATE.CONNECT:
                //ファイルリスト待ち
                break;
            case STATE.WAIT:
                //読込処理
                if (MyAssetBundleLoadOnlyList.First != null) {
                    // tmp_node saves the next node before the current one may be removed, so the
                    // walk continues; loaders with isError remain for a later frame.
                    LinkedListNode<AssetBundleLoadOnly> node = MyAssetBundleLoadOnlyList.First;
                    LinkedListNode<AssetBundleLoadOnly> tmp_node;
                    do
                    {
                        tmp_node = node.Next;
                        if (node.Value.isEnd && !node.Value.isError)
                        {
                            //読込終了かつエラー無の場合
                            MyDLManager.SetNowFile(++MyLoadingCount);
                            MyDLManager.SetLoadPercent();
                            Destroy(node.Value);
                            MyAssetBundleLoadOnlyList.Remove(node);
                        }
                        node = tmp_node;
                    } while (node != null);

                    //読込終了
                    if (MyLoadingCount >= MyUrlContainers.Length)
                    {
                        MyState = STATE.END;
                    }
                }
                #region BackButton
                // Escape is polled only during WAIT, so it is ignored while connecting, paused or
                // stopped.
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    BackKeyAction();
                }
                #endregion

                #region マスコットボイス生成
                if (GetTouchDown(0))
                {
                    // Range(0, 3) yields 0, 1 or 2; a new voice starts only if none is tracked or
                    // the tracked one has finished.
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case 0:
                            if (MyPlayingVoiceNo == -1 || !CommonAudio.isPlayVOICE(MyPlayingVoiceNo))
                            {
                                MyPlayingVoiceNo = CommonAudio.PlayVOICE(CommonAudio.VOICE.LOADING1);
                            }
                            break;
                        case 1:
                            if (MyPlayingVoiceNo == -1 || !CommonAudio.isPlayVOICE(MyPlayingVoiceNo))
                            {
                                MyPlayingVoiceNo = CommonAudio.PlayVOICE(CommonAudio.VOICE.LOADING2);
                            }
                            break;
                        case 2:
                            if (MyPlayingVoiceNo == -1 || !CommonAudio.isPlayVOICE(MyPlayingVoiceNo))
                            {
                                MyPlayingVoiceNo = CommonAudio.PlayVOICE(CommonAudio.VOICE.LOADING3);
                            }
                            break;
                    }
                }
                #endregion
                break;
            case STATE.STOP:
                // Leaves for MyPage once the time set by the back button passes, unless the
                // coroutine has already moved to END.
                if (MyExitTime <= Time.realtimeSinceStartup)
                {
                    MyState = STATE.END;
                }
                break;
            case STATE.END:
                // Loads MyPage in the background with activation held off until the fade-out ends.
                MyAsyncOperation = Application.LoadLevelAsync("MyPage");
                MyAsyncOperation.allowSceneActivation = false;
                FadeManager.Instance.FadeOut(0.4f);
                MyState = STATE.TRANS;
                // The back key is disabled for the transition.
                MyBackKeyAction = BACKKEY_ACTION.NONE;
                break;
            case STATE.TRANS:
                if (FadeManager.Instance.isEnd)
                {
                    // After the fade, releases the asset bundle manager and lets MyPage activate.
                    Global.assetBundleManager.Release();
                    MyAsyncOperation.allowSceneActivation = true;
                }
                break;
        }
    }
}
