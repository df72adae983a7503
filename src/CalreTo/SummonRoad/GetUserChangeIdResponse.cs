/*
 * Carries a response code and a change ID string. Parse reads JSON into a JsonData tree and hands
 * it to Create, and ToString writes rescode and change_id as a flat two-key object.
 */
using System.Linq;
using LitJson;

#pragma warning disable 168 // variable declared but not used.
#pragma warning disable 219 // variable assigned but not used.
#pragma warning disable 414 // private field assigned but not used.

namespace CalreTo.SummonRoad
{
  public class GetUserChangeIdResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // ユーザ発行ID
    public string ChangeId { get; set; }

    public override string ToString()
    {
      // There are no lists here, so nothing in ToString goes through Select; both values come from
      // ToJson calls.
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"change_id\":" + ChangeId.ToJson()
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static GetUserChangeIdResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static GetUserChangeIdResponse Parse(JsonData jsonData)
    {
      GetUserChangeIdResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
