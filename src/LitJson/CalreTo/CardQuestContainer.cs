namespace LitJson.CalreTo
{
	/// <summary>
	/// コンテナのテンプレート
	/// </summary>
	public class CardQuestContainer
	{

		public int card_root_id;	
		public int card_no;	
		public int army_type;	
		/// <summary>
		/// Fields marked with a table name are copied from that server table, not computed on the
		/// client.
		/// </summary>
		public int elementType;	// cardテーブルから
		public int rarity;	// cardテーブルから
		public int card_story_id;	// card_storyテーブルから
		public int card_story_id_middle;	// card_storyテーブルから
		public int card_story_id_max;	// card_storyテーブルから
		public string require_msg;	// card_storyテーブルから
		public string reward_msg;	
		public string ex_msg;	
		public int quest_id;	// card_quest_romテーブルから
		public int cost;	// quest_romテーブルから
		/// <summary>
		/// The two novel parts stay as separate arrays; novel_no and novel_no2 are packed as given,
		/// not summed.
		/// </summary>
		public string[] novel_part1;	// novel_no と novel_no2 を足さず詰める
		public string[] novel_part2;	
		public string ToJson()
		{
			return  JsonMapper.ToJson(this);
		}

	} // CardQuestContainer


} //namespace LitJson.CalreTo
