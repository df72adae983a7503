/*
 * Runs the jewel shop screen: it waits for the payment item list, lays out one node per product,
 * and drives a recovery button that spends a jewel to refill LP. Update walks a state machine from
 * Non through Init and InitWait to Start and then Run, where it refreshes the recovery button
 * whenever the jewel count changes. The menu framework calls Initialize, IsInitializeEnd, Begin,
 * End and Prev, and StartDraw also asks a purchase-consent question whose yes answer is saved in
 * MyPageData.
 */
using CalreTo;
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopMenu : MenuBaseSingleton<ShopMenu>
{
	/// <summary>
	/// Non picks Init or Start by whether the list exists; Init requests the list and moves to
	/// InitWait, which only the request's callback leaves; Start draws and moves to Run.
	/// </summary>
	private enum State
	{
		Non,
		Init,
		InitWait,
		Start,
		Run
	}

	private const float NodeMargin = 2f;

	private const float NodeHeight = 98f;

	private const float PackNodeHeight = 192f;

	private const float RightPosX = 226f;

	private const float LeftPosX = -226f;

	private ShopMenu.State m_State;

	[SerializeField]
	private ButtonCollider m_RestButtonCol;

	[SerializeField]
	private Transform m_Pivot;

	[SerializeField]
	private UIScrollView m_ScrollView;

	private List<ShopItemBase> m_Nodes;

	private Dictionary<string, OnClickCallAction> m_Clicks;

	private Action m_ReturnAct;

	/// <summary>
	/// Last jewel count seen in Run; any difference triggers UpdateRestButton.
	/// </summary>
	private int m_PrevJuel;

	private PopupStackable MyPopupShopCheckWindow;

	public static ShopMenu GetInstance()
	{
		return MenuBaseSingleton<ShopMenu>.GetInstance("Prefabs/MyPage/Shop/ShopMenu");
	}

	public override MenuManagerBase Manager
	{
		get
		{
			return OtherMenu.GetInstance();
		}
	}

	public void SetReturnAct(Action act)
	{
		this.m_ReturnAct = act;
	}

	/// <summary>
	/// Static entry that rebuilds every product node of the singleton.
	/// </summary>
	public static void ResetAllNode()
	{
		ShopMenu.GetInstance()._ResetAllNode();
	}

	private void UpdateRestButton()
	{
		Action get_my_page = delegate
		{
			MyPageConnectAPI.GetMyPage.Request(delegate(GetMyPageResponse getMyPageRes)
			{
				WaitIcon.Stop();
			});
		};
		// RestHp is declared before it is assigned so the lambda can pass itself to
		// PopupError.GetHandler for a failed request.
		Action RestHp = null;
		RestHp = delegate
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.RestHp(delegate(RestHpResponse res)
			{
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				Debug.Log("RestHp Complete.\n");
				// A result code of 0 reports a full refill; pressing OK requests the my-page data
				// again, and that response stops the wait icon.
				if (res.Rescode == 0)
				{
					new PopupMessage.Builder().setText("LPが全回復しました。").addButton(PopupButton.typeOk, delegate(PopupMessage x)
					{
						get_my_page();
						x.close();
					}).open();
				}
				else
				{
					PopupError.Open(null, null);
				}
			}, PopupError.GetHandler(RestHp), null, null));
		};
		Action onYes = delegate
		{
			string text = "ジュエル1個を消費して\nLPを全回復しますか？";
			new PopupMessage.Builder().setText(text).addButton(PopupButton.typeNo, null).addButton(PopupButton.typeYes, delegate(PopupMessage x)
			{
				RestHp();
				x.close();
			}).open();
		};
		Action onNo = delegate
		{
			string text2 = string.Empty;
			if (dataContainer.UserBase.juel < 1)
			{
				text2 = "ジュエルが足りません。";
			}
			else
			{
				text2 = "LPが全快です。";
			}
			new PopupMessage.Builder().setText(text2).addButton(PopupButton.typeOk, null).open();
		};
		// The button is enabled only with at least one jewel and LP below max; otherwise it still
		// responds, explaining whether jewels are lacking or LP is already full.
		if (dataContainer.UserBase.juel < 1 || dataContainer.UserBase.hp >= dataContainer.UserBase.max_hp)
		{
			this.m_RestButtonCol.Set(false);
			if (this.m_Clicks.ContainsKey("Recovery"))
			{
				this.m_Clicks["Recovery"].m_Action = onNo;
			}
		}
		else
		{
			this.m_RestButtonCol.Set(true);
			if (this.m_Clicks.ContainsKey("Recovery"))
			{
				this.m_Clicks["Recovery"].m_Action = onYes;
			}
		}
	}

	private void GetPaymentItemList()
	{
		Action onNotFound = null;
		onNotFound = delegate
		{
			this.m_State = ShopMenu.State.Start;
		};
		// Setting InitWait keeps Update from sending the request again every frame.
		NativePluginBilling.GetPaymentItemList(onNotFound);
		this.m_State = ShopMenu.State.InitWait;
	}

	private void StartDraw()
	{
		base.gameObject.SetActive(true);
		this._ResetAllNode();
		this.UpdateRestButton();
		this.m_State = ShopMenu.State.Run;
		// The question repeats on each draw until a yes is saved; answering no twice destroys the
		// product nodes outside the Battle level, or in Battle resets the state to Non and
		// force-closes the jewel selection.
		if (!MyPageData.m_IsShopJuelCheck)
		{
			this.MyPopupShopCheckWindow = new PopupShopCheck.Builder().setOnOk(delegate(PopupShopCheck x)
			{
				x.close();
				MyPageData.m_IsShopJuelCheck = true;
				dataContainer.save();
			}).setOnNo(delegate(PopupShopCheck x)
			{
				new PopupMessage.Builder().setText("20歳未満の方がジュエルを買うためには\nご両親の許可が必要です。許可をいただきましたか？").addButton(PopupButton.typeNo, delegate(PopupMessage x2)
				{
					x2.close();
					x.close();
					if (Application.loadedLevelName != "Battle")
					{
						this.DestroyAllNode();
					}
					else
					{
						this.m_State = ShopMenu.State.Non;
						BtnJewelClose btnJewelClose = GameObject.Find("JewelSelect/BtnClose").GetComponent<BtnJewelClose>();
						if (btnJewelClose != null)
						{
							btnJewelClose.ForceClose();
						}
					}
				}).addButton(PopupButton.typeYes, delegate(PopupMessage x2)
				{
					x2.close();
					x.delayClose();
					MyPageData.m_IsShopJuelCheck = true;
					dataContainer.save();
				}).open();
			}).open();
		}
	}

	private void _ResetAllNode()
	{
		// Old nodes are destroyed first so a rebuild never leaves duplicates, and the scroll view
		// is reset to the new content.
		this.DestroyAllNode();
		this.CreateAllNode();
		this.m_ScrollView.ResetPosition();
	}

	private void DestroyAllNode()
	{
		for (int i = 0; i < this.m_Nodes.Count; i++)
		{
			UnityEngine.Object.Destroy(this.m_Nodes[i].gameObject);
		}
		this.m_Nodes.Clear();
	}

	/// <summary>
	/// Limited packs are laid out first, centred at x 0, then every other product in two columns at
	/// x -226 and 226.
	/// </summary>
	private void CreateAllNode()
	{
		float num = -226f;
		float num2 = 0f;
		foreach (PaymentItemContainer current in Array.FindAll<PaymentItemContainer>(dataContainer.PaymentItemList, delegate(PaymentItemContainer x)
		{
			for (int n = 0; n < Global.shop_limiteditem_list.Length; n++)
			{
				if (x.product_id == Global.shop_limiteditem_list[n].name_id)
				{
					return true;
				}
			}
			return false;
		}))
		{
			ShopItemLimitedPack shopItemLimitedPack = (ShopItemLimitedPack)UnityEngine.Object.Instantiate(Resources.Load<ShopItemLimitedPack>("Prefabs/MyPage/Shop/ShopItemLimitedPack"));
			for (int n = 0; n < Global.shop_limiteditem_list.Length; n++)
			{
				if (current.product_id == Global.shop_limiteditem_list[n].name_id)
				{
					shopItemLimitedPack.Set(Global.shop_limiteditem_list[n].name_path);
				}
			}
			shopItemLimitedPack.gameObject.SetActive(true);
			shopItemLimitedPack.transform.parent = this.m_Pivot;
			shopItemLimitedPack.transform.localScale = Vector3.one;
			shopItemLimitedPack.Set(current);
			// Expired packs report inactive after Set and get no slot. Each active pack takes 145
			// units and later packs add a 49 unit gap, so two packs sit at y 0 and -194 and the
			// next row starts at -339.
			if (shopItemLimitedPack.isActive)
			{
				if (num == 226f)
				{
					num2 -= 145f;
				}
				else if (num2 != 0f)
				{
					num2 -= 49f;
				}
				num = 0f;
				shopItemLimitedPack.transform.localPosition = new Vector3(num, num2, 0f);
				num = -226f;
				num2 -= 145f;
				this.m_Nodes.Add(shopItemLimitedPack);
			}
		}
		for (int i = 0; i < dataContainer.PaymentItemList.Length; i++)
		{
			PaymentItemContainer paymentItemContainer = dataContainer.PaymentItemList[i];
			ShopItemBase shopItemBase = null;
			bool flag = false;
			for (int j = 0; j < Global.shop_limiteditem_list.Length; j++)
			{
				if (paymentItemContainer.product_id == Global.shop_limiteditem_list[j].name_id)
				{
					flag = true;
					break;
				}
			}
			// Products in shop_limiteditem_list were handled as packs above and are skipped; those
			// in shop_item_list use the ShopItemLimited prefab, the rest ShopItemNormal.
			if (!flag)
			{
				if (shopItemBase == null)
				{
					for (int k = 0; k < Global.shop_item_list.Length; k++)
					{
						if (paymentItemContainer.product_id == Global.shop_item_list[k].name_id)
						{
							shopItemBase = (ShopItemLimited)UnityEngine.Object.Instantiate(Resources.Load<ShopItemLimited>("Prefabs/MyPage/Shop/ShopItemLimited"));
							break;
						}
					}
				}
				if (shopItemBase == null)
				{
					shopItemBase = (ShopItemNormal)UnityEngine.Object.Instantiate(Resources.Load<ShopItemNormal>("Prefabs/MyPage/Shop/ShopItemNormal"));
				}
				shopItemBase.gameObject.SetActive(true);
				shopItemBase.transform.parent = this.m_Pivot;
				shopItemBase.transform.localScale = Vector3.one;
				shopItemBase.transform.localPosition = new Vector3(num, num2, 0f);
				// Columns alternate left then right, and the row moves down 100 after each right
				// slot: with no packs, items go to (-226, 0), (226, 0), (-226, -100).
				if (num == -226f)
				{
					num = 226f;
				}
				else
				{
					num = -226f;
					num2 -= 100f;
				}
				shopItemBase.Set(paymentItemContainer);
				this.m_Nodes.Add(shopItemBase);
			}
		}
	}

	/// <summary>
	/// The list is requested at once, and IsInitializeEnd reports done as soon as
	/// dataContainer.PaymentItemList is set.
	/// </summary>
	public override void Initialize()
	{
		this.m_State = ShopMenu.State.Init;
		this.GetPaymentItemList();
	}

	public override bool IsInitializeEnd()
	{
		return dataContainer.PaymentItemList != null;
	}

	public override void Begin()
	{
		// Drawing happens immediately through StartDraw, which sets Run again after building the
		// nodes.
		this.m_State = ShopMenu.State.Run;
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Shop);
		MenuStatusBar instance = MenuStatusBar.GetInstance();
		instance.SetMoneyJuelBar_Return(this.m_ReturnAct);
		this.StartDraw();
	}

	public override void End()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Back is refused while the Loto alert window is open and is only handled when a return action
	/// was set.
	/// </summary>
	public override bool Prev()
	{
		if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			return false;
		}
		if (this.m_ReturnAct != null)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			this.m_ReturnAct();
			return true;
		}
		return false;
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(base.gameObject, false);
		// m_Nodes must exist before any rebuild, and the menu stays hidden until StartDraw
		// activates it.
		this.m_Nodes = new List<ShopItemBase>();
		if (this.m_Clicks.ContainsKey("Rule"))
		{
			this.m_Clicks["Rule"].m_Action = delegate
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("RuleMenu", null);
			};
		}
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		switch (this.m_State)
		{
		case ShopMenu.State.Non:
			if (dataContainer.PaymentItemList == null)
			{
				this.m_State = ShopMenu.State.Init;
			}
			else
			{
				this.m_State = ShopMenu.State.Start;
			}
			break;
		case ShopMenu.State.Init:
			this.GetPaymentItemList();
			break;
		case ShopMenu.State.Start:
			this.StartDraw();
			break;
		case ShopMenu.State.Run:
			if (this.m_PrevJuel != dataContainer.UserBase.juel)
			{
				this.m_PrevJuel = dataContainer.UserBase.juel;
				this.UpdateRestButton();
			}
			break;
		}
	}
}
