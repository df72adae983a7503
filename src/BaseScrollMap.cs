using Battle;
using UnityEngine;

/// <summary>
/// ベーススクロールマップクラス
/// </summary>
public class BaseScrollMap : MonoBehaviour 
{
	/// <summary>
	/// 背景(一枚)の横幅.
	/// </summary>
	const float BG_WIDTH_SIZE = 1280.0f;
	
	/// <summary>
	/// 背景(一枚)の横幅の半分.
	/// </summary>
	const float BG_WIDTH_HALF_SIZE = 640.0f;

	/// <summary>
	/// 背景の上部分の座標.
	/// </summary>
	const float BG_TOP_POS_Y = 350.0f;
	
	/// <summary>
	/// 背景の下部分の座標.
	/// </summary>
	const float BG_BOTTOM_POS_Y = -350.0f;
	
	/// <summary>
	/// 背景の近景の奥行き.
	/// </summary>
	const float BG_NEAR_PRIO = 0.0f;

	/// <summary>
	/// 背景の中景の奥行き.
	/// </summary>
	const float BG_MIDDLE_PRIO = 1.0f;
	
	/// <summary>
	/// 背景の遠景の奥行き.
	/// </summary>
	const float BG_FAR_PRIO = 2.0f;

	/// <summary>
	/// ギリギリいての判定用.
	/// </summary>
	const float CHECK_MIN_VAL = 0.25f;

	//管理系
	/// <summary>
	/// バトルマネージャー.
	/// </summary>
	public BattleManager_Script mBattleManager;

	/// <summary>
	/// 背景用オブジェクト群.
	/// </summary>
	private GameObject[] mBaseBgA;
	private GameObject[] mBaseBgB;

	/// <summary>
	/// Index 0 is the near layer at the bottom and does not parallax; layers 1 and 2 move at 0.2
	/// and 0.3 of the camera motion.
	/// </summary>
	private float [] BG_POS_Y_TBL = new float[]{ BG_BOTTOM_POS_Y, BG_TOP_POS_Y, BG_TOP_POS_Y };
	private float [] PRIO_TBL = new float[]{ BG_NEAR_PRIO, BG_MIDDLE_PRIO, BG_FAR_PRIO };
	private float [] SPEED_TBL = new float[]{ 0.0f, 0.2f, 0.3f };

	/// <summary>
	/// スプライトレンダー.
	/// </summary>
	private SpriteRenderer[] mSpRendererA;
	private SpriteRenderer[] mSpRendererB;

	/// <summary>
	/// バトルのメイン階層.
	/// </summary>
	private Transform mPanelMain;

	//色変更系
	/// <summary>
	/// 変更する色.
	/// </summary>
	private Color mChangeColor;

	/// <summary>
	/// サブカラー.
	/// 色変更する際に、現在のカラーに引いたりするもの.
	/// </summary>
	private Color mSubColor;

	/// <summary>
	/// 現在の色.
	/// </summary>
	private Color mNowColor;

	/// <summary>
	/// 背景座標.
	/// </summary>
	private Vector3[] mBaseBgPosA;
	private Vector3[] mBaseBgPosB;

	/// <summary>
	/// スクロール計算用の座標.
	/// </summary>
	private float mLimitLeftX;
	private float mBeforeCameraPosX;
	private float mMoveY;

	/// <summary>
	/// BaseID.
	/// </summary>
	private int mBgID;

	/// <summary>
	/// 色の変更をカウント.
	/// </summary>
	private int mColorChangeCount;

	/// <summary>
	/// 色の変更の後の待ちカウント.
	/// </summary>
	private int mColorWaitCount;

	/// <summary>
	/// Now色変更カウント.
	/// </summary>
	private int mNowChangeCount;

	/// <summary>
	/// Now色変更の待ちカウント.
	/// </summary>
	private int mNowWaitCount;
	/// <summary>
	/// 現在の色変更状態.
	/// 色判定用のフラグ.
	/// 変更している時にtrue、していない時はfalse.
	/// </summary>
	private bool mColorChange;
	
