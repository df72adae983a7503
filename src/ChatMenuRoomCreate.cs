/*
 * Drives the chat room screens: a form that creates a room, a server-backed room list with search
 * filters, a post-button toggle, list cells, a tab bar, a spinning loading cell and a base class
 * for chat tables that send messages. The create form checks for a non-blank name, asks for
 * confirmation, then calls CreateChatRoom. On success it stores the room in dataContainer and
 * calls roomIsCreated on the list so the list drops its cached results. Each list's LateUpdate
 * compares elapsed time and scroll offsets to pick at most one TableViewExtend fetch per frame.
 * Every server call uses the same pattern: setTask on dataContainer.Cm, finish in the reply, and a
 * self-referencing func passed to the error handler for retry.
 */
using UnityEngine;
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;

/// <summary>
/// Create-room form. LocalChatType is the selected type (0 to 3) and drives both the button
/// highlight and the type sent to the server.
/// </summary>
public class ChatMenuRoomCreate : MenuBase
{
	[SerializeField]
	private ChatMenu m_ChatMenu;
	[SerializeField]
	private ChatMenuRoomList m_RoomList;
	[SerializeField]
	private ChatMenuRoom     m_Room;

	[SerializeField]
	private List<OnClickCallAction> m_Clicks = new List<OnClickCallAction>();
	[SerializeField]
	private List<UIInput>     m_Labels = new List<UIInput>();
	[SerializeField]
	private List<ButtonCollider> m_ButtonColl = new List<ButtonCollider>();

	/// <summary>
	/// Shown instead of m_NonBtn once the name has non-whitespace text (see OnChange_Input).
	/// </summary>
	[SerializeField]
	private GameObject m_DoneBtn;
	[SerializeField]
	private GameObject m_NonBtn;

	/// <summary>
	/// When set before Begin, it replaces the back click action. Otherwise Begin stores a default
	/// here that plays the cancel sound and goes to the room list.
	/// </summary>
	public System.Action m_ReturnAction;

	/// <summary>
	/// Starts at 1, so the second type button is highlighted on first display.
	/// </summary>
	private int LocalChatType = 1;

	void Awake()
	{
		// Hidden until Begin activates it.
		gameObject.SetActive(false);

		//初期設定
		SetButton();

		// Default back action with no sound; Begin may swap in m_ReturnAction.
		m_Clicks[0].m_Action = delegate()
        {
            MyPageTransControl.Instance.Trans("ChatRoomListMenu");
        };

		//作成ボタン
		m_Clicks[1].m_Action = delegate()
		{
			// Whitespace-only names are ignored; for example, "   " trims to length 0 and nothing
			// happens.
			if(m_Labels[0].value.Trim().Length == 0)
				return;

			ChatRoomCreateConfirm.open(LocalChatType, m_Labels[0].value, delegate ()
			{
				// Closes the popup stack before the request starts.
				PopupStackable.closeStack(0);

				// func is declared as null first so the delegate can pass itself to
				// PopupError.GetHandler as the retry action.
				Action func = null;
				func = delegate()
				{
					WaitIcon.Go(0.8f);
					// Reads the label values when the request is made, so a retry sends whatever
					// text is in the inputs at that moment.
					dataContainer.Cm.setTask(dataContainer.Con.CreateChatRoom(m_Labels[0].value, m_Labels[1].value, LocalChatType,
					delegate(CreateChatRoomResponse createChatRoomRes)
					{
						// Only the default branch marks a server error; handled codes show their
						// own popup or succeed.
						eErrorProc errorProc = eErrorProc.OK;

						Debug.Log("createChatRoom Complete.\n");
						// Called before the result code is checked, so the task is finished even
						// for rejected requests.
						dataContainer.Cm.finish();

						WaitIcon.Stop();

						switch(createChatRoomRes.Rescode)
						{
						case 0:
						// A replaced-word result counts as success. The stored name and info come
						// from the local inputs, not from the response, and the room id comes from
						// the first returned room.
						case ResCode.typeChatWordReplaced:
							{
								dataContainer.ChatRoomName		= m_Labels[0].value;
								dataContainer.ChatRoomInfo		= m_Labels[1].value;
								dataContainer.ChatRoomType		= LocalChatType;
								dataContainer.ChatRoomId		= createChatRoomRes.Room[0].room_id;

								MyPageTransControl.Instance.Trans("ChatRoomMenu");

								// Discards the list's cached table so the new room appears on the
								// next list visit.
								m_RoomList.roomIsCreated(dataContainer.ChatRoomId);
							}
							break;
						//不適切な表現
						case ResCode.typeInvalidChatWord:
							{
								// Rejected wording: an OK-only popup is shown and the form keeps
								// its text so it can be edited.
								string str = "不適切な表現が含まれています。";
								PopupMessage.Builder builder = new PopupMessage.Builder();
								builder.setText(str).addButton(PopupButton.typeOk, null).open();
							}
							break;
						//作成済み
						case 2:
							{
								string str = "ルームの作成は1日に1回までです。";
								PopupMessage.Builder builder = new PopupMessage.Builder();
								builder.setText(str).addButton(PopupButton.typeOk, null).open();
							}
							break;
						default:
							errorProc = eErrorProc.SERVER;
							break;
						}

						if(errorProc != eErrorProc.OK)
							PopupError.Open(null, null);
					},
					PopupError.GetHandler(func), delegate()
					{},
					WaitIcon.Progress));
				};
				func();
			});
		};

		//ルームタイプ切替
		for(int i = 0; i < 4; ++i)
		{
			// A C# for loop shares one variable across iterations, so each closure needs its own
			// copy. For example, button m_Clicks[3] sets type 1.
			int wk_type = i;
			m_Clicks[i+2].m_Action = delegate()
			{ LocalChatType = wk_type; 
				SetButton();
			};
		}
	}

