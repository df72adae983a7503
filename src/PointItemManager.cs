/*
 * Keeps a fixed pool of point-item objects and reuses them in a ring. FirstInit must run before
 * anything else: it creates each item under the battle's main panel, removes its badge and item
 * children that are switched off, and can also create a hidden event item. PointItemCreate then
 * takes the slot at the rotating counter, ends any item still running there and loads new
 * parameters. EventItemCreate moves the event item and shows it.
 */
using Battle;
using UnityEngine;

public class PointItemManager : MonoBehaviour {
	/// <summary>
	/// Pool size: the 25th item created reuses slot 0.
	/// </summary>
	private const int POINT_ITEM_MAX = 24;			//ポイントアイテムMAX

	public BattleManager_Script	mBattleManager;

	private Transform		tPanelMain;			//パネルメインTransform
	private BattlePointItem[]	mPointItem;			//ポイントアイテム
	private GameObject		mEventItem;			//イベントアイテム
	private int			mPointItemCount;		//ポイントアイテムカウント
	
	public void FirstInit(bool bEventItem) {
		tPanelMain		= mBattleManager.GetPanelMainTransform();


		mPointItem = new BattlePointItem[POINT_ITEM_MAX];
		for (int i=0; i < POINT_ITEM_MAX; i++) {
			//ポイントアイテム
			GameObject point_obj = Instantiate(mBattleManager.mBattleRoot.mCommonDataObj[(int)BattleDefine.COMMON_LIST.ePOINT_AND_ITEM_LIST], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
			point_obj.transform.parent = tPanelMain;

			mPointItem[i] = point_obj.GetComponent<BattlePointItem>();

			// Each pooled item drops the badge and item children whose enable flag is false,
			// before its own FirstInit runs.
			for (int a = 0; a < mBattleManager.mBattleRoot.mEnableBadgeNum; a++) {
				if (!mBattleManager.mBattleRoot.mEnableBadgeList[a])
				{
					mPointItem[i].DeleteBadgeObj(a);
				}
			}
			for (int a = 0; a < mBattleManager.mBattleRoot.mEnableItemNum; a++) {
				if (!mBattleManager.mBattleRoot.mEnableItemList[a])
				{
					mPointItem[i].DeleteItemObj(a);
				}
			}

			mPointItem[i].FirstInit(mBattleManager, tPanelMain);
		}


		//イベントアイテム
		if (bEventItem) {
			mEventItem = Instantiate(mBattleManager.mBattleRoot.mCommonDataObj[15], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
			mEventItem.transform.parent = tPanelMain;
			mEventItem.SetActive(false);
		}
		
		mPointItemCount		= 0;
	}

	//ポイントアイテム生成
	public void PointItemCreate(BattlePointItem.ePOINT_TYPE eType, int nPoint, Vector2 vPos, int nRarity = 0) {
		//終了していない場合、終了させる
		if (!mPointItem[mPointItemCount].IsEnd()) {
			// A slot still in use is ended here, so a new item can always take its place.
			mPointItem[mPointItemCount].SetPointEnd();
		}

		mPointItem[mPointItemCount].SetPointParam(eType, nPoint, vPos, nRarity);
		
		mPointItemCount++;
		// Wraps the counter: after slot 23 it goes back to 0.
		mPointItemCount %= POINT_ITEM_MAX;
	}

	//イベントアイテム生成
 	public void EventItemCreate(Vector2 vPos) {
		// Does nothing when FirstInit was called with bEventItem false.
		if (mEventItem != null) {
			Vector3 vPoint = new Vector3(vPos.x, vPos.y, 15f);
			mEventItem.transform.localPosition = vPoint;

			mEventItem.SetActive(true);
		}
	}
}