	/// <summary>
	/// 背景のIDを設定する.
	/// </summary>
	/// <param name='ID'>
	/// ID.
	/// </param>
	public void SetBGID( int ID ){
		mBgID = ID;
	}
	
	/// <summary>
	/// 背景のIDを取得する.
	/// </summary>
	/// <returns>
	/// 判定結果.
	/// </returns>
	public int GetBGID(){
		return mBgID;
	}
	
	/// <summary>
	/// 色の変更を行うタイミングを指定する.
	/// </summary>
	/// <param name='count'>
	/// カウント.
	/// </param>
	public void SetColorChangeCount( int count ){
		mColorChangeCount = count;
	}
	
	/// <summary>
	/// 色の変更を行うタイミングを取得する.
	/// </summary>
	/// <returns>
	/// 判定結果.
	/// </returns>
	public int GetColorChangeCount(){
		return mColorChangeCount;
	}
	
	/// <summary>
	/// 色の変更を行う待ちを指定する.
	/// </summary>
	/// <param name='count'>
	/// カウント.
	/// </param>
	public void SetColorWaitCount( int count ){
		mColorWaitCount = count;
	}
	
	/// <summary>
	/// 色の変更を行う待ちを取得する.
	/// </summary>
	/// <returns>
	/// 色の変更を行う待ち.
	/// </returns>
	public int GetColorWaitCount(){
		return mColorWaitCount;
	}
	
	/// <summary>
	/// 変更する色を指定する.
	/// </summary>
	/// <param name='r'>
	/// r.
	/// </param>
	/// <param name='b'>
	/// b.
	/// </param>
	/// <param name='g'>
	/// g.
	/// </param>
	/// <param name='a'>
	/// a.
	/// </param>
	public void SetChangeColor( float r, float b, float g, float a ){
		mChangeColor.r = r;
		mChangeColor.g = g;
		mChangeColor.b = b;
		mChangeColor.a = a;
	}
 
	/// <summary>
	/// 初期化.
	/// </summary>
	void Start ()
	{
		mPanelMain  = mBattleManager.GetPanelMainTransform();
		
		mNowColor = Color.white;
		
		mBaseBgA = new GameObject[ 3 ];
		mBaseBgB = new GameObject[ 3 ];
		
		mSpRendererA = new SpriteRenderer[ 3 ];
		mSpRendererB = new SpriteRenderer[ 3 ];
		
		mBaseBgPosA = new Vector3[ 3 ];
		mBaseBgPosB = new Vector3[ 3 ];
		
		//初期化
		mBgID = 0;
		// Colour change and wait counts set before Start are kept.
		mBeforeCameraPosX = 0.0f;
		mMoveY = 0.0f;
		
		//色変更計算
		if( mColorChangeCount > 0 ){
			// Per-frame step from white to the target, e.g. r target 0.5 over 10 frames gives
			// 0.05.
			mSubColor.r = ( 1.0f - mChangeColor.r ) / mColorChangeCount;
			mSubColor.g = ( 1.0f - mChangeColor.g ) / mColorChangeCount;
			mSubColor.b = ( 1.0f - mChangeColor.b ) / mColorChangeCount;
			mSubColor.a = ( 1.0f - mChangeColor.a ) / mColorChangeCount;
		}
		
		for( int i = 0; i < 3; i++ ){
			// Both A and B copies use mBgAObj; two tiles per layer cover the view while one wraps.
			mBaseBgA[i] = Instantiate( mBattleManager.mBattleRoot.mBgAObj[i] ) as GameObject;
			mSpRendererA[i] = mBaseBgA[i].GetComponent<SpriteRenderer>();
			mBaseBgA[i].transform.parent = mPanelMain;
			
			mBaseBgB[i] = Instantiate( mBattleManager.mBattleRoot.mBgAObj[i] ) as GameObject;
			mSpRendererB[i] = mBaseBgB[i].GetComponent<SpriteRenderer>();
			mBaseBgB[i].transform.parent = mPanelMain;
		}
		
		mLimitLeftX = mBattleManager.GetLimitLeftX();
		mNowChangeCount = 0;
		mNowWaitCount = 0;
		mColorChange = false;
		
		//初期座標
		InitBgPos();
	}
	
