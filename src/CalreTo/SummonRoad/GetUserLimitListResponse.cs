/*
 * Holds two limit lists, one of time-limit entries and one of count-limit entries, with no result
 * code, and converts them to and from JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class GetUserLimitListResponse
    {


        public List<UserLimitContainer> TimeLimitList { get; set; }
        public List<UserLimitCountContainer> CountLimitList { get; set; }

        /// <summary>
        /// The output always has both keys in this order, time_limit_list then count_limit_list. If
        /// either list is null, Select throws; empty lists give [].
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"time_limit_list\":[" + String.Join(",", TimeLimitList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"count_limit_list\":[" + String.Join(",", CountLimitList.Select(i => i.ToJson()).ToArray()) + "]"
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        public static GetUserLimitListResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static GetUserLimitListResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<GetUserLimitListResponse>(null);
        }
    }
}
