/*
 * Chooses and plays a unit's directional animation. It reduces a movement vector to one of four
 * facings: right, left, right-up or left-up. It then plays the clip for the current animation
 * state from a per-direction table in BattleUnitAnimeTbl. PlayAnim stores the state and fixes the
 * facing before switching clips. SetPosVecUpdate replays the stored state whenever the facing
 * changes.
 */
using UnityEngine;

public class UnitBaseAnim : BaseAnimator
{
    /// <summary>
    /// This zero is used both as the sign threshold for direction tests and as the normalized start
    /// time passed to ChangeAnim, so every clip starts from its beginning.
    /// </summary>
    private const float CHECK_ANIM_Y_VAL = 0.0f;

    /// <summary>
    /// mUnitDir is the facing used to index the clip tables. mNowUnitDir holds the newly computed
    /// facing so it can be compared with mUnitDir before anything is replayed.
    /// </summary>
    private	eUNIT_ANIM_DIR	mUnitDir;
    private	eUNIT_ANIM_DIR	mNowUnitDir;
	private	eANIMATION_STATE mAnim;
	
	
	public UnitBaseAnim()
		: base()
	{
	}

	public eANIMATION_STATE GetAnimState()
	{
		return mAnim;
	}
	
	/// <summary>
	/// 方向を取得
	/// </summary>
	/// <returns> アニメの向き（8方向）</returns>
	public eUNIT_ANIM_DIR GetAnimDir()
	{
		return mUnitDir;
	}
	
	protected override void Awake(){
		base.Awake();
		
		mUnitDir = eUNIT_ANIM_DIR.eDIR_R;
		mNowUnitDir = eUNIT_ANIM_DIR.eDIR_R;
		
		// eSTATE_MAX is not handled by PlayAnim, so until a real state is played, a facing change
		// updates mUnitDir but the replay switches no clip.
		mAnim = eANIMATION_STATE.eSTATE_MAX;
	}

    /// <summary>
    /// When |x| &gt; |y| the facing is right or left by the sign of x. Otherwise, a positive y
    /// gives right-up or left-up, and zero or negative y falls back to right or left. An x of
    /// exactly 0 counts as left. For example, (1, 2) gives RU, (1, -2) gives R, and (-3, 1) gives
    /// L.
    /// </summary>
    public void SetPosVecUpdate(Vector2 vPosVec, bool bCheckOnly = false)
    {
        float fX = System.Math.Abs(vPosVec.x);
        float fY = System.Math.Abs(vPosVec.y);

        if (!bCheckOnly)
        {
            //一番動いて入る方を方向というベクトル情報とする
            //x方向
            if (fX > fY)
            {
                if (vPosVec.x > CHECK_ANIM_Y_VAL)
                {
                    mNowUnitDir = eUNIT_ANIM_DIR.eDIR_R;
                }
                else
                {
                    mNowUnitDir = eUNIT_ANIM_DIR.eDIR_L;
                }
            }
            else//y方向
            {
                if (vPosVec.x > CHECK_ANIM_Y_VAL)
                {
                    if (vPosVec.y > CHECK_ANIM_Y_VAL)
                    {
                        mNowUnitDir = eUNIT_ANIM_DIR.eDIR_RU;
                    }
                    else
                    {
                        mNowUnitDir = eUNIT_ANIM_DIR.eDIR_R;
                    }
                }
                else
                {
                    if (vPosVec.y > CHECK_ANIM_Y_VAL)
                    {
                        mNowUnitDir = eUNIT_ANIM_DIR.eDIR_LU;
                    }
                    else
                    {
                        mNowUnitDir = eUNIT_ANIM_DIR.eDIR_L;
                    }
                }
            }

            //ここで方向が違っていたら方向転換する
            if (mNowUnitDir != mUnitDir)
            {
                // The replay cannot loop back here: PlayAnim calls this method with bCheckOnly
                // true, and that path only recomputes the same facing without calling PlayAnim
                // again.
                mUnitDir = mNowUnitDir;

                //重複して計算しているが、アニメーションを再生したことで止まっている
                //値が取られていないことがあるのでここで数値などを取らせることにした
                PlayAnim(mAnim, vPosVec);
            }
        }
        else
        {
            //x方向
            if (fX > fY)
            {
                if (vPosVec.x > CHECK_ANIM_Y_VAL)
                {
                    mUnitDir = eUNIT_ANIM_DIR.eDIR_R;
                }
                else
                {
                    mUnitDir = eUNIT_ANIM_DIR.eDIR_L;
                }
            }
            else
            {
                //y方向
                if (vPosVec.x > CHECK_ANIM_Y_VAL)
                {
                    if (vPosVec.y > CHECK_ANIM_Y_VAL)
                    {
                        mUnitDir = eUNIT_ANIM_DIR.eDIR_RU;
                    }
                    else
                    {
                        mUnitDir = eUNIT_ANIM_DIR.eDIR_R;
                    }
                }
                else
                {
                    if (vPosVec.y > CHECK_ANIM_Y_VAL)
                    {
                        mUnitDir = eUNIT_ANIM_DIR.eDIR_LU;
                    }
                    else
                    {
                        mUnitDir = eUNIT_ANIM_DIR.eDIR_L;
                    }
                }
            }

            // The check-only path writes the facing straight into mUnitDir and copies it to
            // mNowUnitDir, so the next full update compares against the facing just used.
            mNowUnitDir = mUnitDir;
        }
    }

