/*
 * Shows a skill's target area on the battle panel and lets the player steer it. It also marks
 * which units fall inside the area and passes the skill's start point, effect IDs and facing to
 * the battle manager's skill production manager. SetSkillRange starts a session: it clears every
 * unit's flags, places one of two range objects by range type, runs the first hit check and turns
 * on per-frame updates. Each Update fades the area's alpha, moves a line or sphere range while it
 * is dragged (checking hits again on each drag frame) and stores the user's start position. A
 * session ends when the skill menu closes and alpha fades to zero, or at once through
 * SetForceUpdate.
 */
using Battle;
public class SkillRange : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Source of the player, enemy and boss unit lists, the hit-enabled and screen-enabled ID
    /// lists, skill parameters, panel scale and menu flags that every method here reads.
    /// </summary>
    public BattleManager_Script mBattleManager;
    
    /// <summary>
    /// Its local position is subtracted from converted touch coordinates, so touch points share the
    /// panel space that mCalcPos uses.
    /// </summary>
    public UnityEngine.Transform tPanelMain;            //メインパネルのTransformを取りたいやで
    /// <summary>
    /// Rectangle object used by the ALL and LINE range types; SetSkillRange first turns off both
    /// this and mSphereRange, then turns on only the one its range type needs.
    /// </summary>
    public UnityEngine.GameObject mLineRange;           //線範囲移動フラグ
    /// <summary>
    /// Circle object used by the SPHERE and CENTER range types.
    /// </summary>
    public UnityEngine.GameObject mSphereRange;         //円範囲移動フラグ
    /// <summary>
    /// These four sprites are recolored in SetSkillRange according to the hit type, keeping each
    /// sprite's own alpha.
    /// </summary>
    public UnityEngine.SpriteRenderer mSpCircle0;        //円中心の色を取るやで
    public UnityEngine.SpriteRenderer mSpCircle1;        //円周囲の色を取るやで
    public UnityEngine.SpriteRenderer mSpSqure0;         //四角中心の色を取るやで
    public UnityEngine.SpriteRenderer mSpSqure1;         //四角周囲の色を取るやで

    /// <summary>
    /// Working copies of the sprite colors; each is read from its sprite, given new RGB and written
    /// back in SetSkillRange.
    /// </summary>
    private UnityEngine.Color mColorSpCircle0;           //円中心の色
    private UnityEngine.Color mColorSpCircle1;           //円周囲の色
    private UnityEngine.Color mColorSpSqure0;            //四角中心の色
    private UnityEngine.Color mColorSpSqure1;            //四角周囲の色

    /// <summary>
    /// Direction the range points away from the user. After LINE setup it is (1,0) or (-1,0); for
    /// SPHERE it is rotated while dragging and scaled by half width and half height to place the
    /// circle.
    /// </summary>
    private UnityEngine.Vector2 mPosVec;                //扇方向格納するやで
    /// <summary>
    /// Normalized direction from mBasePos to the current touch point; used when the sphere range is
    /// dragged.
    /// </summary>
    private UnityEngine.Vector2 mBaseVec;               //基準の向きやで
    /// <summary>
    /// User's position given to SetSkillRange; every range placement and the facing decisions are
    /// measured from it.
    /// </summary>
    private UnityEngine.Vector2 mBasePos;               //基準の居場所やで
    /// <summary>
    /// Range center in panel space. Every assignment keeps z at 965. For all types except ALL, y
    /// already includes mSubYVal.
    /// </summary>
    private UnityEngine.Vector3 mCalcPos;
    /// <summary>
    /// Local scale applied to the active range object; x is negated to mirror the line range when
    /// it faces left.
    /// </summary>
    private UnityEngine.Vector3 mCalcScale;
    /// <summary>
    /// Only the alpha of this color changes; RGB stays 1,1,1 from Start, and the whole color is
    /// written to the active range's material "_Color".
    /// </summary>
    public UnityEngine.Color mColor;                    //各色やで
    /// <summary>
    /// Signed angle in radians, set when a sphere drag starts, that rotates the touch direction
    /// onto the range direction during the drag.
    /// </summary>
    private float mCalcRad;                             //タテの向きやで

    /// <summary>
    /// Full range width in panel units; divided by BASE_RANGE_WID_SIZE for scale, so a width of 400
    /// gives an x scale of 1.
    /// </summary>
    private float mRangeWid;                            //範囲の大きさ変えるやで
    private float mRangeHei;                            //範囲の高さ変えるやで
    /// <summary>
    /// Half sizes are the offsets from mBasePos to the range center and the bounds for the
    /// rectangle and circle tests.
    /// </summary>
    private float mRangeHalfWid;                        //範囲の大きさ変えるやで
    private float mRangeHalfHei;                        //範囲の大きさ変えるやで
    private float mScreenHalfWidth;                     //画面の半分
    private float mScreenHalfHeight;                    //画面の半分
    /// <summary>
    /// Holds two kinds of value: between frames it is the realtimeSinceStartup of the last update;
    /// during an update it becomes elapsed time divided by 0.033, a count of nominal frames.
    /// </summary>
    private float mCalcDeltaSpeed;                        //あたい格納やで
    /// <summary>
    /// Half of the fSubY passed to SetSkillRange. It is added to the range center and to every unit
    /// position before hit tests, and taken off again for the start position.
    /// </summary>
    private float mSubYVal;                             //やで

    /// <summary>
    /// Index of the skill user, into the player list when mPlayerFlag is true and into the enemy
    /// list when it is false; it also indexes mPlayerSkillParam.
    /// </summary>
    private int mUseUnitID;                             //スキルを発動したユニットIDやで
    //*スキル使用フラグがtrueの場合は外部からのアクセスとゆうことで、当たり判定時にone why取得とかするわ
    private bool mTapHit;                               //んだ
    /// <summary>
    /// Gates Update. Set in SetSkillRange, cleared when the fade-out reaches zero or by
    /// SetForceUpdate.
    /// </summary>
    private bool mUpdate;                               //外部からアップデートするためのフラグやで
    //*trueの場合は更新する　falseの場合は更新しない
    private bool mPlayerFlag;

    /// <summary>
    /// Picks which object is shown, how it moves and which hit check runs.
    /// </summary>
    private eRANGE_TYPE mRangeType;                     //状態やで
    /// <summary>
    /// Picks the sides tested: ALL covers players and enemies, PLAYER only players, ENEMY enemies
    /// and bosses, and ONLY (in the center check) just the user.
    /// </summary>
    private eHIT_TYPE mHitType;                        //当たり判定の対象やで

    /// <summary>
    /// Ceiling for the range alpha while the skill menu is open.
    /// </summary>
    private const float MAX_ALPHA = 0.5f;
    /// <summary>
    /// Fade-in per nominal frame: going from 0 to 0.5 takes 20 frames of 0.033 s, about 0.66 s.
    /// </summary>
    private const float ADD_ALPHA = 0.025f;              //いくで
    /// <summary>
    /// Fade-out per nominal frame: going from 0.5 to 0 takes 5 frames.
    /// </summary>
    private const float SUB_ALPHA = 0.1f;
    private const float DEF_SCALE = 0.1f;               //スプライトいくで

    /// <summary>
    /// Size in panel units that matches a scale of 1 on the range objects.
    /// </summary>
    private const float BASE_RANGE_WID_SIZE = 400f;     //当たり判定用やで
    private const float BASE_RANGE_HEI_SIZE = 400f;     //当たり判定用やで

    private const float DEF_COLOR_R = 1f;
    private const float DEF_COLOR_G = 1f;
    private const float DEF_COLOR_B = 1f;


    /// <summary>
    /// RGB tint given to the range sprites when the hit type is PLAYER or ONLY; any other hit type
    /// gets white.
    /// </summary>
    private const float SUB_COLOR_R = 0.44f;
    private const float SUB_COLOR_G = 1f;
    private const float SUB_COLOR_B = 0.95f;

    
    //----------------------------------------------------------------
    // MonoBehaviour
    //----------------------------------------------------------------
    private void Start()
    {
        // Defaults for before the first SetSkillRange: a rightward direction, an invisible white
        // color, no user (-1) and updates off.
        mPosVec = new UnityEngine.Vector2( 1f, 0f );
        mBaseVec = new UnityEngine.Vector2( 1f, 0f );
        mBasePos = new UnityEngine.Vector2();
        // z of 965 sets the depth at which the range objects sit; every later placement keeps it.
        mCalcPos = new UnityEngine.Vector3( 0f, 0f, 965f );
        mCalcScale = new UnityEngine.Vector3();
        mColor = new UnityEngine.Color( 1f, 1f, 1f, 0f );
        mCalcRad = 0f;

        mRangeWid = 0f;
        mRangeHei = 0f;
        mRangeHalfWid = 0f;
        mRangeHalfHei = 0f;
        mCalcDeltaSpeed = 0f;
        mSubYVal = 0f;
        // Screen half sizes are computed only here and used to move touch coordinates to a
        // centered origin.
        mScreenHalfWidth = UnityEngine.Screen.width * 0.5f;
        mScreenHalfHeight = UnityEngine.Screen.height * 0.5f;

        mUseUnitID = -1;

        mRangeType = eRANGE_TYPE.eTYPE_ALL;
        mHitType = eHIT_TYPE.eTYPE_ALL;
        mTapHit = false;
        mUpdate = false;
        mPlayerFlag = true;
    }

    // Update is called once per frame
    private void Update()
    {
        // Runs only between SetSkillRange and the end of the fade-out or SetForceUpdate.
        if (mUpdate)
        {
            // Turns the stored timestamp into frames elapsed: 0.066 s since the last update gives
            // 0.066 / 0.033 = 2, so the alpha steps are doubled.
            mCalcDeltaSpeed = UnityEngine.Time.realtimeSinceStartup - mCalcDeltaSpeed;
            mCalcDeltaSpeed /= 0.033f;
            // CalcColor may clear mUpdate when the fade-out ends, but moving and storing the start
            // position still run once more this frame.
            CalcColor();
            CalcRangeMove();
            CalcStartSkillPos();
            // Stores the timestamp for the next frame's elapsed time; it must come after the three
            // calls, which need the ratio.
            mCalcDeltaSpeed = UnityEngine.Time.realtimeSinceStartup;
        }
    }


    //----------------------------------------------------------------
    // カラー操作
    //----------------------------------------------------------------
    private void CalcColor( bool bForceInVisible = false )
    {
        // Forced hiding sets alpha to zero and hides both objects but leaves mUpdate as it is;
        // SetForceUpdate clears it.
        if ( bForceInVisible )
        {
            mColor.a = 0f;
            mLineRange.SetActive( false );
            mSphereRange.SetActive( false );
        }
        else
        {
            // Fades in while the skill menu is open and fades out after it closes, so closing the
            // menu ends the session.
            if ( mBattleManager.GetGameSkillMenuFlag() )
            {
                // At 2 nominal frames the alpha rises by 0.05; it is then clamped at 0.5.
                mColor.a += ADD_ALPHA * mCalcDeltaSpeed;
                if ( mColor.a > MAX_ALPHA )
                {
                    mColor.a = MAX_ALPHA;
                }
            }
            else
            {
                // When alpha drops below zero it is clamped, both objects are hidden and updating
                // stops, which ends the session.
                mColor.a -= SUB_ALPHA * mCalcDeltaSpeed;
                if ( mColor.a < 0f )
                {
                    mColor.a = 0f;
                    mLineRange.SetActive( false );
                    mSphereRange.SetActive( false );
                    mUpdate = false;
                }
            }
        }

        // Writes the new alpha only to the object the range type uses: ALL and LINE use the line
        // object, SPHERE and CENTER the sphere object.
        switch ( mRangeType )
        {
            case eRANGE_TYPE.eTYPE_ALL:
				mLineRange.GetComponent<UnityEngine.Renderer>().material.SetColor( "_Color", mColor );
                break;
            case eRANGE_TYPE.eTYPE_LINE:
                mLineRange.GetComponent<UnityEngine.Renderer>().material.SetColor( "_Color", mColor );
                break;
            case eRANGE_TYPE.eTYPE_SPHERE:
                mSphereRange.GetComponent<UnityEngine.Renderer>().material.SetColor( "_Color", mColor );
                break;
            case eRANGE_TYPE.eTYPE_CENTER:
                mSphereRange.GetComponent<UnityEngine.Renderer>().material.SetColor( "_Color", mColor );
                break;
        }
    }

    //----------------------------------------------------------------
    // 範囲操作
    //----------------------------------------------------------------
    private void CalcRangeMove()
    {
        // In the tutorial the range cannot be dragged; other update steps still run.
        if ( mBattleManager.IsTutorialFlag() ) { return; }
        // Only LINE and SPHERE ranges can be dragged; ALL and CENTER stay where SetSkillRange put
        // them.
        switch ( mRangeType )
        {
            case eRANGE_TYPE.eTYPE_LINE:
                UpdateLineHitMove();
                break;
            case eRANGE_TYPE.eTYPE_SPHERE:
                UpdateSphereHitMove();
                break;
        }
    }

    //----------------------------------------------------------------
    // 華麗ナル存在
    //----------------------------------------------------------------
    public void SetSkillRange( eRANGE_TYPE eType, eHIT_TYPE eHit, UnityEngine.Vector2 vVec, UnityEngine.Vector2 vPos, bool bPlayer, int nUseUnitID, float fRangeWid, float fRangeHei, float fSubY )
    {
        // Starts the elapsed-time base so the first Update measures from this call.
        mCalcDeltaSpeed = UnityEngine.Time.realtimeSinceStartup;
        // Clears any drag left from an earlier session and turns on per-frame updates.
        mTapHit = false;
        mUpdate = true;
        mRangeType = eType;
        mHitType = eHit;

        // vVec is used as given; only the LINE case below snaps it to a horizontal unit vector.
        mPosVec = vVec;
        mBasePos = vPos;
        // The starting center is the user's position raised by half of fSubY, the same shift
        // stored in mSubYVal.
        mCalcPos = new UnityEngine.Vector3( mBasePos.x, mBasePos.y + ( fSubY * 0.5f ), 965f );
        mRangeWid = fRangeWid;
        mRangeHei = fRangeHei;
        mRangeHalfWid = mRangeWid * 0.5f;
        mRangeHalfHei = mRangeHei * 0.5f;

        // Alpha restarts at zero, so each new range fades in from invisible.
        mColor.a = 0f;
        mSubYVal = fSubY * 0.5f;
        mPlayerFlag = bPlayer;
        mUseUnitID = nUseUnitID;

        // Each sprite keeps its current alpha; only RGB is replaced, tinted for PLAYER or ONLY hit
        // types and white otherwise.
        mColorSpCircle0 = mSpCircle0.color;
        mColorSpCircle1 = mSpCircle1.color;
        mColorSpSqure0 = mSpSqure0.color;
        mColorSpSqure1 = mSpSqure1.color;

        if ( ( mHitType == eHIT_TYPE.eTYPE_PLAYER ) || ( mHitType == eHIT_TYPE.eTYPE_ONLY ) )
        {
            mColorSpCircle0 = new UnityEngine.Color( SUB_COLOR_R, SUB_COLOR_G, SUB_COLOR_B, mColorSpCircle0.a );
            mColorSpCircle1 = new UnityEngine.Color( SUB_COLOR_R, SUB_COLOR_G, SUB_COLOR_B, mColorSpCircle1.a );
            mColorSpSqure0 = new UnityEngine.Color( SUB_COLOR_R, SUB_COLOR_G, SUB_COLOR_B, mColorSpSqure0.a );
            mColorSpSqure1 = new UnityEngine.Color( SUB_COLOR_R, SUB_COLOR_G, SUB_COLOR_B, mColorSpSqure1.a );
        }
        else
        {
            mColorSpCircle0 = new UnityEngine.Color( 1f, 1f, 1f, mColorSpCircle0.a );
            mColorSpCircle1 = new UnityEngine.Color( 1f, 1f, 1f, mColorSpCircle1.a );
            mColorSpSqure0 = new UnityEngine.Color( 1f, 1f, 1f, mColorSpSqure0.a );
            mColorSpSqure1 = new UnityEngine.Color( 1f, 1f, 1f, mColorSpSqure1.a );
        }

        // The recolored values are written back to the sprites.
        mSpCircle0.color = mColorSpCircle0;
        mSpCircle1.color = mColorSpCircle1;
        mSpSqure0.color = mColorSpSqure0;
        mSpSqure1.color = mColorSpSqure1;
        // Clears range and use flags on every player, enemy and boss so no marks remain from an
        // earlier skill; AllRangeHitCheck relies on this because it never clears flags itself.
        for ( int i = 0; i < mBattleManager.GetPlayerCount(); i++ )
        {
            mBattleManager.GetPlayerUnit( i ).SetSkillRangeFlag( false );
            mBattleManager.GetPlayerUnit( i ).SetSkillUseFlag( false );
        }
        for ( int i = 0; i < mBattleManager.GetEnemyCount(); i++ )
        {
            mBattleManager.GetEnemyUnit( i ).SetSkillRangeFlag( false );
            mBattleManager.GetEnemyUnit( i ).SetSkillUseFlag( false );
        }
        for ( int i = 0; i < mBattleManager.GetBossCount(); i++ )
        {
            mBattleManager.GetBossUnit( i ).SetSkillRangeFlag( false );
            mBattleManager.GetBossUnit( i ).SetSkillUseFlag( false );
        }
        // Marks only the user as using a skill, looking it up in the list that mPlayerFlag
        // selects.
        if ( mPlayerFlag )
        {
            mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillUseFlag( true );
        }
        else
        {
            mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillUseFlag( true );
        }

        // Both objects are hidden first, so only the one turned on in the switch below is visible.
        mLineRange.SetActive( false );
        mSphereRange.SetActive( false );
        switch ( mRangeType )
        {
            case eRANGE_TYPE.eTYPE_ALL:
                // The full-screen range cancels the panel's horizontal offset and sits at y 0 with
                // a fixed scale of 2.84 by 1.6, regardless of the given width and height.
                mCalcPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
                mCalcPos.y = 0f;
                mCalcScale.x = 2.84f;
                mCalcScale.y = 1.6f;
                mCalcScale.z = 0.1f;
                mLineRange.transform.localPosition = mCalcPos;
                mLineRange.transform.localScale = mCalcScale;
                mLineRange.GetComponent<UnityEngine.Renderer>().material.SetColor( "_Color", mColor );
                mLineRange.SetActive( true );
                // Each case runs its hit check once so unit flags and skill parameters are set
                // before any drag.
                AllRangeHitCheck();
                break;
            case eRANGE_TYPE.eTYPE_LINE:
                // Snaps the direction to the side of the x sign; an x of exactly 0 counts as
                // right.
                if ( mPosVec.x >= 0 )
                {
                    mPosVec.x = 1f;
                }
                else
                {
                    mPosVec.x = -1f;
                }
                mPosVec.y = 0f;
                // The rectangle's near edge touches the user. Example: base x 100 and width 400
                // facing right give center x 300 and scale x 1; facing left gives center x -100
                // and scale x -1.
                mCalcPos.x += ( mPosVec.x * mRangeHalfWid );
                mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
                // A negative x scale mirrors the rectangle so it opens toward the left.
                mCalcScale.x *= mPosVec.x;
                mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
                mCalcScale.z = 0.1f;
                mLineRange.transform.localPosition = mCalcPos;
                mLineRange.transform.localScale = mCalcScale;
                mLineRange.GetComponent<UnityEngine.Renderer>().material.SetColor( "_Color", mColor );
                mLineRange.SetActive( true );
                LineRangeHitCheck();
                break;
            case eRANGE_TYPE.eTYPE_SPHERE:
                // Offsets the circle from the user by the given vector times the half sizes; vVec
                // is not normalized here, so its length also scales the offset.
                mCalcPos.x += ( mPosVec.x * mRangeHalfWid );
                mCalcPos.y += ( mPosVec.y * mRangeHalfHei );
                mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
                mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
                mCalcScale.z = 0.1f;
                mSphereRange.transform.localPosition = mCalcPos;
                mSphereRange.transform.localScale = mCalcScale;
                mSphereRange.GetComponent<UnityEngine.Renderer>().material.SetColor( "_Color", mColor );
                mSphereRange.SetActive( true );
                SphereRangeHitCheck();
                break;
            case eRANGE_TYPE.eTYPE_CENTER:
                // The center range sits on the user, raised by mSubYVal, and does not depend on
                // vVec.
                mCalcPos.x = mBasePos.x;
                mCalcPos.y = mBasePos.y + mSubYVal;
                mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
                mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
                mCalcScale.z = 0.1f;
                mSphereRange.transform.localPosition = mCalcPos;
                mSphereRange.transform.localScale = mCalcScale;
                mSphereRange.GetComponent<UnityEngine.Renderer>().material.SetColor( "_Color", mColor );
                mSphereRange.SetActive( true );
                CenterRangeHitCheck();
                break;
        }
    }

    //----------------------------------------------------------------
    // ラインレンジ
    //----------------------------------------------------------------
    private void UpdateLineHitMove()
    {

        // Turns the touch into panel space: center it on the screen, scale by scaleCal, then
        // remove the panel offset. Example: screen width 1080 and touch x 740 give (740 - 540) *
        // scale, minus panel x.
        float fPosX = ( BattleInput.GetPositionX( 0 ) - mScreenHalfWidth ) * mBattleManager.scaleCal() - tPanelMain.localPosition.x; //マウスのx座標取得
        float fPosY = ( BattleInput.GetPositionY( 0 ) - mScreenHalfHeight ) * mBattleManager.scaleCal() - tPanelMain.localPosition.y;//マウスのy座標取得



        // Only a press that starts strictly inside the current rectangle begins a drag; a press
        // outside leaves mTapHit false, so later held frames do nothing.
        if ( BattleInput.GetTouchDown( 0 ) ) //マウス押したぉ
        {
            // Open bounds: a touch exactly on an edge does not start a drag. The y bounds use
            // mCalcPos.y, which includes mSubYVal.
            if ( fPosX > ( mCalcPos.x - mRangeHalfWid ) && fPosX < ( mCalcPos.x + mRangeHalfWid ) &&
                 fPosY > ( mCalcPos.y - mRangeHalfHei ) && fPosY < ( mCalcPos.y + mRangeHalfHei ) )
            {
                mTapHit = true;
            }
        }
        else if ( BattleInput.GetTouchUp( 0 ) ) //マウス離したぉ
        {
            // Lifting the touch ends the drag; the range stays on the side it was last set to.
            mTapHit = false;
        }
        else if ( BattleInput.GetTouch( 0 ) && mTapHit == true ) //マウス押してるお
        {
            // While dragging, the line only flips between the two sides of the user, chosen by the
            // touch x against the base x; y never changes.
            if ( fPosX >= mBasePos.x )
            {
                mPosVec.x = 1f;
                mCalcScale.x = ( mRangeWid / BASE_RANGE_WID_SIZE );
            }
            else
            {
                mPosVec.x = -1f;
                mCalcScale.x = -( mRangeWid / BASE_RANGE_WID_SIZE );
            }
            // Places the center half a width from the user on the chosen side, matching the setup
            // in SetSkillRange.
            mCalcPos.x = ( mBasePos.x + ( mPosVec.x ) * mRangeHalfWid );
            mLineRange.transform.localPosition = mCalcPos;
            mLineRange.transform.localScale = mCalcScale;
            // The hit check runs again after each drag frame so unit flags and skill parameters
            // follow the flip.
            LineRangeHitCheck();
        }

    }

    //----------------------------------------------------------------
    // 固定核
    //----------------------------------------------------------------
    private void UpdateSphereHitMove()
    {
        // Same touch-to-panel conversion as the line range.
        float fPosX = ( BattleInput.GetPositionX( 0 ) - mScreenHalfWidth ) * mBattleManager.scaleCal() - tPanelMain.localPosition.x; //マウスのx座標取得
        float fPosY = ( BattleInput.GetPositionY( 0 ) - mScreenHalfHeight ) * mBattleManager.scaleCal() - tPanelMain.localPosition.y;//マウスのy座標取得




        if ( BattleInput.GetTouchDown( 0 ) )
        {
            float fDist = 0f;
            UnityEngine.Vector2 vMove = new UnityEngine.Vector2( fPosX, fPosY );
            // A press starts a drag only when the touch point, treated as a circle of radius 0,
            // meets the circle of radius half width around the current center.
            if ( CollisionUtil.FastCircleCircleIntersect( (UnityEngine.Vector2)mCalcPos, mRangeHalfWid, vMove, 0f, out fDist ) )
            {
                // Direction from the user to the touch, normalized so it can be rotated without
                // changing length.
                mBaseVec = vMove - mBasePos;
                mBaseVec.Normalize();
                // Vector2.Angle gives an unsigned angle in degrees, so the sign must be found by
                // testing both rotations.
                mCalcRad = UnityEngine.Vector2.Angle( mBaseVec, mPosVec );
                mCalcRad *= UnityEngine.Mathf.Deg2Rad;
                // Rotates the touch direction by +angle and by -angle, using the standard 2D
                // rotation, and measures each result against the range direction.
                UnityEngine.Vector2 vCheckVec = new UnityEngine.Vector2( mBaseVec.x * UnityEngine.Mathf.Cos( mCalcRad ) - mBaseVec.y * UnityEngine.Mathf.Sin( mCalcRad ),
                                                                                 mBaseVec.x * UnityEngine.Mathf.Sin( mCalcRad ) + mBaseVec.y * UnityEngine.Mathf.Cos( mCalcRad ) );
                float fPlusRad = UnityEngine.Vector2.Angle( vCheckVec, mPosVec );
                vCheckVec.x = mBaseVec.x * UnityEngine.Mathf.Cos( -mCalcRad ) - mBaseVec.y * UnityEngine.Mathf.Sin( -mCalcRad );
                vCheckVec.y = mBaseVec.x * UnityEngine.Mathf.Sin( -mCalcRad ) + mBaseVec.y * UnityEngine.Mathf.Cos( -mCalcRad );
                float fMinusRad = UnityEngine.Vector2.Angle( vCheckVec, mPosVec );


                // Keeps the sign that brings the touch direction onto the range direction.
                // Example: range (1,0) and touch (0,1) give 90 degrees; +90 turns (0,1) into
                // (-1,0), 180 degrees away, and -90 turns it into (1,0), 0 degrees away, so
                // mCalcRad becomes -pi/2.
                if ( fPlusRad > fMinusRad )
                {
                    mCalcRad *= -1f;
                }

                mTapHit = true;
            }
        }
        else if ( BattleInput.GetTouchUp( 0 ) )
        {
            mTapHit = false;
        }
        else if ( BattleInput.GetTouch( 0 ) && mTapHit == true )
        {
            // While dragging, the range direction is the touch direction rotated by the stored
            // offset, so the circle keeps the angle it had to the finger when the press began
            // instead of jumping under it.
            UnityEngine.Vector2 vMove = new UnityEngine.Vector2( fPosX, fPosY );
            UnityEngine.Vector2 vPos = vMove - mBasePos;
            vPos.Normalize();
            mBaseVec = vPos;
            mPosVec.x = mBaseVec.x * UnityEngine.Mathf.Cos( mCalcRad ) - mBaseVec.y * UnityEngine.Mathf.Sin( mCalcRad );
            mPosVec.y = mBaseVec.x * UnityEngine.Mathf.Sin( mCalcRad ) + mBaseVec.y * UnityEngine.Mathf.Cos( mCalcRad );

            // The center moves along half width in x and half height in y from the user, so with
            // unequal sizes it traces an ellipse; mSubYVal keeps the same vertical shift as the
            // setup.
            mCalcPos.x = mBasePos.x + ( mPosVec.x * mRangeHalfWid );
            mCalcPos.y = mBasePos.y + ( mPosVec.y * mRangeHalfHei ) + mSubYVal;
            mSphereRange.transform.localPosition = mCalcPos;
            // Flags and skill parameters are refreshed for the new circle position.
            SphereRangeHitCheck();
        }

    }

    /// <summary>
    /// Marks every living unit on the chosen sides as inside the range, with no geometry test, then
    /// sends the skill parameters using the range center as the start point.
    /// </summary>
    private void AllRangeHitCheck()
    {
        // This method only sets flags to true; units that are dead or not in the enabled lists
        // keep the false set by SetSkillRange.
        if ( ( mHitType == eHIT_TYPE.eTYPE_ALL ) || ( mHitType == eHIT_TYPE.eTYPE_PLAYER ) )
        {
            for ( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetPlayerHitEnableID( i );
                if ( mBattleManager.GetPlayerUnit( nID ).GetHp() > 0 )
                {

                    mBattleManager.GetPlayerUnit( nID ).SetSkillRangeFlag( true );
                }
            }
        }
        // The enemy side covers three lists: hit-enabled enemies, screen-enabled enemies and
        // hit-enabled bosses. An enemy in both enemy lists is simply marked twice.
        if ( ( mHitType == eHIT_TYPE.eTYPE_ALL ) || ( mHitType == eHIT_TYPE.eTYPE_ENEMY ) )
        {
            for ( int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetEnemyHitEnableID( i );
                if ( mBattleManager.GetEnemyUnit( nID ).GetHp() > 0 )
                {

                    mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( true );
                }
            }

            for ( int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); i++ )
            {
                int nID = mBattleManager.GetEnemyScreenEnableID( i );
                if ( mBattleManager.GetEnemyUnit( nID ).GetHp() > 0 )
                {

                    mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( true );
                }
            }

            for ( int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetBossHitEnableID( i );
                if ( mBattleManager.GetBossUnit( nID ).GetHp() > 0 )
                {
                    mBattleManager.GetBossUnit( nID ).SetSkillRangeFlag( true );
                }
            }

        }
        // Skill parameters are read from mPlayerSkillParam at index mUseUnitID, whichever list the
        // user comes from.
        int nSkillID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectID;
        int nEffectID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitID;
        float fAlpha = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectAlpha;
        int nAtkCount = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAtkCount;
        float fDmgRate = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramDamageRate;
        float fRecRate = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramRecoveryRate;

        eADDITIONAL_SKILL_TYPE type01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType1;
        float fValue01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate1;
        int nTimer01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount1;

        eADDITIONAL_SKILL_TYPE type02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType2;
        float fValue02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate2;
        int nTimer02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount2;

        eADDITIONAL_SKILL_TYPE type03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType3;
        float fValue03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate3;
        int nTimer03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount3;

        // The start parameters must be sent before the three additional parameter sets, in that
        // order, matching the other hit checks.
        mBattleManager.GetSkillProductionManager().SetSkillStartParam( mCalcPos.x, mCalcPos.y, mUseUnitID, nSkillID, nEffectID, fAlpha, nAtkCount, fDmgRate, fRecRate );
        
        mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam1( type01, fValue01, nTimer01 );
        
        mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam2( type02, fValue02, nTimer02 );

        mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam3( type03, fValue03, nTimer03 );

        // The full-screen skill keeps the user's current facing as its skill direction.
        if ( mPlayerFlag )
        {
            UnityEngine.Vector2 vVec = mBattleManager.GetPlayerUnit( mUseUnitID ).GetNowVec();
            mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( vVec );
        }
        else
        {
            UnityEngine.Vector2 vVec = mBattleManager.GetEnemyUnit( mUseUnitID ).GetNowVec();
            mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( vVec );
        }
    }

    private void LineRangeHitCheck()
    {
        // Corners of the rectangle: the first has the lower x and the higher y, the second the
        // higher x and the lower y; both come from the center and the half sizes.
        UnityEngine.Vector2 vLeftDwon = new UnityEngine.Vector2( mCalcPos.x - mRangeHalfWid, mCalcPos.y + mRangeHalfHei );
        UnityEngine.Vector2 vRightUp = new UnityEngine.Vector2( mCalcPos.x + mRangeHalfWid, mCalcPos.y - mRangeHalfHei );
        // Unlike the full-screen check, each living unit's flag is set true or false on every
        // call, so a drag to the other side clears units it has left.
        if ( ( mHitType == eHIT_TYPE.eTYPE_ALL ) || ( mHitType == eHIT_TYPE.eTYPE_PLAYER ) )
        {
            for ( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetPlayerHitEnableID( i );
                if ( mBattleManager.GetPlayerUnit( nID ).GetHp() > 0 )
                {
                    // Unit positions are raised by mSubYVal to match the range center, which
                    // carries the same shift; without it the test would be off by that amount.
                    UnityEngine.Vector2 vWH = mBattleManager.GetPlayerUnit( nID ).GetNowPosition();
                    vWH.y += mSubYVal;
                    float fRad = mBattleManager.GetPlayerUnit( nID ).GetObjHitRange();
                    // Tests the unit's hit circle, of radius GetObjHitRange, against the
                    // rectangle.
                    if ( CollisionUtil.SquareSphereHit( vLeftDwon, vRightUp, vWH, fRad ) )
                    {
                        mBattleManager.GetPlayerUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetPlayerUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }
        }
        if ( ( mHitType == eHIT_TYPE.eTYPE_ALL ) || ( mHitType == eHIT_TYPE.eTYPE_ENEMY ) )
        {
            for ( int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetEnemyHitEnableID( i );
                if ( mBattleManager.GetEnemyUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vWH = mBattleManager.GetEnemyUnit( nID ).GetNowPosition();
                    vWH.y += mSubYVal;
                    float fRad = mBattleManager.GetEnemyUnit( nID ).GetObjHitRange();
                    if ( CollisionUtil.SquareSphereHit( vLeftDwon, vRightUp, vWH, fRad ) )
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }
            // Screen-enabled enemies are checked in addition to hit-enabled ones; a unit in both
            // lists gets the last result, which is the same test.
            for ( int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); i++ )
            {


                int nID = mBattleManager.GetEnemyScreenEnableID( i );
                if ( mBattleManager.GetEnemyUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vWH = mBattleManager.GetEnemyUnit( nID ).GetNowPosition();
                    vWH.y += mSubYVal;
                    float fRad = mBattleManager.GetEnemyUnit( nID ).GetObjHitRange();
                    if ( CollisionUtil.SquareSphereHit( vLeftDwon, vRightUp, vWH, fRad ) )
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }

            for ( int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetBossHitEnableID( i );
                if ( mBattleManager.GetBossUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vWH = mBattleManager.GetBossUnit( nID ).GetNowPosition();
                    vWH.y += mSubYVal;
                    float fRad = mBattleManager.GetBossUnit( nID ).GetObjHitRange();
                    if ( CollisionUtil.SquareSphereHit( vLeftDwon, vRightUp, vWH, fRad ) )
                    {
                        mBattleManager.GetBossUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetBossUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }
        }
        // The side decides the effect IDs and the direction: a center right of the user uses the
        // main effect IDs and faces (1,0).
        if ( mBasePos.x < mCalcPos.x )
        {
            int nSkillID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectID;
            int nEffectID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitID;
            float fAlpha = mBattleManager.mBattleRoot.mPlayerSkillParam[mUseUnitID].paramEffectAlpha;
            int nAtkCount = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAtkCount;
            float fDmgRate = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramDamageRate;
            float fRecRate = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramRecoveryRate;

            eADDITIONAL_SKILL_TYPE type01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType1;
            float fValue01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate1;
            int nTimer01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount1;

            eADDITIONAL_SKILL_TYPE type02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType2;
            float fValue02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate2;
            int nTimer02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount2;

            eADDITIONAL_SKILL_TYPE type03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType3;
            float fValue03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate3;
            int nTimer03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount3;

            // For a line the start point sent is the user's position, not the range center as in
            // the other checks.
            mBattleManager.GetSkillProductionManager().SetSkillStartParam( mBasePos.x, mBasePos.y, mUseUnitID, nSkillID, nEffectID, fAlpha, nAtkCount, fDmgRate, fRecRate );

            mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam1( type01, fValue01, nTimer01 );

            mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam2( type02, fValue02, nTimer02 );

            mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam3( type03, fValue03, nTimer03 );

            UnityEngine.Vector2 vVec = new UnityEngine.Vector2( 1f, 0f );
            if ( mPlayerFlag )
            {
                mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( vVec );
            }
            else
            {
                mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( vVec );
            }
        }
        else
        {
            // The left side uses the sub effect IDs and faces (-1,0).
            int nSkillID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectSubID;
            int nEffectID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitSubID;
            float fAlpha = mBattleManager.mBattleRoot.mPlayerSkillParam[mUseUnitID].paramEffectAlpha;
            int nAtkCount = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAtkCount;
            float fDmgRate = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramDamageRate;
            float fRecRate = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramRecoveryRate;

            eADDITIONAL_SKILL_TYPE type01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType1;
            float fValue01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate1;
            int nTimer01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount1;

            eADDITIONAL_SKILL_TYPE type02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType2;
            float fValue02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate2;
            int nTimer02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount2;

            eADDITIONAL_SKILL_TYPE type03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType3;
            float fValue03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate3;
            int nTimer03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount3;

            // A negative sub ID means none is set, so the main effect or unit ID is used instead,
            // one field at a time.
            if ( nSkillID < 0 ) { nSkillID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectID; }
            if ( nEffectID < 0 ) { nEffectID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitID; }

            mBattleManager.GetSkillProductionManager().SetSkillStartParam( mBasePos.x, mBasePos.y, mUseUnitID, nSkillID, nEffectID, fAlpha, nAtkCount, fDmgRate, fRecRate );

            mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam1( type01, fValue01, nTimer01 );

            mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam2( type02, fValue02, nTimer02 );

            mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam3( type03, fValue03, nTimer03 );

            UnityEngine.Vector2 vVec = new UnityEngine.Vector2( -1f, 0f );
            if ( mPlayerFlag )
            {
                mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( vVec );
            }
            else
            {
                mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( vVec );
            }
        }
    }

    private void SphereRangeHitCheck()
    {
        // Circle range: center at mCalcPos and radius half width; the range height does not affect
        // the hit test, only the drawn scale and placement.
        UnityEngine.Vector2 vWH = new UnityEngine.Vector2( mCalcPos.x, mCalcPos.y );
        float fRad = mRangeHalfWid;
        float fDist = 0f;
        if ( ( mHitType == eHIT_TYPE.eTYPE_ALL ) || ( mHitType == eHIT_TYPE.eTYPE_PLAYER ) )
        {
            for ( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetPlayerHitEnableID( i );
                if ( mBattleManager.GetPlayerUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vUnit = mBattleManager.GetPlayerUnit( nID ).GetNowPosition();
                    vUnit.y += mSubYVal;
                    // A unit counts as inside when its hit circle meets the range circle; fDist is
                    // filled but not used.
                    if ( CollisionUtil.FastCircleCircleIntersect( vWH, fRad, vUnit, mBattleManager.GetPlayerUnit( nID ).GetObjHitRange(), out fDist ) )
                    {
                        mBattleManager.GetPlayerUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetPlayerUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }
        }
        if ( ( mHitType == eHIT_TYPE.eTYPE_ALL ) || ( mHitType == eHIT_TYPE.eTYPE_ENEMY ) )
        {
            for ( int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetEnemyHitEnableID( i );
                if ( mBattleManager.GetEnemyUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vUnit = mBattleManager.GetEnemyUnit( nID ).GetNowPosition();
                    vUnit.y += mSubYVal;
                    if ( CollisionUtil.FastCircleCircleIntersect( vWH, fRad, vUnit, mBattleManager.GetEnemyUnit( nID ).GetObjHitRange(), out fDist ) )
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }
            for ( int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); i++ )
            {
                int nID = mBattleManager.GetEnemyScreenEnableID( i );
                if ( mBattleManager.GetEnemyUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vUnit = mBattleManager.GetEnemyUnit( nID ).GetNowPosition();
                    vUnit.y += mSubYVal;
                    if ( CollisionUtil.FastCircleCircleIntersect( vWH, fRad, vUnit, mBattleManager.GetEnemyUnit( nID ).GetObjHitRange(), out fDist ) )
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }
            for ( int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetBossHitEnableID( i );
                if ( mBattleManager.GetBossUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vUnit = mBattleManager.GetBossUnit( nID ).GetNowPosition();
                    vUnit.y += mSubYVal;
                    if ( CollisionUtil.FastCircleCircleIntersect( vWH, fRad, vUnit, mBattleManager.GetBossUnit( nID ).GetObjHitRange(), out fDist ) )
                    {
                        mBattleManager.GetBossUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetBossUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }

        }
        // The sphere range always uses the main effect IDs and sends its current center as the
        // start point.
        int nSkillID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectID;
        int nEffectID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitID;
        float fAlpha = mBattleManager.mBattleRoot.mPlayerSkillParam[mUseUnitID].paramEffectAlpha;
        int nAtkCount = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAtkCount;
        float fDmgRate = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramDamageRate;
        float fRecRate = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramRecoveryRate;

        eADDITIONAL_SKILL_TYPE type01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType1;
        float fValue01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate1;
        int nTimer01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount1;

        eADDITIONAL_SKILL_TYPE type02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType2;
        float fValue02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate2;
        int nTimer02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount2;

        eADDITIONAL_SKILL_TYPE type03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType3;
        float fValue03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate3;
        int nTimer03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount3;

        mBattleManager.GetSkillProductionManager().SetSkillStartParam( mCalcPos.x, mCalcPos.y, mUseUnitID, nSkillID, nEffectID, fAlpha, nAtkCount, fDmgRate, fRecRate );

        mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam1( type01, fValue01, nTimer01 );

        mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam2( type02, fValue02, nTimer02 );

        mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam3( type03, fValue03, nTimer03 );

        // Facing follows which side of the user the circle center is on; a center directly above
        // or below (equal x) counts as left.
        if ( mBasePos.x < mCalcPos.x )
        {
            UnityEngine.Vector2 vVec = new UnityEngine.Vector2( 1f, 0f );
            if ( mPlayerFlag )
            {
                mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( vVec );
            }
            else
            {
                mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( vVec );
            }
        }
        else
        {
            UnityEngine.Vector2 vVec = new UnityEngine.Vector2( -1f, 0f );
            if ( mPlayerFlag )
            {
                mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( vVec );
            }
            else
            {
                mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( vVec );
            }
        }
    }

    /// <summary>
    /// Same circle test as the sphere range, but the circle never moves, and the ONLY hit type
    /// marks only the user.
    /// </summary>
    private void CenterRangeHitCheck()
    {
        UnityEngine.Vector2 vWH = new UnityEngine.Vector2( mCalcPos.x, mCalcPos.y );
        // Radius is half width, as in the sphere check.
        float fRad = mRangeHalfWid;
        float fDist = 0f;
        if ( ( mHitType == eHIT_TYPE.eTYPE_ALL ) || ( mHitType == eHIT_TYPE.eTYPE_PLAYER ) )
        {
            for ( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetPlayerHitEnableID( i );
                if ( mBattleManager.GetPlayerUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vUnit = mBattleManager.GetPlayerUnit( nID ).GetNowPosition();
                    vUnit.y += mSubYVal;
                    if ( CollisionUtil.FastCircleCircleIntersect( vWH, fRad, vUnit, mBattleManager.GetPlayerUnit( nID ).GetObjHitRange(), out fDist ) )
                    {
                        mBattleManager.GetPlayerUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetPlayerUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }
        }
        if ( ( mHitType == eHIT_TYPE.eTYPE_ALL ) || ( mHitType == eHIT_TYPE.eTYPE_ENEMY ) )
        {
            for ( int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetEnemyHitEnableID( i );
                if ( mBattleManager.GetEnemyUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vUnit = mBattleManager.GetEnemyUnit( nID ).GetNowPosition();
                    vUnit.y += mSubYVal;
                    if ( CollisionUtil.FastCircleCircleIntersect( vWH, fRad, vUnit, mBattleManager.GetEnemyUnit( nID ).GetObjHitRange(), out fDist ) )
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }
            for ( int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); i++ )
            {
                int nID = mBattleManager.GetEnemyScreenEnableID( i );
                if ( mBattleManager.GetEnemyUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vUnit = mBattleManager.GetEnemyUnit( nID ).GetNowPosition();
                    vUnit.y += mSubYVal;
                    if ( CollisionUtil.FastCircleCircleIntersect( vWH, fRad, vUnit, mBattleManager.GetEnemyUnit( nID ).GetObjHitRange(), out fDist ) )
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetEnemyUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }
            for ( int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++ )
            {
                int nID = mBattleManager.GetBossHitEnableID( i );
                if ( mBattleManager.GetBossUnit( nID ).GetHp() > 0 )
                {
                    UnityEngine.Vector2 vUnit = mBattleManager.GetBossUnit( nID ).GetNowPosition();
                    vUnit.y += mSubYVal;
                    if ( CollisionUtil.FastCircleCircleIntersect( vWH, fRad, vUnit, mBattleManager.GetBossUnit( nID ).GetObjHitRange(), out fDist ) )
                    {
                        mBattleManager.GetBossUnit( nID ).SetSkillRangeFlag( true );
                    }
                    else
                    {
                        mBattleManager.GetBossUnit( nID ).SetSkillRangeFlag( false );
                    }
                }
            }

        }
        // ONLY matches neither of the loops above, so for it the user is the single unit marked as
        // inside.
        if ( mHitType == eHIT_TYPE.eTYPE_ONLY )
        {
            if ( mPlayerFlag )
            {
                mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillRangeFlag( true );
            }
            else
            {
                mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillRangeFlag( true );
            }
        }
        int nSkillID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectID;
        int nEffectID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitID;
        float fAlpha = mBattleManager.mBattleRoot.mPlayerSkillParam[mUseUnitID].paramEffectAlpha;
        int nAtkCount = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAtkCount;
        float fDmgRate = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramDamageRate;
        float fRecRate = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramRecoveryRate;

        eADDITIONAL_SKILL_TYPE type01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType1;
        float fValue01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate1;
        int nTimer01 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount1;

        eADDITIONAL_SKILL_TYPE type02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType2;
        float fValue02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate2;
        int nTimer02 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount2;

        eADDITIONAL_SKILL_TYPE type03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType3;
        float fValue03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate3;
        int nTimer03 = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount3;

        // The start point is the center, which is the user's position raised by mSubYVal.
        mBattleManager.GetSkillProductionManager().SetSkillStartParam( mCalcPos.x, mCalcPos.y, mUseUnitID, nSkillID, nEffectID, fAlpha, nAtkCount, fDmgRate, fRecRate );

        mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam1( type01, fValue01, nTimer01 );

        mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam2( type02, fValue02, nTimer02 );

        mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam3( type03, fValue03, nTimer03 );



        // Like the full-screen skill, the center skill keeps the user's current facing.
        if ( mPlayerFlag )
        {
            mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( mBattleManager.GetPlayerUnit( mUseUnitID ).GetNowVec() );
        }
        else
        {
            mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( mBattleManager.GetEnemyUnit( mUseUnitID ).GetNowVec() );
        }
    }

    /// <summary>
    /// Stores, on the user, where the skill begins, derived from the range placement; it stops
    /// updating once the battle manager reports the skill as started.
    /// </summary>
    private void CalcStartSkillPos()
    {
        if ( mBattleManager.GetGameSkillFlag() ) { return; }
        switch ( mRangeType )
        {
            // The full-screen skill starts from wherever the user is.
            case eRANGE_TYPE.eTYPE_ALL:
                if ( mPlayerFlag )
                {
                    mBattleManager.GetPlayerUnit( mUseUnitID ).SetStartSkillPos( mBattleManager.GetPlayerUnit( mUseUnitID ).GetNowPosition() );
                }
                else
                {
                    mBattleManager.GetEnemyUnit( mUseUnitID ).SetStartSkillPos( mBattleManager.GetEnemyUnit( mUseUnitID ).GetNowPosition() );
                }
                break;
            case eRANGE_TYPE.eTYPE_LINE:
                // Moves back one full width in x and removes the vertical shift. Example: base
                // (100, y), width 400 facing right gives center x 300 and start (-100, y); facing
                // left gives center -100 and start (-500, y).
                UnityEngine.Vector2 vLine = (UnityEngine.Vector2)mCalcPos;
                vLine.x -= mRangeWid;
                vLine.y -= mSubYVal;
                if ( mPlayerFlag )
                {
                    mBattleManager.GetPlayerUnit( mUseUnitID ).SetStartSkillPos( vLine );
                }
                else
                {
                    mBattleManager.GetEnemyUnit( mUseUnitID ).SetStartSkillPos( vLine );
                }
                break;
            case eRANGE_TYPE.eTYPE_SPHERE:
                // Same rule as the line: full width subtracted in x and mSubYVal taken off,
                // leaving the circle's offset along its direction in y.
                UnityEngine.Vector2 vSphere = (UnityEngine.Vector2)mCalcPos;
                vSphere.x -= mRangeWid;
                vSphere.y -= mSubYVal;
                if ( mPlayerFlag )
                {
                    mBattleManager.GetPlayerUnit( mUseUnitID ).SetStartSkillPos( vSphere );
                }
                else
                {
                    mBattleManager.GetEnemyUnit( mUseUnitID ).SetStartSkillPos( vSphere );
                }
                break;
            case eRANGE_TYPE.eTYPE_CENTER:
                // Removing mSubYVal from the center gives back exactly the user's position, since
                // CENTER was placed at mBasePos plus mSubYVal.
                UnityEngine.Vector2 vCenter = (UnityEngine.Vector2)mCalcPos;
                vCenter.y -= mSubYVal;
                if ( mPlayerFlag )
                {
                    mBattleManager.GetPlayerUnit( mUseUnitID ).SetStartSkillPos( vCenter );
                }
                else
                {
                    mBattleManager.GetEnemyUnit( mUseUnitID ).SetStartSkillPos( vCenter );
                }
                break;
        }
    }




    //----------------------------------------------------------------
    // ちょっと強制的にアレするで
    //----------------------------------------------------------------
    public void SetForceUpdate()
    {
        // Same elapsed-frame calculation as Update, so the one-off pass uses the time since the
        // last update.
        mCalcDeltaSpeed = UnityEngine.Time.realtimeSinceStartup - mCalcDeltaSpeed;
        mCalcDeltaSpeed /= 0.033f;
        // Hides the range at once instead of fading, then still runs one move and one
        // start-position pass so the user's start position matches the last range.
        CalcColor( true );
        CalcRangeMove();
        CalcStartSkillPos();
        mCalcDeltaSpeed = UnityEngine.Time.realtimeSinceStartup;
        // Stops later Update calls; the next SetSkillRange turns them on again.
        mUpdate = false;
    }
}
