/*
 * Loop toggle for units and enemies. Start records every UnitNNNN or EnemyNNNN animator by index,
 * the same way AnimButton does, and each press flips Loop. While Loop is set, every recorded
 * animation that has ended is restarted each frame by its current hash name.
 */
using UnityEngine;

public class LoopButton : MonoBehaviour {
	bool			Loop;
	GameObject		Unit;
	UnitBaseAnim[] Anim;
	bool[] AnimFlag;
	// Use this for initialization
	void Start () {
		Loop = false;
		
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
				AnimFlag[i] = true;
				Anim[i] = Unit.GetComponent<UnitBaseAnim>();
			}
			if(!Unit){
				name = "Enemy";
				name += i.ToString("0000");
				Unit = GameObject.Find(name);
				
				if(Unit){
					AnimFlag[i] = true;
					Anim[i] = Unit.GetComponent<UnitBaseAnim>();
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Loop == true){
			for(int i = 0; i < 9999; i++){
				if(AnimFlag[i] == true){
					if(Anim[i].IsAnimEnd() == true){
						Anim[i].ChangeAnim( Anim[i].GetAnimHashName() ,0.0f);
					}
				}
			}
		}
	}
	
	void OnPress (bool isDown)	{
		if (isDown) {
			if(Loop == true){
				Loop = false;	
			}else{
				Loop = true;	
			}
		}
	}
}
