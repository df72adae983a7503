/*
 * Keeps one of ten status bars visible under m_Pivot and sets it up for the current screen. Each
 * public Set* method calls SetActiveBar, which turns on the pivot and the chosen bar and turns off
 * the other nine. It then hands shop, return, sort or percentage actions to that bar. The HP/EXP
 * variants also create or hide a raid button parented to m_HpExpBar. The shop variants of
 * MoneyJuelBar and TicketBar put a sale icon on the shop button according to
 * dataContainer.ShopSaleMode.
 */
using UnityEngine;
using System;

public class MenuStatusBar : MonoBehaviour
{
        [SerializeField]
	private MoneyJuelBar m_MoneyJuelBar;

        [SerializeField]
	private HpExpBar m_HpExpBar;

        [SerializeField]
	private SortBar m_SortBar;

        [SerializeField]
	private ReturnBar m_ReturnBar;

        [SerializeField]
	private ShopBar m_ShopBar;

        [SerializeField]
	private TicketBar m_TicketBar;

        [SerializeField]
	private OrbAPBar m_OrbAPBar;

        [SerializeField]
	private MoneyBar m_MoneyBar;

        [SerializeField]
	private ExpBar m_ExpBar;

        [SerializeField]
	private PercentageBar m_PercentageBar;

        [SerializeField]
        private Transform m_Pivot;

        /// <summary>
        /// Created on the first EnableRaidButton call and reused after that; stays null while the
        /// prefab cannot be loaded.
        /// </summary>
        private LPGuageRaidButton m_RaidButton;

        /// <summary>
        /// Current sale icon instance, rebuilt on each call that finds a positive sale mode.
        /// </summary>
        private GameObject m_SaleIcon = null;

        private static MenuStatusBar _implemented = null;

        /// <summary>
        /// Returns null when no instance is registered, so callers must check the result.
        /// </summary>
        public static MenuStatusBar GetInstance()
        {
		// A registered component whose GameObject compares as null is destroyed and unregistered
		// before returning.
		if (MenuStatusBar._implemented != null 
			&& MenuStatusBar._implemented.gameObject == null)
		{
			Destroy(MenuStatusBar._implemented);
			MenuStatusBar._implemented = null;
		}
		
		return MenuStatusBar._implemented;
	}

	private void OnDestroy()
	{
		if (MenuStatusBar._implemented == this)
		{
			MenuStatusBar._implemented = null;
		}
	}
	
        /// <summary>
        /// Unlike MenuFrame, a duplicate here destroys its whole GameObject, not just this
        /// component.
        /// </summary>
        private void Awake()
        {
                if (MenuStatusBar._implemented != null 
                        && MenuStatusBar._implemented != this)
	        {
                        Destroy(this.gameObject);
                        return;
		 }
		
		MenuStatusBar._implemented = this;
        }


        /// <summary>
        /// The array is rebuilt on each call from the serialized bars; an object that is not in it
        /// hides all ten bars while the pivot stays shown.
        /// </summary>
        private void SetActiveBar(GameObject active_obj)
        {
                var OBJS = new GameObject[]{
                        m_MoneyJuelBar.gameObject
                        ,m_HpExpBar.gameObject
                        ,m_SortBar.gameObject
                        ,m_ReturnBar.gameObject
                        ,m_ShopBar.gameObject
                                                ,m_TicketBar.gameObject
                        ,m_OrbAPBar.gameObject
                        ,m_MoneyBar.gameObject
                        ,m_ExpBar.gameObject
                        ,m_PercentageBar.gameObject
                };

                // Turning the pivot back on undoes DisableBar, so any Set* call makes the status
                // bar visible again.
                m_Pivot.gameObject.SetActive(true);

                for (int i = 0; i < OBJS.Length; ++i)
                {
                        if (OBJS[i] == active_obj)
                        {
                                OBJS[i].SetActive(true);
                        }
                        else
                        {
                                OBJS[i].SetActive(false);
                        }
                }
        }

        /// <summary>
        /// Hides only the pivot; the bars keep their own active states for the next Set* call.
        /// </summary>
        public void DisableBar()
        {
                m_Pivot.gameObject.SetActive(false);
        }


