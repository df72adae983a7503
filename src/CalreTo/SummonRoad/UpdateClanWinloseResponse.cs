/*
 * Carries a result code and two int amounts, AddWin and AddLose. Text goes through
 * JsonMapper.ToObject into Create, and ToString rebuilds a three-key object by hand.
 */
using LitJson;
using System;
using System.Linq;

namespace CalreTo.SummonRoad
{
    public class UpdateClanWinloseResponse
    {
        public int Rescode { get; set; }
        public int AddWin { get; set; }
        public int AddLose { get; set; }

        public override string ToString()
        {
            // The keys come out in the order rescode, add_win, add_lose. The trailing comma in the
            // initializer adds no element, so no empty field appears.
            var fields = new string[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"add_win\":" + AddWin.ToJson(),
                "\"add_lose\":" + AddLose.ToJson(),
            };
            return "{" + String.Join(",", fields) + "}";
        }
        public static UpdateClanWinloseResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static UpdateClanWinloseResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<UpdateClanWinloseResponse>();
        }
    }
}
