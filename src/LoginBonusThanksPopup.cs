/*
 * Confirmation popup for a login bonus item. Instance loads it through PopupBase.load. Opening
 * fills its labels and item frame from an InitialState and moves it from INIT to WAIT. While in
 * WAIT, releasing Escape acts like the OK button. OK plays a tap sound, runs the callback and
 * moves to END, after which Escape is ignored.
 */
using System;
using UnityEngine;
using global::LitJson.CalreTo;

public class LoginBonusThanksPopup : PopupBase
{
	/// <summary>
	/// 状態
	/// </summary>
	enum STATE
	{
		/// <summary>
		/// INIT lasts until Opening, WAIT until OK, and END afterwards.
		/// </summary>
		INIT,
		WAIT,
		END,
	}
	/// <summary>
	/// 初期化状態
	/// </summary>
	public class InitialState
	{
		public string MyTitle;
		public string MyDay;
		public LoginStampContainer MyItemContainer;
		public System.Action MyOKAction;
		
		public InitialState Set(string _title, string _day, LoginStampContainer _container,
		                        System.Action _OKaction)
		{
			MyTitle = _title;
			MyDay = _day;
			MyItemContainer = _container;
			MyOKAction = _OKaction;
			return this;
		}
	}
	[SerializeField] private UIWidget MyFrame;
	[SerializeField] private UILabel MyTitleLabel;
	[SerializeField] private UILabel MyMessageLabel;
	[SerializeField] private PresentItemFrameBase_v2 MyPresentItemFrameBase;
	[SerializeField] private UILabel MyItemLabel;
	[SerializeField] private GameObject MyPupupWindow;
	private STATE MyState;
	public InitialState MyInitialState;
	
	/// <summary>
	/// Instance
	/// </summary>
	public static GameObject Instance
	{
		get
		{
			// Each access calls load again and returns the root GameObject of the result.
			return PopupBase.load<PopupBase>
				("Prefabs/MyPage/Login/LoginBonusThanksPopup")
				.gameObject;
		}
	}					
	/// <summary>
	/// 押した時のイベント
	/// </summary>
	public void PressCall_Click(string code)
	{
		switch (code)
		{
		case "Button_OK":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyInitialState.MyOKAction();
			// Leaving WAIT stops Update from turning Escape into another OK.
			MyState = STATE.END;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// 演出開始
	/// </summary>
	public void Opening(InitialState initState)
	{
		MyInitialState = initState;
		
		// The label's own text is the format template and is overwritten here, so its placeholder
		// is used up on the first Opening.
		MyTitleLabel.text = string.Format(MyTitleLabel.text, MyInitialState.MyTitle);
		MyMessageLabel.text = string.Format(MyMessageLabel.text, MyInitialState.MyDay);
		MyPresentItemFrameBase.Set(MyInitialState.MyItemContainer);
		MyItemLabel.text = string.Format(MyItemLabel.text, MyInitialState.MyItemContainer.name);
		Global.PopUpObject(MyPupupWindow);
		MyState = STATE.WAIT;
	}
	
	void Awake()
	{
		init();
	}
	
	void Update()
	{
		switch (MyState)
		{
		case STATE.INIT:
			break;
		case STATE.WAIT:
			// Escape is checked only in WAIT, so it does nothing before Opening or after OK.
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				PressCall_Click("Button_OK");
			}
			break;
		case STATE.END:
			break;
		}
	}
}
