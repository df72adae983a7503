/*
 * Plays one of three full-screen effects (clear, game over, battle start) and reports when it has
 * finished. A Draw call activates the chosen object with its renderers hidden and starts its
 * animator clip. Update runs only while this object is active. It waits one frame, turns the
 * renderers on, and then watches animator layer 0 until the clip ends. SetActive(false) resets the
 * flags, hides the effect objects and destroys the start effect, and IsEndFlag tells callers when
 * playback is over.
 */
using UnityEngine;

public class GameSceneEffect : MonoBehaviour
{
	public GameObject	mClear;						//074-017
	public GameObject	mGameOver;					//074-019
	public GameObject	mStart;						//090-003
	public Animator		mClearAnimator;				//074-018
	public Animator		mGameOverAnimator;			//074-020
	public Animator		mStartAnimator;				//090-004
	
	public string		mClearAnimName;				//080-002
	public string		mGameOverAnimName;			//080-003
	public string		mStartAnimName;				//090-005

	//シーンタイプ
	enum eSCENE_TYPE
	{
		eTYPE_CLEAR = 0,							//勝利
		eTYPE_GAMEOVER,								//敗北
		eTYPE_START,								//090-007
		eTYPE_NUM									//タイプ数
	}

	//初期化フラグ
	bool		mInitDraw;							//074-023
	bool		mDrawUpdate;						//080-004
	bool		mEndFlag;							//080-005
	eSCENE_TYPE	mSceneType;							//080-006

	//**************************************************074-025
	void Awake()
	{
		mInitDraw = false;							//074-023
		mDrawUpdate = false;						//080-005
		// The end flag starts true, so IsEndFlag reports finished until a Draw call clears it.
		mEndFlag = true;							//080-006
		
		mSceneType = eSCENE_TYPE.eTYPE_CLEAR;		//080-007
	}

	//**************************************************074-024
	void Update()
	{
		if( mDrawUpdate == true )
		{
			//初期化完了
			if( mInitDraw == true )
			{
				switch( mSceneType )
				{
				//0勝利
				case  eSCENE_TYPE.eTYPE_CLEAR:		//080-008
					//未描画
					if( mClear.renderer.enabled == false )
					{
						mClear.renderer.enabled = true;
						//子供も描画する
						for( int n = 0; n < mClear.transform.childCount; n++ )
						{
							// Only direct children are switched on, and each one must have a
							// Renderer or this line throws NullReferenceException.
							mClear.transform.GetChild( n ).renderer.enabled = true;
						}
						
					//描画完了チェック
					}else
					{
						//再生ループが設定されていない場合、
						//アニメ終了後に終了判定終了フラグオン
						if( mClearAnimator.GetCurrentAnimatorStateInfo( 0 ).loop == false )
						{
							// A non-looping clip is done once normalizedTime reaches 1, one full
							// pass; a looping state counts as done as soon as the renderers are
							// on.
							if( mClearAnimator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1f )
							{
								mEndFlag = true;
							}
						}else
						{
							mEndFlag = true;
						}
					}
					break;
					
				//1敗北
				case  eSCENE_TYPE.eTYPE_GAMEOVER:	//080-011
					//未描画
					if( mGameOver.renderer.enabled == false )
					{
						mGameOver.renderer.enabled = true;
						//子供も描画する
						for( int n = 0; n < mGameOver.transform.childCount; n++ )
						{
							mGameOver.transform.GetChild( n ).renderer.enabled = true;
						}
						
					//描画完了チェック
					}else
					{
						//再生ループが設定されていない場合、
						//アニメ終了後に終了判定終了フラグオン
						if( mGameOverAnimator.GetCurrentAnimatorStateInfo( 0 ).loop == false )
						{
							if( mGameOverAnimator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1f )
							{
								mEndFlag = true;
							}
						}else
						{
							mEndFlag = true;
						}
					}
					break;

				//2バトル開始
				case  eSCENE_TYPE.eTYPE_START:		//090-008
					if( mStart != null )
					{
						//未描画
						if( mStart.renderer.enabled == false )
						{
							mStart.renderer.enabled = true;
							//子供も描画する
							for( int n = 0; n < mStart.transform.childCount; n++ )
							{
								mStart.transform.GetChild( n ).renderer.enabled = true;
							}
							
						//描画完了チェック
						}else
						{
							//再生ループが設定されていない場合、
							//アニメ終了後にエフェクトを破棄する
							if( mStartAnimator.GetCurrentAnimatorStateInfo( 0 ).loop == false )
							{
								if( mStartAnimator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1f )
								{
									// The start effect finishes by deactivating this object, which
									// also raises mEndFlag since the object is active, and by
									// destroying the start object.
									this.SetActive( false );
									Object.Destroy( mStart.gameObject );	//090-009
								}
							}else
							{
								mEndFlag = true;
							}
						}
						
					}else
					{
						// With no start object assigned, the start request finishes on the second
						// frame without showing anything.
						this.SetActive( false );
						mEndFlag = true;
					}
					break;
				
				}
				
			//初期化が完了していない場合、初期化フラグを作る
			}else
			{
				// The first Update after a Draw call only lands here; the renderers are enabled on
				// the second frame and completion is tested from the third.
				mInitDraw = true;
			}
		}
	}

