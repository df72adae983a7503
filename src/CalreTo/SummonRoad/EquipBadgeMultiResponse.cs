/*
 * Carries a response code, deck cards and owned badges. Parse reads JSON into a JsonData tree and
 * passes it to Create, and ToString rebuilds a JSON object from the three values.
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
  public class EquipBadgeMultiResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // デッキのカード
    public List<UserDetailCardContainer> UserCardList { get; set; }
    // 所持バッジ情報
    public List<UserBadgeContainer> UserBadgeList { get; set; }

    public override string ToString()
    {
      // A null UserCardList or UserBadgeList makes Select throw, so ToString needs both lists set.
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"user_badge_list\":[" + string.Join(",", UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static EquipBadgeMultiResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static EquipBadgeMultiResponse Parse(JsonData jsonData)
    {
      // The variable starts null, and only the result of Create is returned.
      EquipBadgeMultiResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
