/*
 * Moves one map object toward a selected point, detouring around circle-bounded polygon obstacles
 * from BattleManager_Script. SetSelectPoint stores the goal and calls PeakMove, which picks the
 * next waypoint. That waypoint is the goal when the straight line is clear; otherwise it is a
 * corner (peak) of the nearest blocking obstacle, plus a direction around it. Update steps toward
 * the waypoint through PointMove, and each arrival reruns PeakMove, so the detour is rebuilt until
 * the direct line clears. Unless paused, each frame also clamps the object to the map limits,
 * refreshes tile and speed, and sets z from y.
 */
using Battle;
using UnityEngine;
using System.Collections;
using System.Globalization;

public class Transport_Script : MonoBehaviour {

	// 移動状態のステート.
	enum eTRANSPORT_STATE
	{
		eSTATE_NONE ,						// ステートなし.
		/// <summary>
		/// Set by ContinueSelectWait; Update has no case for it, so the object does not move until
		/// ContinueReset returns the state to NONE.
		/// </summary>
		eSTATE_CONTINUE ,					// 選択移動用ステート加算.
		eSTATE_WAIT ,						// 停止（入力待ち）.
		eSTATE_MOVE ,						// 移動.
		eSTATE_GOAL ,						// ゴール.
		eSTATE_RESET ,						// リセット.
	} ;

	//-------------------------------------------
	// マクロ定義
	//-------------------------------------------
	const int	MAX_CHECK_BLOCK = 9;		// 衝突店チェック数.
	const int	SELECT_MOVE_WAIT_TIME = 75;	// 選択移動再開時間.
	const int	RECALC_NUM = 6;				// 距離再計算フレーム数.

	/// <summary>
	/// Assigned in Start and read by PeakMove, so SetSelectPoint has to come after Start has run.
	/// </summary>
	BattleManager_Script mBattleManager ;

	// 位置.
	private Vector2 mPosVec ;
	
	// 移動補間.
	private Vector2 mMapLimitLU ;				// マップ範囲左上.
	private Vector2 mMapLimitRD ;				// マップ範囲右下.
	/// <summary>
	/// Selected target after any push-out by PeakMove; unlike mPosGoal it can be shifted by
	/// mHitRadius away from an obstacle edge.
	/// </summary>
	private float mPosInstantiateX ,			// X座標を合わせるためのもの.
				  mPosInstantiateY ;			// Y座標を合わせるためのもの.
	/// <summary>
	/// Waypoint PointMove heads for: a peak during a detour, or the (possibly shifted) selected
	/// point on the final leg.
	/// </summary>
	private float mPosPointX ,					// 現在到達ポイントX.
				  mPosPointY ;					// 現在到達ポイントY.
	/// <summary>
	/// Fixed by SetSelectPoint and read only by IsGoalPos; PeakMove's push-out never moves it.
	/// </summary>
	private float mPosGoalX ,					// ゴール(X軸).
				  mPosGoalY ;					// ゴール(Y軸).
	/// <summary>
	/// Serves as the goal arrival distance, the push-out distance from obstacle edges and the
	/// margin kept from the map limits.
	/// </summary>
	private float mHitRadius ;					// 当たり判定の半径.
	private float mMoveSpeed ;					// 移動速度.
	/// <summary>
	/// Base speed captured in Start (1.5); CheckUnitMapAttr derives mMoveSpeed from it, and
	/// SetMoveSpeed leaves it unchanged.
	/// </summary>
	private float mMoveSpeedMax ;				// 移動速度Max.
	private int mTransportId ;					// 移動オブジェクトid.
	/// <summary>
	/// Index of the obstacle currently being circled, -1 for none; when PeakMove finds a different
	/// one it plans a new entry peak and direction.
	/// </summary>
	private int mBridgeNo ;						// 進むブリッジ.
	/// <summary>
	/// Index into that obstacle's peak list; mPeakMoveVal steps it by +1 or -1 with wraparound on
	/// each arrival.
	/// </summary>
	private int mPeakNo ;						// Peakの位置.
	private int mPeakMoveVal ;					// 進む方向(点).
	private int mTileMapNo ;					// マップ(TileMap)No.
	private int mUnitMapAttr ;					// 味方ステータス属性.

	/// <summary>
	/// mNextPeak makes PointMove call PeakMove on arrival, mEndPeak makes it call PeakMoveEnd;
	/// every exit of PeakMove sets exactly one of them.
	/// </summary>
	private bool mNextPeak ;					// 一つ次へﾌﾗｸﾞ.
	private bool mEndPeak ;						// 最後のPeak到達.

	// 状態.
	private eTRANSPORT_STATE mTransportState ;
	
