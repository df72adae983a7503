/*
 * Carries a response code, owned badges and the money value after conversion. Parse goes from JSON
 * text to JsonData to Create, and ToString writes the badge list between the two numbers.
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
  public class PayoutBadgeResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // 所持バッジ情報
    public List<UserBadgeContainer> UserBadgeList { get; set; }
    // 変換後のrab
    public int Money { get; set; }

    public override string ToString()
    {
      // The key order is rescode, user_badge_list, money; a null UserBadgeList makes Select throw.
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"user_badge_list\":[" + string.Join(",", UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"money\":" + Money.ToJson()
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static PayoutBadgeResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static PayoutBadgeResponse Parse(JsonData jsonData)
    {
      PayoutBadgeResponse instance = null;
      // Create gets the null-initialised variable, and its result is returned unchanged.
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
