/*
 * Makes the orthographic camera follow a unit's AnimCamera child during a skill preview. The unit
 * is the first UnitNNNN found in Awake, or a clone found through ResetUnit. LateUpdate moves the
 * panel opposite the child's position and sets the zoom from the child's z scale. FixedUpdate
 * plays sound requests and counts hit effects.
 */
using UnityEngine;

public class SkillAnimeCamera : MonoBehaviour {
	
	Transform		mCameraTrans;
	public Transform		mPanelTrans;
	public AudioManager		mAudio;	//!< オーディオのクラス
	UnitBaseAnim 	mUnitBase;
	int				mAttackCount;
	bool			mCountEnd;
	// Use this for initialization
	void Awake () {
		int i;
		string name;
		for(i = 0; i < 9999; i++){
			name = "Unit";
			name += i.ToString("0000");
			GameObject Unit = GameObject.Find(name);
			if(Unit){
				mUnitBase = Unit.GetComponent<UnitBaseAnim>();
				mCameraTrans = Unit.transform.FindChild("AnimCamera");			
				break;
			}
		}
		
		mAttackCount = 0;
		mCountEnd = false;
	}
	
	public bool ResetUnit(int nID){
		mUnitBase = null;
		mCameraTrans = null;
		string name;
		name = "Unit";
		name += nID.ToString("0000");
		name += "(Clone)";
		GameObject Unit = GameObject.Find(name);
		if(Unit){
			mUnitBase = Unit.GetComponent<UnitBaseAnim>();
			mCameraTrans = Unit.transform.FindChild("AnimCamera");			
			mPanelTrans.localPosition = new Vector3(-mCameraTrans.localPosition.x,-mCameraTrans.localPosition.y,0.0f);	
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Clearing mCameraTrans stops LateUpdate from following until ResetUnit finds a unit again.
	/// </summary>
	public void ResetCamera(){
		mCameraTrans = null;
		camera.orthographicSize = 276;
	}
	
	void FixedUpdate () {
		if(mUnitBase){
			int eventSe = mUnitBase.GetEventSe();
			if(eventSe >= 0){
				mAudio.PlaySe(eventSe);
				mUnitBase.OffEventSe();
			}
			
			if(mCountEnd == false){
				if(mUnitBase.GetEventHitEffect()){
					mAttackCount++;
					mUnitBase.OffEventHitEffect();
				}
				
				// Nothing in this class clears mCountEnd, so the hit count is logged only once.
				if(mUnitBase.GetAnimNormalizedTime() >= 1.0f)
				{
					Debug.Log("============EventHitCount=================");
					Debug.Log("EventHitEffect = " + mAttackCount.ToString());
					Debug.Log("=============================");
					mCountEnd = true;
				}
			}
		}
	}
	
	void LateUpdate(){
		if(mUnitBase){
			// Only positive values change Time.timeScale; zero or less leaves the previous scale
			// in place.
			if(0.0f < mUnitBase.GetTimeEvent()){
				Time.timeScale = mUnitBase.GetTimeEvent();
			}
		}
		// カメラ情報を毎描画更新
		if(mCameraTrans){
			mPanelTrans.localPosition = new Vector3(-mCameraTrans.localPosition.x,-mCameraTrans.localPosition.y,0.0f);	
			// For example, a z scale of 2 gives size 160, half of the 320 used at scale 1.
			camera.orthographicSize = 320.0f / mCameraTrans.localScale.z;
		}
	}
}
