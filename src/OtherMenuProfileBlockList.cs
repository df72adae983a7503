/*
 * Shows the list of users the player has blocked. Initialize fetches the block list into
 * dataContainer.UserList, and IsInitializeEnd reports when it has arrived. Begin hands display and
 * sorting to the shared list on MainMenu in Block mode. Update switches between the list view and
 * the empty view each frame from the shared UserList. End restores the default back action, clears
 * ResetListPosition and shuts the shared list down. Prev goes back only when neither this menu nor
 * the shared list has a popup open.
 */
using System;
using UnityEngine;
using CalreTo.SummonRoad;

// ブロックユーザー一覧メニュー
public class OtherMenuProfileBlockList : MenuBaseSingleton<OtherMenuProfileBlockList> {
    [SerializeField]
    private GameObject objectON;
    [SerializeField]
    private GameObject objectOFF;
    [SerializeField]
    private UILabel MyHelpMessage;

    /// <summary>
    /// リスト位置を初期化する必要があるかどうか
    /// </summary>
    public bool ResetListPosition = false;

    /// <summary>
    /// Refreshed by PopupCheck just before Prev reads it.
    /// </summary>
    private bool m_PopupWindowOpen = false;
    /// <summary>
    /// Returns the shared instance from MenuBaseSingleton for this menu's prefab path.
    /// </summary>
    public static OtherMenuProfileBlockList GetInstance() {
        return MenuBaseSingleton<OtherMenuProfileBlockList>.GetInstance(
            "Prefabs/MyPage/Other/ProfileBlackListMenu"
            );
    }

    public MenuManagerBase Manager {
        get {
            return OtherMenu.GetInstance();
        }
    }

    protected override void Awake() {
        base.Awake();

        // The default back action returns to the previous MyPage screen. End restores this default
        // after any caller has replaced it.
        ReturnAction = delegate () {

            MyPageTransControl.Instance.Back();
        };

        gameObject.SetActive(false);
    }

    // 外部から設定されるコールバック
    Action m_ReturnAction;
    public Action ReturnAction {
        get { return m_ReturnAction; }
        set { m_ReturnAction = value; }
    }

    private bool m_IsLoadList;
    /// <summary>
    /// Clears the loaded flag, then sends the request. On error, PopupError.GetHandler receives
    /// LoadList itself, so a repeat also resets the flag.
    /// </summary>
    void LoadList() {
        m_IsLoadList = false;

        Action get_blacklist_user_list = delegate () {

            // 通信中ローディング画面表示
            int delay = 800; // ｍｓｅｃ
            WaitIcon.Go((float)delay/1000.0f);

            // 通信 ----------------------------
            dataContainer.Cm.setTask(
                dataContainer.Con.GetBlacklistUserList(
                (GetBlacklistUserListResponse GetBlacklistUserListRes) => {

                    // 通信完了
                    Debug.Log("GetBlacklistUserList Complete.\n");

                    // The response is copied into the shared dataContainer.UserList. The shared
                    // list on MainMenu and Update both read that same array.
                    dataContainer.UserList = GetBlacklistUserListRes.UserList.ToArray();
                    // 通信終了
                    dataContainer.Cm.finish();

                    // 通信中ローディング画面終了
                    WaitIcon.Stop();

                    // Set only in the success callback, so IsInitializeEnd stays false until data
                    // is present.
                    m_IsLoadList = true;

                }, PopupError.GetHandler(LoadList),
                    delegate () {

                    },
                    WaitIcon.Progress
                    )
                    );
            // ---------------------------------
        };
        get_blacklist_user_list();
    }

    /// <summary>
    /// 初期処理を行います。
    /// </summary>
    public override void Initialize() {
        // Begin depends on this having finished, because the shared list is initialised from
        // dataContainer.UserList.
        LoadList();
    }

    /// <summary>
    /// 初期処理が完了したかを返却します。
    /// </summary>
    /// <returns>処理中のはfalse, 完了はtrue</returns>
    public override bool IsInitializeEnd() {
        return m_IsLoadList;
    }

    /// <summary>
    /// フレーム開始前処理を行います。
    /// </summary>
    public override void Begin() {
        gameObject.SetActive(true);

        // ステータスバー設定
        MenuStatusBar.GetInstance().SetSortBar_Return(ReturnAction, delegate () {
            // The sort button forwards to the shared list's own sort.
            MainMenu.GetInstance().hasUserList.SortAction();
        });

        // メニューフレーム設定
        MainMenu.GetInstance().hasUserList.ResetListPosition = ResetListPosition;
        // The reset flag is handed over before Initilaize, so the list sees it while setting up in
        // Block mode.
        MainMenu.GetInstance().hasUserList.Initilaize(UserList.Mode.Block);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.BlockUser);
        MyHelpMessage.text = dataContainer.MyHelpMessageContainer.BlockUserList;
    }

    /// <summary>
    /// フレーム開始前処理が完了したかを返却します。
    /// </summary>
    /// <returns>処理中のはfalse, 完了はtrue</returns>
    public override bool IsBeginEnd() {
        return true;
    }

    /// <summary>
    /// フレーム終了前処理を行います。
    /// </summary>
    public override void Terminate() {}

    /// <summary>
    /// フレーム終了前処理が完了したかを返却します。
    /// </summary>
    /// <returns>処理中のはfalse, 完了はtrue</returns>
    public override bool IsTerminateEnd() {
        return true;
    }

    /// <summary>
    /// フレーム完全終了時に行います。
    /// </summary>
    public override void End() {

        // コールバックも初期化
        ReturnAction = delegate () {

            MyPageTransControl.Instance.Back();
        };

        ResetListPosition = false;

        // メニューフレーム終了
        MainMenu.GetInstance().hasUserList.Term();
        // The shared list is terminated before the menu hides, because Favorite mode reuses the
        // same list.
        gameObject.SetActive(false);

    }

    void Update() {

        // Checked every frame: a null or empty list shows objectOFF, and at least one user shows
        // objectON.
        if (dataContainer.UserList != null && dataContainer.UserList.Length != 0) {
            objectON.SetActive(true);
            objectOFF.SetActive(false);
        }
        else {
            objectON.SetActive(false);
            objectOFF.SetActive(true);
        }
    }

    //
    //  ポップアップ関連
    //

    //ポップアップが開いているかどうかSaveAction用に事前にチェック
    void PopupCheck() {
        // Stores whether PopupBase counts any open popup.
        if (!RoughlyCheck_IsAlertWindowOpen()) {
            m_PopupWindowOpen = false;
        }
        else {
            m_PopupWindowOpen = true;
        }
    }

    private bool RoughlyCheck_IsAlertWindowOpen() {
        if (PopupBase.PopupBaseTotal() > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 戻る動作が完了したかを返却します。
    /// </summary>
    /// <returns>処理中のはtrue, 完了はfalse</returns>
    public override bool Prev() {
        PopupCheck();
        // Back needs both checks to pass: the shared list reports no popup and no PopupBase popup
        // is counted. It then goes back directly and does not use ReturnAction.
        if (!MainMenu.GetInstance().hasUserList.PopupCheck() && !m_PopupWindowOpen) {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();
            return true;
        }

        return false;
    }
}
