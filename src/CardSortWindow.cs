/*
 * Shows a reusable popup with one button per sort order. A static weak reference keeps a single
 * window: Open loads the prefab only when no live instance is held, and Close closes it and drops
 * the reference. _Open enlarges the button pool to fit the orders, gives each button a name and
 * action, stacks them vertically, hides any surplus buttons, and shows the window. The Escape key
 * closes it on some platforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardSortWindow : PopupStackable
{
	[SerializeField]
	private OnClickCallAction m_Close;
	[SerializeField]
	private Transform m_WindowFrame;
	[SerializeField]
	private UISlider m_Slider;
	[SerializeField]
	private Transform m_Pivot;
	[SerializeField]
	private SortButtonNode m_Prefab;
	private List<SortButtonNode> m_Click=new List<SortButtonNode>();

	/// <summary>
	/// The window is held without being kept alive. Open reloads the prefab whenever Target is
	/// null, and Close sets Target back to null.
	/// </summary>
	private static System.WeakReference m_Instance = new System.WeakReference(null);
	public static CardSortWindow Open(int default_type,int default_mode,System.Action[] orders,string[] names)
	{
		var task = (CardSortWindow)m_Instance.Target;
		if ( task == null ) {
			task = PopupBase.load<CardSortWindow>("Prefabs/Frontmost/SortWindow");
			m_Instance.Target = task;
		}
		return task._Open(default_type,default_mode,orders,names);
	}

	public static CardSortWindow Open(System.Action[] orders,string[] names)
	{
		// Uses the stored binder sort type and direction as the defaults.
		return Open(MyPageData.m_BinderSortType,MyPageData.m_BinderSortDir,orders,names);
	}

	public static void Close()
	{
		var task = (CardSortWindow)m_Instance.Target;
		if ( task!=null ) {
			task.close();
			m_Instance.Target = null;
		}
	}

	private CardSortWindow _Open(int default_type,int default_mode,System.Action[] orders,string[] names)
	{
		gameObject.SetActive(true);
		m_Slider.value = 0;
		// The pool only grows. With 3 nodes and 5 orders, two nodes are instantiated. With fewer
		// orders, the extra nodes are hidden below rather than destroyed.
		if (orders.Length>m_Click.Count){
			int generate_max=orders.Length-m_Click.Count;

			for (int i=0;i<generate_max;i++){
				SortButtonNode node = (SortButtonNode)Object.Instantiate(m_Prefab);
				node.transform.parent=m_Pivot;
				node.transform.localPosition=Vector3.zero;
				node.transform.localScale=Vector3.one;
				m_Click.Add(node);
			}
		}
		for (int i=0;i<m_Click.Count;i++){
			if (i<orders.Length){
				m_Click[i].gameObject.SetActive(true);
				// names is read at each active index, so it needs at least as many entries as
				// orders.
				m_Click[i].Set(names[i],orders[i]);
				// Buttons stack downward 110 units apart. For example, the third button (i=2) sits
				// at y=-220.
				m_Click[i].transform.localPosition=new Vector3(0,i*-110,0);
			}else{
				m_Click[i].gameObject.SetActive(false);
			}
		}
		appear();
		// The close handler is replaced on every opening, so only the current window's close is
		// called.
		m_Close.m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			close();};
		return this;
	}

	private void ClickSortType(int id,System.Action act)
	{
		if( act!=null )
			act();
	}
	private void ClickSortMode(int id,System.Action act)
	{
		if( act!=null )
			act();
	}

	private void Awake()
	{
		gameObject.SetActive(false);
	}

	private void EscapeKeyAction()
	{
		// Escape is handled only on Android and the two editors, and is ignored while the wait
		// icon is moving.
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
			return;

		if (WaitIcon.IsMoving())
			return;

		if (!Input.GetKeyUp(KeyCode.Escape))
			return;

		close();
	}
	private void Update()
	{
		EscapeKeyAction();
	}

	public override void close()
	{
		base.close();
	}
}
