/*
 * Loads guild awards through AwardBase with the guild asset path, a 116×116 tap area and the guild
 * New icon offset. One overload builds the file name from an id, and the other passes a name
 * straight through. Neither overload takes a completion action.
 */
using UnityEngine;
using System;

namespace MyPage
{
    public class GuildAward
    {
        private const string ImageNameBase = "a_guild";              // 称号イメージファイル名
        private const string LocalPath = "Assets/AssetBundle/Award/Guild/";  // ローカルパス
        private const string ServerPath = "Award/Guild/";        // サーバーパス

        /// <summary>
        /// Becomes the click widget's dimensions in AwardBase.SetClickAction.
        /// </summary>
        private static readonly Vector2 ColliderSize = new Vector2(116, 116);   // コライダーサイズ
        public static readonly Vector2 NewIconPos = new Vector2(-38, 54);    // Newアイコンの座標

        // 称号画像のロード
        public static GameObject Load(Int64 award_id,
                                      Transform parent = null,
                                      int depth = 0,
                                      bool is_new = false,
                                      Action click = null,
                                      Color? color = null)
        {
            // {0:D4} pads to at least four digits: id 12 gives "a_guild0012", id 12345 gives
            // "a_guild12345".
            string _file_name = ImageNameBase + string.Format("{0:D4}", award_id);

            // An id of -1 returns a bare GameObject with no AwardBase, no parent and no download,
            // so callers cannot read LoadEnd from it.
            if (-1 == award_id)
            {
                return new GameObject();
            }

            // 称号
            return AwardBase.Load(LocalPath, ServerPath, ColliderSize, NewIconPos, _file_name, parent, depth, is_new, click, color);
        }

        // 称号画像のロード
        public static GameObject Load(string file_name,
                                      Transform parent = null,
                                      int depth = 0,
                                      bool is_new = false,
                                      Action click = null,
                                      Color? color = null)
        {
            // 称号ロード
            return AwardBase.Load(LocalPath, ServerPath, ColliderSize, NewIconPos, file_name, parent, depth, is_new, click, color);
        }
    }
}
