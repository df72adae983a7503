/*
 * Carries a result code and the member list returned after a removal. JSON text goes through
 * JsonMapper.ToObject and Create, and ToString writes both fields back by hand.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class RemoveClanMemberResponse
    {
        public int Rescode { get; set; }
        public List<ClanMemberContainer> MemberList { get; set; }

        public override string ToString()
        {
            // MemberList must be non-null, or Select throws. Members are written by their own
            // ToJson and joined with commas, so an empty list is written as [].
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"member_list\":[" + String.Join(",", MemberList.Select(i => i.ToJson()).ToArray()) + "]",
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static RemoveClanMemberResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static RemoveClanMemberResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<RemoveClanMemberResponse>();
        }
    }
}
