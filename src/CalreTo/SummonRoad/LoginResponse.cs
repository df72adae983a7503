/*
 * Holds the reply to a login: a result code, a support summary, first-login and news lists,
 * experience tables for cards and users, novel character rows, the chat room id, type and name,
 * and user settings. ToString writes all of it as a single JSON object. The Parse pair builds the
 * object from JSON text or from a JsonData tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.SummonRoad
{
    public class LoginResponse
    {


        public int Rescode { get; set; }
        public string BestSupportUserName { get; set; }
        public int SupportCount { get; set; }
        public int SupportFp { get; set; }
        public List<LoginDataContainer> FirstLoginData { get; set; }
        public List<NewsContainer> NewsList { get; set; }
        /// <summary>
        /// ExpTbl and UserExpTbl hold rows of two different table types and are written under
        /// exp_tbl and user_exp_tbl.
        /// </summary>
        public List<DbResCardExpTable> ExpTbl { get; set; }
        public List<DbResUserExpTable> UserExpTbl { get; set; }
        public List<DbResNovelChar> NovelChar { get; set; }
        /// <summary>
        /// ChatRoomId is a long, the only 64-bit field among these responses.
        /// </summary>
        public long ChatRoomId { get; set; }
        public int ChatRoomType { get; set; }
        public string ChatRoomName { get; set; }
        public List<UserSettingContainer> UserSetting { get; set; }

        /// <summary>
        /// ChatRoomId is cast to double before ToJson. A double holds whole numbers exactly only up
        /// to 2^53 (9007199254740992), so that is the range written without rounding. All six list
        /// properties must be non-null.
        /// </summary>
        public override string ToString()
        {
            string[] outputs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"best_support_user_name\":" + BestSupportUserName.ToJson(),
                "\"support_count\":" + SupportCount.ToJson(),
                "\"support_fp\":" + SupportFp.ToJson(),
                "\"first_login_data\":[" + String.Join(",", FirstLoginData.Select(i => i.ToJson()).ToArray()) + "]",
                "\"news_list\":[" + String.Join(",", NewsList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"exp_tbl\":[" + String.Join(",", ExpTbl.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_exp_tbl\":[" + String.Join(",", UserExpTbl.Select(i => i.ToJson()).ToArray()) + "]",
                "\"novel_char\":[" + String.Join(",", NovelChar.Select(i => i.ToJson()).ToArray()) + "]",
                "\"chat_room_id\":" + ((double)ChatRoomId).ToJson(),
                "\"chat_room_type\":" + ChatRoomType.ToJson(),
                "\"chat_room_name\":" + ChatRoomName.ToJson(),
                "\"user_setting\":[" + String.Join(",", UserSetting.Select(i => i.ToJson()).ToArray()) + "]"
                
            
                
            };

            return "{" + String.Join(",", outputs) + "}";
        }
        public static LoginResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        
        public static LoginResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<LoginResponse>(null);
        }
    }
}
