/*
 * Holds the reply to setting a device token, which carries only a result code.
 */
using System;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class SetDeviceTokenResponse
    {


        public int Rescode { get; set; }

        /// <summary>
        /// With a single entry the join adds no comma, so the output is {, then the rescode pair,
        /// then }.
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"rescode\":" + Rescode.ToJson()
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        /// <summary>
        /// The text goes through JsonMapper.ToObject first, so it must be valid JSON before Create
        /// sees it.
        /// </summary>
        public static SetDeviceTokenResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static SetDeviceTokenResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<SetDeviceTokenResponse>(null);
        }
    }
}
