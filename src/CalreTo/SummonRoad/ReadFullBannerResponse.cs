/*
 * Models a reply that has no fields, while keeping the same ToString and Parse shape as the other
 * responses.
 */
using System;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class ReadFullBannerResponse
    {
        /// <summary>
        /// The array is empty, and String.Join of zero items returns an empty string, so the result
        /// is always {}.
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        public static ReadFullBannerResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static ReadFullBannerResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<ReadFullBannerResponse>(null);
        }
    }
}
