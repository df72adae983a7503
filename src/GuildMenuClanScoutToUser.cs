/*
 * Lists the users waiting for a guild invitation and lets the guild master invite one or open that
 * user's profile. Initialize requests the list, filtered by the guild's plan (0 when ClanTop is
 * null), and stores it in dataContainer.ClanScoutUserList. IsInitializeEnd waits for that reply.
 * Begin builds one row per user from the stored list and shows objectOFF when the list is empty.
 * End destroys the rows.
 */
using System;
using System.Collections.Generic;
using CalreTo;
using CalreTo.SummonRoad;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;

//ギルドからユーザーを勧誘するメニュー
//勧誘を待っているユーザーを一覧し、ギルドマスターが勧誘を送る
public class GuildMenuClanScoutToUser : MenuBaseSingleton<GuildMenuClanScoutToUser>
{
	#region フィールド
	const float NodeHeight = 150f;  //ノードの高さ
	[SerializeField]
	ScoutUserNode m_NodePrefab;     //ユーザーノードのプレハブ
	[SerializeField]
	Transform m_NodePivot;          //ノードを並べる親
	[SerializeField]
	UIScrollView m_ScrollView;      //一覧のScrollView
	[SerializeField]
	GameObject objectOFF;           //勧誘待ちのユーザーがいないときに表示する
	List<ScoutUserNode> m_Nodes = new List<ScoutUserNode>(); //ユーザーノード
	bool m_IsGetScoutUser;          //勧誘待ちユーザーを取得したかどうか
	#endregion

	#region プレハブ生成
	//プレハブデータ取得用
	public static GuildMenuClanScoutToUser GetInstance()
	{
		return MenuBaseSingleton<GuildMenuClanScoutToUser>.GetInstance("Prefabs/MyPage/Guild/GuildScoutToUserMenu");
	}
	public override MenuManagerBase Manager { get { return GuildMenu.GetInstance(); } }
	protected override void Awake()
	{
		base.Awake();

		// 初期化
		this.gameObject.SetActive(false);
	}
	#endregion

	// 勧誘待ちユーザーの取得
	void GetScoutUser()
	{
		m_IsGetScoutUser = false;

		// Declared before assignment so the lambda can hand itself to PopupError.GetHandler.
		Action get_scout_user = null;
		get_scout_user = () =>
		{
			// ウエイトアイコン開始
			WaitIcon.Go(AppCoroutine.WAIT_ICON_APPEAR_TIME);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetScoutUserList(
					// The guild's own policy filters the users who hope for such a guild.
					dataContainer.ClanTop != null ? dataContainer.ClanTop.plan : 0,
					(getScoutUserListRes) =>
					{
						Debug.Log("GetScoutUserList Complete.\n");

						// A null list is stored as an empty array, so an empty reply still yields
						// a valid list.
						if (getScoutUserListRes.UserList != null)
						{
							dataContainer.ClanScoutUserList = getScoutUserListRes.UserList.ToArray();
						}
						else
						{
							dataContainer.ClanScoutUserList = new ClanScoutUserListContainer[0];
						}

						dataContainer.Cm.finish();

						// ウエイトアイコン停止
						WaitIcon.Stop();
						// The flag is set only in the reply handler, so after an error
						// IsInitializeEnd keeps returning false.
						m_IsGetScoutUser = true;
					},
					PopupError.GetHandler(get_scout_user),
					() =>
					{
						//キャンセル時の処理
					},
					WaitIcon.Progress
				)
			);
		};
		// 一発取得
		get_scout_user();
	}

	// 初期化
	public override void Initialize()
	{
		GetScoutUser();
	}

	// 初期化が終わったか
	public override bool IsInitializeEnd()
	{
		if (!m_IsGetScoutUser) { return false; }
		return base.IsInitializeEnd();
	}

	// メニューのアクティブ状態が切り替わったとき
	public override void Begin()
	{
		this.gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Scout);
		BackGroundManager.SetBG(BackGroundManager.BGType.MYPAGE_GUILD);
		MenuStatusBar.GetInstance().SetReturnBar(() =>
		{
			MyPageTransControl.Instance.Back();
		});

		SetNodes();

		if (m_ScrollView != null)
		{
			m_ScrollView.ResetPosition();
		}
	}

	// ユーザーノードを並べる
	void SetNodes()
	{
		// The list falls back to empty when no fetch has stored one.
		ClanScoutUserListContainer[] user_list = dataContainer.ClanScoutUserList ?? new ClanScoutUserListContainer[0];

		if (objectOFF != null)
		{
			// objectOFF is visible exactly when there are no users to show.
			objectOFF.SetActive(user_list.Length == 0);
		}

		// 足りない分だけノードを作る
		for (int i = m_Nodes.Count; i < user_list.Length; ++i)
		{
			ScoutUserNode node = (ScoutUserNode)Instantiate(m_NodePrefab);
			// Unity keeps the world transform when parent is set, so the scale is reset to one
			// under the new parent.
			node.transform.parent = (m_NodePivot != null) ? m_NodePivot : this.transform;
			node.transform.localScale = Vector3.one;
			// Rows are laid out downward at a fixed height per user.
			node.transform.localPosition = new Vector3(0, -NodeHeight * i, 0);
			m_Nodes.Add(node);
		}

		for (int i = 0; i < m_Nodes.Count; ++i)
		{
			// Surplus rows are hidden and kept for reuse.
			if (i >= user_list.Length)
			{
				m_Nodes[i].gameObject.SetActive(false);
				continue;
			}

			// A per-row copy, so each button acts on its own user.
			ClanScoutUserListContainer user = user_list[i];
			m_Nodes[i].gameObject.SetActive(true);
			// The first callback opens the invitation popup for this user. The second plays the
			// tap sound and opens the user's profile.
			m_Nodes[i].Set(user,
				() =>
				{
					// 勧誘
					new PopupGuildSolicitation.Builder()
						.setUserId(user.user_id)
						.setName(user.name)
						.open();
				},
				() =>
				{
					// プロフィールへ
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans("OtherProfileMenuID", user.user_id);
				});
		}
	}

	//メニューが非アクティブになるとき
	public override void Terminate()
	{
	}

	//メニューの終了時の処理
	public override void End()
	{
		// Destroying every row means the next Begin starts from an empty list of rows.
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
		// With a popup open, this returns false so the popup handles the back key.
		if (PopupBase.PopupBaseTotal() == 0)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}
}
