namespace LitJson.CalreTo
{
	/// <summary>
	/// コンテナのテンプレート
	/// </summary>
	public class BattleMessageContainer
	{

		/// <summary>
		/// Field names are the JSON keys; leader_card_id is a string here, unlike the int in
		/// ChatContainer.
		/// </summary>
		public string name;	
		public string message;	
		public string leader_card_id;	
		public string ToJson()
		{
			return  JsonMapper.ToJson(this);
		}

	} // BattleMessageContainer


} //namespace LitJson.CalreTo
