/*
 * Holds the result of a first gacha run: a result code, the drawn cards and the user's deck list.
 * ToString writes these as a JSON object with two arrays, and Parse reads one from text or from a
 * JsonData tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class RunFirstGachaResponse
    {


        public int Rescode { get; set; }
        public List<UserDetailCardContainer> GachaCardList { get; set; }
        public List<UserDeckContainer> UserDeckList { get; set; }

        /// <summary>
        /// GachaCardList and UserDeckList must both be non-null, since Select throws on null. Three
        /// drawn cards produce a gacha_card_list array of three comma-separated entries.
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"gacha_card_list\":[" + String.Join(",", GachaCardList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_deck_list\":[" + String.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]"
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        public static RunFirstGachaResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static RunFirstGachaResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<RunFirstGachaResponse>(null);
        }
    }
}
