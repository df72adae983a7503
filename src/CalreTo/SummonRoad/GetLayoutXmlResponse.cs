/*
 * Holds a reply carrying a result code, an XML name and the XML content as a single string,
 * converted to and from JSON.
 */
using System;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class GetLayoutXmlResponse
    {


        public int Rescode { get; set; }
        public string XmlName { get; set; }
        public string XmlData { get; set; }

        /// <summary>
        /// XmlData goes out through the same ToJson call as the other strings, so any quoting of
        /// the XML text depends on that extension.
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"xml_name\":" + XmlName.ToJson(),
                "\"xml_data\":" + XmlData.ToJson()
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        /// <summary>
        /// The text is parsed before mapping, so a body that isn't valid JSON fails inside
        /// JsonMapper before Create runs.
        /// </summary>
        public static GetLayoutXmlResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static GetLayoutXmlResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<GetLayoutXmlResponse>(null);
        }
    }
}
