/*
 * Draws the player's LP gauge next to a raid button. The raid UI atlas comes from an asset bundle;
 * until it arrives Update only polls that load. After that, each frame refreshes the LP numbers
 * and gauge and derives a raid state from dataContainer.CommonRaidInfo. Both refreshes compare
 * against the last drawn value and redraw only on change, and Initialize resets those caches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

public class LPGuageRaidButton : MonoBehaviour
{
	enum RaidState
	{
		NON,
		MY_BOSS,
		OTHER_BOSS_NEW,
		OTHER_BOSS,
	}

	/// <summary>
	/// Last applied state; ButtonObjectUpdate skips its work while the state is unchanged.
	/// </summary>
	RaidState m_PrevState = RaidState.NON;

	/// <summary>
	/// Bar width in pixels at 100% LP.
	/// </summary>
	const int GaugeWidth = 167;
	[SerializeField]
	Transform m_Pivot;
	[SerializeField]
	List<UISprite> m_RaidAtlasSprites = new List<UISprite>();
	[SerializeField]
	List<UISprite> m_Sprites = new List<UISprite>();
	[SerializeField]
	List<AtlasNumber> m_AtlasNumbers = new List<AtlasNumber>();

	[SerializeField]
	OnClickCallAction m_Click;

	[SerializeField]
	Animator m_MyBossAnim;

	UIAtlas m_RaidAtlas;
	int m_PrevHp;


	int obj_load_no = Global.LoadInitialValue;
	AssetBundleObjects m_RaidAtlasObjects;

	public void SetClick(Action click)
	{
		m_Click.m_Action = click;
	}

	/// <summary>
	/// Priority is own bosses, then new help requests, then other help requests. With no raid info,
	/// or all counts zero, the whole object is deactivated, which also stops its Update.
	/// </summary>
	void ViewUpdate()
	{
		RaidState current = RaidState.NON;
		if (dataContainer.CommonRaidInfo != null)
		{
			if (dataContainer.CommonRaidInfo.num_boss_self > 0)
			{
				//マイボス
				current = RaidState.MY_BOSS;
			}
			else if (dataContainer.CommonRaidInfo.num_boss_help_first > 0)
			{
				//他ボス
				current = RaidState.OTHER_BOSS_NEW;
			}
			else if (dataContainer.CommonRaidInfo.num_boss_help > 0)
			{
				//他ボス
				current = RaidState.OTHER_BOSS;
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
		ButtonObjectUpdate(current);
	}

	/// <summary>
	/// Returns on an unchanged state, so the new-request count on m_AtlasNumbers[2] refreshes only
	/// when the state changes. MY_BOSS plays ON, both help states play OFF, and NON plays Neutral
	/// and hides the pivot.
	/// </summary>
	void ButtonObjectUpdate(RaidState current)
	{
		if (current == m_PrevState)
		{
			return;
		}

		m_PrevState = current;

		if (m_PrevState == RaidState.MY_BOSS)
		{
			m_Pivot.gameObject.SetActive(true);
			var state = m_MyBossAnim.GetCurrentAnimatorStateInfo(0);
			if (!state.IsName("ON"))
			{
				m_MyBossAnim.Play("ON", -1, 0.0f);
			}
			if(dataContainer.CommonRaidInfo.num_boss_help_first > 0)
			{
				m_Sprites[2].gameObject.SetActive(true);
				m_AtlasNumbers[2].m_Value = dataContainer.CommonRaidInfo.num_boss_help_first;
			}
			else
			{
				m_Sprites[2].gameObject.SetActive(false);
			}
		}
		else if (m_PrevState == RaidState.OTHER_BOSS)
		{
			m_Pivot.gameObject.SetActive(true);
			var state = m_MyBossAnim.GetCurrentAnimatorStateInfo(0);
			if (!state.IsName("OFF"))
			{
				m_MyBossAnim.Play("OFF", -1, 0.0f);
			}
			if(dataContainer.CommonRaidInfo.num_boss_help_first > 0)
			{
				m_Sprites[2].gameObject.SetActive(true);
				m_AtlasNumbers[2].m_Value = dataContainer.CommonRaidInfo.num_boss_help_first;
			}
			else
			{
				m_Sprites[2].gameObject.SetActive(false);
			}
		}
		else if (m_PrevState == RaidState.OTHER_BOSS_NEW)
		{
			m_Pivot.gameObject.SetActive(true);
			var state = m_MyBossAnim.GetCurrentAnimatorStateInfo(0);
			if (!state.IsName("OFF"))
			{
				m_MyBossAnim.Play("OFF", -1, 0.0f);
			}
			if(dataContainer.CommonRaidInfo.num_boss_help_first > 0)
			{
				m_Sprites[2].gameObject.SetActive(true);
				m_AtlasNumbers[2].m_Value = dataContainer.CommonRaidInfo.num_boss_help_first;
			}
			else
			{
				m_Sprites[2].gameObject.SetActive(false);
			}
		}
		else
		{
			var state = m_MyBossAnim.GetCurrentAnimatorStateInfo(0);
			if (!state.IsName("Neutral"))
			{
				m_MyBossAnim.Play("Neutral", -1, 0.0f);
			}
			m_Sprites[2].gameObject.SetActive(false);
			m_Pivot.gameObject.SetActive(false);
		}
	}

	public void Initialize()
	{
		LoadRaidAtlas();
		// -1 differs from any non-negative hp, so the next LPUpdate redraws.
		m_PrevHp = -1;

		m_Pivot.gameObject.SetActive(false);
		m_PrevState = RaidState.NON;

		if (IsInitialize())
		{
			LPUpdate();
			ViewUpdate();
		}
	}

	void LoadRaidAtlas()
	{
		// Starts a load only when neither the atlas nor a pending handle exists, so repeated
		// Initialize calls share one load.
		if (m_RaidAtlas == null && m_RaidAtlasObjects == null)
		{
			string bundleName = "Event/Raid/Raid_UI";
			obj_load_no = Global.assetBundleManager.Load(bundleName, null, false);
			m_RaidAtlasObjects = Global.assetBundleManager.Get(obj_load_no);
		}
	}

	public bool IsInitialize()
	{
		if (m_RaidAtlas == null)
			return false;

		return true;
	}

	void Update()
	{
		if (!IsInitialize())
		{
			AssetBundleLoadUpdate();
		}
		else
		{
			LPUpdate();
			ViewUpdate();
		}
	}

	void AssetBundleLoadUpdate()
	{
		if (m_RaidAtlas != null)
		{
			return;
		}
		if (m_RaidAtlasObjects == null)
		{
			return;
		}

		if (m_RaidAtlasObjects.isError)
		{
			WaitIcon.Stop();

			// The retry clears the handle first, because LoadRaidAtlas starts nothing while a
			// handle is held.
			Action code = () =>
				{
					m_RaidAtlasObjects = null;
					LoadRaidAtlas();
				};

			PopupError.Open(m_RaidAtlasObjects, code);
			return;
		}

		if (!m_RaidAtlasObjects.isDone)
		{
			return;
		}

		// After this, every sprite in m_RaidAtlasSprites uses the atlas and IsInitialize turns
		// true, switching Update to LPUpdate and ViewUpdate.
		GameObject go = (GameObject)m_RaidAtlasObjects.Object[0].asset;
		Global.assetBundleManager.Unload(obj_load_no);
		m_RaidAtlas = go.GetComponent<UIAtlas>();

		for (int i = 0; i < m_RaidAtlasSprites.Count; i++)
		{
			m_RaidAtlasSprites[i].atlas = m_RaidAtlas;
		}

		m_Pivot.gameObject.SetActive(true);
	}

	void LPUpdate()
	{
		if (dataContainer.UserBase == null)
		{
			return;
		}

		// Only hp is compared, so a change to max_hp alone shows at the next hp change.
		if (m_PrevHp == (int)dataContainer.UserBase.hp)
		{
			return;
		}

		m_AtlasNumbers[0].m_Value = (int)dataContainer.UserBase.hp;
		m_AtlasNumbers[1].m_Value = (int)dataContainer.UserBase.max_hp;
		m_PrevHp = (int)dataContainer.UserBase.hp;

		// m_Sprites[1] goes at the max number's x minus that number's width, and the hp number a
		// further m_Sprites[1].width to the left.
		Vector3 pos = m_AtlasNumbers[1].transform.localPosition;
		pos.x -= m_AtlasNumbers[1].Width;
		m_Sprites[1].gameObject.transform.localPosition = pos;
		pos.x -= m_Sprites[1].width;
		m_AtlasNumbers[0].gameObject.transform.localPosition = pos;

		int max_lp = (int)dataContainer.UserBase.max_hp;
		// Clamping to 1 avoids division by zero when max_hp is 0.
		if (max_lp < 1) { max_lp = 1; }

		// Above 100%, meaning hp over max_hp, the hp digits turn yellow and the bar turns red at
		// full width.
		float ratio = (m_PrevHp * 100f) / max_lp;
		if (ratio > 100)
		{
			foreach (Transform tr in m_AtlasNumbers[0].transform)
			{
				tr.GetComponent<UISprite>().color = Color.yellow;
			}
		}
		else
		{
			foreach (Transform tr in m_AtlasNumbers[0].transform)
			{
				tr.GetComponent<UISprite>().color = Color.white;
			}
		}

		{
			// ratio is truncated before scaling: hp 1 of 3 gives 33, and 167 * 33 / 100 = 55.
			// Below the sprite's minWidth the bar is hidden; above 100% the width is capped at
			// 167.
			int width = (GaugeWidth * (int)(ratio) / 100);
			if (width < m_Sprites[0].minWidth)
			{
				m_Sprites[0].gameObject.SetActive(false);
			}
			else
			{
				if (ratio > 100)
				{
					m_Sprites[0].spriteName = "tx_c_gage_frame_gage_rd";
					width = GaugeWidth;
				}
				else
				{
					m_Sprites[0].spriteName = "tx_c_gage_frame_gage_gr";
				}
				m_Sprites[0].gameObject.SetActive(true);
			}
			m_Sprites[0].width = width;
		}
	}
}
