/*
 * Shows the rules and legal information menu, in which each button opens a web page under
 * dataContainer.InfoURL in a web view popup. Awake looks up the scroll view and the
 * OnClickCallAction components by name, binds five tap handlers, and hides the object. Each
 * handler sets WebViewOpen and MyWebViewObject, and the shared close_act clears both when the
 * popup reports closing or when a link from the page changes menu. Prev and the status bar return
 * button use m_ReturnAct when it is set and go back through MyPageTransControl otherwise; while a
 * page is open, Prev closes it instead of leaving.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>規約UI
/// </summary>
public class OtherMenuRule : MenuBaseSingleton<OtherMenuRule> 
{
	// メニュー管理クラスを取得
	static public OtherMenuRule GetInstance()
	{
		return MenuBaseSingleton<OtherMenuRule>.GetInstance(
			   "Prefabs/MyPage/Rule/RuleMenu"
			   );
	}
	
	/// <summary>メニューマネージャの取得
	/// </summary>
	public MenuManagerBase Manager { get { return OtherMenu.GetInstance(); } }
	
	private const float view_space_w = 1136f;
	private const float view_space_h = 640f;
	
	/// <summary>
	/// The popup object currently open, or null after close_act runs.
	/// </summary>
	private GameObject MyWebViewObject;

	//スクロールビューを閉じない場合は、クリックイベントを設定
	private Dictionary<string, OnClickCallAction> m_Clicks;
	/// <summary>
	/// Found once in Awake and reset to the top on each Begin.
	/// </summary>
	private UIScrollView m_ScrollView;
	
	/// <summary>
	/// Set through SetReturnAct; when non-null it replaces the default back navigation for both
	/// Prev and the status bar button.
	/// </summary>
	private System.Action m_ReturnAct;
		
	/// <summary>
	/// Decides whether Prev leaves the menu or closes the open page.
	/// </summary>
	private bool WebViewOpen;
		
	protected override void Awake()
	{
		base.Awake();
		//スクロールビューを取得
		m_ScrollView = GetComponentInChildren<UIScrollView>();
		//クリックイベントの全取得
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>( gameObject , false );

		// Given to each popup as its close callback and also run after a link changes menu, so the
		// menu stops treating a page as open.
		Action close_act=()=>{
			WebViewOpen = false;
			MyWebViewObject = null;
		};
		
		//利用規約を開く
		m_Clicks["TermsOfUse"].m_Action = delegate()
										  {
											  //SEを鳴らす
											  CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
											  // Raised before the popup is created so a Prev
											  // during opening goes to Close.
											  WebViewOpen = true;
											  // A new popup object is created on every tap.
											  MyWebViewObject = Global.CreateWebViewObject();
											  WebViewPopup w = MyWebViewObject.GetComponent<WebViewPopup>();
					                          WebViewPopup.InitialState s = new WebViewPopup.InitialState();
											  // Set takes the title, the page address and the
											  // close callback; SetReceiver handles links tapped
											  // in the page; SetFullModeAction deactivates the
											  // main root when the page goes full screen and
											  // reactivates it when it leaves.
											  w.Opening(
												  s .Set("利用規約"
														,dataContainer.InfoURL+ "webview_html/rules.html"
														, close_act)
													.SetReceiver((string link)=>{
																									CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
																									// Only when ChangeMenu accepts the link are the
																									// open-page fields cleared.
																									if(MainMenu.GetInstance().ChangeMenu(link, Manager))
																									{
																										close_act();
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
										  };
		
		//特定商取引を開く
		m_Clicks["SpecificTrade"].m_Action = delegate()
											 {
											  //SEを鳴らす
											  CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
											  // Same pattern as the terms page, with the law page
											  // address.
											  WebViewOpen = true;
											  MyWebViewObject = Global.CreateWebViewObject();
											  WebViewPopup w = MyWebViewObject.GetComponent<WebViewPopup>();
					                          WebViewPopup.InitialState s = new WebViewPopup.InitialState();
											  w.Opening(
												  s .Set("特定商取引"
														,dataContainer.InfoURL+ "webview_html/law.html"
														, close_act)
													.SetReceiver((string link)=>{
																									CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
																									if(MainMenu.GetInstance().ChangeMenu(link, Manager))
																									{
																										close_act();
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
										  };
		
		//個人情報の取り扱い
		m_Clicks["PersonalInfomation"].m_Action = delegate()
												 {
													  //SEを鳴らす
													  CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
													  // Same pattern, with the policy page address.
													  WebViewOpen = true;
													  MyWebViewObject = Global.CreateWebViewObject();
													  WebViewPopup w = MyWebViewObject.GetComponent<WebViewPopup>();
					                          			WebViewPopup.InitialState s = new WebViewPopup.InitialState();
													  w.Opening(
														  s .Set("プライバシポリシー"
																,dataContainer.InfoURL+ "webview_html/policy.html"
																, close_act)
															.SetReceiver((string link)=>{
																									CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
																									if(MainMenu.GetInstance().ChangeMenu(link, Manager))
																									{
																										close_act();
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
												 };
		//資金決済法に基づくの取り扱い
		m_Clicks["FundSettlement"].m_Action = delegate()
												 {
													  //SEを鳴らす
													  CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
													  // Same pattern, with the payment page address.
													  WebViewOpen = true;
													  MyWebViewObject = Global.CreateWebViewObject();
													  WebViewPopup w = MyWebViewObject.GetComponent<WebViewPopup>();
													  WebViewPopup.InitialState s = new WebViewPopup.InitialState();
													  w.Opening(s.Set("資金決済法に基づく表記"
													  					,dataContainer.InfoURL+ "webview_html/payment.html"
																		, close_act)
																.SetReceiver((string link)=>{
																									CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
																									if(MainMenu.GetInstance().ChangeMenu(link, Manager))
																									{
																										close_act();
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
												 };
		//権利表記
		m_Clicks["CopyRight"].m_Action = () => {
													  //SEを鳴らす
													  CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
													  WebViewOpen = true;
													  MyWebViewObject = Global.CreateWebViewObject();
													  WebViewPopup w = MyWebViewObject.GetComponent<WebViewPopup>();
					                          			WebViewPopup.InitialState s = new WebViewPopup.InitialState();
													  // This page has no SetReceiver, so links tapped in
													  // it are not passed to ChangeMenu.
													  w.Opening(
														  s .Set( "権利表記"
														  		 ,dataContainer.InfoURL+"webview_html/credit.html"
																, close_act
																)
															.SetFullModeAction(
																new WebViewPopup.InitialState.FullModeAction(
																	()=>MainMenu.GetInstance().hasRoot.SetActiveCompletion(false),//フルウェブビューに入ったら、非アクティブに
																	()=>MainMenu.GetInstance().hasRoot.SetActiveCompletion(true)//フルウェブビューから出たら、アクティブに
																)
															)
					  					);
										  };
		
		// Hidden only after every handler is bound, until Begin shows it.
		gameObject.SetActive( false );
	}
	#region implemented abstract members of MenuManagerBase
	/// <summary>
	/// Nothing to load, so IsInitializeEnd reports ready at once.
	/// </summary>
	public override void Initialize ()
	{
	}

	
	public override bool IsInitializeEnd ()
	{
		return true;
	}
	
	public override void Begin ()
	{
		gameObject.SetActive( true );
		
		#region メニューのステータスバーのストック確認から戻ってくる関連
		//本来戻るときは、前のメニューに戻りたいが、最初のメニューに戻るほうが確実なので
		MenuStatusBar m_StatusBar = MenuStatusBar.GetInstance();
		if( m_StatusBar != null )
		{
			// The return action is chosen when the button is tapped, so a later SetReturnAct still
			// takes effect.
			m_StatusBar.SetMoneyJuelBar_Return(
				() => 
				{
					if(m_ReturnAct!=null)
					{
						m_ReturnAct();
					}
					else
					{
						MyPageTransControl.Instance.Back();
					}
				}
			);
		}
		#endregion
		m_ScrollView.ResetPosition();
		//タイトルプレートの設定
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Rule );
	}
	
	public override bool IsBeginEnd ()
	{
		return true;
	}
	
	/// <summary>
	/// Nothing to release; the popup objects are not touched here.
	/// </summary>
	public override void Terminate ()
	{}
	
	public override bool IsTerminateEnd ()
	{
		return true;
	}
	
	public override void End ()
	{
		gameObject.SetActive( false );
	}
	#endregion
	/// <summary>
	/// Passing null restores the default back navigation.
	/// </summary>
	public void SetReturnAct(System.Action return_act)
	{
		m_ReturnAct = return_act;
	}
	
	public override bool Prev()
	{
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		
		// Returns true on both paths; when a page is open the menu stays and only the popup is
		// told to close.
		if(!WebViewOpen)
		{
			if(m_ReturnAct!=null)
			{
				m_ReturnAct();
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		}
		else
		{
			// Depends on MyWebViewObject being set whenever WebViewOpen is true.
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
		}
		return true;
	}
}
