/*
 * Carries a result code and a message string, and converts to and from JSON. The class has no list
 * properties, so ToString has no non-null list precondition. Parse goes from text through a
 * JsonData tree to the Create extension.
 */
using LitJson;
using LitJson.CalreTo;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// SendFlagResponse
    /// </summary>
    public class SendFlagResponse
    {
        /// <summary>
        /// Rescode
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// メッセージ
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// SendFlagResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // Both fragments are scalars. Msg is passed to ToJson as a single string value.
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
                "\"msg\":" + Msg.ToJson(),
            };
            // The output is {"rescode":…,"msg":…}.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をSendFlagResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>SendFlagResponseオブジェクト</returns>
        public static SendFlagResponse Parse(string json)
        {
            // Delegates to the JsonData overload after LitJson parses the text.
            return SendFlagResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをSendFlagResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>SendFlagResponseオブジェクト</returns>
        public static SendFlagResponse Parse(JsonData jsonData)
        {
            // The typed null picks SendFlagResponse as the type Create builds.
            return jsonData.Create(default(SendFlagResponse));
        }
    }
}
