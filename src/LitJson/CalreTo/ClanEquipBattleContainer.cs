/*
 * Holds five integer equipment corrections, one field for each slot from equip_id0 to equip_id4,
 * which ToJson serializes through LitJson.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class ClanEquipBattleContainer {
		public int equip_id0_val;		//装備1補正
		public int equip_id1_val;		//装備2補正 
		public int equip_id2_val;		//装備3補正 
		public int equip_id3_val;		//装備4補正 
		public int equip_id4_val;		//装備5補正 

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
