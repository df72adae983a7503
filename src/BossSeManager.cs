/*
 * Plays sound effects requested by animation events. Awake keeps the first Boss and the first Unit
 * animator found by name, and each FixedUpdate passes any pending effect number to mAudio.
 */
using UnityEngine;

public class BossSeManager : MonoBehaviour {

	public AudioManager		mAudio;	//!< オーディオのクラス
	private BossBaseAnim 	mBossBase;
	private UnitBaseAnim 	mUnitBase;
	
	// Use this for initialization
	void Awake () {
		
		int i;
		string  charNames;
		GameObject findObj;
		for(i = 0; i < 9999; i++){
			charNames = "Boss";
			charNames += i.ToString("0000");
			findObj = GameObject.Find(charNames);
			if(findObj){
				mBossBase = findObj.GetComponent<BossBaseAnim>();
				break;
			}
		}
		
		for(i = 0; i < 9999; i++){
			charNames = "Unit";
			charNames += i.ToString("0000");
			findObj = GameObject.Find(charNames);
			if(findObj){
				mUnitBase = findObj.GetComponent<UnitBaseAnim>();
				break;
			}
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(mBossBase){
			int eventSe = mBossBase.GetEventSe();
			// Negative values are skipped, and each value that is played is followed by OffEventSe
			// on the same animator.
			if(eventSe >= 0){
				mAudio.PlaySe(eventSe);
				mBossBase.OffEventSe();
			}
		}
		
		if(mUnitBase){
			int eventSe = mUnitBase.GetEventSe();
			if(eventSe >= 0){
				mAudio.PlaySe(eventSe);
				mUnitBase.OffEventSe();
			}
		}
	}
}
