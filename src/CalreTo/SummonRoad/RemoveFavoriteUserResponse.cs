/*
 * Carries a response code and a list of player entries. Parse(string) builds a JsonData tree, and
 * Parse(JsonData) passes it to Create; ToString emits rescode and then user_list.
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
  public class RemoveFavoriteUserResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // プレイヤー情報
    public List<UserListContainer> UserList { get; set; }

    public override string ToString()
    {
      // List items are comma-joined inside brackets, so an empty UserList still yields
      // "user_list":[].
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static RemoveFavoriteUserResponse Parse(string json)
    {
      // Text that is not valid JSON makes JsonMapper.ToObject throw here, before Create runs.
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static RemoveFavoriteUserResponse Parse(JsonData jsonData)
    {
      RemoveFavoriteUserResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
