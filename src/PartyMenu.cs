using UnityEngine;
using System.Collections.Generic;

public class PartyMenu :MenuBaseManagerSingleton<PartyMenu>
{
	enum LoadState
	{
		NON,
		REQUEST,
		FINISH
	}
	private LoadState m_LoadState;
	[SerializeField]
	private CardList m_CardList;

	public static PartyMenu GetInstance()
	{
		return MenuBaseManagerSingleton<PartyMenu>.GetInstance ("Prefabs/MyPage/Manager/PartyManager");
	}
	public bool IsCurrentMenu (MenuBase check_menu)
	{
		for ( LinkedListNode<MenuBase> que = m_ChildMenuList.First; que != null; que = que.Next ) {
			if ( que.Value == check_menu )
				return true;
		}
		return false;
	}

	//初期化
	private void InitLoad()
	{
		// Loading starts only once the connection is ready; until then the state stays NON and
		// IsInitializeEnd tries again.
		if(dataContainer.Cm.isConnectComplete()){
			m_LoadState=LoadState.REQUEST;
			base.Initialize();
			m_CardList.Load();
		}
	}

	public override void Initialize()
	{
		// Each opening starts from NON, so an opening made while a request is still running (the
		// return after a deck change) is loaded by IsInitializeEnd once the connection is free.
		m_LoadState=LoadState.NON;
		InitLoad();
	}
	
	public override bool IsInitializeEnd()
	{
		// While the state is NON this keeps retrying the load and reports it as not finished.
		if(m_LoadState==LoadState.NON)
		{
			InitLoad();
			return false;
		}
		
		if(!base.IsInitializeEnd())
		{
			return false;
		}
		
		if(!m_CardList.IsLoadEnd())
		{
			return false;
		}
		
		// FINISH is set only after the base menus and the card list have both loaded.
		m_LoadState=LoadState.FINISH;
		
		return true;
	}
	public override void Terminate()
	{
		base.Terminate();
		
		m_CardList.gameObject.SetActive(false);
	}
	
	public override void End()
	{
		base.End();
	}


	protected override void Awake()
	{
		base.Awake();
	}

	public override void Begin()
	{
		if(FadeManager.Instance.isActive){
			FadeManager.Instance.FadeIn(0.4f);
		}
		base.Begin();
	}


}