        public void SetHpExpBar()
        {
                SetActiveBar(m_HpExpBar.gameObject);
                m_HpExpBar.SetHpExpOnly();
                // Every HP/EXP and EXP setup hides the raid button; only the SetHpExpRaidBar
                // variants show it again afterwards.
                DisableRaidButton();
        }

        public void SetHpExpBar_Shop(Action act = null)
        {
                SetActiveBar(m_HpExpBar.gameObject);
                m_HpExpBar.SetShop(act);
                DisableRaidButton();
        }

        public void SetHpExpBar_Return(Action act = null)
        {
                SetActiveBar(m_HpExpBar.gameObject);
                m_HpExpBar.SetReturn(act);
                DisableRaidButton();
        }

        public void SetExpBar_Shop(Action act = null)
        {
                SetActiveBar(m_ExpBar.gameObject);
                m_ExpBar.SetShop(act);
                DisableRaidButton();
        }

        public void SetExpBar_Return(Action act = null)
        {
                SetActiveBar(m_ExpBar.gameObject);
                m_ExpBar.SetReturn( act );
                DisableRaidButton();
        }

        /// <summary>
        /// Setups for other bars leave the raid button alone; it is a child of m_HpExpBar, so
        /// turning that bar off hides the button as well.
        /// </summary>
        public void SetMoneyJuelBar()
        {
                SetActiveBar(m_MoneyJuelBar.gameObject);
                m_MoneyJuelBar.SetJuelOnly();
        }

        public void SetMoneyJuelBar_Shop(Action act = null)
        {
                SetActiveBar(m_MoneyJuelBar.gameObject);
                // After the bar is set up, the sale icon is placed at the origin of its shop
                // button.
                m_MoneyJuelBar.SetShop(act);

                // ショップボタンのサイズ取得
                SaleIcon(m_MoneyJuelBar.GetShopButtonTransform(), Vector3.zero);
        }

        public void SetMoneyJuelBar_Return(Action act = null)
        {
                SetActiveBar(m_MoneyJuelBar.gameObject);
                m_MoneyJuelBar.SetReturn(act);
        }

        public void SetSortBar(Action sort = null)
        {
                SetActiveBar(m_SortBar.gameObject);
                m_SortBar.SetSort();
                m_SortBar.SetSortAction(sort);
        }

        public void SetSortBar_Shop(Action shop = null, Action sort = null)
        {
                SetActiveBar(m_SortBar.gameObject);
                m_SortBar.SetSortShop(shop);
                m_SortBar.SetSortAction(sort);
        }

        public void SetSortBar_Return(Action ret = null, Action sort = null)
        {
                SetActiveBar(m_SortBar.gameObject);
                m_SortBar.SetSortReturn(ret);
                m_SortBar.SetSortAction(sort);
        }

        public void SetReturnBar(Action ret = null)
        {
                SetActiveBar(m_ReturnBar.gameObject);
                m_ReturnBar.SetReturn(ret);
        }

        public void SetShopBar(Action ret = null)
        {
                SetActiveBar(m_ShopBar.gameObject);
                m_ShopBar.SetReturn(ret);
        }

        public void SetTicketBar_Shop(Action ret = null)
        {
                SetActiveBar(m_TicketBar.gameObject);
                m_TicketBar.SetShop(ret);

                // ショップボタンのサイズ取得
                SaleIcon(m_TicketBar.GetShopButtonTransform(), Vector3.zero);
        }

        public void SetOrbApBar()
        {
                SetActiveBar(m_OrbAPBar.gameObject);
                m_OrbAPBar.SetApOnly();
        }

        public void SetOrbApBar_Shop(Action ret = null)
        {
                SetActiveBar(m_OrbAPBar.gameObject);
                m_OrbAPBar.SetShop(ret);
        }

        public void SetOrbApBar_Return(Action ret = null)
        {
                SetActiveBar(m_OrbAPBar.gameObject);
                m_OrbAPBar.SetReturn(ret);
        }

        public void SetMoneyBar_Shop(Action ret = null)
        {
                SetActiveBar(m_MoneyBar.gameObject);
                m_MoneyBar.SetShop(ret);
        }

