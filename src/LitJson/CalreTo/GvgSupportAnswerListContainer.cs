/*
 * Carries only a user id, for lists of support answers.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class GvgSupportAnswerListContainer {
		public long user_id;

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
