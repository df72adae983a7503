/*
 * Shows one page of up to twelve guild emblem icons for a slice of a data array and spreads their
 * loading over frames. Set creates the icons on first use, then binds entries from the given index
 * onward to icons in order and hides icons past the data end. Update then calls SetUserEmblemIcon
 * each frame, keeping up to three icons loading at once, until nothing is pending and m_AllLoadEnd
 * is set. Release unbinds and hides everything, making IsEmpty true. Awake must run before Set,
 * since it creates the lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildEmblemPage : MonoBehaviour
{
	public const string PrefabPath = "Prefabs/MyPage/Emblem/GuildEmblemPage";
	/// <summary>
	/// Slots per page, laid out as two rows of six.
	/// </summary>
	private const int PAGE_ICON_NUM = 12;

	private List<GuildEmblemIcon> m_ViewIcons;
	private List<GuildEmblemIcon> m_LoadingIcons;
	private LitJson.CalreTo.ClanEmblemContainer[] m_UserData;
	/// <summary>
	/// Index into m_UserData shown by the first icon.
	/// </summary>
	private int m_TopIndex;
	private bool m_AllLoadEnd;
	private System.Action<LitJson.CalreTo.ClanEmblemContainer> m_ParentAct;

	/// <summary>
	/// Creates only the missing icons, so later calls reuse them. ReleaseAward on each icon then
	/// clears its previous binding before Set rebinds it.
	/// </summary>
	private void NodeCreate()
	{
		// 必要なノードを生成(プレハブから取得)
		if (PAGE_ICON_NUM - m_ViewIcons.Count > 0)
		{
			GuildEmblemIcon Prefab = Resources.Load<GuildEmblemIcon>("Prefabs/MyPage/Emblem/GuildEmblemIcon");
			for (int i = m_ViewIcons.Count; i < PAGE_ICON_NUM; i++)
			{
				GuildEmblemIcon guild_emblem_icon = Instantiate(Prefab, Vector3.zero, Quaternion.identity) as GuildEmblemIcon;
				guild_emblem_icon.name = "EmblemIcon" + i;
				guild_emblem_icon.transform.parent = transform;
				guild_emblem_icon.transform.localScale = Vector3.one;

				// Example: i = 7 gives column 1, row 1, so x = -350 + 141 = -209 and y = 138 - 136
				// = 2.
				float _x = -350 + i % 6 * 141;
				float _y = 138 - i / 6 * 136;
				guild_emblem_icon.transform.localPosition = new Vector3(_x, _y, 0);
				guild_emblem_icon.gameObject.SetActive(false);
				m_ViewIcons.Add(guild_emblem_icon);
			}
		}

		// アイコンを準備
		foreach (GuildEmblemIcon Icon in m_ViewIcons)
		{
			Icon.ReleaseAward();
		}
	}

	/// <summary>
	/// user_data must be non-null because its Length is read. Example: with 30 entries and index
	/// 24, icons 0 to 5 show entries 24 to 29 and icons 6 to 11 are hidden.
	/// </summary>
	public void Set(LitJson.CalreTo.ClanEmblemContainer[] user_data, int index, System.Action<LitJson.CalreTo.ClanEmblemContainer> parent_act)
	{
		NodeCreate();

		m_UserData = user_data;
		m_TopIndex = index;
		m_ParentAct = parent_act;
		m_AllLoadEnd = false;
		int data_num = m_UserData.Length;

		for (int i = 0; i < m_ViewIcons.Count; i++)
		{
			GuildEmblemIcon guild_emblem_icon = m_ViewIcons[i];

			// データ無い場合は無効化
			if (m_TopIndex + i >= data_num)
			{
				guild_emblem_icon.gameObject.SetActive(false);
				continue;
			}
			guild_emblem_icon.gameObject.SetActive(true);

			LitJson.CalreTo.ClanEmblemContainer guild_emblem_data = m_UserData[m_TopIndex + i];
			// Captures this iteration's icon and entry, so each click reports its own entry.
			// m_ParentAct is read at click time, so after Release the parent call is skipped but
			// SetNewIcon(false) still runs.
			System.Action action = () =>
			{
				if (m_ParentAct != null)
				{
					m_ParentAct(guild_emblem_data);
				}
				guild_emblem_icon.SetNewIcon(false);
			};

			guild_emblem_icon.Set(guild_emblem_data, action, false);
		}
	}

	public void Release()
	{
		// 生成されているアイコンは解放して非表示
		foreach (GuildEmblemIcon Icon in m_ViewIcons)
		{
			Icon.ReleaseAward();
			Icon.gameObject.SetActive(false);
		}

		m_UserData = null;
		m_TopIndex = 0;
		m_ParentAct = null;
		m_AllLoadEnd = false;
		m_LoadingIcons.Clear();
	}

	/// <summary>
	/// True from Set until every bound icon has loaded, and false after Release.
	/// </summary>
	public bool IsLoading()
	{
		return !IsEmpty() && !m_AllLoadEnd;
	}

	public bool IsEmpty()
	{
		return (m_UserData == null);
	}

	// MonoBehaviorが生成されたときの処理
	void Awake()
	{
		m_ViewIcons = new List<GuildEmblemIcon>();
		m_LoadingIcons = new List<GuildEmblemIcon>();
		m_UserData = null;
		m_TopIndex = 0;
		m_ParentAct = null;
	}

	// ユーザーエンブレムの設定
	void SetUserEmblemIcon()
	{
		// ロード中リストからロード完了したものを削除
		for (int i = 0; i < m_LoadingIcons.Count; i++)
		{
			if (m_LoadingIcons[i].LoadEnd())
			{
				m_LoadingIcons.Remove(m_LoadingIcons[i]);
			}
		}
		int data_num = m_UserData.Length;

		for (int i = 0; i < m_ViewIcons.Count; i++)
		{
			// ロード中が３未満ならロードする
			if (m_LoadingIcons.Count >= 3)
			{
				return;
			}

			// 既にロードしているものは飛ばす
			if (m_ViewIcons[i].LoadEnd())
			{
				continue;
			}

			// データ無い場合は飛ばす
			if (m_TopIndex + i >= data_num)
			{
				continue;
			}

			// ここで初めて読み込み
			GuildEmblemIcon guild_emblem_icon = m_ViewIcons[i];
			guild_emblem_icon.Load();
			m_LoadingIcons.Add(guild_emblem_icon);
		}

		// ロード完了していない場合は飛ばす
		if (m_LoadingIcons.Count != 0)
		{
			return;
		}
		m_AllLoadEnd = true;
	}

	void Update()
	{
		// MonoBehaviorが生成されていないなら処理しない
		if (m_LoadingIcons == null)
		{
			return;
		}

		// ユーザーエンブレム情報がないなら処理しない
		if (IsEmpty())
		{
			return;
		}

		// ロード完了してたら処理しない
		if (m_AllLoadEnd)
		{
			return;
		}

		// ユーザーエンブレムの設定
		SetUserEmblemIcon();
	}
}
