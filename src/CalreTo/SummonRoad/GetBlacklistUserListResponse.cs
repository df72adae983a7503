/*
 * Carries a single list of player entries and nothing else. Parse reads JSON into a JsonData tree
 * and defers to Create, and ToString wraps the list in an object under the key user_list.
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
  public class GetBlacklistUserListResponse
  {
    // プレイヤー情報
    public List<UserListContainer> UserList { get; set; }

    public override string ToString()
    {
      // There is only one fragment, so the outer join adds no comma; a null UserList throws from
      // Select.
      string[] parameters = {
            "\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static GetBlacklistUserListResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static GetBlacklistUserListResponse Parse(JsonData jsonData)
    {
      GetBlacklistUserListResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
