/*
 * Keeps a summon line that marks the player's front on the battlefield and moves this object and a
 * spawned general unit along it each physics step, while two circle sprites pulse and spin. Each
 * FixedUpdate first shows or hides the visuals by the skill flag, then stops early on a quest
 * result, pause, skill, move-stop or subjugation end. On the first step after the map exists,
 * CalcInitLine places the line and the general is created. Later steps use CheckCalcLineEnemy and
 * CheckCalcLineUpdate to choose a target x (mNextX) and step mLinePos.x toward it. The camera
 * script reads this line and can freeze it through SetEndLine.
 */
using Battle;
using UnityEngine;

public class MagicCircle : MonoBehaviour {

	private const float LINE_GENERAL_OFFSET_Y = 22.0f;

	private const float LINE_OFFSET_Y = 52.0f;

	private const float LINE_OFFSET_X = 100.0f;

	private const float CIRCLE_ROTATE_SPEED = 0.25f;

	private const float MAIN_PLAYER_X = -180.0f;

	private const float CIRCLE_ROT_X = 60;

	private const float CIRCLE_OFS_Y = -70f;

	private const float ADD_ALPHA_VAL = 0.005f;

	private const float ALPHA_VAL = 0.75f;

	public BattleManager_Script mBattleManager;

	public GameObject mMagicCircleObj;

	public GameObject mMagicCircleSubObj;

	public SpriteRenderer mCircleSpRenderer;

	public SpriteRenderer mCircleSubSpRenderer;

	private GameObject mParticleMagic;

	private GameObject mDefObj;

	private GeneralUnit mGeneralUnit;

	/// <summary>
	/// Set once the first pass has placed the line and spawned the general; until then the
	/// advancing branch is never taken.
	/// </summary>
	private bool mCheckFastLine;

	/// <summary>
	/// Direction of the pulse in EffectUpdate: false while alpha falls toward 0.75, true while it
	/// rises back to 1.
	/// </summary>
	private bool mAlphaFlag;

	/// <summary>
	/// Once set by SetEndLine, mNextX is no longer raised by CheckCalcLineUpdate, so the line
	/// cannot pass that end point.
	/// </summary>
	private bool mEndLineFlag;

	private bool mVisibleFlag;

	/// <summary>
	/// Target x the line steps toward; CheckCalcLineUpdate only ever raises it, so in automatic
	/// mode the line never moves back.
	/// </summary>
	private float mNextX;

	private float mMoveSpeed;

	/// <summary>
	/// True only in manual mode when every living player unit with ID below 5 is in manual march
	/// mode; movement in manual mode waits on it.
	/// </summary>
	private bool mMoveWaitFlag;

	private Vector3 mRotate;

	private Vector3 mSubRotate;

	private Vector3 mLinePos;

	private Color mAlphaColor;

	private Color mBaseColor;

	/// <summary>
	/// Returns the line's x, which the camera uses to follow the front.
	/// </summary>
	public float GetSummonLine()
	{
		return this.mLinePos.x;
	}

