/*
 * Models a response with an int result code and a long account id, read through LitJson and
 * Create<T> and written back as a two-key object.
 */
using System.Linq;
using Ionic.Zip;

namespace CalreTo.SummonRoad
{
    public class DoUserChangeResponse
    {
        public DoUserChangeResponse() {}
        public int Rescode { get; set; }
        public long AccountId { get; set; }
        
        public override string ToString()
        {
            // AccountId passes through double, so it is written exactly only up to a magnitude of
            // 2^53.
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson(),
                "\"account_id\":" + ((double)AccountId).ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static DoUserChangeResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static DoUserChangeResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<DoUserChangeResponse>(null);
        }
    }
}