	/// <summary>
	/// アニメーションを再生する
	/// </summary>
	/// <param name="eAnim">アニメーションステート</param>
	/// <param name="vPosVec">位置の方向ベクトル</param>
	/// <returns>成功したかどうか</returns>
	public bool PlayAnim(eANIMATION_STATE eAnim, Vector2 vPosVec)
	{
        // The state is stored before the facing is fixed, so a later facing change in
        // SetPosVecUpdate replays this same state.
        mAnim = eAnim;
        SetPosVecUpdate(vPosVec, true);

		switch(mAnim)
		{
		// Every table is indexed by (int)mUnitDir, so each one needs an entry for every facing
		// value, in the enum's order.
		case eANIMATION_STATE.eSTATE_WAIT:
			//enum位置も合わせてあるから問題は起こらない
			ChangeAnim(BattleUnitAnimeTbl.UNIT_ANIM_WAIT_TBL[(int)mUnitDir],CHECK_ANIM_Y_VAL);
			break;
		case eANIMATION_STATE.eSTATE_MOVE:
			//enum位置も合わせてあるから問題は起こらない
			ChangeAnim(BattleUnitAnimeTbl.UNIT_ANIM_WALK_TBL[(int)mUnitDir],CHECK_ANIM_Y_VAL);
			break;
		case eANIMATION_STATE.eSTATE_ATTACK:
			//enum位置も合わせてあるから問題は起こらない
			ChangeAnim(BattleUnitAnimeTbl.UNIT_ANIM_ATK_TBL[(int)mUnitDir],CHECK_ANIM_Y_VAL);
			break;
		case eANIMATION_STATE.eSTATE_DAMAGE01:
			//enum位置も合わせてあるから問題は起こらない
			ChangeAnim(BattleUnitAnimeTbl.UNIT_ANIM_DAMAGE1_TBL[(int)mUnitDir],CHECK_ANIM_Y_VAL);
			break;
		case eANIMATION_STATE.eSTATE_DAMAGE02:
			//enum位置も合わせてあるから問題は起こらない
			ChangeAnim(BattleUnitAnimeTbl.UNIT_ANIM_DAMAGE2_TBL[(int)mUnitDir],CHECK_ANIM_Y_VAL);
			break;
		case eANIMATION_STATE.eSTATE_SKILL_WAIT:
			//enum位置も合わせてあるから問題は起こらない
			ChangeAnim(BattleUnitAnimeTbl.UNIT_ANIM_SKILL_WAIT_TBL[(int)mUnitDir],CHECK_ANIM_Y_VAL);
			break;
		case eANIMATION_STATE.eSTATE_SKILL_ATK:
			//enum位置も合わせてあるから問題は起こらない
			ChangeAnim(BattleUnitAnimeTbl.UNIT_ANIM_SKILL_ATK_TBL[(int)mUnitDir],CHECK_ANIM_Y_VAL);
			break;
		case eANIMATION_STATE.eSTATE_TYPE01:
			//enum位置も合わせてあるから問題は起こらない
			ChangeAnim(BattleUnitAnimeTbl.UNIT_ANIM_BOSS_SKILL_ATK_A_TBL[(int)mUnitDir],CHECK_ANIM_Y_VAL);
			break;
		case eANIMATION_STATE.eSTATE_TYPE02:
			//enum位置も合わせてあるから問題は起こらない
			ChangeAnim(BattleUnitAnimeTbl.UNIT_ANIM_BOSS_SKILL_ATK_B_TBL[(int)mUnitDir],CHECK_ANIM_Y_VAL);
			break;
		case eANIMATION_STATE.eSTATE_TYPE03:
			//enum位置も合わせてあるから問題は起こらない
			ChangeAnim(BattleUnitAnimeTbl.UNIT_ANIM_BOSS_SKILL_ATK_C_TBL[(int)mUnitDir],CHECK_ANIM_Y_VAL);
			break;
		// Unlisted states, including the initial eSTATE_MAX, leave the current clip running and
		// report false, though mAnim and the facing have already been updated.
		default:
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// アニメーションを生ハッシュ値で再生する
	/// </summary>
	/// <param name="nHash">生ハッシュ値</param>
	/// <param name="fNormalizedTime">ノーマライズドタイム</param>
	public void PlayAnimHash(int nHash, float fNormalizedTime = 0.0f)
	{
		// Skips the facing logic and plays a raw hash directly; mAnim and mUnitDir are left
		// unchanged.
		ChangeAnim(nHash, fNormalizedTime);
	}
}
