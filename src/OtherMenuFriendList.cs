/*
 * Shows the player's friend list and sells extra friend slots for jewels. Initialize clears
 * dataContainer.UserList and requests the list, and IsInitializeEnd waits until the reply fills it
 * again. Begin puts the shared user list into Friend mode and hooks up the slot-purchase action. A
 * purchase first confirms the jewel cost in a popup. BuyFriendMax then sends it, refreshing the
 * stored user data and count on success or offering the shop when jewels are short. Back is
 * refused while a list popup or alert is open.
 */
using System;
using UnityEngine;
using CalreTo.SummonRoad;

public class OtherMenuFriendList : MenuBaseSingleton<OtherMenuFriendList>
{
	/// <summary>
	/// Jewels charged per purchase; used both for the affordability checks and for the before and
	/// after counts.
	/// </summary>
	private const int JewelCost = 1;
	
	
	[SerializeField]
	private GameObject objectON;
	[SerializeField]
	private GameObject objectOFF;
	
	// メッセージ			
	[SerializeField]
	private UILabel MyHelpMessage;	

	// セットカメラアングル時にリストの表示位置を最初に戻す為のフラグ
	public bool ResetListPosition;

    public static OtherMenuFriendList GetInstance()
    {
        return MenuBaseSingleton<OtherMenuFriendList>.GetInstance("Prefabs/MyPage/Other/FriendListMenu");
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
	private void GetFriendList()
	{
		// Null marks the list as not yet fetched, and IsInitializeEnd waits on this.
		dataContainer.UserList = null;
		// Declared first so the lambda can pass itself to PopupError.GetHandler.
		Action get_friend_list = null ;
		get_friend_list = ()=>{
                       WaitIcon.Go(0.8f) ;
                dataContainer.Cm.setTask(dataContainer.Con.GetFriendList(getFriendListRes =>
                {
                    Debug.Log("GetFriendList Complete.\n");

                    // 結果を取り出す
       				dataContainer.UserList = getFriendListRes.UserList.ToArray();
                    string debugstring = string.Empty;
                    for (int i = 0; i < dataContainer.UserList.Length; ++i)
                    {
                        debugstring += "[" + i + "]" + dataContainer.UserList[i].user_id + ":" + dataContainer.UserList[i].name + "\n";
                    }
                    Debug.Log(debugstring);

					dataContainer.Cm.finish();
                    WaitIcon.Stop() ;
                } , PopupError.GetHandler(get_friend_list) , ()=>{} , WaitIcon.Progress ) ) ;

          } ;
           get_friend_list() ;
    }
    public override void Initialize()
    {
		GetFriendList();
    }

    public override bool IsInitializeEnd()
    {
		if (dataContainer.UserList == null)
			return false;
		return true;
    }

    public override void Begin()
    {
        gameObject.SetActive(true);
		// Return goes back through MyPageTransControl, and the second action sorts the shared
		// list.
		MenuStatusBar.GetInstance().SetSortBar_Return(
		() => {
		MyPageTransControl.Instance.Back();
	       },
		() => {
		    MainMenu.GetInstance().hasUserList.SortAction();
	       });
        
        // 画面遷移してきたmodeに合せて、リスト表示内容の変更、ページタイトルの変更を行う。
       	MainMenu.GetInstance().hasUserList.ResetListPosition = ResetListPosition;		
        // ResetListPosition is copied first so it is already set when Initilaize runs.
        MainMenu.GetInstance().hasUserList.Initilaize(UserList.Mode.Friend);

        // フレンド上限枠購入ボタン
        FriendUpperLimitOpen();

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.FriendList);	
		// 動的なメッセージ表示
		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.FriendList; 
    }