        public void SetMoneyBar_Return(Action ret = null)
        {
                SetActiveBar(m_MoneyBar.gameObject);
                m_MoneyBar.SetReturn(ret);
        }

        public void SetParcentage(Action ret = null, Action par = null)
        {
                SetActiveBar(m_PercentageBar.gameObject);
                m_PercentageBar.SetReturn(ret);
                m_PercentageBar.SetPercentage(par);
        }

        /// <summary>
        /// Order matters: SetHpExpBar hides the raid button, then EnableRaidButton shows it again
        /// with the new action.
        /// </summary>
        public void SetHpExpRaidBar(Action raid = null)
        {
                SetHpExpBar();
                EnableRaidButton(raid);
        }

        public void SetHpExpRaidBar_Return(Action ret = null, Action raid = null)
        {
                SetHpExpBar_Return(ret);
                EnableRaidButton(raid);
        }
        /// <summary>
        /// Wraps raid in an action that always plays the tap sound and calls raid only when it is
        /// not null.
        /// </summary>
        private void EnableRaidButton(Action raid)
        {
                Action act = () =>
                {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                        if (raid != null)
                        {
                                raid();
                        }
                };

                if (m_RaidButton == null)
                {
                        // The prefab is loaded once; if Resources.Load returns null, the field
                        // stays null and the next call tries again.
                        var prefab = Resources.Load("Prefabs/MyPage/Raid/Raid_btn");
                        if (prefab != null)
                        {
                                var obj = (GameObject)Instantiate(prefab);
                                if (obj != null)
                                {
                                        m_RaidButton = obj.GetComponent<LPGuageRaidButton>();
                                        // Parented under the HP/EXP bar, with scale and position
                                        // reset so the button sits at that bar's origin.
                                        m_RaidButton.transform.parent = m_HpExpBar.transform;
                                        m_RaidButton.transform.localScale = Vector3.one;
                                        m_RaidButton.transform.localPosition = Vector3.zero;
                                        m_RaidButton.Initialize();
                                        m_RaidButton.SetClick(act);
                                }
                        }
                }
                else
                {
                        // Reuse path: reactivate, re-initialize and replace the click action, so
                        // an earlier raid action is no longer called.
                        m_RaidButton.gameObject.SetActive(true);
                        m_RaidButton.Initialize();
                        m_RaidButton.SetClick(act);
                }
        }
        private void DisableRaidButton()
        {
                if (m_RaidButton != null)
                {
                        m_RaidButton.gameObject.SetActive(false);
                }
        }

        /// <summary>
        /// Picks the icon from dataContainer.ShopSaleMode: above 0 an icon is always rebuilt, using
        /// the Shop72hsSaleIcon prefab for mode 2 and ShopSaleIcon for other positive modes; 0 or
        /// below only hides an existing icon and keeps it.
        /// </summary>
        private void SaleIcon(Transform root, Vector3 pos)
        {
                if (dataContainer.ShopSaleMode > 0)
                {
                        if (m_SaleIcon != null)
                        {
                                // The old icon is destroyed first, so each call leaves at most one
                                // icon.
                                UnityEngine.Object.Destroy(m_SaleIcon);
                                m_SaleIcon = null;
                        }
                        if (dataContainer.ShopSaleMode == 2)
                        {
                                m_SaleIcon = UnityEngine.Object.Instantiate(Resources.Load("OnRom/Effect/Shop72hsSaleIcon")) as GameObject;
                        }
                        else
                        {
                                m_SaleIcon = UnityEngine.Object.Instantiate(Resources.Load("OnRom/Effect/ShopSaleIcon")) as GameObject;
                        }
                        m_SaleIcon.SetActive(true);
                        // The parent is set before local position and scale, so pos is measured
                        // from root, which callers pass as the shop button's transform.
                        m_SaleIcon.transform.parent = root;
                        m_SaleIcon.transform.localPosition = pos;
                        m_SaleIcon.transform.localScale = Vector3.one;
                }
                else
                {
                        if (m_SaleIcon != null)
                        {
                                m_SaleIcon.SetActive(false);
                        }
                }
        }
}
