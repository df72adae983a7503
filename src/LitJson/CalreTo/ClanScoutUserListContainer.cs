/*
 * Adds the scout registration date and the clan's plan code to a user list entry.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class ClanScoutUserListContainer : UserListContainer   {
		public string scout_regist_date;		//登録日
		public int plan;		//ギルドの公開状況
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
