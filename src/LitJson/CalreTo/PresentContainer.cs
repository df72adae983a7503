/*
 * Holds one present: who sent it, what it contains and in what amount, plus extra fields for
 * cards, badges, elements, armies and timing. The nested CONTENT_TYPE enum names contents_type
 * values 0 through 11. contents_type itself stays a plain int, so a JSON number outside that range
 * still loads and only fails to match a named member when cast.
 */
namespace LitJson.CalreTo
{
    public class PresentContainer
    {
        public int present_id;                          // プレゼント識別ID
        public int present_type;                        // プレゼント種類（puzzleのmaster表参照）
        public int present_send_type;                   // 受け取り方（puzzleのmaster表参照）
        /// <summary>
        /// from_user_id is a long, matching the 64-bit user ids in MessageContainer and
        /// RaidBossContainer.
        /// </summary>
        public long from_user_id;             // 送信者ユーザーID
        public string from_user_name;                   // 送信者ユーザー名
        public string message_text;                     // メッセージ文字列
        public int contents_id;                         // プレゼント内容ID
        public int contents_type;                       // プレゼント内容種類
        public string name;                             // プレゼント内容名称
        public string unit_name;                        // プレゼント数単位（puzzleのmaster表参照）
        public int amount;                              // プレゼント数量
        public double unique_rate;                      // プレゼント固有レート（GCについてはGCの値、属性増減ポイント、進化素材のレアリティアップポイント）
        public int sub_param;                           // サブパラメータ（スキルレベルアップならレベル値、エレメントポイントなら属性、進化素材なら進化素材ID）
        public string send_date;                        // 送信日時
        public int item_id;                             // アイテムID
        public int card_id;                             // カードID
        // 特殊プレゼント用
        public int element_type;                        // 属性
        public int army_type;                           // 軍
        public int badge_id;
        public int badge_rarity;
        public long time_ago;                           // 贈呈されてからの経過時間(秒)
		public long limit_time;							// 期間限定

        /// <summary>
        /// With this empty constructor, every numeric field starts at 0 and every string and array
        /// at null until JsonMapper assigns it.
        /// </summary>
        public PresentContainer() {}

        // contents_type の種類
        public enum CONTENT_TYPE
        {
            /// <summary>
            /// Values are explicit, so reordering or inserting members never shifts an existing
            /// number; STONE is 0, which is also what an unset contents_type holds.
            /// </summary>
            STONE = 0,
            ORB = 1,
            CARD = 2,
            BADGE = 3,
            ITEM = 4,
            JEWEL = 5,
            MEDAL = 6,
            TITLE = 7,
            ICON = 8,
            REPUTATION = 9,
            FRIEND = 10,
            TICKET = 11,
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
