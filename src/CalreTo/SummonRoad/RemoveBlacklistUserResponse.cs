/*
 * Carries a response code and a list of player entries, the same shape as
 * AddBlacklistUserResponse. Parse reads JSON into a JsonData tree for Create, and ToString writes
 * rescode and then user_list.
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
  public class RemoveBlacklistUserResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // プレイヤー情報
    public List<UserListContainer> UserList { get; set; }

    public override string ToString()
    {
      // Users rendering as A and B give "user_list":[A,B]; a null list throws from Select.
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static RemoveBlacklistUserResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static RemoveBlacklistUserResponse Parse(JsonData jsonData)
    {
      RemoveBlacklistUserResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
