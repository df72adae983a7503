/*
 * Carries a response code, the composition cap, consumed badges, deck cards, owned badges and
 * composition counts. JSON text goes through JsonMapper.ToObject and then Create to build the
 * object, and ToString serialises it back with the two numbers first and then four bracketed
 * lists.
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
  public class CompositionBadgeResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // バッジ合成回数最大数
    public int MaxNum { get; set; }
    // バッジ合成で消費したバッジ
    public List<BadgeItemContainer> BadgeItemList { get; set; }
    // デッキのカード
    public List<UserDetailCardContainer> UserCardList { get; set; }
    // 所持バッジ情報
    public List<UserBadgeContainer> UserBadgeList { get; set; }
    // バッジ合成数
    public List<UserItemContainer> UserItemList { get; set; }

    public override string ToString()
    {
      // Each fragment is a key:value pair, and nothing is escaped here; list items come from each
      // element's ToJson, so two cards rendering as X and Y yield "user_card_list":[X,Y].
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"max_num\":" + MaxNum.ToJson(),
            "\"badge_item_list\":[" + string.Join(",", BadgeItemList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"user_badge_list\":[" + string.Join(",", UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"user_item_list\":[" + string.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      // The fragments are joined by commas and wrapped in braces to close the object.
      return "{" + string.Join(",", parameters) + "}";

    }

    public static CompositionBadgeResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static CompositionBadgeResponse Parse(JsonData jsonData)
    {
      CompositionBadgeResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
