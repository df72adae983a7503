/*
 * Holds a list of detailed card entries, which is written and read as JSON with a single
 * leader_card_detail array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class GetLeaderCardDetailResponse
    {


        public List<UserDetailCardContainer> LeaderCardDetail { get; set; }

        /// <summary>
        /// Each element is serialized by its own ToJson, and the results are comma-joined inside
        /// brackets. An empty list gives [], while a null list makes Select throw
        /// ArgumentNullException.
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"leader_card_detail\":[" + String.Join(",", LeaderCardDetail.Select(i => i.ToJson()).ToArray()) + "]"
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        public static GetLeaderCardDetailResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static GetLeaderCardDetailResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<GetLeaderCardDetailResponse>(null);
        }
    }
}
