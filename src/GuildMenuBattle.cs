/*
 * Lists today's guild battle bases and sends the player into an attack or defence quest for the
 * base they tap. Initialize requests the battle state from the server. IsInitializeEnd stays false
 * until a reply with rescode 0 stores it in m_GvgTop. Any other code leaves a message in m_ErrMsg
 * and makes IsInitializeCancel true, and InitializeCancel shows that message. Begin reads m_GvgTop
 * to fill the AP, combo and spirit labels and to build one row per base across all maps. Tapping a
 * row checks AP, writes the quest target into dataContainer and moves to the friend menu. End
 * destroys the rows.
 */
using System;
using System.Collections.Generic;
using CalreTo;
using CalreTo.SummonRoad;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;

//ギルドバトルメニュー
//今日のギルドバトルの拠点を一覧し、拠点を選んで攻撃・防衛のクエストへ進む
public class GuildMenuBattle : MenuBaseSingleton<GuildMenuBattle>
{
	#region フィールド
	const float NodeHeight = 120f;  //ノードの高さ
	[SerializeField]
	Transform m_NodePivot;          //ノードを並べる親
	[SerializeField]
	UIScrollView m_ScrollView;      //一覧のScrollView
	Dictionary<string, UILabel> m_Labels;
	List<GuildBattleNode> m_Nodes = new List<GuildBattleNode>(); //拠点ノード
	GetGvgTopExResponse m_GvgTop;   //ギルドバトルの状況
	bool m_IsGetGvgTop;             //状況を取得したかどうか
	bool m_ChangeMenuCancel;        //メニューを開かずに戻るかどうか
	string m_ErrMsg = string.Empty; //戻るときのメッセージ
	#endregion

	#region プレハブ生成
	//プレハブデータ取得用
	public static GuildMenuBattle GetInstance()
	{
		return MenuBaseSingleton<GuildMenuBattle>.GetInstance("Prefabs/MyPage/Guild/GuildBattleMenu");
	}
	public override MenuManagerBase Manager { get { return GuildMenu.GetInstance(); } }
	protected override void Awake()
	{
		base.Awake();

		//ラベル登録
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);