	//初期化
	public override void Initialize() {}

	//表示開始演出
	public override void Begin()
	{
		// Closes the whole chat menu when the last transition was to ChatMenu or to this screen;
		// otherwise it goes back one step.
		ChatMenu.GetInstance().SetCloseAction = delegate()
		{
			if(MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
			   MyPageTransControl.Instance.LastTransCode == "ChatRoomCreateMenu")
			{
				MyPageTransControl.Instance.Close();
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		};

		gameObject.SetActive(true);
		SetButton();
		// Syncs the Done/Non buttons with any text left in the inputs from an earlier visit.
		OnChange_Input();

		if(m_ReturnAction != null)
		{
			//戻るボタン
			m_Clicks[0].m_Action = m_ReturnAction;
		}
		else
		{
			m_ReturnAction = delegate() 
			{ 
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL); 
				MyPageTransControl.Instance.Trans("ChatRoomListMenu"); 
			};
		}
	}

	/// <summary>ボタンの選択状態を設定する</summary>
	private void SetButton()
	{
		//ボタンの表示を変更
		for(int i = 0; i < 4; ++i)
		{
			// Highlights only the button whose index equals LocalChatType; any other value leaves
			// all four off.
			if(i == LocalChatType)
				m_ButtonColl[i].Set(true);
			else
				m_ButtonColl[i].Set(false);
		}
	}

    //! 文字が入ったことによる切り替え
	public void OnChange_Input()
	{
		m_NonBtn .SetActive(true);
		m_DoneBtn.SetActive(false);

		// Uses Trim, the same test as the create action, so the Done button never shows for a name
		// that create would ignore.
		if(m_Labels[0].value.Trim().Length != 0)
		{
			m_NonBtn .SetActive(false);
			m_DoneBtn.SetActive(true);
		}
	}

	//終了
	public override void Terminate()
	{
		gameObject.SetActive(false);
	}

	//１つ前に戻る
	public override bool Prev()
	{
		// Returns false while the alert window is open, leaving the back press unhandled.
		if(ChatMenu.GetInstance().IsOpenAlretMessageWindow())
			return false;

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		// Same rule as the close action installed in Begin.
		if(MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
		   MyPageTransControl.Instance.LastTransCode == "ChatRoomCreateMenu")
		{
			MyPageTransControl.Instance.Close();
		}
		else
		{
			MyPageTransControl.Instance.Back();
		}
		return true;
	}
}

//-------------------------------------------------------------
public class ChatMenuRoomList : TableViewExtend
{
	/// <summary>
	/// Used only in LateUpdate. It is set after a head fetch and cleared after an update fetch, so
	/// when the view rests near the top, refreshes alternate between the two.
	/// </summary>
	bool mUpdateFetch;

	//========================================================
	[SerializeField]
	private ChatMenuRoom     m_Room;
	[SerializeField]
	private ChatWindow       m_ChatWindow;

