using UnityEngine;

/// <summary>
/// バトルキャラのアニメーションクラス
/// </summary>
public class BaseAnimator : MonoBehaviour 
{
	/// <summary>
	/// キャラクタのアニメーション.
	/// </summary>
	protected Animator	mAnimator;

	/// <summary>
	/// アニメーションの再生速度.
	/// </summary>
	protected float	mAnimSpeed;

	/// <summary>
	/// アニメーション連続再生用の次のアニメーションの識別子.
	/// </summary>
	private int	mNextHash;

	/// <summary>
	/// 汎用的イベント用フラグ
	/// </summary>
	protected bool	mEventA;

	/// <summary>
	/// 汎用的イベント用フラグ
	/// </summary>
	protected bool	mEventB;

	/// <summary>
	/// 汎用的イベント用フラグ
	/// </summary>
	protected bool mEventHitEffect;

	/// <summary>
	/// 汎用的イベント用フラグ
	/// </summary>
	protected bool	mEventHit;

	/// <summary>
	/// 汎用的イベント用フラグ
	/// </summary>
	protected bool	mEventDamage;

	/// <summary>
	/// 汎用的イベント用フラグ
	/// </summary>
	protected bool	mEventEnemyTrans;

	/// <summary>
	/// 汎用的イベント用フラグ
	/// </summary>
	protected bool	mEventBlack;

	/// <summary>
	/// 汎用的イベント用フラグ
	/// </summary>
	protected bool	mEventWhite;

	/// <summary>
	/// 汎用的イベント値
	/// </summary>
	protected int	mEventAVal;

	/// <summary>
	/// 汎用的イベント値 リストト
	/// </summary>
	private int	mCountA;
	private int	mUseCountA;
	/// <summary>
	/// Starts with room for 50 event A values and grows when more are raised between ChangeAnim calls.
	/// </summary>
	private int[] mValListA = new int[50];
	
	/// <summary>
	/// 経過時間のイベント
	/// </summary>
	protected float	mTimeEvent;

	/// <summary>
	/// アニメーションのフィニッシュイベント用フラグ
	/// </summary>
	protected bool mEventFinish;
	
	/// <summary>
	/// カメラ演出用フラグ
	/// </summary>
	protected bool mEventAnimCamera;
	
	/// <summary>
	/// SEイベント
	/// </summary>
	protected int mEventSe;

	/// <summary>
	/// アニメーションの終了回数
	/// </summary>
	private int	mAnimeLoopCount;

	/// <summary>
	/// アニメーションの終了回数イベント用フラグ
	/// </summary>
	private bool	mAnimeEnd;

	/// <summary>
	/// 指定したアニメーションが終わった時.
	/// </summary>
	/// <returns>
	/// The animation end.
	/// </returns>
	public bool IsAnimEnd()
	{
		bool bRes = false;
		// Only counts as ended for the animation requested by ChangeAnim; during a transition the
		// hash differs and this is false.
		if( mNextHash == mAnimator.GetCurrentAnimatorStateInfo(0).nameHash ){
			// Looping states report ended immediately, since they never raise an end on their own.
			if( mAnimator.GetCurrentAnimatorStateInfo(0).loop ){
				bRes = true;
			}
			else{
				bRes = mAnimeEnd;
			}
		}
		
		return bRes;
	}

	/// <summary>
	/// 指定したアニメーションが終わった時.
	/// </summary>
	/// <returns>
	/// The animation end.
	/// </returns>
	public bool IsAnimNormalTimeEnd()
	{
		bool bRes = false;
		if( mNextHash == mAnimator.GetCurrentAnimatorStateInfo(0).nameHash ){
			if( mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f ){
				bRes = true;
			}
		}
		
		return bRes;
	}

	/// <summary>
	/// アニメーションの終了回数を帰す。
	/// </summary>
	/// <returns>
	/// The loop count.
	/// </returns>
	public int GetLoopCount()
	{
		return mAnimeLoopCount;
	}
	
