/*
 * Fetches chat posts from the server and turns them into table cells, showing each post either as
 * the player's own or as someone else's with a help action. Subclasses supply the chat type, the
 * place id and the help flag. fetchDatas goes through GetChatList, which schedules the request on
 * dataContainer.Cm, and hands the response's chat list to the table only when the rescode is 0.
 * calculateHeight stores per-post heights relative to mIndexDatasTail, and both getCellSize and
 * createCell read them. m_IsHelping stays true from the help confirmation until a popup closes,
 * and LogTableView checks it to pause polling.
 */
using UnityEngine;
using System;
using CalreTo;
using LitJson.CalreTo;
using LitJson;
using CalreTo.SummonRoad;

public abstract class ChatTableViewBase : TableViewExtend {

	/// <summary>
	/// Recorded by prepareResume; isResumePrepared holds only while cPlaceId still equals this
	/// value.
	/// </summary>
	protected long mResumePlaceId { get; private set; }

	/// <summary>
	/// Set when the help confirmation opens; cleared by its No button or by the OK button of the
	/// result popup.
	/// </summary>
	protected bool m_IsHelping { get; private set; }

	/// <summary>
	/// Indexed by data index minus mIndexDatasTail; stays null until calculateHeight runs with a
	/// BasicPost prefab.
	/// </summary>
	private float[] mHeights = null;

	#region public abstract methods

	protected abstract int cGetChatType { get; }

	protected abstract long cPlaceId { get; }

	protected abstract bool cIsHelp { get; }

	#endregion

	#region public methods

	// データのIDを取得する
	protected override long getDataId(object data) {
		ChatContainer chat = data as ChatContainer;
		if (chat == null) {
			// Data that is not a ChatContainer gets long.MinValue as its id.
			return long.MinValue;
		}
		return chat.chat_id;
	}

	// データを取得する
	protected override void fetchDatas(int getType, long id, int count
			, Action<object[]> complete) {
		// Declared before assignment so the lambda can pass itself to getConnectionError; a retry
		// then reruns startConnection and the whole request.
		Action func = default(Action);
		func = () => {
			startConnection();
			GetChatList(cGetChatType
					, getType, id, cPlaceId, count, (res) => {
				dataContainer.Cm.finish();
				endConnection();
				// Rescode 5 calls roomIsDeleted and then hits the nonzero return below, so
				// complete is not called for it.
				if (res.Rescode == 5) {
					roomIsDeleted();
				}
				if (res.Rescode != 0) {
					return;
				}
				complete(res.ChatList.ToArray());
			}, getConnectionError(func));
		}; func();
	}

	/// <summary>
	/// Hook for rescode 5; does nothing by default.
	/// </summary>
	protected virtual void roomIsDeleted() {}

	// チャットデータを取得
	// chatType : チャットタイプ
	// chatGetType : 取得方法
	// chatId : 基準とするchatId
	// limit : 取得する数
	private void GetChatList(int chatType, int chatGetType, long chatId, long roomId, int limit
			, Action<GetChatListResponse> success, RpcoderErrorHandler error) {
		// Set by the third callback once isConnectionCancelled is true; after that the response is
		// dropped and success never runs.
		bool connectionCancelled = false;
		dataContainer.Cm.setTask(dataContainer.Con.GetChatList(chatType, chatGetType, chatId
				, roomId.ToString(), 0, limit
				, res => {
			if (!connectionCancelled) {
				// Codes 9001 and 9002 open a popup whose OK changes the scene to MyPage or Title.
				// success still runs with the same response, and fetchDatas then returns early
				// because the rescode is nonzero.
				if (res.Rescode == 9001) {
					var msg = "新しい配信データがあります。\nロードするためにホームに戻ります。";
					Action go_home = () => {
						MainMenu.GetInstance().ChangeSceneFade("MyPage");
					};
					new PopupMessage.Builder().setText(msg).addButton(PopupButton.typeOk, x => {
						go_home(); x.close();
					}).open();
				} else if (res.Rescode == 9002) {
					var msg = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
					Action go_title = () => {
						MainMenu.GetInstance().ChangeSceneFade("Title");
					};
					new PopupMessage.Builder().setText(msg).addButton(PopupButton.typeOk, x => {
						go_title(); x.close();
					}).open();
				}
				success(res);
			}; }, error, () => {
				if (isConnectionCancelled) {
					connectionCancelled = true;
				}
			}, WaitIcon.Progress));
	}

