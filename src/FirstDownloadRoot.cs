/*
 * Runs the first download before the tutorial as a per-frame state machine. Update fades in and
 * requests the URL list, and the server callback stores the list and moves to START. Once both
 * atlas loaders finish, a coroutine adds one loader component per URL. Each frame, Update counts
 * and removes the loaders that ended without error and drives the progress bar; after the last one
 * it loads the Tutorial scene behind a fade-out. A load error sets PAUSE, which halts both the
 * coroutine and the counting until the retry window's callback restores WAIT, so MyState is shared
 * by Update, the coroutine and both callbacks.
 */
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// チュートリアルダウンロード処理クラス
/// </summary>
public class FirstDownloadRoot : MonoBehaviour
{
    /// <summary>プログレスバークラス</summary>
    [SerializeField]private DLManager MyDLManager;
    /// <summary>読込クラス</summary>
    [SerializeField]
    private AssetBundleLoadAtlas MyAssetBundleLoadAtlas;
    /// <summary>整合性チェック用読込クラス</summary>
    [SerializeField]
    private AssetBundleLoadAtlas MyCheckAssetBundleLoadAtlas;
    /// <summary>URLリスト</summary>
    private UrlContainer[] MyUrlContainers;
    /// <summary>読込済みファイルカウント</summary>
    private int MyLoadingCount;
    /// <summary>シーン遷移用クラス</summary>
    private AsyncOperation MyAsyncOperation;
    /// <summary>読込クラスのリスト</summary>
    private LinkedList<AssetBundleLoadOnly> MyAssetBundleLoadOnlyList = new LinkedList<AssetBundleLoadOnly>();
    /// <summary>
    /// Handle returned by CommonAudio.PlayVOICE for the last mascot voice; -1 means none has
    /// started yet, so the first tap can always play.
    /// </summary>
    private int MyPlayingVoiceNo = -1;

    /// <summary>状態</summary>
    private STATE MyState;
    private enum STATE
    {
        /// <summary>ファイル読込中(Resourced)</summary>
        OPEN,
        /// <summary>ダウンロードファイルリスト取得中(Web)</summary>
        LOAD,
        /// <summary>ダウンロード準備</summary>
        START,
        /// <summary>ダウンロード中</summary>
        WAIT,
        /// <summary>リソース不整合によるアセットバンドル再取得待ち</summary>
        PAUSE,
        /// <summary>終了処理</summary>
        END,
        /// <summary>
        /// Set after END has begun the background scene load; Update then waits here for the
        /// fade-out before activating the scene.
        /// </summary>
        TRANS,
    };

    ///<summary>ダウンロードURL取得</summary>
    private void _GetFirstDownloadUrlList()
    {
        // The success callback calls Cm.finish to pair with this setTask; on error the PopupError
        // handler calls this method again, so the request repeats and the state stays LOAD until a
        // list arrives.
        dataContainer.Cm.setTask(dataContainer.Con.GetFirstDownloadUrlList(
            dataContainer.ClientVer,
            dataContainer.ResourceVer,
            dataContainer.Devicetype,
            GetFirstDownloadUrlListRes =>
            {
                dataContainer.Cm.finish();
                MyUrlContainers = GetFirstDownloadUrlListRes.UrlList.ToArray();
                // Update leaves START only once both atlas loaders report isEnd, so the list may
                // arrive before or after them.
                MyState = STATE.START;
            },
            PopupError.GetHandler(() => _GetFirstDownloadUrlList()),
            null,
            null));
    }

