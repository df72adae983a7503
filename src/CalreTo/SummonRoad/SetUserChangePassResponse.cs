/*
 * Carries a response code and the password change limit date as a string. Parse goes from JSON
 * text to JsonData to Create, and ToString writes rescode and change_limit as a flat object.
 */
using System.Linq;
using LitJson;

#pragma warning disable 168 // variable declared but not used.
#pragma warning disable 219 // variable assigned but not used.
#pragma warning disable 414 // private field assigned but not used.

namespace CalreTo.SummonRoad
{
  public class SetUserChangePassResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // パスワード変更制限日
    public string ChangeLimit { get; set; }

    public override string ToString()
    {
      // ChangeLimit is kept and written as text rather than as a parsed date, and both values go
      // through ToJson.
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"change_limit\":" + ChangeLimit.ToJson()
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static SetUserChangePassResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static SetUserChangePassResponse Parse(JsonData jsonData)
    {
      SetUserChangePassResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
