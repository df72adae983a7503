/*
 * Opens the serial code web page as soon as the menu begins and leaves the menu when that page
 * closes. Links tapped in the page go to ChangeMenu, and the popup is closed when ChangeMenu
 * accepts one. Prev closes the page while it is open and otherwise reports the back request as
 * unhandled.
 */
using UnityEngine;
using LitJson;
using CalreTo;
using CalreTo.SummonRoad;

/// <summary>シリアルコードUI
/// </summary>
public class OtherMenuSerialCode : MenuBaseSingleton<OtherMenuSerialCode>
{
	// メニュー管理クラスを取得
	static public OtherMenuSerialCode GetInstance()
	{
		return MenuBaseSingleton<OtherMenuSerialCode>.GetInstance(
			   "Prefabs/MyPage/Other/SerialCode"
			   );
	}
	
	/// <summary>メニューマネージャの取得
	/// </summary>
	public MenuManagerBase Manager { get { return OtherMenu.GetInstance(); } }
	
	private GameObject MyWebViewObject;

	/// <summary>
	/// Close callback of the popup: goes back from this menu and marks the page closed.
	/// </summary>
	private void WebViewClose()
	{
		MyPageTransControl.Instance.Back();
        MyWebViewObject = null;
	}

	public override void Begin()
	{
		MyWebViewObject = Global.CreateWebViewObject();
		WebViewPopup w = MyWebViewObject.GetComponent<WebViewPopup>();
		WebViewPopup.InitialState s = new WebViewPopup.InitialState();
		w.Opening(
			s .Set("お得情報"
					,dataContainer.InfoURL+ "webview_html/code.php"
					, ()=>{
								WebViewClose();
						   }
					)
			  .SetReceiver((string link)=>{
																CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
																if(MainMenu.GetInstance().ChangeMenu(link, Manager))
																{
																	// Closed only when ChangeMenu accepted the link.
																	MyWebViewObject.GetComponent<WebViewPopup>().Close();
																}
															}
			 )
			  .SetFullModeAction(
				  new WebViewPopup.InitialState.FullModeAction(
					  ()=>MainMenu.GetInstance().hasRoot.SetActiveCompletion(false),//フルウェブビューに入ったら、非アクティブに
					  ()=>MainMenu.GetInstance().hasRoot.SetActiveCompletion(true)//フルウェブビューから出たら、アクティブに
				  )
			  )
		);
	}
	
	public override bool Prev() {
		// With no page open, returns false so the back request is not handled here.
		if (null != MyWebViewObject) {
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}
		return false;
	}
}
