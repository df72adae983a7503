/*
 * Plays the animation named by this button on every unit and enemy in the scene. Start scans
 * indices 0–9998 for UnitNNNN or EnemyNNNN objects and keeps each one's UnitBaseAnim. It also
 * finds the first efc_skillNNNN effect and the Bullet object's BulletPosCheck. OnPress matches
 * this button's own GameObject name against fixed names. The attack buttons also re-arm the
 * bullet, and the raid-skill buttons activate the skill effect.
 */
using UnityEngine;

public class AnimButton : MonoBehaviour {
	GameObject		Unit;
	GameObject		Skill;
	UnitBaseAnim[] Anim;
	bool[] AnimFlag;
	BulletPosCheck BulletPos;
	// Use this for initialization
	void Start () {
		// Slots are indexed by the four-digit number in the name, so Unit0042 fills slot 42.
		// AnimFlag marks the filled slots that OnPress walks.
		Anim = new UnitBaseAnim[9999];
		AnimFlag = new bool[9999];
		int i;
		string name;
		for(i = 0; i < 9999; i++){
			AnimFlag[i] = false;
			name = "Unit";
			name += i.ToString("0000");
			Unit = GameObject.Find(name);
			
			if(Unit){
				Anim[i] = Unit.GetComponent<UnitBaseAnim>();
				AnimFlag[i] = true;
			}
			
			// Enemy is tried only when no Unit exists at that index, so Unit0005 wins over
			// Enemy0005.
			if(!Unit){
				name = "Enemy";
				name += i.ToString("0000");
				Unit = GameObject.Find(name);
				
				if(Unit){
					Anim[i] = Unit.GetComponent<UnitBaseAnim>();
					AnimFlag[i] = true;
				}
			}
		}
		
		for(i = 0; i < 9999; i++){
			name = "efc_skill";
			name += i.ToString("0000");
			Skill = GameObject.Find(name);
			
			if(Skill){
			break;
			}
		}
		
		GameObject Bullet = GameObject.Find("Bullet");
		BulletPos = Bullet.GetComponent<BulletPosCheck>();
	}
	
	void OnPress (bool isDown)	{
		if (isDown) {
			for(int i = 0; i < 9999; i++){
				if(AnimFlag[i] == true){
					if(gameObject.name == "Wait_RU"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.Wait_RU_Anim ,0.0f);
					}
					if(gameObject.name == "Wait_R"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.Wait_R_Anim ,0.0f);
					}
					if(gameObject.name == "Walk_RU"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.Walk_RU_Anim ,0.0f);
					}
					if(gameObject.name == "Walk_R"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.Walk_R_Anim ,0.0f);
					}
					if(gameObject.name == "Atk_RU"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.Atk_RU_Anim ,0.0f);
						// Clearing Shot lets BulletPosCheck place the bullet again at the next
						// nonzero animation event. mDir is the direction it then moves along:
						// (0.5, 0.5) here and (1, 0) for Atk_R.
						BulletPos.Shot = false;
						BulletPos.mDir.x = 0.5f;
						BulletPos.mDir.y = 0.5f;
					}
					if(gameObject.name == "Atk_R"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.Atk_R_Anim ,0.0f);
						BulletPos.Shot = false;
						BulletPos.mDir.x = 1.0f;
						BulletPos.mDir.y = 0.0f;
					}
					if(gameObject.name == "Damage1_RU"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.Damage1_RU_Anim ,0.0f);
					}
					if(gameObject.name == "Damage1_R"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.Damage1_R_Anim ,0.0f);
					}
					if(gameObject.name == "Damage2_RU"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.Damage2_RU_Anim ,0.0f);
					}
					if(gameObject.name == "Damage2_R"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.Damage2_R_Anim ,0.0f);
					}
					if(gameObject.name == "RaidSkillAtkA"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.BossSkillAtkA_Anim ,0.0f);
						if(Skill)
						Skill.SetActive(true);
					}
					if(gameObject.name == "RaidSkillAtkB"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.BossSkillAtkB_Anim ,0.0f);
						if(Skill)
						Skill.SetActive(true);
					}
					if(gameObject.name == "RaidSkillAtkC"){
						Anim[i].ChangeAnim( BattleUnitAnimeTbl.BossSkillAtkC_Anim ,0.0f);
						if(Skill)
						Skill.SetActive(true);
					}
				}
			}
		}
	}
}
