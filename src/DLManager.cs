/*
 * Drives a DLGauge and a LoadPercent label from a file count; callers set mMaxFile and mNowFile,
 * then call SetLoadPercent for the exact fraction or SetLoadPercentEffect repeatedly for an eased
 * one.
 */
using UnityEngine;

//------------------------------------------
public class DLManager : MonoBehaviour
{
	public DLGauge mGauge;
	public LoadPercent mPercent;
	
	int mNowFile;
	int mMaxFile;
	/// <summary>
	/// Fraction shown in effect mode; it climbs toward the true fraction, is snapped down to it
	/// when ahead, and is reset only in Awake.
	/// </summary>
	float mRateEffect;		// 数値演出用
	
	void Awake()
	{
		mNowFile = 0;
		mMaxFile = 0;
		mRateEffect = 0;
	}
	
	//--------------------------------------------
	// イニシャライズ
	//--------------------------------------------
	void Start()
	{
		mGauge.SetScaleVal(0);
		mPercent.SetVal(0);
	}
	
	//-----------------------------
	// 最大ファイル数を設定
	//-----------------------------
	public void SetMaxFile(int nSet)
	{
		mMaxFile = nSet;
	}
	
	//-----------------------------
	// 現在数を設定
	//-----------------------------
	public void SetNowFile(int nSet)
	{
		mNowFile = nSet;
	}
	
	//-----------------------------
	// 率を設定
	//-----------------------------
	public void SetLoadPercent()
	{
		// A zero or negative maximum shows 0 and avoids dividing by zero; a complete count shows
		// exactly 1.
		if (mMaxFile > 0) {
			if (mNowFile == mMaxFile) {
				mGauge.SetScaleVal(1);
				mPercent.SetVal(1.0f);
			}
			else {
				float val = (float)mNowFile / (float)mMaxFile;
				mGauge.SetScaleVal(val);
				mPercent.SetVal(val);
			}
		}
		else {
			mGauge.SetScaleVal(0);
			mPercent.SetVal(0);
		}
	}
	
	//-----------------------------
	// 演出用
	//-----------------------------
	public void SetLoadPercentEffect(bool bFinish = true)
	{
		if (mMaxFile > 0) {
			if (mNowFile == mMaxFile) {
				if (bFinish) {
					mGauge.SetScaleVal(1);
					mPercent.SetVal(1.0f);
				}
				else {
					// With bFinish false a finished count holds at 0.99, so the label reads 99
					// until a call with bFinish true.
					mGauge.SetScaleVal(0.99f);
					mPercent.SetVal(0.99f);
				}
			}
			else {
				float val = (float)mNowFile / (float)mMaxFile;
				
				// Steps 0.01 while at least 0.1 behind and 0.001 when closer, then caps at the
				// true fraction; with val 0.5 and mRateEffect 0.35 it becomes 0.36.
				float rate = val - mRateEffect;
				if (rate >= 0.1f) {
					mRateEffect += 0.01f;
				}
				else {
					mRateEffect += 0.001f;
				}
				if (mRateEffect > val) {
					mRateEffect = val;
				}
				
				mGauge.SetScaleVal(mRateEffect);
				mPercent.SetVal(mRateEffect);
			}
		}
		else {
			mGauge.SetScaleVal(0);
			mPercent.SetVal(0);
		}
	}
}
