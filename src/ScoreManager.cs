/*
 * Shows an integer score as up to five digit sprites, from ten-thousands (mVal0) down to ones
 * (mVal4), and any slot object may be left unassigned. Awake records each assigned slot's start
 * position, the digit spacing and a centre point, and takes the largest showable score from the
 * leftmost assigned slot. SetScore and AddScore clamp the value, split it into digits and name
 * each sprite VAL_NAME plus its digit. With mZeroInvisible, CalcVisible hides leading slots and
 * CalcPosUpdate packs the rest left or centred, or restores their positions; otherwise every slot
 * is shown.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Clamp limits; Awake keeps the one for the leftmost assigned slot, so assigning slots 2 to 4
    /// gives 999.
    /// </summary>
    private const int MAX_VAL0 = 99999;
    private const int MAX_VAL1 =  9999;
    private const int MAX_VAL2 =   999;
    private const int MAX_VAL3 =    99;
    private const int MAX_VAL4 =     9;

    /// <summary>
    /// Place values used both to extract digits and as visibility thresholds; CHECK_VAL3 also
    /// serves as the modulus 10 that keeps a single digit.
    /// </summary>
    private const int CHECK_VAL0 = 10000;
    private const int CHECK_VAL1 =  1000;
    private const int CHECK_VAL2 =   100;
    private const int CHECK_VAL3 =    10;

    /// <summary>
    /// Prefix of the digit sprite names; digit 7 uses the sprite named VAL_NAME followed by "7".
    /// </summary>
    public string    VAL_NAME;
    public GameObject mVal0Obj;
    private UISprite  mVal0;
    public GameObject mVal1Obj;
    private UISprite  mVal1;
    public GameObject mVal2Obj;
    private UISprite  mVal2;
    public GameObject mVal3Obj;
    private UISprite  mVal3;
    public GameObject mVal4Obj;
    private UISprite  mVal4;

    /// <summary>
    /// mZeroInvisible hides leading slots whose place value exceeds the score; mLeft and mCenter
    /// choose how the shown digits are rearranged, mLeft is checked first, and with neither set
    /// nothing moves.
    /// </summary>
    public  bool mZeroInvisible = false;
    public  bool mLeft          = false;
    public  bool mCenter        = false;
    private Vector3 mVal0Pos;
    private Vector3 mVal1Pos;
    private Vector3 mVal2Pos;
    private Vector3 mVal3Pos;
    private Vector3 mVal4Pos;

    /// <summary>
    /// mValLeft ends as the leftmost assigned slot's start position and mValRight as mVal4's;
    /// mValCenter lies midway between them.
    /// </summary>
    private Vector3 mValLeft;  // LastPosition
    private Vector3 mValCenter;
    private Vector3 mValRight; // FirstPosition

    /// <summary>
    /// Horizontal step between neighbouring digits, measured from mVal3 to mVal4; it stays 0 when
    /// mVal3Obj is unassigned.
    /// </summary>
    private float   mPosDistX;
    /// <summary>
    /// Number of assigned slots; CalcPosUpdate compares it with CalcVisible's count to tell whether
    /// any slot is hidden.
    /// </summary>
    private int     mVisibleCount;

    /// <summary>
    /// Current score, or -1 after OffVisible.
    /// </summary>
    private int mScoreVal;
    private int mScoreMax;

    /// <summary>
    /// Keeps Awake's setup to a single run even when SetScore or AddScore call it before Unity
    /// does.
    /// </summary>
    private bool    mInit = false;

    void Awake()
    {
        if (mInit == false)
        {
            mScoreVal = 0;
            mScoreMax = 0;

            mVal0Pos  = new Vector3();
            mVal1Pos  = new Vector3();
            mVal2Pos  = new Vector3();
            mVal3Pos  = new Vector3();
            mVal4Pos  = new Vector3();
            mValLeft  = new Vector3();
            mValCenter= new Vector3();
            mValRight = new Vector3();

            mPosDistX = 0;
            mVisibleCount  = 0;
            // Slots are checked from ones upward, so each later assignment of mScoreMax and
            // mValLeft overwrites the earlier one and the highest assigned slot decides both.
            if(mVal4Obj)
            {
                mVal4        = mVal4Obj.GetComponent<UISprite>();
                mScoreMax = MAX_VAL4;
                mVal4Pos  = mVal4Obj.transform.localPosition;
                mValRight = mVal4Pos;
                mVisibleCount++;
            }
            if(mVal3Obj)
            {
                mVal3        = mVal3Obj.GetComponent<UISprite>();
                mScoreMax = MAX_VAL3;
                mVal3Pos  = mVal3Obj.transform.localPosition;
                mValLeft  = mVal3Pos;
                mVisibleCount++;

                // Example: ones at x 120 and tens at x 90 give a step of 30.
                mPosDistX = mVal4Pos.x - mVal3Pos.x;
            }
            if(mVal2Obj)
            {
                mVal2        = mVal2Obj.GetComponent<UISprite>();
                mScoreMax = MAX_VAL2;
                mVal2Pos  = mVal2Obj.transform.localPosition;
                mValLeft  = mVal2Pos;
                mVisibleCount++;
            }
            if(mVal1Obj)
            {
                mVal1        = mVal1Obj.GetComponent<UISprite>();
                mScoreMax = MAX_VAL1;
                mVal1Pos  = mVal1Obj.transform.localPosition;
                mValLeft  = mVal1Pos;
                mVisibleCount++;
            }
            if(mVal0Obj)
            {
                mVal0        = mVal0Obj.GetComponent<UISprite>();
                mScoreMax = MAX_VAL0;
                mVal0Pos  = mVal0Obj.transform.localPosition;
                mValLeft  = mVal0Pos;
                mVisibleCount++;
            }
            // Example: mVal4 at x 120 and mVal0 at x 0 give a centre of x 60; y and z are taken
            // from the ones slot.
            mValCenter.x = ((mValRight.x - mValLeft.x) * 0.5f) + mValLeft.x;
            mValCenter.y = mValRight.y;
            mValCenter.z = mValRight.z;
            // Lays out the initial score of 0, which with mZeroInvisible leaves only the ones slot
            // shown.
            CalcPosUpdate();
            mInit = true;
        }
    }
    void Update()
    {
    }

    public void SetScore(int nScore)
    {
        if (mInit == false)
        { Awake(); }

        // Only the upper bound is enforced; 1500 on three slots shows 999.
        if (nScore > mScoreMax) { nScore = mScoreMax; }

        // An unchanged score skips all sprite and layout work.
        if (mScoreVal != nScore)
        {
            mScoreVal = nScore;

            int nVal = 0;
            if (mVal0)
            {
                // Example for 12345: mVal0 gets 12345/10000 = 1, mVal1 (12)%10 = 2, mVal2 (123)%10
                // = 3, mVal3 (1234)%10 = 4 and mVal4 12345%10 = 5.
                nVal = nScore / CHECK_VAL0;
                mVal0.spriteName = VAL_NAME + nVal.ToString();
                // MakePixelPerfect resizes the sprite to its new image, so digits of different
                // widths keep their native size.
                mVal0.MakePixelPerfect();
            }
            if (mVal1)
            {
                nVal = (nScore / CHECK_VAL1) % CHECK_VAL3;
                mVal1.spriteName = VAL_NAME + nVal.ToString();
                mVal1.MakePixelPerfect();
            }
            if (mVal2)
            {
                nVal = (nScore / CHECK_VAL2) % CHECK_VAL3;
                mVal2.spriteName = VAL_NAME + nVal.ToString();
                mVal2.MakePixelPerfect();
            }
            if (mVal3)
            {
                nVal = (nScore / CHECK_VAL3) % CHECK_VAL3;
                mVal3.spriteName = VAL_NAME + nVal.ToString();
                mVal3.MakePixelPerfect();
            }
            if (mVal4)
            {
                nVal = nScore % CHECK_VAL3;
                mVal4.spriteName = VAL_NAME + nVal.ToString();
                mVal4.MakePixelPerfect();
            }

            // Layout runs after the sprites change so CalcVisible judges the new score.
            CalcPosUpdate();
            // Without zero hiding, every assigned slot is switched on, so 42 on five slots reads
            // 00042; this also brings slots back after OffVisible.
            if (mZeroInvisible == false) { ShowAllSlots(); }
        }
    }
    /// <summary>
    /// Adds to the stored score and redraws; on two slots, 95 plus 10 clamps to 99.
    /// </summary>
    public void AddScore(int nScore)
    {
        if (mInit == false)
        { Awake(); }

        // This is the same digit update as SetScore, applied to the sum. Edit both methods
        // together. The -1 that OffVisible leaves counts as no score.
        nScore += (mScoreVal == -1) ? 0 : mScoreVal;
        if (nScore > mScoreMax) { nScore = mScoreMax; }

        if (mScoreVal != nScore)
        {
            mScoreVal = nScore;

            int nVal = 0;
            if (mVal0)
            {
                nVal = nScore / CHECK_VAL0;
                mVal0.spriteName = VAL_NAME + nVal.ToString();
                mVal0.MakePixelPerfect();
            }
            if (mVal1)
            {
                nVal = (nScore / CHECK_VAL1) % CHECK_VAL3;
                mVal1.spriteName = VAL_NAME + nVal.ToString();
                mVal1.MakePixelPerfect();
            }
            if (mVal2)
            {
                nVal = (nScore / CHECK_VAL2) % CHECK_VAL3;
                mVal2.spriteName = VAL_NAME + nVal.ToString();
                mVal2.MakePixelPerfect();
            }
            if (mVal3)
            {
                nVal = (nScore / CHECK_VAL3) % CHECK_VAL3;
                mVal3.spriteName = VAL_NAME + nVal.ToString();
                mVal3.MakePixelPerfect();
            }
            if (mVal4)
            {
                nVal = nScore % CHECK_VAL3;
                mVal4.spriteName = VAL_NAME + nVal.ToString();
                mVal4.MakePixelPerfect();
            }
            CalcPosUpdate();
            if (mZeroInvisible == false) { ShowAllSlots(); }
        }
    }
    /// <summary>
    /// Turns on every assigned slot, undoing hiding by CalcVisible or OffVisible.
    /// </summary>
    private void ShowAllSlots()
    {
        if (mVal0Obj) { mVal0Obj.SetActive(true); }
        if (mVal1Obj) { mVal1Obj.SetActive(true); }
        if (mVal2Obj) { mVal2Obj.SetActive(true); }
        if (mVal3Obj) { mVal3Obj.SetActive(true); }
        if (mVal4Obj) { mVal4Obj.SetActive(true); }
    }
    /// <summary>
    /// Returns -1 after OffVisible until the next SetScore or AddScore.
    /// </summary>
    public int GetScore()
    {
        return mScoreVal;
    }

    /// <summary>
    /// Returns this object's local x and y, dropping z.
    /// </summary>
    public Vector2 GetPos()
    {
        Vector3 vPos = transform.localPosition;

        return (new Vector2(vPos.x, transform.localPosition.y));
    }

    /// <summary>
    /// Acts only with mZeroInvisible, since only then can slots be hidden. When some slots are
    /// hidden the shown ones are packed left or centred; when all are shown and a layout mode is
    /// set, every slot returns to its recorded position, undoing earlier packing.
    /// </summary>
    private void CalcPosUpdate()
    {
        if (mZeroInvisible == true)
        {
            int nVisible = CalcVisible();
            if (mVisibleCount != nVisible)
            {
                if (mLeft == true)
                {
                    CalcLeftPos();
                }
                else if (mCenter == true)
                {
                    CalcCenterPos(nVisible);
                }
            }
            else
            {
                if ((mLeft == true) || (mCenter == true))
                {
                    if (mVal4Obj)
                    {
                        mVal4Obj.transform.localPosition = mVal4Pos;
                    }
                    if (mVal3Obj)
                    {
                        mVal3Obj.transform.localPosition = mVal3Pos;
                    }
                    if (mVal2Obj)
                    {
                        mVal2Obj.transform.localPosition = mVal2Pos;
                    }
                    if (mVal1Obj)
                    {
                        mVal1Obj.transform.localPosition = mVal1Pos;
                    }
                    if (mVal0Obj)
                    {
                        mVal0Obj.transform.localPosition = mVal0Pos;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Shows or hides each leading slot by comparing the score with its place value and returns how
    /// many digits are shown; the ones slot is always shown and counted, hence the start at 1.
    /// Example: 42 hides mVal0, mVal1 and mVal2 and returns 2. Calling it changes slot visibility.
    /// </summary>
    public int CalcVisible()
    {
        int nVisible = 1;
        if (mVal0Obj)
        {
            if (mScoreVal < CHECK_VAL0)
            {
                mVal0Obj.SetActive(false);
            }
            else
            {
                mVal0Obj.SetActive(true);
                nVisible++;
            }
        }

        if (mVal1Obj)
        {
            if (mScoreVal < CHECK_VAL1)
            {
                    mVal1Obj.SetActive(false);
            }
            else
            {
                    mVal1Obj.SetActive(true);
                    nVisible++;
            }
        }

        if (mVal2Obj)
        {
            if (mScoreVal < CHECK_VAL2)
            {
                    mVal2Obj.SetActive(false);
            }
            else
            {
                    mVal2Obj.SetActive(true);
                    nVisible++;
            }
        }

        if (mVal3Obj)
        {
            if (mScoreVal < CHECK_VAL3)
            {
                mVal3Obj.SetActive(false);
            }
            else
            {
                    mVal3Obj.SetActive(true);
                    nVisible++;
            }
        }

        if (mVal4Obj)
        {
            mVal4Obj.SetActive(true);
        }

        return (nVisible);
    }
    /// <summary>
    /// Starts at the recorded position of the leftmost assigned slot among mVal0 to mVal3 and
    /// places each active slot from mVal1 rightward, one mPosDistX apart. Example: leftmost x 0,
    /// step 30, score 42 puts the tens at 0 and the ones at 30. mVal0Obj is not moved here.
    /// </summary>
    private void CalcLeftPos()
    {
        Vector3 vPos = new Vector3();
        if (mVal0Obj)
        {
            vPos = mVal0Pos;
        }
        else if (mVal1Obj)
        {
            vPos = mVal1Pos;
        }
        else if (mVal2Obj)
        {
            vPos = mVal2Pos;
        }
        else if (mVal3Obj)
        {
            vPos = mVal3Pos;
        }

        if ((mVal1Obj) && (mVal1Obj.activeSelf))
        {
            mVal1Obj.transform.localPosition = vPos;
            vPos.x += mPosDistX;
        }
        if ((mVal2Obj) && (mVal2Obj.activeSelf))
        {
            mVal2Obj.transform.localPosition = vPos;
            vPos.x += mPosDistX;
        }
        if ((mVal3Obj) && (mVal3Obj.activeSelf))
        {
            mVal3Obj.transform.localPosition = vPos;
            vPos.x += mPosDistX;
        }
        if ((mVal4Obj) && (mVal4Obj.activeSelf))
        {
            mVal4Obj.transform.localPosition = vPos;
            vPos.x += mPosDistX;
        }
    }
    /// <summary>
    /// Centres nCount digits on mValCenter: odd counts put one digit on the centre, even counts
    /// straddle it by half a step. Example with step 30 and centre 60: two digits go to 45 for the
    /// tens and 75 for the ones. Only counts 1 to 4 have a layout; any other count moves nothing.
    /// </summary>
    private void CalcCenterPos(int nCount)
    {
        int nArray = nCount % 2;

        if (nArray != 0)
        {
            if (nCount == 1)
            {
                mVal4Obj.transform.localPosition = mValCenter;
            }
            else if (nCount == 3)
            {
                mVal4Obj.transform.localPosition = new Vector3((mValCenter.x + mPosDistX), mValCenter.y, mValCenter.z);
                mVal3Obj.transform.localPosition = mValCenter;
                mVal2Obj.transform.localPosition = new Vector3((mValCenter.x - mPosDistX), mValCenter.y, mValCenter.z);
            }
        }
        else
        {
            if (nCount == 2)
            {
                mVal4Obj.transform.localPosition = new Vector3((mValCenter.x + (mPosDistX * 0.5f)), mValCenter.y, mValCenter.z);
                mVal3Obj.transform.localPosition = new Vector3((mValCenter.x - (mPosDistX * 0.5f)), mValCenter.y, mValCenter.z);
            }
            else if (nCount == 4)
            {
                mVal4Obj.transform.localPosition = new Vector3((mValCenter.x + (mPosDistX * 1.5f)), mValCenter.y, mValCenter.z);
                mVal3Obj.transform.localPosition = new Vector3((mValCenter.x + (mPosDistX * 0.5f)), mValCenter.y, mValCenter.z);
                mVal2Obj.transform.localPosition = new Vector3((mValCenter.x - (mPosDistX * 0.5f)), mValCenter.y, mValCenter.z);
                mVal1Obj.transform.localPosition = new Vector3((mValCenter.x - (mPosDistX * 1.5f)), mValCenter.y, mValCenter.z);
            }
        }
    }
    /// <summary>
    /// A score of -1 makes the next SetScore or AddScore always differ and redraw; AddScore then
    /// starts from 0.
    /// </summary>
    public void OffVisible()
    {
        // Hides every assigned slot, including the ones slot that CalcVisible otherwise always
        // shows.
        mScoreVal = -1;
        if (mVal0Obj)
        {
            mVal0Obj.SetActive(false);
        }
        if (mVal1Obj)
        {
            mVal1Obj.SetActive(false);
        }
        if (mVal2Obj)
        {
            mVal2Obj.SetActive(false);
        }
        if (mVal3Obj)
        {
            mVal3Obj.SetActive(false);
        }
        if (mVal4Obj)
        {
            mVal4Obj.SetActive(false);
        }
    }
};
