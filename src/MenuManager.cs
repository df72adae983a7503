/*
 * Fits the object named "LayerRangeMenu" to the screen each frame, using the battle manager's
 * scale factor found by tag in Start.
 */
using Battle;
using UnityEngine;

public class MenuManager : MonoBehaviour {

    BattleManager_Script battleManager_Script;

	void Start () {
        battleManager_Script = GameObject.FindWithTag("BattleManager").GetComponent<BattleManager_Script>();
	}
	
	void Update () {

        if (this.gameObject.name == "LayerRangeMenu")
        {
            // Example: a 1920x1080 screen and a scale factor of 0.5 give a scale of (960, 540, 1).
            transform.localScale = new Vector3(Screen.width * battleManager_Script.scaleCal(), Screen.height * battleManager_Script.scaleCal(), 1);
        }
	
	}
}
