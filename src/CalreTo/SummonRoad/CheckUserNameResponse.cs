/*
 * Holds a reply carrying a result code and a user name, with JSON going out through ToString and
 * coming in through Parse.
 */
using System;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class CheckUserNameResponse
    {


        public int Rescode { get; set; }
        public string Username { get; set; }

        public override string ToString()
        {
            string[] outputs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"username\":" + Username.ToJson()
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        /// <summary>
        /// Parses the text into a JsonData tree with LitJson's JsonMapper and then calls the
        /// JsonData overload, so both entry points build the object the same way.
        /// </summary>
        public static CheckUserNameResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static CheckUserNameResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<CheckUserNameResponse>(null);
        }
    }
}
