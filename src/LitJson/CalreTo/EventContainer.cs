/*
 * Has no fields, so ToJson gives an empty JSON object.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo
{
	public class EventContainer {

		public string ToJson() {return JsonMapper.ToJson(this);}
	}
}
