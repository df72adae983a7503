/*
 * Toggles looping for the first Boss0000–Boss0049 animation. Each press flips Loop, and while it
 * is set, Update restarts the current animation by its hash name whenever it ends.
 */
using UnityEngine;

public class BossLoopButton : MonoBehaviour {
	bool			Loop;
	GameObject		Unit;
	BossBaseAnim	Anim;
	
	// Use this for initialization
	void Start () {
		Loop = false;
		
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
	}
	
	// Update is called once per frame
	void Update () {
		if(Loop == true){
			if(Anim.IsAnimEnd() == true){
				Anim.ChangeAnim( Anim.GetAnimHashName() ,0.0f);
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
