/*
 * Shows gacha results as a scrolling list drawn by a fixed pool of reusable row nodes, which are
 * recycled as the panel scrolls. Initialize sorts the results and chooses between the retry and
 * the normal set of panel, widget and scroll view. Begin builds the pool, sizes the drag area and
 * opens the popups. Then each Update frees rows that scrolled out of view and hands the free nodes
 * to rows now visible. For the scratch type an animation is created first, and message popups wait
 * for it to finish.
 */
using UnityEngine;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;

public class LotoMenuResultList : MenuBaseSingleton<LotoMenuResultList> {
	/* ガチャ結果リストのタイプ */
	public enum ResultType {
		Other = -1,		// それ以外
		Rare = 0,		// レア
		Event = 1,		// イベント
		Killer = 2,		// キラー
		Noraml = 3,		// ノーマル
		Chance = 4,		// 確立表示
		Tutorial = 5,	// チュートリアル
		Limit = 6,		// 限定
		Medal = 7,		// メダル
		ScratchBeforeAnim = 8,	// スクラッチ(アニメ前)
		ScratchAfterAnim = 9,	// スクラッチ(アニメ後)
		Army = 10,		// 陣営
		StepUp = 11,		// ステップアップ
		Element = 12,	// 属性
		BeginnerSU = 13,	// 初心者ステップアップ
	}

	[SerializeField]
	private GameObject MyNormalParent = null;
	[SerializeField]
	private UIPanel	  m_NormalPanel = null;
	[SerializeField]
	private UIWidget  m_NormalWidget = null;
	[SerializeField]
	private UIScrollView m_NormalScrollView = null;
	[SerializeField]
	private GameObject MyRetryParent = null;
	[SerializeField]
	private UIPanel m_RetryPanel = null;
	[SerializeField]
	private UIWidget m_RetryWidget = null;
	[SerializeField]
	private UIScrollView m_RetryScrollView = null;
	[SerializeField]
	private OnClickCallAction m_RetryButton = null;
	[SerializeField]
	private UISprite m_RetryButtonSprite = null;

	/// <summary>
	/// Point at either the Normal or the Retry set of fields, chosen in Initialize; every later
	/// layout and scroll step uses these.
	/// </summary>
	private UIPanel 	m_Panel = null;
	private UIWidget	m_Widget = null;
	private UIScrollView m_ScrollView = null;

	/* スクラッチアニメ */
	private PlayScratch m_ScratchAnim = null;

	/* ノードのプレハブサイズ */
	private const int NodeHeight = 146;

	/* 保持するノード数 */
	private const int NodeNum = 10;

	/* 表示できるノード数 */
	private const int ViewNum = 5;

	/* もう一回ボタンのアクション */
	private System.Action m_Retry = null;

	/* 戻るボタンが押された時のアクションを指定し、デフォルト以外の機能にしたい場合に使用 */
	private System.Action m_ReturnAction = null;
	public System.Action ReturnAction {
		get { return m_ReturnAction; }
		set { m_ReturnAction = value; }
	}
	public System.Action Retry {
		get { return m_Retry; }
		set { m_Retry = value; }
	}

	/* ガチャ結果リストのタイプ */
	public ResultType ListType {
		get; set;
	}

	public static LotoMenuResultList GetInstance(){
		return MenuBaseSingleton<LotoMenuResultList>.GetInstance("Prefabs/MyPage/Loto/ResultListMenu");
	}

	public MenuManagerBase Manager {
		get {
			return LotoMenu.GetInstance();
		}
	}