	// Use this for initialization
	void Start () {

		// Needs a scene object named BattleManager that carries BattleManager_Script.
		mBattleManager = GameObject.Find("BattleManager").transform.GetComponent<BattleManager_Script>() ;
		TileMap tileMap = mBattleManager.GetTileMap() ;

		// LU holds the smaller x and larger y, RD the larger x and smaller y, as the comparisons
		// in OutFrameHitCheck and CheckLimitMapPos show.
		mMapLimitLU = tileMap.GetPostRaceLimited( BattleRaceLimitedMap.MAP_RLIMITED_LU ) ;
		mMapLimitRD = tileMap.GetPostRaceLimited( BattleRaceLimitedMap.MAP_RLIMITED_RD ) ;

		mHitRadius = 30.0f ;
		mMoveSpeed = 1.5f ;
		mMoveSpeedMax = mMoveSpeed ;
		
		// Replaces the NONE set in Awake, so the first Update goes straight to MOVE without
		// waiting for the game start flag.
		mTransportState = eTRANSPORT_STATE.eSTATE_WAIT ;
	}

	// Update is called once per frame
	void Update () {

		// While paused nothing below runs, including the map clamp and depth update.
		if( mBattleManager.GetGamePauseFlag() )
		{
			return ;
		}

		switch( mTransportState )
		{
		case eTRANSPORT_STATE.eSTATE_NONE :
			// NONE is reached again through ContinueReset; movement resumes once the battle
			// reports the game as started.
			if( mBattleManager.GetGameStartFlag() == true )
			{
				mTransportState = eTRANSPORT_STATE.eSTATE_MOVE ;
			}
			break;
		case eTRANSPORT_STATE.eSTATE_WAIT :
			mTransportState = eTRANSPORT_STATE.eSTATE_MOVE ;
			break ;
		case eTRANSPORT_STATE.eSTATE_MOVE :
			
			// Arrival is measured against the original goal, not the waypoint; deactivating the
			// object also stops its Update calls.
			if( IsGoalPos() == false )
			{
				PointMove() ;
			}
			else
			{
				this.gameObject.SetActive( false ) ;
			}
			break ;
		}

		
		// Runs after the move so a step past the map edge is pulled back in the same frame; a
		// clamp also drops the current route.
		CheckOutFrameHit() ;

		// Uses the clamped position, and CheckUnitMapAttr depends on this tile number being
		// current.
		mTileMapNo = mBattleManager.CalcMapNo( this.transform.localPosition.x ,
											  this.transform.localPosition.y ) ;

		CheckUnitMapAttr() ;

		// Kept last because it overwrites localPosition.z from the final y.
		CalcPriority() ;
	}

	//
	// 設定.
	//
	public void SetID( int set )
	{
		mTransportId = set ;
	}

	//
	// 取得.
	//
	public int GetID()
	{
		return mTransportId ;
	}
	
	// セレクト地点設定.
	public void SetSelectPoint( float fSetPosX , float fSetPosY )
	{
		// Waypoint target and goal both start as the given point; PeakMoveSetting then clears the
		// old route before planning.
		mPosInstantiateX = fSetPosX ;
		mPosInstantiateY = fSetPosY ;

		mPosGoalX = mPosInstantiateX ;
		mPosGoalY = mPosInstantiateY ;

		PeakMoveSetting() ;
	}
	
	// Peak関連の調整.
	private void PeakMoveSetting()
	{
		// Resetting mBridgeNo to -1 makes the next PeakMove plan a fresh entry peak even if the
		// same obstacle still blocks the way.
		mBridgeNo = -1 ;
		mPeakNo = -1 ;
		mPeakMoveVal = -1 ;
		
		PeakMove() ;
	}
	
	//
	// 当たり判定の半径設定.
	//
	public void SetHitRadius( float rad )
	{
		// Start assigns 30, so a value set before Start is overwritten.
		mHitRadius = rad ;
	}

	//
	// 当たり判定の半径取得.
	//
	public float GetHitRadius()
	{
		return mHitRadius ;
	}
	
	//
	// 移動速度の設定.
	//
	public void SetMoveSpeed( float speed )
	{
		// On tiles with attribute 0 or -1 CheckUnitMapAttr recomputes speed from mMoveSpeedMax
		// every frame, so this value only persists on other attributes.
		mMoveSpeed = speed ;
	}

	//
	// 移動速度の取得.
	//
	public float GetMoveSpeed()
	{
		return mMoveSpeed ;
	}

	//
	// 現在の地点を返す.
	//
	public Vector2 GetNowPosition()
	{
		return new Vector2 ( this.transform.localPosition.x , this.transform.localPosition.y ) ;
	}

	//
	// ゴールしているかのフラグ.
	//
	public bool IsWait()
	{
		bool flag = false ;
		// WAIT lasts a single frame after Start, because Update switches it to MOVE at once.
		if( mTransportState == eTRANSPORT_STATE.eSTATE_WAIT ||
		 	mTransportState == eTRANSPORT_STATE.eSTATE_RESET )
		{
			flag = true ;
		}

		return flag ;
	}

