/*
 * Moves a mini-map marker along a 136-unit bar to show how far the player side has progressed. It
 * waits until the map and general 0 exist, then records the start x and stage length. Each frame
 * it takes the larger of the distance ratio and the defeated-enemy ratio, and eases the marker
 * toward that point at 0.5 units per frame.
 */
using Battle;
using UnityEngine;

public class MiniMapGauge : MonoBehaviour {

	enum eMINIMAP_STATE
	{
		eSTATE_NONE,
		eSTATE_UPDATE
	};

	private const float SCALE_MINI_VAL = 0.001f;

	private const float MINIMAP_LEN = 136f;

	private const float START_CHECK_VAL = 0.1f;

	private const float MOVE_SPEED = 0.5f;

	public BattleManager_Script mBattleManager;

	public GameObject mMiniChrObj;

	private Vector3 mPos;

	private float mStageLengthX;

	private float mBeforeScale;

	private float mStartX;

	private float mDrawNowPosX;

	private float mDrawNextPosX;

	private bool mUpdateFlag;

	/// <summary>
	/// NONE waits for the map and general; UPDATE tracks progress.
	/// </summary>
	private eMINIMAP_STATE mMiniMapState;

	private void Start()
	{
		mPos = default(Vector3);
		mStageLengthX = 0f;
		mBeforeScale = 0f;
		mStartX = 0f;
		mDrawNowPosX = 0f;
		mDrawNextPosX = 0f;
		mMiniMapState = eMINIMAP_STATE.eSTATE_NONE;
		mPos = mMiniChrObj.transform.localPosition;
		mUpdateFlag = true;
	}

	private void Update()
	{
		switch (mMiniMapState)
		{
		case eMINIMAP_STATE.eSTATE_NONE:
			if (mBattleManager.GetMapCreatedFlag() && null != mBattleManager.GetGeneralUnit(0))
			{
				mStartX = mBattleManager.GetGeneralUnit(0).GetNowPosition().x;
				// Stage length runs from the general's start x to the map's right-down limit,
				// minus 80.
				mStageLengthX = mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_RD).x - mStartX - 80f;
				mMiniMapState = eMINIMAP_STATE.eSTATE_UPDATE;
				mDrawNowPosX = mPos.x;
				mDrawNextPosX = mPos.x;
			}
			break;
		case eMINIMAP_STATE.eSTATE_UPDATE:
			if (mBattleManager.GetGameSkillFlag())
			{
				break;
			}
			float num = -3.40282347E+38f;
			for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
			{
				int playerHitEnableID = mBattleManager.GetPlayerHitEnableID(i);
				float x = mBattleManager.GetPlayerUnit(playerHitEnableID).GetNowPosition().x;
				if (num < x)
				{
					num = x;
				}
			}
			// The general also counts as the front, so the marker still moves when no player unit
			// is hit-enabled.
			float x2 = mBattleManager.GetGeneralUnit(0).GetNowPosition().x;
			if (num < x2)
			{
				num = x2;
			}
			num -= mStartX;
			float num2 = 0f;
			// Defeated share of all enemies; example: 30 of 40 gives 0.75.
			if (mBattleManager.GetCrushingAllEnemy() > 0)
			{
				num2 = (float)mBattleManager.GetCrushingAllEnemy() / (float)mBattleManager.GetMaxAllEnemy();
			}
			// Distance is used only past 0.1 world units from the start; example: 1000 of a 2000
			// stage gives 0.5, so the target is mPos.x + 68, unless the defeat ratio is larger.
			if (num > 0.1f)
			{
				num /= mStageLengthX;
				if (num > num2)
				{
					float num3 = Mathf.Abs(num - mBeforeScale);
					// The target changes only when the ratio moves by at least 0.001, which avoids
					// constant small retargeting.
					if (num3 >= 0.001f)
					{
						mBeforeScale = num;
						float num4 = mPos.x;
						num4 += 136f * num;
						mDrawNextPosX = num4;
						mUpdateFlag = true;
					}
				}
				else
				{
					float num5 = Mathf.Abs(num2 - mBeforeScale);
					if (num5 >= 0.001f)
					{
						mBeforeScale = num2;
						float num6 = mPos.x;
						num6 += 136f * num2;
						mDrawNextPosX = num6;
						mUpdateFlag = true;
					}
				}
			}
			// When now equals next, the else branch steps back by 0.5, then clamps and clears the
			// flag, so that case ends in one frame.
			if (mUpdateFlag)
			{
				if (mDrawNowPosX < mDrawNextPosX)
				{
					mDrawNowPosX += 0.5f;
					if (mDrawNowPosX > mDrawNextPosX)
					{
						mDrawNowPosX = mDrawNextPosX;
						mUpdateFlag = false;
					}
				}
				else
				{
					mDrawNowPosX -= 0.5f;
					if (mDrawNowPosX < mDrawNextPosX)
					{
						mDrawNowPosX = mDrawNextPosX;
						mUpdateFlag = false;
					}
				}
				mMiniChrObj.transform.localPosition = new Vector3(mDrawNowPosX, mPos.y, mPos.z);
			}
			break;
		}
	}
}
