/*
 * Builds a looping vertical background of five stacked strips and keeps it scrolling. Start loads
 * a prefab and sprite sheet chosen by mBgID, clones the prefab five times under the camera and
 * gives each clone a strip sprite, with strip numbers cycling from 0 up to mPatternNo. Each
 * LateUpdate then shifts every strip by the scroll speed minus how far the main panel moved
 * vertically since the previous frame. Strips that leave the ±640 band wrap to the other end.
 * SetBGID and SetPatternNo must be called before Start runs, since Start reads them once.
 */
using Battle;
using UnityEngine;

public class MultipleScrollMap : MonoBehaviour {

	/// <summary>
	/// Y of the topmost strip; the other strips step down by BG_HEIGHT_SIZE from here.
	/// </summary>
	private const float BG_BASE_HALF_SIZE = 512.0f;
	private const float BG_HEIGHT_SIZE = 255.0f;
	private const float BG_HEIGHT_HALF_SIZE = 128.0f;
	private const int BG_MAX = 5;
	/// <summary>
	/// Height of the whole loop, BG_MAX times BG_HEIGHT_SIZE (5 × 255), so wrapping by it keeps the
	/// strip spacing unchanged.
	/// </summary>
	private const float BG_MAX_SIZE = 1275.0f;

	BattleManager_Script	mBattleManager;
	
	Transform				mPanelMain;
	Transform				mCameraMain;
	GameObject[]			mMultipleBg = new GameObject[BG_MAX];
	SpriteRenderer[]		mSpRenderer = new SpriteRenderer[BG_MAX];
	Sprite[]				mSprite;
	Vector3[]				mMultipleBgPos = new Vector3[BG_MAX];
	float					mScrollSpeed;
	float					mBeforePosY;
	int						mBgID;
	int						mPatternNo;

	// Use this for initialization
	void Start () {
		GameObject lo_MapObj;
		int li_PatternCount;
		
		mBattleManager = GameObject.Find("BattleManager").transform.GetComponent<BattleManager_Script>();
		mPanelMain = mBattleManager.GetPanelMainTransform();
		mCameraMain = GameObject.Find("Camera").transform;
		// Baseline for the first CalcScrollPos delta, so the strips do not jump on the first
		// frame.
		mBeforePosY = mPanelMain.transform.localPosition.y;
		lo_MapObj = Resources.Load("OnRom/BattleData/Bg/BattleBg" + mBgID + "/BattleBg" + mBgID + "b") as GameObject;
		mSprite = Resources.LoadAll<Sprite>("OnRom/BattleData/Bg/BattleBg" + mBgID + "/Texture/tx_BattleBg" + mBgID + "b");
		li_PatternCount = 0;
		for(int i = 0 ; i < BG_MAX ; ++i){
			// Array.Find yields null when no sprite has this name, which leaves that strip blank.
			// Strip numbers run 0..mPatternNo and then restart: with mPatternNo 1 the five strips
			// get 0, 1, 0, 1, 0.
			Sprite patternSprite = System.Array.Find(mSprite, sprite => sprite.name.Equals("tx_BattleBg" + mBgID + "b_Scroll_" + li_PatternCount));
			++li_PatternCount;
			if(li_PatternCount > mPatternNo){
				li_PatternCount = 0;
			}
			mMultipleBg[i] = Instantiate(lo_MapObj) as GameObject;
			mSpRenderer[i] = mMultipleBg[i].GetComponent<SpriteRenderer>();
			mSpRenderer[i].sprite = patternSprite;
			// As children of the camera, the strips are moved only by CalcScrollPos and not by the
			// panel.
			mMultipleBg[i].transform.parent = mCameraMain;
			mMultipleBgPos[i].x = 0.0f;
			// Start positions are 512, 257, 2, -253 and -508.
			mMultipleBgPos[i].y = BG_BASE_HALF_SIZE - (i*BG_HEIGHT_SIZE);
			mMultipleBgPos[i].z = 995.0f;
			mMultipleBg[i].transform.localPosition = mMultipleBgPos[i];
		}
	}

	void LateUpdate () {

		CalcScrollPos();

	}

	void CalcScrollPos() {

		// This is the previous panel y minus the current one. If the panel rose from 0 to 10 it is
		// -10, so with speed 2 every strip moves up by 12.
		float lf_MapPosY = mBeforePosY - mPanelMain.transform.localPosition.y;

		for(int i = 0 ; i < BG_MAX ; ++i){
			mMultipleBgPos[i].y += (mScrollSpeed - lf_MapPosY);
			// At most one wrap per frame: a strip at -645 becomes 630.
			if(mMultipleBgPos[i].y < -640.0f){
				mMultipleBgPos[i].y += BG_MAX_SIZE;
			} else if (mMultipleBgPos[i].y > 640.0f) {
				mMultipleBgPos[i].y -= BG_MAX_SIZE;
			}
			mMultipleBg[i].transform.localPosition = mMultipleBgPos[i];
		}

		// Stored after the loop so the next frame measures only its own panel movement.
		mBeforePosY = mPanelMain.transform.localPosition.y;

	}

	public void SetBGID(int ID){
		mBgID = ID;
	}
	
	public int GetBGID(){
		return mBgID;
	}

	public void SetPatternNo(int No){
		mPatternNo = No;
	}
	
	public int GetPatternNo(){
		return mPatternNo;
	}

	public void SetScrollSpeed(float speed){
		mScrollSpeed = speed;
	}
	
	public float GetScrollSpeed(){
		return mScrollSpeed;
	}

}
