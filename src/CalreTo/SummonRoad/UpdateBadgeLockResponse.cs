/*
 * Carries a response code and an integer lock flag. Parse reads JSON into a JsonData tree and
 * hands it to Create, and ToString writes rescode and is_lock as a flat object.
 */
using System.Linq;
using LitJson;

#pragma warning disable 168 // variable declared but not used.
#pragma warning disable 219 // variable assigned but not used.
#pragma warning disable 414 // private field assigned but not used.

namespace CalreTo.SummonRoad
{
  public class UpdateBadgeLockResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // ロック状態 1:ロック 0:解除
    public int IsLock { get; set; }

    public override string ToString()
    {
      // Both values go through ToJson and are joined with a comma into the two-key object; with no
      // list present, Select cannot throw here.
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"is_lock\":" + IsLock.ToJson()
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static UpdateBadgeLockResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static UpdateBadgeLockResponse Parse(JsonData jsonData)
    {
      UpdateBadgeLockResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