	//
	// 最初の初期化.
	//
	void Awake()
	{
		// Awake runs before Start, which then overwrites the radius, speeds, map limits and state
		// set here.
		mPosVec = new Vector2( 0.0f , 1.0f ) ;
		mMapLimitLU = new Vector2( 0.0f , 0.0f ) ;
		mMapLimitRD = new Vector2( 0.0f , 0.0f ) ;
		

		mPosInstantiateX = 0.0f ;
		mPosInstantiateY = 0.0f ;

		mPosPointX = 0.0f ;
		mPosPointY = 0.0f ;

		mPosGoalX = 0.0f ;
		mPosGoalY = 0.0f ;

		mHitRadius = 0.0f ;
		mMoveSpeed = 0.0f ;
		mMoveSpeedMax = 0.0f ;
		mTransportId = -1 ;

		mBridgeNo = -1 ;
		mPeakNo = -1 ;
		mPeakMoveVal = 0 ;
		
		mTileMapNo = 0 ;
		mUnitMapAttr = 0 ;

		mNextPeak = false ;
		mEndPeak = false ;

		mTransportState = eTRANSPORT_STATE.eSTATE_NONE ;
	}
	
	// Peak到達のたびに呼び出し
	// 次のPeakを決定する
	private void PeakMove()
	{
		// Entry i of listCircle (radius, x, y), listPoint (polygon edge vertices) and
		// listPointPeak (route corners) all describe the same obstacle.
		ArrayList listPoint = mBattleManager.GetListPoint() ;			// 進める場所
		ArrayList listPointPeak = mBattleManager.GetListPointPeak() ;	// ブリッジ元になっている始点と終点
		ArrayList listCircle = mBattleManager.GetListCircle() ;			// CircleCenter , Radius

		Vector2 nowPos = new Vector2( this.transform.localPosition.x , this.transform.localPosition.y ) ;
		Vector2 selectPos = new Vector2( mPosInstantiateX , mPosInstantiateY ) ;
		float circleDis ;	// 衝突位置
		// Collects the index of every bounding circle touched by the line from the current
		// position to the selected point.
		int[] circleIndex = new int[listCircle.Count] ;
		int circleCnt = 0 ;
		for( int i = 0 ; i < listCircle.Count ; i++ )
		{
			ArrayList circle = (ArrayList)listCircle[i] ;
			Vector2 circlePos = new Vector2( (float)circle[1] , (float)circle[2] ) ;
			if( CollisionUtil.LineCircleIntersect( nowPos , selectPos , circlePos , (float)circle[0] ) )
			{
				circleIndex[circleCnt] = i ;
				circleCnt++ ;
			}
		}
		
		// Circleに引っかかってない.
		if( circleCnt == 0 )
		{
			// Clear path: the selected point becomes the final waypoint, but if its hit circle
			// touches an obstacle edge it is first pushed out.
			bool nonFlag = false ;
			float nonMoveX = 0.0f ;
			float nonMoveY = 0.0f ;
			// Circle内外すり抜け処理.
			for( int i = 0 ; i < listCircle.Count ; i++ )
			{
				ArrayList listData = (ArrayList)listCircle[i] ;
				Vector2 circlePos = new Vector2( (float)listData[1] , (float)listData[2] ) ;
				// 円と円のどつきかチェック.
				if( CollisionUtil.FastCircleCircleIntersect( selectPos , mHitRadius , circlePos , (float)listData[0] , out circleDis ) )
				{
					ArrayList pointList = (ArrayList)listPoint[i] ;
					for( int j = 0 ; j < pointList.Count ; j++ )
					{
						// Vertex strings are comma-separated: fields 1 and 2 are x and y, fields 3
						// and 4 a push vector summed when the selected point touches the edge
						// starting there.
						string[] splStr = pointList[j].ToString().Split(',');
					
						// Taking (j+1) modulo Count closes the polygon by pairing the last vertex
						// with the first.
						string[] splAfterStr = pointList[(j+1)%pointList.Count].ToString().Split(',');

						Vector2 pointPos = new Vector2( float.Parse( splStr[1], CultureInfo.InvariantCulture ) , float.Parse ( splStr[2], CultureInfo.InvariantCulture ) ) ;
						Vector2 pointAfterPos = new Vector2( float.Parse( splAfterStr[1], CultureInfo.InvariantCulture ) , float.Parse ( splAfterStr[2], CultureInfo.InvariantCulture ) ) ;

						// 円の辺の線とセレクト地点と半径の円で線と円の衝突判定.
						if( CollisionUtil.LineCircleIntersect( pointPos , pointAfterPos , selectPos , mHitRadius ) )
						{
							nonFlag = true ;
							nonMoveX += float.Parse(splStr[3], CultureInfo.InvariantCulture) ;
							nonMoveY += float.Parse(splStr[4], CultureInfo.InvariantCulture) ;
						}
					}
				}
			}
			if( nonFlag == false )
			{
				// あたり判定にすごく近い距離にいる場合だけ問題( 特になにもしないように )
				mPosPointX = mPosInstantiateX ;
				mPosPointY = mPosInstantiateY ;
			}
			else
			{
				// 中心点から衝突地点に向く単位ベクトルをだす.
				Vector2 vec = new Vector2( nonMoveX , nonMoveY ) ;
				// The summed push is scaled to mHitRadius, e.g. a sum of (3, 4) with radius 30
				// shifts the point by (18, 24); a sum cancelling to zero normalizes to zero and
				// leaves it in place.
				vec.Normalize() ;
				vec *= mHitRadius ;
				// 半径分内外に動かす.
				mPosPointX = mPosInstantiateX + vec.x ;
				mPosPointY = mPosInstantiateY + vec.y ;
				
				mPosInstantiateX = mPosPointX ;
				mPosInstantiateY = mPosPointY ;
			}

			// Final leg: on arrival PointMove calls PeakMoveEnd instead of planning again.
			mNextPeak = false ;
			mEndPeak = true ;
			return ;
		}
		

		// Circleに引っかかってる場合.
		Vector2 dis = new Vector2( 0.0f , 0.0f ) ;
		// For each crossed circle, the edge intersection nearest the current position (entry) and
		// the one nearest the selected point (exit).
		Vector2[] nowDis = new Vector2[circleCnt] ;
		Vector2[] selectDis = new Vector2[circleCnt] ;
		float[] dicNowLimit = new float[circleCnt] ;
		float[] dicSelectLimit = new float[circleCnt] ;
		
		bool calcFlag = false ;
		int[] farCircleIndex = new int[circleCnt] ;
		int[] farPointIndex = new int[circleCnt] ;
		int farIndexCnt = 0 ;
		for( int i = 0 ; i < circleCnt ; i++ )
		{
			ArrayList pointList = (ArrayList)listPoint[circleIndex[i]] ;

			// Starting at MaxValue lets the first intersection found always be taken.
			dicNowLimit[i] = float.MaxValue ;
			dicSelectLimit[i] = float.MaxValue ;
			
			// とりあえず近い距離を調べる.
			bool wallCalcFlag = false ;
			for( int j = 0 ; j < pointList.Count ; j++ )
			{
				string[] splStr = pointList[j].ToString().Split(',');
				string[] splAfterStr = pointList[(j+1)%pointList.Count].ToString().Split(',');

				Vector2 pointPos = new Vector2( float.Parse( splStr[1], CultureInfo.InvariantCulture ) , float.Parse ( splStr[2], CultureInfo.InvariantCulture ) ) ;
				Vector2 pointAfterPos = new Vector2( float.Parse( splAfterStr[1], CultureInfo.InvariantCulture ) , float.Parse ( splAfterStr[2], CultureInfo.InvariantCulture ) ) ;

				//-----------------------------------------------
				// 中心点から現在地点と目標地点の交点を確認する
				// 2文目の引数から交点地点を調べる
				//-----------------------------------------------
				if( CollisionUtil.LineLineIntersect( nowPos , selectPos , pointPos , pointAfterPos , out dis ) )
				{
					float nowDicLimit = CollisionUtil.FastDistance( nowPos , dis ) ;				// 現在地からどのくらい離れているか
					float selectDicLimit = CollisionUtil.FastDistance( selectPos , dis ) ;			// 目標地からどのくらい離れているか
					
					// もし目標地の方が近い場合入れ替える.
					if( dicNowLimit[i] > nowDicLimit )
					{
						dicNowLimit[i] = nowDicLimit ;
						nowDis[i] = dis ;
					}
					// もし現在地の方が近い場合入れ替える.
					if( dicSelectLimit[i] > selectDicLimit )
					{
						dicSelectLimit[i] = selectDicLimit ;
						selectDis[i] = dis ;
					}
					calcFlag = true ;
					wallCalcFlag = true ;
				}
			}
			//----------------------------------
			// 交点を調べたかフラグ
			// 調べていたらインデックスが返却される.
			//----------------------------------
			if( wallCalcFlag )
			{
				// どの円に衝突したか返却(円のindex)
				farCircleIndex[farIndexCnt] = circleIndex[i] ;
				// どのデータの配列を確認したか返却(circleIndex配列内のindex)
				farPointIndex[farIndexCnt] = i ;
				farIndexCnt++ ;
			}
		}
		// もし交点がひとつも見つからなかったら.
		if( calcFlag == false ){

			// 線と直線の交点の判定がなかった場合.
			bool nonFlag = false ;
			// A bounding circle was crossed but no polygon edge was, so the path counts as clear;
			// the same push-out runs, limited to the crossed circles.
			float nonMoveX = 0.0f ;
			float nonMoveY = 0.0f ;
			// 円内に選択地点が入っているか.
			for( int i = 0 ; i < circleCnt ; i++ )
			{
				ArrayList pointList = (ArrayList)listPoint[circleIndex[i]] ;
				
				for( int j = 0 ; j < pointList.Count ; j++ )
				{
					string[] splStr = pointList[j].ToString().Split(',');
					string[] splAfterStr = pointList[(j+1)%pointList.Count].ToString().Split(',');

					Vector2 pointPos = new Vector2( float.Parse( splStr[1], CultureInfo.InvariantCulture ) , float.Parse ( splStr[2], CultureInfo.InvariantCulture ) ) ;
					Vector2 pointAfterPos = new Vector2( float.Parse( splAfterStr[1], CultureInfo.InvariantCulture ) , float.Parse ( splAfterStr[2], CultureInfo.InvariantCulture ) ) ;

					// 現在地点と選択地点を線で繋げてそこから円に衝突する地点が
					// あった場合.
					if( CollisionUtil.LineCircleIntersect( pointPos , pointAfterPos , selectPos , mHitRadius ) )
					{			
						nonFlag = true ;
						nonMoveX += float.Parse(splStr[3], CultureInfo.InvariantCulture) ;
						nonMoveY += float.Parse(splStr[4], CultureInfo.InvariantCulture) ;
					}
				}
			}
			if( nonFlag == false )
			{
				// あたり判定にすごく近い距離にいる場合だけ問題( 特になにもしないように )
				mPosPointX = mPosInstantiateX ;
				mPosPointY = mPosInstantiateY ;
			}
			else
			{
				// 中心点から衝突地点に向く単位ベクトルをだす.
				Vector2 vec = new Vector2( nonMoveX , nonMoveY  ) ;
				vec.Normalize() ;
				vec *= mHitRadius ;
				// 半径分内外に動かす.
				mPosPointX = mPosInstantiateX + vec.x ;
				mPosPointY = mPosInstantiateY + vec.y ;
				
				mPosInstantiateX = mPosPointX ;
				mPosInstantiateY = mPosPointY ;
			}

			mNextPeak = false ;
			mEndPeak = true ;
			return ;
		}
		
		
		// 一番近い円を探す.
		bool goFlag = false ;
		// Among circles with an edge hit, the one whose entry intersection is nearest the current
		// position is circled; on ties the first found is kept.
		Vector2 tempClosePos = new Vector2( 0.0f , 0.0f ) ;
		Vector2 tempFarPos = new Vector2( 0.0f , 0.0f ) ;
		float tempFarLimit = float.MaxValue ;
		int resetBridgeNo = 0 ;
		for( int i = 0 ; i < farIndexCnt ; i++ )
		{
			if( tempFarLimit > dicNowLimit[ farPointIndex[i] ] )
			{
				resetBridgeNo = farCircleIndex[i] ;
				tempFarLimit = dicNowLimit[ farPointIndex[i] ] ;
				tempClosePos = nowDis[ farPointIndex[i] ] ;
				tempFarPos = selectDis[ farPointIndex[i] ] ;
			}
		}

		// 移動させるブリッジ決定する.
		if( resetBridgeNo != mBridgeNo )
		{
			// A different obstacle (or -1 after SetSelectPoint) triggers full planning; the same
			// obstacle just advances to the neighbouring peak.
			mBridgeNo = resetBridgeNo ;
			goFlag = true ;
		}
		ArrayList pointCircleList = (ArrayList)listPointPeak[resetBridgeNo] ;
		if( goFlag == true ){
			
			// allDis caches peak coordinates; totalBridgeDis holds each peak's distance to the
			// entry intersection, or MaxValue for peaks outside the map limits.
			Vector2[] allDis = new Vector2[pointCircleList.Count] ;
			float[] totalBridgeDis = new float[pointCircleList.Count] ;
			// nowPeakにもっとも近いPeakがreturnJudge
			// selectPeakにもっとも近いPeakがGo判定にする.
			float tempNowLimit = float.MaxValue ;
			float tempSelectLimit = float.MaxValue ;
			// Entry peak is the in-bounds peak nearest the entry intersection, exit peak the one
			// nearest the exit intersection; both stay 0 when every peak is out of bounds.
			int nowPeakLimitCnt = 0 ;
			int selectPeakLimitCnt = 0 ;

			// とりあえずPeak地点から現在地 , 目標地 の距離をだす.
			for( int i = 0 ; i < pointCircleList.Count ; i++ )
			{
				string[] splStr = pointCircleList[i].ToString().Split(',');
	
				Vector2 pointPos = new Vector2( float.Parse( splStr[1], CultureInfo.InvariantCulture ) , float.Parse ( splStr[2], CultureInfo.InvariantCulture ) ) ;
				allDis[i] = pointPos ;

				// 現在地点がPeakだっ場合 , 目標地がPeakの場合 , 傍にPeakがある場合の3つを
				// 距離を出して比較している.
				float nowDicPeak = CollisionUtil.FastDistance( pointPos , tempClosePos );
				float selectDicPeak = CollisionUtil.FastDistance( pointPos , tempFarPos );

				totalBridgeDis[i] = nowDicPeak ;

				// 進める場所、移動不可を考慮する.
				// もし移動不可(障害物)エリアに被ってる座標なら飛ばす.
				if( CheckLimitMapPos( pointPos.x , pointPos.y ) == false )
				{
					if( tempNowLimit > nowDicPeak )
					{
						tempNowLimit = nowDicPeak ;
						nowPeakLimitCnt = i ;
					}
					if( tempSelectLimit > selectDicPeak )
					{
						tempSelectLimit = selectDicPeak ;
						selectPeakLimitCnt = i ;
					}
				}
				else
				{
					totalBridgeDis[i] = float.MaxValue ;
				}
			}

			//-----------------------------------------------------------
			// 交点からもしかしたら紐付いてないPoint地点に移動を始めてしまうかもしれない
			// もし交点から一番近いPeakに移動してしまった場合は
			// 一個横のPeakにする.
			//-----------------------------------------------------------
			bool goOtherFlag = false ;
			// If the straight line to the entry peak crosses any edge of a crossed obstacle, the
			// next-closest peak by totalBridgeDis is taken instead.
			for( int i = 0 ; i < circleCnt ; i++ )
			{
				ArrayList listPoints = (ArrayList)listPoint[circleIndex[i]] ;
				for( int j = 0 ; j < listPoints.Count ; j++ )
				{
					string[] splStr = listPoints[j].ToString().Split(',');
					string[] splAfterStr = listPoints[(j+1)%listPoints.Count].ToString().Split(',');
	
					Vector2 pointPos = new Vector2( float.Parse( splStr[1], CultureInfo.InvariantCulture ) , float.Parse ( splStr[2], CultureInfo.InvariantCulture ) ) ;
					Vector2 pointAfterPos = new Vector2( float.Parse( splAfterStr[1], CultureInfo.InvariantCulture ) , float.Parse ( splAfterStr[2], CultureInfo.InvariantCulture ) ) ;

					// 現在地点から目標地に進むときに他の線に当たる場合があるので
					// そのときは当たりに行かないように処理している.
					if( CollisionUtil.LineLineIntersect( nowPos , allDis[nowPeakLimitCnt] , pointPos , pointAfterPos , out dis ) )
					{
						goOtherFlag = true ;
						break ;
					}
				}
				if( goOtherFlag )
				{
					break ;
				}
			}
			// 当たる線を確認したかフラグ.
			if( goOtherFlag == true )
			{
				// 現在地から行くPeakを一個横にする.
				int nowPeakLimitCntBack = nowPeakLimitCnt ;
				tempNowLimit = float.MaxValue ;
				for( int i = 0 ; i < pointCircleList.Count ; i++ )
				{
					if( nowPeakLimitCntBack != i ){
						if( tempNowLimit > totalBridgeDis[i] )
						{
							tempNowLimit = totalBridgeDis[i] ;
							nowPeakLimitCnt = i ;
						}
					}
				}
			}
			// 現在地と目標地が同じPeakを向かない処理.
			if( nowPeakLimitCnt == selectPeakLimitCnt ){
				// When entry and exit coincide, the exit is re-picked as the peak nearest the
				// selected point over all peaks, out-of-bounds ones included; it can still be the
				// same peak.
				tempSelectLimit = float.MaxValue ;
				for( int i = 0 ; i < pointCircleList.Count ; i++ )
				{
					float tempDic = CollisionUtil.FastDistance( selectPos , allDis[i] ) ;
					if( tempSelectLimit > tempDic )
					{
						tempSelectLimit = tempDic ;
						selectPeakLimitCnt = i ;
					}
				}
			}

			// ブリッジPeakまでの距離、目標地に最も近いPeakまでの距離を足していき
			// 足した距離から近い方を進める方向とする.
			// 足す個数はブリッジPeakの個数で
			// 近いPeakには行かないように調整処理.
			float totalLimitNow = CollisionUtil.FastDistance( nowPos , allDis[ nowPeakLimitCnt ] ) ;
			// Both totals start with the distance to the entry peak, then each iteration steps one
			// peak downward (totalLimitNow) and upward (totalLimitSelect) until that side reaches
			// the exit. With 5 peaks, entry 1 and exit 3: down 1, 0, 4, 3; up 1, 2, 3.
			float totalLimitSelect = totalLimitNow ;
			int totalLimitLeftCnt = nowPeakLimitCnt ;
			int totalLimitRightCnt = nowPeakLimitCnt ;
			for( int i = 0 ; i < pointCircleList.Count ; i++ )
			{
				// 左回りの回数+1になるまでは距離を足していく.
				if( totalLimitLeftCnt != selectPeakLimitCnt )
				{
					int totalLeftCnt = totalLimitLeftCnt - 1 ;
					if( totalLeftCnt < 0 ){
						totalLeftCnt = pointCircleList.Count - 1 ;
					}
					
					// An out-of-bounds peak on the downward walk forces the upward direction
					// through totals 1 and 0; the upward check forces downward the same way. The
					// entry peak itself is checked on the first step.
					if( CheckLimitMapPos( allDis[totalLimitLeftCnt].x , allDis[totalLimitLeftCnt].y ) ){
						totalLimitNow = 1.0f ;
						totalLimitSelect = 0.0f ;
						break ;
					}

					totalLimitNow += CollisionUtil.FastDistance( allDis[totalLimitLeftCnt] , allDis[totalLeftCnt] ) ;
					totalLimitLeftCnt = totalLeftCnt ;
				}
				// 右回りの回数-1になるまで距離を足していく.
				if( totalLimitRightCnt != selectPeakLimitCnt )
				{
					int totalRightCnt = totalLimitRightCnt + 1 ;
					totalRightCnt %= pointCircleList.Count ;

					if( CheckLimitMapPos( allDis[totalLimitRightCnt].x , allDis[totalLimitRightCnt].y ) ){
						totalLimitNow = 0.0f ;
						totalLimitSelect = 1.0f ;
						break ;
					}

					totalLimitSelect += CollisionUtil.FastDistance( allDis[totalLimitRightCnt] , allDis[totalRightCnt] ) ;
					totalLimitRightCnt = totalRightCnt ;
				}
			}


			//------------------------------
			// ターゲットとなるPeakをだし
			//
			//------------------------------
			mPeakNo = nowPeakLimitCnt ;	// 行き先点.
			// The shorter walk wins; equal totals choose +1.
			if( totalLimitNow < totalLimitSelect )
			{
				mPeakMoveVal = -1 ;	// 左.
			}
			else
			{
				mPeakMoveVal = 1 ;	// 右.
			}
			
			mPosPointX = allDis[mPeakNo].x ;	// 現在到達地点X
			mPosPointY = allDis[mPeakNo].y ;	// 現在到達地点Y

			mNextPeak = true ;
			mEndPeak = false ;
		}
		// ブリッジが変わらない.
		else
		{
			// Same obstacle: step one peak further in the stored direction, wrapping at both ends,
			// e.g. index 0 with -1 becomes Count-1.
			if( mPeakMoveVal > 0 ){
				mPeakNo++ ;
				mPeakNo %= pointCircleList.Count ;
			}
			else
			{
				mPeakNo-- ;
				if( mPeakNo < 0 ){
					mPeakNo = pointCircleList.Count - 1 ;
				}
			}
			
			string[] splStr = pointCircleList[mPeakNo].ToString().Split(',');
			
			Vector2 vec2Peak = new Vector2( float.Parse( splStr[1], CultureInfo.InvariantCulture ) , float.Parse ( splStr[2], CultureInfo.InvariantCulture ) ) ;
			mPosPointX = vec2Peak.x ;			// 現在到達地点X
			mPosPointY = vec2Peak.y ;			// 現在到達地点Y

			mNextPeak = true ;
			mEndPeak = false ;
		}

	}

