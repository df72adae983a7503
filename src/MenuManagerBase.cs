using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu manager base.
/// </summary>
public abstract class MenuManagerBase : MonoBehaviour
{
	/// <summary>
	/// The menu base list.
	/// </summary>
	protected		LinkedList<MenuBase>	m_ChildMenuList		= new LinkedList<MenuBase>();
	/// <summary>
	/// The open menu list.
	/// </summary>
	private			LinkedList<MenuBase>	m_OpenMenuList		= new LinkedList<MenuBase>();
	/// <summary>
	/// The update linked list.
	/// </summary>
	private			LinkedListNode<MenuBase> m_OpenMenuNode		= null;
	
	/// <summary>
	/// The renew dictionary.
	/// </summary>
	private			Dictionary<MenuBase, bool>	m_RenewDictionary	= new Dictionary<MenuBase, bool>();

	/// <summary>
	/// Is initialized.
	/// </summary>
	private			bool					MyInited;
	/// <summary>
	/// Is began.
	/// </summary>
	private			bool					MyBegan;

	/// <summary>
	/// Determines whether this instance is initialized.
	/// </summary>
	/// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
	public	bool		isInited{ get{ return MyInited; } }

	/// <summary>
	/// Determines whether this instance is began.
	/// </summary>
	/// <value><c>true</c> if this instance is began; otherwise, <c>false</c>.</value>
	public	bool		isBegan{ get{ return MyBegan; } }

	/// <summary>
	/// Sets the open menu.
	/// </summary>
	public	void		SetOpenMenu(
		MenuBase										menu,
		bool											renew
		)
	{
		// Skips a menu that is being processed right now or is already queued. This also keeps
		// m_RenewDictionary.Add from throwing on a duplicate key.
		if( m_OpenMenuNode != null &&
			m_OpenMenuNode.Value == menu )
		{
			return;
		}

		if( m_OpenMenuList.Contains( menu ) == true )
		{
			return;
		}

		m_OpenMenuList.AddLast( menu );
		m_RenewDictionary.Add( menu, renew );
	}

	/// <summary>
	/// Determines whether this instance is menu.
	/// </summary>
	/// <returns><c>true</c> if this instance is menu; otherwise, <c>false</c>.</returns>
	/// <param name="menu">Menu.</param>
	public bool		isMenu(
		MenuBase										menu
		)
	{
		if( m_ChildMenuList.Contains( menu ) == true )
		{
			return	true;
		}
		if( m_OpenMenuList.Contains( menu ) == true )
		{
			return	true;
		}
		return	false;
	}

	/// <summary>
	/// Menu clear.
	/// </summary>
	public		void	MenuClear()
	{
		m_OpenMenuList.Clear();
		m_RenewDictionary.Clear();

		// Once Begin has finished, the node cursor is left alone. Before that, the pass restarts
		// from the first queued menu.
		if( MyBegan == false )
		{
			m_OpenMenuNode						= null;
			MenuInitialize();
		}
	}

	/// <summary>
	/// チャイルド:Initialize.
	/// </summary>
	private void _Initialize()
	{
		if( m_OpenMenuList.Count > 0 )
		{
			// Moves the cursor to the next queued menu, skipping menus already open that were
			// queued without renew.
			do {
				if( m_OpenMenuNode == null )
				{
					m_OpenMenuNode = m_OpenMenuList.First;
				}
				else
				{
					m_OpenMenuNode = m_OpenMenuNode.Next;
				}
			} while(
				m_OpenMenuNode != null &&
				( m_ChildMenuList.Contains( m_OpenMenuNode.Value ) == true && m_RenewDictionary[ m_OpenMenuNode.Value ] == false )
				);

			if( m_OpenMenuNode != null )
			{
				// Reparents the menu under this manager and resets its transform so it appears at
				// the manager's origin and scale.
				if( m_OpenMenuNode.Value.transform.parent != this.transform )
				{
					m_OpenMenuNode.Value.transform.parent		= this.transform;
					m_OpenMenuNode.Value.transform.localScale	= Vector3.one;
					m_OpenMenuNode.Value.transform.localPosition= Vector3.zero;
				}

				m_OpenMenuNode.Value.Manager					= this;
				m_OpenMenuNode.Value.Initialize();
			}
		}
	}

