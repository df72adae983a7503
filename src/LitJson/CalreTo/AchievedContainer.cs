namespace LitJson.CalreTo
{
	/// <summary>
	/// コンテナのテンプレート
	/// </summary>
	public class AchievedContainer
	{

		/// <summary>
		/// Field names are the JSON keys, so renaming one breaks both parsing and ToJson.
		/// </summary>
		public string achieve_id;	// アチーブメントID
		public int exp;	// 達成時の付与経験値
		public string ToJson()
		{
			return  JsonMapper.ToJson(this);
		}

	} // AchievedContainer


} //namespace LitJson.CalreTo
