/*
 * Gathers the data for the player's main page into one reply: a result code, user and login
 * records, two banner lists, five counters, four event info lists, URL and limit lists, and a shop
 * sale mode. ToString flattens all of this into one JSON object, writing scalar fields directly
 * and each list as a JSON array of its elements' ToJson output. Parse builds an instance either
 * from JSON text or from a JsonData tree that has already been parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class GetMyPageResponse
    {


        public int Rescode { get; set; }
        public List<UserBaseContainer> UserBase { get; set; }
        public List<LoginDataContainer> FirstLoginData { get; set; }
        /// <summary>
        /// BannerListL and BannerListS share one element type and are told apart only by the key
        /// each is written under, banner_list_l or banner_list_s.
        /// </summary>
        public List<MypageBannerContainer> BannerListL { get; set; }
        public List<MypageBannerContainer> BannerListS { get; set; }
        /// <summary>
        /// The five Num counters are plain ints and are written directly as num_present,
        /// num_friend_request, num_trophy, num_news and num_emblem.
        /// </summary>
        public int NumPresent { get; set; }
        public int NumFriendRequest { get; set; }
        public int NumTrophy { get; set; }
        public int NumNews { get; set; }
        public int NumEmblem { get; set; }
        public List<GvgInfoContainer> GvgInfo { get; set; }
        public List<RaidInfoContainer> RaidInfo { get; set; }
        public List<StoryEventInfoContainer> StoryEventInfo { get; set; }
        public List<MusouInfoContainer> MusouInfo { get; set; }
        public List<UrlContainer> UrlList { get; set; }
        public List<UserLimitContainer> LimitList { get; set; }
        public int ShopSaleMode { get; set; }

        /// <summary>
        /// All ten list properties must be set before this runs, because Enumerable.Select throws
        /// on a null source. An empty list is fine and writes []. For example, with two user_base
        /// entries the pair reads "user_base":[a,b], where a and b are those entries' ToJson
        /// strings.
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"user_base\":[" + String.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                "\"first_login_data\":[" + String.Join(",", FirstLoginData.Select(i => i.ToJson()).ToArray()) + "]",
                "\"banner_list_l\":[" + String.Join(",", BannerListL.Select(i => i.ToJson()).ToArray()) + "]",
                "\"banner_list_s\":[" + String.Join(",", BannerListS.Select(i => i.ToJson()).ToArray()) + "]",
                "\"num_present\":" + NumPresent.ToJson(),
                "\"num_friend_request\":" + NumFriendRequest.ToJson(),
                "\"num_trophy\":" + NumTrophy.ToJson(),
                "\"num_news\":" + NumNews.ToJson(),
                "\"num_emblem\":" + NumEmblem.ToJson(),
                "\"gvg_info\":[" + String.Join(",", GvgInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"raid_info\":[" + String.Join(",", RaidInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"story_event_info\":[" + String.Join(",", StoryEventInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"musou_info\":[" + String.Join(",", MusouInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"url_list\":[" + String.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"limit_list\":[" + String.Join(",", LimitList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"shop_sale_mode\":" + ShopSaleMode.ToJson()
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        public static GetMyPageResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        /// <summary>
        /// Passes null to Create, the same argument every response type here passes.
        /// </summary>
        public static GetMyPageResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<GetMyPageResponse>(null);
        }
    }
}
