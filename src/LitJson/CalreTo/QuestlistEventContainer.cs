/*
 * Describes one quest-list event: its id, category, texts, time range, image and dialog URLs,
 * element and option, and the player's progress toward the next reward in quest points.
 */
namespace LitJson.CalreTo
{
	public class QuestlistEventContainer
	{
		public int questlist_event_id;
		public int category;					// 区分
		public string name;						// イベント名
		public string title;					// タイトル
		public string summary;					// 概要
		/// <summary>
		/// start_date and end_date are longs here, not strings as in RaidInfoContainer and
		/// PaymentItemContainer.
		/// </summary>
		public long start_date;					// 開始日時
		public long end_date;					// 終了日時
		public string title_url;				// タイトルURL
		public string reward;					// 報酬
		public string bd_url;					// ボトムダイアログURL
		public int element;						// 属性
		public int option;						// option

        /// <summary>
        /// next_reward is a single PresentContainer, not an array, and stays null when the JSON
        /// omits it.
        /// </summary>
        public PresentContainer next_reward;    // 次ステージでの見られる報酬
        public int quest_point;                 // 現在のクエストポイント
        public int next_point;                  // 次に必要なクエストポイント
        public string webview_url;              // ネストリストがある場合のURL
        public string banner_url;               // バナーURL
        public string[] deco_url;               // デコレーション画像URL一覧
        public string atlas_url;                // 指定した画像以外のテクスチャアトラスのURL
        public string text_1;                   // メッセージ１
        public string text_2;                   // メッセージ２
        
        public QuestlistEventContainer()
        {
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
	}
}
