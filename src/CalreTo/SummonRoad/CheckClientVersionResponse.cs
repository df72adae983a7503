/*
 * Holds the server's reply to a client version check: a result code and a store address. ToString
 * writes both back out as one JSON object. Parse turns JSON text into an instance by first
 * building a LitJson JsonData tree and then handing that tree to Create.
 */
using System;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class CheckClientVersionResponse
    {


        public int Rescode { get; set; }
        public string Storeurl { get; set; }

        /// <summary>
        /// The key for Storeurl is written as storeurl, one word without an underscore.
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"storeurl\":" + Storeurl.ToJson()
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        public static CheckClientVersionResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static CheckClientVersionResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<CheckClientVersionResponse>(null);
        }
    }
}
