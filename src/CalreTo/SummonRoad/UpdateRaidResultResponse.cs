/*
 * Carries only a result code for a raid result update, and converts it to and from JSON. ToString
 * gives {"rescode":…}. Parse goes through a LitJson JsonData tree to the Create extension.
 */
using LitJson;
using LitJson.CalreTo;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// UpdateRaidResultResponse
    /// </summary>
    public class UpdateRaidResultResponse
    {
        /// <summary>
        /// Rescode
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// UpdateRaidResultResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // A single fragment. With no lists here, ToString cannot fail on a null collection.
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
            };
            // Joining one element adds no comma, so Rescode 0 yields {"rescode":0}.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をUpdateRaidResultResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>UpdateRaidResultResponseオブジェクト</returns>
        public static UpdateRaidResultResponse Parse(string json)
        {
            // Text is parsed first, then handled by the JsonData overload.
            return UpdateRaidResultResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをUpdateRaidResultResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>UpdateRaidResultResponseオブジェクト</returns>
        public static UpdateRaidResultResponse Parse(JsonData jsonData)
        {
            // default(UpdateRaidResultResponse) is null, and its type alone tells Create what to
            // build.
            return jsonData.Create(default(UpdateRaidResultResponse));
        }
    }
}
