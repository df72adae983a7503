/*
 * Drives the beginner step-up gacha page through a per-frame state machine. StartUp stores the two
 * gacha IDs and arms the machine. Update then fetches the player's current step into
 * MyBeforeContainer, loads the matching layout entry and runs the _Init coroutine, which waits for
 * asset bundles and shows only the objects for that step before entering WAIT. Button handlers act
 * only in WAIT. RunGacha sends the draw, stores its results in dataContainer, preloads card images
 * and moves to the draw animation. Start begins the base asset loads and a countdown coroutine
 * that runs independently of the state machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CalreTo;
using LitJson;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

/// <summary>
/// ビギナーSU
/// </summary>
public class LotoBeginnerSUPrefab : MonoBehaviour
{
    /// <summary>
    /// States come in pairs: a request state, which Update turns into its -ING state before
    /// starting the work, so each step begins exactly once; the callback or coroutine then sets the
    /// next request state.
    /// </summary>
    public enum STATE
    {
        STARTUP,
        CONNECT,
        CONNECTING,
        GET,
        GETING,
        LOAD,
        LOADING,
        WAIT,
    }

    /// <summary>
    /// アセット読み込み完了
    /// </summary>
    public bool isAssetLoad { get { return MyStepUpAtlasLoad.isEnd && MyStepUpBGLoad.isEnd; } }
    [SerializeField] private AssetBundleLoadAtlas MyStepUpAtlasLoad;
    [SerializeField] private AssetBundleLoadObject MyStepUpBGLoad;
    [SerializeField] private GameObject MyHideObject;
    [SerializeField] private UILabel[] MyUILabels;
    /// <summary>
    /// These arrays are indexed by step: entry i belongs to the step where MyBeforeContainer.step
    /// == i.
    /// </summary>
    [SerializeField] private AssetBundleLoadObject[] MyStage1StepOnLoads;
    [SerializeField] private GameObject[] MyStage1StepOffObjects;
    [SerializeField] private GameObject[] MyGacha10UseValueObjects;
    [SerializeField] private GameObject MyGacha10MessageFrameObjects;
    [SerializeField] private GameObject[] MyGacha10MessageObjects;
    [SerializeField] private UILabel MyLimitLabel;
    //
    private BeginnerSUGachaInfoContainer MyBegionnerSUGachaInfoContainer;
    //
    private STATE MyState = STATE.STARTUP;
    //
    private int My1GachaID;
    private int My10GachaID;
    //
    private GameObject MyWebViewObject;

    /// <summary>
    /// 更新前 ビギナーステップアップ
    /// </summary>
    private StepUpGachaContainer MyBeforeContainer;

    /// <summary>
    /// 更新後 ビギナーステップアップ
    /// </summary>
    private StepUpGachaContainer MyAfterContainer;

    /// <summary>
    /// ボタン処理
    /// </summary>
    public void StartUp(int gacha1, int gacha10) {
        // Until this call the state stays STARTUP and Update does nothing; CONNECT makes the next
        // frame start the fetch.
        My1GachaID = gacha1;
        My10GachaID = gacha10;
        MyState = STATE.CONNECT;
    }
    public void PressCall_Click(string code) {
        switch (code) {
            case "BeginnerSU10Button":
                // Ignored until _Init has finished and set WAIT.
                if (MyState == STATE.WAIT) {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    //
                    var summon10 = System.Array.Find(dataContainer.GachaList, x => x.gacha_id == My10GachaID);
                    // The first callback runs the draw; the second opens ShopMenu.
                    LotoMenu.GetInstance().ClickGachaButton(summon10, () => RunGacha(summon10, 1), () => {
                        MyPageTransControl.Instance.Trans("ShopMenu");
                    });
                }
                break;

            case "UnitListButton":
                if (MyState == STATE.WAIT) {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    MyPageTransControl.Instance.Trans("LotoProductListMenuID", My1GachaID);
                }
                break;

            case "HelpWebViewButton":
                // The WAIT check for this button is made inside PressCall_ClickWebView.
                PressCall_ClickWebView(MyBegionnerSUGachaInfoContainer.HelpURL);
                break;

            case "DebugButton":
                if (MyState == STATE.WAIT) {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    // ここは触らない
                    MyAfterContainer = new StepUpGachaContainer(MyBeforeContainer);

                    // 再入室
                    MyPageTransControl.Instance.Trans("BeginnerSULotoMenuID", My1GachaID);
                }
                break;
        }
    }
    public void PressCall_ClickWebView(string url) {
        switch (url) {
            default:
            break;
        }
        //
        if (MyState == STATE.WAIT) {
            MyWebViewObject = Global.CreateWebViewObject();
            // A URL starting with "http" is used as is; otherwise it is appended to
            // dataContainer.InfoURL, so "help/a.html" becomes InfoURL followed by "help/a.html".
            // The close callback clears MyWebViewObject.
            MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState().Set("詳細", url.StartsWith("http") ? url : string.Format("{0}{1}", dataContainer.InfoURL, url), delegate {
                MyWebViewObject = null;
            }).SetReceiver(delegate (string link) {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                // The popup closes only when ChangeMenu reports that it handled the link.
                if (MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance())) {
                    MyWebViewObject.GetComponent<WebViewPopup>().Close();
                }
            }).SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60)));
        }
    }
    //
    public void _ReturnAction() {
        MyPageTransControl.Instance.Back();
    }
    //
    public void _ReturnActionGachaListRenew() {
        // Passed to the draw animation as its return action.
        MyPageTransControl.Instance.Back();
    }

    /// <summary>
    /// 通信
    /// </summary>
    private void GetBeginnerSU() {
        // Turned off here only on error; on success it stays on until the end of _Init.
        LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetBlack(false));
        dataContainer.Cm.setTask(dataContainer.Con.GetStepUp(My1GachaID, res => {
            dataContainer.Cm.finish();
            switch (res.Rescode) {
                case 0: {
                    MyBeforeContainer = res.StepupInfo.First();
                }
                break;
                default:
                // On an error the state stays CONNECTING, so Update makes no further request.
                PopupError.Open(null);
                LoadingIcon.Instance.OFF();
                return;
            }
            // The state advances only after a successful response, so later steps always have
            // MyBeforeContainer set.
            MyState = STATE.GET;
        }, PopupError.GetHandler(GetBeginnerSU)));
    }
    private void GetBeginnerSUGachaInfo() {
        WaitIcon.Go(0.8f);
        dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/BeginnerSUGacha.txt", res => {
            WaitIcon.Stop();
            switch (res.Rescode) {
                case 0: {
                    // Find returns null when no entry's KeyID equals My1GachaID.
                    MyBegionnerSUGachaInfoContainer = JsonMapper.ToObject<List<BeginnerSUGachaInfoContainer>>(res.XmlData).Find(x => x.KeyID == My1GachaID);
                }
                break;
                default:
                PopupError.Open(null);
                break;
            }
            // Set after the switch, so it follows both the success and the error branch.
            MyState = STATE.LOAD;
        }, PopupError.GetHandler(() => {
            GetBeginnerSUGachaInfo();
        })));
    }
    private void RunGacha(GachaListContainer gacha_list, int amount) {
        // With juel 500 and a price of 300 this holds 200. Both values are written back in
        // run_gacha_response, after SetUserBase has stored the server's values.
        var prev_juel = dataContainer.UserBase.juel - gacha_list.value;
        var prev_money = dataContainer.UserBase.money;
        // Fetches the my-page data first, then fades to white and opens the animation with the
        // rarest card of the results.
        Action run_gacha_response = () => {
            dataContainer.UserBase.juel = prev_juel;
            dataContainer.UserBase.money = prev_money;
            Action action = () => {
                FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
                FadeManager.Instance.Wait(false);
                MyPageTransControl.Instance.Trans("LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO(_ReturnActionGachaListRenew, LotoMenuResultList.ResultType.BeginnerSU, LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest(dataContainer.GachaResultList)));
            };
            LotoMenu.GetInstance().GetMyPage(action);
        };
        Action<RunGachaExResponse> request;
        request = res => {
            // GachaResultList must be filled before run_gacha_response, which reads it for the
            // rarest card.
            dataContainer.GachaResultList = res.GachaCardList.ToArray();
            dataContainer.GachaNewJuel = res.UserBase.First().juel;
            dataContainer.GachaNewMoney = res.UserBase.First().money;
            dataContainer.GachaBonusItem = res.PresentList.ToArray();
            dataContainer.SetUserBase(res.UserBase.First());
            dataContainer.IsReloadUserCardList = true;
            dataContainer.AdjustGachaAwake();
            // load
            var bundle_loader_prefab = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
            var bundle_loader = (AssetBundleLoader)Instantiate(bundle_loader_prefab);
            // One image URL per result card, so ten cards give ten URLs for the loader to preload.
            var urls = new string[dataContainer.GachaResultList.Length];
            for (int i = 0; i < dataContainer.GachaResultList.Length; ++i) {
                urls[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
            }
            bundle_loader.LoadAssetBundles(urls, 0, true);
            // StepUp更新
            MyAfterContainer = res.StepupInfo.First();
            run_gacha_response();
        };
        LoadingIcon.Instance.ON();
        MyPageConnectAPI.RunGacha.Request(gacha_list.gacha_id, amount, request);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init() {
        StartCoroutine(_Init());
    }
    private IEnumerator _Init() {
        LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetBlack(false));

        // 基本素材
        while (!isAssetLoad) {
            // Waits until both base loads started in Start report isEnd.
            yield return null;
        }

        do {
            yield return null;
        }
        while (!MyStepUpAtlasLoad.isEnd || MyStepUpAtlasLoad.hasAtlas == null);
        // 取得したステップに応じたビジュアルデータの読み込み
        var objectLoadList = new List<AssetBundleLoadObject>();
        for (int i = 0; i < MyStage1StepOnLoads.Length; ++i) {
            // Only the entry for the current step is activated and loaded. For step 2, index 2 is
            // shown and tracked and every other entry's parent is hidden.
            if (MyBeforeContainer.step == i) {
                Global.SetActiveCompletion(MyStage1StepOnLoads[i].hasParent, true);
                MyStage1StepOnLoads[i].Load();
                objectLoadList.Add(MyStage1StepOnLoads[i]);
            }
            else {
                Global.SetActiveCompletion(MyStage1StepOnLoads[i].hasParent, false);
            }
        }
        for (int i = 0; i < MyStage1StepOffObjects.Length; ++i) {
            // This is the inverse of the step-on objects: every index except the current step is
            // shown.
            Global.SetActiveCompletion(MyStage1StepOffObjects[i], MyBeforeContainer.step != i);
        }
        foreach (var label in MyUILabels) {
            label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
        }
        for (int i = 0; i < MyGacha10UseValueObjects.Length; ++i) {
            Global.SetActiveCompletion(MyGacha10UseValueObjects[i], MyBeforeContainer.step == i);
        }
        // The frame is hidden first and shown again only if some message index matches the step;
        // if the step is beyond the array, it stays hidden.
        Global.SetActiveCompletion(MyGacha10MessageFrameObjects, false);
        for (int i = 0; i < MyGacha10MessageObjects.Length; ++i) {
            if (MyBeforeContainer.step == i) {
                Global.SetActiveCompletion(MyGacha10MessageFrameObjects, true);
                Global.SetActiveCompletion(MyGacha10MessageObjects[i], true);
            }
            else {
                Global.SetActiveCompletion(MyGacha10MessageObjects[i], false);
            }
        }
        // シーン全体
        Global.SetActiveCompletion(MyHideObject, true);

        bool loop;
        // Waits until every load started above reports isEnd. An empty list ends after one frame.
        do {
            yield return null;
            loop = false;
            foreach (var objLoad in objectLoadList) {
                if (!objLoad.isEnd) {
                    loop = true;
                    break;
                }
            }
        }
        while (loop);

        LoadingIcon.Instance.OFF();
        // WAIT enables the buttons.
        MyState = STATE.WAIT;
    }
    /// <summary>
    /// 残り時間
    /// </summary>
    UserLimitData m_UserLimitData;
    IEnumerator LimitTimeUpdate() {
        // Without limit data the coroutine ends and the label is left unchanged.
        if (m_UserLimitData == null) { yield break; }
        while (true) {
            var limit = m_UserLimitData.GetElapsedTime();
            string limit_text = string.Empty;
            // One day and five hours gives "1日5時間". Under a day, hours appear only when above
            // zero, followed by minutes, with negative minutes shown as "0分".
            if (limit.Days > 0) {
                limit_text = limit_text + limit.Days.ToString() + "日";
                limit_text = limit_text + limit.Hours.ToString() + "時間";
            }
            else {
                if (limit.Hours > 0) {
                    limit_text = limit_text + limit.Hours.ToString() + "時間";
                }
                else {
                    // Under one hour remaining, the label is tinted red.
                    MyLimitLabel.color = new Color32(255, 120, 120, 255);
                }
                if (limit.Minutes < 0) {
                    limit_text = limit_text + "0分";
                }
                else {
                    limit_text = limit_text + limit.Minutes.ToString() + "分";
                }
            }
            //
            MyLimitLabel.text = limit_text;

            // リミットを過ぎていた場合
            if (m_UserLimitData.IsLimitOver()) {
                // The final text has already been written before this check ends the countdown.
                yield break;
            }

            // The label is refreshed every frame.
            yield return null;
        }
    }

    /// <summary>
    /// スタート
    /// </summary>
    public void Start() {
        // Hidden until _Init reactivates it.
        Global.SetActiveCompletion(MyHideObject, false);
        // isAssetLoad depends on these two loads.
        MyStepUpAtlasLoad.Load();
        MyStepUpBGLoad.Load();
        //
        m_UserLimitData = (dataContainer.UserLimitList.Find(x => x.userLimit.limit_id == 3));
        if (m_UserLimitData == null) {
            m_UserLimitData = (dataContainer.UserLimitList.Find(x => x.userLimit.limit_id == 6));
        }
        StartCoroutine(LimitTimeUpdate());
    }
    public void Update() {
        // Each request state is replaced before its work starts, so a callback that sets the next
        // state takes effect on the following frame.
        switch(MyState) {
            case STATE.STARTUP:
            break;

            case STATE.CONNECT:
            MyState = STATE.CONNECTING;
            GetBeginnerSU();
            break;
            case STATE.CONNECTING:
            break;

            case STATE.GET:
            MyState = STATE.GETING;
            GetBeginnerSUGachaInfo();
            break;
            case STATE.GETING:
            break;

            case STATE.LOAD:
            MyState = STATE.LOADING;
            Init();
            break;

            case STATE.LOADING:
            break;

            case STATE.WAIT:
            break;
        }
    }
}
