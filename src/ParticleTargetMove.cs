/*
 * Moves this object in a straight line from mStartPos to mEndPos in local space, then spawns
 * mEndParticle, optionally destroys itself and optionally shakes a target with iTween. FixedUpdate
 * drives a state machine: 0 waits for the start delay, 10 advances one step per tick, 20 waits for
 * the end delay, and 30 matches no case, so it ends all work. The delays are entered as relative
 * seconds and turned into absolute Time.time deadlines, mStartDelay in Start and mEndDelay on
 * arrival. A negative mEndDelay finishes at once on arrival.
 */
using UnityEngine;

public class ParticleTargetMove : MonoBehaviour {

	public Vector3 mStartPos;
	public Vector3 mEndPos;
	public float mSpeed;
	public float mStartDelay;
	public float mEndDelay;
	public GameObject mEndParticle;
	public bool	mDeleteStartParticle;
	public float	mDeleteStartParticleDelay;

	public bool	mShake;
	public GameObject mShakeTarget;
	public float mShakeMoveX;
	public float mShakeMoveY;
	public float mShakeTime;

	private Vector3 mNowPos;
	private Vector3 mVecSpeed;
	private float	mEndDist;
	/// <summary>
	/// Holds 0, 10, 20 or 30 as handled in FixedUpdate; Awake sets 0 so movement waits for the
	/// start delay.
	/// </summary>
	private int		mState;


	void Awake() {

		mState = 0;
	}

	void Start () {
		/// 開始遅延
		mStartDelay += Time.time;

		// The step vector is the direction to the end scaled to mSpeed, so speed is units per
		// FixedUpdate rather than per second; e.g. start (0,0,0), end (3,4,0) and speed 0.5 give a
		// step of (0.3,0.4,0).
		mVecSpeed    = new Vector3(mEndPos.x - mStartPos.x,  mEndPos.y - mStartPos.y, mEndPos.z - mStartPos.z);
		mVecSpeed.Normalize();
		mVecSpeed	*= mSpeed;
		mNowPos    = new Vector3(mStartPos.x, mStartPos.y, mStartPos.z);

		// The arrival threshold is the speed squared; e.g. speed 0.5 gives 0.25, and the result of
		// FastDistance is compared against it.
		mEndDist = mSpeed * mSpeed;

		transform.localPosition = mStartPos;
	}
	
	void FixedUpdate () {
		switch(mState) {
		case 0:
			if(mStartDelay < Time.time) {
				mState = 10;
			}
			break;

		case 10:
			mNowPos += mVecSpeed;

			// If start and end coincide, the step is zero, but this test still passes on the first
			// moving tick when mSpeed is nonzero.
			if(CollisionUtil.FastDistance(mNowPos, mEndPos) < mEndDist) {
				/// 終了地点に到着
				if(mEndDelay < 0) {
					/// 時間経過処理無しなら、即終了
					/// 生成
					if(mEndParticle != null) {
						// The prefab's local Euler angles are captured and reapplied after
						// reparenting, so the spawned effect keeps the prefab's orientation under
						// the shared parent.
						Vector3 angles = mEndParticle.transform.localEulerAngles;
						GameObject obj = Instantiate(mEndParticle, transform.localPosition, Quaternion.identity) as GameObject;
						obj.transform.parent = transform.parent;
						obj.transform.localPosition = transform.localPosition;
						obj.transform.localEulerAngles = angles;
						obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						obj.SetActive(true);
					}

					if(mDeleteStartParticle) {
						Destroy(gameObject, mDeleteStartParticleDelay);
					}

					if(mShake) {
						if(mShakeTarget == null) {
							// Falls back to a scene object named ShakeObject and caches it in
							// mShakeTarget, so later finishes skip the search.
							mShakeTarget = GameObject.Find("ShakeObject");
						}
						if(mShakeTarget != null) {
							mShakeTarget.transform.localPosition = new Vector3(0, 0, 0);
							iTween.ShakePosition(mShakeTarget, iTween.Hash("x", mShakeMoveX, "y", mShakeMoveY, "time", mShakeTime));
						}
					}

					mState = 30;

				} else {
					/// 終了待ち用にプログラムを更新
					mEndDelay += Time.time;
					// Snaps to the exact end point, because the stepped position can stop short of
					// it by up to the threshold.
					transform.localPosition = mEndPos;
					mState = 20;
				}

			} else {
				/// 移動中
				transform.localPosition = mNowPos;
			}

			break;

		// Runs the same finishing actions as the immediate branch, once the end deadline has
		// passed.
		case 20:
			/// 終了待ち
			if(mEndDelay < Time.time) {
				/// 生成
				if(mEndParticle != null) {
					Vector3 angles = mEndParticle.transform.localEulerAngles;
					GameObject obj = Instantiate(mEndParticle, transform.localPosition, Quaternion.identity) as GameObject;
					obj.transform.parent = transform.parent;
					obj.transform.localPosition = transform.localPosition;
					obj.transform.localEulerAngles = angles;
					obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					obj.SetActive(true);
				}

				if(mDeleteStartParticle) {
					Destroy(gameObject, mDeleteStartParticleDelay);
				}

				// シェイク演出
				if(mShake) {
					if(mShakeTarget == null) {
						mShakeTarget = GameObject.Find("ShakeObject");
					}
					if(mShakeTarget != null) {
						mShakeTarget.transform.localPosition = new Vector3(0, 0, 0);
						iTween.ShakePosition(mShakeTarget, iTween.Hash("x", mShakeMoveX, "y", mShakeMoveY, "time", mShakeTime));
					}
				}

				mState = 30;
			}

			break;
		}
	}
}
