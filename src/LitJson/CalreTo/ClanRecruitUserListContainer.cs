/*
 * Adds the date of a join request and the clan's plan code to a user list entry.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class ClanRecruitUserListContainer : UserListContainer   {
		public string recruit_regist_date;		//申請日時
		public int plan;		//ギルドの公開状況(blue側でついか
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
