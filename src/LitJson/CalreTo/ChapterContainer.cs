namespace LitJson.CalreTo
{
	/// <summary>
	/// コンテナのテンプレート
	/// </summary>
	public class ChapterContainer
	{

		public string chapter_title;	
		/// <summary>
		/// Kept as a string array in the order received; both fields are JSON keys.
		/// </summary>
		public string[] novel_no;	
		public string ToJson()
		{
			return  JsonMapper.ToJson(this);
		}

	} // ChapterContainer


} //namespace LitJson.CalreTo