	// 点から点へ移動処理.
	private void PointMove()
	{
		// Waypoint captured before the step for the arrival test.
		Vector2 lastPos = new Vector2( mPosPointX , mPosPointY ) ;
		
		float z = this.transform.localPosition.z ;

		mPosVec.x = mPosPointX - this.transform.localPosition.x ;
		mPosVec.y = mPosPointY - this.transform.localPosition.y ;
		
		// A zero offset normalizes to a zero vector, so the object stays put and the arrival test
		// below snaps it.
		mPosVec.Normalize() ;

		float dis = 0.0f ;
		Vector3 movePos = new Vector3( mPosVec.x * mMoveSpeed , mPosVec.y * mMoveSpeed , 0.0f ) ;
		this.transform.localPosition += movePos ;
		Vector2 nowPos = new Vector2( this.transform.localPosition.x , this.transform.localPosition.y ) ;
		// Arrival means the stepped position is within mMoveSpeed of the waypoint, e.g. 1.2 units
		// away at speed 1.5; snapping there prevents overshooting back and forth.
		if( CollisionUtil.FastCircleCircleIntersect( nowPos , mMoveSpeed , lastPos , 0 , out dis ) )
		{
			this.transform.localPosition = new Vector3( mPosPointX , mPosPointY , z ) ;
			
			nowPos.x = mPosPointX ;
			nowPos.y = mPosPointY ;

			// 次のPeakに移動する.
			if( mNextPeak )
			{
				PeakMove() ;
			}
			// 目標にたどり着いたので終了.
			else if( mEndPeak  )
			{
				PeakMoveEnd() ;
			}
		}
	}
	
