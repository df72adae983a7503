/*
 * Carries one list of trophy entries. Parse goes from JSON text to JsonData to Create, and
 * ToString writes the list under trophy_list.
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
  public class GetUserTrophyListResponse
  {
    // ユーザの開催中クエストトロフィー情報
    public List<UserTrophyContainer> TrophyList { get; set; }

    public override string ToString()
    {
      // Each trophy's ToJson output is comma-joined, so two trophies rendering as T1 and T2 give
      // [T1,T2].
      string[] parameters = {
            "\"trophy_list\":[" + string.Join(",", TrophyList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static GetUserTrophyListResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static GetUserTrophyListResponse Parse(JsonData jsonData)
    {
      GetUserTrophyListResponse instance = null;
      // Only the result of Create is returned.
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
