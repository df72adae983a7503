/*
 * Carries a response code and a list of player entries. Parse(string) builds a JsonData tree and
 * defers to Parse(JsonData), and ToString emits rescode and then user_list as one JSON object.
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
  public class AddFavoriteUserResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // プレイヤー情報
    public List<UserListContainer> UserList { get; set; }

    public override string ToString()
    {
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static AddFavoriteUserResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static AddFavoriteUserResponse Parse(JsonData jsonData)
    {
      AddFavoriteUserResponse instance = null;
      // Create receives a null of this type, and its result is returned as it is; nothing here
      // fills any property.
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