	// ゴール判定.
	private void PeakMoveEnd()
	{
		// Clears only the route; the waypoint coordinates remain, so PointMove still heads for
		// them without further planning.
		mNextPeak = false ;
		mEndPeak = false ;
		mBridgeNo = -1 ;
		mPeakNo = -1 ;
		mPeakMoveVal = -1 ;
	}
	
	// ゴールに着いたかのフラグ.
	private bool IsGoalPos()
	{
		bool goalFlag = false ;
		Vector2 nowPos = new Vector2( this.transform.localPosition.x , this.transform.localPosition.y ) ;
		Vector2 goalPos = new Vector2( mPosGoalX , mPosGoalY ) ;
		float hitRadius = mHitRadius ;
		float dic = 0.0f ;
		// 目標地にキャラが届いたかの衝突判定.
		if ( CollisionUtil.FastCircleCircleIntersect( nowPos , hitRadius , goalPos , 0 , out dic )) {
			goalFlag = true ;
		}

		return goalFlag ;
	}
	
	// 優先順位を決定.
	private void CalcPriority()
	{
		// z = y - mMapLimitRD.y + 300, so depth rises with y: with RD.y = -300, y = 0 gives z =
		// 600 and y = -300 gives 300.
		Vector3 priorityVec = new Vector3( this.transform.localPosition.x ,
		                                  this.transform.localPosition.y ,
		                                  ( -mMapLimitRD.y + this.transform.localPosition.y ) ) ;
		priorityVec.z += 300.0f ;
		
		this.transform.localPosition = priorityVec ;
	}