	/// <summary>
	/// Mirrors dataContainer.SearchWord, which persists between visits and is sent as the search
	/// keyword.
	/// </summary>
	[SerializeField]
	private UIInput m_InputSearchWord;			//入力
	[SerializeField]
	private OnClickCallAction		m_ClickSearchWordDelete;			//入力を削除する
	/// <summary>
	/// The four type toggles flip dataContainer.IsType0 to IsType3, which GetChatRoom sends in
	/// order as iconTalk, iconFriend, iconQuestion and iconRequest.
	/// </summary>
	[SerializeField]
	private OnClickCallAction		m_ClickSearchType0;			//検索対象を変更する
	[SerializeField]
	private ButtonCollider			m_ColliderSearchType0;			//検索対象を変更する
	[SerializeField]
	private OnClickCallAction		m_ClickSearchType1;
	[SerializeField]
	private ButtonCollider			m_ColliderSearchType1;
	[SerializeField]
	private OnClickCallAction		m_ClickSearchType2;
	[SerializeField]
	private ButtonCollider			m_ColliderSearchType2;
	[SerializeField]
	private OnClickCallAction		m_ClickSearchType3;
	[SerializeField]
	private ButtonCollider			m_ColliderSearchType3;
	[SerializeField]
	private OnClickCallAction		m_ClickRoomCreate;			//ルームを作る
	[SerializeField]
	private MenuBase				m_MenuRoomCreate;

	//========================================================
	protected override int cDataReserved
	{
		// Up to 1000 rows are kept, and each request asks for cFetchCount (100) rows.
		get { return 1000; }
	}
	protected override int cDataCount
	{
		get { return 1000; }
	}
	protected override int cFetchCount
	{
		get { return 100; }
	}
	/// <summary>
	/// The intervals are seconds compared with the time since mFetchDate in LateUpdate. The
	/// detection values are lower bounds for scroll-offset differences.
	/// </summary>
	protected virtual double cFetchFirstInterval
	{
		get { return 3.0; }
	}
	protected virtual double cFetchExpandInterval
	{
		get { return 3.0; }
	}
	protected virtual double cFetchUpdateInterval
	{
		get { return 10.0; }
	}
	protected virtual float cFetchExpandDetection
	{
		get { return -330.0f; }
	}
	protected virtual float cFetchUpdateDetection
	{
		get { return -110.0f; }
	}
	protected virtual long cUpdateTimeInterval
	{
		get { return 10000; }
	}

	//========================================================
	void Awake()
	{
		gameObject.SetActive(false);

		//タイプ変更ボタンの追加
		m_ClickSearchType0.m_Action = delegate()
		{
			// Flips the shared flag and shows the new value on the collider in one expression,
			// then reloads.
			m_ColliderSearchType0.Set(dataContainer.IsType0 = !dataContainer.IsType0);
			doSearch();
		};
		m_ClickSearchType1.m_Action = delegate()
		{
			m_ColliderSearchType1.Set(dataContainer.IsType1 = !dataContainer.IsType1);
			doSearch();
		};
		m_ClickSearchType2.m_Action = delegate()
		{
			m_ColliderSearchType2.Set(dataContainer.IsType2 = !dataContainer.IsType2);
			doSearch();
		};
		m_ClickSearchType3.m_Action = delegate()
		{
			m_ColliderSearchType3.Set(dataContainer.IsType3 = !dataContainer.IsType3);
			doSearch();
		};

		//入力したら検索する
		m_InputSearchWord.onSubmit.Add(new EventDelegate(this, "onSubmitEvent"));

		//入力削除ボタンを押したら検索する
		m_ClickSearchWordDelete.m_Action = delegate()
		{
			// Because onSubmitEvent reloads only when the word changes, clearing an already empty
			// box does nothing.
			m_InputSearchWord.value = string.Empty;
			onSubmitEvent();
		};
	}
	
	/// <summary>入力したら行う処理</summary>
	public void onSubmitEvent()
	{
		//前回の検索ワードと比較する
		if(dataContainer.SearchWord != m_InputSearchWord.value)
		{
			//格納する
			dataContainer.SearchWord = m_InputSearchWord.value;
			
			//再検索
			doSearch();
		}
	}
	
	/// <summary>
	/// removeResume discards the cached rows, so after clearTable the list reloads from the first
	/// page instead of resuming the old results.
	/// </summary>
	private void doSearch()
	{
		//キャッシュを削除する
		removeResume();
		
		clearTable();
	}
	
