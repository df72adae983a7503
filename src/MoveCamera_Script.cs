/*
 * Keeps the battle camera a fixed distance ahead of the summon line in negated local x, and
 * handles camera moves during skills. Update runs a three-state sequence: place the camera once
 * the line and cards are ready, wait for the fade, then follow the line. Skill moves are set by
 * SetSkillStart and SetSkillEnd and stepped by SkillUpdate. LateUpdate then tracks an animated
 * transform.
 */
using Battle;
using UnityEngine;
using System;

public class MoveCamera_Script : MonoBehaviour
{
	private enum eCAMERA_STATE
	{
		eSTATE_INIT,
		eSTATE_FADE_WAIT,
		eSTATE_MOVE
	}

	private const float SKILL_INIT_CAMERA_FRAME = 5f;

	private const float DEFAULT_SCALE = 1f;

	private const float CAMERA_X_OFFSET = 150f;

    private const float MOVE_MINI_VAL = 0.1f;

    public BattleManager_Script   mBattleManager;

    public MagicCircle      mMagicCircle;

    private bool            mSkillFlag;

    private bool            mSkillMoveFlag;

    private bool            mSkillTransFlag;

    private Vector2         mSkillNextPos;

    private Vector2         mSkillBeforePos;

    private Vector3         mCameraPos;

    /// <summary>
    /// Most negative x the camera may reach; past it the camera stops and the summon line is
    /// frozen.
    /// </summary>
    private float           mEndLine;

    /// <summary>
    /// Step length per SkillUpdate call, one fifth of the move distance, so a skill move takes
    /// about five calls.
    /// </summary>
    private float           mCalcSpeed;

    private Transform       mSkillAnimTrans;

    private eCAMERA_STATE   mCameraState;

    /// <summary>
    /// The camera moves to the negated point, since moving the camera left brings that point into
    /// view. The current position is saved so SetSkillEnd can return to it.
    /// </summary>
    public void SetSkillStart(Vector2 vPos)
    {
        mSkillNextPos = vPos;

        mSkillNextPos *= -1;

        mSkillBeforePos.x = transform.localPosition.x;
        mSkillBeforePos.y = transform.localPosition.y;

        mCalcSpeed = Vector2.Distance(mSkillNextPos, mSkillBeforePos);
        mCalcSpeed /= SKILL_INIT_CAMERA_FRAME;

        mSkillMoveFlag = true;
    }

    /// <summary>
    /// Speed comes from the current position, so the return also takes about five calls.
    /// </summary>
    public void SetSkillEnd()
    {
        mSkillNextPos = mSkillBeforePos;
        
        mCalcSpeed = Vector2.Distance(new Vector2(transform.localPosition.x, transform.localPosition.y), mSkillNextPos);
        mCalcSpeed /= SKILL_INIT_CAMERA_FRAME;

        mSkillMoveFlag = true;
    }

    public void SetSkillFlag(bool set)
    {
        mSkillFlag = set;
    }

    public void SetStartSkillTrans(Transform tSet)
    {
        // Passing null or a destroyed transform clears tracking, so LateUpdate never reads a
        // missing transform.
        if (tSet)
        {
            mSkillAnimTrans = tSet;
            mSkillTransFlag = true;
        }
        else
        {
            mSkillAnimTrans = null;
            mSkillTransFlag = false;
        }
    }

    public void SetEndSkillTrans()
    {
        mSkillAnimTrans = null;
        mSkillTransFlag = false;
    }

    public bool IsSkillFlag()
    {
        return mSkillFlag;
    }

    public bool IsSkillMoveFlag()
    {
        return mSkillMoveFlag;
    }

    public bool IsSkillTransFlag()
    {
        return mSkillTransFlag;
    }

    public Vector3 GetPosition()
    {
        return transform.localPosition;
    }

    public void SetPosition(Vector3 set)
    {
        transform.localPosition = set;
    }

    private void Start ()
    {
        mSkillFlag = false;

        mSkillMoveFlag = false;

        mSkillTransFlag = false;

        mSkillNextPos = default(Vector2);

        mSkillBeforePos = default(Vector2);

        mCameraPos = default(Vector3);

        mEndLine = 0;

        mCalcSpeed = 0;

        mCameraState = eCAMERA_STATE.eSTATE_INIT;
    }

