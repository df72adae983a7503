/*
 * Shows today's guild-battle schedule of three rounds, each with a map of bases and the roads
 * between them. Initialize requests the schedule from the server and builds one MapData per round.
 * It then downloads a layout XML that gives each map its background bundle path and base
 * positions, and finally loads the backgrounds one after another. IsInitializeEnd reports ready
 * only when all of this has finished. Begin fills the round labels and tap handlers, and ChangeMap
 * redraws the selected round. Errors from the schedule request set a message and a cancel flag,
 * which IsInitializeCancel and InitializeCancel expose.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using LitJson.CalreTo;

public class GuildMenuSchedule : MenuBaseSingleton<GuildMenuSchedule>
{
	private const float GaugeWidth = 196.0f;
	private const string AllyTent = "tx_c_g_mapcastle_tent_bl";
	private const string EnemyTent = "tx_c_g_mapcastle_tent_rd";
	private const string AllyShelter = "tx_c_g_mapcastle_tent_bl_s";
	private const string EnemyShelter = "tx_c_g_mapcastle_tent_rd_s";
	private const string NeutralForest = "tx_c_g_mapcastle_forest";
	private const string GaugeColorBlue = "tx_g_top31_gage_lbl";
	private const string GaugeColorRed = "tx_g_top31_gage_lrd";
	private const string VSIconRed = "tx_g_top31_vsicon_rd";
	private const string VSIconBlue = "tx_g_top31_vsicon_bl";
	private const string AttackButton = "tx_g_top3_btn_pressure";
	private const string DeffenceButton = "tx_g_top3_btn_defense1";
	private const string AllyNumberFont = "tx_g_top31_font_bl";
	private const string EnemyNumberFont = "tx_g_top31_font_re";
	private const string AllyPTFont = "tx_g_top31_font_blpt";
	private const string EnemyPTFont = "tx_g_top31_font_rept";
	private const string ResultWin = "tx_g_schedule_icon_win";
	private const string ResultLose = "tx_g_schedule_icon_lose";
	private const string ResultDraw = "tx_g_schedule_icon_draw";
	private const string TopBaseIconAlly = "tx_g_top31_castlebase2_bl";
	private const string TopBaseIconEnemy = "tx_g_top31_castlebase2_rd";
	private const string TopBaseIconNeutral = "tx_g_top31_castlebase2_ye";

	/// <summary>
	/// Pooled node and road objects. EnableBaseIcon creates them on demand and reuses them across
	/// maps; when a map needs fewer, the extras are only hidden, never destroyed.
	/// </summary>
	private List<GuildBattleNode> m_Nodes = new List<GuildBattleNode>();
	private List<GuildBattleRoadNode> m_RoadNodes = new List<GuildBattleRoadNode>();

	private MapData[] m_MapDatas;

	[SerializeField]
	private GameObject m_InfoPivot;
	[SerializeField]
	private GameObject m_BattlePivot;
	[SerializeField]
	private Transform m_BasePivot;
	[SerializeField]
	private Transform m_BGPivot;

	/// <summary>
	/// Components found under this object, filled once in Awake and looked up by the string keys
	/// used in Begin, ChangeMap and DrawIssue, such as "Round1Name" or "BaseMarkA".
	/// </summary>
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, AtlasNumber> m_Numbers;

	/// <summary>
	/// Per-round data filled in three stages: Initialize sets the schedule, the XML parse sets the
	/// path and positions, and LoadMapBG sets the instantiated background.
	/// </summary>
	private class MapData
	{
		public GvgTodayScheduleListContainer m_GvgSchedule;
		public Vector3[] m_Poss; // ノードの位置
		public string m_MapBGPath;
		public GameObject m_MapBG;
	}

	private string m_ErrMsg = string.Empty;

	/// <summary>
	/// Set only when a schedule with at least three rounds arrives; IsInitializeEnd also requires
	/// it.
	/// </summary>
	private bool m_IsGetSchedule = false;
	/// <summary>
	/// True when the schedule response produced an error message; returned by IsInitializeCancel.
	/// </summary>
	private bool m_ChangeMenuCancel = false;

	// 現在表示されているマップのIndex
	private int m_CurrentMap;
	/// <summary>
	/// Initialize does not reset the index, so the round last viewed is shown again on the next
	/// Begin.
	/// </summary>
	public int CurrentMap{get{ return m_CurrentMap; } set{ m_CurrentMap = value; }}

	public static GuildMenuSchedule GetInstance()
	{
		return MenuBaseSingleton<GuildMenuSchedule>.GetInstance("Prefabs/MyPage/Guild/ScheduleMenu");
	}

	/// <summary>
	/// Collects every sprite, label, click handler and number component once, then hides the menu
	/// until Begin activates it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// スプライト初期化
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);

		// ラベル初期化
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);

		// クリック初期化
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
		
		// 数値
		m_Numbers = MyPageUtility.ListupComponent<AtlasNumber>(gameObject);

		// メニュー非表示
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 通信用各種データを初期化
	/// </summary>
	public override void Initialize()
	{
		// Both flags are cleared first so results from an earlier opening cannot make this one
		// look finished or cancelled.
		m_IsGetSchedule = false;
		m_ChangeMenuCancel = false;

		// The delegate is declared before it is assigned so it can pass itself to
		// PopupError.GetHandler; a failed request is then retried by running the same request
		// again.
		System.Action GetGvgTodaySchedule = null;
		GetGvgTodaySchedule = delegate()
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetGvgTodaySchedule((CalreTo.SummonRoad.GetGvgTodayScheduleResponse GetGvgTodayScheduleRes) =>
			{
				Debug.Log("GetGvgTodaySchedule Complete.\n");

				// Cleared on every response; any branch below that sets it makes the menu cancel.
				m_ErrMsg = string.Empty;
				if (GetGvgTodayScheduleRes.Rescode == 0)
				{
					// A schedule with fewer than three rounds is treated as an error, because later
					// code reads exactly three rounds.
					if (GetGvgTodayScheduleRes.Schedule.Count < 3)
					{
						m_ErrMsg = MsgConst.MSG_COMMON_ERROR;
					}
					else
					{
						// Backgrounds from an earlier load are destroyed before the array is
						// replaced, so reopening the menu does not pile up map objects under the
						// background pivot.
						if (m_MapDatas != null)
						{
							foreach (var old_data in m_MapDatas)
							{
								if (old_data != null && old_data.m_MapBG != null)
									GameObject.Destroy(old_data.m_MapBG);
							}
						}
						// One MapData per round received, in server order; index 0 is round 1.
						m_MapDatas = new MapData[GetGvgTodayScheduleRes.Schedule.Count];

						for (int i = 0; i < m_MapDatas.Length; i++)
						{
							m_MapDatas[i] = new MapData();
							m_MapDatas[i].m_GvgSchedule = GetGvgTodayScheduleRes.Schedule[i];
						}

						m_IsGetSchedule = true;
					}
				}
				else if (GetGvgTodayScheduleRes.Rescode == 533)
				{
					// スケジュールはまだ決まっていない状態です。
					m_ErrMsg = MsgConst.MSG_GVG_SCHEDULE_MATCHING;
				}
				else if (GetGvgTodayScheduleRes.Rescode == 535)
				{
					m_ErrMsg = MsgConst.MSG_GVG_SCHEDULE_NOT_JOINED;
				}
				else
				{
					// その他全てE00001にするのは泣けてくるので
					// 通信成功で結果が不正の場合はエラーメッセージだけ表示。
					// ズンダレ処理は無条件でする。
					m_ErrMsg = MsgConst.MSG_COMMON_ERROR;
				}

				// エラーメッセージがあれば戻る
				if (m_ErrMsg.Length > 0)
				{
					m_ChangeMenuCancel = true;
				}
				else
				{
					// Backgrounds can only be loaded once the XML has supplied their bundle paths,
					// so LoadMapBG runs as the completion of LoadXml.
					LoadXml(() => LoadMapBG());
					m_ChangeMenuCancel = false;
				}

				dataContainer.Cm.finish();
				WaitIcon.Stop();
			}, PopupError.GetHandler(GetGvgTodaySchedule), delegate()
			{
			}, WaitIcon.Progress));
		};

		GetGvgTodaySchedule();
	}

	/// <summary>
	/// Loads the background bundles of the first three rounds strictly one at a time. Each success
	/// instantiates the asset under m_BGPivot, drops the head of the queue and recurses, and an
	/// empty queue ends the chain. On failure the error popup's retry calls LoadMapBG again, which
	/// restarts from round 1.
	/// </summary>
	private void LoadMapBG()
	{
		if (m_MapDatas == null)
			return;

		List<MapData> map_datas = new List<MapData>();
		map_datas.Add(m_MapDatas[0]);
		map_datas.Add(m_MapDatas[1]);
		map_datas.Add(m_MapDatas[2]);

		System.Action load_map_bg = null;
		load_map_bg = () =>
		{
			// 全てロードし終わったら進んで良い
			if (map_datas.Count == 0)
			{
				return;
			}

			var cur = map_datas[0];
			AssetBundleObjects loading_asset_bundle = null;
			System.Action<UnityEngine.Object> ok = (asset) =>
			{
				// The menu may have been destroyed while the bundle loaded; Unity's overloaded
				// null check stops work on a dead object.
				if (this == null || gameObject == null) return;

				cur.m_MapBG = GameObject.Instantiate( asset ) as GameObject;
				if (cur != null)
				{
					cur.m_MapBG.transform.parent = m_BGPivot;
					cur.m_MapBG.transform.localPosition = Vector3.zero;
					cur.m_MapBG.transform.localScale = Vector3.one;
				}

				loading_asset_bundle = null;
				map_datas.RemoveAt(0);
				load_map_bg();
			};

			System.Action ng = () =>
			{
				if (this == null || gameObject == null) return;

				WaitIcon.Stop();
				PopupError.Open(loading_asset_bundle, LoadMapBG);
			};

			WaitIcon.Go(0.8f);
			// The handle is kept so the failure callback can pass it to the error popup.
			loading_asset_bundle = AssetBundleLoadAuto.GetInstance().LoadStart(cur.m_MapBGPath, ok, ng);
		};

		load_map_bg();
	}

	/// <summary>
	/// 通信用各種データが初期化されているか
	/// </summary>
	/// <returns>TRUEなら次へ.</returns>
	public override bool IsInitializeEnd()
	{
		// Ready only once the schedule has arrived, the array exists and every round has an
		// instantiated background. This keeps returning false until LoadMapBG finishes the last
		// one.
		if (m_MapDatas == null)
		{
			return false;
		}

		if(Array.Exists(m_MapDatas, (MapData x) => { return x.m_MapBG == null; }))
		{
			return false;
		}
		
		return m_IsGetSchedule;
	}

	/// <summary>
	/// 初期化キャンセル
	/// 通信に成功していても、返答内容に不正がある場合、
	/// 内容のチェックなどがここで出来ます
	/// </summary>
	public override void InitializeCancel()
	{
		// Shows the message chosen in Initialize's response handler, with a single OK button.
		PopupMessage.Builder builder = new PopupMessage.Builder();

		builder
			.setTitle("確認")
			.setText(m_ErrMsg)
			.addButton(PopupButton.typeOk, null)
			.open();
	}

	/// <summary>
	/// キャンセルされているかどうか
	/// 上の初期化キャンセルの中でキャンセルを伝えて見てください
	/// </summary>
	/// <returns>TRUEならキャンセル</returns>
	public override bool IsInitializeCancel()
	{
		return m_ChangeMenuCancel;
	}

	/// <summary>
	/// メニューを開始する時に呼ばれます
	/// </summary>
	public override void Begin()
	{
		// メニュー表示
		gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Schedule);
		
		// BG更新
		BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE_GUILD);
		
		WaitIcon.Stop();
		MenuStatusBar.GetInstance().SetOrbApBar_Return(() =>
		{
			MyPageTransControl.Instance.Back();
		});

		// Begin relies on Initialize having succeeded: it reads exactly three rounds, which the
		// Schedule.Count check ensures exist.
		GvgTodayScheduleListContainer schedule1 = m_MapDatas[0].m_GvgSchedule;
		GvgTodayScheduleListContainer schedule2 = m_MapDatas[1].m_GvgSchedule;
		GvgTodayScheduleListContainer schedule3 = m_MapDatas[2].m_GvgSchedule;

		GvgTodayScheduleListContainer[] schedule = { schedule1, schedule2, schedule3 };
	

		// 名前表示
		m_Labels["Round1Name"].text = schedule[0].clan_name;
		// Each time is the default ToString of start_date and end_date, joined by a full-width
		// tilde.
		m_Labels["Round1Time"].text = schedule[0].start_date.ToString() + "～" + schedule[0].end_date.ToString();

		m_Labels["Round2Name"].text = schedule[1].clan_name;
		m_Labels["Round2Time"].text = schedule[1].start_date.ToString() + "～" + schedule[1].end_date.ToString();

		m_Labels["Round3Name"].text = schedule[2].clan_name;
		m_Labels["Round3Time"].text = schedule[2].start_date.ToString() + "～" + schedule[2].end_date.ToString();

		// -------------------------------------------------
		// クリックアクション初期化
		Action<long> member_act = (long guild_id) =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The player's own guild opens the member menu; any other guild id opens the
			// other-guild member menu with that id.
			if (guild_id == dataContainer.UserBase.clan_id)
			{
				MyPageTransControl.Instance.Trans("GuildMemberMenu");
			}
			else
			{
				MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID", guild_id);
			}
		};

		Action<long> face_click = (long leader_user_id) =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The player's own leader id opens the player's profile; any other id opens that
			// user's profile.
			if (leader_user_id == dataContainer.UserBase.user_id)
			{
				MyPageTransControl.Instance.Trans("MyProfileMenu");
			}
			else
			{
				MyPageTransControl.Instance.Trans("OtherProfileMenuID", leader_user_id);
			}
		};


		System.Action<long> emblem_click = (long guild_id) =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// -1 marks no guild, so the tap only plays the sound.
			if (guild_id != -1)
			{
				MyPageTransControl.Instance.Trans("GuildEmblemMenuID", guild_id);
			}
		};

		Action<GvgTodayScheduleListContainer> open_detail_window = (schedule_data) =>
		{
			// schedule always has three entries here, so a null round alone decides between
			// opening the enemy guild's details and playing the cancel sound.
			if (schedule.Length > 0 && schedule_data != null)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				GuildDetailInfoWindow.Open(schedule_data.enemy_clan,
				() => { member_act(schedule_data.enemy_clan.clan_id); },
				() => { face_click(schedule_data.enemy_clan.leader_user_id); },
				() => { emblem_click(schedule_data.enemy_clan.clan_id); });
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};

		// Each round button captures the shared array and a fixed index, so it always opens that
		// round's enemy.
		m_Clicks["Round1Button"].m_Action = () => {open_detail_window(schedule[0]);};
		m_Clicks["Round2Button"].m_Action = () => {open_detail_window(schedule[1]);};
		m_Clicks["Round3Button"].m_Action = () => {open_detail_window(schedule[2]);};

		m_Clicks["BattleButton"].m_Action = () => 
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("GuildBattleMenu");
		};


		// カーテンが出続けているタイプ
		m_Clicks["Round1Curtain"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Tapping the curtain of the round already shown only plays the sound; otherwise the
			// selection is stored and the map redrawn.
			if (m_CurrentMap != 0)
			{
				m_CurrentMap = 0;
				ChangeMap(m_CurrentMap);
			}
		};
		m_Clicks["Round2Curtain"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_CurrentMap != 1)
			{
				m_CurrentMap = 1;
				ChangeMap(m_CurrentMap);
			}
		};
		m_Clicks["Round3Curtain"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_CurrentMap != 2)
			{
				m_CurrentMap = 2;
				ChangeMap(m_CurrentMap);
			}
		};

		// Draws the round in m_CurrentMap, which is 0 on first use or the last round viewed.
		ChangeMap(m_CurrentMap);
	}
	
	/// <summary>
	/// The player's side is decided by element_list[0]: if that element belongs to the player's
	/// clan, allies are drawn on the left. A missing schedule or map counts as right.
	/// </summary>
	private bool IsAllyLeft(int map_index)
	{
		if (m_MapDatas[0] == null || m_MapDatas[map_index].m_GvgSchedule == null || m_MapDatas[map_index].m_GvgSchedule.gvg_map == null)
		{
			return false;
		}

		if (m_MapDatas[map_index].m_GvgSchedule.gvg_map.element_list[0].clan_id == dataContainer.ClanTop.clan_id)
		{
			// 自分が左
			return true;
		}
		return false;
	}

	private void DisableBaseIcon()
	{
		// Hides every pooled node and road, for rounds whose map is not shown.
		m_Nodes.ForEach((GuildBattleNode x) => { x.gameObject.SetActive(false); });
		m_RoadNodes.ForEach((GuildBattleRoadNode x) => { x.gameObject.SetActive(false); });
	}

	/// <summary>
	/// Lays out the map for one round. It grows the node and road pools to fit, places and sets
	/// each node, then draws each road once, coloured by who owns both of its ends.
	/// </summary>
	private void EnableBaseIcon(int map_index)
	{
		if (map_index >= m_MapDatas.Length)
		{
			return;
		}

		GvgMapContainer scheduleData = m_MapDatas[map_index].m_GvgSchedule.gvg_map;

		// 基点を作る
		for (int i = m_Nodes.Count; i < scheduleData.element_list.Length; i++)
		{
			var node = GuildBattleNode.GetInstance(m_BasePivot);
			m_Nodes.Add(node);
		}

		// 道の数を数える
		int road_count = 0;
		// Each road appears in the connect lists of both its ends, so the sum is halved. For
		// example, element 1 connecting to 2 and 3, plus 2 and 3 each connecting back to 1, give 4
		// entries and 2 roads.
		System.Array.ForEach(scheduleData.element_list, (GvgMapElementContainer x) => { road_count += x.connect.Length; });

		// 道は双方向なので道の量がノードの数にはならない
		road_count /= 2;

		// 道を作る
		for (int i = m_RoadNodes.Count; i < road_count; i++)
		{
			var node = GuildBattleRoadNode.GetInstance(m_BasePivot);
			m_RoadNodes.Add(node);
		}


		GuildBattleNode.AllyHandSide allyHand = GuildBattleNode.AllyHandSide.Right;
		if (IsAllyLeft(map_index))
		{
			allyHand = GuildBattleNode.AllyHandSide.Left;
		}

		for (int i = 0; i < m_Nodes.Count; i++)
		{
			if (i < scheduleData.element_list.Length)
			{
				// m_Poss must hold at least one position per element; position i comes from this
				// map's XML layout or from the default layout.
				m_Nodes[i].transform.localPosition = m_MapDatas[map_index].m_Poss[ i];
				m_Nodes[i].gameObject.SetActive(true);
				m_Nodes[i].Set(GuildBattleNode.ViewMode.Schedule, allyHand, scheduleData.element_list[i]);
			}
			else
			{
				m_Nodes[i].gameObject.SetActive(false);
			}
		}

		// All roads are hidden first so roads left over from a map with more of them do not stay
		// visible.
		m_RoadNodes.ForEach((GuildBattleRoadNode x) => { x.gameObject.SetActive(false); });

		// 道を設定
		int road_index = 0;
		// Holds the element_ids already processed; a link back to one of them was already drawn
		// from that side. For example, element 1 lists 2 and draws road 0, then element 2 lists 1,
		// finds it done and skips it.
		List<long> done_ids = new List<long>();
		for (int i = 0; i < scheduleData.element_list.Length; i++)
		{
			GvgMapElementContainer element_data = scheduleData.element_list[i];

			for (int connect_index = 0; connect_index < element_data.connect.Length; connect_index++)
			{
				long connect_element_id = element_data.connect[connect_index];

				// 既に別視点側でノードを設定しているならパススルー
				if (done_ids.Exists((long x) => { return x == connect_element_id; } ))
				{
					continue;
				}

				// A road is neutral unless both ends belong to the same clan. In that case it is
				// ally for the player's clan, neutral for -1 (no owner) and enemy otherwise.
				GuildBattleRoadNode.Type road_type = GuildBattleRoadNode.Type.Non;

				// element_list[element_id] の element_id と要素が一致していないとバグるので注意
				int connect_element_index = (int)connect_element_id - 1;
				long source_guild_id = element_data.clan_id;
				long connect_guild_id = scheduleData.element_list[connect_element_index].clan_id;
				
				if (source_guild_id == connect_guild_id)
				{
					if (source_guild_id == dataContainer.ClanTop.clan_id)
					{
						road_type = GuildBattleRoadNode.Type.Ally;
					}
					else if (source_guild_id == -1)
					{
						road_type = GuildBattleRoadNode.Type.Non;
					}
					else
					{
						road_type = GuildBattleRoadNode.Type.Enemy;
					}
				}

				m_RoadNodes[road_index].gameObject.SetActive(true);
				var pos1 = m_Nodes[i].transform.localPosition;
				var pos2 = m_Nodes[connect_element_index].transform.localPosition;

				// ノードの下げた分
				pos1.y -= 48f;
				pos2.y -= 48f;

				m_RoadNodes[road_index].Set(road_type, pos1, pos2);
				road_index++;
			}

			done_ids.Add(element_data.element_id);
		}
	}

	/// <summary>
	/// Redraws everything for one round: background, score panel or info text, result icon, base
	/// map, curtains and base marks. Negative indexes are ignored.
	/// </summary>
	private void ChangeMap(int map_index)
	{
		if (map_index < 0)
		{
			return;
		}

		var schedule = m_MapDatas[map_index].m_GvgSchedule;

		// 各マップの切り替え
		for (int index = 0; index < m_MapDatas.Length; index++)
		{
			// Only the selected round's background stays active.
			m_MapDatas[index].m_MapBG.gameObject.SetActive(index == map_index);
		}


		// gvg_status 0 shows only the info text and hides the bases; any other status shows the
		// score panel, result icon and map.
		if (schedule.gvg_status == 0)
		{
			m_InfoPivot.gameObject.SetActive(true);
			m_BattlePivot.gameObject.SetActive(false);

			m_Labels["Info"].text = "現在ギルドバトル開催中です。";

			DisableBaseIcon();
		}
		else
		{
			// スケジュール確定
			m_InfoPivot.gameObject.SetActive(false);
			m_BattlePivot.gameObject.SetActive(true);

			// 勝敗結果描画
			DrawIssue(map_index);

			// POINT
			// 自分の方・相手の方
			if (IsAllyLeft(map_index))
			{
				// Points and names are mirrored by side. With allies on the left, get_gvg_point
				// goes left in the ally font and enemy_gvg_point right in the enemy font;
				// otherwise the two swap.
				m_Numbers["LPoint"].m_Value = schedule.get_gvg_point;
				m_Numbers["LPoint"].m_SpriteName = AllyNumberFont;
				m_Numbers["RPoint"].m_Value = schedule.enemy_gvg_point;
				m_Numbers["RPoint"].m_SpriteName = EnemyNumberFont;

				m_Labels["LeftGuildName"].text = dataContainer.UserBase.clan_name;
				m_Labels["RightGuildName"].text = schedule.clan_name;

				m_Sprites["LFlag"].spriteName = VSIconBlue;
				m_Sprites["RFlag"].spriteName = VSIconRed;
			}
			else
			{
				m_Numbers["LPoint"].m_Value = schedule.enemy_gvg_point;
				m_Numbers["LPoint"].m_SpriteName = EnemyNumberFont;
				m_Numbers["RPoint"].m_Value = schedule.get_gvg_point;
				m_Numbers["RPoint"].m_SpriteName = AllyNumberFont;

				m_Labels["LeftGuildName"].text = schedule.clan_name;
				m_Labels["RightGuildName"].text = dataContainer.UserBase.clan_name;

				m_Sprites["LFlag"].spriteName = VSIconRed;
				m_Sprites["RFlag"].spriteName = VSIconBlue;
			}

			// 基点
			EnableBaseIcon(map_index);
		}

		// カーテン
		UISprite[] curtains = { m_Sprites["Round1Curtain"], m_Sprites["Round2Curtain"], m_Sprites["Round3Curtain"] };
		for (int i = 0; i < curtains.Length; i++)
		{
			// The selected round's curtain is hidden and the other two stay visible.
			curtains[i].gameObject.SetActive(map_index != i);
		}

		string[] baseMarks = { "A", "B", "C", "D", "E", "F", "G", "H", "I" };
		const int StandardIndex = 1;
		for (int i = 0; i < baseMarks.Length; i++)
		{
			var elm = schedule.gvg_map.element_list[i + StandardIndex];
			var sprite = m_Sprites["BaseMark" + baseMarks[i]];

			if (elm.clan_id == -1)
			{
				// 灰色
				sprite.spriteName = TopBaseIconNeutral;
			}
			else
			{
				if (elm.clan_id == dataContainer.ClanTop.clan_id)
				{
					// 青
					sprite.spriteName = TopBaseIconAlly;
				}
				else
				{
					// 赤
					sprite.spriteName = TopBaseIconEnemy;
				}
			}
		}
	}

	/// <summary>
	/// Without a sprite keyed "Result" nothing is drawn. A positive gvg_time_end for this round
	/// hides the icon; otherwise status picks win or lose, and every other status shows draw.
	/// </summary>
	private void DrawIssue(int map_index)
	{
		UISprite sprite;
		if (!m_Sprites.TryGetValue("Result", out sprite))
		{
			return;
		}

		var schedule = m_MapDatas[map_index].m_GvgSchedule;

		if (dataContainer.GvgInfo.gvg_time_end[map_index] > 0)
		{
			sprite.gameObject.SetActive(false);
		}
		else
		{
			sprite.gameObject.SetActive(true);

			if (schedule.status == GvgConst.GVG_RESULT_WIN)
			{
				sprite.spriteName = ResultWin;
			}
			else if (schedule.status == GvgConst.GVG_RESULT_LOSE)
			{
				sprite.spriteName = ResultLose;
			}
			else
			{
				sprite.spriteName = ResultDraw;
			}
		}



		
	}

	/// <summary>
	/// メニューを終了する時に呼ばれます
	/// </summary>
	public override void End()
	{
		// メニュー非表示
		gameObject.SetActive(false);
	}
	
	/// <summary>ポップアップが開いているか</summary>
	private bool PopupCheck()
	{
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 戻る
	/// </summary>
	/// <returns>TRUEなら戻れた。FALSEなら戻れなかった。</returns>
	public override bool Prev()
	{
		// Prev returns false while any popup is open, leaving the back press unhandled by this
		// menu.
		if(PopupCheck() == false)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		
		return false;
	}





	// ROAD路線図XMLの読み込み

	private void LoadXml(System.Action complete = null)
	{
		// Fetches the layout file. Only Rescode 0 parses the XML, but complete runs after every
		// response handled here either way.
		System.Action GetLayoutXml = null;
		GetLayoutXml = delegate()
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("GVGMapData.xml", (GetLayoutXmlRes) => 
			{
				dataContainer.Cm.finish();
				if (GetLayoutXmlRes.Rescode == 0)
				{
					// 正常
					DecompressSwitching(GetLayoutXmlRes.XmlData);
				}

				if (complete != null)
					complete();
			}, PopupError.GetHandler(GetLayoutXml), delegate() {}, WaitIcon.Progress));
		};

		GetLayoutXml();
	}

	private void DecompressSwitching(string xml_text)
	{
		XmlDocument doc = new XmlDocument();
		// With no resolver, LoadXml does not fetch external DTDs or entities that the document
		// references.
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);

		// XMLのRootを取得
		XmlElement root = doc.DocumentElement;

		// Only version 0.1 is handled; any other Version text leaves paths and positions unset.
		string version = root["Version"].InnerText;
		switch (version)
		{
		case "0.1":
			DecompressXmlVer_0_1(xml_text);
			break;
		}
	}

	/// <summary>
	/// Fills each MapData's m_MapBGPath and m_Poss by matching its gvg_map.map_bg_id against the id
	/// attribute of GVGMapBG and GVGMapLayout elements.
	/// </summary>
	private void DecompressXmlVer_0_1(string xml_text)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);

		// XMLのRootを取得
		XmlElement root = doc.DocumentElement;


		//共通利用関数_属性取得
		Func<XmlNode, string, string> GetXmlAttribute = (node, key) =>
		{
			// A missing attribute yields an empty string, which the TryParse calls below reject.
			return node.Attributes[key] == null ? string.Empty : node.Attributes[key].Value;
		};


		//----------------------------------------
		//読み込みマップ背景
		//id, path
		//====
		XmlNodeList map_bg_nodes = root.GetElementsByTagName("GVGMapBG");
		foreach (XmlNode bg_node in map_bg_nodes)
		{
			if (!bg_node.HasChildNodes)
				continue;

			int id;
			if (!int.TryParse(GetXmlAttribute(bg_node, "id"), out id))
				continue;

			// Several rounds can share a background id and then get the same path; a later element
			// with the same id overwrites it.
			MapData[] map_data = Array.FindAll(m_MapDatas, (x) => { return x.m_GvgSchedule.gvg_map.map_bg_id == id; });
			if (map_data == null)
				continue;
			
			foreach (var data in map_data)
			{
				var bundle_node = bg_node.SelectSingleNode("AssetBundle");
				if (bundle_node == null)
					continue;
				
				string path = GetXmlAttribute(bundle_node, "path");
				if (string.IsNullOrEmpty(path))
					continue;

				data.m_MapBGPath = path;
			}

			// Stops scanning once every round has a path.
			if (Array.TrueForAll(m_MapDatas, (x) => { return !string.IsNullOrEmpty(x.m_MapBGPath); }))
				break; //破
		}

		{
			XmlNodeList layout_nodes = root.GetElementsByTagName("GVGMapLayout");
			
			Debug.Log("layout1");
			
			Vector3[] default_pos = null;
			foreach (XmlNode layout_node in layout_nodes)
			{
				if (!layout_node.HasChildNodes)
					continue;
				
				int id;
				if (!int.TryParse(GetXmlAttribute(layout_node, "id"), out id))
					continue;
				
				// 基点のデフォルト場所
				if (id == -1)
				{
					// Only the first usable id -1 layout is kept, as the default for rounds with
					// no layout of their own.
					if (default_pos != null)
						continue;
					
					XmlNodeList base_nodes = layout_node.SelectNodes("Base");
					List<Vector3> positions = new List<Vector3>();
					foreach (XmlNode base_node in base_nodes)
					{
						// 基点を探す
						float x, y;
						// Coordinates are parsed with the invariant culture so a decimal point
						// reads the same under any device locale; a Base with a bad x or y is
						// dropped.
						if (!float.TryParse(GetXmlAttribute(base_node, "x"), NumberStyles.Float, CultureInfo.InvariantCulture, out x))
							continue;
						if (!float.TryParse(GetXmlAttribute(base_node, "y"), NumberStyles.Float, CultureInfo.InvariantCulture, out y))
							continue;
						
						positions.Add(new Vector3(x, y, 0));
					}
					
					if (positions.Count == 0)
						continue;
					
					default_pos = positions.ToArray();
					continue;
				}
				

				MapData[] map_data = Array.FindAll(m_MapDatas, (x) => { return x.m_GvgSchedule.gvg_map.map_bg_id == id; });
				if (map_data.Length == 0)
					continue;

				foreach (var data in map_data)
				{
					// 対象のMAPではない
					if (id != data.m_GvgSchedule.gvg_map.map_bg_id)
						continue;


					XmlNodeList base_nodes = layout_node.SelectNodes("Base");
					List<Vector3> positions = new List<Vector3>();
					foreach (XmlNode base_node in base_nodes)
					{
						// 基点を探す
						float x, y;
						if (!float.TryParse(GetXmlAttribute(base_node, "x"), NumberStyles.Float, CultureInfo.InvariantCulture, out x))
							continue;
						if (!float.TryParse(GetXmlAttribute(base_node, "y"), NumberStyles.Float, CultureInfo.InvariantCulture, out y))
							continue;
						
						positions.Add(new Vector3(x, y, 0));
					}
					
					if (positions.Count == 0)
						continue;

					Debug.Log("layout3");

					data.m_Poss = positions.ToArray();
				}

				// Stops once every round has positions; the default layout may then be left
				// unread, which is fine because no round needs it.
				if (Array.TrueForAll(m_MapDatas, (x) => { return x.m_Poss != null; }))
					break ; //破
			}


			// もし得られなかった位置は初期値を代入
			foreach (MapData data in m_MapDatas)
			{
				// A round with no matching layout takes the default, and stays null if the XML had
				// no default either.
				if (data.m_Poss == null)
				{
					data.m_Poss = default_pos;
				}
			}
		}
	}
}
