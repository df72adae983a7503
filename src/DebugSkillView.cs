/*
 * Rebuilds the preview on release. It clears PanelObj, instantiates the Unit and efc_skill prefabs
 * for UnitID and SkillID under it, and hands them to DebugSkillPlay with the effect hidden. Update
 * then points SkillAnimeCamera at the new unit.
 */
using UnityEngine;

public class DebugSkillView : MonoBehaviour {

	public DebugSkillPlay Play;
	public GameObject PanelObj;
	public SkillAnimeCamera Camera;
	public int UnitID;
	public int SkillID;
	bool Reset;
	int Count;
	
	// Update is called once per frame
	void Update () {
		if(Reset == true){
			Count++;
			// ResetUnit is first tried on the 10th frame after the press. It is then retried every
			// frame until it finds the clone, which is named like Unit0012(Clone) for UnitID 12.
			if(Count >= 10){
				if(Camera.ResetUnit(UnitID) == true)
				{
					Reset = false;
					Debug.Log("Set");
					Count = 0;
				}
			}
		}
	}
	
	void OnPress(bool pressed){
		if(!pressed){
			for(int i = 0; i < PanelObj.transform.childCount; i++){
				Destroy(PanelObj.transform.GetChild(i).gameObject);
			}
			GameObject Unit;
			GameObject Skill;
			Unit = Resources.Load("OnRom/BattleData/LocalUnit/Unit" + UnitID.ToString("0000")) as GameObject;
			Skill = Resources.Load("OnRom/BattleData/SkillEffect/efc_skill" + SkillID.ToString("0000")) as GameObject;
			
			Unit = Instantiate(Unit) as GameObject;
			Unit.transform.parent = PanelObj.transform;
			Unit.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Unit.transform.rotation = Quaternion.Euler(0.0f,0.0f,0.0f);
			Unit.transform.localScale = new Vector3(1,1,1);
			Unit.SetActive(true);
			
			Skill = Instantiate(Skill) as GameObject;
			Skill.transform.parent = PanelObj.transform;
			Skill.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			Unit.transform.rotation = Quaternion.Euler(0.0f,0.0f,0.0f);
			Skill.transform.localScale = new Vector3(1,1,1);
			Skill.SetActive(false);
			Play.Anim = Unit.GetComponent<UnitBaseAnim>();
			Play.SkillObj = Skill;
			Reset = true;
		}
	}
}
