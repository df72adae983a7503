/*
 * Shows the player's favourite users and mirrors the block-list menu with Favorite mode.
 * Initialize fetches the list into dataContainer.UserList and sets FriendListCapacity. Begin hands
 * display and sorting to the shared list on MainMenu. Update picks between the list view and the
 * empty view each frame from that shared array. End restores the default back action, clears
 * ResetListPosition and terminates the shared list. Prev goes back only when no popup is open here
 * or in the shared list.
 */
using System;
using UnityEngine;
using CalreTo.SummonRoad;

// お気に入りユーザー一覧メニュー
public class OtherMenuProfileFavList : MenuBaseSingleton<OtherMenuProfileFavList> {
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
    /// Refreshed by PopupCheck right before Prev reads it.
    /// </summary>
    private bool m_PopupWindowOpen = false;
    public static OtherMenuProfileFavList GetInstance() {
        return MenuBaseSingleton<OtherMenuProfileFavList>.GetInstance(
            "Prefabs/MyPage/Other/ProfileFavUserListMenu"
            );
    }

    public MenuManagerBase Manager {
        get {
            return OtherMenu.GetInstance();
        }
    }

    protected override void Awake() {
        base.Awake();

        // The default back action returns to the previous MyPage screen; End resets ReturnAction
        // to this same action.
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
    /// Clears the loaded flag before sending the request, so IsInitializeEnd reports false until
    /// the new response arrives.
    /// </summary>
    void LoadList() {
        m_IsLoadList = false;

        Action get_favorite_user_list = null;
        // Declared null first so the delegate can pass itself to PopupError.GetHandler. Unlike the
        // block list, the flag is not reset again on a repeat.
        get_favorite_user_list = delegate () {

            // 通信中ローディング画面表示
            int delay = 800; // ｍｓｅｃ
            WaitIcon.Go((float)delay/1000.0f);

            // 通信 ----------------------------
            dataContainer.Cm.setTask(
                dataContainer.Con.GetFavoriteUserList(
                (GetFavoriteUserListResponse GetFavoriteUserListRes) => {

                    // 通信完了
                    Debug.Log("GetFavoriteUserList Complete.\n");

                    // The shared UserList is replaced and FriendListCapacity is set to 100 on
                    // every successful load.
                    dataContainer.UserList = GetFavoriteUserListRes.UserList.ToArray();
                    dataContainer.FriendListCapacity = 100;
                    // 通信終了
                    dataContainer.Cm.finish();

                    // 通信中ローディング画面終了
                    WaitIcon.Stop();

                    m_IsLoadList = true;

                }, PopupError.GetHandler(get_favorite_user_list),
                    delegate () {

                    },
                    WaitIcon.Progress
                    )
                    );
            // ---------------------------------
        };
        get_favorite_user_list();
    }

    /// <summary>
    /// 初期処理を行います。
    /// </summary>
    public override void Initialize() {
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
        MenuStatusBar.GetInstance().SetSortBar_Return( ReturnAction, delegate () {
            MainMenu.GetInstance().hasUserList.SortAction();
        });

        // メニューフレーム設定
        MainMenu.GetInstance().hasUserList.ResetListPosition = ResetListPosition;
        // ResetListPosition is copied before Initilaize, so the shared list applies it while
        // setting up in Favorite mode.
        MainMenu.GetInstance().hasUserList.Initilaize(UserList.Mode.Favorite);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Favorite);
        MyHelpMessage.text = dataContainer.MyHelpMessageContainer.FavoriteUserList;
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

        // Cleared so the next visit keeps the list position unless a caller asks for a reset
        // again.
        ResetListPosition = false;


        // メニューフレーム終了
        MainMenu.GetInstance().hasUserList.Term();
        gameObject.SetActive(false);

    }

    void Update() {

        // A null or empty UserList shows objectOFF; one or more users shows objectON.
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
        // Returns true and goes back only when neither the shared list nor PopupBase reports an
        // open popup.
        if (!MainMenu.GetInstance().hasUserList.PopupCheck() && !m_PopupWindowOpen) {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();
            return true;
        }

        return false;
    }
}
