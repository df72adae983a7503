/*
 * Shows a scrolling ranking list of fixed length by reusing a pool of 20 RankNode rows. Reset
 * activates the list, applies the layout for the mode, frees every pooled row, grows the pool to
 * 20, sizes the collider for all entries and binds the rows in view. Each frame, Update first
 * frees rows far from the scroll position, then binds up to seven entries from the first visible
 * index. Each entry goes on a free row placed at 146 units per entry. m_RankNodeIndexList runs
 * parallel to the pool and holds the entry index each row shows, or -1 when the row is free.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class RankingList : MonoBehaviour
{
    /// <summary>
    /// Only TestA to TestE change the layout in Reset, and only TestA resets the scroll position.
    /// TestF and TestG keep whatever layout was last applied.
    /// </summary>
    public enum Mode
    {
        TestA,
        TestB,
        TestC,
        TestD,
        TestE,
        TestF,
        TestG,
    };

	public class rank_data
	{
		public int rank_id;
		public int user_id;
		public int clan_id;
		
		public rank_data()
		{
			// -1 marks an id that has not been set.
			this.rank_id = -1;
			this.user_id = -1;
			this.clan_id = -1;
		}
	}

	
	/// <summary>
	/// Pool size. ActiveUpdateRankNode keeps rows within seven entries either side of the first
	/// visible index, up to 15 entries, and ViewUpdateRankNode binds seven.
	/// </summary>
	private const int ViewNodeCount = 20;
    /// <summary>
    /// Row pitch in local units: entry i sits at y = -146 * i.
    /// </summary>
    private const int NodeHeight = 146;
    
	
    private Mode m_Mode = Mode.TestA;

	[SerializeField]
	private UIPanel m_RankingListPanel = null;
	[SerializeField]
	private UIScrollView m_RankingListScrollView = null;
	[SerializeField]
	private UIWidget m_RankingListCollider = null;
	[SerializeField]
	private UISlider m_Slider = null;
	
    
	/// <summary>
	/// Fixed at 100 slots. Reset sizes the index map and the collider from its Length.
	/// </summary>
	private rank_data[] m_rank_data = new rank_data[ 100 ];
    private List<RankNode> m_RankNodeList = new List<RankNode>();
    private List<int> m_RankNodeIndexList = new List<int>();
    /// <summary>
    /// Maps list position to data index. Reset fills it with the identity, so position i shows
    /// entry i.
    /// </summary>
    private int[] m_LocalUserRankingListIndex = null;
	private Action<long> m_RankNodeFrameClick = null;
	private Dictionary<string, UISprite> m_Sprites = null;
    
    
	/// <summary>
	/// SetParent with worldPositionStays false keeps the zero position as a local offset under the
	/// parent.
	/// </summary>
	public static RankingList GetInstance( Transform parent = null )
	{
		RankingList prefab = Resources.Load<RankingList>("Prefabs/MyPage/Guild/RankingList");
		RankingList obj = UnityEngine.Object.Instantiate(prefab,Vector3.zero,Quaternion.identity) as RankingList;
		if(parent != null)
		{
			obj.transform.SetParent(parent,false);
		}
		return obj;
	}	
	
	public void ResetPanelPosition()
	{
		this.m_RankingListScrollView.ResetPosition();
	}

    public void RpcoderErrorHandler(string errorType, string message, string targetScene)
    {
        Debug.Log("GetUserCardList Error.\n");

		dataContainer.Cm.finish();
		WaitIcon.Stop();
    }

    public void Reset(Mode mode, Action<long> frame_click = null, Action<long> face_click = null, Action<long> faceback_click = null) 
    {
        this.gameObject.SetActive(true);

        m_Mode = mode;
        switch (m_Mode) 
        {
            case Mode.TestA: this.ObjectLeft(); break;
			case Mode.TestB: this.ObjectLeft(); break;
			case Mode.TestC: this.ObjectLeft(); break;
			case Mode.TestD: this.ObjectLeft(); break;
            case Mode.TestE: this.ObjectCenter(); break;
        }

        // Freeing every row makes the ActiveUpdateRankNode call at the end hide them all, so the
        // rows are bound again from scratch.
        for(int ii = 0; ii < this.m_RankNodeIndexList.Count; ii++) 
        {
            this.m_RankNodeIndexList[ii] = -1;
        }

        this.m_LocalUserRankingListIndex = new int[this.m_rank_data.Length];
        for(int ii = 0; ii < this.m_LocalUserRankingListIndex.Length; ii++) 
        {
            this.m_LocalUserRankingListIndex[ii] = ii;
        }

		// Only missing rows are created, so the pool is built on the first Reset and reused
		// afterwards.
		for(int ii = this.m_RankNodeList.Count; ii < RankingList.ViewNodeCount; ii++) 
        {
            RankNode obj = RankNode.GetInstance(this.m_RankingListPanel.transform);
            UIDragScrollView dragScrollView = obj.gameObject.SafeGetComponent<UIDragScrollView>();
            dragScrollView.scrollView = this.m_RankingListPanel.GetComponent<UIScrollView>();
            obj.gameObject.SetActive(false);
            this.m_RankNodeList.Add(obj);
            this.m_RankNodeIndexList.Add(-1);
        }

        this.m_RankNodeFrameClick = frame_click;

        var count = this.m_rank_data.Length;
        // Example with 100 entries: the height is 14600 and the centre is -7300 + 73 = -7227. The
        // collider therefore spans from y 73, the top of entry 0, to the bottom of entry 99.
        this.m_RankingListCollider.height = NodeHeight * count;
        var position_y = -this.m_RankingListCollider.height / 2 + 73;
        this.m_RankingListCollider.transform.localPosition = new Vector3(0, position_y, 0);

        this.m_Slider.ForceUpdate();

        if(this.m_Mode == RankingList.Mode.TestA) 
        {
            this.m_RankingListScrollView.UpdatePosition();
            this.m_RankingListScrollView.ResetPosition();
        }

        // Freeing runs before binding, so released rows are available to GetUnusedRankNodeIndex.
        this.ActiveUpdateRankNode();
        this.ViewUpdateRankNode();
    }

    private void ViewUpdateRankNode() 
    {
        // The first visible index is the panel's y offset minus 438, divided by the row pitch and
        // clamped to the list. Example: y 730 gives (730 - 438) / 146 = 2, so entries 2 to 8 are
        // bound.
        var pos = Mathf.FloorToInt(this.m_RankingListPanel.transform.localPosition.y - 438) / NodeHeight;
        pos = Math.Max(pos, 0);
        pos = Math.Min(pos, this.m_rank_data.Length - 1);

        for(int ii = 0; ii < 7; ii++) 
        {
            var index = pos + ii;
            if(index < this.m_rank_data.Length) 
            {
                this.SetRankNode(index, this.m_RankNodeFrameClick);
            }
        }
    }

    private void ActiveUpdateRankNode() 
    {
        var pos = Mathf.FloorToInt(this.m_RankingListPanel.transform.localPosition.y - 438) / NodeHeight;
        pos = Math.Max(pos, 0);
        pos = Math.Min(pos, this.m_rank_data.Length - 1);

        for(int ii = 0; ii < this.m_RankNodeIndexList.Count; ii++) 
        {
            // A row is freed when its index is -1, past the end of the list, or more than seven
            // entries from the first visible index. With pos 2, rows for entries 0 to 9 stay.
            if( this.m_RankNodeIndexList[ii] >= this.m_rank_data.Length ||
                this.m_RankNodeIndexList[ii] > (pos + 7) ||
                this.m_RankNodeIndexList[ii] < (pos - 7) ||
                this.m_RankNodeIndexList[ii] == -1)
            {
                this.m_RankNodeIndexList[ii] = -1;
                this.m_RankNodeList[ii].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the first free row, or -1 when every pooled row is bound. SetRankNode then skips the
    /// entry until a row is freed.
    /// </summary>
    private int GetUnusedRankNodeIndex() 
    {
        for(int ii = 0; ii < this.m_RankNodeIndexList.Count; ii++) 
        {
            if(this.m_RankNodeIndexList[ii] != -1) {continue;}
            if(ii < this.m_RankNodeList.Count) { return ii; }
        }
        return -1;
    }

    private void SetRankNode(int index, Action<long> click = null) 
    {
	
		if(this.m_rank_data == null)
		{
			return;
		}
		
        if(index < 0 || index >= this.m_rank_data.Length) { return; }
        // An entry already on a row is not bound again, so calling this every frame only touches
        // newly visible entries.
        if(this.m_RankNodeIndexList.Exists(x => x == index)) { return; }
        
        var unused_index = this.GetUnusedRankNodeIndex();
        if(unused_index == -1) { return; }
        
        float offset_y = -RankingList.NodeHeight;
        
        var data = this.m_rank_data[this.m_LocalUserRankingListIndex[index]];
        var obj = this.m_RankNodeList[unused_index];
        
        this.m_RankNodeIndexList[unused_index] = index;
        obj.gameObject.SetActive(true);
        
        obj.transform.localPosition = new Vector3(0, offset_y * index, 0);
        
        RankNode.Param param = new RankNode.Param();
        param.m_RankId = data.rank_id;
        param.m_UserId = data.user_id;
        param.m_ClanId = data.clan_id;
        obj.Set(param, click);
    }

    //--------------------------------------------------
    // MonoBehaviour
    //--------------------------------------------------

    private void Awake() 
    {
        // Collects the child sprites into a dictionary, which ObjectCenter and ObjectLeft index by
        // the name TotalNum. The list then stays hidden until Reset activates it.
        this.m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject);
        this.gameObject.SetActive(false);
    }

    private void Update() 
    {
        this.ActiveUpdateRankNode();
        this.ViewUpdateRankNode();
    }

    /// <summary>
    /// Only x is changed on the TotalNum sprite, the slider and the list panel, so the panel's y
    /// scroll offset is kept.
    /// </summary>
    private void ObjectCenter()
    {
        var sprite_pos = this.m_Sprites["TotalNum"].transform.localPosition;
        sprite_pos.x = -302.0f;
        this.m_Sprites["TotalNum"].transform.localPosition = sprite_pos;

        var slider_pos = this.m_Slider.transform.localPosition;
        slider_pos.x = 403;
        this.m_Slider.transform.localPosition = slider_pos;

        var scroll_view_pos = this.m_RankingListPanel.transform.localPosition;
        scroll_view_pos.x = 0;
        this.m_RankingListPanel.transform.localPosition = scroll_view_pos;
    }

    private void ObjectLeft()
    {
        var sprite_pos = this.m_Sprites["TotalNum"].transform.localPosition;
        sprite_pos.x = -383.0f;
        this.m_Sprites["TotalNum"].transform.localPosition = sprite_pos;
        
        var slider_pos = this.m_Slider.transform.localPosition;
        slider_pos.x = 322;
        this.m_Slider.transform.localPosition = slider_pos;
        
        var scroll_view_pos = this.m_RankingListPanel.transform.localPosition;
        scroll_view_pos.x = -81;
        this.m_RankingListPanel.transform.localPosition = scroll_view_pos;
    }

	
	/// <summary>
	/// Frees every row without hiding it. The next Update hides the rows and binds them again with
	/// whatever data is current after reload has run.
	/// </summary>
	private void RankingListReload(Action reload = null) 
    {   
		dataContainer.save();
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
        for(int ii = 0; ii < m_RankNodeIndexList.Count; ii++)
        {   
            m_RankNodeIndexList[ii] = -1;
        }
        if(reload != null) { reload(); }
    
    }
}
