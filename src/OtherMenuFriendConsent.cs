/*
 * Shows the list of incoming friend requests for approval. Initialize asks the server for the
 * requests and stores them in dataContainer.UserList, and IsInitializeEnd holds the menu manager
 * until that reply arrives. Begin then puts the shared user list into Consent mode and wires the
 * status bar. Update switches between the filled and empty views each frame based on UserList.
 * Going back runs m_ReturnAct and is refused while any popup is open.
 */
using System;
using UnityEngine;
using CalreTo.SummonRoad;

public class OtherMenuFriendConsent : MenuBaseSingleton<OtherMenuFriendConsent>
{
	public System.Action m_ReturnAct;
	
	[SerializeField]
	private GameObject objectON;
	[SerializeField]
	private GameObject objectOFF;
	/// <summary>
	/// False from the start of each request until its reply has been stored.
	/// </summary>
	private bool isGetFriendConsent;
	
	// メッセージ			
	[SerializeField]
	private UILabel MyHelpMessage;	

	// セットカメラアングル時にリストの表示位置を最初に戻す為のフラグ
	public bool ResetListPosition;

   // @description:リスト内のポップアップチェック。
    bool m_PopupWindowOpen;   

    public static OtherMenuFriendConsent GetInstance()
    {
        return MenuBaseSingleton<OtherMenuFriendConsent>.GetInstance("Prefabs/MyPage/Other/ConsentListMenu");
    }

    public override MenuManagerBase Manager
    {
        get { return OtherMenu.GetInstance(); }
    }

    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);

        //戻るボタンを空にしておく
        m_ReturnAct = () => { };
    }
	private void GetFriendConsent()
	{
		isGetFriendConsent = false;
         // Declared before assignment so the lambda can pass itself to PopupError.GetHandler.
         Action friend_request = null ;
         friend_request = ()=>{
                       WaitIcon.Go(0.8f) ;
                dataContainer.Cm.setTask(dataContainer.Con.GetFriendRequest(getFriendRequestRes =>
                {
                    Debug.Log("GetFriendRequest Complete.\n");

                    // 結果を取り出す
                    dataContainer.UserList = getFriendRequestRes.UserList.ToArray();
                    // Set to 30 on every reply, whatever the reply contains.
                    dataContainer.FriendListCapacity = 30;

                    string debugstring = string.Empty;
                    for (int i = 0; i < dataContainer.UserList.Length; ++i)
                    {
                        debugstring += "[" + i + "]" + dataContainer.UserList[i].user_id + ":" + dataContainer.UserList[i].name + "\n";
                    }
                    Debug.Log(debugstring);

                    // The task manager and the wait icon are released before the flag lets
                    // Initialize finish.
                    dataContainer.Cm.finish();
                    WaitIcon.Stop() ;
                    isGetFriendConsent = true;

                } , PopupError.GetHandler(friend_request) , ()=>{} , WaitIcon.Progress ) ) ;

         } ;
           friend_request() ;
    }
    public override void Initialize()
    {
	GetFriendConsent();	
    }

    public override bool IsInitializeEnd()
    {
		return isGetFriendConsent;
    }

    public override void Begin()
    {
        gameObject.SetActive(true);
        		
		MenuStatusBar.GetInstance().SetSortBar_Return(
		() => {
		    // Null-checked here; Awake sets an empty action, so back does nothing unless the
		    // action is replaced.
		    if (m_ReturnAct != null) m_ReturnAct();
	       },
		() => {
		    MainMenu.GetInstance().hasUserList.SortAction();
	       });	
        
        // 画面遷移してきたmodeに合せて、リスト表示内容の変更、ページタイトルの変更を行う。
        MainMenu.GetInstance().hasUserList.ResetListPosition = ResetListPosition;		
        // ResetListPosition is copied first so it is already set when Initilaize runs.
        MainMenu.GetInstance().hasUserList.Initilaize(UserList.Mode.Consent);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Approval);	
        // 動的なメッセージ表示
        MyHelpMessage.text = dataContainer.MyHelpMessageContainer.FriendApprovalList;         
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
        // Cleared so that a later entry keeps the list position unless the flag is set again.
        ResetListPosition = false;
        gameObject.SetActive(false);
    }
    
    void Update()
    {
        // Runs every frame, and a missing or empty list shows objectOFF.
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
    
	// OnClick押した直後にポップアップの有無を探査するとポップアップが見つからない場合もあるので、
	// 各画面の戻るボタンのOnClick時に更新される変数を参照するようにしました。
   void PopupCheck()
    {
        // True when either the list's own popup check or any PopupBase alert reports an open
        // window.
        if (MainMenu.GetInstance().hasUserList.PopupCheck() || RoughlyCheck_IsAlertWindowOpen())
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
        // @description:ポップアップの有無チェック
        PopupCheck();
        // While a popup is open this returns false, without playing a sound or running
        // m_ReturnAct.
        if (m_PopupWindowOpen==false)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            m_ReturnAct();
            return true;
        }
        else
        {
            return false;
        }
    }
}