	//*********************************************080-009
	//有効、無効化
	public void SetActive(bool bSet)
	{
		//非表示にする場合、各種フラグをおろす
		if( this.gameObject.activeSelf == true && bSet == false )
		{
			// Resets happen only when an active object is being turned off; enabling, or disabling
			// an already inactive object, just forwards the call.
			this.mDrawUpdate = false;			//080-010
			this.mInitDraw = false;				//080-011
			this.mEndFlag = true;				//080-012

			mClear.SetActive( false );						//勝利画像オブジェクト非表示		080-001

			mGameOver.SetActive( false );					//敗北画像オブジェクト非表示		080-001
			
			//091-002
			if( mStart != null )
			{
				mStart.SetActive( false );					//バトル開始画像オブジェクト非表示		091-002
				// Only the start effect is destroyed, and only when it was the last one drawn; the
				// clear and game over objects are just hidden.
				if( mSceneType == eSCENE_TYPE.eTYPE_START )
				{
					Object.Destroy( mStart.gameObject );	//バトル開始エフェクト破棄		091-002
				}
			}
		}

		this.gameObject.SetActive( bSet );					//応答オブジェクト表示

	}

	//*********************************************080-010
	public bool IsActive()
	{
		// Reports only this object's own active flag, not whether it is active in the hierarchy.
		return  this.gameObject.activeSelf;
	}
	
	//*********************************************080-013
	//勝利画面再生
	public void DrawClear()
	{
		// Clearing mInitDraw restarts the one-frame wait in Update, and clearing the end flag
		// makes callers polling IsEndFlag wait for this clip.
		this.mDrawUpdate = true;								//描画開始
		this.mInitDraw = false;									//初期化してない状態
		this.mEndFlag = false;									//終了していない状態
		
		mClear.SetActive( true );								//勝利画像オブジェクト表示
		// The object becomes active, but its renderer and its children's stay off until Update
		// turns them on, while the animator starts at once.
		mClear.renderer.enabled = false;						//画像を非表示にする
		//子供も非表示にする
		for( int n = 0; n < mClear.transform.childCount; n++ )
		{
			mClear.transform.GetChild( n ).renderer.enabled = false;
		}
		mClearAnimator.Play( mClearAnimName );					//再生アニメ設定
		
		mSceneType = eSCENE_TYPE.eTYPE_CLEAR;					//080-014
	}
	
	//*********************************************080-016
	//敗北画面再生
	public void DrawGameOver()
	{
		this.mDrawUpdate = true;								//描画開始
		this.mInitDraw = false;									//初期化してない状態
		this.mEndFlag = false;									//終了していない状態
		
		mGameOver.SetActive( true );							//敗北画像オブジェクト表示
		mGameOver.renderer.enabled = false;						//画像を非表示にする
		//子供も非表示にする
		for( int n = 0; n < mGameOver.transform.childCount; n++ )
		{
			mGameOver.transform.GetChild( n ).renderer.enabled = false;
		}
		mGameOverAnimator.Play( mGameOverAnimName );			//再生アニメ設定
		
		mSceneType = eSCENE_TYPE.eTYPE_GAMEOVER;				//080-017
	}

	//*********************************************090-010
	//バトル開始画面再生
	public void DrawStart()
	{
		this.mDrawUpdate = true;								//描画開始
		this.mInitDraw = false;									//初期化してない状態
		this.mEndFlag = false;									//終了していない状態
		
		// mStart may be unassigned; the scene type is still set so that Update can end the request
		// without an effect.
		if( mStart != null )
		{
			mStart.SetActive( true );							//バトル開始画像オブジェクト表示
			mStart.renderer.enabled = false;					//画像を非表示にする
			//子供も非表示にする
			for( int n = 0; n < mStart.transform.childCount; n++ )
			{
				mStart.transform.GetChild( n ).renderer.enabled = false;
			}
			mStartAnimator.Play( mStartAnimName );				//再生アニメ設定
		}
		
		mSceneType = eSCENE_TYPE.eTYPE_START;					//090-011
	}
	
	//*********************************************080-019
	//再生終了したか？
	public bool IsEndFlag()
	{
		return mEndFlag;
	}
	
}