	public override void Begin()
	{
		// Same close rule as the create form, keyed on this list's transition code.
		ChatMenu.GetInstance().SetCloseAction = delegate()
		{
			if(MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
			   MyPageTransControl.Instance.LastTransCode == "ChatRoomListMenu")
			{
				MyPageTransControl.Instance.Close();
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		};

		gameObject.SetActive(true);
		m_ChatWindow.SetButton((int)ChatMenu.CHAT_TYPE.ROOM_LIST);
		
		// Restores the search box and filter toggles from dataContainer, so they survive leaving
		// the screen.
		m_InputSearchWord.value  = dataContainer.SearchWord;

		m_ColliderSearchType0.Set(dataContainer.IsType0);
		m_ColliderSearchType1.Set(dataContainer.IsType1);
		m_ColliderSearchType2.Set(dataContainer.IsType2);
		m_ColliderSearchType3.Set(dataContainer.IsType3);

        //ルーム作成タップ
        m_ClickRoomCreate.m_Action = delegate()
		{
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("ChatRoomCreateMenu");
        };

		// Loading itself is driven by LateUpdate once the table is initialized.
		initTable();
		clearTable();
	}

	//-----------------------------------------------------
	//! [TableViewExtend]データからキーを取得する。
	protected override long getDataId(object data)
	{
		ChatRoomContainer room_data = data as ChatRoomContainer;
		// Non-room data gets long.MinValue as its key.
		return room_data == null ? long.MinValue : room_data.room_id;
	}
	//! [TableViewExtend]データの取得
	protected override void fetchDatas(int getType, long id, int count, System.Action<object[]> complete)
	{
		// With every filter off, the table completes with an empty array and no server call is
		// made.
		if(dataContainer.IsType0 == false && dataContainer.IsType1 == false &&
		   dataContainer.IsType2 == false && dataContainer.IsType3 == false)
		{
			complete(new ChatRoomContainer[0]);
			return;
		}

		Action func = null;
		func = delegate()
		{
			startConnection();
			// ChatOffset is a string; int.Parse throws FormatException if it is not numeric.
			GetChatRoom(getType, dataContainer.SearchWord, id, int.Parse(dataContainer.ChatOffset), count, 
			            dataContainer.IsType0, dataContainer.IsType1, dataContainer.IsType2, dataContainer.IsType3,
			delegate(GetChatRoomResponse res)
			{
				dataContainer.Cm.finish();
				endConnection();
				// On a nonzero code the reply returns without calling complete.
				if(res.Rescode != 0)
					return;

				complete(res.ChatList.ToArray());
			}, getConnectionError(func));
		};
		func();
	}
	private void GetChatRoom(int chatGetType, string keyword, long roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, System.Action<GetChatRoomResponse> success, RpcoderErrorHandler error)
	{
		// Captured by both delegates. The cancel callback sets it when isConnectionCancelled is
		// true, and after that success is not forwarded. The error handler is passed through
		// unchanged.
		bool connectionCancelled = false;

		dataContainer.Cm.setTask(dataContainer.Con.GetChatRoom(chatGetType, keyword, roomId.ToString(), offset, limit, iconTalk, iconFriend, iconQuestion, iconRequest,
		delegate(GetChatRoomResponse res)
		{
			if(!connectionCancelled)
				success(res);
		},
		error, delegate()
		{
			if(isConnectionCancelled)
				connectionCancelled = true;
		}, WaitIcon.Progress));
	}
    //-----------------------------------------------------
    //! set glyph
    //-----------------------------------------------------
    protected override void initGlyphCache()
	{
        // Preloads size-20 glyphs for the update-time label that ChatRoomNode builds.
        GlyphCache.instance.add (20,  "更新：0123456789日時間分前");
	}
	protected override void setGlyphCache(object data)
	{
		ChatRoomContainer room_data = data as ChatRoomContainer;
		if(room_data != null)
		{
            // Room names use size 25 and room info uses size 20, matching the cached text sizes.
            GlyphCache.instance.add (25,  room_data.room_name);
            GlyphCache.instance.add (20,  room_data.room_info);
		}
	}


    //-----------------------------------------------------    
    //! [TableViewExtend] update time
    //-----------------------------------------------------
    protected override void onUpdateTime(int index, double elapsed)
	{
		ChatRoomContainer room_data = getData(index) as ChatRoomContainer;
		if(room_data != null)
			room_data.time_ago += (long)elapsed;
	}

	//! [TableViewExtend] テーブルの範囲のセット
	protected override void updateTableExtent()
	{
		// During the first fetch the last index is excluded. After that, one index is dropped at
		// each end that has more data; for example, with data 0 to 10 and both ends continued, the
		// table shows 1 to 9.
		if(mFirstFetch)
		{
			mIndexTableHead = mIndexDatasHead;
			mIndexTableTail = mIndexDatasTail -1;
		}
		else
		{
			mIndexTableHead = isHeadContinued() ? mIndexDatasHead +1 : mIndexDatasHead;
			mIndexTableTail = isTailContinued() ? mIndexDatasTail -1 : mIndexDatasTail;
		}
		base.updateTableExtent();
	}

	protected override MonoBehaviour createCell(int index, MonoBehaviour cell)
	{
		//! 再利用
		MonoBehaviour com = base.createCell(index, cell);
		// When the base class supplies a reused cell, it is returned without calling Set here.
		if(com != null)
			return com;

		ChatRoomNode room_node = mPrefabCache.instantinate(m_PrefabCell, cell) as ChatRoomNode;
		if(room_node != null)
		{
			ChatRoomContainer room_data = getData(index) as ChatRoomContainer;
			if(room_data != null)
				room_node.Set(room_data, onEnterRoom(room_data), onDeleteRoom(room_data));
		}
		return room_node;
	}

	//! ルーム入場ハンドラ
	private System.Action onEnterRoom(ChatRoomContainer data)
	{
		// Returns a closure so each cell keeps its own room. The room is entered only after the
		// Yes button in the confirmation popup.
		return delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			System.Action yes = delegate()
			{
				//! 部屋に行く  部屋移動ではない！
				dataContainer.ChatRoomId	= data.room_id;
				dataContainer.ChatRoomName	= data.room_name;
				dataContainer.ChatRoomInfo	= data.room_info;

				dataContainer.ChatRoomType	= data.type;

				//Phaseの戻るを防ぐため、フラグをセット
				m_Room.m_IsFirstRoomIn = true;
				
				MyPageTransControl.Instance.Trans("ChatRoomMenu");
			};

			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder
			.setText ("ルーム\n『" + data.room_name + "』\nに入ります。")
			.addButton (PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, delegate(PopupMessage x) { yes(); x.close(); })
			.open();
		};
	}

