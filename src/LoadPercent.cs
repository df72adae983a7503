/*
 * Displays a 0 to 100 percentage with three digit objects whose sprites come from mSprite by digit
 * value, so index n must hold the glyph for n. Awake preloads the "100" glyphs but shows only the
 * ones digit.
 */
using UnityEngine;

//------------------------------------------
public class LoadPercent : MonoBehaviour
{
	public GameObject	mHundredObj;
	public GameObject	mTenObj;
	public GameObject	mOneObj;
	
	public SpriteRenderer mSpHundredVal;
	public SpriteRenderer mSpTenVal;
	public SpriteRenderer mSpOneVal;
	
	public Sprite[] mSprite;
	
	void Awake()
	{
		mSpHundredVal.sprite 	= mSprite[1];
		mSpTenVal.sprite 		= mSprite[0];
		mSpOneVal.sprite 		= mSprite[0];
		
		mHundredObj.SetActive(false);
		mTenObj.SetActive(false);
		mOneObj.SetActive(true);
	}
	
	//------------------------------
	// 整数を設定
	//------------------------------
	public void SetVal(int nVal)
	{
		// Values under 10 hide the tens digit; 47 selects sprites 4 and 7. Any value of 100 or
		// more shows a fixed "100".
		if (nVal < 100) {
			mHundredObj.SetActive(false);
			
			if (nVal < 10) {
				mTenObj.SetActive(false);
			}
			else {
				mSpTenVal.sprite = mSprite[nVal / 10];
				mTenObj.SetActive(true);
			}
			
			mSpOneVal.sprite = mSprite[nVal % 10];
			mOneObj.SetActive(true);
		}
		else {
			mSpHundredVal.sprite 	= mSprite[1];
			mSpTenVal.sprite 		= mSprite[0];
			mSpOneVal.sprite 		= mSprite[0];
			
			mHundredObj.SetActive(true);
			mTenObj.SetActive(true);
			mOneObj.SetActive(true);
		}
	}
	
	//------------------------------
	// 小数を設定
	//------------------------------
	public void SetVal(float fVal)
	{
		// The fraction is scaled by 100 and truncated, so 0.456 shows 45; 1.0 and above show
		// "100".
		if (fVal < 1.0f) {
			fVal *= 100;
			int nParVal = (int)fVal;
			mHundredObj.SetActive(false);
			
			if (nParVal < 10) {
				mTenObj.SetActive(false);
			}
			else {
				mSpTenVal.sprite = mSprite[nParVal/10];
				mTenObj.SetActive(true);
			}
			
			mSpOneVal.sprite = mSprite[nParVal%10];
			mOneObj.SetActive(true);
		}
		else {
			mSpHundredVal.sprite 	= mSprite[1];
			mSpTenVal.sprite 		= mSprite[0];
			mSpOneVal.sprite 		= mSprite[0];
			
			mHundredObj.SetActive(true);
			mTenObj.SetActive(true);
			mOneObj.SetActive(true);
		}
	}
}
