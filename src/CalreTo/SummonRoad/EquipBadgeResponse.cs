/*
 * Carries a response code, deck cards and owned badges, the same shape as EquipBadgeMultiResponse.
 * Parse goes from text to JsonData to Create, and ToString writes rescode, user_card_list and
 * user_badge_list in that order.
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
  public class EquipBadgeResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // デッキのカード
    public List<UserDetailCardContainer> UserCardList { get; set; }
    // 所持バッジ情報
    public List<UserBadgeContainer> UserBadgeList { get; set; }

    public override string ToString()
    {
      // Each list is rendered item by item with ToJson and comma-joined inside brackets, so an
      // empty list gives [].
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"user_badge_list\":[" + string.Join(",", UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static EquipBadgeResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static EquipBadgeResponse Parse(JsonData jsonData)
    {
      EquipBadgeResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