	//! ルーム削除ハンドラ
	private System.Action onDeleteRoom(ChatRoomContainer data)
	{
		// Only the room's owner gets a delete handler.
		if(data.owner_user_id != dataContainer.UserID)
			return null;

		return delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			System.Action yes = delegate()
			{
				Action func = null;
				func = delegate()
				{
					WaitIcon.Go(0.8f);
					dataContainer.Cm.setTask(dataContainer.Con.DeleteChatRoom(data.room_id.ToString(),
					                                                          delegate(DeleteChatRoomResponse res)
					                                                          {
						dataContainer.Cm.finish();
						WaitIcon.Stop();
						
						// A nonzero code returns with no popup and leaves the list unchanged.
						if(res.Rescode != 0)
							return;

						// Deleting the current room resets the stored room id to -1.
						if(data.room_id == dataContainer.ChatRoomId)
							dataContainer.ChatRoomId = -1;
						
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder
						.setText ("ルーム\n『" + data.room_name + "』\nを削除しました。")
						.addButton (PopupButton.typeOk, delegate(PopupMessage x2)
						            {
							// Keeps a resume snapshot instead of discarding it as doSearch does,
							// then reloads the table.
							prepareResume();
							clearTable();
							x2.close();
						})
						.open();
						
					}, PopupError.GetHandler(func), delegate()
					         {},
					 WaitIcon.Progress));
				};
				func();
			};
			
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder
			.setText ("ルーム\n『" + data.room_name + "』\nを削除しますか？")
			.addButton (PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, delegate(PopupMessage x) { yes(); x.close(); })
			.open();
		};
	}
	
	//-----------------------------------------------------
	//! [TableViewExtend]
	protected new void LateUpdate()
	{
		// Runs at most one fetch per frame, checking in order: first load, empty range, tail
		// expansion, head expansion or update, refresh near the top, and a slow periodic update.
		// For example, with a range that is not first-load and head not below tail, 12 seconds
		// since the last fetch exceeds 10 and triggers fetchDatasFirst.
		if(mIsTableInitialized)
		{
			DateTime now = DateTime.Now;
			double pastFetch = (now - mFetchDate).TotalSeconds;
			if(mFirstFetch)
			{
				// Waits cFetchFirstInterval (3 s), then resumes from the cached snapshot if
				// Terminate prepared one.
				if(cFetchFirstInterval < pastFetch)
				{
					if(isResumePrepared())
						fetchDatasResume();
					else
						fetchDatasFirst();
				}
			}
			else if(mIndexDatasHead <= mIndexDatasTail)
			{
				if(cFetchUpdateInterval < pastFetch)
				{
					fetchDatasFirst();
				}
			}
			else if(isTailContinued() &&
			        cFetchExpandDetection < mPosTableTail - mPosViewTail && 
			        cFetchExpandInterval < pastFetch)
			{
				fetchDatasTail();
			}
			else if(isHeadContinued())
			{
				// Near the head it extends every 3 s. Otherwise it runs a full update after 20 s
				// (twice cFetchUpdateInterval).
				if(cFetchExpandDetection < mPosViewHead - mPosTableHead)
				{
					if(cFetchExpandInterval < pastFetch)
					{
						fetchDatasHead();
						mUpdateFetch = true;
					}
				}
				else if(cFetchUpdateInterval*2.0 < pastFetch)
				{
					fetchDatasUpdate();
					mUpdateFetch = false;
				}
			}
			else if(cFetchUpdateDetection < mPosViewHead - mPosTableHead)
			{
				if(cFetchUpdateInterval < pastFetch)
				{
					if(mUpdateFetch)
					{
						fetchDatasUpdate();
						mUpdateFetch = false;
					}
					else
					{
						fetchDatasHead();
						mUpdateFetch = true;
					}
				}
			}
			else if(cFetchUpdateInterval*2.0 < pastFetch)
			{
				fetchDatasUpdate();
				mUpdateFetch = false;
			}

			// Because this method hides the base LateUpdate with new, the base version is called
			// explicitly, and only after initialization.
			updateTime(cUpdateTimeInterval);

			//基本への到達
			base.LateUpdate();
		}
	}

	//ルーム作成
	public void roomIsCreated(long room_id)
	{
		//キャッシュを削除する
		removeResume();

		// Same as doSearch; the list reloads so the new room can appear.
		clearTable();
	}
	//終了
	public override void Terminate()
	{
		gameObject.SetActive(false);

		//キャッシュする
		prepareResume();
		releaseTable();
	}
	
	//１つ前に戻る
	public override bool Prev()
	{
		// Same back rule as Begin's close action.
		if(ChatMenu.GetInstance().IsOpenAlretMessageWindow())
			return false;

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		if(MyPageTransControl.Instance.LastTransCode == "ChatMenu" ||
		   MyPageTransControl.Instance.LastTransCode == "ChatRoomListMenu")
		{
			MyPageTransControl.Instance.Close();
		}
		else
		{
			MyPageTransControl.Instance.Back();
		}
		return true;
	}
}

