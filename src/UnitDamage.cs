/*
 * Shows floating damage numbers using ten digit objects split into two banks of five. SetDamage
 * alternates between the banks, so a new number can appear while the previous one is still
 * animating. SetDamage splits the value into digits and picks a sprite set for the effect type. It
 * then lays the digits out centered, scaled for critical or weakened hits, and offset by one
 * random jitter shared by all digits. FixedUpdate then pops each digit in and shrinks it back,
 * raises it, and fades it out. It hides the whole object once no digit is still moving. FirstInit
 * must run first because it allocates every array the other methods use.
 */
using UnityEngine;
using System;

public class UnitDamage : MonoBehaviour
{
    /// <summary>
    /// Larger values are clamped to this so the value always fits in five digit slots.
    /// </summary>
    private const int DAMAGE_MAX = 99999;
    private const int DAMAGE_TYPE_MAX = 2;
    private const int DAMAGE_DIGIT_MAX = 5;
    private const int DAMAGE_CALC_EXCESS = 10;
    private const int DAMAGE_DIGIT_MILLION = 10000;
    private const int DAMAGE_DIGIT_THOUSAND = 1000;
    private const int DAMAGE_DIGIT_HUNDRED = 100;
    private const int DAMAGE_DIGIT_TEN = 10;
    private const int DAMAGE_DIGIT_ONE = 1;
    private const int DAMAGE_DIGIT_5 = 5;
    private const int DAMAGE_DIGIT_4 = 4;
    private const int DAMAGE_DIGIT_3 = 3;
    private const int DAMAGE_DIGIT_2 = 2;
    private const int DAMAGE_DIGIT_1 = 1;
    /// <summary>
    /// mSpriteImage is read in groups of ten, one sprite per digit 0 to 9, with these offsets
    /// choosing the group. For example, a heal of 4 uses sprite 34, so the array needs at least 70
    /// entries to cover the miss group.
    /// </summary>
    private const int DAMAGE_NORMAL_NO = 0;
    private const int DAMAGE_FORTE_NO = 10;
    private const int DAMAGE_WEEK_NO = 20;
    private const int DAMAGE_HEAL_NO = 30;
    private const int DAMAGE_KILLER_NO = 40;
    private const int DAMAGE_POISON_NO = 50;
    private const int DAMAGE_MISS_NO = 60;
    /// <summary>
    /// Loops in FixedUpdate and FirstInit assume this many entries: slots 0 to 4 are one bank and 5
    /// to 9 the other. Within a bank, a higher slot holds a more significant digit.
    /// </summary>
    private const int DAMAGE_MAX_OBJECT = 10;

    private const float DAMAGE_ICON_SIZE = 18.0f;
    private const float DAMAGE_ICON_HALF_SIZE = 9.0f;
    private const float DAMAGE_DRAW_OFFSET_Y = 10.0f;

    private const float DAMAGE_SUB_ALPHA = 0.1f;
    private const float DAMAGE_START_BASE_SCALE = -0.025f;  // -0.1f / 4
    private const float DAMAGE_START_SCALE = 0.15f; // 0.6f / 4
    private const float DAMAGE_ADD_SCALE = 0.1f;    // 0.4f / 4
    private const float DAMAGE_SUB_SCALE = 0.125f;  // 0.5f / 4
    private const float DAMAGE_MOVE = 3.5f;
    private const float DAMAGE_HALF_MOVE = 1.25f;
    private const float DAMAGE_MOVE_HALF = 18.0f;
    private const float DAMAGE_MOVE_MAX = 48.0f;
    private const float RAND_MIN_VAL = -20.0f;
    private const float RAND_MAX_VAL = 20.0f;

    private const float DAMAGE_NORMAL_SCALE = 0.65f;    // 最下層SPscaleが５０だから
    private const float DAMAGE_CRITICAL_SCALE = 0.8f;   // 最下層SPscaleが５０だから
    private const float DAMAGE_WEEK_SCALE = 0.52f;      // 最下層SPscaleが５０だから
    private const float DAMAGE_NORMAL_MOVE_SCALE = 1.0f;    // scale0.65後の位置移動
    private const float DAMAGE_CRITICAL_MOVE_SCALE = 1.25f; // scale0.8後の位置移動
    private const float DAMAGE_WEEK_MOVE_SCALE = 0.8f;      // scale0.52後の位置移動

    public GameObject[] mDamageValObj;
    public Sprite[] mSpriteImage;

    private SpriteRenderer[] mSpRenderer;	// 数字の画像
    private Color[] mColor;					// 色情報
    private Color mDamageColor;				// 飛ぶ数字の色コード
	
