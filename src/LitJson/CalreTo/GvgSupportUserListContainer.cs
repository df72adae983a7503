/*
 * Adds point, a friend flag, sp, and the leader skill's name and summary to a user list entry.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgSupportUserListContainer : UserListContainer   {
		public int point;
		public int is_friend;
		public int sp;
		public string leader_skill_name;
		public string leader_skill_summary;
		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
