/*
 * Holds point counters, two reward lists, two texts, a list of plain strings, two gacha numbers
 * and an info list. ToString hand-writes them as one JSON object, and Parse builds the object from
 * JSON text or from a LitJson tree that is already parsed.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.SummonRoad
{
   public class GetStoryEventTopResponse
   {
       public int Rescode { get; set; }
       public int CurrentPoint { get; set; }
       public int GetPoint { get; set; }
       public int GetPointBoostDouble { get; set; }
       public int GetPointBoostTriple { get; set; }
       public int GetPointSpUnit { get; set; }
       public List<LitJson.CalreTo.StoryEventPointRewardContainer> GetRewardList { get; set; }
       public List<LitJson.CalreTo.StoryEventPointRewardContainer> NextReward { get; set; }
       public string Text1 { get; set; }
       public string Text2 { get; set; }
       public List<string> DecoUrl { get; set; }
       public int GachaId { get; set; }
       public int GachaType { get; set; }
       public List<LitJson.CalreTo.StoryEventInfoContainer> StoryEventInfo { get; set; }

       public override string ToString()
       {
           // Every list must be non-null, since LINQ's Select throws on a null source, and an
           // empty list writes []. The container lists rely on each item's own ToJson, while
           // deco_url runs every string through JsonExtensions.ToJson. That is the same call used
           // for text_1 and text_2, so each deco_url entry is written like those text fields.
           var fields = new string[] {
                  "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                  "\"current_point\":" + JsonExtensions.ToJson(CurrentPoint),
                  "\"get_point\":" + JsonExtensions.ToJson(GetPoint),
                  "\"get_point_boost_double\":" + JsonExtensions.ToJson(GetPointBoostDouble),
                  "\"get_point_boost_triple\":" + JsonExtensions.ToJson(GetPointBoostTriple),
                  "\"get_point_sp_unit\":" + JsonExtensions.ToJson(GetPointSpUnit),
                  "\"get_reward_list\":[" + string.Join(",", GetRewardList.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"next_reward\":[" + string.Join(",", NextReward.Select(i => i.ToJson()).ToArray()) + "]",
                  "\"text_1\":" + JsonExtensions.ToJson(Text1),
                  "\"text_2\":" + JsonExtensions.ToJson(Text2),
                  "\"deco_url\":[" + string.Join(",", DecoUrl.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]",
                  "\"gacha_id\":" + JsonExtensions.ToJson(GachaId),
                  "\"gacha_type\":" + JsonExtensions.ToJson(GachaType),
                  "\"story_event_info\":[" + string.Join(",", StoryEventInfo.Select(i => i.ToJson()).ToArray()) + "]"
              };
           return "{" + string.Join(",", fields) + "}";
       }
       /// <summary>
       /// Only converts the text to a LitJson tree; the mapping itself happens in the JsonData
       /// overload.
       /// </summary>
       public static GetStoryEventTopResponse Parse(string json)
       {
           return Parse (LitJson.JsonMapper.ToObject (json));
       }
       public static GetStoryEventTopResponse Parse(LitJson.JsonData jsonData)
       {
	       return JsonExtensions.Create(jsonData, (GetStoryEventTopResponse)null);
       }
   }
}
