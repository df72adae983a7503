/*
 * Carries a single list of player entries. Parse turns JSON text into a JsonData tree for Create,
 * and ToString writes the list back under user_list.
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
  public class GetFavoriteUserListResponse
  {
    // プレイヤー情報
    public List<UserListContainer> UserList { get; set; }

    public override string ToString()
    {
      // Users rendering as A, B and C give {"user_list":[A,B,C]}, and an empty list gives
      // {"user_list":[]}.
      string[] parameters = {
            "\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static GetFavoriteUserListResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static GetFavoriteUserListResponse Parse(JsonData jsonData)
    {
      GetFavoriteUserListResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
