/*
 * Drives the party menu's evolution card list. Begin shows the shared card list owned by MainMenu
 * in EVOLUTION mode and gives it two callbacks: one opens a card's status screen, and one moves to
 * the evolution menu with that card's id. When dataContainer still holds a result list with at
 * least two cards, Begin also shows the result popups. A ticket-refund popup comes first, then an
 * awakening or auto-sale popup. The awakening or auto-sale step clears the result list, so the
 * popups appear only once. Terminate turns off the evolution side button that Begin turned on, and
 * End hides the object.
 */
using UnityEngine;

/// <summary>
/// 進化ユニット選択クラス
/// </summary>
public class SelectEvolutionMember : MenuBaseSingleton<SelectEvolutionMember> {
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
	/// The flag is read only in Begin, which copies it to hasCardList.ResetPosition, so a change
	/// takes effect only if it is made before the next Begin.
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
	public static SelectEvolutionMember GetInstance()
	{
		// Hands this menu's prefab path to the base singleton lookup.
		return MenuBaseSingleton<SelectEvolutionMember>.GetInstance("Prefabs/MyPage/Party/SelectEvolutionMemberMenu");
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
	/// Deactivating right after base setup keeps the menu hidden until Begin activates it.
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
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Evolution );
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(true);
		MenuStatusBar.GetInstance().DisableBar();

		// Hides the shared list before moving to the status screen; the supplied callback returns
		// with Back. Set receives this delegate in both its second and its fourth argument.
		System.Action<long> summary = delegate(long card_id) 
		{
			MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);

			//ユニットステータス画面に遷移
			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(MyPageTransControl.UNIT_STATUS_INFO.TYPE_VIEW, card_id, 
				delegate() {
				MyPageTransControl.Instance.Back();
			}));
		};
		
		// Passes only the card id to the evolution menu transition.
		System.Action<long> click = delegate(long card_id) 
		{
			//********
			//進化ボタン押下時
			//********
			MyPageTransControl.Instance.Trans("PartyEvolutionMenuID", card_id);
		};
		
		// ResetPosition is assigned before Set so that Set already sees whether to keep the scroll
		// position.
		MainMenu.GetInstance().hasCardList.ResetPosition = m_SetCardList;
		MainMenu.GetInstance().hasCardList.Set(CardList.MODE.EVOLUTION, summary, click, summary);
		MainMenu.GetInstance().hasCardList.SetSideMenuSprite( CardList.SideButtonType.Evolution, true );
		// Reads ResultCardList[1], so it relies on the length check before show_awake_popup is
		// called. It nulls ResultCardList whatever the state, even when no popup was opened, so
		// the next Begin shows nothing.
		System.Action awake_popup =
			() =>
		{
			if(dataContainer.EvolutionState == (int)RescodeOne.Evolution.ALREADY_HAS)
			{
				string str = "すでに同じユニットを所持していたので、\n"
					+ dataContainer.ResultCardList[1].card_name + "は覚醒に使用されます。";
				PopupMessage.Builder builder = new PopupMessage.Builder();
				builder.setText(str)
					.addButton( PopupButton.typeOk )
					.open();
			}
			else if(dataContainer.EvolutionState == (int)RescodeOne.Evolution.MAX_CARD)
			{
				string str = dataContainer.ResultCardList[1].card_name + "の\n"
					+ "覚醒値が最大のため売却されます。\n"
					+ dataContainer.PayoutMoney.ToString()
					+ "ユニを入手します。\n";
				
				PopupMessage.Builder builder = new PopupMessage.Builder();
				builder.setText(str)
					.addButton( PopupButton.typeOk )
					.open();
			}
			dataContainer.ResultCardList = null;
		};
		// With refunded tickets, the ticket popup reads ResultCardList[0].awake, and awake_popup
		// waits until OK is pressed. ResultCardList therefore stays non-null until then.
		System.Action show_awake_popup =
			delegate()
		{
			if(dataContainer.NumPaybackTicket > 0)
			{
				string str = "進化前に"
						+ dataContainer.ResultCardList[0].awake.ToString() + "回覚醒していたので、\n"
						+ dataContainer.NumPaybackTicket.ToString() + "チケットが払い戻されました。";
				PopupMessage.Builder builder = new PopupMessage.Builder();
				builder.setText(str)
					.addButton(PopupButton.typeOk, (PopupMessage x) => 
					{
						// awake_popup runs before x.close(), so the second popup opens while the
						// first is still closing.
						awake_popup();
						x.close();
					})
						.open();
				
			}
			else
			{
				awake_popup();
			}
		};
		// 結果を表示
		if(dataContainer.ResultCardList != null && dataContainer.ResultCardList.Length >= 2)
		{
			// Example: with two result cards and NumPaybackTicket 3, the refund popup shows first,
			// and its OK brings up the ALREADY_HAS or MAX_CARD message.
			show_awake_popup();
		}
		// Advances the party tutorial on every Begin, whether or not result popups were shown.
		MyPageTutorialManager.Forward( MyPageTutorialManager.Type.Party );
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
		// Turns off the evolution side button sprite that Begin turned on, so the next screen does
		// not inherit it.
		MainMenu.GetInstance().hasCardList.SetSideMenuSprite( CardList.SideButtonType.Evolution, false );		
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
		// A nonzero total means some popup is open, and Prev uses that to ignore the back action.
		if (PopupBase.PopupBaseTotal() > 0)
			return true;
		
		return false;
	}
	
	// 前の画面
	public override bool Prev()
	{
		//ポップアップ画面が出ていない時
		if (PopupCheck() == false)
		{
			// サマリー表示以外の時
			if(PartyMenu.GetInstance().IsCurrentMenu(PartyMenuSummary.GetInstance()) == false)
			{
				// SEプレイ
				CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
				
				// Returns true only after playing the cancel sound and going back. It returns
				// false when a popup is open or when the party menu's current menu is the summary.
				MyPageTransControl.Instance.Back();
				return true;
			}
		}
		
		return false;
	}
}
