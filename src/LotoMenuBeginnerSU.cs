/*
 * Shows a lottery menu screen whose gacha group comes from a starting gacha ID.
 * GetInstance(gacha_id) stores that ID. Initialize finds the ID's group, picks the group's entries
 * of type 32 and 33, and starts loading a prefab for them. Begin then waits in a coroutine for the
 * loaded object and hands it both IDs. IsInitializeEnd reports when loading is done, and load
 * failures go to the asset bundle manager's retry window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class LotoMenuBeginnerSU : MenuBaseSingleton<LotoMenuBeginnerSU>
{
	private const string ASSET_PATH = "Prefabs/MyPage/Loto/LotoMenuBeginnerSU";
	[SerializeField]
	private AssetBundleLoadObject MyPrefabLoad;
	[SerializeField]
	private GameObject MyBalckBG;
	/// <summary>
	/// Written only by GetInstance(int); Initialize reads it to find the group.
	/// </summary>
	private int MyStartGachaID;
	private int MyGroupID;
	/// <summary>
	/// This and My10GachaID hold -1 when the group has no entry of the matching type, and are
	/// passed to the prefab as they are.
	/// </summary>
	private int My1GachaID;
	private int My10GachaID;
	private LotoBeginnerSUPrefab MyLotoBeginnerSUPrefab;
	public MenuManagerBase Manager
	{
		get
		{
			return LotoMenu.GetInstance();
		}
	}
	public override void Initialize()
	{
		base.Initialize();
		LotoMenuDataContainers.LotoData lotoData = null;
		// Takes the first entry with this id. With none, the error popup opens and setup stops
		// before the screen is activated or any load starts.
		lotoData = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => x.id == this.MyStartGachaID);
		if (lotoData == null)
		{
			PopupError.Open(null, null);
			return;
		}
		this.MyGroupID = lotoData.groupId;
		// Searches the whole group, so the start ID can be any member of it.
		lotoData = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => x.groupId == this.MyGroupID && x.type == 32);
		this.My1GachaID = -1;
		if (lotoData != null)
		{
			this.My1GachaID = lotoData.id;
		}
		lotoData = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => x.groupId == this.MyGroupID && x.type == 33);
		this.My10GachaID = -1;
		if (lotoData != null)
		{
			this.My10GachaID = lotoData.id;
		}
		base.gameObject.SetActive(true);
		// The component is only set by _Load, so once one is held a later Initialize skips
		// loading.
		if (this.MyLotoBeginnerSUPrefab == null)
		{
			// The first prefab entry matching either ID wins; with IDs 101 and -1 only an entry
			// with id 101 can match.
			LotoMenuDataContainers.LotoPrefab lotoPrefab = dataContainer.LotoPrefabs.Find((LotoMenuDataContainers.LotoPrefab x) => x.id == this.My1GachaID || x.id == this.My10GachaID);
			if (lotoPrefab != null)
			{
				this.MyPrefabLoad.Load(lotoPrefab.path, new Action<AssetBundleLoadBase>(this.CreateErrorAssetBundleWindow), false);
			}
			else
			{
				// With no matching prefab entry, the Load overload without a path is used.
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
		// The button key is the prefix plus the group, so group 3 gives BeginnerSU3.
		LotoMenu.GetInstance().GetTopParts().SetActiveButton("BeginnerSU" + this.MyGroupID.ToString());
		base.StartCoroutine(this._Load());
		// Advances the gacha tutorial only while the GachaTop flag is still unset.
		if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop))
		{
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
		}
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
		// Returning false while an alert window is open leaves the back action unhandled and keeps
		// this screen.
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
		// Starts hidden; Initialize activates it.
		base.gameObject.SetActive(false);
	}
	private IEnumerator _Load()
	{
		// Checks once per frame until the loader holds an object; the do-while always waits at
		// least one frame.
		do
		{
			yield return null;
		}
		while (this.MyPrefabLoad.hasObject == null);
		this.MyLotoBeginnerSUPrefab = this.MyPrefabLoad.hasObject.GetComponent<LotoBeginnerSUPrefab>();
		this.MyLotoBeginnerSUPrefab.StartUp(this.My1GachaID, this.My10GachaID);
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
	public static LotoMenuBeginnerSU GetInstance()
	{
		return LotoMenuBeginnerSU.GetInstance(-1);
	}
	public static LotoMenuBeginnerSU GetInstance(int gacha_id)
	{
		LotoMenuBeginnerSU instance = MenuBaseSingleton<LotoMenuBeginnerSU>.GetInstance(ASSET_PATH);
		// A value of -1 keeps the stored start ID, so the parameterless overload never resets it.
		if (gacha_id != -1)
		{
			instance.MyStartGachaID = gacha_id;
		}
		return instance;
	}
}