		// 初期化
		this.gameObject.SetActive(false);
	}
	#endregion

	// ギルドバトルの状況を取得
	void GetGvgTop()
	{
		// All three flags are reset before each request, so reopening the menu never sees the
		// outcome of an earlier fetch.
		m_IsGetGvgTop = false;
		m_ChangeMenuCancel = false;
		m_ErrMsg = string.Empty;

		// The action is declared before it is assigned so the lambda can hand itself to
		// PopupError.GetHandler.
		Action get_gvg_top = null;
		get_gvg_top = () =>
		{
			// ウエイトアイコン開始
			WaitIcon.Go(AppCoroutine.WAIT_ICON_APPEAR_TIME);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetGvgTopEx(
					0,
					(getGvgTopExRes) =>
					{
						Debug.Log("GetGvgTopEx Complete.\n");

						// Only rescode 0 stores the state and sets m_IsGetGvgTop. Every other code
						// leaves that flag false, so IsInitializeEnd never reports completion for
						// a failed fetch.
						if (getGvgTopExRes.Rescode == 0)
						{
							m_GvgTop = getGvgTopExRes;
							// The spirit boost is carried into the next GvG battle.
							dataContainer.GvgBoostSp = getGvgTopExRes.BoostSp;
							// The quest confirmation's start buttons read what each costs.
							dataContainer.AttackAp = getGvgTopExRes.AttackAp.ToArray();
							dataContainer.AttackApStr = getGvgTopExRes.AttackApStr.ToArray();
							m_IsGetGvgTop = true;
						}
						else if (getGvgTopExRes.Rescode == 533)
						{
							// 本日はマッチングなし
							m_ErrMsg = MsgConst.MSG_GVG_NO_MATCHING;
						}
						else if (getGvgTopExRes.Rescode == 535)
						{
							// 不参加設定
							m_ErrMsg = MsgConst.MSG_GVG_NOT_JOINED;
						}
						else
						{
							m_ErrMsg = MsgConst.MSG_COMMON_ERROR;
						}

						// A non-empty message marks the fetch as failed. For example, rescode 533
						// sets the no-matching message, so this flag becomes true and
						// IsInitializeCancel reports the menu as cancelled.
						m_ChangeMenuCancel = (m_ErrMsg.Length > 0);

						// The task is finished on the success path and on every error-code path
						// alike.
						dataContainer.Cm.finish();

						// ウエイトアイコン停止
						WaitIcon.Stop();
					},
					PopupError.GetHandler(get_gvg_top),
					() =>
					{
						//キャンセル時の処理
					},
					WaitIcon.Progress
				)
			);
		};
		// 一発取得
		get_gvg_top();
	}

	// 初期化
	public override void Initialize()
	{
		GetGvgTop();
	}

	// 初期化が終わったか
	public override bool IsInitializeEnd()
	{
		// The base class is asked only after a successful fetch.
		if (!m_IsGetGvgTop) { return false; }
		return base.IsInitializeEnd();
	}

	// 初期化のキャンセル
	public override void InitializeCancel()
	{
		// The text is whichever message the last fetch chose, so this popup is meaningful only
		// after a failed fetch.
		new PopupMessage.Builder()
			.setTitle("確認")
			.setText(m_ErrMsg)
			.addButton(PopupButton.typeOk, null)
			.open();
	}

	// キャンセルされているかどうか
	public override bool IsInitializeCancel()
	{
		return m_ChangeMenuCancel;
	}

	// メニューのアクティブ状態が切り替わったとき
	public override void Begin()
	{
		this.gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.GuildBattle);
		BackGroundManager.SetBG(BackGroundManager.BGType.MYPAGE_GUILD);
		MenuStatusBar.GetInstance().SetReturnBar(() =>
		{
			MyPageTransControl.Instance.Back();
		});

		// m_GvgTop is read without a null check, so Begin relies on a successful fetch. AP is
		// shown as current over maximum, for example "3/5".
		SetLabel("ApValue", m_GvgTop.Ap + "/" + m_GvgTop.MaxAp);
		SetLabel("ComboValue", m_GvgTop.ComboCount.ToString());
		SetLabel("SpValue", m_GvgTop.BoostSp.ToString());

		SetNodes();

		if (m_ScrollView != null)
		{
			m_ScrollView.ResetPosition();
		}
	}

	void SetLabel(string name, string text)
	{
		UILabel label;
		if (m_Labels != null && m_Labels.TryGetValue(name, out label))
		{
			label.text = text;
		}
	}

	// 拠点ノードを並べる
	void SetNodes()
	{
		// 全マップの拠点を一列に並べる
		List<GvgMapElementContainer> elements = new List<GvgMapElementContainer>();
		// A null map list or a null element list is skipped. The rows are the bases of every map
		// concatenated in list order.
		if (m_GvgTop.GvgMapList != null)
		{
			foreach (GvgMapContainer map in m_GvgTop.GvgMapList)
			{
				if (map.element_list != null)
				{
					elements.AddRange(map.element_list);
				}
			}
		}

		// 足りない分だけノードを作る
		for (int i = m_Nodes.Count; i < elements.Count; ++i)
		{
			// Rows are made only past those that already exist. With 3 rows and 5 bases, rows 3
			// and 4 are made, at y -360 and -480.
			GuildBattleNode node = GuildBattleNode.GetInstance((m_NodePivot != null) ? m_NodePivot : this.transform);
			// Rows are laid out downward at a fixed height per base.
			node.transform.localPosition = new Vector3(0, -NodeHeight * i, 0);
			m_Nodes.Add(node);
		}

		for (int i = 0; i < m_Nodes.Count; ++i)
		{
			// Rows left over from an earlier, longer list are hidden rather than destroyed, so
			// they can be reused.
			if (i >= elements.Count)
			{
				m_Nodes[i].gameObject.SetActive(false);
				continue;
			}

			// A per-row copy, so each button acts on its own base.
			GvgMapElementContainer element = elements[i];
			// A base counts as the player's own when its clan_id matches the player's clan_id.
			// SelectElement uses this to choose defence or attack.
			bool is_own = (element.clan_id == dataContainer.UserBase.clan_id);

			m_Nodes[i].gameObject.SetActive(true);
			// The player's guild is drawn on the left; a base under attack plays its
			// suppression animation.
			m_Nodes[i].Set(GuildBattleNode.ViewMode.Battle, GuildBattleNode.AllyHandSide.Left, element,
				() =>
				{
					SelectElement(element, is_own);
				},
				true,
				(element.attackStatus != null) ? element.attackStatus.Length : 0);
		}
	}

	// 拠点を選んだとき
	void SelectElement(GvgMapElementContainer element, bool is_own)
	{
		// 自ギルドの拠点は防衛、敵の拠点は攻撃
		int action = is_own ? GvgConst.MAPACT_STATE_DEFENCE : GvgConst.MAPACT_STATE_ATTACK;
		int cost = is_own ? GvgConst.APCOST_DEFENCE : GvgConst.APCOST_ATTACK;

		// The cost is compared with the AP from the last fetch. m_GvgTop is not reduced here, so
		// the count changes only when the state is fetched again.
		if (m_GvgTop.Ap < cost)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			new PopupMessage.Builder()
				.setText("APが不足しています。")
				.addButton(PopupButton.typeOk, null)
				.open();
			return;
		}

		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		// StartGvgQuest reads the action and the base from here, and the quest screens the kind of quest.
		dataContainer.QuestTypeID = dataContainer.QuestType.GVG;
		dataContainer.GvgQuestAction = action;
		dataContainer.GvgQuestTargetId = element.element_id;
		// The friend menu opens only after the quest kind, action and target are written to
		// dataContainer.
		MyPageTransControl.Instance.Trans("QuestGvGFriendMenu");
	}

	//メニューが非アクティブになるとき
	public override void Terminate()
	{
	}

	//メニューの終了時の処理
	public override void End()
	{
		// Every row is destroyed, so the next Begin builds the whole list again.
		for (int i = 0; i < m_Nodes.Count; i++)
		{
			Destroy(m_Nodes[i].gameObject);
		}
		m_Nodes.Clear();
		this.gameObject.SetActive(false);
	}

	//戻るボタンを押したときの処理
	public override bool Prev()
	{
		// While any popup is alive, the back key returns false and leaves the popup to handle it.
		if (PopupBase.PopupBaseTotal() == 0)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}
}
