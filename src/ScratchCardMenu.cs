/*
 * Shows a grid of twelve scratch-card nodes for the GachaList entry whose gacha_type is 14, on a
 * background loaded from an asset bundle, with an item-list web view and a reset button.
 * Initialize finds that entry and starts the background load, and IsInitializeEnd turns true once
 * the load callback fires. Begin fills the nodes from dataContainer.ScratchPannelList. A confirmed
 * reset goes to the server, and then Update drives three animation states: move every node to
 * local position zero, flip each card closed, and move the nodes back to their saved positions
 * before returning to Run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScratchCardMenu : MenuBaseSingleton<ScratchCardMenu>
{
	/// <summary>
	/// Only the ResetAnim states do any work in Update. The other states are idle.
	/// </summary>
	private State m_State;
	/// <summary>
	/// Initialize sets this to the first type-14 gacha. While it is null, the item-list URL leaves
	/// out the scratch parameter.
	/// </summary>
	private LitJson.CalreTo.GachaListContainer m_ScratchData;
	private List<ScratchCardNode> m_ScratchNode;
	/// <summary>
	/// StartResetAnim fills this with each node's local position before the nodes move. ResetAnim2
	/// uses the same index order to move them back.
	/// </summary>
	private List<Vector3> m_ScratchNodePos;
	/// <summary>
	/// The string-keyed lookups below throw KeyNotFoundException if the key is absent.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UISprite> m_Sprites;

	[SerializeField] private Transform m_BGPivot;
	private GameObject m_BGObj;
	private AssetBundleObjects m_BGAssetBundle;

	/// <summary>
	/// BGLoadStart clears this flag and the load-end callback sets it. IsInitializeEnd reads it.
	/// </summary>
	private bool m_IsBGLoaded;

	/// <summary>
	/// This is non-null while the item-list web view is open, and Prev uses it to close the popup
	/// instead of leaving the menu.
	/// </summary>
	private GameObject MyWebViewObject;

	public static new ScratchCardMenu GetInstance()
	{
		return MenuBaseSingleton<ScratchCardMenu>.GetInstance("Prefabs/MyPage/Loto/ScratchCardMenu");
	}

	public MenuManagerBase Manager
	{
		get { return LotoMenu.GetInstance(); }
	}

	protected override void Awake()
	{
		base.Awake();
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);

		m_Clicks["ItemListButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// Each tap creates a new web view object.
			MyWebViewObject = Global.CreateWebViewObject();
			WebViewPopup popup = MyWebViewObject.GetComponent<WebViewPopup>();


			popup.Opening(new WebViewPopup.InitialState()
				.Set("アイテム一覧を見る", dataContainer.InfoURL + "webview_html/event/scratch.php", () =>
				{
					// The close callback clears the field so that Prev no longer treats the popup
					// as open.
					MyWebViewObject = null;
				})
					.SetURLParameter(string.Format("&page=2{0}",
						m_ScratchData == null ? string.Empty : string.Format("&scratch={0}", m_ScratchData.gacha_id)))
					.SetReceiver((string link) =>
					{
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                        // A link from the page is handed to MainMenu.ChangeMenu, and the popup
                        // closes only when that call returns true.
                        if (MainMenu.GetInstance().ChangeMenu(link, Manager))
						{
							MyWebViewObject.GetComponent<WebViewPopup>().Close();
						}
					})
					.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
					.SetFullModeAction(
						new WebViewPopup.InitialState.FullModeAction(
							() =>
							{
								// The two full-mode actions turn MainMenu's hasRoot off and back
								// on.
								Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
							},
							() =>
							{
								Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
							}
						)
					)
			);
		};

		// While this collider is active during the reset animation, tapping it only plays the
		// cancel sound.
		m_Clicks["BlockCollider"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		};

		// The collider stays hidden until StartResetAnim shows it.
		m_Clicks["BlockCollider"].gameObject.SetActive(false);

		//スクラッチノードを生成
		m_ScratchNode = new List<ScratchCardNode>();
		UIGrid grid = GetComponentInChildren<UIGrid>();
		ScratchCardNode prefab = Resources.Load<ScratchCardNode>("Prefabs/MyPage/Loto/ScratchCardNode");

		// Begin indexes these nodes by scratched_pos, so each position must be in the range 0 to
		// 11.
		const int MaxScratchNode = 12;
		for (var i = 0; i < MaxScratchNode; ++i)
		{
			ScratchCardNode node = (ScratchCardNode)Instantiate(prefab);
			node.name += i;
			// The nodes are parented to the grid first so that Reposition can lay them out.
			node.transform.parent = grid.transform;
			node.transform.localScale = Vector3.one;
			m_ScratchNode.Add(node);
		}
		grid.Reposition();
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		string bg_path = string.Empty;
		for (int i = 0, max = dataContainer.GachaList.Length; i < max; i++)
		{
			var check_gacha = dataContainer.GachaList[i];
			// Only the first entry of type 14 is used, because the loop breaks on the first match.
			if (check_gacha.gacha_type != 14)
				continue;

			m_ScratchData = check_gacha;
			bg_path = m_ScratchData.bg_path;
			break;
		}

		// If no entry matches, m_ScratchData keeps its previous value.
		BGLoadStart(bg_path);
	}

	public override bool IsInitializeEnd()
	{
		// This is true only after load_end has run. A failed load leaves it false until a retry
		// succeeds.
		return (IsBGLoadStart());
	}

	private void ResetButtonActive(bool active)
	{
		// The method swaps both the tint and the handler. A gray button only plays the cancel
		// sound.
		if (active)
		{
			m_Sprites["ResetCardButton"].color = Color.white;
			m_Clicks["ResetCardButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				ResetCheckWindow();
			};
		}
		else
		{
			m_Sprites["ResetCardButton"].color = Color.gray;
			m_Clicks["ResetCardButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			};
		}
	}

	private void BGLoadStart(string path)
	{
		m_IsBGLoaded = false;
		//ローディング開始
		WaitIcon.Go(0.8f);

		// Each call instantiates a new loader.
		AssetBundleLoadAuto loader = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

		System.Action<UnityEngine.Object> load_end = (UnityEngine.Object asset) =>
		{
			WaitIcon.Stop();
			GameObject obj = (GameObject)Instantiate(asset);

			// Any previous background is destroyed before the new one is attached, so retries or
			// repeated Initialize calls do not stack backgrounds.
			m_BGAssetBundle = null;
			if (m_BGObj != null)
			{
				Destroy(m_BGObj);
			}

			if (obj != null)
			{
				obj.transform.parent = m_BGPivot;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				m_BGObj = obj;
			}
			m_IsBGLoaded = true;
		};

		System.Action load_error = () =>
		{
			WaitIcon.Stop();
			// The retry calls BGLoadStart again with the same path, which resets the flag and
			// creates a new loader.
			PopupError.Open(m_BGAssetBundle, () =>
			{
				BGLoadStart(path);
			});
			m_BGAssetBundle = null;
		};

		// The returned handle is kept so that load_error can pass it to PopupError.Open. Both
		// callbacks then clear it.
		m_BGAssetBundle = loader.LoadStart(path, load_end, load_error);
	}

	private bool IsBGLoadStart()
	{
		return m_IsBGLoaded;
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		m_State = State.Run;

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);

		//スクラッチの内容を反映する
		UIAtlas atlas = LotoMenuScratch.GetInstance().GetScratchAtlas();
		SetAtlas(atlas);

		float scale = 0.6f;
		for (var i = 0; i < m_ScratchNode.Count; ++i)
		{
			// Every node is first reset to empty (-1) at the default depth of 5, and the scratched
			// panels are then drawn over that.
			m_ScratchNode[i].SetItem(atlas, -1, scale);
		}

		int min_depth = 7; //スクラッチのUIがNGUIにおいてDepth順で表示してるから対策した値がこの値・・・
		if (dataContainer.ScratchPannelList != null)
		{
			foreach (var scratch in dataContainer.ScratchPannelList)
			{
				if (scratch == null)
					continue;

				// Each scratched panel takes a depth pair of min_depth and min_depth+1, and the
				// counter steps by 2. For example, the first panel gets 7 and 8 and the second
				// gets 9 and 10.
				m_ScratchNode[scratch.scratched_pos].SetItem(atlas, scratch.scratch_pannel_id, scale, min_depth);
				min_depth += 2;
			}
		}

		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(() =>
		{
			MyPageTransControl.Instance.Back();
		});

		//リセットボタンの初期設定
		if (dataContainer.ScratchPannelList == null || dataContainer.ScratchPannelList.Count == 0)
		{
			// The button is disabled when nothing has been scratched, whether the list is null or
			// empty.
			ResetButtonActive(false);
		}
		else
		{
			ResetButtonActive(true);
		}
	}

	private void SetAtlas(UIAtlas atlas)
	{
		// These sprites take the atlas that LotoMenuScratch supplies in Begin.
		m_Sprites["Banner"].atlas = atlas;
		m_Sprites["ScratchCard"].atlas = atlas;
		m_Sprites["ItemListButton"].atlas = atlas;
		m_Sprites["ResetCardButton"].atlas = atlas;
		m_Sprites["Title"].atlas = atlas;
		m_Sprites["Banner"].atlas = atlas;
	}

	public override void End()
	{
		base.End();
		// End hides the menu, and Begin shows it again.
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		//アラートウインドウが表示中は戻らない。
		if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
			return false;

        // The cancel sound plays only after the alert check passes. An open web view is closed and
        // returns false, and otherwise the menu navigates back and returns true.
        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

        if (MyWebViewObject != null)
		{
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return false;
		}

		MyPageTransControl.Instance.Back();
		return true;
	}

	private bool IsEndResetAnim()
	{
		// This returns true once no node's SheetImage has an enabled iTween, meaning every flip
		// has finished.
		foreach (var node in m_ScratchNode)
		{
			if (!node.IsEndAnim())
			{
				return false;
			}
		}
		return true;
	}

	private void Update()
	{
		switch (m_State)
		{
			case State.Non:
				break;

			case State.Init:
				break;

			case State.Run:
				break;

			case State.Reset:
				{
					break;
				}
			case State.ResetAnim1:
				{
					// The state waits for the move-to-zero tweens to finish and then starts each
					// node's close flip.
					bool end_tween = IsEndiTweenAnimScratchNode();
					if (end_tween)
					{
						m_State = State.ResetAnim2;
						foreach (var node in m_ScratchNode)
						{
							node.StartCloseAnim();
						}
					}
					break;
				}
			case State.ResetAnim2:
				{
					// Once every flip is done, each node tweens back to its saved position over 1
					// second.
					if (IsEndResetAnim())
					{
						m_State = State.ResetAnim3;
						for (int i = 0; i < m_ScratchNode.Count; ++i)
						{
							Hashtable hash = new Hashtable();
							hash.Add("position", m_ScratchNodePos[i]);
							hash.Add("islocal", true);
							hash.Add("time", 1.0f);

							iTween.MoveTo(m_ScratchNode[i].gameObject, hash);
						}
					}
					break;
				}
			case State.ResetAnim3:
				{
					bool end_tween = IsEndiTweenAnimScratchNode();
					if (end_tween)
					{
						//ローディング終了
						WaitIcon.Stop();

						m_State = State.Run;
						// The button is disabled because ScratchPannelList was cleared on the
						// successful reset.
						ResetButtonActive(false);
						m_Clicks["BlockCollider"].gameObject.SetActive(false);
						new PopupMessage.Builder()
							.setTitle("確認")
							.setText("スクラッチカードをリセットしました。")
							.addButton(PopupButton.typeOk)
							.open()
							;
					}
					break;
				}
		
		}
	}

	private bool IsEndiTweenAnimScratchNode()
	{
		foreach (var scratch in m_ScratchNode)
		{
			// This method checks the iTween on each node's root object, which carries the move
			// tweens. A node without an iTween counts as finished.
			iTween tween = scratch.GetComponent<iTween>();
			if (tween == null)
				continue;

			if (tween.enabled)
				return false;
		}

		//全ての処理が終了しているので問題なし
		return true;
	}

	//実際にリセット命令をサーバーに送る処理が呼び出される
	private void ResetScratch()
	{
		// When no panels have been scratched, there is nothing to reset and no request is sent.
		if (dataContainer.ScratchPannelList == null || dataContainer.ScratchPannelList.Count == 0)
			return;

		int gacha_id = -1;
		foreach (var data in dataContainer.GachaList)
		{
			// This loop keeps the last type-14 entry it finds, because it does not break on a
			// match.
			if (data.gacha_type == 14)
			{
				gacha_id = data.gacha_id;
			}
		}

		//見つからなかった場合は何もしない
		if (gacha_id == -1)
			return;

		// Update does nothing in the Reset state, so the menu idles until the server replies.
		m_State = State.Reset;
		System.Action reset_scratch = null;
		// The action references itself so that the error handler can resend the same request.
		reset_scratch = () =>
		{
			//ローディング開始
			WaitIcon.Go(0.8f);

			var task = dataContainer.Cm.setTask
				(
					dataContainer.Con.ResetScratch(gacha_id, (CalreTo.SummonRoad.ResetScratchResponse resetScratchRes) =>
					{
						//ローディング終了
						WaitIcon.Stop();

						if (resetScratchRes.Rescode == 0)
						{
							// On success, the local panel list is cleared and the animation
							// starts. Cm.finish is called whatever the Rescode is.
							dataContainer.ScratchPannelList = null;
							WaitIcon.Go(0.0f);

							StartResetAnim();
						}
						dataContainer.Cm.finish();
					},
					PopupError.GetHandler(reset_scratch),
					() => { }, WaitIcon.Progress)
				);
		};

		reset_scratch();
	}

	private void StartResetAnim()
	{
		m_State = State.ResetAnim1;
		m_Clicks["BlockCollider"].gameObject.SetActive(true);

		// A new list is created on each reset and filled before any node moves.
		m_ScratchNodePos = new List<Vector3>();
		// The same Hashtable is passed to every node's MoveTo call.
		Hashtable hash = new Hashtable();
		hash.Add("position", Vector3.zero);
		hash.Add("islocal", true);
		hash.Add("time", 1.0f);

		foreach (var node in m_ScratchNode)
		{
			m_ScratchNodePos.Add(node.transform.localPosition);
			iTween.MoveTo(node.gameObject, hash);
		}
	}

	//リセットボタンが押された時にチェック画面を開く
	private void ResetCheckWindow()
	{
		if (m_ScratchNode == null)
			return;

		// NGUI markup: [000000] selects black, [FF0000] selects red, and [-] restores the previous
		// colour.
		string check_text = "[000000]スクラッチカードをリセットしますか？\n[-]\n[FF0000]※元に戻すことはできません。[-]";

		new PopupMessage.Builder()
			.setTitle("確認")
			.setText(check_text)
			.addButton(PopupButton.typeNo)
			.addButton(PopupButton.typeYes, (PopupMessage x) =>
			{
				// Yes sends the reset request and then closes the popup.
				ResetScratch();
				x.close();
			})
			.open()
			;
	}


	private enum State
	{
		Non,
		Init,
		Run,
		Reset,
		ResetAnim1,
		ResetAnim2,
		ResetAnim3
	}
}
