/*
 * Holds one chat balloon in four public fields, which ToJson passes to JsonMapper.ToJson under
 * their field names.
 */
namespace LitJson.CalreTo
{
	/// <summary>
	/// コンテナのテンプレート
	/// </summary>
	public class ChatBalloonContainer
	{

		public string name;	
		public string message;	
		public string date;	
		public int type;	
		public string ToJson()
		{
			return  JsonMapper.ToJson(this);
		}

	} // ChatBalloonContainer


} //namespace LitJson.CalreTo
