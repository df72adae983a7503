/*
 * Holds one campaign entry in public fields, which JsonMapper.ToJson writes under their own names
 * whenever ToJson is called.
 */
namespace LitJson.CalreTo
{
	/// <summary>
	/// コンテナのテンプレート
	/// </summary>
	public class CampaignContainer
	{

		public int campaign_id;	
		public int campaign_type;	
		public string campaign_name;	
		public string campaign_text;	
		public int is_get;	// キャンペーンコードが取得できているか判定
		public string ToJson()
		{
			return  JsonMapper.ToJson(this);
		}

	} // CampaignContainer


} //namespace LitJson.CalreTo
