/*
 * Shows the player's received or sent messages one server page at a time, drawing the rows with a
 * pool of at most six reused message nodes. Paging buttons, the list-switch button, RenewState and
 * Begin all call GetMessageList, which sets the LOAD state and queues a server request. The
 * request's success callback stores the page and its next-page flag, then sets SET. Update reacts
 * once to SET through ListSwitch, which rebuilds the pool, scroll area, pager arrows and slider,
 * and then moves to WAIT, where every frame UpdateNodeActive places nodes at the rows near the
 * scroll position. MySwitch decides which list every method reads (false for received, true for
 * sent), and each list's slider position is kept in dataContainer across switches and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メニュー
/// </summary>
public class HomeMenuPost : MenuBaseSingleton<HomeMenuPost> {

	//-----------------------
	// コンスト
	//-----------------------
	private const int GAMEMASTER = -2;
	/// <summary>
	/// Size of the node pool. Rows beyond six are shown by handing a node over to a new row as the
	/// panel scrolls.
	/// </summary>
	private const int ViewNodeNumMax = 6;
	/// <summary>
	/// Row spacing in UI units. Row n is placed at y = -n * 146, so row 3 sits at -438.
	/// </summary>
	private const float NodeHeight = 146.0f;
	
	//-----------------------
	// ステート
	//-----------------------
	private enum STATE : int {
		/// <summary>
		/// INIT follows Awake, LOAD lasts while a request is in flight, SET means data arrived and
		/// the list must be rebuilt, and WAIT is the steady state in which Update recycles visible
		/// nodes.
		/// </summary>
		INIT = 0,
		LOAD,
		SET,
		WAIT
	};
	
	//-----------------------
	// インスペクタ
	//-----------------------
	[SerializeField]
	private HomeMessageNode m_Prefab = null;
	[SerializeField]
	private Transform m_Pivot = null;
	[SerializeField]
	private UIPanel m_Panel = null;
	[SerializeField]
	private UIWidget m_Widget = null;
	[SerializeField]
	private UIScrollView m_ScrollView = null;
	[SerializeField]
	private GameObject MyCommonObject = null;
	[SerializeField]
	private GameObject MyZeroObject = null;
	[SerializeField]
	private GameObject MySendLogObject = null;
	[SerializeField]
	private GameObject MyRecLogObject = null;
	[SerializeField]
	private UILabel MyHelpMessage = null;
	[SerializeField]
	private UILabel MyPageValueLabel = null;
	[SerializeField]
	private ArrowButtonPrefab MyArrowLeftPrefab = null;
	[SerializeField]
	private ArrowButtonPrefab MyArrowRightPrefab = null;
	
	//-----------------------
	// メンバ
	//-----------------------
	private List<HomeMessageNode> m_Nodes = new List<HomeMessageNode>();
	/// <summary>
	/// Parallel to m_Nodes: entry i holds the message row shown by node i, or -1 when that node is
	/// free.
	/// </summary>
	private List<int> m_UseIndex = new List<int>();
	/// <summary>
	/// Refreshed by PopupCheck each time Prev runs.
	/// </summary>
	private bool m_PopupWindowOpen = false;

	//-----------------------
	// メッセージインデックス
	//-----------------------
	private int[] m_MessageListIndex;

	//-----------------------
	// リアルタイムメッセージ状態
	//-----------------------
	private bool MySwitch;
	/// <summary>
	/// Zero-based page number of the received list. The page label shows it plus one.
	/// </summary>
	private int MyReceivePage;
	/// <summary>
	/// Set from the server's Hasnext. It lights the right arrow and allows the right arrow to step
	/// forward.
	/// </summary>
	private bool MyReceiveNext;
	private LitJson.CalreTo.MessageContainer[] MyReceiveMessages;
	
	private int MySendPage;
	private bool MySendNext;
	private LitJson.CalreTo.MessageContainer[] MySendMessages;

	/// <summary>
	/// Found by name in ListSwitch. Its value is copied into CurrentPostIndexRecv or
	/// CurrentPostIndexSend so each list's scroll position survives switching and closing.
	/// </summary>
	private UISlider MyUislider;
	private GameObject SliderTemplate;
	
	//-----------------------
	// ステート
	//-----------------------
	private STATE MyState;

	// リターン先アクション
	private Action m_ReturnAction = null;

	//-----------------------
	// 【唯一のメニュー】ゲッタ 
	//-----------------------
	public static HomeMenuPost GetInstance()
	{
		// Passes this menu's prefab resource path to the base class's GetInstance.
		return GetInstance("Prefabs/MyPage/Home/PostMenu");
	}
	
	/// <summary>
	/// 戻り先メニュー機能登録
	/// </summary>
	public Action ReturnAction {
		// Prev invokes this action to leave the menu.
		get{ return m_ReturnAction; }
		set{ m_ReturnAction = value; }
	}
	
	/// <summary>
	/// the message control button.
	/// </summary>
	public void PressCall_Click( string code ) {
		// code is the name of the pressed button, and unknown names are ignored.
		switch( code ) {
		case "PagerLArrowButton":
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			
			if(MySwitch == false){
				// Changing page clears the saved slider position of the current list, so the new
				// page starts at the top.
				dataContainer.CurrentPostIndexRecv = 0;
				
				// Clamped at page 0. Pressing left on page 0 still refetches page 0.
				MyReceivePage = (MyReceivePage <= 0) ? 0 : MyReceivePage - 1;
			} else {
				dataContainer.CurrentPostIndexSend = 0;
				
				MySendPage = (MySendPage <= 0) ? 0 : MySendPage - 1;
			}
			GetMessageList( MySwitch );
			break;
			
		case "PagerRArrowButton":
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			
			if(MySwitch == false){
				dataContainer.CurrentPostIndexRecv = 0;
				// Advances only when the server reported a next page. Otherwise the same page is
				// reloaded.
				MyReceivePage = (MyReceiveNext == false) ? MyReceivePage: MyReceivePage + 1;
			} else {
				dataContainer.CurrentPostIndexSend = 0;
				MySendPage = (MySendNext == false) ? MySendPage: MySendPage + 1;
			}
			GetMessageList( MySwitch );
			break;
		case "SwitchingButton":
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			
			if(MySwitch == false &&  MyUislider != null){
				// The slider position of the list being left is saved before MySwitch flips, so
				// ListSwitch can restore it when the user comes back.
				dataContainer.CurrentPostIndexRecv = MyUislider.value;
			}
			else if( MyUislider != null ){
				dataContainer.CurrentPostIndexSend = MyUislider.value;
			}
			
			MySwitch = (MySwitch == false) ? true : false;
			
			// Frees every node assignment and fetches the newly selected list.
			RenewState();
			
			break;
		}
	}
	
	/// <summary>
	/// 再読込.
	/// </summary>
	public void RenewState( bool from_node = false ){
		// A node-triggered reload saves the slider only into the received-list slot, whatever
		// MySwitch is.
		if( from_node && (MyUislider != null) ){
			
			dataContainer.CurrentPostIndexRecv = MyUislider.value;
		}
		
		// Marks pooled nodes free for reassignment. They stay visible until InitNode hides them
		// when the new data arrives.
		for( int i=0; i<m_UseIndex.Count; i++ )
			m_UseIndex[ i ] = -1;
		
		GetMessageList( MySwitch );
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void ListSwitch( bool flg ) {
		// Runs once from Update after a fetch completes. The false branch is the received list,
		// and it swaps the title plate and log buttons to match.
		if(flg == false){
			MenuFrame.SetTitlePlate (MenuFrame.TitlePlateType.MessageBox_R);
			MySendLogObject.SetActive( true );
			MyRecLogObject.SetActive( false );
			
			// A null or empty page shows the empty-state object instead of the list.
			if (MyReceiveMessages == null || MyReceiveMessages.Length == 0) {
				MyCommonObject.SetActive (false);
				MyZeroObject.SetActive (true);
			} else {
				MyCommonObject.SetActive (true);
				MyZeroObject.SetActive (false);
			}
			
			// InitNode resizes the content widget to the new message count before the scroll view
			// position is reset.
			InitNode();
			
			//restore the scroll.
			m_ScrollView.ResetPosition();
			
			// The left arrow animates only when an earlier page exists.
			if( MyReceivePage > 0 ){
				MyArrowLeftPrefab.Play();
			} else {
				MyArrowLeftPrefab.Stop();
			}
			
			if( MyReceiveNext == true ){
				MyArrowRightPrefab.Play();
			} else {
				MyArrowRightPrefab.Stop();
			}
			
			// Page 0 is shown as "1".
			MyPageValueLabel.text = string.Format("{0}", MyReceivePage + 1);
			
			// The slider is looked up by name on every rebuild and set to this list's saved
			// position.
			if(GameObject.Find("SliderTemplate") != null ){

				MyUislider = GameObject.Find("SliderTemplate").GetComponent<UISlider>();
				MyUislider.value = dataContainer.CurrentPostIndexRecv;
				Debug.Log( "hit init node " + dataContainer.CurrentPostIndexRecv + " : " + MyUislider.value );

			}
			

		} else {
			MenuFrame.SetTitlePlate (MenuFrame.TitlePlateType.MessageBox_S);
			MySendLogObject.SetActive( false );
			MyRecLogObject.SetActive( true );
			
			if (MySendMessages == null || MySendMessages.Length == 0) {
				MyCommonObject.SetActive (false);
				MyZeroObject.SetActive (true);
			} else {
				MyCommonObject.SetActive (true);
				MyZeroObject.SetActive (false);
			}
			
			InitNode();
			
			//restore the scroll.
			m_ScrollView.ResetPosition();
			
			if( MySendPage > 0 ){
				MyArrowLeftPrefab.Play();
			} else {
				MyArrowLeftPrefab.Stop();
			}
			
			if( MySendNext == true ){
				MyArrowRightPrefab.Play();
			} else {
				MyArrowRightPrefab.Stop();
			}
			
			MyPageValueLabel.text = string.Format("{0}", MySendPage + 1);
			
			if(GameObject.Find("SliderTemplate") != null ){

				MyUislider = GameObject.Find("SliderTemplate").GetComponent<UISlider>();
				MyUislider.value = dataContainer.CurrentPostIndexSend;
				Debug.Log( "hit init node " + dataContainer.CurrentPostIndexSend + " : " + MyUislider.value );

			}
		}
		
		// Labels of four or more characters (page 1000 and up) drop to font size 15; shorter
		// labels use 20.
		if (MyPageValueLabel.text.Length >= 4) {
			MyPageValueLabel.fontSize = 15;
		} else {
			MyPageValueLabel.fontSize = 20;
		}
		
		//各タブ毎の案内文設定
		MyHelpMessage.text = dataContainer.MyHelpMessageContainer.Post;
	}
	
	/// <summary>
	/// ノード更新
	/// </summary>
	private void UpdateNodeActive() {
		
		// Nothing is placed while the current list is null or empty.
		if(MySwitch == false){
			if(MyReceiveMessages != null){
				if( MyReceiveMessages.Length == 0 ){ 
					return; }
			}
			else{
				return;
			}
		}
		else{
			if(MySendMessages != null){
				if( MySendMessages.Length == 0 ){ 
					return; }
			}
			else{
				return;
			}
		}
		
		int TopNodeIndex = GetViewTopNodeIndex ();
		
		if( TopNodeIndex == -1 ) {
			return; 
		}
		
		int MyMessageCount = 0;
		
		if( MySwitch == false ){ 
			MyMessageCount = MyReceiveMessages.Length; 
		} 
		else { 
			MyMessageCount = MySendMessages.Length;
		}
		
		// The visible window is min(6, message count): 4 messages give 4, and 20 messages give 6.
		int ViewNodeCountMax = (ViewNodeNumMax >= MyMessageCount) ? MyMessageCount : ViewNodeNumMax;
		
		// Frees and hides nodes whose row falls outside top..top+window-1. With top 3 and window
		// 6, rows 3 to 8 are kept. Free entries (-1) are below any top and are simply hidden
		// again.
		for ( int i=0; i<m_UseIndex.Count; i++ ) {
			if( m_UseIndex[ i ] < TopNodeIndex || m_UseIndex[ i ] > TopNodeIndex + ViewNodeCountMax - 1 ) {
				m_UseIndex[ i ] = -1;
				m_Nodes[ i ].gameObject.SetActive( false );
			}
		}
		
		// Requests rows top to top+5. SetNode only moves rows that already have a node, claims
		// free nodes for the rest, and ignores rows past the list end.
		for ( int i=0; i<m_UseIndex.Count; i++ ) {
			int Index = TopNodeIndex + i;
			SetNode( Index );
		}
	}
	
	/// <summary>
	/// ノードセット
	/// </summary>
	private void SetNode( int index ) {
		// Shows message row index in a pooled node. Rows outside the current array are ignored.
		if(MySwitch == false){
			if( MyReceiveMessages == null || index < 0 || index >= MyReceiveMessages.Length ) { 
				return; 
			}
		}
		else{
			if( MySendMessages == null || index < 0 || index >= MySendMessages.Length ) { 
				return; 
			}
		}
		
		// Row 2 gives y = -292.
		float TopPos = index * NodeHeight; 
		TopPos = -TopPos;
		
		for ( int i=0; i<m_UseIndex.Count; i++ ) {
			if ( m_UseIndex[ i ] == index ) {
				m_Nodes[ i ].transform.localPosition = new Vector3( 0.0f, TopPos, 0.0f );
				return;
			}
		}
		
		// Returns -1 when all six nodes are busy, and the row is then skipped this frame.
		int free_id = FreeIndex();
		
		if( free_id == -1 ) { 
			return; 
		}
		
		m_UseIndex[ free_id ] = index;
		
		LitJson.CalreTo.MessageContainer mes_data = null;
		
		if(MySwitch == false){
			// m_MessageListIndex maps a row to an array element. InitNode fills it as an identity
			// mapping.
			mes_data = MyReceiveMessages[ m_MessageListIndex[index] ];
		}else{
			mes_data = MySendMessages[ m_MessageListIndex[index] ];
		}
		
		// Action run after the message is marked read. It stays empty for message types other than
		// 0 and 1.
		Action Click_Mes = () => {};
		
		//メッセージタイプ
		if(mes_data.message_type == 0){
			Click_Mes = () =>{
				if(mes_data.from_user_id == GAMEMASTER){
					if(mes_data.status == 0 || mes_data.status == 3){
						//管理者からのメッセージ受付
						PopupInputReadonly.Builder builder = new PopupInputReadonly.Builder();
						builder.setTitle("メッセージ受信").setText(mes_data.message)
							.addButton(PopupButton.typeDelete, (x)=>{
								x.close();
								_DeletePopUp(mes_data);})
								.addButton(PopupButton.typeClose, null).open();		
					}
					else{
						//開封済み管理者issue
						PopupInputReadonly.Builder builder = new PopupInputReadonly.Builder();
						builder.setTitle("メッセージ受信").setText(mes_data.message)
							.addButton(PopupButton.typeClose, null).open();	
					}
				}else{
					// For received messages from other users, the reply button opens a send popup
					// addressed to the sender's id, and a status of 0 or 3 also adds delete.
					if(MySwitch == false){
						//受信メッセージの内容確認
						if(mes_data.status == 0 || mes_data.status == 3){
							PopupInputReadonly.Builder builder = new PopupInputReadonly.Builder();
							builder.setTitle("メッセージ受信").setText(mes_data.message)
								.addButton(PopupButton.typeDelete, (x)=>{
									x.close();
									_DeletePopUp(mes_data);})
									.addButton(PopupButton.typeSend, (x)=>{x.close();
									
									string[] id = new string[1];
										id[0] = mes_data.from_user_id.ToString();
									
										new PopupSendMessage.Builder().setSenderId(id).open();})
									.addButton(PopupButton.typeClose, null).open();
						}else{
							PopupInputReadonly.Builder builder = new PopupInputReadonly.Builder();
							builder.setTitle("メッセージ受信").setText(mes_data.message)
								.addButton(PopupButton.typeSend, (x)=>{x.close();
									
									string[] id = new string[1];
										id[0] = mes_data.from_user_id.ToString();
									
										new PopupSendMessage.Builder().setSenderId(id).open();})
									.addButton(PopupButton.typeClose, null).open();
						}
					}else{
						//送信メッセージの内容確認
						PopupInputReadonly.Builder builder = new PopupInputReadonly.Builder();
						// In the sent list, a message can only be viewed or deleted.
						builder.setTitle("メッセージ送信").setText(mes_data.message)
							.addButton(PopupButton.typeDelete, (x)=>{
								x.close();
								_DeletePopUp(mes_data);})
								.addButton(PopupButton.typeClose, null).open();
					}
				}	
			};
			
		}
		//フレンド関連の画面へ遷移
		else if(mes_data.message_type == 1){
			// Type 1 opens the friend consent menu from the received list or the friend request
			// menu from the sent list.
			Click_Mes = () =>{
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
				if(MySwitch == false){
					MyPageTransControl.Instance.Trans ("FriendConsentMenu");
				}else{
					MyPageTransControl.Instance.Trans ("FriendRequestMenu");
				}
			};
			
		}
		
		//スプライトやラベルにイベントを追加
		long user_id = mes_data.from_user_id;
		// Tapping the node opens the other party's profile: the recipient when the current user
		// sent the message, otherwise the sender.
		Action Click_Node = () =>{};
		if(user_id == dataContainer.UserBase.user_id){
			Click_Node = () =>{
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans ("OtherProfileMenuID", mes_data.to_user_id);
			};
		}else{
			Click_Node = () =>{
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans ("OtherProfileMenuID", user_id);
			};
		}
		
		//既読処理(呼び先) ------------------------------------------------------
		Action ReadMes = null;
		// Declared null first so the error handler can pass ReadMes itself back to retry it. On
		// success it clears the message's new flag and the node's new icon, then runs Click_Mes.
		ReadMes = () => {
			
			WaitIcon.Go( 0.8f );
			
			dataContainer.Cm.setTask(
				
				dataContainer.Con.ReadMessage( 
					mes_data.message_id.ToString(), 
					
					(ResReadMessage)=>{
						
						Debug.Log( "ReadMessage Complete. 1 \n" );		
						dataContainer.Cm.finish();		
						
						WaitIcon.Stop();
						
						mes_data.is_new = 0;
						m_Nodes[free_id].SetNewIcon(false);
						
						Click_Mes();
					}		
				,
				
				PopupError.GetHandler( ReadMes ) 
				
				)
				
			);
		};
		//-------------------------------------------------

		bool isShowReadStateIcon = MySwitch == true ? false : mes_data.message_type == 1 ? false : true;

		// The read-state icon appears only in the received list and never for type 1 messages.
		m_Nodes[ free_id ].Set( mes_data, ReadMes, Click_Node, isShowReadStateIcon );
		
		m_Nodes[ free_id ].transform.localPosition = new Vector3( 0.0f, TopPos, 0.0f );
		
		m_Nodes[ free_id ].gameObject.SetActive( true );
	}
	
	/// <summary>
	/// ノードのイニシャライズ
	/// </summary>
	private void InitNode() {
		// Grows the pool to six nodes on first use. Later calls reuse the nodes that already
		// exist.
		for ( int i=m_Nodes.Count; i<ViewNodeNumMax; i++ ) {
			HomeMessageNode Node = ( HomeMessageNode ) Instantiate( m_Prefab );
			Node.transform.parent = m_Pivot;
			Node.transform.localPosition = Vector3.zero;
			Node.transform.localScale = Vector3.one;
			m_Nodes.Add( Node );
			m_UseIndex.Add( -1 );
		}
		
		// Every node starts hidden and free, so the first UpdateNodeActive lays them out again.
		for ( int i=0; i<m_Nodes.Count; i++ ) {
			m_Nodes[ i ].gameObject.SetActive( false );
			m_UseIndex[ i ] = -1;
		}
		
		int MessageNum = 0;
		
		if(MySwitch == false){
			if( MyReceiveMessages != null ){
				MessageNum = MyReceiveMessages.Length;	
			}
		} else {
			if( MySendMessages != null ){
				MessageNum = MySendMessages.Length;
			}
		}
		
		// The content height is 146 per message. With 10 messages, the height is 1460 and the
		// widget moves to y = -(730 - 73) = -657, which puts row 0's centre at y = 0.
		m_Widget.height = ( int ) ( NodeHeight * MessageNum );
		
		float height = m_Widget.height / 2.0f - NodeHeight / 2.0f;
		m_Widget.transform.localPosition = new Vector3( 0.0f, -height, 0.0f );
		
		// すべてが表示できるはずなのでリセット
		m_MessageListIndex = new int[MessageNum];
		// All rows fit in the content area, so each row maps straight to the same array element.
		for(int i = 0; i < m_MessageListIndex.Length; i++)m_MessageListIndex[i] = i;
	}
	
	/// <summary>
	/// ノードのターミナル
	/// </summary>
	private void TermNode() {
		// Destroys the pooled nodes and clears both lists, so a later InitNode builds a fresh
		// pool.
		for ( int i=0; i<m_Nodes.Count; i++ )
			Destroy( m_Nodes[i].gameObject );
		m_Nodes.Clear();
		m_UseIndex.Clear();
	}
	

	
	/// <summary>
	/// メッセージリストを取得
	/// </summary>
	private void GetMessageList( bool flg ){
		if(flg == false){
			_GetReceiverMessageList();
		}
		else{
			_GetSendMessageList();
		}
	}

	/// <summary>
	/// The LOAD state stops Update from touching nodes while waiting. A failed request retries this
	/// same method through the error handler.
	/// </summary>
	private void _GetReceiverMessageList() {
		
		MyState = STATE.LOAD;
		
		WaitIcon.Go( 0.8f );
		
        dataContainer.Cm.setTask( 

            dataContainer.Con.GetMessage( 

                dataContainer.UserBase.user_id.ToString(),

				MyReceivePage,

             	"receive",

                (getMessageRes) => {

                    dataContainer.Cm.finish();
					
					WaitIcon.Stop();
	                
					Debug.Log("getMessageRes Complete.\n");
				
					// Replaces the stored page, and Hasnext 0 means no further page.
					MyReceiveMessages = getMessageRes.Messagelist.ToArray();
				
					MyReceiveNext = (getMessageRes.Hasnext == 0) ? false : true;

					// Update picks this up on its next frame and rebuilds the list.
					MyState = STATE.SET;

        	        }
				
            ,
                

				PopupError.GetHandler ( _GetReceiverMessageList )
            
            )

            
        
        
        );
    }
		

	/// <summary>
	/// Same flow as the received fetch, but for the sent list and its own page counter.
	/// </summary>
	private void _GetSendMessageList() {
		
		MyState = STATE.LOAD;
		
		WaitIcon.Go( 0.8f );
		
        dataContainer.Cm.setTask( 

            dataContainer.Con.GetMessage( 

                dataContainer.UserBase.user_id.ToString(),

				MySendPage,

				"send",

                (getMessageRes) => {

                    dataContainer.Cm.finish();		
	
					WaitIcon.Stop();

					Debug.Log("getMessageRes Complete.\n");
				
					MySendMessages = getMessageRes.Messagelist.ToArray();

					MySendNext = (getMessageRes.Hasnext == 0) ? false : true;

					MyState = STATE.SET;

        	        }
				
            ,
                

				PopupError.GetHandler ( _GetSendMessageList )
            
            )

            
        
        
        );
    }
	
	/// <summary>
	/// ポップアップメッセージウインドウが開いているかを初期化のみ実行しているかの確認
	/// </summary>
	/// <returns><c>true</c>, if window open was rou ghlyed, <c>false</c> otherwise.</returns>
	private bool RoughlyCheck_IsAlertWindowOpen() {
		// Any open popup counts, whatever its kind.
		if( PopupBase.PopupBaseTotal() > 0 )
			return true;

		return false;
	}
	
	/// <summary>
	/// Pops up check.
	/// </summary>
	private void PopupCheck() {
		if ( ! RoughlyCheck_IsAlertWindowOpen() ) {
			m_PopupWindowOpen = false;
		}
		else {
			m_PopupWindowOpen = true;
		}
	}
	
	/// <summary>
	/// 見えているノードのインデックスを取得
	/// </summary>
	private int GetViewTopNodeIndex() {
		// Panel y minus a fixed offset, clamped at 0 and divided by the row height. A panel y of
		// 730 gives 438 / 146 = top row 3.
		int TopLocalPos = ( int ) ( m_Panel.transform.localPosition.y - 292.0f );
		if ( TopLocalPos < 0 ) {
			TopLocalPos = 0; 
		}
		int TopNodeIndex = TopLocalPos / ( int ) NodeHeight;
		return TopNodeIndex;
	}
	
	/// <summary>
	/// 使ってないインデックスを取得
	/// </summary>
	private int FreeIndex() {
		// Returns the first free slot, or -1 when all are in use.
		for ( int i=0; i<m_UseIndex.Count; i++ ) {
			if ( m_UseIndex[ i ] == -1 ) {
				return i; 
			}
		}
		return -1;
	}
	
	/// <summary>
	/// イベントのオーバーライド
	/// </summary>
	public override void Begin()
	{
		// MySwitch keeps its value between openings, so the menu reopens on the list last shown.
		base.gameObject.SetActive (true);
		MenuStatusBar.GetInstance ().SetReturnBar (this.ReturnAction);
		
		GetMessageList (MySwitch);
	}
	
	/// <summary>
	/// 終了処理
	/// </summary>
	public override void Terminate()
	{
		TermNode();
	}
	
	/// <summary>
	/// 非表示化
	/// </summary>
	public override void End()
	{
		// Saves the current list's slider position before hiding.
		if(MySwitch == false &&  MyUislider != null){
			
			dataContainer.CurrentPostIndexRecv = MyUislider.value;
		}
		else if( MyUislider != null ){

			dataContainer.CurrentPostIndexSend = MyUislider.value;

		}
		
		base.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// 「戻る」ボタンが押された時に実行する
	/// </summary>
	public override bool Prev()
	{
		
		//ポップアップウインドウが開いているか調べる
		PopupCheck();
		
		// 開いていないときのみ起動
		if (!m_PopupWindowOpen) {
			// Acts only while no popup is open and returns true. With a popup open it does nothing
			// and returns false.
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			
			//接続できなかった場合にも動作する
			m_ReturnAction();
		
			
			return true;
		}
		
		
		return false;
	}
	
	/// <summary>
	/// コンポーネント初期化処理
	/// </summary>
	protected override void Awake()
	{
		// The menu stays hidden in INIT until Begin is called.
		base.Awake();
		base.gameObject.SetActive (false);
		MyState = STATE.INIT;
	}
	
	/// <summary>
	/// コンポーネント更新処理
	/// </summary>
	private void Update()
	{
		// INIT and LOAD do nothing. SET rebuilds once and moves to WAIT, and WAIT recycles nodes
		// every frame.
		switch( MyState )
		{
		case STATE.INIT:
			break;
		case STATE.LOAD:
			break;
		case STATE.SET:
			ListSwitch( MySwitch );
			MyState = STATE.WAIT;
			break;
		case STATE.WAIT:
			UpdateNodeActive();
			break;
		}
	}
	/// <summary>
	/// 送信メッセージの削除時にポップアップを表示する機能
	/// </summary>
	private void _DeletePopUp(LitJson.CalreTo.MessageContainer mes_data){
		
		// After confirmation, sends the delete request with the received page and "receive".
		// delFunc is declared null first so the error handler can retry it.
		PopupMessage.Builder builder = new PopupMessage.Builder();
		
		builder.setText("本当に削除してもよろしいですか？")
			.addButton(PopupButton.typeNo, null).
				addButton(PopupButton.typeYes,(x2)=>{
					x2.close();
				
				Action delFunc = null;
				delFunc = (() => 
					{
					WaitIcon.Go( 0.8f );
					
					dataContainer.Cm.setTask( dataContainer.Con.DeleteMessage( mes_data.message_id.ToString(),
				                                                            dataContainer.UserBase.user_id.ToString(),
																			MyReceivePage,
						                                                    "receive",
						                                                    (res)=>{
						
						dataContainer.Cm.finish();
						
						WaitIcon.Stop();
						
						// On Rescode 0, replaces the received list with the returned one and
						// refetches the current list through RenewState. Any other code shows a
						// failure popup and leaves the list unchanged.
						if(res.Rescode == 0){
							MyReceiveMessages = res.Messagelist.ToArray();
							
							if(MySwitch == false &&  MyUislider != null){
								
								dataContainer.CurrentPostIndexRecv = MyUislider.value;
							}
							else if( MyUislider != null ){
								
								dataContainer.CurrentPostIndexSend = MyUislider.value;
							}
							
							RenewState();
						} 
						else{
							//通信エラー
							PopupMessage.Builder errorBuilder = new PopupMessage.Builder();
							errorBuilder.setText("通信に失敗しました。").open();
						}
						
						
					}
				,
					PopupError.GetHandler( delFunc )
				)
				);
					
					
					});
					
					//メッセージ削除開始
					delFunc();	
				
				
				}).open();
						
	}
}
