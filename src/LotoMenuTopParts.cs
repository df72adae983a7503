/*
 * Builds and maintains the row of gacha tab buttons on the lottery top menu. Initialize reads tab
 * definitions from dataContainer.LotoTabs and then creates one button per gacha in
 * dataContainer.GachaList whose tab name has a definition; the tab name is a type prefix plus the
 * gacha's group id. Each button's GameObject, click handler, sprite and optional decoration are
 * stored in dictionaries keyed by that name. SetActiveButton, called after Initialize, lays the
 * shown tabs out on the grid, orders their draw depth and swaps each sprite to its on, off or
 * closed image. Awake must run first because it creates the dictionaries and finds the grid.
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

public class LotoMenuTopParts : MonoBehaviour
{
    /// <summary>
    /// Width in UI units that the tab row has to fit into; SetGrid shrinks the tabs when their
    /// total width is larger.
    /// </summary>
    const int TAB_SHOWAREA_W = 960;
  
    [SerializeField]
    GameObject MyLotoTopButtonPrefab;
    

    /// <summary>
    /// Tab definitions keyed by tab name; when a name repeats, the first definition is kept.
    /// </summary>
    Dictionary<string, LotoMenuDataContainers.LotoTab> m_TabDatas;



    /// <summary>
    /// These dictionaries share the tab name as key. Buttons in m_Tabs live across Initialize calls
    /// and are re-enabled rather than created again.
    /// </summary>
    Dictionary<string, GameObject> m_Tabs;
    Dictionary<string, OnClickCallAction> m_Clicks;
    Dictionary<string, UISprite> m_Sprites;
    /// <summary>
    /// Empty pivot objects under each tab that hold the loaded decoration; they are destroyed by
    /// every Initialize and by Terminate.
    /// </summary>
    Dictionary<string, GameObject> m_Decos;
    UIGrid m_Grid;

    /// <summary>
    /// Rebuilds the shown tab set: all existing buttons are hidden and their decorations destroyed,
    /// then only the tabs for the current gacha list are enabled again. A tab whose atlas name is
    /// not found in altas_list keeps the atlas its sprite already has.
    /// </summary>
    public void Initialize(List<UIAtlas> altas_list)
    {
        m_TabDatas = new Dictionary<string, LotoMenuDataContainers.LotoTab>();

        for (int i = 0; i < dataContainer.LotoTabs.Length; i++)
        {
            string name = dataContainer.LotoTabs[i].tabName;
            if (m_TabDatas.ContainsKey(name))
                continue;
            m_TabDatas.Add(name, dataContainer.LotoTabs[i]);
        }

        ClearDeco();
        DisableTabs();
        

        AddTabFromData();

        // Every shown tab starts on its on image; ChangeButtonImage later sets the real state.
        foreach (LotoMenuDataContainers.LotoTab tab in m_TabDatas.Values)
        {
            UISprite sprite;
            if (!m_Sprites.TryGetValue(tab.tabName, out sprite))
                continue;

            if (!string.IsNullOrEmpty(tab.atlas))
            {
                UIAtlas altas = altas_list.Find(x => x.name == tab.atlas);
                if (altas != null)
                {
                    sprite.atlas = altas;
                }
            }
            sprite.spriteName = tab.onImage;
        }

    }

    /// <summary>
    /// Applies an atlas that arrives after Initialize to the tabs whose atlas field names it.
    /// </summary>
    public void SetAtlas(UIAtlas loto_atlas)
    {
        foreach (LotoMenuDataContainers.LotoTab tab in m_TabDatas.Values)
        {
            if (tab.atlas == string.Empty)
                continue;

            if (tab.atlas != loto_atlas.name)
                continue;

            UISprite sprite;
            if (m_Sprites.TryGetValue(tab.tabName, out sprite))
            {
                sprite.atlas = loto_atlas;
            }
        }
    }

    /// <summary>
    /// Positions are reset to minus each tab's weight, so a tab with weight 3 starts at x = -3 and
    /// larger weights sit further left before the grid lays the tabs out.
    /// </summary>
    public void SetActiveButton(string button_name)
    {
        gameObject.SetActive(true);


        foreach(string name in m_Tabs.Keys)
        {
            if (m_TabDatas.ContainsKey(name))
            {
                m_Tabs[name].transform.localPosition = new Vector3(m_TabDatas[name].weight*-1, 0, 0);
            }
        }


        // Order matters: SetDepth reads the positions left by the grid layout, and
        // ChangeButtonImage then lifts the selected tab above those depths.
        SetGrid();
        SetDepth();
        ChangeButtonImage(button_name);
    }


    /// <summary>
    /// An id of -1 falls back to the first gacha of the type unless some gacha has id -1.
    /// </summary>
    public bool GetTabRect(int gacha_type, out Rect rect)
    {
        return GetTabRect(gacha_type, -1, out rect);
    }
    /// <summary>
    /// Among the LotoDatas of this type, takes the one with gacha_id, or else the first, and uses
    /// its groupId to finish the tab name; type 3 with groupId 2 gives Rare2. Returns true whenever
    /// such a gacha exists, even if no tab by that name was created, and rect is then empty.
    /// </summary>
    public bool GetTabRect(int gacha_type, int gacha_id, out Rect rect)
    {
        rect = new Rect();
        if (dataContainer.LotoDatas == null)
            return false;

        var dates = dataContainer.LotoDatas.FindAll(x => x.type == gacha_type);
        if (dates == null || dates.Count == 0)
            return false;
     
        var data = dates.Find(x => x.id == gacha_id);
        if(data == null)
            data = dates[0];

        string tab_name = ConvertType2TabName(gacha_type) + data.groupId.ToString();
        rect = this.GetTabRect(tab_name);
        return true;
    }
    /// <summary>
    /// Uses the tab's local position in the grid and the sprite's current size, which SetGrid may
    /// have shrunk.
    /// </summary>
    public Rect GetTabRect(string tab_name)
    {
        if (!m_Tabs.ContainsKey(tab_name))
            return new Rect();

        return new Rect(m_Tabs[tab_name].transform.localPosition.x, m_Tabs[tab_name].transform.localPosition.y, m_Sprites[tab_name].width,m_Sprites[tab_name].height);
    }

    public void Terminate()
    {
        ClearDeco();
    }

    void DisableTabs()
    {
        foreach(GameObject tab in m_Tabs.Values)
        {
            tab.SetActive(false);
        }

    }

    /// <summary>
    /// Gachas with no LotoData entry get no tab. Gachas that map to the same tab name produce a
    /// single button, because AddTab creates each button only once.
    /// </summary>
    void AddTabFromData()
    {
        Array.ForEach(dataContainer.GachaList, (x) => {

            LotoMenuDataContainers.LotoData LotoData = dataContainer.LotoDatas.Find(y => y.id == x.gacha_id);

            if (LotoData == null)
                return;

            int gacha_Group = LotoData.groupId ;

            string tabName = ConvertType2TabName(x.gacha_type) + gacha_Group.ToString();
            AddTab(tabName);
        });
    }


    /// <summary>
    /// Every tab is treated as having the native width of the first defined tab, with neighbours
    /// overlapping by 7 units. With a width of 200 and 5 active tabs, the row needs 5*200 - 7*4 =
    /// 972, a surplus of 12, so each tab loses 12/5 = 2 units and cells are 960/5 = 192 wide. With
    /// 4 tabs the surplus is 800 - 21 - 960 = -181, so the 240 cell is clamped between 193 and 230,
    /// giving 230.
    /// </summary>
    void SetGrid()
    {
        if (!m_Sprites.ContainsKey(dataContainer.LotoTabs[0].tabName))
            return;

        UISprite sprite = m_Sprites[dataContainer.LotoTabs[0].tabName];
        sprite.MakePixelPerfect();
        int tag_width = sprite.width;
        int tab_space = 30;
        int tab_overlap = -7;

		int tabCount = 0;
		foreach( GameObject mytab in m_Tabs.Values)
		{
			if(mytab.activeSelf)
				tabCount++;
		}

		int cell_width = TAB_SHOWAREA_W / tabCount;

        int surplus = (tag_width * tabCount + tab_overlap * (tabCount-1)) - TAB_SHOWAREA_W;

        if (surplus > 0)
        {
			// Integer division drops the remainder, so the row can still be up to tabCount-1 units
			// wider than the area.
			int surpls_tag = surplus / tabCount;

            // Covers every defined tab that has a sprite, hidden ones included.
            for (int i = 0; i < dataContainer.LotoTabs.Length; i++)
            {
                string name = dataContainer.LotoTabs[i].tabName;
                if (!m_Sprites.ContainsKey(name))
                    continue;

                UISprite tab = m_Sprites[name];
                // Restoring the native size first means the shrink is measured from the native
                // width and does not pile up over repeated calls.
                tab.MakePixelPerfect();

                if (!string.IsNullOrEmpty(dataContainer.LotoTabs[i].deco))
                {
                    // The decoration is squeezed horizontally by the same ratio as its tab; for
                    // example, (200-2)/200 = 0.99.
                    float scale = ((float)tab.width - (float)surpls_tag) / (float)tab.width;

                    GameObject deco;
                    // The lookup by tab.name works because AddTab names each button object after
                    // its tab.
                    if (m_Decos.TryGetValue(tab.name, out deco))
                    {
                        Vector3 decoScale = deco.transform.localScale;
                        decoScale.x = scale;
                        deco.transform.localScale = decoScale;
                    }
                }

				tab.width = tab.width - surpls_tag;
            }
        }
        else
        {
            cell_width = Math.Min(cell_width, tag_width + tab_space);
            cell_width = Math.Max(cell_width, tag_width + tab_overlap);

            for (int i = 0; i < dataContainer.LotoTabs.Length; i++)
            {
                string name = dataContainer.LotoTabs[i].tabName;
                if (!m_Sprites.ContainsKey(name))
                    continue;

                UISprite tab = m_Sprites[name];
				tab.MakePixelPerfect();
            }
        }

        m_Grid.cellWidth = cell_width;
        m_Grid.Reposition();
    }

    /// <summary>
    /// The comparison sorts by descending x, so the rightmost tab gets depth 0 and each tab further
    /// left draws over its right neighbour.
    /// </summary>
    void SetDepth()
    {

        // sort
        List<UISprite> sprites = new List<UISprite>(m_Sprites.Values);
 
        sprites.Sort((l, r) => 
            {
                Vector3 v = r.transform.localPosition;
                return Math.Sign(v.x - l.transform.localPosition.x);
            });
        
        for (var i = 0; i < sprites.Count; i++)
        {
            sprites[i].depth = i;
        }

    }


    /// <summary>
    /// Creates the button on the first call for a name and only re-enables it on later calls; names
    /// without a definition are ignored.
    /// </summary>
    void AddTab(string tab_name)
    {
        if (!m_TabDatas.ContainsKey(tab_name))
            return;

        if (!m_Tabs.ContainsKey(tab_name))
        {
            GameObject instance = Instantiate(MyLotoTopButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            instance.name = tab_name;

            if (!m_Clicks.ContainsKey(instance.name))
            {
                OnClickCallAction action = instance.GetComponent<OnClickCallAction>();
                if (action != null)
                {
                    m_Clicks.Add(instance.name, action);
                }
            }


            if (!m_Sprites.ContainsKey(instance.name))
            {
                UISprite sprite = instance.GetComponent<UISprite>();
                if (sprite != null)
                {
                    m_Sprites.Add(instance.name, sprite);
                }
            }

            instance.transform.SetParent(m_Grid.transform, false);
            instance.transform.localPosition = new Vector3(m_TabDatas[instance.name].weight*-1, 0, 0);
            m_Tabs.Add(instance.name, instance);
        }

        string deco_asset = m_TabDatas[tab_name].deco;
        // A pivot is created only when none is registered, so after ClearDeco each Initialize
        // makes a new one and loads the asset again.
        if (!string.IsNullOrEmpty(deco_asset) && !m_Decos.ContainsKey(tab_name))
        {
            GameObject deco = new GameObject("DecoPivot");
            deco.transform.SetParent(m_Tabs[tab_name].transform, false);
            m_Decos.Add(tab_name, deco);

            LoadDeco(tab_name, deco_asset);
        }

        m_Tabs[tab_name].gameObject.SetActive(true); 
		
        // The click uses the definition's id, not the id of the gacha that produced this tab name.
        SetClick(tab_name, m_TabDatas[tab_name].id);

    }

    /// <summary>
    /// Loads the decoration asset asynchronously. The callback checks this != null because a
    /// destroyed Unity object compares equal to null. It instantiates the decoration only if a
    /// pivot is still registered for the tab, so a load that finishes after ClearDeco with no new
    /// pivot is dropped.
    /// </summary>
    void LoadDeco(string tab_name, string deco_path)
    {
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(deco_path,
            (asset) =>
            {
                if (this != null && this.gameObject != null)
                {
                    WaitIcon.Stop();
                    GameObject pivot;
                    if (m_Decos.TryGetValue(tab_name, out pivot))
                    {
                        GameObject deco = (GameObject)GameObject.Instantiate(asset, Vector3.zero, Quaternion.identity);
                        deco.transform.SetParent(pivot.transform, false);
                    }
                }
            }, false, true
        );


       
    }

    /// <summary>
    /// If no LotoData has this id, tapping only plays the cancel sound. Otherwise the action
    /// compares tab_name with each prefix plus the same group id, such as Event4 for group 4.
    /// Normal, Rare, Trade, Limit and Medal always open their menu. The other types check isGachaID
    /// first and play the cancel sound when that fails. A name that matches no prefix does nothing.
    /// </summary>
    void SetClick(string tab_name, int gacha_id)
    {
        OnClickCallAction clickAction;

        if (!m_Clicks.TryGetValue(tab_name, out clickAction))
            return;

        LotoMenuDataContainers.LotoData LotoData = dataContainer.LotoDatas.Find(x => x.id == gacha_id);

        if (LotoData == null)
        {
            clickAction.m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                return;
            };
            return;
        }

        string group_id = LotoData.groupId.ToString();

        clickAction.m_Action = () =>{
            LotoMenu lotoMenu = LotoMenu.GetInstance();

            if (tab_name == "Normal" + group_id) 
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("FriendLotoMenuID",gacha_id);
            }
            else if (tab_name == "Rare" + group_id)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("RareLotoMenuID",gacha_id);
            }
            else if (tab_name == "Event" + group_id)
            {
                if (isGachaID(gacha_id))
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("EventLotoMenuID", gacha_id);
                }
                else
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
            else if (tab_name == "Killer" + group_id)
            {
                if (isGachaID(gacha_id))
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("KillerLotoMenuID", gacha_id);
                }
                else
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
            else if (tab_name == "Trade" + group_id)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("TradeMenu");
            }
            else if (tab_name == "Limit" + group_id)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("LimitLotoMenuID", gacha_id);
			}
			else if (tab_name == "Medal" + group_id)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("MedalLotoMenu");
			}
            else if (tab_name == "Scratch" + group_id)
            {
                if (isGachaID(gacha_id))
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("ScratchLotoMenuID", gacha_id);
                }
                else
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
            else if (tab_name == "Army" + group_id)
            {
                if (isGachaID(gacha_id))
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("ArmyLotoMenuID", gacha_id);
                }
                else
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
            else if (tab_name == "StepUp" + group_id)
            {
                if (isGachaID(gacha_id))
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("StepUpLotoMenuID", gacha_id);
                }
                else
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
            else if (tab_name == "Element" + group_id)
            {
                if (isGachaID(gacha_id))
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("ElementLotoMenuID", gacha_id);
                }
                else
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
            else if (tab_name == "BeginnerSU" + group_id)
            {
                if (isGachaID(gacha_id))
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("BeginnerSULotoMenuID", gacha_id);
                }
                else
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
		};

	}

    /// <summary>
    /// True when the gacha is in GachaList with any nonzero status; a null or empty list gives
    /// false.
    /// </summary>
    bool isGachaID(int gacha_id)
    {
        if (dataContainer.GachaList == null)
            return false;

        if (dataContainer.GachaList.Length == 0)
            return false;

        GachaListContainer gacha = System.Array.Find(dataContainer.GachaList, x => x.gacha_id == gacha_id);

        if (gacha == null)
            return false;
        if (gacha.gacha_status == 0)
            return false;

        return true;
    }
    /// <summary>
    /// Stricter than isGachaID: only status 1 counts, so a gacha with status 2 can be tapped but
    /// shows its closed image.
    /// </summary>
    bool IsEnableGacha(int gacha_id) 
    {
        if (dataContainer.GachaList == null)
            return false;

        GachaListContainer gacha = System.Array.Find(dataContainer.GachaList, x => x.gacha_id == gacha_id);

        return gacha != null && gacha.gacha_status == 1;
    }

    /// <summary>
    /// The closed image wins whenever the tab has one and its gacha is not enabled, even for the
    /// selected tab. Otherwise the selected tab shows its on image with its decoration moved 5
    /// units down, and the other tabs show their off images with decorations back at zero. An
    /// unknown button_name changes nothing.
    /// </summary>
    void ChangeButtonImage(string button_name)
    {
        if (!m_Sprites.ContainsKey(button_name))
            return;

        foreach(UISprite sprite in m_Sprites.Values)
        {
            if (!m_TabDatas.ContainsKey(sprite.name))
                continue;

            LotoMenuDataContainers.LotoTab tab = m_TabDatas[sprite.name];

            if (tab.closeImage != string.Empty && !IsEnableGacha(tab.id))
            {
                sprite.spriteName = tab.closeImage;
            }
            else if (sprite.name == button_name)
            {
                sprite.spriteName = tab.onImage;

                GameObject deco;
                if (m_Decos.TryGetValue(sprite.name, out deco))
                {
                    deco.transform.localPosition = new Vector3(0.0f, -5.0f, 0.0f);
                }
            }
            else
            {
                sprite.spriteName = tab.offImage;

                GameObject deco;
                if (m_Decos.TryGetValue(sprite.name, out deco))
                {
                    deco.transform.localPosition = Vector3.zero;
                }
            }

            // Keeps the tap area matched to the new sprite's size.
            sprite.ResizeCollider();
        }

        UISprite onSprite;
        if (m_Sprites.TryGetValue(button_name, out onSprite))
        {
            // The tab count is above every depth from 0 to n-1 that SetDepth gave, because each
            // sprite belongs to a created tab.
            onSprite.depth = m_Tabs.Values.Count;
        }
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, but the map is cleared at once so that no
    /// later lookup finds a dying pivot.
    /// </summary>
    void ClearDeco()
    {
        foreach(GameObject deco in m_Decos.Values)
        {
            Destroy(deco);
        }
        m_Decos.Clear();
    }

    /// <summary>
    /// Several gacha types share one prefix. Unknown types give an empty prefix, which leaves the
    /// tab name as the bare group id.
    /// </summary>
    string ConvertType2TabName(int gacha_type)
    {
        switch (gacha_type)
        {
            case 1:
            case 2:
                return "Normal";
            case 3:
            case 4:
                return "Rare";
            case 5:
            case 6:
                return "Event";
            case 7:
                return "Trade";
			case 20:
			case 21:
			case 22:
			case 23:
			case 30:
			case 31:
				return "Limit";
			case 101:
			case 102:
			case 103:
				return "Medal";
			case 11:
            case 12:
                return "Killer";
            case 13:
            case 14:
                return "Scratch";
            case 24:
            case 25:
                return "Army";
            case 26:
            case 27:
                return "StepUp";
            case 28:
            case 29:
                return "Element";

            case 32:
            case 33:
                return "BeginnerSU";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Must run before any other method, since they all read these dictionaries and the grid found
    /// among the children.
    /// </summary>
    private void Awake()
    {
        m_Tabs = new Dictionary<string, GameObject>();
        m_Clicks = new Dictionary<string, OnClickCallAction>();
        m_Sprites = new Dictionary<string, UISprite>();
        m_Decos = new Dictionary<string, GameObject>();
        m_Grid = this.GetComponentInChildren<UIGrid>();
    }
    /// <summary>
    /// Destroys the buttons made by AddTab; their decoration pivots go with them as children.
    /// </summary>
    void OnDestroy()
    {
        MyLotoTopButtonPrefab = null;

        foreach(GameObject tab in m_Tabs.Values)
        {
            Destroy(tab);
        }

        m_Tabs.Clear();
    }
}