	private bool[] mScaleSubFlag;
	private UnityEngine.Vector3[] mDamagePosition;
	private UnityEngine.Vector3[] mDamageRandPosition;
	private UnityEngine.Vector3[] mDamageBaseScale;
	private UnityEngine.Vector3[] mDamageStartScale;
	private UnityEngine.Vector3 mPosition;
	private UnityEngine.Vector3 mScale;
	
	/// <summary>
	/// When false, the next SetDamage writes into slots 0 to 4; when true, it writes into slots 5
	/// to 9. Each call flips it.
	/// </summary>
	private bool mDamageDrawFlag;			// ２つ目の描画をするかどうか忘れないように
	
	/// <summary>
	/// オブジェクトを表示する
	/// </summary>
	public void SetActive(bool set)
	{
		gameObject.SetActive(set);
	}
	
	/// <summary>
	/// The stored position is raised by DAMAGE_DRAW_OFFSET_Y and given a fixed depth of -800.
	/// FixedUpdate writes it back to the transform every step.
	/// </summary>
	public void SetPosition(float pos_x, float pos_y)
	{
		mPosition.x = pos_x;
		mPosition.y = pos_y + DAMAGE_DRAW_OFFSET_Y;
		mPosition.z = -800.0f;
	}
	
	/// <summary>
	/// nVal selects the effect type: 0 normal, 1 boosted, -1 weakened, 2 heal, 3 instant kill, 4
	/// poison, 5 miss. Any other value keeps the normal sprite group.
	/// </summary>
	public void SetDamage(int nDamage, bool bCritical=false, int nVal=0)
	{	
		int nAdd = 0;
		
		// An inactive object is snapped to the stored position first, so it does not appear for a
		// moment wherever it was last left.
		if(!this.gameObject.activeSelf){
			transform.localPosition = mPosition;
		}
		
		int i = 0;
		
		//ダメージが飛ぶオブジェクトが２つあるため交互に描画する
		//奇数の時にこうしんを行う
		if(mDamageDrawFlag)
		{
			// Before the new number is written into the other bank, the bank about to be left is
			// pushed to depth 1, while the new digits are written at depth 0.
			for(i=0; i < 5 ; i++)
			{
				mDamagePosition[i].z = 1.0f;
				if(mDamageValObj[i].activeSelf)
				{
					mDamageValObj[i].transform.localPosition = mDamagePosition[i] + mDamageRandPosition[i];
				}
			}
			
			nAdd = 5;
			mDamageDrawFlag = false;
		}
		else//偶数の時ココ
		{
			for(i=5; i < 10 ; i++)
			{
				mDamagePosition[i].z = 1.0f;
				if(mDamageValObj[i].activeSelf)
				{
					mDamageValObj[i].transform.localPosition = mDamagePosition[i] + mDamageRandPosition[i];
				}
			}
			
			mDamageDrawFlag = true;
		}
	
		if(nDamage > DAMAGE_MAX)
		{
			nDamage = DAMAGE_MAX;
		}
		
		//nValの5はmissの数字
		if (nVal == 5)
		{
			// A miss always shows a single 0 from the miss sprite group and never gets the
			// critical scale.
			bCritical = false;
			nDamage = 0;
		}
		
		//ばらつきを持たせる
		float randx = UnityEngine.Random.Range(RAND_MIN_VAL,RAND_MAX_VAL);
		float randy = UnityEngine.Random.Range(RAND_MIN_VAL,RAND_MAX_VAL);
		
		//万の位
		int nDigit5 = nDamage / DAMAGE_DIGIT_MILLION;
		//千の位
		int nDigit4 = (nDamage / DAMAGE_DIGIT_THOUSAND) % DAMAGE_CALC_EXCESS;
		//百の位
		int nDigit3 = (nDamage / DAMAGE_DIGIT_HUNDRED) % DAMAGE_CALC_EXCESS;
		//十の位
		int nDigit2 = (nDamage / DAMAGE_DIGIT_TEN) %  DAMAGE_CALC_EXCESS;
		//一の位
		int nDigit1 = (nDamage % DAMAGE_CALC_EXCESS);
		
		//何桁であるか
		int nDigit = 0;
		int nDigitNo = 0;
		float nMoveScale = 1.0f;
		
		// The digit count comes from the highest nonzero digit, and anything below 10, including
		// 0, gives one digit. For example, 1234 splits into 0, 1, 2, 3, 4, so four digits are
		// shown.
		if( nDigit5 > 0)
		{
			nDigit = DAMAGE_DIGIT_5;
		}
		else if( nDigit4 > 0)
		{
			nDigit = DAMAGE_DIGIT_4;
		}
		else if( nDigit3 > 0)
		{
			nDigit = DAMAGE_DIGIT_3;
		}
		else if( nDigit2 > 0)
		{
			nDigit = DAMAGE_DIGIT_2;
		}
		else if( nDigit1 >= 0)
		{
			nDigit = DAMAGE_DIGIT_1;
		}

		if(nVal == 0)
		{
			nDigitNo = DAMAGE_NORMAL_NO;		// 通常ダメージ
		}
		else if(nVal == 1)
		{
			nDigitNo = DAMAGE_FORTE_NO;			// 強化倍率効果
		}
		else if(nVal == -1)
		{
			nDigitNo = DAMAGE_WEEK_NO;			// 弱体倍率効果
		}
		else if(nVal == 2)
		{
			nDigitNo = DAMAGE_HEAL_NO;			// 回復ダメージ
		}
		else if(nVal == 3)
		{
			nDigitNo = DAMAGE_KILLER_NO;		// 即死ダメージ
		}
		else if(nVal == 4)
		{
			nDigitNo = DAMAGE_POISON_NO;		// 毒ダメージ
		}
		else if(nVal == 5)
		{
			// ミス
			nDigitNo = DAMAGE_MISS_NO;
		}
		
		mDamageColor.r = 1.0f;
		mDamageColor.g = 1.0f;
		mDamageColor.b = 1.0f;
		mDamageColor.a = 1.0f;
		
		// Critical takes priority over a weakened nVal. The move scale widens or narrows the
		// spacing between digits to match the chosen size.
		if(bCritical)
		{
			mScale.x = DAMAGE_CRITICAL_SCALE;
			mScale.y = DAMAGE_CRITICAL_SCALE;
			nMoveScale = DAMAGE_CRITICAL_MOVE_SCALE;
		}
		else if(nVal == -1)
		{
			mScale.x = DAMAGE_WEEK_SCALE;
			mScale.y = DAMAGE_WEEK_SCALE;
			nMoveScale = DAMAGE_WEEK_MOVE_SCALE;
		}
		else if(nVal == 3)
		{
			mScale.x = DAMAGE_CRITICAL_SCALE;
			mScale.y = DAMAGE_CRITICAL_SCALE;
			nMoveScale = DAMAGE_CRITICAL_MOVE_SCALE;
		}
		else
		{
			mScale.x = DAMAGE_NORMAL_SCALE;
			mScale.y = DAMAGE_NORMAL_SCALE;
			nMoveScale = DAMAGE_NORMAL_MOVE_SCALE;
		}

		
		
		// Digits are centered on x = 0 with DAMAGE_ICON_SIZE between neighbors. For four digits at
		// move scale 1.0, slots 3 to 0 sit at -27, -9, 9 and 27, so the thousands digit is on the
		// left.
		if(nDigit == DAMAGE_DIGIT_5)
		{
			mDamagePosition[4 + nAdd].x = -(DAMAGE_ICON_SIZE * 2 * nMoveScale);
			mDamagePosition[3 + nAdd].x = -(DAMAGE_ICON_SIZE * nMoveScale);
			mDamagePosition[2 + nAdd].x = (0 * nMoveScale);
			mDamagePosition[1 + nAdd].x = (DAMAGE_ICON_SIZE * nMoveScale);
			mDamagePosition[0 + nAdd].x = (DAMAGE_ICON_SIZE * 2 * nMoveScale);
		
			mSpRenderer[4 + nAdd].sprite = mSpriteImage[nDigit5 + nDigitNo];
			mSpRenderer[3 + nAdd].sprite = mSpriteImage[nDigit4 + nDigitNo];
			mSpRenderer[2 + nAdd].sprite = mSpriteImage[nDigit3 + nDigitNo];
			mSpRenderer[1 + nAdd].sprite = mSpriteImage[nDigit2 + nDigitNo];
			mSpRenderer[0 + nAdd].sprite = mSpriteImage[nDigit1 + nDigitNo];
		}
		else if(nDigit == DAMAGE_DIGIT_4)
		{
			// Slots above the digit count are switched off so leftover digits from this bank's
			// previous number do not stay on screen.
			mDamageValObj[4 + nAdd].SetActive(false);
		
			mDamagePosition[3 + nAdd].x = -((DAMAGE_ICON_SIZE + DAMAGE_ICON_HALF_SIZE) * nMoveScale);
			mDamagePosition[2 + nAdd].x = -(DAMAGE_ICON_HALF_SIZE * nMoveScale);
			mDamagePosition[1 + nAdd].x = (DAMAGE_ICON_HALF_SIZE * nMoveScale);
			mDamagePosition[0 + nAdd].x = ((DAMAGE_ICON_SIZE + DAMAGE_ICON_HALF_SIZE) * nMoveScale);
			
			mSpRenderer[3 + nAdd].sprite = mSpriteImage[nDigit4 + nDigitNo];
			mSpRenderer[2 + nAdd].sprite = mSpriteImage[nDigit3 + nDigitNo];
			mSpRenderer[1 + nAdd].sprite = mSpriteImage[nDigit2 + nDigitNo];
			mSpRenderer[0 + nAdd].sprite = mSpriteImage[nDigit1 + nDigitNo];
		}
		else if(nDigit == DAMAGE_DIGIT_3)
		{
			mDamageValObj[4 + nAdd].SetActive(false);
			mDamageValObj[3 + nAdd].SetActive(false);
			
			mDamagePosition[2 + nAdd].x = -(DAMAGE_ICON_SIZE * nMoveScale);
			mDamagePosition[1 + nAdd].x = 0;
			mDamagePosition[0 + nAdd].x = (DAMAGE_ICON_SIZE * nMoveScale);
			
			mSpRenderer[2 + nAdd].sprite = mSpriteImage[nDigit3 + nDigitNo];
			mSpRenderer[1 + nAdd].sprite = mSpriteImage[nDigit2 + nDigitNo];
			mSpRenderer[0 + nAdd].sprite = mSpriteImage[nDigit1 + nDigitNo];
		}
		else if(nDigit == DAMAGE_DIGIT_2)
		{
			mDamageValObj[4 + nAdd].SetActive(false);
			mDamageValObj[3 + nAdd].SetActive(false);
			mDamageValObj[2 + nAdd].SetActive(false);
			
			mDamagePosition[1 + nAdd].x = -(DAMAGE_ICON_HALF_SIZE * nMoveScale);
			mDamagePosition[0 + nAdd].x = (DAMAGE_ICON_HALF_SIZE * nMoveScale);

			mSpRenderer[1 + nAdd].sprite = mSpriteImage[nDigit2 + nDigitNo];
			mSpRenderer[0 + nAdd].sprite = mSpriteImage[nDigit1 + nDigitNo];
		}
		else if(nDigit == DAMAGE_DIGIT_1)
		{
			mDamageValObj[4 + nAdd].SetActive(false);
			mDamageValObj[3 + nAdd].SetActive(false);
			mDamageValObj[2 + nAdd].SetActive(false);
			mDamageValObj[1 + nAdd].SetActive(false);
			
			mDamagePosition[0 + nAdd].x = 0;	// float（ゼロ表現）

			mSpRenderer[0 + nAdd].sprite = mSpriteImage[nDigit1 + nDigitNo];
		}

		// Each shown digit restarts its animation: grow phase, start scale -0.025 on top of the
		// base, y at 0, full white color, and the shared random jitter.
		for(i = 0; i < nDigit; i++)
		{
			mScaleSubFlag[i+nAdd] = false;
			
			mDamageRandPosition[i+nAdd].x = randx;
			mDamageRandPosition[i+nAdd].y = randy;
			mDamageRandPosition[i+nAdd].z = 0;

			mDamageBaseScale[i+nAdd] = mScale;
			
			mDamageStartScale[i+nAdd] = new UnityEngine.Vector3(DAMAGE_START_BASE_SCALE,DAMAGE_START_BASE_SCALE,0);

			mDamagePosition[i+nAdd].y = 0f;
			mDamagePosition[i+nAdd].z = 0;

			mColor[i+nAdd] = mDamageColor;

			mSpRenderer[i+nAdd].color = mColor[i+nAdd];
			mDamageValObj[i+nAdd].transform.localPosition = mDamagePosition[i+nAdd] + mDamageRandPosition[i+nAdd];
			mDamageValObj[i+nAdd].transform.localScale = mDamageBaseScale[i+nAdd] + mDamageStartScale[i+nAdd];
			mDamageValObj[i+nAdd].SetActive(true);
		}

		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Must be called before SetDamage or FixedUpdate runs, since it creates every per-digit array
	/// and caches each digit's SpriteRenderer. It then hides all digits and the object itself.
	/// </summary>
	public void FirstInit()
	{
		mScaleSubFlag = new bool[DAMAGE_MAX_OBJECT];
		mDamagePosition = new UnityEngine.Vector3[DAMAGE_MAX_OBJECT];
		mDamageRandPosition = new UnityEngine.Vector3[DAMAGE_MAX_OBJECT];
		mDamageBaseScale = new UnityEngine.Vector3[DAMAGE_MAX_OBJECT];
		mDamageStartScale = new UnityEngine.Vector3[DAMAGE_MAX_OBJECT];
		mPosition = new UnityEngine.Vector3();
		mScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);

		mDamageDrawFlag = false;

		mSpRenderer	 = new SpriteRenderer[mDamageValObj.Length];
		mColor = new Color[mDamageValObj.Length];
		mDamageColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		for(int i=0; i<mDamageValObj.Length; i++)
		{
			mSpRenderer[i] = mDamageValObj[i].GetComponent<SpriteRenderer>();
			mColor[i] = mDamageColor;
			
			mDamageValObj[i].SetActive(false);
		}
		
		gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Each fixed step advances every active digit through grow, shrink, rise and fade.
	/// bPlayingFlag stays false only when no digit has anything left to do.
	/// </summary>
	void FixedUpdate()
	{
		bool	bPlayingFlag = false;
		
		transform.localPosition = mPosition;
		
		for(int i=0; i<DAMAGE_MAX_OBJECT; i++)
		{
			if(mDamageValObj[i].activeSelf)
			{
				if(!mScaleSubFlag[i])
				{
					// Growth adds 0.1 per step. Starting from -0.025 it reaches 0.075, then 0.175,
					// which is clamped to 0.15, so the grow phase lasts two steps.
					mDamageStartScale[i].x += DAMAGE_ADD_SCALE;
					mDamageStartScale[i].y += DAMAGE_ADD_SCALE;
					
					if(mDamageStartScale[i].x >= DAMAGE_START_SCALE)
					{
						mDamageStartScale[i].x = DAMAGE_START_SCALE;
						mDamageStartScale[i].y = DAMAGE_START_SCALE;

						mScaleSubFlag[i] = true;
					}
					
					mDamageValObj[i].transform.localScale = mDamageBaseScale[i] + mDamageStartScale[i];

					bPlayingFlag = true;
				}
				else
				{
					// Shrinking removes 0.125 per step. From 0.15 it goes to 0.025, then -0.1,
					// which is clamped to 0, so the digit ends at exactly its base scale.
					mDamageStartScale[i].x -= DAMAGE_SUB_SCALE;
					mDamageStartScale[i].y -= DAMAGE_SUB_SCALE;
					
					if(mDamageStartScale[i].x <= 0)	// 数字が０スケールになったら拡大期間が終了した証拠
					{
						mDamageStartScale[i].x = 0;
						mDamageStartScale[i].y = 0;
						
						// While y is at most 18, the digit rises 3.5 per step. From 0 that takes
						// six steps and ends at 21.
						if(mDamagePosition[i].y <= DAMAGE_MOVE_HALF)
						{
							mDamagePosition[i].y += DAMAGE_MOVE;
							
							mDamageValObj[i].transform.localPosition = mDamagePosition[i] + mDamageRandPosition[i];
							mDamageValObj[i].transform.localScale = mDamageBaseScale[i] + mDamageStartScale[i];
							
							bPlayingFlag = true;
						}
						else
						{
							// Alpha drops 0.1 per step and is clamped at 0 after ten steps, while
							// y keeps rising 1.25 per step. From 21 it reaches 48 after 22 steps,
							// and then the digit is switched off.
							mColor[i].a -= DAMAGE_SUB_ALPHA;
							if(mColor[i].a <= 0f)
							{
								mColor[i].a = 0;
							}
							
							mSpRenderer[i].color = mColor[i];
							
							mDamagePosition[i].y += DAMAGE_HALF_MOVE;
							
							mDamageValObj[i].transform.localPosition = mDamagePosition[i] + mDamageRandPosition[i];
							mDamageValObj[i].transform.localScale = mDamageBaseScale[i] + mDamageStartScale[i];
							
							if(mDamagePosition[i].y >= DAMAGE_MOVE_MAX)
							{
								mDamageValObj[i].SetActive(false);
							}
							else
							{
								bPlayingFlag = true;
							}
						}
					}
					else
					{
						bPlayingFlag = true;
					}
				}
			}			
		}
		
		// Once every digit has finished, the flag is reset so the next number starts in slots 0 to
		// 4, and the whole object is hidden.
		if(!bPlayingFlag)
		{
			mDamageDrawFlag = false;
			gameObject.SetActive(false);
		}
	}
}
