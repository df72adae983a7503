/*
 * Carries a response code, a reward name and a list of trophy entries. Parse builds a JsonData
 * tree and defers to Create, and ToString writes rescode, reward_name and trophy_list in that
 * order.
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
  public class GetUserTrophyRewardResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // 報酬名称
    public string RewardName { get; set; }
    // 交換した報酬のトロフィー一覧
    public List<UserTrophyContainer> TrophyList { get; set; }

    public override string ToString()
    {
      // RewardName is a string passed to ToJson; the trophy list must be non-null or Select
      // throws, and an empty list gives [].
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"reward_name\":" + RewardName.ToJson(),
            "\"trophy_list\":[" + string.Join(",", TrophyList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static GetUserTrophyRewardResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static GetUserTrophyRewardResponse Parse(JsonData jsonData)
    {
      GetUserTrophyRewardResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