    private void FriendUpperLimitOpen()
    {
        // 枠拡張ボタン
        System.Action open_upper_limit =
            () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// ポップアップに表示するメッセージ
				if(dataContainer.UserBase.friend_count_max_ex<150)
				{
					string summary = "[000000]ジュエルが不足しています\n購入しますか？"
									+ "\n\n[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個";
					// With enough jewels, the shortage text is replaced by before and after
					// counts, so 10 jewels shows 10→9.
					if(dataContainer.UserBase.juel >= JewelCost)
					{
						summary = "現在のジュエル数" + dataContainer.UserBase.juel
							+ "→" + "消費後のジュエル数" + (dataContainer.UserBase.juel-JewelCost);
					}
					
					// ポップアップの表示
					PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setTitle("確認")
						.setText("フレンド枠(5人)を増やしますか？"+"\n"+JewelCost+"ジュエル消費"+"\n\n"+ summary)
						.addButton(PopupButton.typeNo, null)
						.addButton(PopupButton.typeYes, (PopupMessage x) => {
						x.close();
						// Rechecked when Yes is pressed, using the jewel count at that moment;
						// with too few, the shop opens and no purchase is sent.
						if(dataContainer.UserBase.juel >= JewelCost)
						{
							BuyFriendMax();
						}
						else{
						//メッセージを表示してるポップアップのクローズとショップ画面の立ち上げ
							MyPageTransControl.Instance.Trans("ShopMenu", null);
						}
						})
						.open();
				}
				else
				{
					// これ以上、フレンド上限を増やせない時のエラーPOPUP
					PopupMessage.Builder builder = new PopupMessage.Builder();
					builder.setTitle("確認")
							.setText("フレンド枠はこれ以上購入できません。")
							.addButton(PopupButton.typeClose, null)
							.open();								
				}
            };		
			
			// The action is rebuilt and handed to the shared list on every Begin.
			MainMenu.GetInstance().hasUserList.LimitOpenClick(open_upper_limit);			
    }	
	
	private void BuyFriendMax()
	{
		Action buy_friend_max  = null ;
		buy_friend_max = ()=>{
		WaitIcon.Go(0.8f) ;
                dataContainer.Cm.setTask(dataContainer.Con.BuyFriendMax(getBuyFriendMaxRes =>
					{
                    Debug.Log("BuyFriendMax Complete.\n");
					

					if(getBuyFriendMaxRes.Rescode == ((int)BuyFriendMaxResponse.Error.Ok))			// 枠上限拡張成功時
					{
						// On success the returned user base replaces the stored one before the
						// list's count is refreshed.
						dataContainer.SetUserBase(getBuyFriendMaxRes.UserBase[0]);

						MainMenu.GetInstance().hasUserList.UpdateUserCount();

						// ポップアップの準備
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setTitle("完了")
										.setText("フレンド枠(5人)を増やしました。")
										.addButton(PopupButton.typeClose, null)
										.open();
					}
					else if(getBuyFriendMaxRes.Rescode == ((int)BuyFriendMaxResponse.Error.OverLimit))	// 枠上限到達時
					{
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setTitle("確認")
									.setText("フレンド枠はこれ以上購入できません。")
									.addButton(PopupButton.typeClose, null)
									.open();
					}
					else if(getBuyFriendMaxRes.Rescode == ((int)BuyFriendMaxResponse.Error.ShortJewel))	// 枠上限拡張ジュエル不足時
					{
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setTitle("確認")
									.setText("[000000]ジュエルが不足しています\n購入しますか？")
									.addButton(PopupButton.typeNo, null)
									.addButton(PopupButton.typeYes, (PopupMessage x) => 
									{
										MyPageTransControl.Instance.Trans("ShopMenu", null);
									})
									.open();								
					}
					else
					{
						// Any other code opens the generic error popup.
						PopupError.Open();
					}

					// Here the task and the wait icon are released after the result popup opens,
					// whatever the code.
					dataContainer.Cm.finish();
                    WaitIcon.Stop() ;

                } , PopupError.GetHandler(buy_friend_max) , ()=>{} , WaitIcon.Progress ) ) ;

                 } ;
                 buy_friend_max() ;
			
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
	MainMenu.GetInstance().hasUserList.Term();
        ResetListPosition = false;
        gameObject.SetActive(false);
    }
    
    void Update()
    {
        // Checked every frame, so the view follows UserList, including the null it holds while the
        // list is being fetched.
        if (dataContainer.UserList != null && dataContainer.UserList.Length != 0)
        {
            objectON.SetActive(true);
            objectOFF.SetActive(false);
        }
        else
        {
            objectON.SetActive(false);
            objectOFF.SetActive(true);
        }
    }


    bool PopupCheck()
    {
        // True when either the list's own popup check or any PopupBase alert reports an open
        // window.
        if (MainMenu.GetInstance().hasUserList.PopupCheck() || RoughlyCheck_IsAlertWindowOpen())
        {
            return true;
        }
        else
        {
            return false;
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
        // Back is handled only when no popup is open; otherwise this returns false and does
        // nothing.
        if (PopupCheck()==false)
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
