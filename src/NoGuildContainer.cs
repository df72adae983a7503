/*
 * Holds the JSON-parsed page list that GuildMenuSoloTop turns into pages, buttons and web-view
 * links.
 */
using LitJson;

public class NoGuildContainer
{
	//! ページ情報配列
	public _InfoPages[] InfoPages;
	
	public class _InfoPages
	{
		public string InfoPath;				//! ページのパス
		public float ButtonPosX;
		public float ButtonPosY;
		public string ButtonName;
		public string LabelName;
		public string OpenURL;				//! 表示するURL
		public string URLParameter;			//! URLに渡すパメラ
	}
}
