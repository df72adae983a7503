/*
 * Holds another player's profile as the requester sees it: a result code, profile and clan lists,
 * and four int flags for blocked, favorite, friend and pending friend request. ToString writes
 * these as a JSON object and Parse reads one in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class GetProfileResponse
    {


        public int Rescode { get; set; }
        public List<UserProfileContainer> Profile { get; set; }
        public List<ClanListContainer> Clan { get; set; }
        /// <summary>
        /// The four Is flags are ints, not bools, so they are written as numbers through the int
        /// ToJson.
        /// </summary>
        public int IsBlocked { get; set; }
        public int IsFavorite { get; set; }
        public int IsFriend { get; set; }
        public int IsFriendRequested { get; set; }

        /// <summary>
        /// Profile and Clan must not be null here. Each is written as a bracketed array of its
        /// elements' ToJson strings, so a clan list with no entries comes out as "clan":[].
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"profile\":[" + String.Join(",", Profile.Select(i => i.ToJson()).ToArray()) + "]",
                "\"clan\":[" + String.Join(",", Clan.Select(i => i.ToJson()).ToArray()) + "]",
                "\"is_blocked\":" + IsBlocked.ToJson(),
                "\"is_favorite\":" + IsFavorite.ToJson(),
                "\"is_friend\":" + IsFriend.ToJson(),
                "\"is_friend_requested\":" + IsFriendRequested.ToJson()
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        public static GetProfileResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static GetProfileResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<GetProfileResponse>(null);
        }
    }
}
