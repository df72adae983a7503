/*
 * Carries the reply to a support answer: a result code, two integer amounts and a list of user
 * base entries. Parse(string) turns text into a LitJson JsonData tree and hands it to
 * Parse(JsonData), and ToString writes the same fields back out by hand under snake_case keys.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class AnswerForGvgSupportResponse
    {
        public int Rescode { get; set; }
        public int GetMoney { get; set; }
        public int GetTicket { get; set; }
        public List<UserBaseContainer> UserBase { get; set; }

        public override string ToString()
        {
            // UserBase must be non-null here, because Select on a null list throws
            // ArgumentNullException. An empty list comes out as [] since String.Join over no items
            // returns an empty string.
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"get_money\":" + GetMoney.ToJson(),
                "\"get_ticket\":" + GetTicket.ToJson(),
                "\"user_base\":[" + String.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static AnswerForGvgSupportResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static AnswerForGvgSupportResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<AnswerForGvgSupportResponse>();
        }
    }
}
