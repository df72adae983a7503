/*
 * Drives the party menu's power-up card list. Begin shows the shared MainMenu card list in
 * POWER_UP mode with two callbacks: one opens a card's status screen, and one opens the power-up
 * screen for that card. Before leaving, the power-up callback stores a ReturnAction on
 * PowerUpMenu, which re-registers the same callbacks and then goes to the party power-up menu. The
 * party tutorial advances only while the PartyTop tutorial flag is false. Terminate turns off the
 * power-up side button, and End hides the object.
 */
using UnityEngine;

/// <summary>
/// 強化ユニット選択クラス
/// </summary>
public class SelectPowerUpMember : MenuBaseSingleton<SelectPowerUpMember> {
	//----------------------------------------------------------
	// 定数
	//----------------------------------------------------------
	
	//----------------------------------------------------------
	// public変数
	//----------------------------------------------------------
	/// <summary>
	/// カードリストの位置固定・未固定
	/// 進化後、位置維持が必要な場合false
	/// </summary>
	bool m_SetCardList = true;
	/// <summary>
	/// Copied to hasCardList.ResetPosition only in Begin, so it must be set before Begin to have an
	/// effect.
	/// </summary>
	public bool isSetCardList {
		set { m_SetCardList = value; }
		get { return m_SetCardList; }
	}
	
	//----------------------------------------------------------
	// 関数
	//----------------------------------------------------------
	/// <summary>
	/// 編成メンバー・進化ユニット検索
	/// ユニット決定するまで処理が戻ってこない為、スクリプト内に処理を書いてある
	/// </summary>
	/// <returns>表示インスタンス</returns>
	public static SelectPowerUpMember GetInstance()
	{
		// Hands this menu's prefab path to the base singleton lookup.
		return MenuBaseSingleton<SelectPowerUpMember>.GetInstance("Prefabs/MyPage/Party/SelectPowerUpMemberMenu");
	}
	
	/// <summary>
	/// メニュー管理クラス参照
	/// </summary>
	public MenuManagerBase Manager
	{
		get
		{
			return PartyMenu.GetInstance();
		}
	}
	
	/// <summary>
	/// Keeps the menu hidden until Begin activates it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		// 子メニューの初期化
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize()
	{

	}
	
	/// <summary>
	/// 初期化終了確認
	/// </summary>
	/// <returns>false=処理中,true=初期化完了</returns>
	public override bool IsInitializeEnd()
	{
		return true;
	}
	
	/// <summary>
	/// 開始
	/// </summary>
	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.PowerUp );
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(true);
		MenuStatusBar.GetInstance().DisableBar();
		
		//********
		//表示ボタン押下時
		//********
		System.Action<long> summary = delegate(long card_id) 
		{
			// Hides the shared list before the status screen opens; the supplied callback returns
			// with Back.
			MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);

			//ユニットステータス画面に遷移
			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(MyPageTransControl.UNIT_STATUS_INFO.TYPE_VIEW, card_id, 
				delegate() {
				MyPageTransControl.Instance.Back();
			}));
		};
				
		//********
		//強化ボタン押下時
		//********
		System.Action<long> click = null;
		// click is declared as null first so that its own body can pass click again inside
		// ReturnAction.
		click = delegate(long card_id){
			// ReturnAction puts the shared list back in POWER_UP mode with these same callbacks
			// before it moves to the party power-up menu.
			PowerUpMenu.GetInstance().ReturnAction = delegate() 
			{
				MainMenu.GetInstance().hasCardList.Set(CardList.MODE.POWER_UP, summary, click, summary);
				MyPageTransControl.Instance.Trans("PartyPowerUpMenu");			
			};
			// The list is hidden before the transition and shown again only through a later Begin.
			MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
			MyPageTransControl.Instance.Trans("UnitPowerUpMenuID", card_id);			
		};
		
		// ResetPosition is set before Set so that Set uses it.
		MainMenu.GetInstance().hasCardList.ResetPosition = m_SetCardList;
		MainMenu.GetInstance().hasCardList.Set(CardList.MODE.POWER_UP, summary, click, summary);
		MainMenu.GetInstance().hasCardList.SetSideMenuSprite( CardList.SideButtonType.PowerUp, true );
		
		// When the PartyTop flag is false, the party tutorial is moved forward.
		bool tutorial_flag = MyPageTutorialData.Get( MyPageTutorialData.TutorialType.PartyTop );
		if( !tutorial_flag ){
			MyPageTutorialManager.Forward( MyPageTutorialManager.Type.Party );
		}
	}
				
	/// <summary>
	/// 開始終了確認
	/// </summary>
	/// <returns>false=処理中,true=初期化完了</returns>
	public override bool IsBeginEnd()
	{
		return true;
	}
	
	/// <summary>
	/// 終了
	/// </summary>
	public override void Terminate()
	{
		// Clears the power-up side button sprite that Begin set.
		MainMenu.GetInstance().hasCardList.SetSideMenuSprite( CardList.SideButtonType.PowerUp, false );
	}
	
	/// <summary>
	/// 終了確認
	/// </summary>
	/// <returns>false=処理中,true=初期化完了</returns>
	public override bool IsTerminateEnd()
	{
		return true;
	}
	
	public override void End()
	{
		gameObject.SetActive(false);
	}
	
	// ポップアップ確認
	private bool PopupCheck()
	{
		if (PopupBase.PopupBaseTotal() > 0)
			return true;
		
		return false;
	}
	
	// 前の画面
	public override bool Prev()
	{
		if (PopupCheck() == false)
		{
			if(PartyMenu.GetInstance().IsCurrentMenu(PartyMenuSummary.GetInstance()) == false)
			{
				// SEプレイ
				CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
				
				// Returns true only after the cancel sound and Back. It returns false when a popup
				// is open or the summary is the current party menu.
				MyPageTransControl.Instance.Back();
				return true;
			}
		}
		
		return false;
	}
}