    private void Update ()
    {
        // Following stops during pause and skills; mSkillFlag blocks it too.
        if (mBattleManager.GetGamePauseFlag() || mBattleManager.GetGameSkillFlag())
        {
            return;
        }

        if (!mSkillFlag)
        {
            switch (mCameraState)
            {
            case eCAMERA_STATE.eSTATE_INIT:
                if (mBattleManager.GetMapCreatedFlag() && mMagicCircle.IsCheckFastLine() && mBattleManager.GetAllCardInitEnd())
                {
                    Vector2 postRaceLimited = mBattleManager.GetTileMap().GetPostRaceLimited(BattleRaceLimitedMap.MAP_RLIMITED_RU);
                    // Example: a right-up limit x of 3000 gives mEndLine -2520 and a starting
                    // camera x of -3000.
                    mEndLine = -(postRaceLimited.x - 480f);
                    mCameraPos.x = -postRaceLimited.x;
                    mCameraPos.y = 0f;
                    mCameraPos.z = 0f;
                    transform.localPosition = mCameraPos;
                    float num = -(mMagicCircle.GetSummonLine() + 150f);
                    float num2 = System.Math.Abs(mCameraPos.x - num);
                    if (num2 > MOVE_MINI_VAL)
                    {
                        mCameraPos.x = num;
                        if (mCameraPos.x <= mEndLine)
                        {
                            mCameraPos.x = mEndLine;
                            transform.localPosition = mCameraPos;
                            mMagicCircle.SetEndLine(-mEndLine - 150f);
                        }
                        else
                        {
                            transform.localPosition = mCameraPos;
                        }
                    }
                    mCameraState = eCAMERA_STATE.eSTATE_FADE_WAIT;
                }
                break;
            case eCAMERA_STATE.eSTATE_FADE_WAIT:
                // The battle is marked as started only after the fade check passes, so following
                // begins after the fade.
                if (mBattleManager.CheckSubWaitAlpha())
                {
                    mBattleManager.SetBattleStartInitEnd();
                    mCameraState = eCAMERA_STATE.eSTATE_MOVE;
                }
                break;
            case eCAMERA_STATE.eSTATE_MOVE:
                {
                    float num3 = -(mMagicCircle.GetSummonLine() + 150f);
                    float num4 = System.Math.Abs(mCameraPos.x - num3);
                    // Moves of 0.1 or less are skipped, so a still line causes no transform
                    // writes.
                    if (num4 > MOVE_MINI_VAL)
                    {
                        mCameraPos.x = num3;
                        if (mCameraPos.x <= mEndLine)
                        {
                            mCameraPos.x = mEndLine;
                            transform.localPosition = mCameraPos;
                            mMagicCircle.SetEndLine(-mEndLine - 150f);
                        }
                        else
                        {
                            transform.localPosition = mCameraPos;
                        }
                    }
                    break;
                }
            }
        }
    }

    void LateUpdate()
	{
        // Once the skill move has arrived, the camera follows the animated transform's offset from
        // the skill target each frame, after animation has run.
        if( mBattleManager.GetGameSkillFlag() && (!mSkillMoveFlag && mSkillTransFlag))
        {
            transform.localPosition = new Vector3((mSkillNextPos.x - (mSkillAnimTrans.localPosition.x * DEFAULT_SCALE)), (mSkillNextPos.y - (mSkillAnimTrans.localPosition.y * DEFAULT_SCALE)), transform.localPosition.z);
        }
	}

	/// <summary>
	/// Steps the camera straight toward mSkillNextPos by mCalcSpeed per call. It snaps to the
	/// target when CollisionUtil.FastDistance is no more than the squared step; example: 100 away
	/// at 20 per step gives four steps, then a snap.
	/// </summary>
	public void SkillUpdate()
	{
		if (mSkillMoveFlag)
		{
			Vector3 localPosition = transform.localPosition;
			Vector2 vSet = new Vector2(localPosition.x, transform.localPosition.y);
			float num = mCalcSpeed * mCalcSpeed;
			if (CollisionUtil.FastDistance(mSkillNextPos, vSet) <= num)
			{
				transform.localPosition = new Vector3(mSkillNextPos.x, mSkillNextPos.y, transform.localPosition.z);
				mSkillMoveFlag = false;
			}
			else
			{
				Vector2 result = new Vector2(mSkillNextPos.x - vSet.x, mSkillNextPos.y - vSet.y);
				result.Normalize();
				result *= mCalcSpeed;
				transform.localPosition = new Vector3(vSet.x + result.x, vSet.y + result.y, transform.localPosition.z);
			}
		}
	}
}