	#endregion

	#region protected methods

	/// <summary>
	/// Must run before isResumePrepared can return true, because it captures the current place id.
	/// </summary>
	protected void prepareResume() {
		base.prepareResume();
		mResumePlaceId = cPlaceId;
	}

	protected bool isResumePrepared() {
		return base.isResumePrepared() && mResumePlaceId == cPlaceId;
	}

	protected override void initGlyphCache() {
		GlyphCache.instance.add(GlyphCache.fontSize15, "0123456789残り分秒救援不可済み");
		GlyphCache.instance.add(GlyphCache.fontSize20, "0123456789日時間分前");
	}

	// データからGlyphCacheに文字列を登録する
	protected override void setGlyphCache(object data) {
		ChatContainer chat = data as ChatContainer;
		if (chat != null) {
			GlyphCache.instance.add(GlyphCache.fontSize25, chat.name);
			GlyphCache.instance.add(GlyphCache.fontSize20, chat.message);
		}
	}

	// データの時限を更新する
	protected override void onUpdateTime(int index, double elapsed) {
		// elapsed is truncated to whole units when cast, so 2.7 adds 2 to time_ago and subtracts 2
		// from time_limit.
		ChatContainer chat = getData(index) as ChatContainer;
		if (chat != null) {
			// The post's age counts up and its limit down by the elapsed amount; the limit is not
			// clamped, so it can go negative.
			chat.time_ago += (long)elapsed;
			chat.time_limit -= (long)elapsed;
		}
	}

	protected void calculateHeight() {
		BasicPost post = m_PrefabCell as BasicPost;
		if (post != null) {
			post.prepareCalculateHeight();
			// One slot per loaded post; for example, tail 10 and head 50 gives 40. Only the bounds
			// checks in getCellSize and createCell guard against an array computed for older
			// indices.
			mHeights = new float[mIndexDatasHead - mIndexDatasTail];
			for (int index = mIndexDatasTail; index < mIndexDatasHead; ++index) {
				ChatContainer chat = getData(index) as ChatContainer;
				if (chat != null) {
					mHeights[index - mIndexDatasTail]
							= BasicPost.calculateHeight(chat.message);
				}
			}
		}
	}

	protected override float getCellSize(int index) {
		// Indices outside the data range get the extend cell height. In range, the cached height
		// is used, falling back to the prefab cell height.
		if (index < mIndexDatasTail || mIndexDatasHead <= index) {
			return m_PrefabExtendCell.m_Pivot.height;
		}
		if (mHeights != null) {
			int i = index - mIndexDatasTail;
			if (0 <= i && i < mHeights.Length) {
				return mHeights[i];
			}
		}
		return m_PrefabCell.m_Pivot.height;
	}

