/*
 * Renders one row of a ranking list. Initialize stores a ranking entry, lays the row out for user
 * or guild ranking, sets three sprites, fills the labels and starts loading the card image. Card
 * images load through asset bundles, and a static counter caps the loads running at once at five
 * across every row. Update calls the loader each frame, so a row that found the cap reached tries
 * again on a later frame. Update also sends horizontal flicks on the row, card or guild area to
 * the menu set through MonhRanking, and SetScrollView ties all three drag areas to one scroll
 * view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GvGRankNode : MonoBehaviour
{
    // ロード用アセットバウンドル最大並列数
    private const int LoadingBandleMax = 5;

    // ロード用アセットバウンドル現在数
    public static int LoadingBandleCount = 0;

    [SerializeField]
    private List<UILabel> m_Labels = new List<UILabel>();
    [SerializeField]
    private List<UISprite> m_Sprites = new List<UISprite>();
    
    [SerializeField]
    private UITexture m_CardImage;
    [SerializeField]
    private UIDragScrollView m_FrameScrollView;
    [SerializeField]
    private UIDragScrollView m_GuildScrollView;
    [SerializeField]
    private UIDragScrollView m_CardScrollView;
    [SerializeField]
    private OnClickCallAction m_CardButton;
    [SerializeField]
    private OnClickCallAction m_GuildButton;
    [SerializeField]
    private UIFlick m_NodeFlick;
    [SerializeField]
    private UIFlick m_CardFlick;
    [SerializeField]
    private UIFlick m_GuildFlick;


	private GVGMenuMonthRanking m_MonhRanking = null;
    public GVGMenuMonthRanking MonhRanking { set { m_MonhRanking = value; } }
    private AssetBundleLoadAuto m_AssetBundleLoader;


    // 前回のロードイメージID
    private int m_LastLoadImageID = -1;

	private LitJson.CalreTo.GuildRankingContainer m_RankData = null;
    private int m_RankID = -1;
    private bool m_RankHit = false;
    // ptかカウントか
    private int m_PointType = -1;
	/// <summary>
	/// Starts false, so SetRankFrame runs only when a row switches type. A row first given false
	/// keeps the positions it was instantiated with.
	/// </summary>
	private bool m_RankTypeGuild = false;

	/// <summary>
	/// Loads the prefab from Resources on each call. Local position and scale are reset after
	/// parenting because assigning transform.parent keeps the world transform, which would
	/// otherwise leave an offset under the parent.
	/// </summary>
	public static GvGRankNode GetInstance( Transform parent = null )
	{
		string path = string.Empty;

       path = "Prefabs/MyPage/Guild/GvGRankNode";
        

		GvGRankNode prefab = Resources.Load<GvGRankNode>(path);
		GvGRankNode obj = UnityEngine.Object.Instantiate(prefab) as GvGRankNode;
		if(parent != null)
		{
			obj.transform.parent = parent;
		}
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		return obj;
	}
	

	/// <summary>	
	/// 値をにセットする
	/// </summary>
	public void Initialize(LitJson.CalreTo.GuildRankingContainer rank_data, bool rank_hit, bool rank_type_guild, int rank_type_point, System.Action card_click, System.Action guild_click)
	{

		// rank_data must not be null, since its rank is read straight away for the first label.
		m_RankData = rank_data;
		m_RankID = m_RankData.rank;
        m_RankHit = rank_hit;
        m_PointType = rank_type_point;

        m_CardButton.m_Action = card_click;
        m_GuildButton.m_Action = guild_click;

        
        // Runs before the labels are filled so a load can start at once; Update repeats the call
        // every frame.
        CardImageLoad();

		if(rank_type_guild != m_RankTypeGuild)
		{
			m_RankTypeGuild = rank_type_guild;
			this.SetRankFrame();
		}

        // Sprites
        this.SetSprites();
        // Label
        this.SetLabel();
        return;
    }


    private void CardImageLoad()
    {
        // Same id as the last started load: there is nothing to do if the texture has arrived or a
        // loader is still running. If both are missing, as after a failure, the code falls through
        // and loads again.
        if (m_LastLoadImageID == m_RankData.card_id)
        {
            if (m_CardImage.mainTexture != null || this.m_AssetBundleLoader != null)
            {
                return;
            }
        }
        // An id of -1 returns before the texture is cleared, so any earlier image stays on the
        // row.
        if (m_RankData.card_id == -1) { return; }

        m_CardImage.mainTexture = null;

        // 並列最大数
        if (LoadingBandleCount >= LoadingBandleMax) { return; }
        // The id is recorded only after the cap check. When five loads are running, the texture is
        // left cleared and the old id is kept, so the check at the top fails on the next frame and
        // Update retries. For example, a sixth row returns here each frame until some load
        // finishes and the count drops to four.
        m_LastLoadImageID = m_RankData.card_id;

        // A loader still running for an earlier id is destroyed and its slot handed back before
        // the new load is counted.
        if (this.m_AssetBundleLoader != null)
        {
            GameObject.Destroy(this.m_AssetBundleLoader.gameObject);
            this.m_AssetBundleLoader = null;
            LoadingBandleCount--;
        }

        // 画像変更
        Action<Texture> set_texture = (tex) =>
        {
            m_CardImage.mainTexture = tex;
            // The texture is drawn at depth 4, and the widget is marked dirty so the new texture
            // is redrawn.
            m_CardImage.depth = 4;
            m_CardImage.SetDirty();
        };

        string image_url = Global.GetSImageUrl(m_RankData.card_id);
        m_CardImage.mainTexture = null;

        AssetBundleObjects card_image = null;
        m_AssetBundleLoader = AssetBundleLoadAuto.GetInstance();
        // The counter rises as soon as a loader exists, before LoadStart is called.
        LoadingBandleCount++;
        // ロード完了
        Action<UnityEngine.Object> complete = (asset) =>
        {
            // The slot is handed back even when the row is already gone.
            this.m_AssetBundleLoader = null;
            LoadingBandleCount--;
            // A destroyed row compares equal to null in Unity, so the texture is applied only
            // while the row exists. The cast expects the bundle's first object to be a GameObject
            // carrying a UITexture, whose texture is copied.
            if (this != null && this.gameObject != null)
            {
                var texture_gameobject = (GameObject)card_image.Object[0].asset;
                var texture_component = texture_gameobject.GetComponent<UITexture>();

                card_image = null;
                // The count has already dropped above, as it does in the error path.

                if (texture_component != null)
                {
                    set_texture.Invoke(texture_component.mainTexture);
                }
            }
        };

        // ロード失敗
        Action error = () =>
        {
            // The slot is handed back at once, whether or not the user retries.
            this.m_AssetBundleLoader = null;
            LoadingBandleCount--;
            // The retry button calls CardImageLoad again. With the loader cleared and no texture,
            // the check at the top lets it start a fresh load for the same id.
            PopupError.Open(card_image, () =>
            {
                CardImageLoad();

            });
            card_image = null;
        };

        // Both callbacks capture card_image by reference and read the value LoadStart returns
        // here.
        card_image = this.m_AssetBundleLoader.LoadStart(image_url, complete, error, true);

    }

	// ランキングフレーム（ユーザーなら背景はハンターネーム基準、ギルドならギルド名基準
	private void SetRankFrame()
	{
		// User ranking puts the card button on the left with the caption 所属ギルド：. Guild ranking
		// swaps the card and guild buttons and uses マスター：. Labels 1, 2 and 4 move with them.
		if (m_RankTypeGuild == false)
		{
			m_CardButton.transform.localPosition = new Vector3(-242, 0, 0);
			m_GuildButton.transform.localPosition = new Vector3(135.26f, 0, 0);
			m_Labels[1].transform.localPosition = new Vector3(-215, -1, 0);
			m_Labels[2].transform.localPosition = new Vector3(-28, -10, 0);
			m_Labels[4].transform.localPosition = new Vector3(-27, 6, 0);
			m_Labels[4].text = "所属ギルド：";
		}
		else
		{
			m_CardButton.transform.localPosition = new Vector3(13.6f, 0, 0);
			m_GuildButton.transform.localPosition = new Vector3(-79, 0, 0);
			m_Labels[1].transform.localPosition = new Vector3(-262, -1, 0);
			m_Labels[2].transform.localPosition = new Vector3(42, -9, 0);
			m_Labels[4].transform.localPosition = new Vector3(42, 7, 0);
			m_Labels[4].text = "マスター：";
		}
	}
	
	// SPriteの画像を変える
	private void SetSprites()
    {
        // 要素
        m_Sprites[0].gameObject.SetActive(true);
        // All three sprites are switched on at each call, so a reused row shows every sprite.
        m_Sprites[0].spriteName = MyPageData.GetElementFaceFrameName(m_RankData.elementType);
        // 陣営
        m_Sprites[1].gameObject.SetActive(true);
        m_Sprites[1].spriteName = MyPageData.GetArmyIconName(m_RankData.army_type);
        // フレームアイコン
        m_Sprites[2].gameObject.SetActive(true);
        // m_RankHit picks the _w frame. SetLabel turns the text black in the same case, so frame
        // and text colour change together.
        if (m_RankHit == false)
        {
            m_Sprites[2].spriteName = "tx_g_rank_list";
        }
        else
        {
            m_Sprites[2].spriteName = "tx_g_rank_list_w";
        }

    }

    // ラベルの文字変える
    private void SetLabel()
	{
        // Example: rank 3 shows as 3位.
        m_Labels[0].text = m_RankID.ToString() + "位";

        // Labels 1 and 2 swap content with the ranking type, matching the positions SetRankFrame
        // gives them.
        if (m_RankTypeGuild == false)
		{
			m_Labels[1].text = m_RankData.user_name;
			m_Labels[2].text = m_RankData.guild_name;
        }
		else
		{
			m_Labels[1].text = m_RankData.guild_name;
			m_Labels[2].text = m_RankData.user_name;
		}
		

        m_Labels[3].text = m_RankData.point.ToString();
        // Type 0 appends pt and type 1 appends 回, so 1200 with type 0 shows 1200pt. Any other
        // type, including the starting -1, shows the bare number.
        if (m_PointType == 0)
        {
            m_Labels[3].text += "pt";
        }
        else if (m_PointType == 1)
        {
            m_Labels[3].text += "回";
        }

        // Only labels 1 to 4 are recoloured; the rank label keeps its colour.
        if (m_RankHit == false)
        {
            m_Labels[1].color = Color.white;
            m_Labels[2].color = Color.white;
            m_Labels[3].color = Color.white;
            m_Labels[4].color = Color.white;
        }
        else
        {
            m_Labels[1].color = Color.black;
            m_Labels[2].color = Color.black;
            m_Labels[3].color = Color.black;
            m_Labels[4].color = Color.black;
        }
    }


    //================================================
    // MonoBehaviour
    //================================================

    private void Update()
    {
        // Runs every frame while an entry is set, which is how loads skipped at the cap are
        // retried.
        if (m_RankData != null)
        {
            CardImageLoad();
        }
        
		// Flicks are ignored while the wait icon is moving. Otherwise a left or right flick on any
		// of the three areas calls SetMyRankingChange on the menu, if one has been set.
		if (false == WaitIcon.IsMoving())
		{
			if ( m_NodeFlick.IsFlickRight() || m_NodeFlick.IsFlickLeft() ||
			     m_CardFlick.IsFlickRight() || m_CardFlick.IsFlickLeft() ||
			     m_GuildFlick.IsFlickRight() || m_GuildFlick.IsFlickLeft()  )
			{
				Debug.Log(m_MonhRanking);
				if ( m_MonhRanking != null )
				{
					m_MonhRanking.SetMyRankingChange();
				}
			}
		}
	}

	/// <summary>
	/// Points the frame, guild and card drag areas at one scroll view, so dragging anywhere on the
	/// row scrolls the list.
	/// </summary>
	public void SetScrollView(UIScrollView set)
	{
		m_FrameScrollView.scrollView = set;
		m_GuildScrollView.scrollView = set;
		m_CardScrollView.scrollView = set;
	}
}