	/// <summary>
	/// チャイルド:Cleanup.
	/// </summary>
	private		void		_Cleanup(
		LinkedList<MenuBase>							menu_base_list
		)
	{
		if( menu_base_list != null )
		{
			foreach( MenuBase menu in menu_base_list )
			{
				// Menus queued to open again are kept. Only the other children are terminated.
				if( m_OpenMenuList.Contains( menu ) == false )
				{
					menu.Terminate();
				}
			}
		}
	}

	/// <summary>
	/// チャイルド:is Cleanup end.
	/// </summary>
	/// <returns><c>true</c>, if cleanup end was ised, <c>false</c> otherwise.</returns>
	private		bool		_IsCleanupEnd(
		LinkedList<MenuBase>							menu_base_list
		)
	{
		if( menu_base_list != null )
		{
			foreach( MenuBase menu in menu_base_list )
			{
				if( m_OpenMenuList.Contains( menu ) == false )
				{
					if( menu.IsTerminateEnd() == false )
					{
						return	false;
					}
				}
			}
		}
		return	true;
	}

	/// <summary>
	/// チャイルド:Cleanup end.
	/// </summary>
	private		void		_CleanupEnd(
		LinkedList<MenuBase>							menu_base_list
		)
	{
		LinkedListNode<MenuBase> node			= null;
		node									= menu_base_list.First;
		while( node != null)
		{
			// The next node is saved before Remove, so removing the current node does not break
			// the walk.
			var tempNode						= node.Next;
			if( m_OpenMenuList.Contains( node.Value ) == false )
			{
				node.Value.End();
				menu_base_list.Remove( node );
			}
			node								= tempNode;
		}
	}

	/// <summary>
	/// チャイルド:Begin.
	/// </summary>
	private		void		_Begin()
	{
		if( m_OpenMenuList.Count > 0 )
		{
			do {
				if( m_OpenMenuNode == null )
				{
					m_OpenMenuNode = m_OpenMenuList.First;
				}
				else
				{
					m_OpenMenuNode = m_OpenMenuNode.Next;
				}
			} while(
				m_OpenMenuNode != null &&
				( m_ChildMenuList.Contains( m_OpenMenuNode.Value ) == true && m_RenewDictionary[ m_OpenMenuNode.Value ] == false )
				);

			if( m_OpenMenuNode != null )
			{
				m_OpenMenuNode.Value.gameObject.SetActive( true );
				m_OpenMenuNode.Value.Begin();
				// A renewed menu that is already a child stays in the list once (it is ended once).
				if( m_ChildMenuList.Contains( m_OpenMenuNode.Value ) == false )
					m_ChildMenuList.AddLast( m_OpenMenuNode.Value );
			}
		}
	}

	private		void		_Terminate(
		LinkedList<MenuBase>							menu_base_list
		)
	{
		if( menu_base_list != null )
		{
			foreach( MenuBase menu in menu_base_list )
			{
				menu.Terminate();
			}
		}
	}

	private		bool		_IsTerminateEnd(
		LinkedList<MenuBase>							menu_base_list
		)
	{
		if( menu_base_list != null )
		{
			foreach( MenuBase menu in menu_base_list )
			{
				if( menu.IsTerminateEnd() == false )
				{
					return	false;
				}
			}
		}
		return	true;
	}

