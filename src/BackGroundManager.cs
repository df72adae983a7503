/*
 * Keeps one backdrop manager alive per scene and routes every static call through the instance
 * stored in _implemented, so the static methods need Awake to have run and the instance not yet
 * destroyed. Start runs LoadBG, which loads three asset bundles one after another under list
 * entries 0, 1 and 2, and isLoaded reports when all three are done. SetBG shows one fixed entry
 * and hides the rest and any downloaded backdrop. LoadSetBGAssetBundle downloads a prefab and
 * holds the copy hidden, and EnableBGAssetBundle then swaps it in as the shown backdrop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackGroundManager : MonoBehaviour
{
	/// <summary>
	/// Index order must match the BGType values and LoadBG's targets, and LoadBG needs at least
	/// three entries.
	/// </summary>
	[SerializeField]
	private List<GameObject> MyObjectList = new List<GameObject>();
	/// <summary>
	/// Index of the entry last chosen by SetBG; -1 means no fixed entry, which EnableBGAssetBundle
	/// also sets.
	/// </summary>
	private int m_PrevId = -1;

	/// <summary>
	/// The backdrops of MyObjectList by index: common, guild, summon.
	/// </summary>
	public enum BGType
	{
		MYPAGE = 0,
		MYPAGE_GUILD = 1,
		MYPAGE_LOTO = 2,
	}

	/// <summary>
	/// Awake claims this slot for the first instance, and OnDestroy frees it.
	/// </summary>
	private static BackGroundManager _implemented;
	private GameObject m_BGObj;
	/// <summary>
	/// Downloaded backdrop kept inactive until EnableBGAssetBundle promotes it to m_BGObj.
	/// </summary>
	private GameObject m_NextBGObj;
	private bool m_IsBGLoad = false;
	/// <summary>
	/// Handle of the pending download, passed to the error popup and cleared on success or error.
	/// </summary>
	private AssetBundleObjects m_AtlasAssetBundle;
	private AssetBundleLoadObject MyCommonBGLoader;
	private AssetBundleLoadObject MyGuildBGLoader;
	private AssetBundleLoadObject MyLotoBGLoader;
	/// <summary>
	/// Clears the slot only when this instance owns it, so destroying a duplicate in Awake does not
	/// unregister the live one.
	/// </summary>
	void OnDestroy()
	{
		if (_implemented == this)
		{
			_implemented = null;
		}
	}

	public static void SetBG(int id = (int)BGType.MYPAGE)
	{
		_implemented._SetBG(id);
	}

	public static void SetBG(BGType type)
	{
		SetBG((int)type);
	}

	public static void LoadSetBGAssetBundle(string path)
	{
		_implemented.LoadBGAssetBundle(path);
	}

	public static bool IsLoadSetBGAssetBundle()
	{
		return _implemented._IsLoadSetBGAssetBundle();
	}

	public static void EnableBGAssetBundle()
	{
		_implemented._EnableBGAssetBundle();
	}

	public static void EnableBG()
	{
		_implemented._Enable();
	}

	public static void DisableBG()
	{
		_implemented._Disable();
	}

	public static int GetPrevID()
	{
		return _implemented.m_PrevId;
	}

	public static bool isLoaded
	{
		get
		{
			return _implemented._isLoaded;
		}
	}

	public bool _isLoaded
	{
		get
		{
			// Reports false until Start has run LoadBG through to the last loader, since each loader
			// field stays null until its turn.
			return MyCommonBGLoader != null && MyCommonBGLoader.isEnd
				&& MyGuildBGLoader != null && MyGuildBGLoader.isEnd
				&& MyLotoBGLoader != null && MyLotoBGLoader.isEnd;
		}
	}

	void LoadBGAssetBundle(string path)
	{
		AssetBundleLoadAuto LoadAuto = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
		
		// Runs when the download completes. The this != null test uses Unity's overloaded
		// equality, so a destroyed manager ignores late results. The copy is parented at the local
		// origin with unit scale and left inactive.
		System.Action<Object> cb = (asset) =>
		{
			if (this != null && this.gameObject != null)
			{
				m_AtlasAssetBundle = null;
				GameObject bg_obj = (GameObject)GameObject.Instantiate(asset);
				m_IsBGLoad = true;
				if (bg_obj != null)
				{
					m_NextBGObj = bg_obj;
					m_NextBGObj.transform.parent = this.transform;
					m_NextBGObj.transform.localScale = Vector3.one;
					m_NextBGObj.transform.localPosition = Vector3.zero;
					m_NextBGObj.SetActive(false);
				}
			}
		};

		// The popup's retry action calls LoadBGAssetBundle again with the same path, which creates
		// a fresh loader.
		System.Action ErrorRetry = () =>
		{
			if (this.gameObject != null)
			{
				WaitIcon.Stop();
				PopupError.Open(m_AtlasAssetBundle, () => LoadBGAssetBundle(path));
				m_AtlasAssetBundle = null;
			}
		};

		// Cleared before starting, so IsLoadSetBGAssetBundle stays false until the callback runs.
		m_IsBGLoad = false;
		m_AtlasAssetBundle = LoadAuto.LoadStart(path, cb, ErrorRetry, false);
	}

	bool _IsLoadSetBGAssetBundle()
	{
		return m_IsBGLoad;
	}

	void _EnableBGAssetBundle()
	{
		// If nothing new is pending, the earlier downloaded backdrop is shown again. Resetting
		// m_PrevId lets a later SetBG with any id get past the same-id check.
		_Disable();
		if (m_NextBGObj != null)
		{
			if (m_BGObj != null)
			{
				Destroy(m_BGObj);
				m_BGObj = null;
			}
			m_BGObj = m_NextBGObj;
			m_NextBGObj = null;
		}
		if (m_BGObj != null)
		{
			m_BGObj.SetActive(true);
			m_PrevId = -1;
		}
	}

	void _SetBG(int id)
	{
		if(m_BGObj != null)
		{
			Global.SetActiveCompletion(m_BGObj, false);
		}

		// Example: with three entries, SetBG(3) hides the loaded backdrop and returns, leaving the
		// fixed entries as they were.
		if (id >= MyObjectList.Count)
		{
			return;
		}
		// Same id as current, still shown, does nothing, though the loaded backdrop was already
		// hidden above; after DisableBG it is shown again.
		if(m_PrevId == id && MyObjectList[id].activeSelf)
		{
			return;
		}
		// Must be stored before _Enable, which reads it to choose the entry to show.
		m_PrevId = id;
		_Enable();
	}

	void _Enable()
	{
		foreach (GameObject go in MyObjectList)
		{
			// Compares objects, not indices, so every list slot holding the chosen object is
			// shown.
			if (go == MyObjectList[m_PrevId])
			{
				Global.SetActiveCompletion(go, true);
			}
			else
			{
				Global.SetActiveCompletion(go, false);
			}
		}
		if (m_BGObj != null)
		{
			m_BGObj.SetActive(false);
		}
	}

	/// <summary>
	/// m_PrevId is kept, so EnableBG later shows the same entry again.
	/// </summary>
	void _Disable()
	{
		foreach (GameObject go in MyObjectList)
		{
			Global.SetActiveCompletion(go, false);
		}
		if (m_BGObj != null)
		{
			m_BGObj.SetActive(false);
		}
	}

	/// <summary>
	/// Each loader is added as a component and loads its bundle under one list entry, and the loop
	/// yields a frame at a time until isEnd. Bundles therefore load strictly in order, and a loader
	/// already created is skipped on a rerun.
	/// </summary>
	IEnumerator LoadBG()
	{
		// ボードを読み込む
		if (MyCommonBGLoader == null)
		{
			MyCommonBGLoader = this.gameObject.AddComponent<AssetBundleLoadObject>();
			MyCommonBGLoader.hasParent = MyObjectList[0];
			MyCommonBGLoader.Load("BackGround/asset_c_bg0", null, false);

			do
			{
				yield return null;
			}
			while (!MyCommonBGLoader.isEnd);
		}

		if (MyGuildBGLoader == null)
		{
			MyGuildBGLoader = this.gameObject.AddComponent<AssetBundleLoadObject>();
			MyGuildBGLoader.hasParent = MyObjectList[1];
			MyGuildBGLoader.Load("BackGround/asset_g_bg0", null, false);

			do
			{
				yield return null;
			}
			while (!MyGuildBGLoader.isEnd);
		}

		if (MyLotoBGLoader == null)
		{
			MyLotoBGLoader = this.gameObject.AddComponent<AssetBundleLoadObject>();
			MyLotoBGLoader.hasParent = MyObjectList[2];
			MyLotoBGLoader.Load("BackGround/asset_l_bg0", null, false);

			do
			{
				yield return null;
			}
			while (!MyLotoBGLoader.isEnd);
		}
	}

	void Awake()
	{
		if (_implemented != null) {
			// Removes only this component, leaving its game object in place.
			Destroy(this);
			return;
		}
		_implemented = this;

		m_PrevId = -1;
	}

	void Start ()
	{
		// Runs after Awake, so the instance is already registered when loading begins.
		StartCoroutine(LoadBG());
	}
}
