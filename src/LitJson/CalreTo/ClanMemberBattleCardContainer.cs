/*
 * Adds only the member's user name to a UserBattleCardContainer, for battle card lists that show
 * names.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class ClanMemberBattleCardContainer : UserBattleCardContainer {
		public string user_name;		//ユーザー名
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
