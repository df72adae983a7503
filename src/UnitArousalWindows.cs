/*
 * A confirmation window for raising a unit's awakening value with an item. SetState stores the
 * item id, unit id and current value and fills the labels. Yes sends UseAwakeItem and replaces the
 * user item and card lists with those in the response. Rescode 0 closes the window and shows the
 * new value. Any other code shows a failure message and leaves the window open. No closes the
 * window, and Close runs MyCloseAction before destroying it.
 */
using UnityEngine;
using CalreTo.SummonRoad;

public class UnitArousalWindows : PopupBase {

	[SerializeField]
	private UILabel			labelMain;
	[SerializeField]
	private UILabel			labelBefore;
	[SerializeField]
	private UILabel			labelAfter;
	private string			MyName;
	private string			MyItemID;
	private string			MyUnitID;
	private int				MyNowNum;
	private System.Action	MyCloseAction;

	// public --------------------------------------------------

	public void SetState(string name, string iID, string uID, int num, System.Action close)
	{
		MyName = name;
		MyItemID = iID;
		MyUnitID = uID;
		MyNowNum = num;
		// labelMain.text is used as a format template with {0} for the name, so it must still hold
		// that template; the first call replaces it.
		labelMain.text = string.Format(labelMain.text,name);
		labelBefore.text = MyNowNum.ToString();
		// For example, num 2 shows 2 before and 3 after.
		labelAfter.text = (MyNowNum + 1).ToString();
		MyCloseAction = close;
	}

	public void PressCall_Click( string code )
	{
		switch( code )
		{
		case "YesButton":
			{
				// クリック音
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				// タップされたのでサーバからデータ取得
				System.Action use_awake_item = null;
				// The delegate is declared first so it can pass itself to GetHandler as the retry
				// action, which sends the same request again.
				use_awake_item = () => {
					WaitIcon.Go(0.8f);
					dataContainer.Cm.setTask(
						dataContainer.Con.UseAwakeItem(
							MyItemID, MyUnitID
							, (UseAwakeItemResponse res) => {
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								Debug.Log( "UseAwakeItem Complete.\n" );
								//ユーザーアイテムリストのアップデート
								dataContainer.UserItemList = res.UserItemList.ToArray();
								//ユーザーカードリストのアップデート
								dataContainer.UserCardList = res.UserCardList.ToArray();
								
								if(res.Rescode == 0)
								{
									Close();
									new PopupMessage.Builder().setText(string.Format("[FF0000]{0}[-]\n[000000]の覚醒値が[FF0000]{1}[-][000000]に上がりました。[-]",MyName,MyNowNum + 1))
										.addButton (PopupButton.typeClose, null)
											.open ();
								}
								else
								{
									new PopupMessage.Builder().setText("覚醒処理に失敗しました。")
										.addButton (PopupButton.typeClose, null)
											.open ();
								}
							}
							,PopupError.GetHandler( use_awake_item )));
				};
				use_awake_item();
			}
			break;
		case "NoButton":
			// キャンセル音
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			Close();
			break;
		}
	}

	// private ----------------------------------------

	private void Close()
	{
		if (MyCloseAction != null)
		{
			MyCloseAction();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// 初回処理
	/// </summary>
	private void Awake()
	{
		// PopupBase's init is run when the window is created.
		this.init();
	}
}