//-------------------------------------------------------------
// ルーム内の発言ボタンにセットする
public class ChatPostButton : MonoBehaviour
{
	[SerializeField]
	private GameObject objNonPostButton;
	[SerializeField]
	private GameObject objPostButton;
	[SerializeField]
	private UIInput  inputComment;

	void Awake()
	{
		objNonPostButton.SetActive(true);
		objPostButton.SetActive(false);
	}
	
	//! 文字が入ったことによる切り替え
	public void OnChange_Input()
	{
		objNonPostButton.SetActive(true);
		objPostButton.SetActive(false);

		// Unlike the room name check, this has no Trim, so whitespace alone enables posting.
		if(inputComment.value.Length != 0)
		{
			objNonPostButton.SetActive(false);
			objPostButton.SetActive(true);
		}
	}
	
}

public class ChatRoomNode : TableViewExtend.CellBase
{
	[SerializeField]
	private UISprite						m_Frame;
	[SerializeField]
	private UISprite						m_Icon;
	[SerializeField]
	private List<UILabel>					m_Labels = new List<UILabel>();
	[SerializeField]
	private OnClickCallAction				m_Click;

	[SerializeField]
	private OnClickCallAction				m_DeleteButton;
	[SerializeField]
	private ButtonCollider					m_DeleteButtonCollider;

	/// <summary>
	/// Returns early without touching the labels when the data or click handler is null. Labels 0,
	/// 1 and 3 are written, so the list needs at least four entries.
	/// </summary>
	public void Set(ChatRoomContainer room_data, Action click, Action delete_action)
	{
		if(room_data == null || click == null)
			return;

		m_Labels[0].text = room_data.room_name;
		m_Labels[1].text = room_data.room_info;
		m_Labels[3].text = "更新：" + SummonUtil.GetLastTime(room_data.time_ago);

		m_Icon.spriteName = MyPageData.GetChatRoomIconName(room_data.type);

		m_Click.m_Action = click;
		// A null delete_action hides the delete button, so a reused cell doesn't keep another
		// room's handler visible.
		if(delete_action != null)
		{
			m_DeleteButton.gameObject.SetActive(true);
			m_DeleteButton.m_Action = delete_action;
		}
		else
		{
			m_DeleteButton.gameObject.SetActive(false);
		}
	}

	public void SetTime(ChatRoomContainer data)
	{
		// Reformats from time_ago, which onUpdateTime advances.
		m_Labels[3].text = "更新：" + SummonUtil.GetLastTime(data.time_ago);
	}
	public void SetName(string str)
	{
		m_Labels[0].text = str;
	}

	public void SetLoading()
	{
		// Clears the name and shows the loading text in the info label.
		m_Labels[0].text = string.Empty;
		m_Labels[1].text = "ロード中...";
	}

}

