/*
 * Lets the player look up a user by a typed ID and send that user a friend request. The search
 * button sends the input to the server and stores the first returned profile in
 * dataContainer.Profile. A missing profile or a refusal code shows a message popup. Otherwise
 * FriendRequest opens a profile window whose OK button sends the request and reports the server's
 * answer. OnChange_Input swaps objectFalse for objectTrue once the input has 8 or more characters.
 */
using System;
using System.Collections;
using UnityEngine;
using CalreTo.SummonRoad;

public class OtherMenuFriendIDSearch : MenuBaseSingleton<OtherMenuFriendIDSearch>
{
    // 検索ボタン
    [SerializeField]
    OnClickCallAction m_SearchButton;

    // 入力欄
    [SerializeField]
    UIInput m_Input;

    // 検索ボタン
    [SerializeField]
    GameObject objectFalse;

    // 検索ボタン
    [SerializeField]
    GameObject objectTrue;
	
    // リストポップアップチェック
    bool m_PopupWindowOpen;	

    public static OtherMenuFriendIDSearch GetInstance()
    {
        return MenuBaseSingleton<OtherMenuFriendIDSearch>.GetInstance("Prefabs/MyPage/Other/IDSearchMenu");
    }

    public override MenuManagerBase Manager
    {
        get { return OtherMenu.GetInstance(); }
    }

    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }

    public override void Initialize()
    {
        // クリアボタン
        m_Input.value = string.Empty;

        // 検索ボタン
        m_SearchButton.m_Action =
            () =>
            {
               CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                // IDを格納
                dataContainer.SearchID = m_Input.value;
				
				
				// Declared first so the lambda can pass itself to PopupError.GetHandler.
				Action friend_search = null ;
				friend_search = ()=>{
                    WaitIcon.Go(0.8f) ;
                dataContainer.Cm.setTask(dataContainer.Con.FriendSearch(dataContainer.SearchID, friendSearchRes =>
                {
                    Debug.Log("FriendSearch Complete.\n");

                    // The task and the wait icon are released before any result popup opens.
                    dataContainer.Cm.finish();
                    WaitIcon.Stop() ;
					
                // 結果を取り出す
                dataContainer.Profile = friendSearchRes.Profile[0];
				
					// A null profile or a user_id of -1 counts as not found, and this is tested
					// before the response code.
					if (dataContainer.Profile == null || dataContainer.Profile.user_id==-1)
					{
						string summary = "該当のユーザーが見つかりませんでした。";
						// ポップアップの表示（テキストとボタンのみ）
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setText(summary)
							.addButton(PopupButton.typeOk, null)
							.open();
					}
					else if (friendSearchRes.Rescode == (int)FriendSearchResponse.Error.BlockedFriend)
					{
						// Each refusal code gets its own text in a popup with only an OK button; a
						// profile that passes all four checks goes on to FriendRequest.
						string summary = "ブロックされているため表示できません。";
						// ポップアップの表示（テキストとボタンのみ）
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setText(summary)
							.addButton(PopupButton.typeOk, null)
							.open();
					}
					else if (friendSearchRes.Rescode == (int)FriendSearchResponse.Error.AlreadyFriends)
					{
						string summary = "既にフレンドです。";
						// ポップアップの表示（テキストとボタンのみ）
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setText(summary)
							.addButton(PopupButton.typeOk, null)
							.open();
					}
					else if (friendSearchRes.Rescode == (int)FriendSearchResponse.Error.RecentRequestList)
					{
						string summary = "既に申請を送っています。";
						// ポップアップの表示（テキストとボタンのみ）
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setText(summary)
							.addButton(PopupButton.typeOk, null)
							.open();
					}
					else if (friendSearchRes.Rescode == (int)FriendSearchResponse.Error.TargetFriendListFull)
					{
						string summary = "該当ユーザーのフレンド枠に空きがありません。";
						// ポップアップの表示（テキストとボタンのみ）
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setText(summary)
							.addButton(PopupButton.typeOk, null)
							.open();
					}			
                    else
					{
						// ID検索が正しくできた場合、フレンド申請画面を表示する
						FriendRequest();
					}

                } , PopupError.GetHandler(friend_search) , ()=>{} , WaitIcon.Progress ) );

                 } ;
                 // Starts the first attempt; the error handler was given this same action.
                 friend_search() ;
			
			 };
    }

	/// <summary>
	/// フレンド申請ボタンのダイアログ
	/// </summary>
	private void FriendRequest()
	{
		//　ポップアップ画面に渡すハッシュテーブル
		System.Collections.Hashtable param = new System.Collections.Hashtable();
			
		// プロフィール
        param.Add("user_info", dataContainer.Profile);
		
        // Runs when the window's yes button is pressed, and reads dataContainer.Profile as the
        // last search left it.
        System.Action ok_act =
            () =>
            {
				// 申請先ユーザーIDを取得
				string id = dataContainer.Profile.user_id.ToString();
				// The request takes an array, which here holds only the searched user's ID as a
				// string.
				string[] ids =new string[]{id};
				// フレンド申請処理
				Action friend_request = null ;
				friend_request = ()=>{
                WaitIcon.Go(0.8f) ;
                dataContainer.Cm.setTask(dataContainer.Con.FriendRequest(ids, friendRequestRes =>
                {
                    Debug.Log("FriendRequest Complete.\n");
                    Debug.Log("Rescode\t : " + friendRequestRes.Rescode);

                    dataContainer.Cm.finish();
                    WaitIcon.Stop() ;
					
                    // フレンド申請結果ポップアップ
                    string friendRequestResult = "フレンド申請を送りました。";
                        // Result_OK and any code not matched below keep the sent text assigned
                        // just above.
                        if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.Result_OK)               // 正常終了
                        {
                        friendRequestResult = "フレンド申請を送りました。";
                        }
                        else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.Error_UserIDFormat) // UserIDフォーマットエラー
                        {
                            // The format, token and ApiResult codes all share the same generic
                            // exception text.
                            friendRequestResult = "例外が発生しました。";
                        }
                        else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.Error_AccessToken)  // アクセストークンエラー
                        {
                            friendRequestResult = "例外が発生しました。";
                        }
                        else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.FriendListFull)     // フレンドリスト上限オーバー
                        {
                            friendRequestResult = "フレンド申請に失敗しました。\nフレンド数が上限に達しています。";
                        }
                        else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.TargetFriendListFull) // フレンドリスト上限オーバー
                        {
                            friendRequestResult = "フレンド申請に失敗しました。\n相手のフレンド数が上限に達しています。";
                        }
						else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.ApiResult)
                        {
                            friendRequestResult = "例外が発生しました。";
                        }
                        else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.BlockedFriend)      // ブロックユーザー選択時
                        {
                            friendRequestResult = "フレンド申請に失敗しました。\n申請したユーザーにブロックされています。";
                        }
                        else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.RequestListFull)    // フレンド申請リスト上限オーバー
                        {
                            friendRequestResult = "フレンド申請に失敗しました。\n申請数が上限に達しています。";
                        }
                        else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.AlreadyFriends)     //　フレンドの申請(フレンド一覧を取得して)
                        {
                            friendRequestResult = "フレンド申請に失敗しました。\nすでにフレンドになっています。";
                        }
                        else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.TargetRequestListFull)  // 申請相手の申請リスト上限オーバー
                        {
                            friendRequestResult = "フレンド申請に失敗しました。\n相手の申請保留数が上限に達しています。";
                        }
                        else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.RecentRequestList) // すでに申請中(相手の申請リストに自分がいる)
                        {
                            friendRequestResult = "フレンド申請に失敗しました。\n既にフレンド申請済みです。";
                        }
                        else if (friendRequestRes.Rescode == (int)FriendRequestResponse.Error.TargetBlocked) // 申請相手にブロックされている
						{
							friendRequestResult = "フレンド申請に失敗しました。\n相手はブロック中のユーザーです。";
							}
				
					// ダイアログを閉じる
					FriendRequestWindow.Close();
                         // ポップアップの表示（テキストとボタンのみ）
                        PopupMessage.Builder builder = new PopupMessage.Builder();
                        // The profile window is closed for every code, so this popup takes its
                        // place.
                        builder.setText(friendRequestResult)
                            .addButton(PopupButton.typeOk, null)
                            .open();
                } , PopupError.GetHandler(friend_request) , ()=>{} , WaitIcon.Progress ) );

                   } ;
                   friend_request() ;
            };
			
		// ハッシュテーブルにはSystem.Action型が受け付けられないので、クラス内でSystem.Actionのキャストを行う
		param.Add("yes_btn_act", ok_act);
		
        // Does nothing when called.
        System.Action cancel_act =
            () =>
            {
            return;
            };
			
		// ハッシュテーブルにはSystem.Action型が受け付けられないので、クラス内でSystem.Actionのキャストを行う
		param.Add("no_btn_act", cancel_act);
		
		// プロフィールウィンドウを開く
        FriendRequestWindow.Open(param);		
    }	
	
    /// <summary>
    /// There is no async setup, so the manager can move on at once.
    /// </summary>
    public override bool IsInitializeEnd()
    {
        return true;
    }

    public override void Begin()
    {
        gameObject.SetActive(true);
		// メニューバーの表示二ギル箱
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(
		() => {
		MyPageTransControl.Instance.Back();
		});
		
        // タイトル
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.FriendSearch);

        // 最初から表示を消しておく
        objectFalse.SetActive(true);
        // This matches the reset at the top of OnChange_Input, which applies before any text is
        // typed.
        objectTrue.SetActive(false);
    }

    public override bool IsBeginEnd()
    {
        return true;
    }

    public override void Terminate()
    {

    }

    public override bool IsTerminateEnd()
    {
        return true;
    }

    public override void End()
    {
        gameObject.SetActive(false);
    }

    public void OnChange_Input()
    {
        // 最初から表示を消しておく
        objectFalse.SetActive(true);
        objectTrue.SetActive(false);

        // For example, 7 characters keep objectFalse shown and the eighth swaps in objectTrue.
        // Deleting back below 8 swaps them again, because the reset above runs on every change.
        if (m_Input.value.Length >= 8)
        {
            objectFalse.SetActive(false);
            objectTrue.SetActive(true);
        }
    }
    // @description:リスト内のポップアップチェック。
    void PopupCheck()
    {
        // Only PopupBase alerts are counted here; no list popup is checked.
        if (RoughlyCheck_IsAlertWindowOpen())
        {
            m_PopupWindowOpen = true;
        }
        else
        {
            m_PopupWindowOpen = false;
        }
    }
    bool RoughlyCheck_IsAlertWindowOpen()
    {
        // ポップアップウィンドウ全般（アラート）について
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }   
	
    public override bool Prev() // 戻る
    {
        PopupCheck();
        // With a popup open this returns false, without playing a sound or going back.
        if (m_PopupWindowOpen==false)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();
            return true;
        }
        else
        {
            return false;
        }
    }	
}
