/*
 * Builds the error popups for failed server calls and asset loads. GetHandler(retry) returns a new
 * handler on each call. It stops the wait icon and asks whether to retry: Yes closes and calls
 * retry, while No opens a second popup whose OK clears Cm and loads Title. GetHandler() returns
 * one cached handler that has only the OK path. Open builds the same flows directly, using Yes/No
 * when a retry action is given and otherwise a single OK that goes straight to Title.
 */
using UnityEngine;
using CalreTo.SummonRoad;

public class PopupError
{
	/// <summary>
	/// リトライ処理付きのハンドラ
	/// </summary>
	public static RpcoderErrorHandler GetHandler(System.Action retry)
	{
		// errorType, message and targetScene are ignored; only errorData adds to the text.
		return (errorType, message, targetScene, errorData) => {
			WaitIcon.Stop();
			new PopupMessage.Builder()
				.setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nリトライしますか？")
				.addButton(PopupButton.typeNo, (x) => {x.delayClose();
					new PopupMessage.Builder().setText("タイトルに戻ります。")
						.addButton(PopupButton.typeOk, (x2) => {x2.close();
									if(dataContainer.Cm != null) dataContainer.Cm.Clear(); Application.LoadLevel("Title"); } ).open();})
				.addButton(PopupButton.typeYes, (x) => {x.close(); retry(); })
				.open();
		};
	}

	/// <summary>
	/// 通常のエラー部分
	/// </summary>
	private static RpcoderErrorHandler defaultHandler = null;
	public static RpcoderErrorHandler GetHandler()
	{
		// The handler is made on the first call, and every later call returns the same delegate.
		if(defaultHandler == null)
		{
		defaultHandler = (errorType, message, targetScene, errorData) => {
			WaitIcon.Stop();
			new PopupMessage.Builder()
				.setText("通信に失敗しました。" + Global.getErrorCauseString(errorData))
					.addButton(PopupButton.typeOk, (x) => {x.delayClose();
				new PopupMessage.Builder().setText("タイトルに戻ります。")
					.addButton(PopupButton.typeOk, (x2) => {x2.close();
				if(dataContainer.Cm != null) dataContainer.Cm.Clear(); Application.LoadLevel("Title"); } ).open();})
				.open();
		};
		}
		return defaultHandler;
	}

	public static void Open( object obj = null, System.Action retry = null)
	{
		string errorMessage = "通信に失敗しました。";
		// With no obj, no cause text is added, so Open() with no arguments shows only the failure
		// line and the return-to-title line.
		if(obj != null)
		{
			errorMessage += Global.getErrorCauseString(obj);
		}
		errorMessage += "\n";

		if( retry != null )
		{
			errorMessage += "リトライしますか？";
		}
		else
		{
			errorMessage += "タイトルに戻ります。";
		}

		System.Action<PopupMessage> onYesButton = (x) => {
			x.close ();
			if (retry != null) {
				retry();
			}
		};

		System.Action<PopupMessage> onNoButton = (x) => {
			x.delayClose();
				new PopupMessage.Builder().setText("タイトルに戻ります。")
					.addButton(PopupButton.typeOk, (x2) => {
						x2.close();
						if(dataContainer.Cm != null) dataContainer.Cm.Clear();
						Application.LoadLevel("Title"); } ).open();};

		System.Action<PopupMessage> onOkButton = (x) => {
			x.close();
			if(dataContainer.Cm != null) dataContainer.Cm.Clear(); 
			Application.LoadLevel("Title");};

		// With a retry action, the No button still goes to Title, but only after a second
		// confirmation popup.
		if ( retry != null ) {
			new PopupMessage.Builder()
				.setTitle( "確認"	)
				.setText( errorMessage )
				.addButton( PopupButton.typeNo,onNoButton)
				.addButton( PopupButton.typeYes,onYesButton)
				.open();
		}
		else {
			new PopupMessage.Builder()
				.setTitle( "確認" )
				.setText( errorMessage )
				.addButton( PopupButton.typeOk,onOkButton)
				.open();
		}
	}

	public static void Open( AssetBundleObjects obj , System.Action retry)
	{
		// The asset bundle object is wrapped in AssetBundleObjectsError before it goes to
		// getErrorCauseString; a retry action is always passed on here.
		Open( new AssetBundleObjectsError(obj), retry );
	}
}
