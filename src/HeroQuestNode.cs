/*
 * Shows one card's quest progress as a UI node: GetInstance clones the prefab, and Initialize
 * stores the card data, picks quest or story mode, wires the click actions, then fills the card
 * image, icons, progress gauge and labels. Card images come from asset bundle loads that share a
 * static counter across all nodes, capping concurrent loads at LoadingBandleMax. Update calls
 * CardImageLoad every frame once Initialize has set the card data, so a node blocked by the cap
 * keeps retrying until a slot frees. Slots are released through ReleaseLoadSlot on arrival,
 * replacement, retry or destruction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Hero quest node.
/// </summary>
public class HeroQuestNode : MonoBehaviour
{
    /// <summary>
    /// Loading band count
    /// </summary>
    static public int LoadingBandleCount = 0;

    /// <summary>
    /// Loading bandle max
    /// </summary>
    private const int LoadingBandleMax = 5;

    /// <summary>
    /// Card image
    /// </summary>
    [SerializeField]
    private UITexture m_CardImage;

    /// <summary>
    /// grid
    /// </summary>
    [SerializeField]
    private UIGrid m_StarGrid;

    /// <summary>
    /// Quest atlas
    /// </summary>
    [SerializeField]
    private UIAtlas m_QuestAtlas;

    /// <summary>
    /// Quest icon pivot
    /// </summary>
    [SerializeField]
    private Transform m_QuestIconPivot = null;

    /// <summary>
    /// set labels
    /// </summary>
    [SerializeField]
    private List<UILabel> m_Labels = new List<UILabel>();

    /// <summary>
    /// Gauge sprites built by SetQuestIcon; each call destroys and clears them before rebuilding,
    /// like m_QuestIconAnim.
    /// </summary>
    private List<UISprite> m_QuestIcon = new List<UISprite>();

    /// <summary>
    /// クエストアイコンアニメーションのプレハブ
    /// </summary>
    [SerializeField]
    private List<Animator> m_QuestIconAnimPrefabs = new List<Animator>();

    /// <summary>
    /// クエストアイコンのアニメーション
    /// </summary>
    private List<Animator> m_QuestIconAnim = new List<Animator>();

    [SerializeField]
    private OnClickCallAction m_NodeClick = null;

    [SerializeField]
    private OnClickCallAction m_StoryPlay0 = null;

    [SerializeField]
    private OnClickCallAction m_StoryPlay1 = null;

    [SerializeField]
    private Transform m_Quest = null;

    [SerializeField]
    private Transform m_Story = null;

    [SerializeField]
    private UIWidget m_TextArea = null;

    /// <summary>
    /// Child sprites keyed by name, filled once on the first Initialize; the keys used here are
    /// "Part2", "Element", "TypeIcon", "LPFrame" and "Star1" to "Star6", and a missing key throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, UISprite> m_Sprites = new Dictionary<string, UISprite>();

    /// <summary>
    /// Card number of the last load actually started; -1 lets the next CardImageLoad start a load
    /// even for the same card.
    /// </summary>
    private int m_LastLoadImageID = -1;
    private AssetBundleLoadAuto m_AssetBundleLoader = null;
    /// <summary>
    /// Marks that this node has added one to LoadingBandleCount, so the counter is lowered at most
    /// once per raise.
    /// </summary>
    private bool m_HoldsLoadSlot = false;

    private LitJson.CalreTo.CardQuestContainer m_CardData = null;

    public static HeroQuestNode GetInstance( Transform parent = null )
    {
        string path = "Prefabs/MyPage/Quest/HeroQuestNode";
        HeroQuestNode prefab = Resources.Load<HeroQuestNode>(path);

        HeroQuestNode instance = GameObject.Instantiate(prefab) as HeroQuestNode;

        // With no parent the clone stays at the scene root; position and scale are reset relative
        // to whatever parent it has.
        if( parent != null ) instance.transform.parent = parent;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale    = Vector3.one;

        return instance;
    }

    /// <summary>
    /// Can be called again on the same node; all three actions are cleared first so a callback from
    /// the previous mode does not survive a mode switch.
    /// </summary>
    public void Initialize( LitJson.CalreTo.CardQuestContainer card_data, Action node_click, Action story0_click, Action story1_click )
    {
        if( m_Sprites.Count == 0 )
        {
            m_Sprites = MyPageUtility.ListupComponent<UISprite>( this.gameObject );
        }
        m_CardData = card_data;
        m_NodeClick.m_Action = null;
        m_StoryPlay0.m_Action = null;
        m_StoryPlay1.m_Action = null;

        // Story mode once the current step passes the last one: with card_story_id_max 5, id 6
        // gives story and id 5 gives quest.
        if(m_CardData.card_story_id > m_CardData.card_story_id_max)
        {
            m_Story.gameObject.SetActive(true);
            m_Quest.gameObject.SetActive(false);
            m_StoryPlay0.m_Action = story0_click;
            m_StoryPlay1.m_Action = story1_click;
            // Part2 is shown only when novel_part2 has a non-null first element.
            if(m_CardData.novel_part2 == null || m_CardData.novel_part2.Length == 0 ||  m_CardData.novel_part2[0] == null)
            {
                m_Sprites["Part2"].gameObject.SetActive(false);
            }
            else
            {
                m_Sprites["Part2"].gameObject.SetActive(true);
            }
            SetButtonAnim(false);
        }
        else
        {
            m_Story.gameObject.SetActive(false);
            m_Quest.gameObject.SetActive(true);
            m_NodeClick.m_Action = node_click;
            SetButtonAnim(true);
        }

        CardImageLoad();
        SetSprites();
        SetQuestIcon();
        SetLabel();
    }

    private void CardImageLoad()
    {
        // Same card and either a texture is shown or a loader exists: nothing to do, which keeps
        // the per-frame call from Update from restarting a load.
        if( m_LastLoadImageID == m_CardData.card_no )
        {
            if( m_CardImage.mainTexture != null || m_AssetBundleLoader != null )
            {
                return;
            }
        }
        if( m_CardData.card_no == -1 ) return;

        // 読込中の時は、前に読み込んだイメージが表示されないように、NULLを代入しておく・
        m_CardImage.mainTexture = null;

        // 最大読み込み数に達してた場合は、何もせず終了
        if( HeroQuestNode.LoadingBandleCount >= HeroQuestNode.LoadingBandleMax )
        {
            // Returning before m_LastLoadImageID is set means the early exit above will not match,
            // so the next Update tries again; the old texture is already cleared.
            return;
        }

        m_LastLoadImageID = m_CardData.card_no;

        // A loader for an earlier card is destroyed and its slot freed before this load takes a
        // new one, keeping the counter at one per node.
        if( m_AssetBundleLoader != null )
        {
            GameObject.Destroy(m_AssetBundleLoader.gameObject);
            m_AssetBundleLoader = null;
            ReleaseLoadSlot();
        }

        Action<Texture> set_texture = ( tex ) =>
        {
            m_CardImage.mainTexture = tex;
            m_CardImage.depth = 4;
            m_CardImage.SetDirty();
        };

        string image_path = Global.GetSSImageUrl(m_CardData.card_no);
        m_CardImage.mainTexture = null;
        AssetBundleObjects card_image = null;
        m_AssetBundleLoader = AssetBundleLoadAuto.GetInstance();
        // Shared by every node. It is raised here and lowered when an asset arrives, a loader is
        // replaced, a retry starts or the node is destroyed, so a load that ends in a network
        // error keeps its slot until then.
        HeroQuestNode.LoadingBandleCount++;
        m_HoldsLoadSlot = true;

        // The this-null check uses Unity's overloaded equality, so a destroyed node skips the
        // callback. The texture is read from the first asset of the captured card_image result,
        // and the slot is released before the texture is applied.
        Action<UnityEngine.Object> script_call = ( asset ) =>
        {
            if( this != null && this.gameObject != null )
            {
                GameObject   obj_root = ((GameObject)card_image.Object[0].asset);
                SpriteRenderer image  = obj_root.GetComponent<SpriteRenderer>();

                card_image = null;
                ReleaseLoadSlot();

                if( image != null )
                {
                    set_texture(image.sprite.texture);
                }
            }
        };

        // Opens an error popup for the failed load with a retry action, then drops the captured
        // result.
        Action network_error = () =>
        {
            PopupError.Open(
                card_image,
                () => {
                    // The retry frees this node's slot and clears the last id, then goes back
                    // through CardImageLoad, so it respects the cap like any other load.
                    m_LastLoadImageID = -1;
                    ReleaseLoadSlot();
                    CardImageLoad();
                }
                );
            card_image = null;
        };

        // Both callbacks read card_image through the closure, so they see the object returned
        // here.
        card_image = m_AssetBundleLoader.LoadStart(image_path, script_call, network_error, true);
    }

    /// <summary>
    /// Sets the sprites.
    /// </summary>
    private void SetSprites()
    {
        // ★
        SetStarIcon( m_CardData.rarity );

        // 属性
        m_Sprites["Element"].gameObject.SetActive(true);
        m_Sprites["Element"].spriteName = MyPageData.GetElementIconName(m_CardData.elementType);

        // 職種
        m_Sprites["TypeIcon"].gameObject.SetActive(true);
        m_Sprites["TypeIcon"].spriteName = MyPageData.GetArmyIconName(m_CardData.army_type);

        // 開放状態確認
        m_Sprites["LPFrame"].enabled = (m_CardData.require_msg == string.Empty);
    }

    private void SetLabel()
    {
        // Unlocked cards show cost and reward in white; locked ones show the requirement text and
        // a fixed caption in red.
        if( m_CardData.require_msg == string.Empty )
        {
            // LP
            m_Labels[0].gameObject.SetActive( true );
            m_Labels[0].text = "LP " + m_CardData.cost.ToString();
            // A one-digit cost gets a trailing space so "LP 5 " has the same length as "LP 12".
            if(m_CardData.cost < 10)
            {
                m_Labels[0].text += " ";
            }
            m_Labels[0].color = Color.white;

            // 獲得元
            m_Labels[1].text  = m_CardData.reward_msg;
            m_Labels[1].color = Color.white;
        }
        else
        {
            // 前提条件
            m_Labels[0].text = m_CardData.require_msg;
            m_Labels[0].color = Color.red;

            // 開放条件
            m_Labels[1].text = "開放条件";
            m_Labels[1].color = Color.red;
        }
    }

    /// <summary>
    /// Sets the quest icon.
    /// </summary>
    private void SetQuestIcon()
    {
        // Offsets per icon kind: index 0 first step, 1 regular, 2 middle, 3 last. X is a gap added
        // before the icon, y is absolute.
        float[] POS_X = new float[4]{     0, -7, -6,   2 };
        float[] POS_Y = new float[4]{     2,  2,  2,   4 };

        // setup position
        float pos_x = 0;
        float pos_y = 0;

        m_QuestIcon.ForEach(x => UnityEngine.Object.Destroy(x.gameObject));
        m_QuestIcon.Clear();

        m_QuestIconAnim.ForEach(x => GameObject.Destroy(x.gameObject));
        m_QuestIconAnim.Clear();

        // icon 表示のためのアクション
        Action<int, string, float, float> ActionIcon = ( index, file_name, x, y ) =>
        {
            GameObject icon_obj = new GameObject("icon" + index );
            icon_obj.transform.parent        = m_QuestIconPivot;
            icon_obj.transform.localPosition = Vector3.zero;
            icon_obj.transform.localScale    = Vector3.one;
            icon_obj.gameObject.SetActive(true);

            UISprite icon = icon_obj.AddComponent<UISprite>();
            icon.pivot    = UIWidget.Pivot.Left;
            icon.depth    = 3;
            icon.atlas    = m_QuestAtlas;
            icon.spriteName = file_name;

            // Icons run left to right: pos_x gains the gap, then the pixel-perfect width. A first
            // icon of width 20 sits at 0, and a following regular one starts at 20 - 7 = 13.
            pos_x += x;
            pos_y =  y;
            icon.transform.localPosition = new Vector3( pos_x, pos_y, icon.transform.localPosition.z );
            icon.MakePixelPerfect();
            pos_x += icon.width;
            m_QuestIcon.Add(icon);
        };

        // アニメーションの場合のアクション
        Action<int, int, float, float> ActionIconAnim = ( index, prefab_index, x, y ) =>
        {
            // The prefab index follows the same kind order as POS_X. Child sprite depths rise by
            // 3, and the width comes from the root UIWidget, or zero without one.
            Animator obj = GameObject.Instantiate(m_QuestIconAnimPrefabs[prefab_index]);
            obj.name = "icon" + index;
            obj.gameObject.SetActive(true);

            // 親ウィジェットのサイズ取得
            UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
            UIWidget parent = obj.GetComponent<UIWidget>();

            obj.transform.parent        = m_QuestIconPivot;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale    = Vector3.one;

            float size_x = 0;
            if (parent != null)
            {
                if (sprites != null)
                {
                    for (int i = 0; i < sprites.Length; i++)
                    {
                        sprites[i].depth += 3;
                    }
                }

                size_x = parent.width;
            }

            pos_x += x;
            pos_y = y;
            // Adding half the width places this object's centre where a left-pivot sprite's edge
            // would go, then pos_x moves past its full width.
            obj.transform.localPosition = new Vector3(pos_x + (size_x / 2), pos_y, obj.transform.localPosition.z);
            pos_x += size_x;
            m_QuestIconAnim.Add(obj);
        };

        // i is zero-based while card_story_id counts from one. With max 5, middle 3 and id 3: step
        // 0 advance1, step 1 advance4, step 2 middle animation, step 3 advance2, step 4 advance8.
        // A cleared last step draws nothing.
        for( int i = 0; i < m_CardData.card_story_id_max; i++ )
        {
            // クエストクリア済み以外
            if(i < m_CardData.card_story_id - 1)
            {
                if( i == 0 )
                {
                    ActionIcon( i, "tx_q_gauge_advance1", POS_X[0], POS_Y[0] );
                }
                else if( i == m_CardData.card_story_id_max - 1 )
                {
                    // Nothing.
                }
                else if(i == m_CardData.card_story_id_middle - 1)
                {
                    ActionIcon( i, "tx_q_gauge_advance7", POS_X[2], POS_Y[2] );
                }
                else
                {
                    ActionIcon( i, "tx_q_gauge_advance4", POS_X[1], POS_Y[1] );
                }
            }
            // 現在進行中
            else if(i == m_CardData.card_story_id - 1)
            {
                if( i == 0 )
                {
                    ActionIconAnim( i, 0, POS_X[0], POS_Y[0] );
                }
                else if( i == m_CardData.card_story_id_max - 1 )
                {
                    ActionIconAnim( i, 3, POS_X[3], POS_Y[3] );
                }
                else if(i == m_CardData.card_story_id_middle - 1)
                {
                    ActionIconAnim( i, 2, POS_X[2], POS_Y[2] );
                }
                else
                {
                    ActionIconAnim( i, 1, POS_X[1], POS_Y[1] );
                }
            }
            // クエスト未解放時
            else
            {
                if( i == 0 )
                {
                    // A locked first step, reached only when card_story_id is zero or less, draws
                    // no icon.
                    continue;
                }
                else if( i == m_CardData.card_story_id_max - 1 )
                {
                    ActionIcon( i, "tx_q_gauge_advance8", POS_X[3], POS_Y[3] );
                }
                else if(i == m_CardData.card_story_id_middle - 1)
                {
                    ActionIcon( i, "tx_q_gauge_advance5", POS_X[2], POS_Y[2] );
                }
                else
                {
                    ActionIcon( i, "tx_q_gauge_advance2", POS_X[1], POS_Y[1] );
                }
            }
        }
    }

    /// <summary>
    /// [rarity] で指定した★数表示する
    /// </summary>
    /// <param name="rarity">Rarity.</param>
    private void SetStarIcon( int rarity )
    {
        // Rarity r shows r + 1 stars, at most six: rarity 2 turns on Star1 to Star3. Reposition
        // then packs the visible stars.
        for( int i = 0; i < 6; i++ )
        {
            int index = i + 1;
            UISprite sprite = m_Sprites["Star" + index.ToString()];
            sprite.gameObject.SetActive( (i < rarity + 1) );
        }
        m_StarGrid.Reposition();
    }

    /// <summary>
    /// Adds UIButtonScale when missing and reapplies the MyPageData scale settings on every enable;
    /// disabling keeps the component but turns it off.
    /// </summary>
    public void SetButtonAnim( bool amim_on )
    {
        UIButtonScale button_anime = GetComponent<UIButtonScale>();
        if( amim_on == true )
        {
            if( button_anime == null )
            {
                button_anime = gameObject.AddComponent<UIButtonScale>();
            }

            if( button_anime != null )
            {
                button_anime.enabled = true;
                button_anime.hover   = MyPageData.m_ScaleHover;
                button_anime.pressed = MyPageData.m_ScalePressedReduction_L_1;
                button_anime.duration= MyPageData.m_ScaleDuration;
            }
        }
        else
        {
            if( button_anime != null )
            {
                button_anime.enabled = false;
            }
        }
    }

    /// <summary>
    /// Lowers the shared counter only if this node raised it, so repeated calls are harmless.
    /// </summary>
    private void ReleaseLoadSlot()
    {
        if( m_HoldsLoadSlot )
        {
            m_HoldsLoadSlot = false;
            HeroQuestNode.LoadingBandleCount--;
        }
    }

    /// <summary>
    /// A node destroyed mid-load gives back its slot so other nodes can load.
    /// </summary>
    void OnDestroy()
    {
        ReleaseLoadSlot();
    }

    /// <summary>
    /// Polls every frame; CardImageLoad's early exits make repeat calls cheap once a load has
    /// started or finished.
    /// </summary>
    void Update()
    {
        if( m_CardData != null )
        {
            CardImageLoad();
        }
    }
}