	// 現在居るタイルmap返却.
	public int GetMapNo()
	{
		return mTileMapNo ;
	}
	
	// 現在居るタイルmap属性からステータスチェック.
	void CheckUnitMapAttr()
	{
		// Attribute 0 halves the base speed (1.5 becomes 0.75), -1 restores it; any other value
		// keeps the current mMoveSpeed.
		mUnitMapAttr = mBattleManager.GetUnitMapAttribute( mTileMapNo ) ;
		// HIT状態ならmoveSpeed遅く
		if( mUnitMapAttr == 0 )
		{
			mMoveSpeed = mMoveSpeedMax * 0.5f ;
			return ;
		}
		// 自然状態ならmoveSpeed通常
		if( mUnitMapAttr == -1 )
		{
			mMoveSpeed = mMoveSpeedMax ;
			return ;
		}
	}

	// 外に行ったらの処理.
	void CheckOutFrameHit()
	{
		// When the clamp moved the object the route is dropped, while the state stays MOVE.
		if( OutFrameHitCheck() )
		{
			// 外に行ったのでゴール地点に持っていく.
			PeakMoveEnd() ;
		}
	}
	
	// 外に行ったらの処理.
	bool OutFrameHitCheck()
	{
		// The hit circle's four extreme points are tested and the position shifted by the
		// overshoot, e.g. LU.x = -400, x = -390, radius 30 puts the left point at -420, moving x
		// by +20 to -370; the position is written back even with no hit.
		bool hit = false ;
		Vector2[] outHit = new Vector2[4] ;
		outHit[0].x = this.transform.localPosition.x ;
		outHit[0].y = this.transform.localPosition.y + mHitRadius ;
		outHit[1].x = this.transform.localPosition.x ;
		outHit[1].y = this.transform.localPosition.y - mHitRadius ;
		outHit[2].x = this.transform.localPosition.x - mHitRadius ;
		outHit[2].y = this.transform.localPosition.y ;
		outHit[3].x = this.transform.localPosition.x + mHitRadius ;
		outHit[3].y = this.transform.localPosition.y ;
		
		Vector3 limitOverlap = new Vector3( this.transform.localPosition.x ,
		                                   this.transform.localPosition.y ,
		                                   this.transform.localPosition.z ) ;
		
		// Per axis only one side is corrected, left and top taking precedence if both overshoot.
		if( mMapLimitLU.x > outHit[2].x )
		{
			limitOverlap.x += (mMapLimitLU.x- outHit[2].x) ;
			hit = true ;
		}
		else if( mMapLimitRD.x < outHit[3].x )
		{
			limitOverlap.x -= (outHit[3].x - mMapLimitRD.x) ;
			hit = true ;
		}
		if( mMapLimitLU.y < outHit[0].y )
		{
			limitOverlap.y -= (outHit[0].y - mMapLimitLU.y) ;
			hit = true ;
		}
		else if( mMapLimitRD.y > outHit[1].y )
		{
			limitOverlap.y += (mMapLimitRD.y - outHit[1].y) ;
			hit = true ;
		}
		this.transform.localPosition = limitOverlap ;

		return hit ;
	}
	
