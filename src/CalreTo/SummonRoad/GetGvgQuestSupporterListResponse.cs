/*
 * Carries a result code and a list of supporting users. LitJson parses text into JsonData and
 * Create fills the object, and ToString writes both fields back with the list as a JSON array.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class GetGvgQuestSupporterListResponse
    {
        public int Rescode { get; set; }
        public List<GvgSupportUserListContainer> GvgSupportUserList { get; set; }

        public override string ToString()
        {
            // GvgSupportUserList must be non-null. Each entry is written by its own ToJson, so
            // three users give [a,b,c] and an empty list gives [].
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"gvg_support_user_list\":[" + String.Join(",", GvgSupportUserList.Select(i => i.ToJson()).ToArray()) + "]",
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static GetGvgQuestSupporterListResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static GetGvgQuestSupporterListResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<GetGvgQuestSupporterListResponse>();
        }
    }
}
