/*
 * Holds the reply to user registration: a result code, an account id and an info string, converted
 * to and from JSON like the other responses.
 */
using System;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class RegistUserResponse
    {


        public int Rescode { get; set; }
        public string AccountId { get; set; }
        public string Info { get; set; }

        /// <summary>
        /// Keys come out in the order rescode, account_id, info, joined by commas with none after
        /// the last.
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"account_id\":" + AccountId.ToJson(),
                "\"info\":" + Info.ToJson()
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        public static RegistUserResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static RegistUserResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<RegistUserResponse>(null);
        }
    }
}
