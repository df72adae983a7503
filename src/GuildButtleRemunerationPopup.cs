/*
 * Reward popup. Opening formats the title, message and item labels from an InitialState, sets the
 * item frame and pops up the window. The OK button plays a tap sound and runs the stored callback.
 * Awake runs the PopupBase init.
 */
using UnityEngine;

public class GuildButtleRemunerationPopup : PopupBase
{
	[SerializeField]
	private UILabel MyTitleLabel;
	[SerializeField]
	private UILabel MyMessageLabel;
	[SerializeField]
	private PresentItemFrameBase_v2 MyPresentItemFrameBase;
	[SerializeField]
	private UILabel MyItemLabel;
	[SerializeField]
	private GameObject MyPupupWindow;
	public InitialState MyInitialState;

	/// <summary>
	/// 初期化状態
	/// </summary>
	public class InitialState
	{
		public string MyTitle;
		public string MyDay;
		public global::LitJson.CalreTo.LoginStampContainer MyItemContainer;
		public System.Action MyOKAction;

		/// <summary>
		/// Returns the same instance so it can be chained directly after new.
		/// </summary>
		public InitialState Set(string _title, string _day, global::LitJson.CalreTo.LoginStampContainer _container,
								System.Action _OKaction)
		{
			MyTitle = _title;
			MyDay = _day;
			MyItemContainer = _container;
			MyOKAction = _OKaction;
			return this;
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
			// MyInitialState is only set by Opening, so OK must not arrive before Opening has run.
			MyInitialState.MyOKAction();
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

		// Each label's current text is the format template and is replaced by the result, so its
		// {0} placeholder is only available on the first Opening.
		MyTitleLabel.text = string.Format(MyTitleLabel.text, MyInitialState.MyTitle);
		MyMessageLabel.text = string.Format(MyMessageLabel.text, MyInitialState.MyDay);
		MyPresentItemFrameBase.Set(MyInitialState.MyItemContainer);
		MyItemLabel.text = string.Format(MyItemLabel.text, MyInitialState.MyItemContainer.name);
		Global.PopUpObject(MyPupupWindow);
	}

	void Awake()
	{
		init();
	}
}