	/// <summary>
	/// Keeps the menu hidden until Begin activates it, and makes the first Begin scroll the list to
	/// its start.
	/// </summary>
	protected override void Awake () {
		base.Awake();
		m_IsResetPosition = true;
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Inactive must run before Activate, so that slots freed by scrolling can be reused for newly
	/// visible rows in the same frame.
	/// </summary>
	void Update() {
		Inactive();
		Activate();
	}

	/* 結果リストの先頭から表示させるか */
	private bool m_IsResetPosition = true;
	/// <summary>
	/// Only takes effect on the next Begin, which resets the scroll view and then clears the flag.
	/// </summary>
	public void ResetListPosition() {
		m_IsResetPosition = true;
	}

	public UIScrollView GetResultScrollView_UseTutorial() {
		return m_ScrollView;
	}

	/* 可視状態の結果リストを更新 */
	private List<LotoResultNode> m_Nodes = new List<LotoResultNode>();
	/// <summary>
	/// Parallel to m_Nodes: entry i holds the result index node i is showing, or -1 when node i is
	/// free.
	/// </summary>
	private List<int> m_UseIndex = new List<int>();	// 使用状態を表し、誰が使われているかわかる
	/// <summary>
	/// The seven types here match the keys of the retry sprite table in Begin, so the retry panel
	/// and the retry sprite always go together.
	/// </summary>
	private bool IsRetryButton() {
		switch (ListType) {
		case ResultType.Rare:
		case ResultType.Event:
		case ResultType.Killer:
		case ResultType.Noraml:
		case ResultType.Chance:
		case ResultType.Army:
		case ResultType.Element:
			return true;
		}
		return false ;
	}

	/// <summary>
	/// Orders by ascending card_id, then g_state, then awake, comparing by subtraction.
	/// </summary>
	private int CardIDSort(UserDetailCardContainer l, UserDetailCardContainer r) {
		if (r.card_id == l.card_id) {
			return StateSort(l, r);
		}
		return l.card_id - r.card_id; 
	}

	private int StateSort(UserDetailCardContainer l, UserDetailCardContainer r) {
		if (r.g_state == l.g_state) {
			return AwakeSort(l, r);
		}
		return l.g_state - r.g_state;
	}

	private int AwakeSort(UserDetailCardContainer l, UserDetailCardContainer r) {
		return l.awake - r.awake; 
	}

	/// <summary>
	/// Sorts higher rarity first: for rarities 5 and 3, r - l = 3 - 5 = -2, so the rarity 5 card
	/// comes first. Equal rarities fall through to CardIDSort.
	/// </summary>
	private int RareSort(UserDetailCardContainer l, UserDetailCardContainer r) {
		if (r.rarity == l.rarity) {
			return CardIDSort(l, r);
		}
		return r.rarity - l.rarity; 
	}

	/* 可視状態にする */
	private void Activate() {
		if (dataContainer.GachaResultList == null || dataContainer.GachaResultList.Length == 0) {
			return;
		}
		int index = GetViewTopNodeIndex();

		// Asks for ViewNum rows starting at the top visible one; SetNode skips indexes past the
		// end of the results.
		for(int i = 0; i < ViewNum; ++i) {
			int node_index = index + i;
			SetNode(node_index);
		}
	}

	/* 不可視状態になるものの使用状態を解除 */
	void Inactive() {
		if (dataContainer.GachaResultList == null || dataContainer.GachaResultList.Length == 0) {
			return;
		}

		// The visible range is top to top + ViewNum - 1, clamped to the last result, e.g. top 8
		// with 10 results gives 8..9.
		int top = GetViewTopNodeIndex();
		int bottom = top + ViewNum - 1;

		bottom = Math.Min(bottom, dataContainer.GachaResultList.Length - 1);

		// Free slots hold -1, which is always below top, so they are hidden again on every pass as
		// well.
		for(int i = 0; i < m_UseIndex.Count; ++i) {
			if (m_UseIndex[i] < top || m_UseIndex[i] > bottom) {
				m_UseIndex[i] = -1;
				m_Nodes[i].gameObject.SetActive(false);
			}
		}
	}

	/* ノードを破棄する */
	private void TermNode() {
		if (m_Nodes == null) {
			return;
		}

		foreach(var node in m_Nodes) {
			GameObject.Destroy(node.gameObject);
		}
		m_Nodes.Clear();
		m_UseIndex.Clear();
	}

	/* 指定したインデックスのノードを可視状態にする */
	private void SetNode(int index) {
		if (index < 0 || index >= dataContainer.GachaResultList.Length) {
			return ;
		}
		// Rows stack downward from y = 0, e.g. result 3 sits at y = -438.
		float pos = index * NodeHeight;
		pos = -pos;

		// A row that already has a node only gets repositioned, so Set is not called again each
		// frame.
		int nodeIndex = m_UseIndex.FindIndex(x => x == index);
		if (nodeIndex != -1) {
			m_Nodes[nodeIndex].transform.localPosition = new Vector3(0, pos, 0);
			return ;
		}

		// With no free node the row stays empty this frame and is tried again next Update.
		int useIndex = FreeIndex();
		if ( useIndex == -1) {
			return ;
		}
		m_UseIndex[useIndex] = index;
		// The id is captured by value so that tapping this row opens the status of that card, not
		// whichever card the reused node later shows.
		long id = dataContainer.GachaResultList[index].user_card_id;
		Action action = () => {
			MyPageTransControl.Instance.Trans("LotoUnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO((int)MyPageTransControl.UNIT_STATUS_ORIGIN.BEFORE_TRANS_MULT, id, () => {
				MyPageTransControl.Instance.Back();
			}, null));
		};

