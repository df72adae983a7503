/*
 * Holds an inspector-set duration and, when the component starts, reports to the BattleSkillDamage
 * on the object named "SkillDamageObject". A negative duration raises that flag at once;
 * otherwise, once its own deadline has passed, it calls SetSkillDamage(-1) to raise the flag.
 */
using UnityEngine;

public class BattleSkillDamageTimeParam : MonoBehaviour {

	private BattleSkillDamage mSkillDamage;

	public float mSkillDamageTime = -1.0f;

	// Use this for initialization
	void Start () 
	{
		if(mSkillDamageTime < 0.0f)
		{
			GameObject.Find("SkillDamageObject").GetComponent<BattleSkillDamage>().SetSkillDamage(-1.0f);
		}
		else
		{
			// The component is cached only in this branch. The negative branch keeps the time
			// below 0, so Update never reaches mSkillDamage there.
			mSkillDamage = GameObject.Find("SkillDamageObject").GetComponent<BattleSkillDamage>();
	//自分のみの時間
			mSkillDamageTime += Time.time;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(mSkillDamageTime > 0.0f)
		{
			if(mSkillDamageTime < Time.time)
			{
				mSkillDamage.SetSkillDamage(-1.0f);
				mSkillDamageTime = -1.0f;
			}
		}
	}
}
