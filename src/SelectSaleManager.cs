/*
 * Handles selecting and selling cards from the shared MainMenu card list. Initialize creates
 * m_SaleCardId, and every other method that touches the list expects it to exist. Tapping a card
 * runs GetFunc, which checks whether the card is already selected, in a deck, or protected.
 * SetSaleFlag then toggles the card list's own flag and keeps m_SaleCardId in step with it. The
 * sale-confirm side button opens a confirmation popup, then a completion popup, and SaleConfine
 * sends the ids to the server only when that popup is closed. After the response, the selection is
 * emptied and the list rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using CalreTo.SummonRoad;
using System.Linq;
using LitJson.CalreTo;

/// <summary>
/// 売却処理クラス
/// </summary>
public class SelectSaleManager : MenuBaseSingleton<SelectSaleManager> {
	//----------------------------------------------------------
	// 定数
	//----------------------------------------------------------
	
	//----------------------------------------------------------
	// public変数
	//----------------------------------------------------------
	
	//----------------------------------------------------------
	// private変数
	//----------------------------------------------------------
	/// <summary>
	/// 売却ユーザーカードID
	/// </summary>
	List<long> m_SaleCardId = null;

	/// <summary>
	/// チュートリアル状態
	/// </summary>
	bool m_IsTutorialMode = false;
	
	/// <summary>
	/// カードリストの位置固定・未固定
	/// 売却後は位置を固定しないとスクロールの際Listの位置が戻ってしまう為false
	/// </summary>
	bool m_SetCardList = true;
	/// <summary>
	/// Copied to ResetPosition in CardListReset, so it also applies when the list is rebuilt after
	/// a sale.
	/// </summary>
	public bool isSetCardList {
		set { m_SetCardList = value; }
		get { return m_SetCardList; }
	}
	
	//----------------------------------------------------------
	// 関数
	//----------------------------------------------------------
	/// <summary>
	/// 売却リストクリア
	/// </summary>
	public void ClearSaleList()
	{
		// The list's flags and m_SaleCardId are cleared together so the two never disagree; the
		// confirm button is turned off because nothing is selected.
		MainMenu.GetInstance().hasCardList.ClearSaleFlag();
		m_SaleCardId.Clear();
		MainMenu.GetInstance().hasCardList.SetSideMenuSprite( CardList.SideButtonType.SaleConfine, false );
	}

	/// <summary>
	/// 売却確定
	/// </summary>
	private void SaleConfine()
	{
		// A missing or empty selection sends no request.
		if(m_SaleCardId == null)
		{
			return;
		}
		
		int num = m_SaleCardId.Count;
		if(num == 0)
		{
			return;
		}

		// 売却
		dataContainer.PayoutIds = new string[num];
		// Ids are sent as strings; for example, selected ids 1203 and 57 become "1203" and "57".
		for(int i = 0; i < num;i++) {
			dataContainer.PayoutIds[i] = m_SaleCardId[i].ToString();
		}

		// 売却処理
		System.Action payout_card = null;
		// payout_card is assigned after its declaration so that PopupError.GetHandler can receive
		// this same action when the request runs.
		payout_card = () => 
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.PayoutCard(dataContainer.PayoutIds, (PayoutCardResponse PayoutCardRes) => 
			{
				Debug.Log("PayoutCard Complete.\n");
				// Only a COMPLETE result replaces the card list, the deck list and the money with
				// the server's values; any other code opens the error popup.
				if(PayoutCardRes.Rescode == (int)RescodeOne.PayoutCard.COMPLETE)
				{
					dataContainer.UserCardList = PayoutCardRes.UserCardList.ToArray();
					dataContainer.UserDeckList = PayoutCardRes.UserDeckList.ToArray();
					dataContainer.UpdateUserDeck( dataContainer.UserDeckList );
					dataContainer.UserBase.money = PayoutCardRes.Money;
					MainMenu.GetInstance().hasCardList.SetSideMenuSprite( CardList.SideButtonType.SaleConfine, false );
				}
				else
				{
					PopupError.Open();
				}
				// These steps run for both outcomes, so the selection is cleared and the list
				// rebuilt even after an error response.
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				//売却結果ポップアップを出した後に表示更新
				// 再リスト
				m_SaleCardId.Clear();
				CardListReset();
			}, PopupError.GetHandler( payout_card ), ()=>{}, WaitIcon.Progress) );
		};
		payout_card();
	}

	/// <summary>
	/// 編成メンバー・売却ユニット検索
	/// 売却ユニット決定するまで処理が戻ってこない為、スクリプト内に処理を書いてある
	/// </summary>
	/// <returns>表示インスタンス</returns>
	public static SelectSaleManager GetInstance()
	{
		return MenuBaseSingleton<SelectSaleManager>.GetInstance("Prefabs/MyPage/Party/SelectSaleMemberMenu");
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
		// Creates the selection list used by ClearSaleList, End, SetSaleFlag and GetFunc.
		m_SaleCardId = new List<long>();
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
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.RejectMember );

		//売却確認ボタン登録
		System.Action on_click = () => 
		{
			if(m_SaleCardId == null)
			{
				return;
			}

			int card_num = m_SaleCardId.Count;
			if(card_num == 0)
			{
				return;
			}

			PopupMessage.Builder builder = new PopupMessage.Builder();
			
			//売却完了時の通常ポップアップ
			builder.setText("[ff0000]" + card_num + "[000000]体のユニットを売却して、\n[ff0000]" + MainMenu.GetInstance().hasCardList.TotalPrise + "[000000]ユニと交換しますか？")
				.addButton( PopupButton.typeNo )
				.addButton( PopupButton.typeYes, (PopupMessage x) => {
					
					// delayClose is used here and the completion popup opens immediately, before
					// any request is made.
					x.delayClose();
					// 売却完了ポップアップ
					PopupMessage.Builder builder2 = new PopupMessage.Builder();				
					
					builder2.setTitle("完了")
						.setText("[ff0000]" + MainMenu.GetInstance().hasCardList.TotalPrise + "[000000]ユニを獲得しました。")
						.addButton( PopupButton.typeClose, (PopupMessage x2) => {
							x2.close();
							// SaleConfine runs only when the completion popup's close button is
							// pressed.
							SaleConfine();
						})
						.open();
				})
					.open();
		};
		// The confirm button action is registered on every Begin, before the list is rebuilt.
		MainMenu.GetInstance().hasCardList.SetSideMenuClickAction(CardList.SideButtonType.SaleConfine, on_click);
		
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(true);
		MenuStatusBar.GetInstance().DisableBar();
		// The list is rebuilt first, then the confirm button starts switched off.
		CardListReset();
		MainMenu.GetInstance().hasCardList.SetSideMenuSprite( CardList.SideButtonType.SaleConfine, false );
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
	}
	
	/// <summary>
	/// 終了確認
	/// </summary>
	/// <returns>false=処理中,true=初期化完了</returns>
	public override bool IsTerminateEnd()
	{
		return true;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void End()
	{
		// Tutorial mode is reset here, so SetTutorialMode must be called again before each Begin
		// that needs it.
		m_IsTutorialMode = false;
		MainMenu.GetInstance().hasCardList.ClearSaleFlag();
		m_SaleCardId.Clear();
		MainMenu.GetInstance().hasCardList.SetSideMenuSprite( CardList.SideButtonType.SaleConfine, false );
		gameObject.SetActive(false);
	}

	/// <summary>
	/// カード再リスト
	/// </summary>
	public void CardListReset()
	{
		//********
		//ユニット取得時の動作
		//********
		System.Action<long> GetFunc = delegate(long user_card_id) 
		{
			// str stays empty unless a popup message is built.
			string str = string.Empty;
			//同じリストの中にあるかチェック
			bool check = false;
			// check is true when the tapped card is already selected, which means this tap will
			// deselect it.
			foreach(long chk_id in m_SaleCardId)
			{
				if(chk_id == user_card_id)
				{
					check = true;
					break;
				}
			}
			//デッキで使われているかチェック
			bool[] is_deck = new bool[8];
			for(int i=0;i<8;i++)
			{
				is_deck[i] = false;
			}

			bool all_check = false;
			// Scans 8 decks of 4 slots each. A card in slot 2 of the third deck sets is_deck[2]
			// and all_check.
			for(int i=0; i<8; i++)
			{
				for(int j=0; j<4; j++)
				{
					UserDetailCardContainer user_card = dataContainer.GetUserDeckCard(i, j);
					if(user_card != null)
					{
						if(user_card.user_card_id == user_card_id)
						{
							is_deck[i] = true;
							all_check = true;
						}
					}
				}
			}

			//保護されているカードかチェック
			UserDetailCardContainer uc = dataContainer.getUserCardContainer(user_card_id);
			// Any nonzero protect value counts as protected.
			bool protect = uc.protect != 0;
			//********
			//売却確認
			//現在リストになくかつ保護されている場合処理をしない
			//現在リストになくかつデッキに入っている場合は赤テキストで選択可能
			//現在リストにあり外す場合、ポップアップ無しで処理
			//********
			if(m_IsTutorialMode) {
				SetSaleFlag(user_card_id);
			} else {
				// The protection check comes first, so a protected card that is also in a deck
				// gets the protection message. An already-selected card skips both branches and is
				// deselected.
				if(!check && protect) {			//売却リスト未登録かつユニット保護
					str =  "[ff0000]保護されているため、売却できません。"
						+ "\n\n"
						+ "売却するにはユニットステータス画面から、\n"
							+ "保護を解除する必要があります。[-]";
					PopupMessage.Builder builder = new PopupMessage.Builder();
					builder.setText(str)
						.addButton( PopupButton.typeOk )
						.open();
				} else if(!check && all_check) {	//売却リスト未登録かつデッキ使用中
					// Takes the first deck that holds the card; index 2 produces the label with 3.
					for(int i=0;i<8;i++)
					{
						if(i < is_deck.Length)
						{
							if(is_deck[i])
							{
								str = "デッキ" + (i+1).ToString();
								break;
							}
						}
					}
					PopupMessage.Builder builder = new PopupMessage.Builder();
					builder.setText("[ff0000]" + str + "\n" + "[000000]にセット中のユニットです。\n売却しますか？")
						.addButton( PopupButton.typeNo )
						.addButton( PopupButton.typeYes, (PopupMessage x) => {
							x.close();
							// Selection happens only after Yes; pressing No leaves the card
							// unselected.
							SetSaleFlag(user_card_id);
						})
						.open();
				} else {							//上記以外（売却リスト未登録もしくは使用中）の場合
					SetSaleFlag(user_card_id);
				}
			}
		};

		//********
		//ユニット表示時動作
		//********
		System.Action<long> SummaryFunc = delegate(long user_card_id) 
		{
			MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
			//ユニットステータス画面に遷移
			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(MyPageTransControl.UNIT_STATUS_INFO.TYPE_VIEW, user_card_id, 
												delegate() {
													MyPageTransControl.Instance.Back();
												}));
		};
		// Tutorial mode switches the list to SALE_TUTORIAL.
		CardList.MODE mode = CardList.MODE.SALE;
		if(m_IsTutorialMode)
			mode = CardList.MODE.SALE_TUTORIAL;
		MainMenu.GetInstance().hasCardList.ResetPosition = m_SetCardList;
		MainMenu.GetInstance().hasCardList.Set(mode, SummaryFunc, GetFunc, SummaryFunc);
	}

	/// <summary>
	/// 売却フラグ処理
	/// </summary>
	/// <param name="user_card_id">ユーザーカードID</param>
	void SetSaleFlag(long user_card_id)
	{
		// SetSaleFlag on the card list returns the card's new state: true adds the id and false
		// removes it.
		bool all_flag = MainMenu.GetInstance().hasCardList.SetSaleFlag(user_card_id);
		if (all_flag) {
			m_SaleCardId.Add(user_card_id);
		} else {
			m_SaleCardId.Remove(user_card_id);
		}
		// The confirm button is on exactly while at least one id is selected.
		if(m_SaleCardId.Count > 0)
			MainMenu.GetInstance().hasCardList.SetSideMenuSprite( CardList.SideButtonType.SaleConfine, true );
		else
			MainMenu.GetInstance().hasCardList.SetSideMenuSprite( CardList.SideButtonType.SaleConfine, false );
	}
	
	// ポップアップ確認
	private bool PopupCheck()
	{
		if (PopupBase.PopupBaseTotal() > 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// チュートリアル状態をONにする
	/// </summary>
	public void SetTutorialMode()
	{
		// Read by GetFunc and by CardListReset, and cleared by End.
		m_IsTutorialMode = true;
	}
	
	// 前の画面
	public override bool Prev() {
		//ポップアップ画面が出ていない時
		if (PopupCheck() == false) {
			// サマリー表示以外の時
			if(PartyMenu.GetInstance().IsCurrentMenu(PartyMenuSummary.GetInstance()) == false) {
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
