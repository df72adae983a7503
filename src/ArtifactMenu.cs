/*
 * Drives a badge (artifact) screen. It switches between eight modes that each choose which list is
 * shown, which tab looks active and what a tap on an entry does. Initialize creates the two lists
 * and fetches the badge and card lists from the server, and IsInitializeEnd turns true once that
 * response arrives; Begin then opens the screen in Summary mode. ChangeMode puts every tab back to
 * its idle look, then a per-mode method highlights one tab, resets ArtifactList or
 * UnitListForEquip with mode-specific tap callbacks and sets the return bar. Equip, unequip and
 * slot-purchase requests run as dataContainer.Cm tasks, and on success they copy the returned
 * lists into dataContainer; selections carry across modes through MyPageData's static fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArtifactMenu : MenuBaseSingleton<ArtifactMenu> {
	/// <summary>
	/// スロット追加に必要なジュエル数
	/// </summary>
	const int JewelCost = 1;

	/// <summary>
	/// Summary, PowerUp, Sale, Eject and BadgeSelect show the artifact list; User, UserEject and
	/// UserSelect show the unit list. UserSelect picks the unit for a badge tapped in Summary, and
	/// BadgeSelect picks the badge for a unit tapped in User.
	/// </summary>
	private enum Mode {
		Summary = 0,
		PowerUp,
		Sale,
		Eject,
		User,
		UserEject,
		UserSelect,
		BadgeSelect
	}

	/// <summary>
	/// Written only by ChangeMode; the button handlers and Prev branch on it.
	/// </summary>
	private Mode m_Mode;

	/// <summary>
	/// Filled in Awake and keyed by string names such as "SummaryButton"; the Dictionary indexer
	/// throws KeyNotFoundException for any key the prefab does not provide.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, OnClickCallAction> m_Clicks;
	private System.Collections.Generic.Dictionary<string, UISprite> m_Sprites;
	private System.Collections.Generic.Dictionary<string, UILabel> m_Labels;
	private System.Collections.Generic.Dictionary<string, ButtonCollider> m_Colliders;

	/// <summary>
	/// Created in Initialize under m_ObjectON, so Initialize must run before Begin or any
	/// ChangeMode call touches them.
	/// </summary>
	private UnitListForEquip m_UnitList;
	private ArtifactList m_ArtifactList;
	[SerializeField]
	private Transform m_NormalBar;
	[SerializeField]
	private Transform m_SaleBar;
	[SerializeField]
	private GameObject m_ObjectON;
	[SerializeField]
	private GameObject m_ObjectOFF;

	/// <summary>
	/// Called by the return bar that SetReturnTop installs, and by Prev when in Summary mode.
	/// </summary>
	public System.Action ReturnAction;

	///レスポンスチェック
	private bool m_IsRespons = false;

	public static ArtifactMenu GetInstance() {
		// The base singleton is given the prefab path to load this menu from.
		return MenuBaseSingleton<ArtifactMenu>.GetInstance( "Prefabs/MyPage/Other/ArtifactMenu" );
	}

	public MenuManagerBase Manager {
		get {
			// Always resolves to the OtherMenu instance, whatever the current mode is.
			return OtherMenu.GetInstance();
		}
	}

	protected override void Awake() {
		base.Awake();

		// The false flag is passed through to ListupComponent unchanged; its meaning lives in
		// MyPageUtility.
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>( gameObject, false );
		m_Sprites = MyPageUtility.ListupComponent<UISprite>( gameObject, false );
		m_Labels = MyPageUtility.ListupComponent<UILabel>( gameObject, false );
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider>( gameObject, false );

		// From UserEject this tab returns to User, so the unit side stays open. From User or
		// Summary it does nothing. From any other mode, including UserSelect and BadgeSelect, it
		// goes to Summary.
		m_Clicks[ "SummaryButton" ].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if ( m_Mode == Mode.UserEject ) {
				ChangeMode( Mode.User );
			} else if ( m_Mode != Mode.User && m_Mode != Mode.Summary ) {
				ChangeMode( Mode.Summary );
			}
		};
		m_Clicks[ "PowerUpButton" ].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if ( m_Mode != Mode.PowerUp ) {
				ChangeMode( Mode.PowerUp );
			}
		};
		m_Clicks[ "SaleButton" ].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if ( m_Mode != Mode.Sale ) {
				ChangeMode( Mode.Sale );
			}
		};
		m_Clicks[ "EjectButton" ].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// Chooses UserEject when in User and Eject from every other mode; a tap while either
			// eject mode is already active is ignored.
			if ( m_Mode != Mode.Eject && m_Mode != Mode.UserEject ) {
				if ( m_Mode != Mode.User ) {
					ChangeMode( Mode.Eject );
				} else {
					ChangeMode( Mode.UserEject );
				}
			}
		};
		m_Clicks[ "ResetButton" ].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// ChangeMode runs before ReserveClear, and UpdateSaleLabel runs last, so the labels
			// show the cleared reservation.
			ChangeMode( Mode.Summary );
			m_ArtifactList.ReserveClear();
			UpdateSaleLabel();
		};
		m_Clicks[ "DoneButton" ].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			int num = m_ArtifactList.GetSaleReserveNum();
			// Done does nothing unless at least one badge is reserved. After SaleConfine finishes,
			// Sale mode is rebuilt before the reservation is cleared, and UpdateSaleLabel runs
			// again so the totals read zero.
			if ( num >= 1 ) {
				m_ArtifactList.SaleConfine( () => {
					ChangeMode( Mode.Sale );
					m_ArtifactList.ReserveClear();
					m_ArtifactList.ResetPanelPosition();
					UpdateSaleLabel();
				} );
			}
		};
		m_Clicks[ "ListSwitchButton" ].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// Toggles between the artifact side and the unit side. UserSelect and BadgeSelect
			// match neither branch, and both of those modes hide this button.
			if ( m_Mode == Mode.Summary || m_Mode == Mode.PowerUp || m_Mode == Mode.Sale || m_Mode == Mode.Eject ) {
				ChangeMode( Mode.User );
			} else if ( m_Mode == Mode.User || m_Mode == Mode.UserEject ) {
				ChangeMode( Mode.Summary );
			}
		};
		m_Clicks[ "LimitOpenButton" ].m_Action = () => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			BadgeUpperLimitOpen();
		};

		gameObject.SetActive( false );
	}

	/// <summary>
	/// サーバー処理後に呼ばれるコールバック
	/// </summary>
	/// <param name="complete">Complete.</param>
	void GetBadgeList( System.Action complete ){

		// Declared null first so the lambda can refer to itself; PopupError.GetHandler gets that
		// same delegate, which lets a retry resend the whole request.
		System.Action get_user_badge_list = null;
		get_user_badge_list = delegate(){

			WaitIcon.Go(0.8f);

			//サーバーに送信
			dataContainer.Cm.setTask( dataContainer.Con.GetUserBadgeList(
				//GetUserBadgeListレスポンスを受け取ったとき呼ばれる
				(CalreTo.SummonRoad.GetUserBadgeListResponse GetUserBadgeListRes)=>{

					Debug.Log("GetUserBadgeList Complete.\n");
					//成功した場合の処理

					//ユーザーバッジ情報を保存
					dataContainer.UserBadgeList = GetUserBadgeListRes.UserBadgeList.ToArray();
					// Both lists are replaced from the response before Cm.finish and
					// WaitIcon.Stop. The complete callback runs last, so IsInitializeEnd only
					// turns true once the data is stored.
					dataContainer.UserCardList = GetUserBadgeListRes.UserCardList.ToArray();
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					//コールバック追加で返してくれたバージョン
					if( complete != null ){
						complete();
					}
				}, PopupError.GetHandler(get_user_badge_list), ()=>{
					//接続に失敗した後の処理
				}, (p)=>{
					//リスポンスの状態を更新
					WaitIcon.Progress(p);
				})
			);
		};
		// Sends the request right away; the result arrives later through the callbacks.
		get_user_badge_list();
	}

	/// <summary>
	/// バッジ所持数上限拡張
	/// </summary>
	void BadgeUpperLimitOpen() {
		// Only below this value of badge_count_max_ex is a purchase offered; at or above it, the
		// "cannot increase further" popup opens and no request is sent.
		if (dataContainer.UserBase.badge_count_max_ex < 200) {
			// Starts as the "not enough jewels, buy some?" text with the current balance. When
			// juel is at least JewelCost it is replaced by a before/after count: juel 5 with cost
			// 1 gives "5→4".
			string text = "[000000]ジュエルが不足しています\n購入しますか？\n\n" +
				"[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個";
			if (dataContainer.UserBase.juel >= JewelCost) {
				text = "現在のジュエル数" + dataContainer.UserBase.juel + "→消費後のジュエル数" + (dataContainer.UserBase.juel - JewelCost);
			}
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder.setTitle("確認").
				setText("所持数(5個)を増やしますか？\n" + JewelCost + "ジュエル消費\n\n" + text).
				addButton(PopupButton.typeNo, null).
				addButton(PopupButton.typeYes, (msg) => { 
					msg.close();
					// The balance is checked again when Yes is pressed. Enough jewels sends
					// BuyBadgeMax; otherwise the screen moves to ShopMenu.
					if (dataContainer.UserBase.juel >= JewelCost) {
						BuyBadgeMax();
					} else {
						MyPageTransControl.Instance.Trans("ShopMenu",null);
					}
				}).
				open();
		} else {
			// これ以上購入できない
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder.setTitle("確認").
				setText("所持数をこれ以上購入して\n増加することはできません。").
				addButton(PopupButton.typeClose, null).
				open();
		}
	}
	/// <summary>
	/// バッジ所持数上限拡張
	/// </summary>
	void BuyBadgeMax() {
		// Self-referencing delegate so the error handler can resend the same purchase.
		System.Action buy_badge_max = null;
		buy_badge_max = delegate(){
			WaitIcon.Go(0.8f);

			//サーバーに送信
			dataContainer.Cm.setTask( dataContainer.Con.BuyBadgeMax(
				//BuyBadgeMaxレスポンスを受け取ったとき呼ばれる
				(CalreTo.SummonRoad.BuyBadgeMaxResponse getBuyBadgeMaxRes)=>{

					Debug.Log("BuyBadgeMax Complete.\n");
					//成功した場合の処理
					if(getBuyBadgeMaxRes.Rescode == 0){
						// On rescode 0, the first element of UserBase replaces the stored user
						// data, and the artifact list's badge count display is refreshed from it.
						dataContainer.SetUserBase(getBuyBadgeMaxRes.UserBase [0]);
						m_ArtifactList.SetBadgeNum();
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setTitle("完了").
							setText("所持数(5個)を増やしました。").
							addButton(PopupButton.typeClose, null).
							open();
					} else if(getBuyBadgeMaxRes.Rescode == 1101){
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setTitle("確認").
							setText("所持数をこれ以上購入して\n増加することはできません。").
							addButton(PopupButton.typeClose, null).
							open();

					} else if(getBuyBadgeMaxRes.Rescode == 1001){
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setTitle("確認").
							setText("[000000]ジュエルが不足しています\n購入しますか？").
							addButton(PopupButton.typeNo, null).
							addButton(PopupButton.typeYes, (msg) => { MyPageTransControl.Instance.Trans("ShopMenu",null); }).
							open();
					}else{
						//不明なResponse
						PopupError.Open();
					}

					// Runs after every rescode branch, so the task is finished and the wait icon
					// stopped whatever the outcome.
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					
				}, PopupError.GetHandler(buy_badge_max), ()=>{
					//接続に失敗した後の処理
				}, (p)=>{
					//リスポンスの状態を更新
					WaitIcon.Progress(p);
				})
			);
		};
		buy_badge_max();
	}

	public override void Initialize() {

		// The null checks keep a repeated Initialize from creating second copies. Both lists sit
		// under m_ObjectON, so hiding that object hides them both.
		if ( m_UnitList == null ) {
			m_UnitList = UnitListForEquip.GetInstance( m_ObjectON.transform );
		}
		if ( m_ArtifactList == null ) {
			m_ArtifactList = ArtifactList.GetInstance( m_ObjectON.transform );
		}

		// Cleared before the request, so IsInitializeEnd reports false until this round's response
		// arrives.
		m_IsRespons = false;

		//サーバーへのリクエスト
		GetBadgeList( ()=>{m_IsRespons = true;} );
	}

	public override bool IsInitializeEnd() {
		// Stays false until GetBadgeList calls its completion callback.
		return m_IsRespons;
	}




	void SetReturnTop() {
		// ReturnAction is null-checked here. Sale, UserSelect and BadgeSelect install their own
		// return bar instead of calling this.
		MenuStatusBar.GetInstance().SetReturnBar ( () => { if( ReturnAction != null ) { ReturnAction(); } } );
	}


	public override void Begin() {
		// Activated first because Awake left the object inactive.
		gameObject.SetActive( true );

		SetReturnTop();

		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Artifact );
		ChangeMode( Mode.Summary );

		if (
			(dataContainer.UserBadgeList != null)
			&& (dataContainer.UserBadgeList.Length > 0)
		) {
			m_ObjectON.SetActive(true);
			m_ObjectOFF.SetActive(false);
		} else {
			m_ObjectON.SetActive(false);
			m_ObjectOFF.SetActive(true);
		}
	}





	/// <summary>
	/// Every tab's sprite and most colliders go back to the idle state before the per-mode method
	/// highlights one. The SaleButton collider is not toggled, so only the Sale handler's own mode
	/// check stops a repeat tap.
	/// </summary>
	void ChangeMode( Mode mode ) {
		m_Mode = mode;

		m_Sprites[ "SummaryButton" ].spriteName = "tx_p_btn_sum1";
		m_Colliders[ "SummaryButton" ].Set( true );
		m_Sprites[ "PowerUpButton" ].spriteName = "tx_p_btn_strong1";
		m_Colliders[ "PowerUpButton" ].Set( true );
		m_Sprites[ "SaleButton" ].spriteName = "tx_p_btn_sale1";
		m_Sprites[ "EjectButton" ].spriteName = "tx_m_badge_btn_hazusu";
		m_Colliders[ "EjectButton" ].Set( true );

		switch ( m_Mode ) {
			case Mode.Summary: {
				ChangeSummary();
				break;
			}
			case Mode.PowerUp: {
				ChangePowerUp();
				break;
			}
			case Mode.Sale: {
				ChangeSale();
				break;
			}
			case Mode.Eject: {
				ChangeEject();
				break;
			}

			case Mode.UserEject: {
				ChangeUserEject();
				break;
			}
			case Mode.User: {
				ChangeUser();
				break;
			}
			case Mode.UserSelect: {
				ChangeUserSelect();
				break;
			}
			case Mode.BadgeSelect: {
				ChangeBadgeSelect();
				break;
			}
		}

		// Evaluated after the per-mode setup, so when there are no badges, the OFF object is shown
		// and the lists' parent hidden whatever mode was chosen.
		if (
			(dataContainer.UserBadgeList != null)
			&& (dataContainer.UserBadgeList.Length > 0)
		) {
			m_ObjectON.SetActive(true);
			m_ObjectOFF.SetActive(false);
		} else {
			m_ObjectON.SetActive(false);
			m_ObjectOFF.SetActive(true);
		}
	}





	void ChangeSummary() {
		m_Sprites[ "SummaryButton" ].spriteName = "tx_p_btn_sum2";
		m_Colliders[ "SummaryButton" ].Set( false );

		m_NormalBar.gameObject.SetActive( true );
		m_SaleBar.gameObject.SetActive( false );

		// Stores the tapped badge in MyPageData.m_SelectBadgeId, where ChangeUserSelect reads it
		// back when a unit is picked.
		System.Action<long> select = ( long id ) => {
			MyPageData.m_SelectBadgeId = id;
			ChangeMode( Mode.UserSelect );
		};

		m_UnitList.gameObject.SetActive( false );
		// The same callback goes into all three tap slots. The last delegate re-sorts the list and
		// refreshes the sale labels.
		m_ArtifactList.Reset( ArtifactList.Mode.Summay, select, select, select, delegate () { m_ArtifactList.BadgeSortAction( UpdateSaleLabel ); } );

		SetReturnTop();

		m_Sprites[ "ListSwitchImage" ].spriteName = "tx_c_search_unit";
		m_Sprites[ "ListSwitchImage" ].MakePixelPerfect();
		m_Clicks[ "ListSwitchButton" ].gameObject.SetActive( true );

		// The slot-purchase button appears in Summary only when the player owns at least one
		// badge.
		m_Clicks[ "LimitOpenButton" ].gameObject.SetActive( dataContainer.UserBadgeList.Length > 0 );
	}





	void ChangePowerUp() {
		m_Sprites[ "PowerUpButton" ].spriteName = "tx_p_btn_strong2";
		m_Colliders[ "PowerUpButton" ].Set( false );

		m_NormalBar.gameObject.SetActive( true );
		m_SaleBar.gameObject.SetActive( false );

		// Closing the power-up window rebuilds PowerUp mode, so the list shows the badge's new
		// state.
		System.Action<long> select = ( long id ) => { BadgePowerUpWindow.Open( dataContainer.getUserBadge( id ), delegate () { ChangeMode( Mode.PowerUp ); } ); };

		m_UnitList.gameObject.SetActive( false );
		m_ArtifactList.Reset( ArtifactList.Mode.PowerUp, select, select, select, delegate () { m_ArtifactList.BadgeSortAction( UpdateSaleLabel ); } );

		SetReturnTop();

		m_Sprites[ "ListSwitchImage" ].spriteName = "tx_c_search_unit";
		m_Sprites[ "ListSwitchImage" ].MakePixelPerfect();

		m_Clicks[ "LimitOpenButton" ].gameObject.SetActive( true );
	}





	void ChangeSale() {
		m_Sprites[ "SaleButton" ].spriteName = "tx_p_btn_sale2";

		m_NormalBar.gameObject.SetActive( false );
		m_SaleBar.gameObject.SetActive( true );

		// Marks the id through SetSaleReserve and refreshes the count, price and Done button; the
		// second tap slot is given a callback that does nothing.
		System.Action<long> reserve = ( long id ) => {
			m_ArtifactList.SetSaleReserve( id );
			UpdateSaleLabel();
		};
		m_UnitList.gameObject.SetActive( false );
		m_ArtifactList.Reset( ArtifactList.Mode.Sale, reserve, ( _id ) => {}, reserve, delegate () { m_ArtifactList.BadgeSortAction( UpdateSaleLabel ); } );

		// Back goes to Summary rather than to ReturnAction.
		MenuStatusBar.GetInstance().SetReturnBar ( () => {
			ChangeMode( Mode.Summary );
		} );
		// Called here so the labels match the reservation state as soon as Sale opens.
		UpdateSaleLabel();

		m_Sprites[ "ListSwitchImage" ].spriteName = "tx_c_search_unit";
		m_Sprites[ "ListSwitchImage" ].MakePixelPerfect();

		m_Clicks[ "LimitOpenButton" ].gameObject.SetActive( true );
	}





	void ChangeEject() {
		m_Sprites[ "EjectButton" ].spriteName = "tx_m_badge_btn_hazusu_on";
		m_Colliders[ "EjectButton" ].Set( false );

		m_NormalBar.gameObject.SetActive( true );
		m_SaleBar.gameObject.SetActive( false );

		System.Action<long, LitJson.CalreTo.UserBadgeContainer> equip_badge = null;
		// Unequips with the badge's stored position and wearer. The error handler resends with the
		// same arguments.
		equip_badge = delegate( long badge_id, LitJson.CalreTo.UserBadgeContainer badge_data ) {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask( dataContainer.Con.EquipBadge( false, badge_data.position, badge_id, badge_data.user_card_id,
				//サーバーから応答をうけとった時のコールバック
				(CalreTo.SummonRoad.EquipBadgeResponse res)=>{
					WaitIcon.Stop();

					dataContainer.Cm.finish();

					//成功した場合の処理
					Debug.Log("UnEquipBadge Complete.\n");

					//ユーザーバッジ情報を保存
					dataContainer.UserBadgeList = res.UserBadgeList.ToArray();
					dataContainer.UserCardList = res.UserCardList.ToArray();

					ChangeMode(Mode.Eject);

					PopupMessage.Builder builder = new PopupMessage.Builder();
					builder.setTitle("完了").
						setText("[ff0000]" + badge_data.badge_name + "\n[000000]をユニットから外しました。").
						addButton(PopupButton.typeClose, null).
						open();

					return;
					
				}, PopupError.GetHandler(
					( ) => { equip_badge( badge_id, badge_data ); }
				),
				( ) => {},
				(p) => { WaitIcon.Progress(p); }
			));
		};

		System.Action<long> open = delegate( long id ) {
			LitJson.CalreTo.UserBadgeContainer badge = dataContainer.getUserBadge( id );
			// A user_card_id of -1 means the badge is not worn, so a tap on it opens no prompt.
			if ( badge.user_card_id != -1 ) {
				PopupMessage.Builder builder = new PopupMessage.Builder();
				builder.setText( "[ff0000]" + badge.badge_name + "\n[000000]をユニットから外しますか？" ).
					addButton( PopupButton.typeNo, null ).
					addButton( PopupButton.typeYes, ( msg ) => {
						// delayClose keeps the prompt up while the request starts.
						msg.delayClose();
						equip_badge( id, badge );
					} ).
					open();
			}
		};

		m_UnitList.gameObject.SetActive( false );
		// The third tap slot gets null, unlike the other artifact modes.
		m_ArtifactList.Reset( ArtifactList.Mode.Eject, open, open, null, delegate () { m_ArtifactList.BadgeSortAction( UpdateSaleLabel ); } );
		SetReturnTop();

		m_Clicks[ "LimitOpenButton" ].gameObject.SetActive( true );
	}





	void ChangeUserEject() {
		m_Sprites[ "EjectButton" ].spriteName = "tx_m_badge_btn_hazusu_on";
		m_Colliders[ "EjectButton" ].Set( false );

		m_NormalBar.gameObject.SetActive( true );
		m_SaleBar.gameObject.SetActive( false );
		m_ArtifactList.gameObject.SetActive( false );

		// The unit list replaces the artifact list. A tap removes the badge from slot
		// MyPageData.m_SelectBadgeIndex of the tapped unit.
		m_UnitList.Reset(
			UnitListForEquip.Mode.UserEject, 
			( id ) => { // user_card_id
				LitJson.CalreTo.UserDetailCardContainer user_detail = dataContainer.getUserCardContainer( id );
				MyPageData.m_SelectBadgeId = dataContainer.GetEquipUserBadgeID( user_detail, MyPageData.m_SelectBadgeIndex );

				// An id of -1 means that slot is empty: a cancel sound plays and no request is
				// sent.
				if ( MyPageData.m_SelectBadgeId == -1 ) {
					CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
					return;
				}
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				Debug.Log( "EquipBadge Start.\n" );

				System.Action equip_badge = null;
				equip_badge = delegate(){
					WaitIcon.Go(0.8f);
					dataContainer.Cm.setTask( dataContainer.Con.EquipBadge( false, MyPageData.m_SelectBadgeIndex, MyPageData.m_SelectBadgeId, id, (CalreTo.SummonRoad.EquipBadgeResponse EquipBadgeRes)=>{
						//成功した場合の処理
						dataContainer.UserBadgeList = EquipBadgeRes.UserBadgeList.ToArray();
						dataContainer.UserCardList = EquipBadgeRes.UserCardList.ToArray();
						Debug.Log("EquipBadge Complete.\n");
						dataContainer.Cm.finish();
						WaitIcon.Stop();

						// The lists are already stored, so rebuilding UserEject shows the slot as
						// empty.
						ChangeMode( Mode.UserEject );

					}, PopupError.GetHandler(equip_badge), ()=>{
						//接続に失敗した後の処理
					}, (p)=>{
						//リスポンスの状態を更新
						WaitIcon.Progress(p);

					}));
				};

				equip_badge();
			},
			 null,
			null,
			delegate () { m_UnitList.CardListSortAction(); } );

		SetReturnTop();

		m_Clicks[ "LimitOpenButton" ].gameObject.SetActive( false );
	}





	void ChangeUser() {
		m_Sprites[ "SummaryButton" ].spriteName = "tx_p_btn_sum2";
		m_Colliders[ "SummaryButton" ].Set( false );

		m_NormalBar.gameObject.SetActive( true );
		m_SaleBar.gameObject.SetActive( false );
		m_ArtifactList.gameObject.SetActive( false );

		// The tapped id is not passed on. BadgeSelect reads the target unit from
		// MyPageData.m_SelectBadgeEquipCardId instead.
		m_UnitList.Reset( UnitListForEquip.Mode.User, ( id ) => { CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP ); ChangeMode( Mode.BadgeSelect ); }, null, null,
		                 delegate () { m_UnitList.CardListSortAction(); } );
		SetReturnTop();

		m_Sprites[ "ListSwitchImage" ].spriteName = "tx_c_search_af";
		m_Sprites[ "ListSwitchImage" ].MakePixelPerfect();
		m_Clicks[ "ListSwitchButton" ].gameObject.SetActive( true );

		m_Clicks[ "LimitOpenButton" ].gameObject.SetActive( false );
	}





	void ChangeUserSelect() {

		m_NormalBar.gameObject.SetActive( false );
		m_SaleBar.gameObject.SetActive( false );
		m_ArtifactList.gameObject.SetActive( false );

		// The badge comes from m_SelectBadgeId, set in Summary, and the tapped unit becomes the
		// target. If the badge is already worn, its wearer and position are passed so the swap can
		// be checked.
		m_UnitList.Reset( UnitListForEquip.Mode.UserSelect, ( user_card_id ) => {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			LitJson.CalreTo.UserBadgeContainer badge = dataContainer.getUserBadge( MyPageData.m_SelectBadgeId );
			LitJson.CalreTo.UserDetailCardContainer card = dataContainer.getUserCardContainer(user_card_id); // アーティファクトセットしたいユニット
			LitJson.CalreTo.UserDetailCardContainer sub_card = dataContainer.getUserCardContainer(badge.user_card_id); // 元のユニット無い場合はnull
			if (sub_card != null) {
				EquipBadge( card, badge, () => { ChangeMode(Mode.Summary); }, sub_card, badge.position );
			} else {
				EquipBadge( card, badge, () => { ChangeMode(Mode.Summary); }, null, -1);
			}
		},
		null,
		null,
		delegate () { m_UnitList.CardListSortAction(); } );

		// Back goes to Summary, where the badge was first chosen.
		MenuStatusBar.GetInstance().SetReturnBar ( () => {
			ChangeMode( Mode.Summary );
		} );

		m_Clicks[ "ListSwitchButton" ].gameObject.SetActive( false );

		m_Clicks[ "LimitOpenButton" ].gameObject.SetActive( false );
	}





	void ChangeBadgeSelect() {

		m_NormalBar.gameObject.SetActive( false );
		m_SaleBar.gameObject.SetActive( false );

		// Mirror of ChangeUserSelect: here the tapped item is the badge, and the unit comes from
		// MyPageData.m_SelectBadgeEquipCardId.
		System.Action<long> select = delegate( long user_badge_id ) {
			LitJson.CalreTo.UserBadgeContainer badge = dataContainer.getUserBadge( user_badge_id ); // アーティファクトセットしたいユニット
			LitJson.CalreTo.UserDetailCardContainer card = dataContainer.getUserCardContainer( MyPageData.m_SelectBadgeEquipCardId ); // 元のユニット
			LitJson.CalreTo.UserDetailCardContainer sub_card = dataContainer.getUserCardContainer( badge.user_card_id ); // アーティファクトセットされていたユニット。無い場合nullでOK
			if ( sub_card != null ) {
				EquipBadge( card, badge, () => { ChangeMode( Mode.Summary ); }, sub_card, badge.position );
			} else {
				EquipBadge( card, badge, () => { ChangeMode( Mode.Summary ); }, null, -1 );
			}
		};
		m_UnitList.gameObject.SetActive( false );
		m_ArtifactList.Reset( ArtifactList.Mode.BadgeSelect, select, select, select, delegate () { m_ArtifactList.BadgeSortAction( UpdateSaleLabel ); } );

		// Back returns to User, where the unit was chosen.
		MenuStatusBar.GetInstance().SetReturnBar ( () => {
			ChangeMode( Mode.User );
		} );

		m_Clicks[ "ListSwitchButton" ].gameObject.SetActive( false );

		m_Clicks[ "LimitOpenButton" ].gameObject.SetActive( false );
	}





	/// <summary>
	///		選択しているバッジをユニットから外して付け替える場合に他のバッジも外れないように複数リクエストを作成
	///		（外れてしまった場合は外れてしまったバッジは初期の空き状態に戻る）
	/// </summary>
	/// <param name="card">装着先のカード情報。</param>
	/// <param name="badge">装着するバッジ情報。</param>
	/// <param name="complete">完了時のコールバック。</param>
	/// <param name="sub_card">バッジが元々装着されていたカード情報。</param>
	/// <param name="sub_index">元のカードでのバッジ位置。</param>
	void EquipBadge(
		LitJson.CalreTo.UserDetailCardContainer card,
		LitJson.CalreTo.UserBadgeContainer badge,
		System.Action complete,
		LitJson.CalreTo.UserDetailCardContainer sub_card = null,
		int sub_index = -1 ) {

		//装着の重複チェック
		if( sub_card != null && CheckOverlapTypeCard( card, sub_index, sub_card, MyPageData.m_SelectBadgeIndex ) ){
			//重複を発見した時
			string text = "装備できるアーティファクトは\n1種類に付き1つまでです。";
			// This check runs only when the badge is worn by a unit. It tests both units' slot
			// layouts after a simulated swap.
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder.setText(text).
				addButton(PopupButton.typeOk, null).
				open();
			return;
		}
		// Rejects picking the badge type that already sits in the selected slot of this same unit.
		if ( CheckEqualsBadge( card, badge ) ) {
			string text = "選択中のアーティファクトと同じアーティファクトです。";
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder.setText( text ).
				addButton( PopupButton.typeOk, null ).
				open();
			return;
		}
		// Rejects a badge whose badge_id already sits in another slot of the target unit.
		if ( CheckOverlapType( card, badge, MyPageData.m_SelectBadgeIndex ) ) {
			string text = "装備できるアーティファクトは\n1種類に付き1つまでです。";
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder.setText( text ).
				addButton( PopupButton.typeOk, null ).
				open();
			return;
		}

		Debug.Log( "EquipBadge Start.\n" );

		//リクエスト情報の保管
		MyPageData.m_SelectBadgeId = badge.user_badge_id;
		// Stored before the request so the equip list and the retry closure both read the same
		// values.
		MyPageData.m_SelectBadgeEquipCardId = card.user_card_id;

		// リクエスト情報が作成できたら、リクエスト開始
		LitJson.CalreTo.UserBadgeContainer[] user_badges = System.Array.FindAll( dataContainer.UserBadgeList, ( x ) => { return x.user_card_id == MyPageData.m_SelectBadgeEquipCardId; } );
		// One entry per slot, with -1 meaning empty; each worn badge is placed at its own position
		// value.
		long[] equips = new long[]{ -1, -1, -1, -1, -1 };

		for ( int i = 0 ; i < equips.Length ; i ++ ) {
			if ( i >= user_badges.Length ) { continue; }
			LitJson.CalreTo.UserBadgeContainer data = user_badges[ i ];
			equips[ data.position ] = data.user_badge_id;
		}

		// A badge already on this unit swaps places with the selected slot: {10,-1,-1,-1,-1} with
		// badge 10 moved to slot 2 gives {-1,-1,10,-1,-1}. A new badge overwrites the slot:
		// {10,30,-1,-1,-1} with badge 20 in slot 1 gives {10,20,-1,-1,-1}, and 30 is left out of
		// the request.
		int index = System.Array.FindIndex( equips, ( x ) => { return x == MyPageData.m_SelectBadgeId; } );
		if ( index == -1 ) { // 新規アーティファクト
			equips[ MyPageData.m_SelectBadgeIndex ] = MyPageData.m_SelectBadgeId;
		} else { // 同じユニットについているアーティファクトで入れ替え
			long store = equips[ MyPageData.m_SelectBadgeIndex ];
			equips[ MyPageData.m_SelectBadgeIndex ] = MyPageData.m_SelectBadgeId;
			equips[ index ] = store;
		}

		string[] str_user_badge_ids = new[]{
			equips[ 0 ].ToString(),
			equips[ 1 ].ToString(),
			equips[ 2 ].ToString(),
			equips[ 3 ].ToString(),
			equips[ 4 ].ToString()
		};

		System.Action equip_badge_multi = null;
		equip_badge_multi = delegate(){
			WaitIcon.Go(0.8f);
			
			// Sends the full five-slot layout for the target unit. Cm.finish and WaitIcon.Stop run
			// before the rescode branch, so they happen on success and on error.
			dataContainer.Cm.setTask(dataContainer.Con.EquipBadgeMulti(str_user_badge_ids, MyPageData.m_SelectBadgeEquipCardId, (CalreTo.SummonRoad.EquipBadgeMultiResponse EquipBadgeMultiRes) => {
				dataContainer.Cm.finish();
				
				Debug.Log("EquipBadgeMulti Complete.\n");
				Debug.Log("EquipBadgeMulti ResCode." + EquipBadgeMultiRes.Rescode.ToString());
				
				WaitIcon.Stop();
				
				// Only rescode 0 stores the new lists and calls complete; every other code opens
				// the generic error popup and leaves the mode unchanged.
				if(EquipBadgeMultiRes.Rescode == 0) {
					//成功した場合の処理
					dataContainer.UserBadgeList = EquipBadgeMultiRes.UserBadgeList.ToArray();
					dataContainer.UserCardList = EquipBadgeMultiRes.UserCardList.ToArray();
					if ( complete != null ) {
						complete();
					}
				} else {
					//エラー
					PopupError.Open();
				}
				
				
			}, PopupError.GetHandler(equip_badge_multi), ()=>{
				//接続に失敗した後の処理
			}, (p)=>{
				//リスポンスの状態を更新
				WaitIcon.Progress(p);
			}));
		};

		equip_badge_multi();
	}
	
	/// <summary>
	/// バッジが一致しているかを判定
	/// </summary>
	/// <returns><c>true</c>, if equals badge was checked, <c>false</c> otherwise.</returns>
	/// <param name="card">Card.</param>
	/// <param name="badge">Badge.</param>
	bool CheckEqualsBadge( LitJson.CalreTo.UserDetailCardContainer card, LitJson.CalreTo.UserBadgeContainer badge ) {

		// Slot values are badge type ids (badge_id), not user badge ids.
		int[] badges = new int[]
		{
			card.badge_pos0_id,
			card.badge_pos1_id,
			card.badge_pos2_id,
			card.badge_pos3_id,
			card.badge_pos4_id
		};
		
		// True only when the badge already belongs to this card and the selected slot holds the
		// same badge_id. For example, card 7 with badge_id 5 in the selected slot and a badge of
		// card 7 with badge_id 5 gives true.
		if ( (card.user_card_id == badge.user_card_id) && (badges[ MyPageData.m_SelectBadgeIndex ] == badge.badge_id) ) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// バッジが一致しているかを判定
	/// </summary>
	/// <returns><c>true</c>, if was checked, <c>false</c> otherwise.</returns>
	/// <param name="card">Card.</param>
	/// <param name="index">Index.</param>
	bool CheckOverlapType( LitJson.CalreTo.UserDetailCardContainer card, LitJson.CalreTo.UserBadgeContainer badge, int index ) {
		// 同ユニットの同スロットを選択した場合はFALSE
		if ( (card.user_card_id == badge.user_card_id) ) {
			return false;
		}

		// バッジ種別被ルカチェック
		List<int> types = new List<int>() {
			card.badge_pos0_id,
			card.badge_pos1_id,
			card.badge_pos2_id,
			card.badge_pos3_id,
			card.badge_pos4_id
		};
		// The selected slot is dropped because its contents will be replaced. Types {3,5,-1,-1,-1}
		// at index 1 become {3,-1,-1,-1}: badge_id 5 gives false, badge_id 3 gives true.
		types.RemoveAt(index);
		
		// オーバーラップをチェック
		return types.Exists( (x) => { return x == badge.badge_id; });
	}

	/// <summary>
	/// バッジが一致している組み合わせがあるかチェック
	/// </summary>
	/// <returns><c>true</c>, if overlap type card was checked, <c>false</c> otherwise.</returns>
	/// <param name="card">Card.</param>
	/// <param name="index">Index.</param>
	/// <param name="sub_card">Sub card.</param>
	/// <param name="sub_index">Sub index.</param>
	bool CheckOverlapTypeCard(LitJson.CalreTo.UserDetailCardContainer card, int index, LitJson.CalreTo.UserDetailCardContainer sub_card, int sub_index) {
		// 同ユニットの同スロットを選択した場合はFALSE
		if ((card.user_card_id == sub_card.user_card_id)) {
			return false;
		}
		
		// バッジ位置情報を作成する
		int[] badges = new int[]
		{
			card.badge_pos0_id,
			card.badge_pos1_id,
			card.badge_pos2_id,
			card.badge_pos3_id,
			card.badge_pos4_id
		};
		
		int[] sub_badges = new int[]
		{
			sub_card.badge_pos0_id,
			sub_card.badge_pos1_id,
			sub_card.badge_pos2_id,
			sub_card.badge_pos3_id,
			sub_card.badge_pos4_id
		};
		
		// 交換後の情報を作成
		int store = badges[sub_index];
		// Example: card {3,-1,…}, sub_card {5,3,…}, with both slot arguments equal to 1. The swap
		// gives card {3,3,…} and sub_card {5,-1,…}, so the card check below returns true.
		badges[sub_index] = sub_badges[index];
		sub_badges[index] = store;
		
		// 交換後、同一カード内にタイプ被りがないかチェックする
		for (var i = 0; i < badges.Length; i++) {
			if(badges[i] == -1) {
				continue;
			}
			for (var j = 0; j < badges.Length; j++) {
				if(i == j) {
					continue;
				}
				if (badges[i] == badges[j]) {
					// オーバーラップ判定
					return true;
				}
			}
		}
		
		// Same duplicate check for the unit that gave up the badge.
		for (var i = 0; i < sub_badges.Length; i++) {
			if(sub_badges[i] == -1) {
				continue;
			}
			for (var j = 0; j < sub_badges.Length; j++) {
				if(i == j) {
					continue;
				}
				if (sub_badges[i] == sub_badges[j]) {
					// オーバーラップ判定
					return true;
				}
			}
		}
		
		return false;
	}

	void UpdateSaleLabel() {
		// The reserved count drives both the amount label and whether Done can be pressed.
		int num = m_ArtifactList.GetSaleReserveNum();
		m_Labels[ "AmountValue" ].text = num.ToString();

		m_Labels[ "PriceValue" ].text = m_ArtifactList.GetSaleReserveTotalPrise().ToString();
		// Shows the player's current money next to the reserved sale total.
		m_Labels[ "WalletValue" ].text = dataContainer.UserBase.money.ToString();


		// With nothing reserved, Done shows its idle sprite and its collider is turned off; this
		// matches the num >= 1 guard in the Done handler.
		if ( num > 0 ) {
			m_Sprites[ "DoneButton" ].spriteName = "tx_p_btn_ok2";
			m_Colliders[ "DoneButton" ].Set( true );
		} else {
			m_Sprites[ "DoneButton" ].spriteName = "tx_p_btn_ok1";
			m_Colliders[ "DoneButton" ].Set( false );
		}
	}





	public override bool IsBeginEnd() {
		// Begin does all its work at once, so there is nothing to wait for.
		return true;
	}

	public override void Terminate() {
	}

	public override bool IsTerminateEnd() {
		return true;
	}

	public override void End() {
		// Deactivated and then destroyed, so this instance cannot be reused after End.
		this.gameObject.SetActive( false );
		Destroy( this.gameObject );
	}

	bool PopupCheck() {
		
		// True while any popup counted by PopupBase is open.
		if(PopupBase.PopupBaseTotal() > 0){
			return true;
		}
		
		return false;
	}

	public override bool Prev() {
		// With no popup open, plays the cancel sound, steps back one level and returns true.
		// UserEject and BadgeSelect return to User, Summary calls ReturnAction, and every other
		// mode returns to Summary. With a popup open it changes nothing and returns false.
		if ( !PopupCheck() ) {
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			switch ( m_Mode ) {
				case Mode.Summary: {
					ReturnAction();
					break;
				}
				case Mode.PowerUp: {
					ChangeMode( Mode.Summary );
					break;
				}
				case Mode.Sale: {
					ChangeMode( Mode.Summary );
					break;
				}
				case Mode.Eject: {
					ChangeMode( Mode.Summary );
					break;
				}

				case Mode.UserSelect: {
					ChangeMode( Mode.Summary );
					break;
				}
				case Mode.User: {
					ChangeMode( Mode.Summary );
					break;
				}
				case Mode.UserEject: {
					ChangeMode( Mode.User );
					break;
				}
				case Mode.BadgeSelect: {
					ChangeMode( Mode.User );
					break;
				}
			}
			return true;
		}
		return false;
	}
}