	/// <summary>
	/// 更新後に実行する処理.
	/// </summary>
	void LateUpdate()
	{
		CalcBgPos();
		CalcBgColor();
	}
	
	/// <summary>
	/// 背景の座標の初期化.
	/// </summary>
	public void InitBgPos()
	{
		float centerX = ( mBattleManager.scaleCal() - mPanelMain.transform.localPosition.x );
		mBeforeCameraPosX = centerX;
		float diffX = centerX - mLimitLeftX;
		// Number of whole tile widths from the left limit to the view centre, truncated toward
		// zero.
		int mainScreen = (int)( diffX / BG_WIDTH_SIZE );
		for( int i = 0; i < 3; i++ ){
			mBaseBgPosA[i].x = mLimitLeftX + mainScreen * BG_WIDTH_SIZE;
			mBaseBgPosA[i].y = BG_POS_Y_TBL[i] + mMoveY;
			mBaseBgPosA[i].z = 990.0f + PRIO_TBL[i];
			// Tile B goes on the side of the centre that A does not cover.
			if( mBaseBgPosA[i].x > centerX ){
				mBaseBgPosB[i].x = mBaseBgPosA[i].x - BG_WIDTH_SIZE;
			}
			else{
				mBaseBgPosB[i].x = mBaseBgPosA[i].x + BG_WIDTH_SIZE;
			}
			mBaseBgPosB[i].y = BG_POS_Y_TBL[i] + mMoveY;
			mBaseBgPosB[i].z = 990.0f + PRIO_TBL[i];
			mBaseBgA[i].transform.localPosition = mBaseBgPosA[i];
			mBaseBgB[i].transform.localPosition = mBaseBgPosB[i];
		}
				
	}
	
	/// <summary>
	/// 背景座標を計算.
	/// </summary>
	private void CalcBgPos()
	{
		float centerX = ( mBattleManager.scaleCal() - mPanelMain.transform.localPosition.x );
		float diffX1 = Mathf.Abs( centerX - mBaseBgPosA[0].x );
		float diffX2 = Mathf.Abs( centerX - mBaseBgPosB[0].x );
		float changeX = centerX - mBeforeCameraPosX;
		mBeforeCameraPosX = centerX;
		// A jump of half a tile or more cannot be tracked incrementally, so positions are rebuilt.
		if( Mathf.Abs( changeX ) >= BG_WIDTH_HALF_SIZE ){
			InitBgPos();
			return ;
		}
		// When a tile holds the centre, the other is moved to the far side so there is never a
		// gap.
		if( diffX1 < BG_WIDTH_HALF_SIZE ){
			if( mBaseBgPosA[0].x > centerX ){
				mBaseBgPosB[0].x = mBaseBgPosA[0].x - BG_WIDTH_SIZE;
			}
			else{
				mBaseBgPosB[0].x = mBaseBgPosA[0].x + BG_WIDTH_SIZE;
			}
		}
		if( diffX2 < BG_WIDTH_HALF_SIZE ){
			if( mBaseBgPosB[0].x > centerX ){
				mBaseBgPosA[0].x = mBaseBgPosB[0].x - BG_WIDTH_SIZE;
			}
			else{
				mBaseBgPosA[0].x = mBaseBgPosB[0].x + BG_WIDTH_SIZE;
			}
		}
		mBaseBgA[0].transform.localPosition = mBaseBgPosA[0];
		mBaseBgB[0].transform.localPosition = mBaseBgPosB[0];
		// Tiny camera moves are ignored for the parallax layers to avoid jitter.
		if( Mathf.Abs( changeX ) > CHECK_MIN_VAL ){
			for( int i = 1; i < 3; i++ ){
				mBaseBgPosA[i].x += changeX * SPEED_TBL[i];
				mBaseBgPosB[i].x += changeX * SPEED_TBL[i];
				diffX1 = Mathf.Abs( centerX - mBaseBgPosA[i].x );
				diffX2 = Mathf.Abs( centerX - mBaseBgPosB[i].x );
				if( diffX1 < BG_WIDTH_HALF_SIZE ){
					if( mBaseBgPosA[i].x > centerX ){
						mBaseBgPosB[i].x = mBaseBgPosA[i].x - BG_WIDTH_SIZE;
					}
					else{
						mBaseBgPosB[i].x = mBaseBgPosA[i].x + BG_WIDTH_SIZE;
					}
				}
				if( diffX2 < BG_WIDTH_HALF_SIZE ){
					if( mBaseBgPosB[i].x > centerX ){
						mBaseBgPosA[i].x = mBaseBgPosB[i].x - BG_WIDTH_SIZE;
					}
					else{
						mBaseBgPosA[i].x = mBaseBgPosB[i].x + BG_WIDTH_SIZE;
					}
				}
				mBaseBgA[i].transform.localPosition = mBaseBgPosA[i];
				mBaseBgB[i].transform.localPosition = mBaseBgPosB[i];
			}
		}
	}
	