	/// <summary>
	/// 現在のアニメーションのハッシュ値を返す
	/// </summary>
	/// <returns>
	/// The anim hash name.
	/// </returns>
	public int GetAnimHashName()
	{
		return mAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
	}

	/// <summary>
	/// イベントAが発動した場合に実行される。
	/// unity側で毎フレームチェック.
	/// </summary>
	public void OnEventA( int nVal = 0 ){
		// Event A values are queued so several events in one frame are each consumed in turn via
		// OffEventA.
		if( mCountA >= mValListA.Length ){
			System.Array.Resize( ref mValListA, mValListA.Length * 2 );
		}
		mValListA[mCountA] = nVal;
		mCountA++;
		mEventA = true;
		mEventAVal = nVal;
	}
	
	/// <summary>
	/// Ons the event B.
	/// </summary>
	public void OnEventB(){
		mEventB = true;
	}

	/// <summary>
	/// Ons the event hit effect.
	/// </summary>
	public void OnEventHitEffect()
	{
		mEventHitEffect = true;
	}
	
	/// <summary>
	/// Ons the event hit.
	/// </summary>
	public void OnEventHit(){
		mEventHit = true;
	}
	
	/// <summary>
	/// Ons the event damage.
	/// </summary>
	public void OnEventDamage(){
		mEventDamage = true;
	}
	
	/// <summary>
	/// Ons the event enemy trans.
	/// </summary>
	public void OnEventEnemyTrans(){
		mEventEnemyTrans = true;
	}
	
	/// <summary>
	/// Ons the event black.
	/// </summary>
	public void OnEventBlack(){
		mEventBlack = true;
	}
	
	/// <summary>
	/// Ons the event white.
	/// </summary>
	public void OnEventWhite(){
		mEventWhite = true;
	}
	
	/// <summary>
	/// Ons the anime end.
	/// </summary>
	public void OnAnimeEnd(){
		mAnimeLoopCount++;
		mAnimeEnd = true;
	}

	/// <summary>
	/// 時間のイベントが発動した場合に実行される。
	/// unity側で毎フレームチェック
	/// </summary>
	/// <param name='fVal'>
	/// 経過した時間
	/// </param>
	public void OnTimeEvent( float fVal )
	{
		mTimeEvent = fVal;
	}

	/// <summary>
	/// アニメーションのフィニッシュイベントが発動した場合に実行される。
	/// </summary>
	public void OnEventFinish()
	{
		mEventFinish = true;
	}
	
	/// <summary>
	/// カメラ演出イベントが発動した場合に実行される。
	/// </summary>
	public void OnEventAnimCamera()
	{
		mEventAnimCamera = true;
	}

	/// <summary>
	/// SEのイベントが発動した場合に実行される。
	/// unity側で毎フレームチェック
	/// </summary>
	/// <param name='nNo'>
	/// 再生するSEの番号
	/// </param>
	public void OnEventSe( int nNo )
	{
		mEventSe = nNo;
	}

	/// <summary>
	/// イベントAの考慮をOFFにする。
	/// </summary>
	public void OffEventA()
	{
		if(mEventA){
			mEventA = false;
			mEventAVal = 0;
			mUseCountA++;
			// Stays raised while queued values remain unconsumed.
			if(mCountA > mUseCountA){
				mEventA = true;
			}
		}
		else{
			mEventA = false;
			mEventAVal = 0;
		}
	}
	
	/// <summary>
	/// Offs the event B.
	/// </summary>
	public void OffEventB(){
		mEventB = false;
	}

	/// <summary>
	/// イベントHitEffectの考慮をOFFにする。
	/// </summary>
	public void OffEventHitEffect()
	{
		mEventHitEffect = false;
	}
	
	/// <summary>
	/// Offs the event hit.
	/// </summary>
	public void OffEventHit(){
		mEventHit = false;
	}
	