	// 自分のセルを作成する
	private void CreateMyCell(BasicPost derived, ChatContainer data) {
		// Own posts face right and open the player's own profile when tapped; they get no help
		// action.
		derived.Set(data, BasicPost.FaceSide.Right, () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("MyProfileMenu", null);
		}, null, cIsHelp);
	}

	// 他人のセルを作成する
	private void CreateOtherCell(BasicPost derived, ChatContainer data, int index) {
		// Other players' posts face left; tapping one opens that poster's profile by user_id.
		Action open_principal = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("OtherProfileMenuID", data.user_id);
		};
		Action open_help = () => {
			// With hp below 1, only a message is shown: no request is sent and m_IsHelping is not
			// touched.
			if (dataContainer.UserBase.hp < 1) {
				PopupMessage.Builder builder = new PopupMessage.Builder();
				builder.setText("LPが不足しているので救援する事ができません。\n"
						+ "救援にはLPが1必要です。").open();
			} else {
				Action help_answer = () => {
					Action func = default(Action);
					// Self-referencing so PopupError.GetHandler can retry the same request.
					func = () => {
						WaitIcon.Go(0.8f);
						dataContainer.Cm.setTask(dataContainer.Con.AnswerForGvgSupport(
								data.chat_id, res => {
							WaitIcon.Stop();
							dataContainer.Cm.finish();
							Debug.Log("AnswerForGvgSupport Complete.\n");
							PopupMessage.Builder result_builder = new PopupMessage.Builder();
							switch(res.Rescode) {
							// 610 is treated as already answered: the post is marked answered in
							// dataContainer, and its cell is updated if getCell still returns one
							// for this index.
							case 610:
								result_builder.setText("すでに救援を送っています。");
								dataContainer.SetHelpAnswered(data.chat_id);
								{
									BasicPost tPost = getCell(index) as BasicPost;
									if (tPost != null) {
										tPost.SetAnsewerd();
									}
								}
								break;
							// 611 zeroes the help limit on both the data and any live cell.
							case 611:
								result_builder.setText("すでにバトルは終了しています。");
								data.time_limit = 0;
								{
									BasicPost tPost = getCell(index) as BasicPost;
									if (tPost != null) {
										tPost.m_HelpLimit = 0;
									}
								}
								break;
							default:
								switch(res.Rescode) {
								// Rescode 0 picks the reward text from whichever of GetMoney or
								// GetTicket is not -1 (money is checked first), then stores the
								// first returned UserBase and marks the post answered.
								case 0:
									if(res.GetMoney != -1) {
										result_builder.setText("救援を送りました。\n"
												+ "救援報酬としてユニとポイントを獲得しました。");
									} else if(res.GetTicket != -1) {
										result_builder.setText("救援を送りました。\n"
												+ "救援報酬としてチケットとポイントを獲得しました。");
									} else {
										result_builder.setText("救援を送りました。");
									}
									dataContainer.SetUserBase(res.UserBase[0]);
									dataContainer.SetHelpAnswered(data.chat_id);
									{
										BasicPost tPost = getCell(index) as BasicPost;
										if (tPost != null) {
											tPost.SetAnsewerd();
										}
									}
									break;
								case StatusCodeConstants.RESCODE_0601:
									result_builder.setText("ギルドバトル開始時に\nギルドに所属していなかったため"
											+ "\n救援を送ることができません。");
									break;
								default:
									result_builder.setText("通信に失敗しました。");
									break;
								}
								break;
							}
							// Every rescode path reaches this popup, so its OK button is what
							// clears m_IsHelping after a request.
							result_builder.addButton(PopupButton.typeOk,
									x2 => { x2.close(); 
									m_IsHelping = false; }).open();
						}, PopupError.GetHandler(func), () => {
						}, WaitIcon.Progress));
					}; func();
				};
				// Set before the confirmation opens, so polling in LogTableView stops while the
				// dialog is up.
				m_IsHelping = true;
				// ここで確認ダイアログ
				PopupMessage.Builder builder = new PopupMessage.Builder();
				builder.setText("[ff0000]LP[000000]を[ff0000]1[000000]消費して\n"
						+ "[ff0000]" + data.name + "[000000]さんに救援を送りますか？")
						.addButton(PopupButton.typeNo, x => { x.close();
						m_IsHelping = false; })
						.addButton(PopupButton.typeYes, x => { x.delayClose(); 
						help_answer(); }).open();
			}
		};
		derived.Set(data, BasicPost.FaceSide.Left, open_principal, open_help, cIsHelp);
	}

	#endregion

	protected override MonoBehaviour createCell(int index, MonoBehaviour cell) {
		// A cell supplied by the base wins; otherwise a BasicPost is taken from the prefab cache,
		// reusing the passed cell when its tag matches.
		MonoBehaviour obj = base.createCell(index, cell);
		if (obj != null) {
			return obj;
		}
		BasicPost post = mPrefabCache.instantinate(m_PrefabCell, cell) as BasicPost;
		if (post == null) {
			return post; // no recycle.
		}
		ChatContainer chat = getData(index) as ChatContainer;
		if (chat == null) {
			return post; // not cell.
		}
		// A post counts as the player's own when its user_id equals the logged-in user's.
		if (chat.user_id == dataContainer.UserBase.user_id) {
			CreateMyCell(post, chat);
		} else {
			CreateOtherCell(post, chat, index);
		}
		if (mHeights != null) {
			int i = index - mIndexDatasTail;
			if (0 <= i && i < mHeights.Length) {
				post.setHeight(mHeights[i]);
			}
		}
		return post;
	}
}
