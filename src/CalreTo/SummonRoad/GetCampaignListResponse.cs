/*
 * Carries a campaign list together with an invited-code string. Parse goes from JSON text to
 * JsonData to Create, and ToString writes invited_code and then campaign_list as one object.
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
  public class GetCampaignListResponse
  {
    // ユーザが仲間コードを登録している場合、仲間コードが返る
    public string InvitedCode { get; set; }
    // キャンペーン一覧
    public List<CampaignContainer> CampaignList { get; set; }

    public override string ToString()
    {
      // InvitedCode is a string with its own ToJson call, so how an absent code appears depends on
      // that call; the campaigns are comma-joined inside brackets.
      string[] parameters = {
            "\"invited_code\":" + InvitedCode.ToJson(),
            "\"campaign_list\":[" + string.Join(",", CampaignList.Select(i => i.ToJson()).ToArray()) + "]"
          };
      return "{" + string.Join(",", parameters) + "}";

    }

    public static GetCampaignListResponse Parse(string json)
    {
      JsonData jsonData = LitJson.JsonMapper.ToObject(json);
      return Parse(jsonData);
    }

    public static GetCampaignListResponse Parse(JsonData jsonData)
    {
      GetCampaignListResponse instance = null;
      instance = jsonData.Create(instance);
      return instance;
    }
  }
}
