/*
 * Shows the member list of the guild chosen by GuildID in a scroll view that recycles at most six
 * row nodes. Initialize starts the fetch, and IsInitializeEnd reports false until the response
 * fills m_OtherClanMemberList. Begin then builds the nodes and applies the stored sort.
 * m_IndexList holds member indices in sorted order, and m_UseDateIndex records which sorted
 * position each node shows, with -1 meaning free. Update recomputes the visible window every frame
 * from the panel's y offset. Sort choices from CardSortWindow are stored in MyPageData, saved, and
 * reapplied through ResetNodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using CalreTo.SummonRoad;


// 他ギルドのメンバーリスト

public class OtherGuildMemberMenu : MenuBaseSingleton<OtherGuildMemberMenu> {
	#region Const
	// 表示ノードの最大数
	const int ViewNodeNum = 6;
	// ノードの高さ
	const float NodeHeight = 164f;
	#endregion
	
	#region InspectorParam
	/// <summary>
	/// Must carry both a UIScrollView and a UIPanel, which Awake reads; row nodes are parented
	/// under it.
	/// </summary>
	[SerializeField]		Transform	m_Pivot;
	/// <summary>
	/// Its height is stretched to the member count times the row height so the scroll bounds cover
	/// every row.
	/// </summary>
	[SerializeField]		UIWidget	m_Widget;
	#endregion

	/// <summary>
	/// Null while a fetch is pending; IsInitializeEnd and InitNodes both depend on that.
	/// </summary>
	ClanMemberContainer[] m_OtherClanMemberList;
	
	// UIScrollViewとドラッグパネルの宣言
	UIScrollView m_ScrollView;
	/// <summary>
	/// Its local y is the scroll offset from which GetTopViewNodeIndex derives the first visible
	/// row.
	/// </summary>
	UIPanel m_Panel;

	#region SerializeField
	[SerializeField]		UISprite			m_SortStringImage;
	[SerializeField]		OnClickCallAction	m_SortButton;
	#endregion

	// 表示ノードの管理
	List<OtherGuildMemberNode> m_Nodes;
	// ソートデータのインデックス管理
	int[] m_IndexList;
	// 使用しているデータのインデックス
	List<int> m_UseDateIndex;
	
	/// <summary>
	/// When set, replaces the default back navigation in both the return bar and Prev.
	/// </summary>
	public System.Action m_ReturnAct;

	#region Static Method
	public static OtherGuildMemberMenu GetInstance(){
		return MenuBaseSingleton<OtherGuildMemberMenu>.GetInstance("Prefabs/MyPage/Guild/OtherGuildMemberMenu");
	}
	#endregion
	
	
	#region Property
	/// <summary>
	/// Sent with the member request, so it must be set before Initialize.
	/// </summary>
	public long GuildID{ get; set;}
	#endregion
		
	#region Accesser

	public MenuManagerBase Manager{
		get{ return GuildMenu.GetInstance(); }
	}
	
	#endregion	
	
	#region Method

	protected override void Awake(){
		base.Awake();
		m_Nodes = new List<OtherGuildMemberNode>();
		m_UseDateIndex = new List<int>();
		
		// ドラッグパネルコンポーネントの取得
		m_ScrollView = m_Pivot.GetComponent<UIScrollView>();
		m_Panel = m_Pivot.GetComponent<UIPanel>();
		// ソートボタンを押す
		m_SortButton.m_Action =  delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SortAction();
		};
		
		// スクロールバー
		UISlider prefab = Resources.Load<UISlider>("Prefabs/MyPage/Common/MyPageSlider");
		// The scrollbar is optional; if the prefab does not load, the view simply has no vertical
		// bar.
		if(prefab != null){
			UISlider scrollbar = Instantiate(prefab) as UISlider;
			if (scrollbar != null){
				scrollbar.transform.parent = gameObject.transform;
				scrollbar.transform.localScale = Vector3.one;
				scrollbar.transform.localPosition = new Vector3(452f, 26f, 0f);
				m_ScrollView.verticalScrollBar = scrollbar;
				scrollbar.value = 0;
			}
		}
		
		gameObject.SetActive(false);
	}
	
	// ノードの初期化
	void InitNodes(){
		// データが無いときはさっさと抜ける
		if(m_OtherClanMemberList == null){
			return;
		}
				
		OtherGuildMemberNode prefab = Resources.Load<OtherGuildMemberNode>(OtherGuildMemberNode.PrefabPath);
		// 6つ生成する
		for(int i = m_Nodes.Count; i < ViewNodeNum; i ++){
			OtherGuildMemberNode node = Instantiate(prefab) as OtherGuildMemberNode;
			node.transform.parent = m_Pivot;
			node.transform.localPosition = Vector3.zero;
			node.transform.localScale = Vector3.one;
			m_Nodes.Add(node);
		}
		ResetNodes();
		
		// ソートバーの初期化
		SetSortBarTitle(MyPageData.m_OtherGuildMemberSortType, MyPageData.m_OtherGuildMemberSortDir);
	}
	
	/// <summary>
	/// Hides every node, marks every slot free and rebuilds m_IndexList as 0..n-1 before sorting
	/// it, so it requires loaded member data. Nothing is refilled here; the next Update call
	/// repopulates the visible rows.
	/// </summary>
	void ResetNodes(){
		// 非アクティブ化する
		for(int i = 0; i < m_Nodes.Count; i++){
			m_Nodes[i].gameObject.SetActive(false);
		}
		
		// 使用するデータのリストを作る
		m_UseDateIndex.Clear();
		for(int i = 0; i < m_Nodes.Count; i ++){
			m_UseDateIndex.Add(-1);
		}
		
		// インデックスリストの作成
		m_IndexList = new int[m_OtherClanMemberList.Length];
		for(int i = 0; i < m_IndexList.Length; i ++){
			m_IndexList[i] = i;
		}
		ListSort();
		
		// ノードの高さをデータの個数分に伸ばす
		m_Widget.height = (int)NodeHeight * m_OtherClanMemberList.Length;
		// センタリングする
		float offset_y = m_Widget.height / 2 - (NodeHeight/2);
		m_Widget.transform.localPosition = new Vector3(0f, -offset_y , 0f);
				
		// スクロールの設定
		m_ScrollView.RestrictWithinBounds(true);
		m_ScrollView.UpdatePosition();
		
		// ドラッグ量のリセット
		if(3 >= (m_OtherClanMemberList.Length)){
			m_ScrollView.ResetPosition();
		}
	}

	// クランのデータを取得する
	void GetOtherClanMember(){
		// Clearing first makes IsInitializeEnd report false until the new response arrives, even
		// on a repeat visit.
		m_OtherClanMemberList = null;
		Action get_other_clan_member = null;
		
		// Self-referencing delegate, declared null first for the same reason as any lambda that
		// reads its own variable; PopupError.GetHandler receives it.
		get_other_clan_member = delegate(){
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetOtherClanMember(GuildID, (GetOtherClanMemberResponse res)=>{
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				Debug.Log("GetClanMember Complete.\n");
				
				// メンバー情報の記録
				m_OtherClanMemberList = res.MemberList.ToArray(); 
			},PopupError.GetHandler(get_other_clan_member), null, null));
		};
		get_other_clan_member();
	}	

	// ドラッグによるノードの位置変更の処理
	void UpdateNode(){
		// 現在、Viewに表示されている先頭ノードのデータ番号を取得する
		int top_index = GetTopViewNodeIndex();
		// 表示領域外のものを隠す
		DisableNode(top_index);
		// 可視領域にあるものを表示する
		EnableNode(top_index);
	}
	
	// データがViewにあるものかどうかを判別
	bool IsViewData(int data_index){
		// Linear scan over the six slots; the value -1 never matches a real sorted position.
		for(int i = 0; i < m_UseDateIndex.Count; i ++){
			if(m_UseDateIndex[i] == data_index){
				return true;
			}
		}
		
		return false;
	}
	// 未使用ノードのindexを求める 
	int GetFreeNodeIndex(){
		for(int i = 0; i < m_UseDateIndex.Count; i ++){
			if(m_UseDateIndex[i] == -1){
				return i;
			}
		}
		
		return -1;
	}
	// 表示エリア領域にあるものをリストに入れる
	void EnableNode(int top_index){
		// Walks the six sorted positions from top_index and gives each one not already shown to a
		// free node. Example: 10 members with top_index 6 cover positions 6 to 9, then stop at the
		// end of the data.
		for(int i = 0; i < m_UseDateIndex.Count; i ++){
			// データの参照番号を定める
			int data_index = top_index + i;
			
			if(data_index >= m_IndexList.Length){
				return;
			}
				
			// 既にデータを使用していたらスキップする
			bool result = IsViewData(data_index);
			if(result == true){
				continue;
			}
				
			int free_index = GetFreeNodeIndex();
			if(free_index == -1){
				return;
			}
			
			// 参照番号を記録
			m_UseDateIndex[free_index] = data_index;
			// ビューノードを取得
			OtherGuildMemberNode view_node = m_Nodes[free_index];
			
			// Viewノードにデータを入れ込む
			SetNode(view_node, m_UseDateIndex[free_index]);
		}
	}

	// ビューノードにデータを入れ込む
	void SetNode(OtherGuildMemberNode view_node, int view_data_index){
		// データ
		int index = m_IndexList[view_data_index];
		// Maps the sorted position to the raw member index; the node itself is positioned by
		// sorted position.
		ClanMemberContainer member_data = m_OtherClanMemberList[index];
		// Copied to a local so the click closure keeps this member's id for as long as the node
		// holds this action.
		long user_id = member_data.user_id;
		// アクティブ化する
		view_node.gameObject.SetActive(true);
		// データをセットする
		view_node.Set(member_data, delegate(){
			// クリックアクション
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Tapping one's own entry opens the own profile; any other member opens the profile
			// screen with that id.
			if(user_id == dataContainer.UserBase.user_id){
				MyPageTransControl.Instance.Trans("MyProfileMenu");
			}else{
				MyPageTransControl.Instance.Trans("OtherProfileMenuID", user_id);
			}
		} );
		
		// 位置を更新する
		view_node.transform.localPosition = new Vector3(0, - (NodeHeight * view_data_index), 0f);
	}
	
	// ビューエリアのに含まれないものを隠す
	void DisableNode(int top_index){
		// Frees any slot whose position lies outside top_index to top_index + 5; free slots hold
		// -1, which is below any top_index, so they are simply hidden again.
		for(int i = 0; i < m_Nodes.Count; i ++){
			// 表示領域上面にあるものを隠す
			if(m_UseDateIndex[i] < top_index
					// 表示領域下面にあるものを隠す
			   || m_UseDateIndex[i] > (top_index + ViewNodeNum -1) ){
				// 未使用フラグを立てる
				m_UseDateIndex[i] = -1;
				// 非アクティブにする
				m_Nodes[i].gameObject.SetActive(false);
			}
		}
	}
	
	// ビュー(可視領域)の先頭にあるノードを取得する
	int GetTopViewNodeIndex(){
		// Example: panel y 500 gives (500 - 328) / 164 = 1.04, truncated to 1, so the window
		// covers rows 1 to 6; y 200 gives -0.78, which truncates to 0.
		int top_index = (int)(
			(m_Panel.transform.localPosition.y - NodeHeight- NodeHeight) / NodeHeight);
		
		// インデックスがマイナスにならないように補正する
		if(top_index < 0){ 
			top_index = 0;
		}
		
		return top_index;
	}
	
	// 毎フレームノードの更新判定を行う
	void Update(){
		// ビューに映る範囲内に入ったノードをアクティブ化する
		UpdateNode();
	}
	
	/// <summary>
	/// Only starts the fetch; completion is observed through IsInitializeEnd.
	/// </summary>
	public override void Initialize(){
		GetOtherClanMember();
	}
	
	// 初期化が終わっているかの判定
	public override bool IsInitializeEnd(){
		// データの取得が終了しているか
		if(m_OtherClanMemberList == null){ return false; }
		return base.IsInitializeEnd();
	}
	
	public override void Begin () {
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Member);
		BackGroundManager.SetBG(BackGroundManager.BGType.MYPAGE_GUILD);
		// InitNodes returns early when no member data has arrived.
		InitNodes();
		if( m_ReturnAct == null){
			MenuStatusBar.GetInstance().SetReturnBar(delegate(){
				MyPageTransControl.Instance.Back();
			});
		}else{
			MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAct);
		}
	}
	
	// ステータスバーに乗っからないメニューの終了処理
	public override void Terminate(){
		// Destroys the pooled nodes; the next InitNodes creates six fresh ones.
		for(int i = 0; i < m_Nodes.Count; i++){
			Destroy(m_Nodes[i].gameObject);
		}
		m_Nodes.Clear();
	}
	
	public override void End () {
		base.End();
		gameObject.SetActive(false);
	}
		
	/// <summary>
	/// Actions and titles pair up by position as sort type and direction, with rank appearing
	/// twice, descending then ascending. The stored type and direction are passed so the window
	/// knows the current choice.
	/// </summary>
	public void SortAction(){
		// 各ボタンを押した時のアクション
		Action[] actions = new Action[]{
			delegate(){ ListReload(18, 1); },
			delegate(){ ListReload(16, 1); },
			delegate(){ ListReload(15, 1); },
			delegate(){ ListReload(15, 0); },
			delegate(){ ListReload(20, 1); }
		};
		String[] titles = new String[]{"総合戦闘力順", "最終ログイン順", "ランクの高い順", "ランクの低い順", "職位順" };
		// ソートウィンドウを開く
		CardSortWindow.Open(MyPageData.m_OtherGuildMemberSortType, MyPageData.m_OtherGuildMemberSortDir,   actions, titles );
	}
	
	// ソートしなおして
	void ListReload(int sort_type, int sort_mode){
		
		// ソートデータの記録
		MyPageData.m_OtherGuildMemberSortType = sort_type;
		// These statics are read by ListSort and every comparer, so they must be set before
		// ResetNodes; dataContainer.save then persists them.
		MyPageData.m_OtherGuildMemberSortDir = sort_mode;
		dataContainer.save();
		
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		ResetNodes();
		SetSortBarTitle(MyPageData.m_OtherGuildMemberSortType, MyPageData.m_OtherGuildMemberSortDir);
		CardSortWindow.Close();
	}
	
	// ソート条件の表示バーのタイトルを切り替える
	void SetSortBarTitle(int sort_type, int sort_mode){
		// Types 18, 16 and 20 use one sprite each regardless of direction, and only rank (15)
		// picks a sprite by direction. An unknown type keeps the previous sprite.
		switch(sort_type){
		case 18:
			m_SortStringImage.spriteName = "tx_c_search_combatall";
			break;
		case 16:
			m_SortStringImage.spriteName = "tx_c_search3_login";
			break;
		case 15:
			if(sort_mode == 0){
				m_SortStringImage.spriteName = "tx_c_search_rank2";
			}else{
				m_SortStringImage.spriteName = "tx_c_search_rank1";
			}
			break;
		case 20:
			m_SortStringImage.spriteName = "tx_c_search3_job";
			break;			
		}
		m_SortStringImage.MakePixelPerfect();
	}
	
	// ソートをする
	void ListSort(){
		// ソートデータが残っていたらそれでソートをかける
		switch(MyPageData.m_OtherGuildMemberSortType){
		// 総合戦闘力
		case 18:
			// An unknown sort type leaves m_IndexList in plain data order.
			Array.Sort( m_IndexList, UnitStrengthSort);
			break;
		// 最終ログイン
		case 16:
			Array.Sort( m_IndexList, LoginDateSort);
			break;
		// クランランク
		case 15:
			Array.Sort( m_IndexList, RankSort);
			break;
		// 職位
		case 20:
			Array.Sort( m_IndexList, JobSort);
			break;			
		}
		
	}
	
	// ユーザーＩＤソート:
	int UserIDSort(int l, int r){
		if( l >= ( m_OtherClanMemberList.Length ) ) return -1;
		if( r >= ( m_OtherClanMemberList.Length ) ) return  1;
		// The final tie-break is user_id ascending, whatever the chosen direction.
		return (int)( m_OtherClanMemberList[ l ].user_id - m_OtherClanMemberList[ r ].user_id );
	}
	
	// 最終ログイン順ソート:
	int LoginDateSort(int l, int r){
		if( l >= ( m_OtherClanMemberList.Length ) ) return -1;
		if( r >= ( m_OtherClanMemberList.Length ) ) return  1;
		
		// 最終ログイン順
		ClanMemberContainer data_l = m_OtherClanMemberList[l];
		ClanMemberContainer data_r = m_OtherClanMemberList[r];
		
		// 最終ログインが同一
		if(data_l.time_ago == data_r.time_ago){
			// Equal time_ago falls through to contribution and then user_id.
			return ContributionSort(l, r);
		}
		
		// Direction 0 puts the smaller time_ago first, and direction 1 puts the larger first.
		if( MyPageData.m_OtherGuildMemberSortDir == 0)
			return Math.Sign( data_l.time_ago - data_r.time_ago );
		else
			return Math.Sign( data_r.time_ago - data_l.time_ago );
	}
	
	// 総合戦闘力順
	int UnitStrengthSort(int l, int r){
		if( l >= ( m_OtherClanMemberList.Length ) ) return -1;
		if( r >= ( m_OtherClanMemberList.Length ) ) return  1;
		
		// 総合戦闘力順
		ClanMemberContainer data_l = m_OtherClanMemberList[l];
		ClanMemberContainer data_r = m_OtherClanMemberList[r];
		
		long l_strength = data_l.total_battle_param;
		long r_strength = data_r.total_battle_param;
		
		// 合計値が同一
		if(l_strength == r_strength){
			return ContributionSort(l, r);
		}

		
		// Example: strengths 900 and 1200 with direction 1 make the second branch return 1 for l =
		// 900, so 1200 sorts first.
		if( MyPageData.m_OtherGuildMemberSortDir == 0) {
			if(l_strength > r_strength) {	return 1;	}else	{	return -1; }
		}else{
			if(r_strength > l_strength) {	return 1;	}else	{ return -1; }
		}
	}
	
	// 貢献度順
	int ContributionSort(int l, int r){
		if( l >= ( m_OtherClanMemberList.Length ) ) return -1;
		if( r >= ( m_OtherClanMemberList.Length ) ) return  1;
		
		ClanMemberContainer data_l = m_OtherClanMemberList[l];
		ClanMemberContainer data_r = m_OtherClanMemberList[r];
		
		if(data_l.cont_point == data_r.cont_point){
			return UserIDSort(l, r);
		}
		
		// Contribution follows the same stored direction as the primary key, so a descending rank
		// list also breaks ties by the highest contribution.
		if( MyPageData.m_OtherGuildMemberSortDir == 0){
			return data_l.cont_point - data_r.cont_point;
		}else{
			return data_r.cont_point - data_l.cont_point;
		}
	}
	
	// クランランク順
	int RankSort(int l, int r){
		if( l >= ( m_OtherClanMemberList.Length ) ) return -1;
		if( r >= ( m_OtherClanMemberList.Length ) ) return  1;
		
		// クランランク順
		ClanMemberContainer data_l = m_OtherClanMemberList[l];
		ClanMemberContainer data_r = m_OtherClanMemberList[r];
		
		if(data_l.rank == data_r.rank){
			return ContributionSort(l, r);
		}
		
		// Direction 0 sorts rank ascending and direction 1 descending, matching the two rank
		// entries in SortAction.
		if( MyPageData.m_OtherGuildMemberSortDir == 0){
			return data_l.rank - data_r.rank;
		}else{
			return data_r.rank - data_l.rank;
		}
	}
	
	// 職位順
	int JobSort(int l, int r){
		if( l >= ( m_OtherClanMemberList.Length ) ) return -1;
		if( r >= ( m_OtherClanMemberList.Length ) ) return  1;
		
		ClanMemberContainer data_l = m_OtherClanMemberList[l];
		ClanMemberContainer data_r = m_OtherClanMemberList[r];
		
		if(data_l.job_id == data_r.job_id){
			return ContributionSort(l, r);
		}
		
		// Ignores the stored direction: a higher job_id always comes first, for example job 2
		// before job 1.
		return data_r.job_id - data_l.job_id;
	}
	
	// ポップアップの表示状況チェック    
	bool PopupCheck(){    
        if(PopupBase.PopupBaseTotal() > 0) return true;
        return false;
	}  
	
	// 戻る
	public override bool Prev(){
		// アラートウィンドウのチェック    
		if(!PopupCheck()){    
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			// A caller-supplied return action takes precedence over the default back navigation.
			if(m_ReturnAct != null){
				m_ReturnAct();
			}else{
				MyPageTransControl.Instance.Back();
			}
			return true;
		}
		return false;
	}
	#endregion
}
