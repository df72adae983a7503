/*
 * Plays boss animations from buttons. Start keeps the BossBaseAnim of the lowest-numbered
 * Boss0000–Boss0049 object and the Bullet object's BossBulletPosCheck, and OnPress picks the
 * animation by this button's own GameObject name.
 */
using UnityEngine;

public class BossAnimButton : MonoBehaviour {
	GameObject		Unit;
	BossBaseAnim	Anim;
	BossBulletPosCheck BulletPos;
	// Use this for initialization
	void Start () {
		int i;
		string name;
		for(i = 0; i < 50; i++){
			name = "Boss";
			name += i.ToString("0000");
			Unit = GameObject.Find(name);
			
			if(Unit){
			Anim = Unit.GetComponent<BossBaseAnim>();
				break;
			}
		}
		
		GameObject Bullet = GameObject.Find("Bullet");
		BulletPos = Bullet.GetComponent<BossBulletPosCheck>();
	}
	
	void OnPress (bool isDown)	{
		if (isDown) {
			
			if(gameObject.name == "Wait"){
				Anim.ChangeAnim( BattleBossAnime.Boss_Wait_Anim ,0.0f);
			}
			if(gameObject.name == "Walk"){
				Anim.ChangeAnim( BattleBossAnime.Boss_Walk_Anim ,0.0f);
			}
			if(gameObject.name == "Atk1"){
				Anim.ChangeAnim( BattleBossAnime.Boss_Atk1_Anim ,0.0f);
				// The attack buttons clear Shot so BossBulletPosCheck places the bullet again at
				// the next nonzero event. They also set the direction it then travels: (0.5, 0.5)
				// for Atk1 and (1, 0) for Atk2.
				BulletPos.Shot = false;
				BulletPos.mDir.x = 0.5f;
				BulletPos.mDir.y = 0.5f;
			}
			if(gameObject.name == "Atk2"){
				Anim.ChangeAnim( BattleBossAnime.Boss_Atk2_Anim ,0.0f);
				BulletPos.Shot = false;
				BulletPos.mDir.x = 1.0f;
				BulletPos.mDir.y = 0.0f;
			}
			if(gameObject.name == "Damage"){
				Anim.ChangeAnim( BattleBossAnime.Boss_Damage_Anim ,0.0f);
			}
			if(gameObject.name == "Charge"){
				Anim.ChangeAnim( BattleBossAnime.Boss_Charge_Anim ,0.0f);
			}
		}
	}
}
