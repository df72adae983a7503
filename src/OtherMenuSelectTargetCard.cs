/*
 * Lets the user pick one of their cards on which to use the item whose id is in UseItemID.
 * Initialize loads the shared card list and IsInitializeEnd waits for that load. Begin puts the
 * shared list in AROUSAL mode with a view handler that opens the card's status screen and a use
 * handler that checks the awake limit and the item and rarity pairing before opening the
 * UnitArousalWindows popup. When that popup finishes, the list is rebuilt, and if the item is used
 * up the user is told and sent back.
 */
using UnityEngine;
using CalreTo;
using CalreTo.SummonRoad;
using LitJson.CalreTo;
public class OtherMenuSelectTargetCard : MenuBaseSingleton<OtherMenuSelectTargetCard>
{
	static public OtherMenuSelectTargetCard GetInstance()
	{
		return MenuBaseSingleton<OtherMenuSelectTargetCard>.GetInstance(
			   "Prefabs/MyPage/Other/SelectItemUseCardMenu"
			   );
	}

	/// <summary>
	/// With -1 the use handler does nothing.
	/// </summary>
	public int UseItemID = -1;

	/// <summary>
	/// True at first so the first Begin resets the list position; Begin clears it after passing it
	/// on.
	/// </summary>
	private bool m_IsResetListPosition = true;
	public bool isResetListPosition
	{
		get { return m_IsResetListPosition; }
		set { m_IsResetListPosition = value; }
	}
    
    private bool m_isReturnStatusView = false;

	/// <summary>メニュー管理クラスを取得
	/// </summary>
	public MenuManagerBase Manager { get { return OtherMenu.GetInstance(); } }

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}
	
	public override void Initialize()
	{
        if (!m_isReturnStatusView)
        {
            MainMenu.GetInstance().hasCardList.Load();
        }
	}
	
	public override bool IsInitializeEnd()
	{
		return MainMenu.GetInstance().hasCardList.IsLoadEnd();
	}
	
	GameObject popupWindow;
	
	public override void Begin()
	{
		gameObject.SetActive(true);
		popupWindow=null;
		//メニューのステータスバーのストック確認から戻ってくる関連
		MenuStatusBar statusBar = MenuStatusBar.GetInstance();
		statusBar.SetReturnBar(() => 
									{
										MyPageTransControl.Instance.Back();
									});
		
		// Declared null first so the popup's finish callback can call it once it is assigned
		// further down.
		System.Action update_unit_list = null;

		//演出用でリストから見参場合
		System.Action<long>use_item = delegate(long id)
		{
			if(UseItemID!=-1)
			{
				UserDetailCardContainer unit = dataContainer.getUserCardContainer(id);
				
				if(unit.awake<unit.awake_max)
				{
					// Each id from 16 to 20 is accepted only for one rarity, 1 to 5 in order; item
					// 18 on a rarity 3 card opens the window, and any other pairing does nothing.
					if ((UseItemID == 16)&&(unit.rarity==1) || 
						(UseItemID == 17)&&(unit.rarity==2) || 
						(UseItemID == 18)&&(unit.rarity==3) || 
						(UseItemID == 19)&&(unit.rarity==4) || 
						(UseItemID == 20)&&(unit.rarity==5))
					{
						// Stored so PopupCheck can block Prev while it exists.
						popupWindow=(GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Frontmost/UnitArousalWindows"));
						popupWindow.GetComponent<UnitArousalWindows>().SetState(unit.card_name,UseItemID.ToString(),id.ToString(),unit.awake,()=>{
																																if(update_unit_list!=null)
																																{
																																	update_unit_list();
																																}
																																var UseItem = dataContainer.getUserItemContainer(UseItemID);
																																// A lookup that returns a different id or a count of
																																// zero counts as used up, which shows the message
																																// and goes back.
																																if(UseItem.item_id!=UseItemID||UseItem.count==0)
																																{
																																	PopupMessage.Builder message = new PopupMessage.Builder();
																																string text = UseItem.item_name+"を使い切りました。";
																																message.setText(text)
																																	.addButton(PopupButton.typeOk,
																																			delegate(PopupMessage popup)
																																			{
																																				MyPageTransControl.Instance.Back();
																																				popup.close();
																																			})
																																	.open();
																																}
																															  });
					}
				}
				else
				{
					string text = "覚醒可能回数が最大に達したため、\nこれ以上の覚醒はできません。";
					PopupMessage.Builder message = new PopupMessage.Builder();
					message.setText(text)
						.addButton(PopupButton.typeOk, null)
						.open();
				}
			}
		};
		
		//ボンドフレンドの情報閲覧用
		System.Action<long> view = null;
		view = delegate(long id) {
									// The shared list is hidden before moving to the status
									// screen.
									MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
									MyPageTransControl.Instance.Trans("UnitStatusParam",
							                                      new MyPageTransControl.UNIT_STATUS_INFO(
																			UnitStatusParam.ListType_GetMyUnit,
																			id,
																			()=>{MyPageTransControl.Instance.Back();},
																			null));
								   };
		MainMenu.GetInstance().hasCardList.SelectItemID = UseItemID;		
		MainMenu.GetInstance().hasCardList.ResetPosition = isResetListPosition;
		// The reset is used once; later Begins keep the position unless a caller sets it again.
		isResetListPosition = false;
		// The same view handler is passed in two positions; rebuilding through this action
		// refreshes the list after an item is used.
		update_unit_list = ()=>{ MainMenu.GetInstance().hasCardList.Set(CardList.MODE.AROUSAL,
																		view,
																		use_item,
																		view
																		);};
		update_unit_list();
		
	}

	public override void End()
	{
		// Hides the shared card list too, since it is not a child of this menu.
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

    /// <summary>
    /// True while the arousal window exists or any PopupBase is open.
    /// </summary>
    private bool PopupCheck()
    {
        if (popupWindow != null)
        {
            return true;
        }
        else if (PopupBase.PopupBaseTotal() >0)
        {
            return true;
        }
		return false;
    }

	public override bool Prev()
	{
		if(!PopupCheck())
		{
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			MyPageTransControl.Instance.Back();
			return true;
		}
		// Returning false leaves the back request unhandled while a popup is up.
		return false;
	}
}
