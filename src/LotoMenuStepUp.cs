/*
 * Drives the step-up summon menu. Initialize maps the starting gacha id to its group, finds that
 * group's StepUp and StepUp10 gacha ids (-1 when absent), and starts loading a layout prefab
 * through MyPrefabLoad. IsInitializeEnd waits for that loader. Begin then starts a coroutine that
 * waits until the loaded object exists and hands both ids to its LotoStepUpPrefab. Prev lets that
 * prefab handle back input before leaving the menu.
 */
using UnityEngine;
using System.Collections;
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using System.Collections.Generic;

public class LotoMenuStepUp : MenuBaseSingleton<LotoMenuStepUp>
{
	private const string ASSET_PATH = @"Prefabs/MyPage/Loto/LotoMenuStepUp";
	[SerializeField]
	private AssetBundleLoadObject MyPrefabLoad = null;
	[SerializeField]
	private GameObject MyBalckBG = null;

	private int MyStartGachaID = 0;
	private int MyGroupID = 0;
	private int My1GachaID = 0;
	private int My10GachaID = 0;

	private LotoStepUpPrefab MyLotoStepUpPrefab = null;
	
	//MenuFrameBuilderBase(MyPageSceneBase)で指定されています。
	//MyPageGachaPrefabを直接生成して使用する場合は、そのインスタンスから取り出して使用する。

	public static LotoMenuStepUp GetInstance() { return GetInstance(-1); }

	public static LotoMenuStepUp GetInstance(int gacha_id)
	{
		LotoMenuStepUp lmsu = GetInstance(ASSET_PATH);
		// A gacha_id of -1 keeps the previously stored start id.
		if (gacha_id != -1)
		{
			//setup value
			lmsu.MyStartGachaID = gacha_id;
		}
		return lmsu;
	}
	
	public MenuManagerBase Manager { get { return LotoMenu.GetInstance(); } }

	/// <summary>
	/// Adds the failed load to the asset bundle manager's retry list and opens its retry window,
	/// set to go to the HOME scene.
	/// </summary>
	private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
	{
		Global.assetBundleManager.AddRetryList(assetBundleLoad);
		Global.assetBundleManager.RetryWindow(assetBundleLoad,
			AssetBundleManager.GOTO_SCENE.HOME, () => { return; });
	}

	public override void Initialize()
	{
		base.Initialize();
		LotoMenuDataContainers.LotoData lotoData = null;

		//gacha idからgroup idを取得

		lotoData = dataContainer.LotoDatas.Find(x => x.id == MyStartGachaID);
		// For an unknown start id only an error popup opens and no prefab load starts, so
		// IsInitializeEnd then depends on the loader's existing isEnd state.
		if (lotoData == null)
		{
			PopupError.Open();
			return;
		}
		MyGroupID = lotoData.groupId;

		lotoData = dataContainer.LotoDatas.Find(x => ((x.groupId == MyGroupID) && (x.type == (int)LotoMenu.LotoType.StepUp)));
		My1GachaID = -1;
		if (lotoData != null)
		{
			My1GachaID = lotoData.id;
		}

		lotoData = dataContainer.LotoDatas.Find(x => ((x.groupId == MyGroupID) && (x.type == (int)LotoMenu.LotoType.StepUp10)));
		My10GachaID = -1;
		if (lotoData != null)
		{
			My10GachaID = lotoData.id;
		}
		
		gameObject.SetActive(true);

		// The prefab is loaded only while no LotoStepUpPrefab is held. The first LotoPrefabs entry
		// matching either gacha id supplies the path; without a match, the loader's own path is
		// used.
		if (MyLotoStepUpPrefab == null)
		{
			LotoMenuDataContainers.LotoPrefab lotoPrefab = dataContainer.LotoPrefabs.Find(x => ((x.id == My1GachaID) || (x.id == My10GachaID)));
			if (lotoPrefab != null)
			{
				MyPrefabLoad.Load(lotoPrefab.path, CreateErrorAssetBundleWindow);
			}
			else
			{
				MyPrefabLoad.Load(CreateErrorAssetBundleWindow);
			}
		}
	}

	public override bool IsInitializeEnd()
	{
		// A missing loader counts as finished, so initialization does not block on it.
		if (MyPrefabLoad == null ||MyPrefabLoad.isEnd)
		{
			return true;
		}
		return false;
	}

	public override void Begin()
	{
		LotoMenu lotoMenu = LotoMenu.GetInstance();
		lotoMenu.GetTopParts().SetActiveButton("StepUp" + MyGroupID.ToString());
		StartCoroutine(_Load());
	}

	private IEnumerator _Load()
	{
		// The do-while always yields at least one frame, then keeps polling until the loader
		// exposes its object.
		do { yield return null; } while(MyPrefabLoad.hasObject == null);
		MyLotoStepUpPrefab = MyPrefabLoad.hasObject.GetComponent<LotoStepUpPrefab>();
		MyLotoStepUpPrefab.StartUp(My1GachaID, My10GachaID);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(() => MyPageTransControl.Instance.Trans("ShopMenu"));
	}

	public override void Terminate()
	{
		base.Terminate();
	}

	public override void End()
	{
		base.End();
		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		if (LotoMenu.GetInstance().IsOpenAlretMessageWindow()) { return false; }
		// When the prefab's BackAction returns true it has consumed the back press. Otherwise the
		// cancel sound plays and the menu goes back. Apart from the alert case, this always
		// returns true.
		if(MyLotoStepUpPrefab != null && MyLotoStepUpPrefab.BackAction() == true){}
		else
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
		}
		return true;
	}

	protected override void Awake()
	{
		base.Awake();
		// Hidden after Awake until Initialize activates it.
		gameObject.SetActive(false);
	}
}
