/*
 * Shows progress by stretching mGauge along x while y and z stay 1; Awake zeros the width, Start
 * applies it and activates the gauge, and the setters rescale it afterward.
 */
using UnityEngine;

//------------------------------------------
public class DLGauge : MonoBehaviour
{
	public GameObject mGauge;
	Vector3 mScaleGauge;
	float mScaleX;
	
	void Awake()
	{
		mScaleGauge = new Vector3(1.0f, 1.0f, 1.0f);
		mScaleX = 0.0f;
	}
	
	//--------------------------------------------
	// イニシャライズ
	//--------------------------------------------
	void Start()
	{
		mScaleGauge.x = mScaleX;
		mGauge.transform.localScale = mScaleGauge;
		mGauge.SetActive(true);
	}
	
	//------------------------------
	public void SetScaleVal(float fVal)
	{
		// fVal becomes the x scale directly, so 0 is empty and 1 is full width.
		mScaleX = fVal;
		mScaleGauge.x = mScaleX;
		mGauge.transform.localScale = mScaleGauge;
	}
	
	// 正数を設定する
	public void SetPercentVal(int nVal)
	{
		// Whole percents become a scale by dividing by 100 in float, so 45 gives 0.45; zero and
		// negatives collapse to 0.
		if (nVal > 0) {
			float value = nVal;
			value /=  100;
			mScaleX = value;
			mScaleGauge.x = mScaleX;
			mGauge.transform.localScale = mScaleGauge;
		}
		else {
			mScaleX = 0;
			mScaleGauge.x = mScaleX;
			mGauge.transform.localScale = mScaleGauge;
		}
	}
}