	/// <summary>
	/// チャイルド:End.
	/// </summary>
	private		void		_End(
		LinkedList<MenuBase>							menu_base_list
		)
	{
		LinkedListNode<MenuBase> node			= null;
		node									= menu_base_list.First;
		while( node != null)
		{
			var tempNode						= node.Next;
			node.Value.End();
			menu_base_list.Remove( node );
			node								= tempNode;
		}
		
		menu_base_list.Clear();
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public		virtual		void		Initialize()
	{
		MyInited								= false;
		MyBegan									= false;
		_Initialize();
	}
	
	public		virtual		void		MenuInitialize()
	{
		MyInited								= false;
		MyBegan									= false;
		_Initialize();
	}

	/// <summary>
	/// Determines whether this instance is Initialize end.
	/// </summary>
	/// <returns><c>true</c> if this instance is initialize end; otherwise, <c>false</c>.</returns>
	public		virtual		bool	IsInitializeEnd()
	{
		// Initialization goes one menu per call: wait for the current one, then start the next,
		// and report done only after the last.
		if( m_OpenMenuNode != null &&
		    m_OpenMenuNode.Value.IsInitializeEnd() == false )
		{
			return	false;
		}

		if( m_OpenMenuNode != null &&
		    m_OpenMenuNode.Next != null )
		{
			_Initialize();
			return	false;
		}
		
		m_OpenMenuNode							= null;
		MyInited								= true;
		
		return	true;
	}

	/// <summary>
	/// Initializes the cancel.
	/// </summary>
	public		virtual		void		InitializeCancel()
	{
		if( m_OpenMenuNode != null )
		{
			m_OpenMenuNode.Value.InitializeCancel();
		}

		// Cancelling also marks the manager as begun, so a later MenuClear will not restart
		// initialization.
		m_OpenMenuNode							= null;
		m_OpenMenuList.Clear();
		m_RenewDictionary.Clear();
		MyInited								= true;
		MyBegan									= true;
	}

	/// <summary>
	/// Determines whether this instance is Initialize cancel.
	/// </summary>
	/// <returns><c>true</c> if this instance is initialize cancel; otherwise, <c>false</c>.</returns>
	public		virtual		bool	IsInitializeCancel()
	{
		if( m_OpenMenuNode != null &&
			m_OpenMenuNode.Value.IsInitializeCancel() == true )
		{
			return	true;
		}

		return	false;
	}

	/// <summary>
	/// Cleanup this instance.
	/// </summary>
	public		virtual		void 	Cleanup()
	{
		this._Cleanup( m_ChildMenuList );
	}

	/// <summary>
	/// Determines whether this instance is cleanup end.
	/// </summary>
	/// <returns><c>true</c> if this instance is cleanup end; otherwise, <c>false</c>.</returns>
	public		virtual		bool 	IsCleanupEnd()
	{
		if( m_ChildMenuList != null )
		{
			if( _IsCleanupEnd( m_ChildMenuList ) == false )
			{
				return	false;
			}
		}
		return	true;
	}

	/// <summary>
	/// Cleanup end.
	/// </summary>
	public		virtual		void	CleanupEnd()
	{
		_CleanupEnd( m_ChildMenuList );
	}

	/// <summary>
	/// Begin this instance.
	/// </summary>
	public		virtual		void 	Begin()
	{
		gameObject.SetActive( true );
		_Begin();
	}

	public		virtual		void 	MenuBegin()
	{
		gameObject.SetActive( true );
		_Begin();
	}

	/// <summary>
	/// Determines whether this instance is begin end.
	/// </summary>
	/// <returns><c>true</c> if this instance is begin end; otherwise, <c>false</c>.</returns>
	public		virtual		bool 	IsBeginEnd()
	{
		if( m_OpenMenuNode != null &&
		    m_OpenMenuNode.Value.IsBeginEnd() == false )
		{
			return	false;
		}

		if( m_OpenMenuNode != null &&
		    m_OpenMenuNode.Next != null )
		{
			// Begin moves one menu per call like initialization, and clears the queue once the
			// last menu has begun.
			_Begin();
			return	false;
		}

		m_OpenMenuNode							= null;
		m_OpenMenuList.Clear();
		m_RenewDictionary.Clear();
		MyBegan									= true;
		
		return	true;
	}

	/// <summary>
	/// Terminate this instance.
	/// </summary>
	public		virtual		void 	Terminate()
	{
		_Terminate( m_ChildMenuList );
	}

	/// <summary>
	/// Determines whether this instance is terminate end.
	/// </summary>
	/// <returns><c>true</c> if this instance is terminate end; otherwise, <c>false</c>.</returns>
	public		virtual		bool 	IsTerminateEnd()
	{
		if( _IsTerminateEnd( m_ChildMenuList ) == false )
		{
			return	false;
		}
		return	true;
	}

	/// <summary>
	/// Menu cleanup.
	/// </summary>
	public		virtual		void 	End()
	{
		_End( m_ChildMenuList );
		m_OpenMenuNode							= null;
		m_OpenMenuList.Clear();
		m_RenewDictionary.Clear();

		gameObject.SetActive( false );
	}

	/// <summary>
	/// Backs the action.
	/// </summary>
	/// <returns><c>true</c>, if action was backed, <c>false</c> otherwise.</returns>
	public		virtual		bool 	BackAction()
	{
		// The back action is offered to the newest child first, then to older ones, until one of
		// them handles it.
		LinkedListNode<MenuBase> node = m_ChildMenuList.Last;
		if( node == null )
		{
			return	false;
		}
		do{
			if( node.Value.Prev() == true )
			{
				return	true;
			}
			node								= node.Previous;
		}while( node != null );

		return	false;
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected		virtual		void 	Awake()
	{
		m_ChildMenuList.Clear();
		
		// Managers start inactive. Begin or MenuBegin switches them on.
		this.gameObject.SetActive( false );
	}
}
