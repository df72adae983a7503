/*
 * On release, plays Anim's skill-attack state with direction (1, 0) and shows SkillObj; both
 * fields are set by DebugSkillView.
 */
using UnityEngine;

public class DebugSkillPlay : MonoBehaviour {

	public UnitBaseAnim Anim;
	public GameObject SkillObj;
	
	void OnPress(bool pressed){
		if(!pressed){
			Anim.PlayAnim(eANIMATION_STATE.eSTATE_SKILL_ATK, new Vector2(1,0));
			SkillObj.SetActive(true);
		}
	}
}
