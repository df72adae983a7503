/*
 * Works like GuildAward but for user awards. It uses a wider 190×72 tap area, its own New icon
 * offset and an int id. An optional completion action is forwarded to AwardBase so callers learn
 * when the image has arrived.
 */
using UnityEngine;
using System;

namespace MyPage
{
    public class UserAward
    {
        private const string ImageNameBase = "a_user";      // 称号イメージファイル名
        private const string LocalPath = "Assets/AssetBundle/Award/User/";   // ローカルパス
        private const string ServerPath = "Award/User/";         // サーバーパス

        /// <summary>
        /// Wide, short tap area matching the user award image; passed to AwardBase as the click
        /// widget size.
        /// </summary>
        private static readonly Vector2 ColliderSize = new Vector2(190, 72);    // コライダーサイズ
        public static readonly Vector2 NewIconPos = new Vector2(-62, 24);    // Newアイコンの座標

        // 称号画像のロード
        public static GameObject Load(int award_id,
                                      Transform parent = null,
                                      int depth = 0,
                                      bool is_new = false,
                                      Action click = null,
                                      Color? color = null, 
                                      Action complete_action = null)
        {
            // Padded to four digits, e.g. id 7 gives "a_user0007".
            string _file_name = ImageNameBase + string.Format("{0:D4}", award_id);

            // For the -1 sentinel the returned object has no AwardBase and complete_action is
            // never invoked.
            if (-1 == award_id)
            {
                return new GameObject();
            }

            // 称号
            return AwardBase.Load(LocalPath, ServerPath, ColliderSize, NewIconPos, _file_name, parent, depth, is_new, click, color, complete_action);
        }

        // 称号画像のロード
        public static GameObject Load(string file_name,
                                      Transform parent = null,
                                      int depth = 0,
                                      bool is_new = false,
                                      Action click = null,
                                      Color? color = null, 
                                      Action complete_action = null)
        {
            // 称号
            return AwardBase.Load(LocalPath, ServerPath, ColliderSize, NewIconPos, file_name, parent, depth, is_new, click, color, complete_action);
        }
    }
}