public class ChatWindow : MonoBehaviour
{
	[SerializeField]
	private List<UISprite> m_Sprite = new List<UISprite>(); //	ボタンなど

	[SerializeField]
	private List<GameObject> m_Lists = new List<GameObject>();	//	リストなど

	//! ボタンのON・OFFを設定する
	public void SetButton(int index)
	{
		//! 画像切り替え
		for(int i = 0; i < m_Sprite.Count; ++i)
		{
			// Enables only the sprite at index; an index outside the list disables all of them.
			if(i == index) m_Sprite[i].enabled = true;
			else				m_Sprite[i].enabled = false;
		}
	}

	void Awake()
	{
		// Hidden until a menu's Begin activates it.
		gameObject.SetActive(false);
	}
}

// 読み込み中表示
public class LoadingCell : TableViewExtend.CellBase
{
	[SerializeField] private UISprite m_Ring;
	private Vector3 mRotate;
	
	void Start()
	{
		// Starts from the ring's current rotation.
		mRotate = m_Ring.transform.localEulerAngles;
	}

	void Update()
	{ 
		// Turns 180 degrees per second and keeps z in [0, 360). For example, z = 10 with deltaTime
		// 0.1 gives -8, which wraps to 352.
		mRotate.z -= 180.0f * Time.deltaTime;
		while(mRotate.z < 0.0f)
			mRotate.z += 360.0f;
		m_Ring.transform.localEulerAngles = mRotate;
	}
}

//-------------------------------------------------------------
//! チャットリストベース
public abstract class ChatTableView : ChatTableViewBase
{
	/// <summary>
	/// Pending message text. LateUpdate sends it while it is non-null; it is cleared on the reply
	/// and by clearTable.
	/// </summary>
	protected string mSendText;
	/// <summary>
	/// Set to DateTime.MaxValue while a send is in flight, which makes pastSend negative so every
	/// fetch branch that needs 0 &lt; pastSend waits. The default, DateTime.MinValue, makes
	/// pastSend large, so the first send is not delayed.
	/// </summary>
	protected DateTime mSendDate;

	//========================================================
	[SerializeField]
	protected UIInput m_inputChat;

	//========================================================
	protected override int cDataReserved
	{
		get { return 1000; }
	}
	protected override int cDataCount
	{
		get { return 1000; }
	}
	protected override int cFetchCount
	{
		get { return 100; }
	}
	protected virtual double cFetchFirstInterval
	{
		get { return 3.0; }
	}
	protected virtual double cFetchExpandInterval
	{
		get { return 3.0; }
	}
	protected virtual double cFetchUpdateInterval
	{
		get { return 10.0; }
	}
	protected virtual float cFetchExpandDetection
	{
		get { return -450.0f; }
	}
	protected virtual float cFetchUpdateDetection
	{
		get { return -150.0f; }
	}
	protected virtual long cUpdateTimeInterval
	{
		get { return 10000; }
	}
	/// <summary>
	/// The send request asks for cSendCount + 1 chats; one extra chat shows whether more newer
	/// chats exist than are merged.
	/// </summary>
	protected virtual int cSendCount
	{
		get { return 100; }
	}
	/// <summary>
	/// Minimum number of seconds between a send reply and the next send.
	/// </summary>
	protected virtual double cSendInterval
	{
		get { return 5.0; }
	}
	protected virtual float cSendScrollDetection
	{
		get { return -150.0f; }
	}

	//========================================================
	protected new void clearTable()
	{
		// Drops any queued message along with the rows.
		mSendText = null;
		base.clearTable();
	}

	//! テーブルの範囲のセット
	protected override void updateTableExtent()
	{
		if(mFirstFetch)
		{
			mIndexTableHead = mIndexDatasHead;
			mIndexTableTail = mIndexDatasTail -1;
		}
		else
		{
			mIndexTableHead = isHeadContinued() ? mIndexDatasHead +1 : mIndexDatasHead;
			mIndexTableTail = isTailContinued() ? mIndexDatasTail -1 : mIndexDatasTail;
		}
		base.updateTableExtent();
	}

