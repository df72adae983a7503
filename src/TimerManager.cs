/*
 * Shows a clock that counts up, or down from a set maximum when the reverse flag is on, as four
 * digit sprites reading minutes and seconds. FixedUpdate calls CalcTime only while the timer runs,
 * but redraws the digits on every step. TimerStart and TimerStop share mStartTime and mStopTime,
 * so a stopped timer resumes where it paused. SetTime, SetMaxTime and ResetTime set the shown
 * value, clear the paused offset and redraw at once.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    private const int LIMIT_MINUTE = 99;
    private const int LIMIT_SECOND = 59;
    private const int ONE_MINUTE = 60;
    private const int TIME_TEN = 10;
    private const string TIME_VAL_NAME = "tx_time_";
     
    public GameObject mSpriteLmObj;
    public GameObject mSpriteLsObj;
    public GameObject mSpriteRmObj;
    public GameObject mSpriteRsObj;

    public UISprite mSpriteTime;
    public UISprite mSpriteLm;
    public UISprite mSpriteLs;
    public UISprite mSpriteRm;
    public UISprite mSpriteRs;

    private int mStartMinute;       // 開始時間(分)
    private int mStartSecond;       // 開始時間(秒)
    private int mNowMinute;         // 現在の経過
    private int mNowSecond;         // 現在の経過
    private float mStartTime;       // 計測初時間
    private float mStopTime;        // 停止開始時間
    private int mMaxTime;        // 最大時間(秒)
    
    private bool mStartFlag;        // true:計測開始 false:停止
    private bool mReverseFlag;      // true:リバース タイマー
    private bool mTimeEnd;          // true:タイマー終了
    private bool mInitSetFlag;      // true:インスペクタで初期値 false:起動パラメータで調整

    //
    //  公開関数
    //
    public void SetReverseFlag(bool set) {
        mReverseFlag = set;
    }

    // 始める
    public void TimerStart() {
        mStartFlag = true;
        // Subtracting the stored elapsed time resumes counting. For example, stopped at 12.5 s and
        // restarted when Time.time is 40 gives mStartTime 27.5, so elapsed time carries on from
        // 12.5.
        mStartTime = Time.time - mStopTime;
    }

    // 止める
    public void TimerStop() {
        mStartFlag = false;
        // Keeps the elapsed seconds so far for the next TimerStart and for GetFloatTime.
        mStopTime = Time.time - mStartTime;
    }

    public bool IsStartFlag() {
        return mStartFlag;
    }

    // 起動時、動的に変更する場合にのみ使用
    public void SetTime(int set_minute, int set_second) {
        mStartMinute = set_minute;
        mStartSecond = set_second;
        mNowMinute = mStartMinute;
        mNowSecond = mStartSecond;
        mStopTime = 0.0f;

        TimeToSprite();
    }

    public void SetTime(int set_time) {
        // Splits whole seconds into minutes and seconds, so 125 gives 2 minutes and 5 seconds.
        mStartMinute = set_time / ONE_MINUTE;
        mStartSecond = set_time % ONE_MINUTE;
        mNowMinute = mStartMinute;
        mNowSecond = mStartSecond;
        mStopTime = 0.0f;

        TimeToSprite();
    }

    // 起動時、動的に変更する場合にのみ使用
    public void SetMaxTime(int set_minute, int set_second) {
        // Marks the values as already set, so Awake does not zero them.
        mInitSetFlag = true;
        mTimeEnd = false;
        mStartMinute = set_minute;
        mStartSecond = set_second;
        // mMaxTime is the countdown length in seconds that CalcTime uses in reverse mode.
        mMaxTime = mStartMinute * ONE_MINUTE + mStartSecond;
        mNowMinute = mStartMinute;
        mNowSecond = mStartSecond;
        mStopTime = 0.0f;

        TimeToSprite();
    }

    public void SetMaxTime(int set_time) {
        mInitSetFlag = true;
        mTimeEnd = false;
        mStartMinute = set_time / ONE_MINUTE;
        mStartSecond = set_time % ONE_MINUTE;
        mMaxTime = mStartMinute * ONE_MINUTE + mStartSecond;
        mNowMinute = mStartMinute;
        mNowSecond = mStartSecond;
        mStopTime = 0.0f;

        TimeToSprite();
    }

    public void ResetTime() {
        mTimeEnd = false;
        mNowMinute = mStartMinute;
        mNowSecond = mStartSecond;
        mStopTime = 0.0f;

        TimeToSprite();
    }

    //  unity
    void Awake()
    {
        // If a SetMaxTime call came first, the start values and mMaxTime are kept. The run state
        // is always reset.
        if(!mInitSetFlag) {
            // インスペクタで調整しない場合は 0で初期化
            mStartMinute = 0;
            mStartSecond = 0;
            mNowMinute = 0;
            mNowSecond = 0;
            mStopTime = 0.0f;
            mMaxTime = 0;
        }
        mStartTime = 0.0f;
        mStartFlag = false;
        mReverseFlag = false;
        mTimeEnd = false;
    }

    void FixedUpdate()
    {
        if (mStartFlag) {
            CalcTime();
        }

        TimeToSprite();
    }

    void CalcTime() {
        // Elapsed time is cut down to whole seconds. Before TimerStart, mStartTime is 0 from
        // Awake.
        int sec_int = (int)(Time.time - mStartTime);

        // 通常
        if (!mReverseFlag) {
            if (sec_int > 0)
            {
                mNowMinute = sec_int / ONE_MINUTE;
                mNowSecond = sec_int % ONE_MINUTE;
            }
            else
            {
                mNowMinute = 0;
                mNowSecond = 0;
            }
        } 
        // 逆進
        else {
            // Remaining time is the maximum minus elapsed time. For example, a maximum of 90 with
            // 31.7 s elapsed gives 59, shown as 0:59.
            int sec = mMaxTime - sec_int;
            if (sec > 0)
            {
                mNowMinute = sec / ONE_MINUTE;
                mNowSecond = sec % ONE_MINUTE;
            }
            else
            {
                // Once remaining time reaches zero or less, the display holds at 0:00 and
                // IsTimeEnd reports true.
                mNowMinute = 0;
                mNowSecond = 0;
                mTimeEnd = true;
            }
        }
    }

    private void TimeToSprite() {
        // 左分
        // 左秒
        // 右分
        // 右秒
			
		// 上限チェック   ９９分５９秒までに設定
		if (mNowMinute > LIMIT_MINUTE) {
			// Past 99 minutes, the start is moved back 5999 s, so elapsed time and the display
			// both read 99:59 and stay capped.
			mStartTime = Time.time;
			mStartTime -= 5999;		// 99 * 60 + 59
			mNowMinute = LIMIT_MINUTE;
			mNowSecond = LIMIT_SECOND;
		}

        // lm and rm are the tens and ones digits of minutes. ls and rs are the tens and ones
        // digits of seconds.
        int lm = mNowMinute / TIME_TEN;
        int ls = mNowSecond / TIME_TEN;
        int rm = mNowMinute % TIME_TEN;
        int rs = mNowSecond % TIME_TEN;

        // Each sprite name is the prefix plus a single digit from 0 to 9.
        mSpriteLm.spriteName = TIME_VAL_NAME + lm.ToString();
        mSpriteLm.MakePixelPerfect();
        mSpriteLs.spriteName = TIME_VAL_NAME + ls.ToString();
        mSpriteLs.MakePixelPerfect();
        mSpriteRm.spriteName = TIME_VAL_NAME + rm.ToString();
        mSpriteRm.MakePixelPerfect();
        mSpriteRs.spriteName = TIME_VAL_NAME + rs.ToString();
        mSpriteRs.MakePixelPerfect();
    }

    // カウント整数
    public int GetIntTime() {
        // When stopped, this returns the shown value. While running, it returns whole seconds
        // since mStartTime, even in reverse mode.
        if (!mStartFlag) {
            return mNowMinute * ONE_MINUTE + mNowSecond;
        }
        return (int)(Time.time - mStartTime);
    }

    // カウント小数点付き
    public float GetFloatTime() {
        if (mStartFlag) {
            return Time.time - mStartTime;
        }
        // This is the elapsed time at the last stop, or 0 after any Set or ResetTime call.
        return mStopTime;
    }

    public bool IsTimeEnd() {
        return mTimeEnd;
    }

    public void SetVisible(bool bSet){
        // インビジ
        mSpriteTime.enabled = bSet;
        mSpriteLm.enabled = bSet;
        mSpriteLs.enabled = bSet;
        mSpriteRm.enabled = bSet;
        mSpriteRs.enabled = bSet;
    }
}
