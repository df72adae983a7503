/*
 * Holds one chat post in public fields, which ToJson hands to JsonMapper.ToJson. Each field
 * appears in the output under its own name, including the long values time_ago and time_limit.
 */
namespace LitJson.CalreTo
{
	/// <summary>
	/// コンテナのテンプレート
	/// </summary>
	public class ChatContainer
	{

		public long chat_id;	
		public long user_id;	
		public string name;	
		public int leader_card_id;	
		public int leader_card_element_type;	
		public int leader_card_army_type;	
		public string message;	
		public string date;	
		public string limit;	
		public long time_ago;	// システム現在日時と、そのチャットを投稿した日時の差(秒)
		public long time_limit;	// システム現在日時と、メッセージ制限解除日時の差(秒)
		public string ToJson()
		{
			return  JsonMapper.ToJson(this);
		}

	} // ChatContainer


} //namespace LitJson.CalreTo
