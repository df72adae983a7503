/*
 * Carries a result code and a NumSend count for a raid help request, with JSON conversion both
 * ways. Both properties are ints, so ToString touches no lists. Parse rebuilds an instance from
 * text or from a JsonData tree via the Create extension.
 */
using LitJson;
using LitJson.CalreTo;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// SendHelpForRaidResponse
    /// </summary>
    public class SendHelpForRaidResponse
    {
        /// <summary>
        /// Rescode
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// 用途不明
        /// </summary>
        public int NumSend { get; set; }

        /// <summary>
        /// SendHelpForRaidResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // Exactly two numeric fragments, written under "rescode" and "num_send".
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
                "\"num_send\":" + NumSend.ToJson(),
            };
            // For Rescode 0 and NumSend 3 this returns {"rescode":0,"num_send":3}.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をSendHelpForRaidResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>SendHelpForRaidResponseオブジェクト</returns>
        public static SendHelpForRaidResponse Parse(string json)
        {
            // Text is parsed with JsonMapper.ToObject and then passed on.
            return SendHelpForRaidResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをSendHelpForRaidResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>SendHelpForRaidResponseオブジェクト</returns>
        public static SendHelpForRaidResponse Parse(JsonData jsonData)
        {
            // default(SendHelpForRaidResponse) is null. Only its static type matters to Create.
            return jsonData.Create(default(SendHelpForRaidResponse));
        }
    }
}