    ///<summary>ダウンロード</summary>
    private IEnumerator Loading()
    {
        foreach (UrlContainer container in MyUrlContainers)
        {
            // One AssetBundleLoadOnly component per URL is added to this object; Update destroys
            // it once it has loaded without error.
            AssetBundleLoadOnly loader = gameObject.AddComponent<AssetBundleLoadOnly>() as AssetBundleLoadOnly;
            loader.Load(container.url, CreateErrorAssetBundleWindow, false);
            MyAssetBundleLoadOnlyList.AddLast(loader);
            // Throttle: after starting a loader, the coroutine yields frame by frame while the
            // manager's hasLoadList is at or above MyAssetBundleLoadLimit, or while a retry window
            // holds PAUSE, so no further loader starts then.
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
        // PAUSE also stops Update from walking the loader list, because only the WAIT case does
        // that, so progress freezes until the retry callback sets WAIT again.
        MyState = STATE.PAUSE;
        Global.assetBundleManager.AddRetryList(assetBundleLoad);
        Global.assetBundleManager.RetryWindow( assetBundleLoad, AssetBundleManager.GOTO_SCENE.TITLE, () => MyState = STATE.WAIT );
    }

    /// <summary>
    /// タッチされた瞬間かどうか取得
    /// </summary>
    /// <param name="no">チェックしたい配列番号。一番最初は0、複数指は1から</param>
    /// <returns>タッチされた瞬間かどうか</returns>
    private bool GetTouchDown(int no)
    {
        // Index no needs at least no+1 active touches; for example, no = 0 with no finger down
        // returns false.
        if (Input.touchCount <= no)
        {
            return false;
        }
        // Began holds only on the frame the finger lands, so a held finger triggers once.
        return Input.GetTouch(no).phase == TouchPhase.Began ? true : false;
    }

    ///<summary>オブジェクトを生成した時に呼ばれる</summary>
    private void Awake()
    {
        // -1 lifts the frame-rate cap for the download.
        Application.targetFrameRate = -1;
        if (!dataContainer.Connecting)
        {
            // Without dataContainer.Connecting set, the player is sent back to the Title scene.
            Application.LoadLevel("Title");
        }
    }

    ///<summary>一番最初のフレーム更新前に呼ばれる</summary>
    private void Start()
    {
        // START waits for this loader's isEnd together with MyCheckAssetBundleLoadAtlas before any
        // download begins.
        MyAssetBundleLoadAtlas.Load("Loading/Loading", null, false);
        MyState = STATE.OPEN;
    }

    ///<summary>フレーム更新ごとに呼ばれる</summary>
    private void Update()
    {
        // Ticked every frame whatever the state, alongside the setTask request made in OPEN.
        dataContainer.Cm.update();
        switch (MyState)
        {
            case STATE.OPEN:
                // OPEN lasts one frame: fade in, send the request, then wait in LOAD for the
                // callback.
                FadeManager.Instance.FadeIn(0.4f);
                _GetFirstDownloadUrlList();
                MyState = STATE.LOAD;
                break;
            case STATE.LOAD:
                //Webからのファイル待ち
                break;
            case STATE.START:
                if (MyAssetBundleLoadAtlas.isEnd && MyCheckAssetBundleLoadAtlas.isEnd)
                {
                    // The progress bar gets the total file count and the current count, which is 0
                    // at this point.
                    MyDLManager.SetMaxFile(MyUrlContainers.Length);
                    MyDLManager.SetNowFile(MyLoadingCount);
                    StartCoroutine(Loading());
                    MyState = STATE.WAIT;
                }
                break;
            case STATE.WAIT:
                //読込処理
                if (MyAssetBundleLoadOnlyList.First != null)
                {
                    // tmp_node keeps the next node before the current one may be removed, so
                    // removal does not break the walk; loaders that ended with isError stay in the
                    // list and are checked again next frame.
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
                }

                //読込終了
                if (MyLoadingCount >= MyUrlContainers.Length)
                {
                    MyState = STATE.END;
                }
                #region マスコットボイス生成
                if (GetTouchDown(0))
                {
                    // Range with int bounds excludes the upper one, giving 0, 1 or 2, one per
                    // loading voice; each case starts its voice only when no earlier voice is
                    // still playing, so taps never stack voices.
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
            case STATE.END:
                // The scene loads in the background with activation held off, so the switch waits
                // for the fade-out.
                MyAsyncOperation = Application.LoadLevelAsync("Tutorial");
                MyAsyncOperation.allowSceneActivation = false;
                // Records that the first download has finished before leaving for the tutorial.
                Global.Save_TutorialPhase(Global.TUTORIAL_STATE.FIRST_DL_END);
                FadeManager.Instance.FadeOut(0.4f);
                MyState = STATE.TRANS;
                break;
            case STATE.TRANS:
                // Once the fade ends, the asset bundle manager is released and the held scene is
                // allowed to activate.
                if (FadeManager.Instance.isEnd)
                {
                    Global.assetBundleManager.Release();
                    MyAsyncOperation.allowSceneActivation = true;
                }
                break;
        }
    }
}
