/*
 * Carries a response code and a campaign list. Parse builds a JsonData tree from text and defers
 * to Create, and ToString writes rescode and then campaign_list.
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
  public class UseSerialCodeResponse
  {
    // レスポンスコード
    public int Rescode { get; set; }
    // キャンペーン一覧
    public List<CampaignContainer> CampaignList { get; set; }

    public override string ToString()
    {
      // Campaigns are comma-joined inside brackets, so two campaigns rendering as C1 and C2 give
      // [C1,C2]; a null list throws.
      string[] parameters = {
            "\"rescode\":" + Rescode.ToJson(),
            "\"campaign_list\":[" + string.Join(",", CampaignList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static UseSerialCodeResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static UseSerialCodeResponse Parse(JsonData jsonData)
    {
      UseSerialCodeResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
