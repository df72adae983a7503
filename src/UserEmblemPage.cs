/*
 * Shows one page of up to twelve user emblem icons for a slice of a data array and loads them a
 * few at a time over frames. Set creates the icons on first use, binds entries from the given
 * index onward to icons in order and hides icons past the data end. Update calls SetUserEmblemIcon
 * each frame, keeping up to three loads pending, until none remain and m_AllLoadEnd is set.
 * Release unbinds and hides all icons, making IsEmpty true. Awake must run before Set, since it
 * creates the lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserEmblemPage : MonoBehaviour
{
	public const string PrefabPath = "Prefabs/MyPage/Emblem/UserEmblemPage";
	/// <summary>
	/// Slots per page, laid out as three rows of four.
	/// </summary>
	private const int PAGE_ICON_NUM = 12;

	private List<UserEmblemIcon> m_ViewIcons;
	private List<UserEmblemIcon> m_LoadingIcons;
	private LitJson.CalreTo.UserEmblemContainer[] m_UserData;
	/// <summary>
	/// Index into m_UserData shown by the first icon.
	/// </summary>
	private int m_TopIndex;
	private bool m_AllLoadEnd;
	private System.Action<LitJson.CalreTo.UserEmblemContainer> m_ParentAct;

	/// <summary>
	/// Creates only the icons not yet made, so repeat calls reuse them. ReleaseAward then clears
	/// each icon's old binding before Set rebinds it.
	/// </summary>
	private void NodeCreate()
	{
		// 必要なノードを生成(プレハブから取得)
		if (PAGE_ICON_NUM - m_ViewIcons.Count > 0)
		{
			UserEmblemIcon Prefab = Resources.Load<UserEmblemIcon>("Prefabs/MyPage/Emblem/UserEmblemIcon");
			for (int i = m_ViewIcons.Count; i < PAGE_ICON_NUM; i++)
			{
				UserEmblemIcon user_emblem_icon = Instantiate(Prefab, Vector3.zero, Quaternion.identity) as UserEmblemIcon;
				user_emblem_icon.name = "EmblemIcon" + i;
				user_emblem_icon.transform.parent = transform;
				user_emblem_icon.transform.localScale = Vector3.one;

				// Example: i = 5 gives column 1, row 1, so x = -312 + 210 = -102 and y = 160 - 90
				// = 70.
				float _x = -312 + i % 4 * 210;
				float _y = 160 - i / 4 * 90;
				user_emblem_icon.transform.localPosition = new Vector3(_x, _y, 0);
				user_emblem_icon.gameObject.SetActive(false);
				m_ViewIcons.Add(user_emblem_icon);
			}
		}

		// アイコンを準備
		foreach (UserEmblemIcon Icon in m_ViewIcons)
		{
			Icon.ReleaseAward();
		}
	}

	/// <summary>
	/// user_data must be non-null because its Length is read. Example: with 14 entries and index
	/// 12, icons 0 and 1 show entries 12 and 13, and icons 2 to 11 are hidden.
	/// </summary>
	public void Set(LitJson.CalreTo.UserEmblemContainer[] user_data, int index, System.Action<LitJson.CalreTo.UserEmblemContainer> parent_act)
	{
		NodeCreate();

		m_UserData = user_data;
		m_TopIndex = index;
		m_ParentAct = parent_act;
		m_AllLoadEnd = false;
		int data_num = m_UserData.Length;

		for (int i = 0; i < m_ViewIcons.Count; i++)
		{
			UserEmblemIcon user_emblem_icon = m_ViewIcons[i];

			// データ無い場合は無効化
			if (m_TopIndex + i >= data_num)
			{
				user_emblem_icon.gameObject.SetActive(false);
				continue;
			}
			user_emblem_icon.gameObject.SetActive(true);

			LitJson.CalreTo.UserEmblemContainer user_emblem_data = m_UserData[m_TopIndex + i];
			// Captures this iteration's icon and entry. m_ParentAct is read at click time, so
			// after Release only SetNewIcon(false) runs.
			System.Action action = () =>
			{
				if (m_ParentAct != null)
				{
					m_ParentAct(user_emblem_data);
				}
				user_emblem_icon.SetNewIcon(false);
			};

			user_emblem_icon.Set(user_emblem_data, action, false);
		}
	}

	public void Release()
	{
		// 生成されているアイコンは解放して非表示
		foreach (UserEmblemIcon Icon in m_ViewIcons)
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
		m_ViewIcons = new List<UserEmblemIcon>();
		m_LoadingIcons = new List<UserEmblemIcon>();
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
			UserEmblemIcon user_emblem_icon = m_ViewIcons[i];
			user_emblem_icon.Load();
			m_LoadingIcons.Add(user_emblem_icon);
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
