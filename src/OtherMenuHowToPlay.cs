/*
 * Shows the help pages in a web view. Begin hides the status bar, sets the title plate and opens a
 * popup on the help top page under dataContainer.InfoURL, going back when the popup closes. A
 * tapped link is passed to MainMenu.ChangeMenu, and the web view closes only when that call
 * returns true. Full mode switches the hasRoot completion off on entry and back on on exit.
 */
using UnityEngine;

// 遊び方
public class OtherMenuHowToPlay : MenuBaseSingleton<OtherMenuHowToPlay>
{
	public MenuManagerBase Manager => OtherMenu.GetInstance();
	public static OtherMenuHowToPlay GetInstance() => GetInstance("Prefabs/MyPage/Other/HowToPlayMenu");

	GameObject MyWebViewObject;

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{

	}
	public override bool IsInitializeEnd()
	{
		return true;
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuStatusBar.GetInstance().DisableBar();

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Rule);

		// Kept so Prev can close the same web view later.
		MyWebViewObject = Global.CreateWebViewObject();
		MyWebViewObject.GetComponent<WebViewPopup>().Opening(
			new WebViewPopup.InitialState().Set("ヘルプ",dataContainer.InfoURL + "webview_html/help_top.html",()=> {
				MyPageTransControl.Instance.Back();
			}).SetReceiver(link => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if( MainMenu.GetInstance().ChangeMenu(link, Manager) ) {
					MyWebViewObject.GetComponent<WebViewPopup>().Close();

				}
			}).SetFullModeAction(
				new WebViewPopup.InitialState.FullModeAction(
					() => Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false),
					() => Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true)
				)
			)
		);
	}
	public override bool IsBeginEnd()
	{
		return true;
	}
	public override void Terminate()
	{

	}
	public override bool IsTerminateEnd()
	{
		return true;
	}
	public override void End()
	{
		gameObject.SetActive(false);
	}
	public override bool Prev()
	{
		// Before Begin has created the web view, the back press is not handled here.
		if (MyWebViewObject != null)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}
		return false;
	}
}