	/// <summary>
	/// Offs the event damage.
	/// </summary>
	public void OffEventDamage(){
		mEventDamage = false;
	}
	
	/// <summary>
	/// Offs the event enemy trans.
	/// </summary>
	public void OffEventEnemyTrans(){
		mEventEnemyTrans = false;
	}
	
	/// <summary>
	/// Offs the event black.
	/// </summary>
	public void OffEventBlack(){
		mEventBlack = false;
	}
	
	/// <summary>
	/// Offs the event white.
	/// </summary>
	public void OffEventWhite(){
		mEventWhite = false;
	}
	
	/// <summary>
	/// Offs the anime end.
	/// </summary>
	public void OffAnimeEnd(){
		mAnimeEnd = false;
	}

	/// <summary>
	/// 時間のイベントの考慮をOFFにする。
	/// </summary>
	public void OffTimeEvent()
	{
		mTimeEvent = -1.0f;
	}

	/// <summary>
	/// フィニッシュイベントの考慮をOFFにする。
	/// </summary>
	public void OffEventFinish()
	{
		mEventFinish = false;
	}
	
	/// <summary>
	/// カメラ演出発動イベントの考慮をOFFにする。
	/// </summary>
	public void OffEventAnimCamera()
	{
		mEventAnimCamera = false;
	}

	/// <summary>
	/// SEイベントの考慮をOFFにする。
	/// </summary>
	public void OffEventSe()
	{
		mEventSe = -1;
	}

	/// <summary>
	/// イベントAを実行した状態かどうかを得る。
	/// </summary>
	/// <returns>
	/// The event A.
	/// </returns>
	public bool GetEventA()
	{
		return mEventA;
	}
	
	/// <summary>
	/// Gets the event B.
	/// </summary>
	/// <returns>
	/// The event B.
	/// </returns>
	public bool GetEventB(){
		return mEventB;
	}

	/// <summary>
	/// イベントHitEffectを実行した状態かどうかを得る。
	/// </summary>
	/// <returns>
	/// The event hit effect.
	/// </returns>
	public bool GetEventHitEffect()
	{
		return mEventHitEffect;
	}
	
	/// <summary>
	/// Gets the event hit.
	/// </summary>
	/// <returns>
	/// The event hit.
	/// </returns>
	public bool GetEventHit(){
		return mEventHit;
	}
	
	/// <summary>
	/// Gets the event damage.
	/// </summary>
	/// <returns>
	/// The event damage.
	/// </returns>
	public bool GetEventDamage(){
		return mEventDamage;
	}
	
	/// <summary>
	/// Gets the event enemy trans.
	/// </summary>
	/// <returns>
	/// The event enemy trans.
	/// </returns>
	public bool GetEventEnemyTrans(){
		return mEventEnemyTrans;
	}
	
	/// <summary>
	/// Gets the event black.
	/// </summary>
	/// <returns>
	/// The event black.
	/// </returns>
	public bool GetEventBlack(){
		return mEventBlack;
	}
	
	/// <summary>
	/// Gets the event white.
	/// </summary>
	/// <returns>
	/// The event white.
	/// </returns>
	public bool GetEventWhite(){
		return mEventWhite;
	}

	/// <summary>
	/// イベントAが起動している場合の値
	/// </summary>
	/// <returns>
	/// The event A value.
	/// </returns>
	public int GetEventAVal()
	{
		// Returns the queued value at the read position, not mEventAVal.
		return mValListA[mUseCountA];
	}
	
	/// <summary>
	/// 経過時間イベントが起動している場合の値
	/// </summary>
	/// <returns>
	/// The event A value.
	/// </returns>
	public float GetTimeEvent()
	{
		return mTimeEvent;
	}
	
	/// <summary>
	/// フィニッシュイベントが起動している場合の値
	/// </summary>
	/// <returns>
	/// The event finish.
	/// </returns>
	public bool GetEventFinish()
	{
		return mEventFinish;
	}