	//! チャット送信
	protected void sendChat()
	{
		Action func = null;
		func = delegate()
		{
			// Marks the send as in flight before the request, blocking fetches in LateUpdate.
			mSendDate = DateTime.MaxValue;
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.SendChat(cGetChatType, cPlaceId.ToString(), 0, cSendCount+1, mSendText,
			delegate(SendChatResponse res)
			{
                eErrorProc errorProc = eErrorProc.OK;

                dataContainer.Cm.finish();
				WaitIcon.Stop();

				// The text and input are cleared on every reply, including error codes.
				mSendDate = DateTime.Now;
				mSendText = null;
				m_inputChat.value = string.Empty;

				// Code 5 hands off to roomIsDeleted and skips the merge.
				if(res.Rescode == 5)	// 部屋削除
				{
					roomIsDeleted();
					return;
				}

				if(res.Rescode != 0 && res.Rescode != ResCode.typeChatWordReplaced)
				{
					errorProc = eErrorProc.SERVER;
				}
				else
				{
					ChatContainer[] chats = res.ChatList.ToArray();
					// Merges only when the table already shows the newest data; if more newer data
					// is pending, the fetch logic loads it instead.
					if(chats != null && isHeadContinued() == false)
					{
						updateTime(0.0);

						// Measured before inserting. It auto-scrolls only if the view was within
						// 150 of the head and the user is not dragging.
						bool scrollUpdate = (cSendScrollDetection < (mPosViewHead - mPosTableHead)) && !m_ScrollView.isDragging;

						// Fewer than 101 chats means the reply covers every newer chat. With 101,
						// only the first 100 are used.
						bool isHit = (chats.Length < cSendCount +1);

						int hit = isHit ? chats.Length : cSendCount;

						long id = long.MinValue;
						// Gets the id of the current newest row. Replies are read newest first,
						// and counting stops at the first chat not newer; for example, with head
						// id 50 and reply ids 53, 52, 51, 50, i becomes 3.
						ChatContainer data = getData(mIndexDatasHead -1) as ChatContainer;
						if(data != null)
							id = data.chat_id;
						int i = 0;
						for(; i < hit && id < chats[i].chat_id; ++i)
						{
						}

						// Inserts in reverse so the oldest new chat is stored first; continuing
						// the example, 51, 52 and 53 go to three successive head indices.
						while(0 < i--)
							setData(mIndexDatasHead++, chats[i]);

						//! 押し出されるようにタイルを詰める
						int tailIndex = mIndexDatasHead - cDataCount;
						if(mIndexDatasTail < tailIndex)
							mIndexDatasTail = tailIndex;

						// mLatestId advances only when the reply covered the whole gap.
						if(isHit)
							mLatestId = getHeadId();

						updateTableExtent();
						
						if(scrollUpdate)
							scrollToHeadPos(mPosTableHead);
					}
				}

                if (errorProc != eErrorProc.OK)
                    PopupError.Open(null, null);
			},
			PopupError.GetHandler(func), delegate()
			{},
			WaitIcon.Progress));
		};
		func();
	}

	protected new void LateUpdate()
	{
		if(mIsTableInitialized)
		{
			DateTime now = DateTime.Now;
			double pastFetch = (now - mFetchDate).TotalSeconds;
			double pastSend = (now - mSendDate).TotalSeconds;

			float hasNextTail = mPosTableTail - mPosViewTail;
			float hasNextHead = mPosViewHead - mPosTableHead;
			if(mFirstFetch)
			{
				// Like the room list, but every fetch also waits until no send is in flight.
				if(cFetchFirstInterval < pastFetch && 0.0 < pastSend)
				{
					if(isResumePrepared())
						fetchDatasResume();
					else
						fetchDatasFirst();
				}
			}
			else if(mSendText != null)
			{
				// A queued message is sent when pastFetch is positive and 5 s have passed since
				// the last send reply. For example, text queued 2 s after a reply goes out 3 s
				// later.
				if(0.0 < pastFetch && cSendInterval < pastSend)
				{
					sendChat();
				}
			}
			else if(mIndexDatasHead == mIndexDatasTail)
			{
				// An empty range refetches from the first page every 10 s.
				if(cFetchUpdateInterval < pastFetch && 0.0 < pastSend)
				{
					fetchDatasFirst();
				}
			}
			else if(isTailContinued() &&
			        cFetchExpandDetection < hasNextTail && 
			        cFetchExpandInterval < pastFetch &&
			        0.0 < pastSend)
			{
				fetchDatasTail();
			}
			else if(isHeadContinued())
			{
				// Unlike the room list, there is no periodic full update here; the head only
				// extends while the view is near it.
				if(cFetchExpandDetection < hasNextHead)
				{
					if(cFetchExpandInterval < pastFetch && 0.0 < pastSend)
					{
						fetchDatasHead();
					}
				}
			}
			else if(cFetchUpdateDetection < hasNextHead &&
			        cFetchUpdateInterval < pastFetch && 0.0 < pastSend)
			{
				// At the newest data, within -150 of the head, it checks for new chats every 10 s.
				fetchDatasHead();
			}

			updateTime(cUpdateTimeInterval);

			//! 基本への到達
			base.LateUpdate();
		}
	}
}
