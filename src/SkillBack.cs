/*
 * Fades a skill sprite's alpha in fixed steps and places it at the negated local offset of the
 * battle's main panel. SetFadeOut raises alpha from 0 toward a limit and SetFadeIn lowers it from
 * 1 toward a limit; the Midstream variants start from the current alpha instead. FixedUpdate moves
 * alpha by mSpeed, clamps at the limit and sets mFadeEnd, then deactivates the object once a
 * lowering fade has ended. mBackFlag, read only in Awake, picks the z depth for the two uses of
 * this sprite.
 */
using Battle;
/*
 *   スキル発動時の背景の管理用
 */
using UnityEngine;

public class SkillBack : MonoBehaviour
{
    public BattleManager_Script     mBattleManager;
    public SpriteRenderer           mSpRenderer;
    public bool                     mBackFlag = true;       //  スキルのOBJは背景用と色調整用で使いまわしているので、フラグで判断する。

    private Vector3     vCalcCameraPos;
    private Color       mColor;
    /// <summary>
    /// true means alpha is decreasing, false means increasing.
    /// </summary>
    private bool        mFadeIn;
    /// <summary>
    /// Starts true so the sprite stays unchanged until a Set call.
    /// </summary>
    private bool        mFadeEnd;
    private float       mLimitMinAlpha;
    private float       mLimitMaxAlpha;
    private float       mSpeed;
    private const float   MAX_ALPHA = 1.0f;   //  最大透過率
    private const float   MIN_ALPHA = 0.0f;   //  最小透過率
    private const float   ADD_ALPHA = 0.1f;   //  加算透過率

    // Use this for initialization
    void Awake()
    {
        if (mBackFlag)
        {
            vCalcCameraPos = new Vector3(0.0f, 0.0f, 970.0f); // スキル背景
        }
        else
        {
            vCalcCameraPos = new Vector3(0.0f, 0.0f, 5.0f); // スキルカード
        }

        mColor         = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        mFadeIn        = false;
        mFadeEnd       = true;
        mSpeed         = ADD_ALPHA;
        mLimitMinAlpha = MIN_ALPHA;
        mLimitMaxAlpha = MAX_ALPHA;
    }

    void FixedUpdate()
    {
        if (!mFadeEnd)
        {
            // Example lowering from 1 at speed 0.1: alpha passes 0 after about ten steps, is
            // clamped to the minimum and the fade ends.
            if (mFadeIn)
            {
                mColor.a -= mSpeed;
                if (mColor.a < mLimitMinAlpha)
                {
                    mColor.a = mLimitMinAlpha;
                    mFadeEnd = true;
                }
            }
            else
            {
                mColor.a += mSpeed;
                if (mColor.a > mLimitMaxAlpha)
                {
                    mColor.a = mLimitMaxAlpha;
                    mFadeEnd = true;
                }
            }
            if (mFadeEnd)
            {
                if (mFadeIn)
                {
                    mColor.a = mLimitMinAlpha;
                }
                else
                {
                    mColor.a = mLimitMaxAlpha;
                }
            }
            mSpRenderer.color = mColor;
        }
        else
        {
            // Only a finished decreasing fade turns the object off; a finished increasing fade
            // leaves it shown at its limit.
            if (mFadeIn)
            {
                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// While the skill flag is on, re-reads the main panel's offset after the frame's updates, so
    /// the sprite follows any panel movement.
    /// </summary>
    void LateUpdate()
    {
        if (mBattleManager.GetGameSkillFlag())
        {
            vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
            vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
            transform.localPosition = vCalcCameraPos;
        }
    }

    /// <summary>
    /// A limit below 1 stops partway; 0.5 at speed 0.1 ends after about five steps.
    /// </summary>
    public void SetFadeOut(float fAdd = ADD_ALPHA, float fLimitAlpha = MAX_ALPHA)
    {
        mSpeed = fAdd;
        mColor.a = 0.0f;
        mFadeIn = false;
        mFadeEnd = false;
        mSpRenderer.color = mColor;
        mLimitMaxAlpha = fLimitAlpha;

        vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
        vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
        transform.localPosition = vCalcCameraPos;
    }
    public void SetFadeIn(float fAdd = ADD_ALPHA, float fLimitAlpha = MIN_ALPHA)
    {
        mSpeed = fAdd;
        mColor.a = 1.0f;
        mFadeIn = true;
        mFadeEnd = false;
        mSpRenderer.color = mColor;
        mLimitMinAlpha = fLimitAlpha;

        vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
        vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
        transform.localPosition = vCalcCameraPos;
    }

    /// <summary>
    /// Keeps the current alpha, so a fade reversed midway continues from where it stopped.
    /// </summary>
    public void SetMidstreamFadeOut(float fAdd = ADD_ALPHA, float fLimitAlpha = MAX_ALPHA)
    {
        mSpeed = fAdd;
        mFadeIn = false;
        mFadeEnd = false;
        mSpRenderer.color = mColor;
        mLimitMaxAlpha = fLimitAlpha;

        vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
        vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
        transform.localPosition = vCalcCameraPos;
    }
    public void SetMidstreamFadeIn(float fAdd = ADD_ALPHA, float fLimitAlpha = MIN_ALPHA)
    {
        mSpeed = fAdd;
        mFadeIn = true;
        mFadeEnd = false;
        mSpRenderer.color = mColor;
        mLimitMinAlpha = fLimitAlpha;

        vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
        vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
        transform.localPosition = vCalcCameraPos;
    }

    public bool IsFadeEnd()
    {
        return mFadeEnd;
    }

    /// <summary>
    /// Changes only the stored colour; the renderer picks it up on the next fade call or fade step,
    /// with alpha kept.
    /// </summary>
    public void SetBlack()
    {
        mColor.r = 0.0f;
        mColor.g = 0.0f;
        mColor.b = 0.0f;
    }
    public void SetWhite()
    {
        mColor.r = 1.0f;
        mColor.g = 1.0f;
        mColor.b = 1.0f;
    }
}
