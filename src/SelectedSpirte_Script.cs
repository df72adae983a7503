/*
 * Animates a rotating ring sprite. SetActive(true) shrinks it from START_SCALE to BASE_SCALE, both
 * multiplied by the battle manager's game scale, over SCALE_TIME fixed steps and then swaps to the
 * MAGIC_FRAME sprite; afterwards, unless activated with flag true, it hides itself once
 * VISIBLE_TIME further steps pass. FirstInit must run before Start and before any SetActive(true),
 * since both read mBattleManager. The ring spins about z on every fixed step while active.
 */
using Battle;
/*
 * プレイヤー・リングのエフェクトを制御する
 */

using UnityEngine;

public class SelectedSpirte_Script : MonoBehaviour
{
    // マジック・リングの表示テクス
    public Sprite[] mSpriteImage;
    // マジック・リング用SpriteRenderer
    public SpriteRenderer mSpRenderer;

    ////////////////////
    // Private
    private const float HIT_RADIUS = 96.0f;

    private Vector3 vPosition;   // 座標保存用
    private Vector3 vRotate;     // 角度計算用
    private Vector3 vScale;      // 拡縮保存用

    // リングが持つ固定値
    private const float BASE_SCALE      = 1.5f; // 最低縮小値
    private const float START_SCALE     = 2.5f; // 初期拡縮値 
    private const float ROTATE_SPEED    = 6.0f; // 回転する速度 
    private const float MAGIC_ROT_X     = 60.0f;// 新指定角度
    private const float SCALE_TIME      = 8.0f; // 固定値：拡縮にかかる時間

    private int mVisibleCount;  // 表示時間

    private float mTargetScale; // 目標値
    private float mScaleVal;    // 拡縮値保存
    private float mScaleSpeed;  // 拡縮速度

    private bool mInitEffect;   // 初期エフェクト制御用フラグ

    private bool mKeepFlag;     // 撤退可能キャラ表示保持用フラグ

    private BattleManager_Script mBattleManager;   // バトル資源管理クラス

    private const int MAGIC_FRAME = 0;
    private const int RING_FRAME  = 1;

    private const int VISIBLE_TIME = 6; // ゲージが回復して一定時間を超えて表示された時に制御するための時間

    /// <summary>
    /// set toggles the GameObject; flag keeps the ring shown after the shrink instead of letting it
    /// time out.
    /// </summary>
    public void SetActive(bool set, bool flag = false)
    {
        gameObject.SetActive(set);

        mKeepFlag = flag;

        if (set)
        { // 有効
            mInitEffect  = true;

            mSpRenderer.sprite = mSpriteImage[RING_FRAME];

            mScaleVal    = START_SCALE * mBattleManager.GetGameScale(); // 初期値は開始値
            mTargetScale = BASE_SCALE * mBattleManager.GetGameScale();  // 目標値は最小： 途中でマジックへ変更
            // Example at game scale 1: 2.5 - 1.5 = 1.0, so the speed is 0.125 per fixed step and
            // the shrink ends after 8 steps.
            float fVal = mScaleVal - mTargetScale;              // 差分
            mScaleSpeed  = fVal / SCALE_TIME;                   // 拡縮速度

            vScale.x = mScaleVal;
            vScale.y = mScaleVal;
            vScale.z = 1.0f;
            transform.localScale = vScale;

            // 表示時間リセット
            mVisibleCount = 0;
        }
        else
        { // 無効
            mInitEffect = false;
        }
    }

    // アップデートで呼ぶと２枚表示される場合があるので、
    // 初回だけ呼んで下さい
    public void SetPos(float fPosX, float fPosY)
    {
        vPosition.x = fPosX;
        vPosition.y = fPosY;
        vPosition.z = 975.0f;
        // 座標反映
        transform.localPosition = vPosition;
    }

    /// <summary>
    /// Stores the battle manager and parents the ring under Panel; it must precede the object's
    /// Start.
    /// </summary>
    public void FirstInit(BattleManager_Script Battle, Transform Panel)
    {
        mBattleManager = Battle;
        transform.parent = Panel;
    }

    // Use this for initialization
    void Start()
    {

        mSpRenderer.sprite = mSpriteImage[RING_FRAME];

        vPosition   = new Vector3();
        vRotate     = new Vector3(MAGIC_ROT_X, 0.0f, 0.0f);
        vScale      = new Vector3();
        mScaleVal   = START_SCALE * mBattleManager.GetGameScale();
        mScaleSpeed = 0.0f;
        mTargetScale= 1.0f;
        mInitEffect = false;
        // This deactivates the object, so the ring stays hidden until SetActive(true).
        SetActive(false);
        mVisibleCount = 0;

        transform.localEulerAngles = vRotate;
    }

    void FixedUpdate()
    {

		if (mInitEffect) {
			mScaleVal -= mScaleSpeed;
			// Clamping stops overshoot and marks the switch from the ring sprite to the magic
			// sprite.
			if ( mScaleVal <= mTargetScale ) {
				mScaleVal = mTargetScale;

				mSpRenderer.sprite = mSpriteImage[MAGIC_FRAME];

				mInitEffect       = false;
			}

			vScale.x = mScaleVal;
			vScale.y = mScaleVal;
			vScale.z = 1.0f;

			transform.localScale = vScale;

		} else if ( !mKeepFlag) {

			// 体力回復時に時間が経過した場合は勝手に消す
			mVisibleCount++;
			// On the 7th step after the shrink the count exceeds 6 and the ring hides itself.
			if ( mVisibleCount > VISIBLE_TIME ) {
				SetActive(false);
			}
		}

		// The x tilt set in Start stays fixed; only z advances, by 6 degrees per fixed step.
		vRotate.z += ROTATE_SPEED;

		transform.localEulerAngles = vRotate;
    }
}
