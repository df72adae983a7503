/*
 * Shows the tutorial-break bonus screen. Start begins loading a fixed title texture and a story
 * character, then requests the layout text "TutorialBreakBonus.txt", whose JSON lists bonus
 * containers. The first container fills three present icons and a message. isOpen turns true once
 * both loads finish and the response has been handled, and the "End" click runs the close callback
 * once.
 */
using System;
using System.Linq;
using UnityEngine;

public class TutorialBreakBonusContainer
{
	public	class _PresentDays
	{
		public int		Contents;
		public int		ItemID;
		public int		Amount;
	}

	/// <summary>
	/// Only indexes 0 to 2 are read, so the data needs at least three entries.
	/// </summary>
	public	_PresentDays[]	PresentDays;
	public string			Message;
}

public class TutorialBreakBonus : MonoBehaviour {

	public enum STATE
	{
		STARTUP,
		WAIT,
	}

	public bool isOpen
	{
		get
		{
			if( !MyTitleTextureLoader.isEnd )
			{
				return false;
			}

			if( !MyCharactorStoryChrLoader.isEnd )
			{
				return false;
			}

			// MyState starts at STARTUP, the enum default, and becomes WAIT only in the response
			// callback.
			if( MyState != TutorialBreakBonus.STATE.WAIT )
			{
				return false;
			}

			return true;
		}
	}

	[SerializeField] private AssetBundleLoadUITexture MyTitleTextureLoader;
	[SerializeField] private AssetBundleLoadStoryChr MyCharactorStoryChrLoader;
	[SerializeField] private ItemIconBase_v2 MyPresent1;
	[SerializeField] private ItemIconBase_v2 MyPresent2;
	[SerializeField] private ItemIconBase_v2 MyPresent3;
	[SerializeField] private UILabel MyMessage;

	private	TutorialBreakBonusContainer	MyTutorialBreakBonusContainer;
	private	TutorialBreakBonus.STATE MyState;
	private	Action							MyCloseAction;
	private	bool							MyCloseFlg;

	public void SetState(Action act)
	{
		MyCloseAction = act;
	}

	public void PressCall_Click(
		string												code
		)
	{
		switch( code )
		{
		case("End"):
			_CloseAction();
			break;
		}
	}

	private void GetTBBonusInfo()
	{
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask( dataContainer.Con.GetLayoutXml( "TutorialBreakBonus.txt", delegate( CalreTo.SummonRoad.GetLayoutXmlResponse res )
		{
			WaitIcon.Stop();

			switch( res.Rescode )
			{
			case( 0 ):
				// The JSON is mapped to a list of containers and only its first entry is used.
				MyTutorialBreakBonusContainer = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<global::TutorialBreakBonusContainer>>(res.XmlData).First();
				MyPresent1.Set( MyTutorialBreakBonusContainer.PresentDays[0].Contents, MyTutorialBreakBonusContainer.PresentDays[0].ItemID, MyTutorialBreakBonusContainer.PresentDays[0].Amount );
				MyPresent2.Set( MyTutorialBreakBonusContainer.PresentDays[1].Contents, MyTutorialBreakBonusContainer.PresentDays[1].ItemID, MyTutorialBreakBonusContainer.PresentDays[1].Amount );
				MyPresent3.Set( MyTutorialBreakBonusContainer.PresentDays[2].Contents, MyTutorialBreakBonusContainer.PresentDays[2].ItemID, MyTutorialBreakBonusContainer.PresentDays[2].Amount );
				MyMessage.text = MyTutorialBreakBonusContainer.Message;
				break;

			default:
				PopupError.Open();
				break;
			}

			// Set after both success and error results, so isOpen can still turn true after a
			// non-zero Rescode.
			MyState				= TutorialBreakBonus.STATE.WAIT;

		}, PopupError.GetHandler(delegate()
		{
			// The delegate passed to PopupError.GetHandler re-runs GetTBBonusInfo, so the wait
			// icon and the whole request start over.
			GetTBBonusInfo();
		})));
	}

	private void _CloseAction()
	{
		if( MyCloseFlg == false )
		{
			MyCloseAction();
			MyCloseFlg = true;
		}
	}

	void Start()
	{
		MyTitleTextureLoader.Load( "Campaign/tx_t_tutorial_font" );
		MyCharactorStoryChrLoader.Load( "Story/Chr/chr001" );
		MyCharactorStoryChrLoader.hasFaceNo				= 0;

		GetTBBonusInfo();
	}
}
