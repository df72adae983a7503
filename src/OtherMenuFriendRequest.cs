/*
 * Shows the list of pending friend requests. Initialize clears dataContainer.UserList and requests
 * the list, and IsInitializeEnd waits until the response stores it again. Begin hands the list
 * display to MainMenu's shared user list in request mode, and End releases it. Update toggles
 * between the list and the empty-state objects every frame based on the list's length.
 */
using UnityEngine;
using System;
using CalreTo.SummonRoad;

public class OtherMenuFriendRequest : MenuBaseSingleton<OtherMenuFriendRequest>
{
	public System.Action m_ReturnAct;
	[SerializeField] private GameObject objectON;
	[SerializeField] private GameObject objectOFF;
	[SerializeField] private UILabel MyHelpMessage;
	/// <summary>
	/// Copied into the shared list when Begin runs, and cleared by End so that only the next open
	/// uses it.
	/// </summary>
	public bool ResetListPosition = false;
	
	private bool m_PopupWindowOpen = false;
	
	public static OtherMenuFriendRequest GetInstance()
	{
		return MenuBaseSingleton<OtherMenuFriendRequest>.GetInstance("Prefabs/MyPage/Other/RequestListMenu");
	}
	
	public override MenuManagerBase Manager {
		get{ return OtherMenu.GetInstance();}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		gameObject.SetActive(false);
		
		// Default back action, restored again by Terminate in case a caller replaced it.
		m_ReturnAct = ()=>{
			MyPageTransControl.Instance.Back();
		};
	}
	
	private void GetFriendRequest()
	{
		// Null marks the list as not loaded, and IsInitializeEnd waits on that.
		dataContainer.UserList = null;
		
		Action func = null; func = delegate(){
			WaitIcon.Go(0.8f);
			// On error the handler reruns GetFriendRequest, which clears the list again before
			// retrying.
			dataContainer.Cm.setTask(dataContainer.Con.GetFriendTargetRequest((GetFriendTargetRequestResponse getFriendTargetRequestRes)=>{
				Debug.Log("GetFriendTargetRequest Complete.\n");
				
				dataContainer.UserList = getFriendTargetRequestRes.UserList.ToArray();
				
				string str = string.Empty;
				for(int i = 0; i < dataContainer.UserList.Length; i++)
					str = str + "[" + i + "]" + dataContainer.UserList[i].user_id + ":" + dataContainer.UserList[i].name + "\n";
				
				Debug.Log(str);
				
				dataContainer.Cm.finish();
				WaitIcon.Stop();
			}, PopupError.GetHandler(GetFriendRequest), ()=>{}, WaitIcon.Progress));
		};
		
		func();
	}
	
	public override void Initialize()
	{
		GetFriendRequest();
	}
	
	public override bool IsInitializeEnd()
	{
		if(dataContainer.UserList == null)
			return false;
		
		return base.IsInitializeEnd();
	}
	
	void OnDestroy()
	{
		Debug.Log(gameObject.name);
	}
	
	public override void Begin()
	{
		gameObject.SetActive(true);
		
		// The sort callback checks for the shared list again when it is tapped, because that list
		// may be missing.
		MenuStatusBar.GetInstance().SetSortBar_Return( m_ReturnAct, ()=>{ if(MainMenu.GetInstance().hasUserList != null) MainMenu.GetInstance().hasUserList.SortAction(); } );
		
		if(MainMenu.GetInstance().hasUserList != null)
		{
			MainMenu.GetInstance().hasUserList.ResetListPosition = ResetListPosition;
			MainMenu.GetInstance().hasUserList.Initilaize( UserList.Mode.Request );
		}
		
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Pending);
		
		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.FriendRequestList;
	}
	
	public override bool IsBeginEnd()
	{
		return true;
	}
	
	public override void Terminate()
	{
		m_ReturnAct = ()=>{
			MyPageTransControl.Instance.Back();
		};
		
	}
	
	public override bool IsTerminateEnd()
	{
		return true;
	}
	
	public override void End()
	{
		if(MainMenu.GetInstance().hasUserList != null)
			MainMenu.GetInstance().hasUserList.Term();
		
		ResetListPosition = false;
		
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		if(dataContainer.UserList != null && dataContainer.UserList.Length > 0)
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
	
	private void PopupCheck()
	{
		// The back press counts as blocked when the shared list reports its own popup or any popup
		// exists.
		if(MainMenu.GetInstance().hasUserList.PopupCheck() || RoughlyCheck_IsAlertWindowOpen() )
		{
			m_PopupWindowOpen = true;
		}
		else
			m_PopupWindowOpen = false;
		
	}
	
	private bool RoughlyCheck_IsAlertWindowOpen()
	{
		if(PopupBase.PopupBaseTotal() > 0)
			return true;
	
		return false;
	}
	
	public override bool Prev()
	{
		PopupCheck();
		
		if( !m_PopupWindowOpen )
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			m_ReturnAct();
			return true;
		}
		
		return false;
	}
}