	// 指定した番号が移動エリアから外れているかを渡す.
	private bool CheckLimitMapPos( float posX , float posY )
	{
		// True means outside the limits; a point exactly on a limit counts as inside.
		if( mMapLimitLU.x > posX ) return true ;
		if( mMapLimitRD.x < posX ) return true ;
		if( mMapLimitLU.y < posY ) return true ;
		if( mMapLimitRD.y > posY ) return true ;
		return false ;
	}

	// コントロールできるように復活.
	public void ContinueSelectWait()
	{
		// Clearing both flags stops arrival from planning or ending a route; only a moving object
		// switches to CONTINUE.
		mNextPeak = false ;
		mEndPeak = false ;
		if( mTransportState == eTRANSPORT_STATE.eSTATE_MOVE ){
			mTransportState = eTRANSPORT_STATE.eSTATE_CONTINUE ;
		}
	}

	// コントロールできるように復活のリセット.
	public void ContinueReset()
	{
		// Only undoes ContinueSelectWait; NONE then waits for the game start flag before moving
		// again.
		if( mTransportState == eTRANSPORT_STATE.eSTATE_CONTINUE )
		{
			mTransportState = eTRANSPORT_STATE.eSTATE_NONE ;
		}
	}

}
// =============================== EOF ================================ //
