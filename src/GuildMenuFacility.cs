/*
 * Lists the guild facilities and lets the player spend orbs to supply mana to one. Initialize
 * requests the facility list and the orb count into dataContainer, and IsInitializeEnd waits for
 * that reply. Begin shows the orb count and one row per facility. A row's callback passes its
 * equip_id and the chosen amount to Contribution. Contribution sends them to the server, stores
 * the new list and orb count on success, shows a result popup and redraws the rows through
 * SetNodes. End destroys the rows.
 */
using System;
using System.Collections.Generic;
using CalreTo;
using CalreTo.SummonRoad;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;

//ギルド施設メニュー
//施設（クラン装備）を一覧し、オーブを消費して魔力を供給する
public class GuildMenuFacility : MenuBaseSingleton<GuildMenuFacility>
{
	#region フィールド
	const float NodeHeight = 150f;  //ノードの高さ
	[SerializeField]
	FacilityNode m_NodePrefab;      //施設ノードのプレハブ
	[SerializeField]
	Transform m_NodePivot;          //ノードを並べる親
	[SerializeField]
	UILabel m_PocketMoney;          //所持オーブ
	List<FacilityNode> m_Nodes = new List<FacilityNode>(); //施設ノード
	bool m_IsGetClanEquip;          //施設情報を取得したかどうか
	#endregion

	#region プレハブ生成
	//プレハブデータ取得用
	public static GuildMenuFacility GetInstance()
	{
		return MenuBaseSingleton<GuildMenuFacility>.GetInstance("Prefabs/MyPage/Guild/GuildFacilityMenu");
	}
	public override MenuManagerBase Manager { get { return GuildMenu.GetInstance(); } }
	protected override void Awake()
	{
		base.Awake();

		// 初期化
		this.gameObject.SetActive(false);
	}
	#endregion

	// 施設情報の取得
	void GetClanEquip()
	{
		m_IsGetClanEquip = false;

		// Declared first so the request lambda can hand itself to PopupError.GetHandler.
		Action get_clan_equip = null;
		get_clan_equip = () =>
		{
			// ウエイトアイコン開始
			WaitIcon.Go(AppCoroutine.WAIT_ICON_APPEAR_TIME);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetClanEquip(
					(getClanEquipRes) =>
					{
						Debug.Log("GetClanEquip Complete.\n");

						// If EquipList is null, the earlier ClanEquipList is kept. The orb count
						// is overwritten with GjAmount regardless.
						if (getClanEquipRes.EquipList != null)
						{
							dataContainer.ClanEquipList = getClanEquipRes.EquipList.ToArray();
						}
						dataContainer.UserBase.orb = getClanEquipRes.GjAmount;

						dataContainer.Cm.finish();

						// ウエイトアイコン停止
						WaitIcon.Stop();
						// Set only on reply, so a failed request keeps IsInitializeEnd false.
						m_IsGetClanEquip = true;
					},
					PopupError.GetHandler(get_clan_equip),
					() =>
					{
						//キャンセル時の処理
					},
					WaitIcon.Progress
				)
			);
		};
		// 一発取得
		get_clan_equip();
	}

	// 魔力供給
	void Contribution(int equip_id, int value)
	{
		Action contribution = null;
		// Same pattern as the fetch: the lambda hands itself to the error handler.
		contribution = () =>
		{
			// ウエイトアイコン開始
			WaitIcon.Go(AppCoroutine.WAIT_ICON_APPEAR_TIME);
			dataContainer.Cm.setTask(
				dataContainer.Con.ContributionClanEquip(
					equip_id,
					value,
					(res) =>
					{
						Debug.Log("ContributionClanEquip Complete.\n");
						Debug.Log("Rescode. " + res.Rescode);

						dataContainer.Cm.finish();

						// ウエイトアイコン停止
						WaitIcon.Stop();

						var msg = new PopupMessage.Builder();
						// Only rescode 0 updates the facility list and orbs; any other code leaves
						// the old data shown.
						if (res.Rescode == 0)
						{
							if (res.EquipList != null)
							{
								dataContainer.ClanEquipList = res.EquipList.ToArray();
							}
							dataContainer.UserBase.orb = res.GjAmount;
							msg.setTitle("完了").setText("魔力を供給しました。");
						}
						else
						{
							msg.setText("魔力の供給に失敗しました。");
						}
						msg.addButton(PopupButton.typeClose, null);
						// The popup opens, then SetNodes redraws the list on both outcomes. It
						// reuses the existing rows, so the redraw also refreshes the orb label.
						msg.open();

						// 表示更新
						SetNodes();
					},
					PopupError.GetHandler(contribution),
					() =>
					{
						// キャンセルのコールバック.
					},
					WaitIcon.Progress
				)
			);
		};
		contribution();
	}

	// 初期化
	public override void Initialize()
	{
		GetClanEquip();
	}

	// 初期化が終わったか
	public override bool IsInitializeEnd()
	{
		if (!m_IsGetClanEquip) { return false; }
		return base.IsInitializeEnd();
	}

	// メニューのアクティブ状態が切り替わったとき
	public override void Begin()
	{
		this.gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Facility);
		BackGroundManager.SetBG(BackGroundManager.BGType.MYPAGE_GUILD);
		MenuStatusBar.GetInstance().SetReturnBar(() =>
		{
			MyPageTransControl.Instance.Back();
		});

		SetNodes();
	}

	// 施設ノードを並べる
	void SetNodes()
	{
		if (m_PocketMoney != null)
		{
			// The label shows the orb count stored by the last fetch or successful supply.
			m_PocketMoney.text = "所持オーブ : " + dataContainer.UserBase.orb;
		}

		// With no stored list, an empty array is used and every row is hidden.
		ClanEquipContainer[] equip_list = dataContainer.ClanEquipList ?? new ClanEquipContainer[0];

		// 足りない分だけノードを作る
		for (int i = m_Nodes.Count; i < equip_list.Length; ++i)
		{
			// New rows are made only past those that already exist. For example, a fifth facility
			// gets its row at y -600.
			FacilityNode node = (FacilityNode)Instantiate(m_NodePrefab);
			node.transform.parent = (m_NodePivot != null) ? m_NodePivot : this.transform;
			node.transform.localScale = Vector3.one;
			// Rows are laid out downward at a fixed height per facility.
			node.transform.localPosition = new Vector3(0, -NodeHeight * i, 0);
			m_Nodes.Add(node);
		}

		for (int i = 0; i < m_Nodes.Count; ++i)
		{
			// Surplus rows are hidden, not destroyed.
			if (i >= equip_list.Length)
			{
				m_Nodes[i].gameObject.SetActive(false);
				continue;
			}

			// A per-row copy, so each window reports its own facility.
			int equip_id = equip_list[i].equip_id;
			m_Nodes[i].gameObject.SetActive(true);
			// The node's callback supplies only the amount; the row's equip_id is added here.
			m_Nodes[i].Set(equip_list[i], (value) => { Contribution(equip_id, value); });
		}
	}

	//メニューが非アクティブになるとき
	public override void Terminate()
	{
	}

	//メニューの終了時の処理
	public override void End()
	{
		// Every row is destroyed, so the next Begin rebuilds them.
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
		// An open popup keeps the back key, and this returns false.
		if (PopupBase.PopupBaseTotal() == 0)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}
}
