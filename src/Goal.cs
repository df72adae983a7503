/*
 * Hides this object's renderer while the battle manager reports an active skill and shows it again
 * otherwise. The check runs every LateUpdate and writes only when the state changes;
 * mBattleManager must be assigned in the inspector.
 */
using Battle;
using UnityEngine;

public class Goal : MonoBehaviour {

	public BattleManager_Script mBattleManager;

	// フレーム毎の処理
	void LateUpdate () {
        if(mBattleManager.GetGameSkillFlag())
        {
            if (this.gameObject.GetComponent<Renderer>().enabled)
            {
                this.gameObject.GetComponent<Renderer>().enabled = false;
            }
        }
        else 
        {
            if (!this.gameObject.GetComponent<Renderer>().enabled)
            {
                this.gameObject.GetComponent<Renderer>().enabled = true;
            }
        }
	}
}
