/*
 * Manager menu for the other-pages group that delays the base initialization until the shared
 * connection reports complete. Coming back from the story view, it first clears the menu stack and
 * opens the story menu.
 */
using UnityEngine;


public class OtherMenu : MenuBaseManagerSingleton<OtherMenu>
{
	enum LoadState
	{
    	NON,
    	FINISH
    }
	
    LoadState         m_LoadState;
	
	public static OtherMenu GetInstance()
	{
		return MenuBaseManagerSingleton<OtherMenu>.GetInstance("Prefabs/MyPage/Manager/OtherManager");
	}
	
	public override void Initialize()
	{
		if (MyPageData.m_LastPage == MyPageData.LastPage.StoryView)
		{
		            MenuClear();
		            SetOpenMenu(OtherMenuStory.GetInstance(), true);
		}
		else if (MyPageData.m_LastPage == MyPageData.LastPage.ReBattleTutorial)
		{

		}

		m_LoadState = LoadState.NON;
		// If the connection is already complete, base.Initialize runs now; otherwise
		// IsInitializeEnd runs it on the first poll that sees completion.
		if (dataContainer.Cm.isConnectComplete() == true)
		{
			m_LoadState = LoadState.FINISH;
			base.Initialize();
		}
		
	}
	
	public override bool IsInitializeEnd()
	{
		if (m_LoadState == LoadState.NON)
		{
			if (dataContainer.Cm.isConnectComplete() == false)
			{
				return false;
			}
			// The state flag is switched before the call so that base.Initialize runs only once
			// across polls.
			m_LoadState = LoadState.FINISH;
			base.Initialize();
		}
		return base.IsInitializeEnd();
	}
	
    public override void Terminate()
    {
		base.Terminate();
    }
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	public override void Begin()
	{
		if(FadeManager.Instance.isActive)
			FadeManager.Instance.FadeIn(0.4f);
		
		BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE);
		
		base.Begin();
	}
}