		m_Nodes[useIndex].Set(dataContainer.GachaResultList[index], action);
		m_Nodes[useIndex].transform.localPosition = new Vector3(0, pos, 0);
		m_Nodes[useIndex].gameObject.SetActive(true);

	}

	/* 空きのあるインデックスを取得する */
	private int FreeIndex() {
		return m_UseIndex.FindIndex(x => x == -1);
	}


	/* 表示されているTopのインデックスを取得する */
	private int GetViewTopNodeIndex() {
		// Derived from the panel's y offset, e.g. y = 600 gives 308, then 308 / 146 = 2. Offsets
		// below 292 clamp to row 0.
		int pos = (int)m_Panel.transform.localPosition.y - 292;
		pos = Math.Max(pos, 0);

		int index = pos / NodeHeight;
		return index;
	}

	/* 確認ポップアップ */
	private void NotifyPopup() {
		// Works on a copy, so the shared result array keeps all its entries; only results with
		// g_state 2 and a non-empty message remain.
		List<UserDetailCardContainer> m_payout_list = new List<UserDetailCardContainer>(dataContainer.GachaResultList);
		m_payout_list.RemoveAll(x => { return x.g_state != 2 || String.IsNullOrEmpty(x.g_message) ; });

		System.Action notify_popup = null;
		// Shows one popup at a time; pressing OK closes it and calls this delegate again for the
		// next message, until the list is empty.
		notify_popup = delegate(){
			if( m_payout_list.Count > 0 ){
				string message = m_payout_list[0].g_message;
				// Clears the message on the shared result object, so the same message does not pop
				// up again in a later call.
				m_payout_list[0].g_message = string.Empty;
				m_payout_list.Remove(m_payout_list[0]);
				(new PopupMessage.Builder()).setTitle("確認")
											.setText(message)
											.setSortOrder(20)
											.addButton(PopupButton.typeOk, (x)=>{
												x.close();
												notify_popup();
											})
											.open();
			}
		};
		notify_popup();
	}

	/* おまけアイテムポップアップ */
	private void BonusItemPopUp(System.Action complete) {
		// With no bonus items the completion runs at once, so callers always reach their next
		// step.
		if(dataContainer.GachaBonusItem == null){
			if( complete != null ){
				complete();
			}
			return;
		}

		List<PresentContainer> bonus_item = new List<PresentContainer>(dataContainer.GachaBonusItem);
		// Cleared before the popups open, so each bonus list is announced only once.
		dataContainer.GachaBonusItem = null;
		System.Action bonus_item_popup = null;
		bonus_item_popup = delegate(){
			if(bonus_item.Count > 0){
				PresentContainer map = bonus_item[0];
				bonus_item.Remove(bonus_item[0]);
				string message = string.Format("[000000]おまけとして[-]\n[FF0000]{0}x{1}{2}[-]\n[000000]がプレゼントボックスに贈られました。[-]", map.name, map.amount, map.unit_name);
				(new PopupMessage.Builder()).setTitle("確認")
				.setText(message)
				.setSortOrder(20)
				.addButton(PopupButton.typeOk, (x)=>{
					x.close();
					bonus_item_popup();
				})
				.open();
			}else{
				if( complete != null ){
					complete();
				}
			}
		};
		bonus_item_popup();
	}


	/* ############################## MenuBase ############################## */
	public override void Initialize () {
		// Sorts the shared array in place; every later index, both in SetNode and in popups,
		// refers to this sorted order.
		Array.Sort(dataContainer.GachaResultList, RareSort);
		if (IsRetryButton()) {
			m_Panel = m_RetryPanel;
			m_Widget = m_RetryWidget;
			m_ScrollView = m_RetryScrollView;
			m_RetryButton.m_Action = () => {
				if (Retry != null) {
					Retry();
				}
			};
			Global.SetActiveCompletion(MyNormalParent, false);
			Global.SetActiveCompletion(MyRetryParent, true);
		} else {
			m_Panel = m_NormalPanel;
			m_Widget = m_NormalWidget;
			m_ScrollView = m_NormalScrollView;
			Global.SetActiveCompletion(MyNormalParent, true);
			Global.SetActiveCompletion(MyRetryParent, false);
		}

		/* スクラッチアニメ生成 */
		if (ListType == ResultType.ScratchBeforeAnim) {
			// The scratch animation is only built for ScratchBeforeAnim. Its completion callback
			// shows the notify popups in place of the bonus item chain.
			m_ScratchAnim = Instantiate(Resources.Load<PlayScratch>("Prefabs/MyPage/Loto/PlayScratch")) as PlayScratch;
			m_ScratchAnim.transform.SetParent(transform, false);
			m_ScratchAnim.transform.localScale = Vector3.one;
			m_ScratchAnim.transform.localPosition = new Vector3(18000.0f, 0.0f, 0.0f);	//表示崩れ回避のためとおくから。
			m_ScratchAnim.Initiliaze(() => {
				NotifyPopup();
			});
		}
	}

	/// <summary>
	/// Waits for a scratch animation to finish initializing, then for the result list to exist.
	/// </summary>
	public override bool IsInitializeEnd() {
		if (ListType == ResultType.ScratchBeforeAnim) {
			if (m_ScratchAnim != null && !m_ScratchAnim.IsInitiliaze()) {
				return false;
			}
		}
		return dataContainer.GachaResultList != null;
	}

	public override void Begin () {
		gameObject.SetActive(true);

		if (ListType == ResultType.ScratchBeforeAnim) {
			m_ScratchAnim.Open();
			// Switching the type means a later Begin skips the animation and goes through the
			// bonus popup path.
			ListType = ResultType.ScratchAfterAnim;
		} else {
			BonusItemPopUp(() => {NotifyPopup();});
		}

		/* 結果リストのメニューを表示するので、補充確認ウィンドウは閉じる */
		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.LotoResult);

		// The tutorial bar gets no return action; the other types pass m_ReturnAction, which may
		// be null.
		if (ListType == ResultType.Tutorial) {
			MenuStatusBar.GetInstance().SetMoneyJuelBar();
		}else{
			MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(m_ReturnAction);
		}


		// もう一回ボタンセット
		Dictionary<ResultType, string> retryResourceName = new Dictionary<ResultType, string> {
			{ ResultType.Rare, "tx_g_gacya_btn_rare03" },
			{ ResultType.Event, "tx_g_gacya_btn_event05" },
			{ ResultType.Killer, "tx_g_gacya_btn_event05" },
			{ ResultType.Noraml, "tx_g_gacya_btn_03" },
			{ ResultType.Chance, "tx_g_gacya_btn_04" },
			{ ResultType.Army, "tx_g_gacya_btn_class03" },
			{ ResultType.Element, "tx_g_gacya_btn_elem03"}
		};

		string buttonRes;
		// The sprite is shown only for types with an entry; the Element type takes its atlas from
		// LotoMenuElement and falls back to the common atlas when that one is null.
		if (retryResourceName.TryGetValue(ListType, out buttonRes)) {
			// 属性ガチャだけはアトラスが違う
			switch (ListType) {
			case ResultType.Element:
				m_RetryButtonSprite.atlas = LotoMenuElement.GetInstance().hasAtlas;
				//ないことがあるみたい。。。
				if(m_RetryButtonSprite.atlas == null){
					m_RetryButtonSprite.atlas = LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_Common");
				}
				break;
			default:
				m_RetryButtonSprite.atlas = LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_Common");
				break;
			}
			m_RetryButtonSprite.spriteName = buttonRes;
			m_RetryButtonSprite.MakePixelPerfect();
			m_RetryButtonSprite.gameObject.SetActive(true);
		} else {
			m_RetryButtonSprite.gameObject.SetActive(false);
		}

		// ノードの破棄
		TermNode();

		// TermNode has just emptied the pool, so this always creates NodeNum fresh nodes under the
		// chosen panel.
		int nodeCount = NodeNum - m_Nodes.Count;
		var prefab = Resources.Load<LotoResultNode>("Prefabs/MyPage/Loto/LotoResultNode");

		for(int i = 0; i < nodeCount; ++i) {
			var node = Instantiate(prefab, Vector3.zero, Quaternion.identity) as LotoResultNode;
			node.transform.SetParent(m_Panel.transform, false);
			m_Nodes.Add(node);
			m_UseIndex.Add(-1);
		}

		// Starts every node hidden and free, so the Activate at the end of Begin assigns them from
		// scratch.
		for(int i = 0; i < m_Nodes.Count; ++i) {
			m_Nodes[i].gameObject.SetActive(false);
			m_UseIndex[i] = -1;
		}

		// ドラッグ範囲を設定
		m_Widget.height = NodeHeight * dataContainer.GachaResultList.Length;
		m_Widget.transform.localPosition = new Vector3(0, -m_Widget.height / 2 + 73, 0);
		if (m_IsResetPosition) {
			m_IsResetPosition = false;
			m_ScrollView.ResetPosition();
		}

		BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE_LOTO);

		/* 可視状態の結果リストを更新 */
		Activate();
	}

	public override void End () {

		// ノードの破棄
		TermNode();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Returning false refuses the back action while an alert window is open or a scratch animation
	/// exists; otherwise it plays the cancel sound and runs the custom return action or the default
	/// back.
	/// </summary>
	public override bool Prev () {
		if(LotoMenu.GetInstance().IsOpenAlretMessageWindow()){
			return false;
		}

		if (m_ScratchAnim != null) {
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (m_ReturnAction != null) {
			m_ReturnAction();
		} else {
			MyPageTransControl.Instance.Back();
		}

		return true;
	}
}
