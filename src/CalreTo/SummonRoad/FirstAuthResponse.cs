/*
 * Holds the fields of a first authentication reply: a session id, a shared string, a server state,
 * summary text and a URL. ToString writes them as one JSON object in declaration order. The two
 * Parse overloads read one back, the string form by way of a JsonData tree.
 */
using System;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class FirstAuthResponse
    {


        public string SessionId { get; set; }
        public string Shared { get; set; }
        public int ServerState { get; set; }
        public string Summary { get; set; }
        public string KingUrl { get; set; }

        /// <summary>
        /// Keys are snake_case forms of the property names, so SessionId is written as session_id
        /// and KingUrl as king_url. The comma join puts no comma after the last pair.
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"session_id\":" + SessionId.ToJson(),
                "\"shared\":" + Shared.ToJson(),
                "\"server_state\":" + ServerState.ToJson(),
                "\"summary\":" + Summary.ToJson(),
                "\"king_url\":" + KingUrl.ToJson()
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        public static FirstAuthResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static FirstAuthResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<FirstAuthResponse>(null);
        }
    }
}
