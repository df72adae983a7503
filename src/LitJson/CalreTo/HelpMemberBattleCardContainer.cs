/*
 * Like ClanMemberBattleCardContainer, it adds only user_name to UserBattleCardContainer. The two
 * have the same shape but stay separate types.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	//助太刀に行ったカードの結果として呼び出すとき用。
	//解放前にhelp_status 0
	//解放前にhelp_status 1
	public class HelpMemberBattleCardContainer : UserBattleCardContainer {
		public string user_name;		//ユーザー名
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
