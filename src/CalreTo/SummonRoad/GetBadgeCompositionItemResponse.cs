/*
 * Carries the composition cap and the consumed badges, with no response code. Parse(string) builds
 * a JsonData tree, and Parse(JsonData) hands it to Create; ToString writes max_num and then
 * badge_item_list.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

#pragma warning disable 168 // variable declared but not used.
#pragma warning disable 219 // variable assigned but not used.
#pragma warning disable 414 // private field assigned but not used.

namespace CalreTo.SummonRoad
{
  public class GetBadgeCompositionItemResponse
  {
    // バッジ合成回数最大数
    public int MaxNum { get; set; }
    // バッジ合成で消費したバッジ
    public List<BadgeItemContainer> BadgeItemList { get; set; }

    public override string ToString()
    {
      // With items rendering as P, Q and R, the result is {"max_num":N,"badge_item_list":[P,Q,R]},
      // where N is the ToJson form of MaxNum.
      string[] parameters = {
            "\"max_num\":" + MaxNum.ToJson(),
            "\"badge_item_list\":[" + string.Join(",", BadgeItemList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static GetBadgeCompositionItemResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static GetBadgeCompositionItemResponse Parse(JsonData jsonData)
    {
      GetBadgeCompositionItemResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
