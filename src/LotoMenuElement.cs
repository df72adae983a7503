/*
 * Shows a lottery menu screen built from a starting gacha ID. GetInstance(gacha_id) records the
 * ID. Initialize resolves its group, takes the group's entries of type 28 and 29, and starts
 * loading a prefab for them. Begin starts a coroutine that waits for the loaded object, gives it
 * both IDs, and sets the title plate and shop bar. hasAtlas exposes the loaded prefab's atlas, and
 * any load failure opens the asset bundle retry window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class LotoMenuElement : MenuBaseSingleton<LotoMenuElement>
{
	private const string ASSET_PATH = "Prefabs/MyPage/Loto/LotoMenuElement";
	[SerializeField]
	private AssetBundleLoadObject MyPrefabLoad;
	[SerializeField]
	private GameObject MyBalckBG;
	private int MyStartGachaID;
	private int MyGroupID;
	private int My1GachaID;
	/// <summary>
	/// My1GachaID and this field stay -1 when the group lacks the matching type; the prefab
	/// receives them unchanged.
	/// </summary>
	private int My10GachaID;
	private LotoElementPrefab MyLotoElementPrefab;
	public MenuManagerBase Manager
	{
		get
		{
			return LotoMenu.GetInstance();
		}
	}
	/// <summary>
	/// Returns null until _Load has stored the prefab component.
	/// </summary>
	public UIAtlas hasAtlas
	{
		get
		{
			if (this.MyLotoElementPrefab != null)
			{
				return this.MyLotoElementPrefab.hasAtlas;
			}
			return null;
		}
	}
	public override void Initialize()
	{
		base.Initialize();
		LotoMenuDataContainers.LotoData lotoData = null;
		// The first entry whose id matches is used. If none matches, an error popup opens and the
		// method returns with the screen inactive and nothing loading.
		lotoData = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => x.id == this.MyStartGachaID);
		if (lotoData == null)
		{
			PopupError.Open(null, null);
			return;
		}
		this.MyGroupID = lotoData.groupId;
		// Matches on group and type, not on the start entry itself, so any member of the group
		// resolves to the same pair of IDs.
		lotoData = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => x.groupId == this.MyGroupID && x.type == 28);
		this.My1GachaID = -1;
		if (lotoData != null)
		{
			this.My1GachaID = lotoData.id;
		}
		lotoData = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => x.groupId == this.MyGroupID && x.type == 29);
		this.My10GachaID = -1;
		if (lotoData != null)
		{
			this.My10GachaID = lotoData.id;
		}
		base.gameObject.SetActive(true);
		if (this.MyLotoElementPrefab == null)
		{
			// Takes the first prefab entry whose id equals either gacha ID; a -1 ID matches only
			// an entry with id -1.
			LotoMenuDataContainers.LotoPrefab lotoPrefab = dataContainer.LotoPrefabs.Find((LotoMenuDataContainers.LotoPrefab x) => x.id == this.My1GachaID || x.id == this.My10GachaID);
			if (lotoPrefab != null)
			{
				this.MyPrefabLoad.Load(lotoPrefab.path, new Action<AssetBundleLoadBase>(this.CreateErrorAssetBundleWindow), false);
			}
			else
			{
				// Used when no prefab entry matches, calling Load without a path.
				this.MyPrefabLoad.Load(new Action<AssetBundleLoadBase>(this.CreateErrorAssetBundleWindow), false);
			}
		}
	}
	public override bool IsInitializeEnd()
	{
		return this.MyPrefabLoad == null || this.MyPrefabLoad.isEnd;
	}
	public override void Begin()
	{
		// Selects the top button named by prefix and group, so group 7 gives Element7.
		LotoMenu.GetInstance().GetTopParts().SetActiveButton("Element" + this.MyGroupID.ToString());
		base.StartCoroutine(this._Load());
	}
	public override void Terminate()
	{
		base.Terminate();
	}
	public override void End()
	{
		base.End();
		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
		base.gameObject.SetActive(false);
	}
	public override bool Prev()
	{
		// An open alert window blocks going back by returning false.
		if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
	protected override void Awake()
	{
		base.Awake();
		// Kept inactive until Initialize turns it on.
		base.gameObject.SetActive(false);
	}
	private IEnumerator _Load()
	{
		// Yields one frame per check and always waits at least one frame before reading the loaded
		// object.
		do
		{
			yield return null;
		}
		while (this.MyPrefabLoad.hasObject == null);
		this.MyLotoElementPrefab = this.MyPrefabLoad.hasObject.GetComponent<LotoElementPrefab>();
		this.MyLotoElementPrefab.StartUp(this.My1GachaID, this.My10GachaID);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(delegate
		{
			MyPageTransControl.Instance.Trans("ShopMenu", null);
		});
		yield break;
	}
	private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
	{
		Global.assetBundleManager.AddRetryList(assetBundleLoad);
		Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, delegate
		{
		});
	}
	public static LotoMenuElement GetInstance()
	{
		return LotoMenuElement.GetInstance(-1);
	}
	public static LotoMenuElement GetInstance(int gacha_id)
	{
		LotoMenuElement instance = MenuBaseSingleton<LotoMenuElement>.GetInstance(ASSET_PATH);
		// The -1 sentinel leaves the earlier start ID in place.
		if (gacha_id != -1)
		{
			instance.MyStartGachaID = gacha_id;
		}
		return instance;
	}
}