	/// <summary>
	/// カメラ演出発動イベントが起動している場合の値
	/// </summary>
	/// <returns>
	/// The event AnimCamera.
	/// </returns>
	public bool GetEventAnimCamera()
	{
		return mEventAnimCamera;
	}
	
	/// <summary>
	/// SEイベントが起動している場合の値
	/// </summary>
	/// <returns>
	/// The event SE.
	/// </returns>
	public int GetEventSe()
	{
		return mEventSe;
	}

	/// <summary>
	/// アニメーションを変更
	/// </summary>
	/// <param name='hash'>
	/// 変更するアニメ
	/// </param>
	/// <param name='fNormaliedTime'>
	/// Fn normalied time.
	/// 最初の再生時間
	/// </param>
	public void ChangeAnim( int hash, float fNormaliedTime = 0.0f )
	{		
		// All event flags and the A queue are cleared before playing so events from the previous
		// animation cannot leak into the new one.
		mEventA = false;
		mEventB = false;
		mEventHitEffect = false;
		mEventHit = false;
		mEventDamage = false;
		mEventEnemyTrans = false;
		mEventBlack = false;
		mEventWhite = false;
		mEventAVal = 0;
		mTimeEvent = -1.0f;	
		mEventFinish = false;
		mEventAnimCamera = false;
		mEventSe = -1;

		mAnimeLoopCount = 0;
		mAnimeEnd = false;
		
		mCountA = 0;
		mUseCountA = 0;
		
		mAnimator.Play( hash, -1, fNormaliedTime );
		mNextHash = hash;
	}
	
	/// <summary>
	/// フレームレートを取得
	/// </summary>
	/// <returns>
	/// フレームレート
	/// </returns>
	public float GetFrameRate()
	{
		return mAnimator.speed;
	}

	/// <summary>
	/// フレームレートを設定
	/// </summary>
	/// <param name='set'>
	/// フレームレート
	/// </param>
	public void SetFrameRate( float set )
	{
		mAnimSpeed = set;
		mAnimator.speed = mAnimSpeed;
	}

	/// <summary>
	/// アニメーション再生
	/// </summary>
	public void Play()
	{
		// Restores the speed last set by SetFrameRate, undoing Stop.
		mAnimator.speed = mAnimSpeed;
	}

	/// <summary>
	/// アニメーション停止
	/// </summary>
	public void Stop()
	{
		mAnimator.speed = 0.0f;
	}
	
	/// <summary>
	/// アニメーションが再生中かを取得
	/// </summary>
	/// <returns>
	/// アニメーションが再生中ならtrue
	/// </returns>
	public bool IsPlay()
	{
		if( mAnimator.speed > 0.01f ){
			return true;
		}
		return false;
	}

	/// <summary>
	/// このスクリプトの初期化
	/// </summary>
	virtual protected void Awake()
	{
		mAnimator = (Animator)(transform.GetComponent("Animator"));
		mAnimSpeed = 1.0f;
		mAnimator.speed = 1.0f;
		mNextHash = 0;
		
		mEventA = false;
		mEventB = false;
		mEventHitEffect = false;
		mEventHit = false;
		mEventDamage = false;
		mEventEnemyTrans = false;
		mEventBlack = false;
		mEventWhite = false;
		mEventAVal = 0;
		mTimeEvent = -1.0f;
		mEventFinish = false;
		mEventAnimCamera = false;
		mEventSe = -1;

		mAnimeLoopCount = 0;
		mAnimeEnd = false;
		
		mCountA = 0;
		mUseCountA = 0;
	}
	
	/// <summary>
	/// 現アニメーションのハッシュ
	/// </summary>
	/// <returns>
	/// ハッシュ.
	/// </returns>
	public int GetHash(){
		return mNextHash;
	}
	
	/// <summary>
	/// Gets the anim normalized time.
	/// </summary>
	/// <returns>
	/// The anim normalized time.
	/// </returns>
	public float GetAnimNormalizedTime()
	{
		return mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
	}
}
