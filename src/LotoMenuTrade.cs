/*
 * Screen that lists medal trades and item trades from the shop. Initialize starts a shop list
 * request, and IsInitializeEnd reports when its answer has arrived. Begin then shows the screen,
 * selects the trade tab in the top parts and fills both scroll lists from dataContainer. Row
 * objects are pooled and reused across visits, and End hides them together with the top parts.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Ionic.Zlib;
using System.Security.Cryptography;
using CalreTo;
using CalreTo.SummonRoad;
using LitJson.CalreTo;

public class LotoMenuTrade : MenuBaseSingleton<LotoMenuTrade>
{
    [SerializeField]
    TradeMedalNode m_TradeMedalNodePrefab;
    [SerializeField]
    Transform m_TradeMedalPivot;
    [SerializeField]
    UIScrollView m_MedalScroll;

    [SerializeField]
    TradeItemNode m_TradeItemNodePrefab;
    [SerializeField]
    Transform m_TradeItemPivot;
    [SerializeField]
    UIScrollView m_ItemScroll;


    List<TradeMedalNode> m_TradeMedalNodes = new List<TradeMedalNode>();
    List<TradeItemNode> m_TradeItemNodes = new List<TradeItemNode>();

    /// <summary>
    /// Hands this menu's prefab path to the base singleton lookup.
    /// </summary>
    public static new LotoMenuTrade GetInstance()
    {
        return MenuBaseSingleton<LotoMenuTrade>.GetInstance("Prefabs/MyPage/Loto/TradeMenu");
    }
    UIAtlas m_Atlas;
    Dictionary<string, UISprite> m_Sprites;

    /// <summary>
    /// Set once the shop request has answered, with data or with an error; read by IsInitializeEnd.
    /// </summary>
    bool m_IsRespons = false;

    override public MenuManagerBase Manager
    {
        get { return LotoMenu.GetInstance(); }
    }

    protected override void Awake()
    {
        base.Awake();
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The flag is reset so that a repeated Initialize waits for the new answer. The request is
    /// kept in a variable so the error handler can run it again as a retry, and it is declared null
    /// first because the lambda refers to itself. Only a zero result code replaces the shop lists;
    /// otherwise the old lists stay and an error popup opens.
    /// </summary>
    private void GetShopItemList()
    {
        m_IsRespons = false;

        Action get_shop_item_list = null;
        get_shop_item_list = () =>
        {
            WaitIcon.Go(0.8f);

            dataContainer.Cm.setTask(dataContainer.Con.GetShopItemList(
            (getShopItemListRes) =>
            {
                Debug.Log("GetShopItemList Complete.\n");
                if (getShopItemListRes.Rescode == 0)
                {

                    dataContainer.ShopItemList = getShopItemListRes.ShopItemList.ToArray();
                    dataContainer.ShopMedalList = getShopItemListRes.ShopMedalList.ToArray();
                    dataContainer.ShopSaleMode = getShopItemListRes.ShopSaleMode;
                }
                else
                {
                    PopupError.Open(null, null);
                }

                dataContainer.Cm.finish();
                m_IsRespons = true;
                WaitIcon.Stop();

            }, PopupError.GetHandler(get_shop_item_list), () =>
            {
            },
            (progress) => {
                WaitIcon.Progress(progress);
            }));

        };

        get_shop_item_list();
    }

    public override void Initialize()
    {
        GetShopItemList();
    }

    public override bool IsInitializeEnd()
    {
        return m_IsRespons;
    }

    /// <summary>
    /// Grows each pool only by the rows beyond the pivot's current child count, which relies on the
    /// pivot holding nothing but pooled nodes. Each list entry gets one shown node and the leftover
    /// nodes are hidden. Rows stack downward, 167 units apart for medals and 126 for items, so the
    /// third medal row sits at y = -334. Each node receives SetList as its callback, which lets it
    /// rebuild both lists.
    /// </summary>
    void SetList()
    {
        for (int i = m_TradeMedalPivot.childCount; i < dataContainer.ShopMedalList.Length; i++)
        {
            TradeMedalNode node = (TradeMedalNode)GameObject.Instantiate(m_TradeMedalNodePrefab);
            node.transform.parent = m_TradeMedalPivot;
            node.transform.localPosition = Vector3.zero;
            node.transform.localScale = Vector3.one;

            m_TradeMedalNodes.Add(node);
        }

        for (int i = 0; i < m_TradeMedalNodes.Count; i++)
        {
            if (i < dataContainer.ShopMedalList.Length)
            {
                m_TradeMedalNodes[i].gameObject.SetActive(true);
                m_TradeMedalNodes[i].Set(dataContainer.ShopMedalList[i], SetList);
                m_TradeMedalNodes[i].transform.localPosition = new Vector3(0, i * -167, 0);
            }
            else
            {
                m_TradeMedalNodes[i].gameObject.SetActive(false);
            }
        }

        for (int i = m_TradeItemPivot.childCount; i < dataContainer.ShopItemList.Length; i++)
        {
            TradeItemNode node = (TradeItemNode)GameObject.Instantiate(m_TradeItemNodePrefab);
            node.transform.parent = m_TradeItemPivot;
            node.transform.localPosition = Vector3.zero;
            node.transform.localScale = Vector3.one;

            m_TradeItemNodes.Add(node);
        }
        for (int i = 0; i < m_TradeItemNodes.Count; i++)
        {
            if (i < dataContainer.ShopItemList.Length)
            {
                m_TradeItemNodes[i].gameObject.SetActive(true);
                m_TradeItemNodes[i].Set(dataContainer.ShopItemList[i], SetList);
                m_TradeItemNodes[i].transform.localPosition = new Vector3(0, i * -126, 0);
            }
            else
            {
                m_TradeItemNodes[i].gameObject.SetActive(false);
            }
        }
    }

    public override void Begin()
    {
        this.gameObject.SetActive(true);

        // Trade-1 is the tab name formed from the Trade prefix and group id -1.
        LotoMenu.GetInstance().GetTopParts().SetActiveButton("Trade" + (-1).ToString());

        MenuStatusBar.GetInstance().SetTicketBar_Shop(()=>{
            MyPageTransControl.Instance.Trans("ShopMenu");
        });

        SetList();

        bool gachaTutorialFlg = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop);
        if (!gachaTutorialFlg)
        {
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
        }

        // Reset after SetList so the scroll views start at the top of the rebuilt rows.
        this.m_MedalScroll.ResetPosition();
        this.m_ItemScroll.ResetPosition();

        var tab_name = "Trade";
        // Title sprites use the atlas that LotoMenu returns for the Trade tab; setSprite skips
        // names not found on this menu.
        m_Atlas = LotoMenu.GetInstance().GetLotoAtlas(tab_name);

        SetSprites();

        BackGroundManager.SetBG(BackGroundManager.BGType.MYPAGE_LOTO);
    }

    void SetSprites()
    {
        setSprite("RightTitle", "tx_g_medal_title_right");
        setSprite("LeftTitle", "tx_g_medal_title_left");
    }
    void setSprite(string name, string spritename, UIAtlas atlas = null)
    {
        if (atlas == null)
            atlas = m_Atlas;
        if (m_Sprites.ContainsKey(name))
        {
            m_Sprites[name].atlas = atlas;
            m_Sprites[name].spriteName = spritename;
        }
    }

    /// <summary>
    /// Rows are hidden, not destroyed, so the next Begin reuses them.
    /// </summary>
    public override void End()
    {
        m_TradeMedalNodes.ForEach(x => { x.gameObject.SetActive(false); });
        m_TradeItemNodes.ForEach(x => { x.gameObject.SetActive(false); });

        LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns false, which blocks back navigation, while LotoMenu has an alert window open.
    /// </summary>
    public override bool Prev()
    {
        if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
            return false;

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl.Instance.Back();

        return true;
    }

}
