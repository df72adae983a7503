/*
 * Carries owned badges and deck cards, with no response code. Parse(string) builds a JsonData
 * tree, and Parse(JsonData) passes it to Create; ToString writes the badges first and the cards
 * second, the reverse of the order in the equip responses.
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
  public class GetUserBadgeListResponse
  {
    // 所持バッジ情報
    public List<UserBadgeContainer> UserBadgeList { get; set; }
    // デッキのカード
    public List<UserDetailCardContainer> UserCardList { get; set; }

    public override string ToString()
    {
      // Both lists must be non-null, as Select throws on a null source; each list is rendered item
      // by item inside brackets.
      string[] parameters = {
            "\"user_badge_list\":[" + string.Join(",", UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static GetUserBadgeListResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static GetUserBadgeListResponse Parse(JsonData jsonData)
    {
      GetUserBadgeListResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