	private void Awake()
	{
		// Starts at float.MaxValue; the first pass of FixedUpdate replaces it with the starting
		// line x.
		this.mNextX = 3.40282347E+38f;
		this.mCheckFastLine = false;
		this.mRotate = default(Vector3);
		this.mSubRotate = default(Vector3);
		this.mLinePos = default(Vector3);
		this.mRotate = this.mMagicCircleObj.transform.localEulerAngles;
		this.mSubRotate = this.mMagicCircleSubObj.transform.localEulerAngles;
		this.mEndLineFlag = false;
		this.mVisibleFlag = true;
		this.mAlphaFlag = false;
		this.mAlphaColor = new Color(1f, 1f, 1f, 1f);
		this.mBaseColor = new Color(1f, 1f, 1f, 1f);
		this.mMoveSpeed = 2.5f;
		this.mMoveWaitFlag = false;
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		// Runs before any early return, so the visuals hide during a skill even when the rest of
		// the step is skipped.
		SkillCheck();
		if (mBattleManager.GetQuestResultType() != eRESULT_TYPE.eNO_RESULT)
		{
			// On success the general stops its walk animation, but the circle keeps pulsing and
			// spinning.
			if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
			{
				mGeneralUnit.SetMoveAnimeFlag(false);
			}
			EffectUpdate();
			return;
		}
		if (mBattleManager.GetGamePauseFlag() || mBattleManager.GetGameSkillFlag() || mBattleManager.GetGameMoveStopFlag())
		{
			if (mBattleManager.GetGameMoveStopFlag())
			{
				mGeneralUnit.SetMoveAnimeFlag(false);
			}
			return;
		}
		// In a subjugation battle that has finished its start-up, running out of time or the
		// general reaching 0 HP stops all line movement.
		if (mBattleManager.GetSubjugationFlag() && mBattleManager.IsGameStartInitEnd() && (mBattleManager.GetTimerManager().IsTimeEnd() || mGeneralUnit.GetHp() <= 0))
		{
			mGeneralUnit.SetMoveAnimeFlag(false);
			EffectUpdate();
			return;
		}
		// First pass waits for the map, because CalcInitLine reads enemy and boss positions from
		// it.
		if (!mCheckFastLine)
		{
			if (!mBattleManager.GetMapCreatedFlag())
			{
				return;
			}
			CalcInitLine();
			base.transform.localPosition = mLinePos;
			mNextX = mLinePos.x;
			XMLEditor component = mBattleManager.GetComponent<XMLEditor>();
			sGeneralParam dataGeneral = component.getDataGeneral(0);
			// The general's HP is the data value plus the battle root's base general HP.
			dataGeneral.paramHp += mBattleManager.mBattleRoot.mBaseGeneralHp;
			mDefObj = Object.Instantiate(mBattleManager.mBattleRoot.mGeneralUnitObj[0], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			mDefObj.AddComponent<GeneralUnit>();
			mGeneralUnit = mDefObj.transform.GetComponent<GeneralUnit>();
			mGeneralUnit.SetGeneralFirstInit(mBattleManager);
			mGeneralUnit.SetGeneralParam(dataGeneral);
			// The general is stored under the current general count, given that count as its ID,
			// and only then is the count increased, so slot and ID match.
			mBattleManager.SetGeneralUnit(mBattleManager.GetGeneralCount(), mGeneralUnit);
			mGeneralUnit.SetID(mBattleManager.GetGeneralCount());
			mBattleManager.AddGeneralCount();
			mDefObj.transform.parent = mBattleManager.GetPanelMainTransform();
			// The general stands 180 left of the line and at y 22, matching the circle's local x
			// of -180.
			mGeneralUnit.SetNowPosition(mLinePos.x + -180f, 22f);
			mGeneralUnit.SetInitPrio();
			mParticleMagic = mBattleManager.GetEffectManager().GetParticle(0);
			mParticleMagic.transform.parent = base.transform;
			mParticleMagic.transform.localScale = new Vector3(1f, 1f, 1f);
			// The particle and both circles share the local offset (-180, -70) under this object,
			// so they move with the line; z sets the draw order.
			mParticleMagic.transform.localPosition = new Vector3(-180f, -70f, -970f);
			mParticleMagic.SetActive(true);
			mMagicCircleObj.transform.localPosition = new Vector3(-180f, -70f, 0f);
			mMagicCircleSubObj.transform.localPosition = new Vector3(-180f, -70f, -1f);
			// Tilts both circles 60 degrees about x so they lie flat on the ground; EffectUpdate
			// then only changes z.
			mRotate.x = 60f;
			mSubRotate.x = 60f;
			mCheckFastLine = true;
			mBattleManager.SetGeneralSetFlag(true);
		}
		else
		{
			// Walk animation is cleared every step and set again only on a step where the line
			// actually moves.
			mGeneralUnit.SetMoveAnimeFlag(false);
			// The line advances only while no hit-enabled enemy is close to the view's left edge
			// and at least one player unit is hit-enabled.
			if (CheckCalcLineEnemy() && mBattleManager.GetPlayerHitEnableCount() > 0)
			{
				CheckCalcLineUpdate();
				if (mNextX > mLinePos.x)
				{
					if (mBattleManager.GetGameManuaFlag())
					{
						if (mMoveWaitFlag)
						{
							// In manual mode the line moves the player units with ID below 5 by
							// the same speed, so they march together with it.
							for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
							{
								int playerHitEnableID = mBattleManager.GetPlayerHitEnableID(i);
								if (playerHitEnableID < 5)
								{
									mBattleManager.GetPlayerUnit(playerHitEnableID).ManualMarchMove(mMoveSpeed);
								}
							}
							// Example: line at 1000, speed 2.5, mNextX 1001 gives 1002.5, clamped
							// to 1001.
							mLinePos.x += mMoveSpeed;
							if (mLinePos.x > mNextX)
							{
								mLinePos.x = mNextX;
							}
							base.transform.localPosition = mLinePos;
							mGeneralUnit.SetMoveAnimeFlag(true);
							mGeneralUnit.SetNowPosition(mLinePos.x + -180f, 22f);
						}
					}
					else
					{
						// Automatic mode always steps 2.5 per physics step, whatever the units'
						// own speeds.
						mLinePos.x += 2.5f;
						if (mLinePos.x > mNextX)
						{
							mLinePos.x = mNextX;
						}
						base.transform.localPosition = mLinePos;
						mGeneralUnit.SetMoveAnimeFlag(true);
						mGeneralUnit.SetNowPosition(mLinePos.x + -180f, 22f);
					}
				}
				else if (mBattleManager.GetGameManuaFlag() && mMoveWaitFlag && !mEndLineFlag)
				{
					for (int j = 0; j < mBattleManager.GetPlayerHitEnableCount(); j++)
					{
						int playerHitEnableID2 = mBattleManager.GetPlayerHitEnableID(j);
						if (playerHitEnableID2 < 5)
						{
							mBattleManager.GetPlayerUnit(playerHitEnableID2).ManualMarchMove(mMoveSpeed);
						}
					}
					mLinePos.x += mMoveSpeed;
					base.transform.localPosition = mLinePos;
					mGeneralUnit.SetMoveAnimeFlag(true);
					mGeneralUnit.SetNowPosition(mLinePos.x + -180f, 22f);
				}
			}
		}
		EffectUpdate();
	}

	private void CalcInitLine()
	{
		float num = 3.40282347E+38f;
		for (int i = 0; i < mBattleManager.GetEnemyCount(); i++)
		{
			if (mBattleManager.GetEnemyUnit(i).GetHp() > 0)
			{
				float x = mBattleManager.GetEnemyUnit(i).GetNowPosition().x;
				if (num > x)
				{
					num = x;
				}
			}
		}
		for (int j = 0; j < mBattleManager.GetBossCount(); j++)
		{
			if (mBattleManager.GetBossUnit(j).GetHp() > 0)
			{
				float x2 = mBattleManager.GetBossUnit(j).GetNowPosition().x;
				if (num > x2)
				{
					num = x2;
				}
			}
		}
		num -= 960f;
		mLinePos.x = num;
		mLinePos.y = 52f;
		mLinePos.z = 985f;
	}

	/// <summary>
	/// Returns false when the leftmost hit-enabled enemy or boss is left of 200 past the main
	/// panel's left edge in world x; example: panel at x -500 gives a limit of 700, so an enemy at
	/// 650 stops the advance. With no hit-enabled enemy it returns true.
	/// </summary>
	private bool CheckCalcLineEnemy()
	{
		if (mBattleManager.GetEnemyHitEnableCount() == 0 && mBattleManager.GetBossHitEnableCount() == 0)
		{
			return true;
		}
		bool result = true;
		float num = 3.40282347E+38f;
		for (int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++)
		{
			int enemyHitEnableID = mBattleManager.GetEnemyHitEnableID(i);
			if (mBattleManager.GetEnemyUnit(enemyHitEnableID).GetNowPosition().x < num)
			{
				num = mBattleManager.GetEnemyUnit(enemyHitEnableID).GetNowPosition().x;
			}
		}
		for (int j = 0; j < mBattleManager.GetBossHitEnableCount(); j++)
		{
			int bossHitEnableID = mBattleManager.GetBossHitEnableID(j);
			if (mBattleManager.GetBossUnit(bossHitEnableID).GetNowPosition().x < num)
			{
				num = mBattleManager.GetBossUnit(bossHitEnableID).GetNowPosition().x;
			}
		}
		if (num < 0f - mBattleManager.GetPanelMainTransform().localPosition.x + 200f)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Raises mNextX to 100 behind the frontmost hit-enabled player unit; example: front unit at
	/// 1300 and mNextX 1100 gives 1200, while an mNextX of 1250 is kept.
	/// </summary>
	private void CheckCalcLineUpdate()
	{
		if (!mEndLineFlag)
		{
			float num = -3.40282347E+38f;
			// In manual mode the speed becomes the lowest extra move speed among living units with
			// ID below 5, capped at 2.5, so the slowest unit sets the pace.
			mMoveSpeed = 2.5f;
			if (mBattleManager.GetGameManuaFlag())
			{
				mMoveWaitFlag = true;
			}
			else
			{
				mMoveWaitFlag = false;
			}
			for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
			{
				int playerHitEnableID = mBattleManager.GetPlayerHitEnableID(i);
				if (mBattleManager.GetPlayerUnit(playerHitEnableID).GetNowPosition().x > num)
				{
					num = mBattleManager.GetPlayerUnit(playerHitEnableID).GetNowPosition().x;
				}
				if (mBattleManager.GetGameManuaFlag() && playerHitEnableID < 5 && mBattleManager.GetPlayerUnit(playerHitEnableID).GetHp() > 0)
				{
					float exMoveSpeed = mBattleManager.GetPlayerUnit(playerHitEnableID).GetExMoveSpeed();
					if (mMoveSpeed > exMoveSpeed)
					{
						mMoveSpeed = exMoveSpeed;
					}
					if (!mBattleManager.GetPlayerUnit(playerHitEnableID).GetManualMarchMode())
					{
						mMoveWaitFlag = false;
					}
				}
			}
			num -= 100f;
			if (mNextX < num)
			{
				mNextX = num;
			}
		}
	}

	/// <summary>
	/// Freezes the target at fSet; speed and wait flag keep their last values because
	/// CheckCalcLineUpdate stops updating them.
	/// </summary>
	public void SetEndLine(float fSet)
	{
		mEndLineFlag = true;
		mNextX = fSet;
	}

	/// <summary>
	/// Changes active state only when the skill flag changes, tracked by mVisibleFlag, instead of
	/// calling SetActive every step.
	/// </summary>
	private void SkillCheck()
	{
		if (mBattleManager.GetGameSkillFlag())
		{
			if (mVisibleFlag)
			{
				mVisibleFlag = false;
				mMagicCircleObj.SetActive(false);
				mMagicCircleSubObj.SetActive(false);
				mParticleMagic.SetActive(false);
			}
		}
		else if (!mVisibleFlag)
		{
			mVisibleFlag = true;
			mMagicCircleObj.SetActive(true);
			mMagicCircleSubObj.SetActive(true);
			mParticleMagic.SetActive(true);
		}
	}

	/// <summary>
	/// Pulses alpha between 1 and 0.75 in steps of 0.005, so each half of the cycle takes 50 calls.
	/// RGB is set to the same value, so the circles both dim and fade. The two circles turn 0.25
	/// degrees per call in opposite directions.
	/// </summary>
	private void EffectUpdate()
	{
		if (!mAlphaFlag)
		{
			mAlphaColor.a -= 0.005f;
			if (mAlphaColor.a <= 0.75f)
			{
				mAlphaColor.a = 0.75f;
				mAlphaFlag = true;
			}
		}
		else
		{
			mAlphaColor.a += 0.005f;
			if (mAlphaColor.a >= 1f)
			{
				mAlphaColor.a = 1f;
				mAlphaFlag = false;
			}
		}
		mBaseColor.r = mAlphaColor.a;
		mBaseColor.g = mAlphaColor.a;
		mBaseColor.b = mAlphaColor.a;
		mBaseColor.a = mAlphaColor.a;
		mCircleSpRenderer.color = mBaseColor;
		mCircleSubSpRenderer.color = mBaseColor;
		mRotate.z += 0.25f;
		mSubRotate.z -= 0.25f;
		mMagicCircleObj.transform.localEulerAngles = mRotate;
		mMagicCircleSubObj.transform.localEulerAngles = mSubRotate;
	}

	/// <summary>
	/// Lets other scripts wait until the line and general exist.
	/// </summary>
	public bool IsCheckFastLine()
	{
		return mCheckFastLine;
	}
}