	/// <summary>
	/// 背景色の計算.
	/// </summary>
	private void CalcBgColor()
	{
		//色変更
		if( mColorChangeCount > 0 ){
			// Per-frame step from white to the target, kept current with the latest settings.
			mSubColor.r = ( 1.0f - mChangeColor.r ) / mColorChangeCount;
			mSubColor.g = ( 1.0f - mChangeColor.g ) / mColorChangeCount;
			mSubColor.b = ( 1.0f - mChangeColor.b ) / mColorChangeCount;
			mSubColor.a = ( 1.0f - mChangeColor.a ) / mColorChangeCount;
			
			// A negative change count means the wait phase between cycles.
			if( mNowChangeCount >= 0 ){
				//色変更処理
				if( !mColorChange ){
					mNowColor -= mSubColor;
				}
				else{
					mNowColor += mSubColor;
				}
				
				//変更回数
				mNowChangeCount++;
				if( mNowChangeCount >= mColorChangeCount ){
					//色固定変更&待ち
					if( !mColorChange ){
						// Snaps to the exact target to remove float drift, then starts stepping
						// back to white.
						mNowColor = mChangeColor;
						mNowChangeCount = 0;
						mColorChange = true;
					}
					else{ //元色に戻す
						mNowColor = Color.white;
						mNowChangeCount = -1;
						mColorChange = false;
					}
				}
				
				for( int i = 0; i < 3; i++ ){
					mSpRendererA[i].color = mNowColor;
					mSpRendererB[i].color = mNowColor;
				}
				
			}else{
				//待ち時間を進める
				mNowWaitCount++;
				if( mNowWaitCount >= mColorWaitCount ){
					mNowWaitCount = 0;
					mNowChangeCount = 0;
				}
			}
		}
	}

	/// <summary>
	/// 背景のオブジェクトの座標を垂直に移動させる.
	/// </summary>
	/// <param name='fMoveY'>
	/// 垂直に移動させる量.
	/// </param>
	public void SetMoveBgPosY( float fMoveY )
	{
		mMoveY = fMoveY;
		for( int i = 0; i < 3; i++ ){
			mBaseBgPosA[i].y = BG_POS_Y_TBL[i] + mMoveY;
			mBaseBgPosB[i].y = BG_POS_Y_TBL[i] + mMoveY;
			mBaseBgA[i].transform.localPosition = mBaseBgPosA[i];
			mBaseBgB[i].transform.localPosition = mBaseBgPosB[i];
		}
	}

	/// <summary>
	/// 背景のオブジェクトの座標Yを初期値に戻す.
	/// </summary>
	public void SetBaseBgPosY()
	{
		mMoveY = 0.0f;
		for( int i = 0; i < 3; i++ ){
			mBaseBgPosA[i].y = BG_POS_Y_TBL[i];
			mBaseBgPosB[i].y = BG_POS_Y_TBL[i];
			mBaseBgA[i].transform.localPosition = mBaseBgPosA[i];
			mBaseBgB[i].transform.localPosition = mBaseBgPosB[i];
		}
	}
}
