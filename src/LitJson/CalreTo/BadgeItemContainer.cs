namespace LitJson.CalreTo
{
	/// <summary>
	/// コンテナのテンプレート
	/// </summary>
	public class BadgeItemContainer
	{

		/// <summary>
		/// Field names double as JSON keys; id fields are long while item_id is int, matching the
		/// server's widths.
		/// </summary>
		public long badge_id;	
		public long user_badge_id;	
		public long user_id;	
		public int item_id;	// item(アイテムのID)
		public string item_name;	// item(アイテム名)
		/// <summary>
		/// Only types 0 to 3 have a listed meaning; other values arrive unchecked.
		/// </summary>
		public short item_type;	// item(アイテムタイプ)  0:ビッグ、1:エクストラ、2:ミニ、3:ミニ(個数不問)
		public string item_text;	// item(アイテムテキスト)
		public short rarity;	// item(レアリティ)
		public int elementType;	// item(属性)
		public int count;	// 個数
		public string ToJson()
		{
			return  JsonMapper.ToJson(this);
		}

	} // BadgeItemContainer


} //namespace LitJson.CalreTo
