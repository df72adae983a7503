/*
 * Carries the result of a BP rest: remaining free rests, a free-state value, current and maximum
 * BP, the time until free rests reset, and refreshed user data. ToString writes these as one JSON
 * object in declaration order. Parse converts JSON text, or a parsed JsonData tree, back into an
 * instance via the Create extension.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// RestBpResponse
    /// </summary>
    public class RestBpResponse
    {
        /// <summary>
        /// Rescode
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// 残り回数
        /// </summary>
        public int NumFreeRest { get; set; }

        /// <summary>
        /// 無料の状態かどうか
        /// </summary>
        public int IsFree { get; set; }

        /// <summary>
        /// BP
        /// </summary>
        public int Bp { get; set; }

        /// <summary>
        /// 最大BP
        /// </summary>
        public int MaxBp { get; set; }

        /// <summary>
        /// フリーを回復できる残り時間
        /// </summary>
        public long FreeRestResetTime { get; set; }

        /// <summary>
        /// ユーザー基本情報
        /// </summary>
        public List<UserBaseContainer> UserBase { get; set; }

        /// <summary>
        /// RestBpResponseオブジェクトからJSON表現の文字列を生成します
        /// </summary>
        public override string ToString()
        {
            // IsFree is an int, so it is written as a number rather than true or false.
            // FreeRestResetTime is a long cast to double before ToJson. Values are exact only up
            // to 2^53 (9,007,199,254,740,992) in magnitude. UserBase is the only list and must be
            // non-null for Select.
            var js = new []
{
                "\"rescode\":" + Rescode.ToJson(),
                "\"num_free_rest\":" + NumFreeRest.ToJson(),
                "\"is_free\":" + IsFree.ToJson(),
                "\"bp\":" + Bp.ToJson(),
                "\"max_bp\":" + MaxBp.ToJson(),
                "\"free_rest_reset_time\":" + ((double)FreeRestResetTime).ToJson(),
                "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
            };
            // For example Bp 5 and MaxBp 10 appear as ..."bp":5,"max_bp":10,... between the other
            // fragments, inside one pair of braces.
            return "{" + string.Join(",", js) + "}";
        }

        /// <summary>
        /// JSON表現の文字列をRestBpResponseオブジェクトに変換します
        /// </summary>
        /// <param name="json">JSON表現の文字列</param>
        /// <returns>RestBpResponseオブジェクト</returns>
        public static RestBpResponse Parse(string json)
        {
            // Delegates to the JsonData overload after LitJson parses the text.
            return RestBpResponse.Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// JsonDataオブジェクトをRestBpResponseオブジェクトに変換します
        /// </summary>
        /// <param name="jsonData">JsonDataオブジェクト</param>
        /// <returns>RestBpResponseオブジェクト</returns>
        public static RestBpResponse Parse(JsonData jsonData)
        {
            // The null default(RestBpResponse) serves only as the type for Create.
            return jsonData.Create(default(RestBpResponse));
        }
    }
}
