/*
 * Converts between game-server JSON and typed response objects using LitJson. Small ToJson and
 * ToJsonData extensions turn ints, doubles, strings, bools, their nullable forms and sequences
 * into JSON text or JsonData nodes, and write a null reference as the bare literal null. For each
 * response type there is a ToJson that defers to the object's own ToString, and a Create overload
 * on JsonData that returns null unless the node is a JSON object and otherwise copies snake_case
 * keys into PascalCase properties. Scalar keys go through GetValueOrDefault and an explicit cast.
 * Nested arrays are written back to text with ToJson and parsed again by JsonMapper.ToObject into
 * typed lists. The second parameter of every Create is never read and only picks the overload by
 * its static type, as in jsonData.Create((LoginResponse)null).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using LitJson;
using LitJson.CalreTo;
using MiniJSON;
using CalreTo;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// Static extension holder with no fields, so every method here depends only on its arguments
    /// and shares no state between calls. Callers reach the methods as instance-style calls on int,
    /// double, string, bool, sequences, response objects and JsonData nodes.
    /// </summary>
    public static class JsonExtensions
    {
        /// <summary>
        /// Relies on LitJson's implicit conversion from int, so the result is a new int-typed node.
        /// For example, 5 becomes a node whose own ToJson writes 5. No range check is needed
        /// because every int value fits.
        /// </summary>
        public static JsonData ToJsonData(this int item)
        {
            return item;
        }

        /// <summary>
        /// int.ToString with no format gives plain digits, with a leading minus sign for negative
        /// values. The text is therefore already a valid JSON number: 42 becomes 42 and -7 becomes
        /// -7, with no quotes added.
        /// </summary>
        public static string ToJson(this int item)
        {
            return item.ToString();
        }

        /// <summary>
        /// The null test comes first because item.Value would throw on an empty nullable. An empty
        /// int? becomes the four-letter literal null; any value goes through the int overload
        /// above, so 9 becomes 9.
        /// </summary>
        public static string ToJson(this int? item)
        {
            return item != null ? item.Value.ToJson() : "null";
        }

        /// <summary>
        /// Wraps the double through LitJson's implicit conversion. The node keeps double type, and
        /// JsonData.ToJson relies on that type when it later formats the number.
        /// </summary>
        public static JsonData ToJsonData(this double item)
        {
            return item;
        }

        /// <summary>
        /// Calls double.ToString with no format and no culture argument, so the digits and decimal
        /// separator follow the thread's current culture. Under a culture that uses a period, 1.5
        /// prints as 1.5.
        /// </summary>
        public static string ToJson(this double item)
        {
            return item.ToString();
        }

        /// <summary>
        /// The null-aware double form. An empty nullable yields null; a value is routed through the
        /// double overload above, so 2.25 gives whatever that overload prints for 2.25.
        /// </summary>
        public static string ToJson(this double? item)
        {
            return item != null ? item.Value.ToJson() : "null";
        }

        /// <summary>
        /// Implicit LitJson conversion from string. The string ToJson below uses this so that
        /// quoting and escaping are done by JsonData.ToJson rather than by hand-written code in
        /// this class.
        /// </summary>
        public static JsonData ToJsonData(this string item)
        {
            return item;
        }

        /// <summary>
        /// Wraps the text in double quotes and escapes characters that JSON requires, so "ab"
        /// becomes "\"ab\"". A null string becomes the bare literal null, without quotes.
        /// </summary>
        public static string ToJson(this string item)
        {
            // item.ToJsonData() binds to the string overload above. The .ToJson() that follows is
            // JsonData's own instance method, which C# prefers over this class's extensions, so
            // the call does not loop back into this method.
            return item != null ? item.ToJsonData().ToJson() : "null";
        }

        /// <summary>
        /// Implicit LitJson conversion to a boolean-typed node. Both true and false are kept as
        /// JSON booleans, not as numbers or strings.
        /// </summary>
        public static JsonData ToJsonData(this bool item)
        {
            return item;
        }

        /// <summary>
        /// bool.ToString returns True or False. Lower-casing turns these into the JSON literals
        /// true and false, so no quotes are ever added.
        /// </summary>
        public static string ToJson(this bool item)
        {
            return item.ToString().ToLower();
        }

        /// <summary>
        /// The null-aware bool form. true gives true, false gives false, and an empty nullable
        /// gives null. The null check has to run before .Value is read.
        /// </summary>
        public static string ToJson(this bool? item)
        {
            return item != null ? item.Value.ToJson() : "null";
        }

        /// <summary>
        /// Builds a JsonData array from a sequence. When a decorator is given it is applied to each
        /// element; otherwise each raw element is added as it is. The sequence is enumerated twice,
        /// once by Count() and once by the loop. A null list makes Enumerable.Count throw
        /// ArgumentNullException. The returned node is array-typed whether or not the input has
        /// elements, so callers can append to it or serialize it the same way in both cases.
        /// </summary>
        public static JsonData ToJsonData<T>(this IEnumerable<T> list, System.Func<T, JsonData> decorator)
        {
            var array = new JsonData();
            // Only the zero or non-zero outcome of this count is used. It decides whether the loop
            // runs or the empty-array branch below runs.
            var length = list.Count();
            if (length > 0)
            {
                foreach (var item in list)
                {
                    // The decorator is tested on every iteration, not once before the loop; the
                    // outcome is the same for all elements because decorator does not change.
                    // Without a decorator, the element itself is handed to JsonData.Add, which has
                    // to be able to wrap that element's type as a node.
                    if (decorator != null) array.Add(decorator(item)); else array.Add(item);
                }
            }
            else
            {
                // A freshly constructed JsonData has no JSON type yet. Adding one element fixes
                // its type as array, and Clear then removes the element but keeps that type. An
                // empty input therefore serializes as [] instead of as an untyped node.
                array.Add(0);
                array.Clear();
            }
            return array;
        }

        /// <summary>
        /// Writes each element's ToString text as it stands, with no quotes or escaping added,
        /// after rewriting True and False to lower case. For example, new[]{1,2,3} gives [1,2,3]
        /// and new[]{true,false} gives [true,false]. Elements that are null are written as null by
        /// the core overload and never reach this lambda.
        /// </summary>
        public static string ToJson<T>(this IEnumerable<T> list)
        {
            return list.ToJson(x =>
            {
                var text = x.ToString();
                // Only the exact texts True and False are rewritten, which is how bool.ToString
                // renders its two values. Any other text, including differently cased words, is
                // written unchanged.
                if (text == "True") return "true";
                if (text == "False") return "false";
                return text;
            });
        }
        /// <summary>
        /// Overload for sequences of arrays. When an argument fits both this signature and the
        /// plain IEnumerable&lt;T&gt; one, C# picks this more specific generic form. Each inner
        /// array is then written as its own bracketed list: {{1,2},{3}} gives [[1,2],[3]].
        /// </summary>
        public static string ToJson<T>(this IEnumerable<T[]> list)
        {
            // Inside the lambda x is T[] with T unconstrained, so x.ToJson() cannot match
            // IEnumerable<U[]>. It binds to the flat IEnumerable<T> overload, which writes one
            // bracketed level per inner array.
            return list.ToJson(x => x.ToJson());
        }

        /// <summary>
        /// Handles arrays nested three levels deep. Each element is a T[][], whose ToJson binds to
        /// the T[] overload above, which in turn calls the flat one. For example, {{{1},{2,3}}}
        /// gives [[[1],[2,3]]].
        /// </summary>
        public static string ToJson<T>(this IEnumerable<T[][]> list)
        {
            return list.ToJson(x => x.ToJson());
        }

        /// <summary>
        /// Core writer that every sequence overload ends in. A null list gives null. A null element
        /// gives null without calling the decorator, so the decorator never receives null. The
        /// parts are joined with commas inside brackets, so an empty list gives []. Whatever text
        /// the decorator returns is inserted verbatim.
        /// </summary>
        public static string ToJson<T>(this IEnumerable<T> list, System.Func<T, string> decorator)
        {
            // Worked case: an int?[] of {5, null, 7} sent through the single-argument overload
            // maps 5 to 5, skips the decorator for null and writes null, maps 7 to 7, and joins
            // them to [5,null,7].
            return list != null ? "[" + string.Join(",", list.Select(x => x != null ? decorator(x) : "null").ToArray()) + "]" : "null";
        }

        /// <summary>
        /// Response objects serialize through their own ToString. This wrapper only adds the null
        /// case, writing the literal null for a missing response. Every response type below has an
        /// identical ToJson wrapper.
        /// </summary>
        public static string ToJson(this CheckClientVersionResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads a version-check reply into a new object: rescode is cast to int and storeurl to
        /// string. The dummy parameter is never read; passing a null typed as
        /// CheckClientVersionResponse is enough to select this overload.
        /// </summary>
        public static CheckClientVersionResponse Create(this JsonData jsonData, CheckClientVersionResponse dummy)
        {
            // Every Create starts with this guard. A null node, or a node that is an array or a
            // scalar, yields null instead of an object, so callers must null-check the result
            // before reading its properties.
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CheckClientVersionResponse();
            // Scalar reads take whatever GetValueOrDefault returns for the key and apply an
            // explicit cast. The value in the payload must be convertible to the cast's target
            // type, which is int here, for the assignment to succeed.
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Storeurl = (string)jsonData.GetValueOrDefault("storeurl");
            return temp;
        }

        public static string ToJson(this FirstAuthResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Maps the first-auth reply. session_id, shared, summary and king_url are read as strings
        /// and server_state as int. Each key is looked up on its own, so the order of keys in the
        /// JSON text does not matter.
        /// </summary>
        public static FirstAuthResponse Create(this JsonData jsonData, FirstAuthResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new FirstAuthResponse();
            temp.SessionId = (string)jsonData.GetValueOrDefault("session_id");
            temp.Shared = (string)jsonData.GetValueOrDefault("shared");
            temp.ServerState = (int)jsonData.GetValueOrDefault("server_state");
            temp.Summary = (string)jsonData.GetValueOrDefault("summary");
            temp.KingUrl = (string)jsonData.GetValueOrDefault("king_url");
            return temp;
        }

        public static string ToJson(this RegistUserResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Registration reply: rescode as int, and account_id and info as strings. The same
        /// account_id key is cast to long in DoUserChangeResponse, so each overload expects a
        /// different JSON type for it.
        /// </summary>
        public static RegistUserResponse Create(this JsonData jsonData, RegistUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RegistUserResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.AccountId = (string)jsonData.GetValueOrDefault("account_id");
            temp.Info = (string)jsonData.GetValueOrDefault("info");
            return temp;
        }

        public static string ToJson(this RunFirstGachaResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// First-gacha reply. Besides rescode it carries two nested arrays, gacha_card_list and
        /// user_deck_list, both converted through the JsonMapper round-trip.
        /// </summary>
        public static RunFirstGachaResponse Create(this JsonData jsonData, RunFirstGachaResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RunFirstGachaResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            // A nested array is written back to text with ToJson and parsed again by JsonMapper
            // into the typed list. If the key is absent, the property is set to null rather than
            // to an empty list. Consumers must therefore treat null and empty as different cases:
            // an absent key gives null, while a present empty array gives a list with zero items.
            temp.GachaCardList = jsonData.ContainsKey("gacha_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["gacha_card_list"].ToJson()) : null;
            temp.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this LoginResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Login reply, the widest of the early mappings. Scalars cover rescode, the support fields
        /// and the chat room fields; lists cover first-login data, news, the two experience tables,
        /// novel characters and user settings. Each list is checked and parsed on its own, so a
        /// payload may carry any subset of them.
        /// </summary>
        public static LoginResponse Create(this JsonData jsonData, LoginResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new LoginResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            // best_support_user_name is read as a string, while support_count and support_fp next
            // to it are cast to int.
            temp.BestSupportUserName = (string)jsonData.GetValueOrDefault("best_support_user_name");
            temp.SupportCount = (int)jsonData.GetValueOrDefault("support_count");
            temp.SupportFp = (int)jsonData.GetValueOrDefault("support_fp");
            temp.FirstLoginData = jsonData.ContainsKey("first_login_data") ? JsonMapper.ToObject<List<LoginDataContainer>>(jsonData["first_login_data"].ToJson()) : null;
            temp.NewsList = jsonData.ContainsKey("news_list") ? JsonMapper.ToObject<List<NewsContainer>>(jsonData["news_list"].ToJson()) : null;
            // exp_tbl and user_exp_tbl hold different element types, DbResCardExpTable and
            // DbResUserExpTable, so the two keys cannot be swapped between properties.
            temp.ExpTbl = jsonData.ContainsKey("exp_tbl") ? JsonMapper.ToObject<List<DbResCardExpTable>>(jsonData["exp_tbl"].ToJson()) : null;
            temp.UserExpTbl = jsonData.ContainsKey("user_exp_tbl") ? JsonMapper.ToObject<List<DbResUserExpTable>>(jsonData["user_exp_tbl"].ToJson()) : null;
            temp.NovelChar = jsonData.ContainsKey("novel_char") ? JsonMapper.ToObject<List<DbResNovelChar>>(jsonData["novel_char"].ToJson()) : null;
            // chat_room_id is read as long rather than int, which allows id values beyond the int
            // range; chat_room_type stays an int.
            temp.ChatRoomId = (long)jsonData.GetValueOrDefault("chat_room_id");
            temp.ChatRoomType = (int)jsonData.GetValueOrDefault("chat_room_type");
            temp.ChatRoomName = (string)jsonData.GetValueOrDefault("chat_room_name");
            temp.UserSetting = jsonData.ContainsKey("user_setting") ? JsonMapper.ToObject<List<UserSettingContainer>>(jsonData["user_setting"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this CheckUserNameResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Two-field reply. For input {"rescode":0,"username":"abc"} the result has Rescode 0 and
        /// Username "abc". An array root such as [] returns null before either key is read.
        /// </summary>
        public static CheckUserNameResponse Create(this JsonData jsonData, CheckUserNameResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CheckUserNameResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Username = (string)jsonData.GetValueOrDefault("username");
            return temp;
        }

        public static string ToJson(this SetDeviceTokenResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Keys not named in a Create are ignored, so extra fields from the server never affect
        /// parsing. This reply reads only rescode.
        /// </summary>
        public static SetDeviceTokenResponse Create(this JsonData jsonData, SetDeviceTokenResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetDeviceTokenResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetLayoutXmlResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Layout reply. xml_name and xml_data both come through as strings, so an XML document
        /// arrives here as plain text and is not parsed by this method.
        /// </summary>
        public static GetLayoutXmlResponse Create(this JsonData jsonData, GetLayoutXmlResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetLayoutXmlResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.XmlName = (string)jsonData.GetValueOrDefault("xml_name");
            temp.XmlData = (string)jsonData.GetValueOrDefault("xml_data");
            return temp;
        }

        public static string ToJson(this ReadFullBannerResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Builds an empty ReadFullBannerResponse without reading any key. The only thing the input
        /// decides is whether the result is an object or null.
        /// </summary>
        public static ReadFullBannerResponse Create(this JsonData jsonData, ReadFullBannerResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ReadFullBannerResponse();
            return temp;
        }

        public static string ToJson(this GetMyPageResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// My-page reply. It combines five counters (presents, friend requests, trophies, news and
        /// emblems), shop_sale_mode and rescode with ten nested lists. Each list key is tested on
        /// its own, so any subset of the lists may be present and the missing ones stay null.
        /// </summary>
        public static GetMyPageResponse Create(this JsonData jsonData, GetMyPageResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetMyPageResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.FirstLoginData = jsonData.ContainsKey("first_login_data") ? JsonMapper.ToObject<List<LoginDataContainer>>(jsonData["first_login_data"].ToJson()) : null;
            // banner_list_l and banner_list_s share the element type MypageBannerContainer and
            // differ only in their key.
            temp.BannerListL = jsonData.ContainsKey("banner_list_l") ? JsonMapper.ToObject<List<MypageBannerContainer>>(jsonData["banner_list_l"].ToJson()) : null;
            temp.BannerListS = jsonData.ContainsKey("banner_list_s") ? JsonMapper.ToObject<List<MypageBannerContainer>>(jsonData["banner_list_s"].ToJson()) : null;
            // The five num_ counters are cast to int one after another; their order here has no
            // effect on the result.
            temp.NumPresent = (int)jsonData.GetValueOrDefault("num_present");
            temp.NumFriendRequest = (int)jsonData.GetValueOrDefault("num_friend_request");
            temp.NumTrophy = (int)jsonData.GetValueOrDefault("num_trophy");
            temp.NumNews = (int)jsonData.GetValueOrDefault("num_news");
            temp.NumEmblem = (int)jsonData.GetValueOrDefault("num_emblem");
            temp.GvgInfo = jsonData.ContainsKey("gvg_info") ? JsonMapper.ToObject<List<GvgInfoContainer>>(jsonData["gvg_info"].ToJson()) : null;
            temp.RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null;
            temp.StoryEventInfo = jsonData.ContainsKey("story_event_info") ? JsonMapper.ToObject<List<StoryEventInfoContainer>>(jsonData["story_event_info"].ToJson()) : null;
            temp.MusouInfo = jsonData.ContainsKey("musou_info") ? JsonMapper.ToObject<List<MusouInfoContainer>>(jsonData["musou_info"].ToJson()) : null;
            temp.UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null;
            temp.LimitList = jsonData.ContainsKey("limit_list") ? JsonMapper.ToObject<List<UserLimitContainer>>(jsonData["limit_list"].ToJson()) : null;
            temp.ShopSaleMode = (int)jsonData.GetValueOrDefault("shop_sale_mode");
            return temp;
        }

        public static string ToJson(this GetUserLimitListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Limit lists only. time_limit_list maps to UserLimitContainer and count_limit_list to
        /// UserLimitCountContainer. No rescode is read in this reply.
        /// </summary>
        public static GetUserLimitListResponse Create(this JsonData jsonData, GetUserLimitListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetUserLimitListResponse();
            temp.TimeLimitList = jsonData.ContainsKey("time_limit_list") ? JsonMapper.ToObject<List<UserLimitContainer>>(jsonData["time_limit_list"].ToJson()) : null;
            temp.CountLimitList = jsonData.ContainsKey("count_limit_list") ? JsonMapper.ToObject<List<UserLimitCountContainer>>(jsonData["count_limit_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetProfileResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Profile reply: profile and clan lists, plus four relationship flags (is_blocked,
        /// is_favorite, is_friend and is_friend_requested). The flags are cast to int, not bool, so
        /// a payload carries them as numbers.
        /// </summary>
        public static GetProfileResponse Create(this JsonData jsonData, GetProfileResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetProfileResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Profile = jsonData.ContainsKey("profile") ? JsonMapper.ToObject<List<UserProfileContainer>>(jsonData["profile"].ToJson()) : null;
            temp.Clan = jsonData.ContainsKey("clan") ? JsonMapper.ToObject<List<ClanListContainer>>(jsonData["clan"].ToJson()) : null;
            temp.IsBlocked = (int)jsonData.GetValueOrDefault("is_blocked");
            temp.IsFavorite = (int)jsonData.GetValueOrDefault("is_favorite");
            temp.IsFriend = (int)jsonData.GetValueOrDefault("is_friend");
            temp.IsFriendRequested = (int)jsonData.GetValueOrDefault("is_friend_requested");
            return temp;
        }

        public static string ToJson(this GetLeaderCardDetailResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads a single nested list, leader_card_detail, whose elements are
        /// UserDetailCardContainer. The property stays a list even though it has only this one key
        /// to fill it.
        /// </summary>
        public static GetLeaderCardDetailResponse Create(this JsonData jsonData, GetLeaderCardDetailResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetLeaderCardDetailResponse();
            temp.LeaderCardDetail = jsonData.ContainsKey("leader_card_detail") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["leader_card_detail"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetQuestListCompressResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Compressed quest list: rescode plus thirteen lists. questlist and exquestlist use
        /// QuestMapContainer; the eight lists from guerrillalist through splist2 share
        /// EventQuestContainer; url_list, raid_info and user_base follow.
        /// </summary>
        public static GetQuestListCompressResponse Create(this JsonData jsonData, GetQuestListCompressResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetQuestListCompressResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Questlist = jsonData.ContainsKey("questlist") ? JsonMapper.ToObject<List<QuestMapContainer>>(jsonData["questlist"].ToJson()) : null;
            temp.Exquestlist = jsonData.ContainsKey("exquestlist") ? JsonMapper.ToObject<List<QuestMapContainer>>(jsonData["exquestlist"].ToJson()) : null;
            // The event-style lists differ only in their key. Placing data under the wrong key
            // would put it in the wrong property without any error, because all of them have the
            // same element type.
            temp.Guerrillalist = jsonData.ContainsKey("guerrillalist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["guerrillalist"].ToJson()) : null;
            temp.Dailylist = jsonData.ContainsKey("dailylist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["dailylist"].ToJson()) : null;
            temp.Storylist = jsonData.ContainsKey("storylist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["storylist"].ToJson()) : null;
            temp.Droplist = jsonData.ContainsKey("droplist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["droplist"].ToJson()) : null;
            temp.Raidlist = jsonData.ContainsKey("raidlist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["raidlist"].ToJson()) : null;
            temp.Musoulist = jsonData.ContainsKey("musoulist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["musoulist"].ToJson()) : null;
            temp.Splist = jsonData.ContainsKey("splist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["splist"].ToJson()) : null;
            temp.Splist2 = jsonData.ContainsKey("splist2") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["splist2"].ToJson()) : null;
            temp.UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null;
            temp.RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetNormalQuestListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Same shape as the compressed list but narrower. questlist and exquestlist here use
        /// QuestMapNormalContainer, and url_list, raid_info and user_base come with them.
        /// </summary>
        public static GetNormalQuestListResponse Create(this JsonData jsonData, GetNormalQuestListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetNormalQuestListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Questlist = jsonData.ContainsKey("questlist") ? JsonMapper.ToObject<List<QuestMapNormalContainer>>(jsonData["questlist"].ToJson()) : null;
            temp.Exquestlist = jsonData.ContainsKey("exquestlist") ? JsonMapper.ToObject<List<QuestMapNormalContainer>>(jsonData["exquestlist"].ToJson()) : null;
            temp.UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null;
            temp.RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetEventListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and event_list of EventContainer. If event_list is absent, EventList is
        /// null rather than empty.
        /// </summary>
        public static GetEventListResponse Create(this JsonData jsonData, GetEventListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetEventListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.EventList = jsonData.ContainsKey("event_list") ? JsonMapper.ToObject<List<EventContainer>>(jsonData["event_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetQuestNovelListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads three novel lists with the same element type, StoryContainer, under the keys
        /// normalnovellist, eventnovellist and heronovellist. No rescode is read.
        /// </summary>
        public static GetQuestNovelListResponse Create(this JsonData jsonData, GetQuestNovelListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetQuestNovelListResponse();
            temp.Normalnovellist = jsonData.ContainsKey("normalnovellist") ? JsonMapper.ToObject<List<StoryContainer>>(jsonData["normalnovellist"].ToJson()) : null;
            temp.Eventnovellist = jsonData.ContainsKey("eventnovellist") ? JsonMapper.ToObject<List<StoryContainer>>(jsonData["eventnovellist"].ToJson()) : null;
            temp.Heronovellist = jsonData.ContainsKey("heronovellist") ? JsonMapper.ToObject<List<StoryContainer>>(jsonData["heronovellist"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetQuestSupporterListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Supporter list only, from support_user_list, with SupportUserListContainer elements.
        /// </summary>
        public static GetQuestSupporterListResponse Create(this JsonData jsonData, GetQuestSupporterListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetQuestSupporterListResponse();
            temp.SupportUserList = jsonData.ContainsKey("support_user_list") ? JsonMapper.ToObject<List<SupportUserListContainer>>(jsonData["support_user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this StartQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Quest-start payload. map_xml and formation_xml arrive as strings, quest_deck_list is a
        /// bare array parsed into longs, and six reward counters from get_exp to get_ticket are
        /// cast to int. The remaining keys are typed lists, and collaboration_type closes the
        /// object as an int.
        /// </summary>
        public static StartQuestResponse Create(this JsonData jsonData, StartQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new StartQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Quest = jsonData.ContainsKey("quest") ? JsonMapper.ToObject<List<DbResQuest>>(jsonData["quest"].ToJson()) : null;
            temp.MapXml = (string)jsonData.GetValueOrDefault("map_xml");
            temp.FormationXml = (string)jsonData.GetValueOrDefault("formation_xml");
            temp.QuestCardList = jsonData.ContainsKey("quest_card_list") ? JsonMapper.ToObject<List<UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null;
            // The target type List<long> means the quest_deck_list array has to hold plain
            // numbers, not objects, for JsonMapper to fill it.
            temp.QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["quest_deck_list"].ToJson()) : null;
            temp.ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null;
            temp.QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? JsonMapper.ToObject<List<EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null;
            temp.QuestBossList = jsonData.ContainsKey("quest_boss_list") ? JsonMapper.ToObject<List<BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null;
            // The six get_ counters are independent int casts; if one cast fails, the method stops
            // there and returns no partial object.
            temp.GetExp = (int)jsonData.GetValueOrDefault("get_exp");
            temp.GetMoney = (int)jsonData.GetValueOrDefault("get_money");
            temp.GetOrb = (int)jsonData.GetValueOrDefault("get_orb");
            temp.GetAp = (int)jsonData.GetValueOrDefault("get_ap");
            temp.GetJuel = (int)jsonData.GetValueOrDefault("get_juel");
            temp.GetTicket = (int)jsonData.GetValueOrDefault("get_ticket");
            temp.QuestItemList = jsonData.ContainsKey("quest_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["quest_item_list"].ToJson()) : null;
            temp.QuestBadgeList = jsonData.ContainsKey("quest_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>(jsonData["quest_badge_list"].ToJson()) : null;
            temp.QuestGetCardList = jsonData.ContainsKey("quest_get_card_list") ? JsonMapper.ToObject<List<MasterCardContainer>>(jsonData["quest_get_card_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.CollaborationType = (int)jsonData.GetValueOrDefault("collaboration_type");
            return temp;
        }

        public static string ToJson(this GetNovelResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Novel reply: three int lists (loadimglist, loadbgilist and loadbgmlist) and noveldata as
        /// a single string.
        /// </summary>
        public static GetNovelResponse Create(this JsonData jsonData, GetNovelResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetNovelResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Loadimglist = jsonData.ContainsKey("loadimglist") ? JsonMapper.ToObject<List<int>>(jsonData["loadimglist"].ToJson()) : null;
            temp.Loadbgilist = jsonData.ContainsKey("loadbgilist") ? JsonMapper.ToObject<List<int>>(jsonData["loadbgilist"].ToJson()) : null;
            temp.Loadbgmlist = jsonData.ContainsKey("loadbgmlist") ? JsonMapper.ToObject<List<int>>(jsonData["loadbgmlist"].ToJson()) : null;
            temp.Noveldata = (string)jsonData.GetValueOrDefault("noveldata");
            return temp;
        }

        public static string ToJson(this ClearQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Quest-clear reply. It reads level-up data, time-bonus ints, the novel flag and id, the
        /// refreshed user, card and deck lists, and is_encount_raid.
        /// </summary>
        public static ClearQuestResponse Create(this JsonData jsonData, ClearQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ClearQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.LvUpUser = jsonData.ContainsKey("lv_up_user") ? JsonMapper.ToObject<List<QuestLvUpUserContainer>>(jsonData["lv_up_user"].ToJson()) : null;
            temp.LvUpCardList = jsonData.ContainsKey("lv_up_card_list") ? JsonMapper.ToObject<List<QuestLvUpCardContainer>>(jsonData["lv_up_card_list"].ToJson()) : null;
            // lv_up_deck_list is parsed as plain longs, the same as quest_deck_list in the start
            // replies.
            temp.LvUpDeckList = jsonData.ContainsKey("lv_up_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["lv_up_deck_list"].ToJson()) : null;
            temp.TimebonusMoney = (int)jsonData.GetValueOrDefault("timebonus_money");
            temp.TimebonusOrb = (int)jsonData.GetValueOrDefault("timebonus_orb");
            // novel is cast to bool, unlike the int-typed flags in the rest of this class, so this
            // reply expects a JSON boolean under that key.
            temp.Novel = (bool)jsonData.GetValueOrDefault("novel");
            temp.NovelId = (string)jsonData.GetValueOrDefault("novel_id");
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
            temp.IsEncountRaid = (int)jsonData.GetValueOrDefault("is_encount_raid");
            return temp;
        }

        public static string ToJson(this SendQuestRecordResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Acknowledgement reply that reads only rescode.
        /// </summary>
        public static SendQuestRecordResponse Create(this JsonData jsonData, SendQuestRecordResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SendQuestRecordResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this ProcessQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only rescode, like SendQuestRecordResponse, but it is a separate type and so has
        /// its own overload.
        /// </summary>
        public static ProcessQuestResponse Create(this JsonData jsonData, ProcessQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ProcessQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this ContinueQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and juel, both as ints.
        /// </summary>
        public static ContinueQuestResponse Create(this JsonData jsonData, ContinueQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ContinueQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Juel = (int)jsonData.GetValueOrDefault("juel");
            return temp;
        }

        public static string ToJson(this GameOverResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Returns an empty GameOverResponse for any object node without reading a single key.
        /// </summary>
        public static GameOverResponse Create(this JsonData jsonData, GameOverResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GameOverResponse();
            return temp;
        }

        public static string ToJson(this RestHpResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static RestHpResponse Create(this JsonData jsonData, RestHpResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RestHpResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetUserCardListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Card-list reply: user_card_list and user_deck_list as lists, and user_card_limit as an
        /// int. No rescode is read.
        /// </summary>
        public static GetUserCardListResponse Create(this JsonData jsonData, GetUserCardListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetUserCardListResponse();
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
            temp.UserCardLimit = (int)jsonData.GetValueOrDefault("user_card_limit");
            return temp;
        }

        public static string ToJson(this GetZukanCardListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads zukan_card_list of MasterCardContainer and all_card_num as an int.
        /// </summary>
        public static GetZukanCardListResponse Create(this JsonData jsonData, GetZukanCardListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetZukanCardListResponse();
            temp.ZukanCardList = jsonData.ContainsKey("zukan_card_list") ? JsonMapper.ToObject<List<MasterCardContainer>>(jsonData["zukan_card_list"].ToJson()) : null;
            temp.AllCardNum = (int)jsonData.GetValueOrDefault("all_card_num");
            return temp;
        }

        public static string ToJson(this SetUserNameResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and user_name. The key here is user_name, whereas CheckUserNameResponse
        /// reads username, so the two replies are not interchangeable.
        /// </summary>
        public static SetUserNameResponse Create(this JsonData jsonData, SetUserNameResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetUserNameResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserName = (string)jsonData.GetValueOrDefault("user_name");
            return temp;
        }

        public static string ToJson(this SetUserProfileResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and user_profile; the profile arrives as a single string.
        /// </summary>
        public static SetUserProfileResponse Create(this JsonData jsonData, SetUserProfileResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetUserProfileResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserProfile = (string)jsonData.GetValueOrDefault("user_profile");
            return temp;
        }

        public static string ToJson(this SetLeaderUserCardIdResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and leader_card_id as an int.
        /// </summary>
        public static SetLeaderUserCardIdResponse Create(this JsonData jsonData, SetLeaderUserCardIdResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetLeaderUserCardIdResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.LeaderCardId = (int)jsonData.GetValueOrDefault("leader_card_id");
            return temp;
        }

        public static string ToJson(this SetLeaderUserCardIdExResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the same keys as SetLeaderUserCardIdResponse (rescode and leader_card_id) into the
        /// separate Ex type.
        /// </summary>
        public static SetLeaderUserCardIdExResponse Create(this JsonData jsonData, SetLeaderUserCardIdExResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetLeaderUserCardIdExResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.LeaderCardId = (int)jsonData.GetValueOrDefault("leader_card_id");
            return temp;
        }

        public static string ToJson(this SetIconCardIdResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and icon_card_id, both as ints.
        /// </summary>
        public static SetIconCardIdResponse Create(this JsonData jsonData, SetIconCardIdResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetIconCardIdResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.IconCardId = (int)jsonData.GetValueOrDefault("icon_card_id");
            return temp;
        }

        public static string ToJson(this SetSupportUserCardIdResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and support_card_id, both as ints.
        /// </summary>
        public static SetSupportUserCardIdResponse Create(this JsonData jsonData, SetSupportUserCardIdResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetSupportUserCardIdResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.SupportCardId = (int)jsonData.GetValueOrDefault("support_card_id");
            return temp;
        }

        public static string ToJson(this GetGachaListExResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Gacha list: gacha_list, gacha_parts and url_list are lists, and friend_point and
        /// shop_sale_mode are ints.
        /// </summary>
        public static GetGachaListExResponse Create(this JsonData jsonData, GetGachaListExResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetGachaListExResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.GachaList = jsonData.ContainsKey("gacha_list") ? JsonMapper.ToObject<List<GachaListContainer>>(jsonData["gacha_list"].ToJson()) : null;
            temp.GachaParts = jsonData.ContainsKey("gacha_parts") ? JsonMapper.ToObject<List<GachaPartsContainer>>(jsonData["gacha_parts"].ToJson()) : null;
            temp.FriendPoint = (int)jsonData.GetValueOrDefault("friend_point");
            temp.UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null;
            temp.ShopSaleMode = (int)jsonData.GetValueOrDefault("shop_sale_mode");
            return temp;
        }

        public static string ToJson(this GetGachaLineupResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// gacha_list here holds MasterCardContainer elements, while the same key in
        /// GetGachaListExResponse holds GachaListContainer. The key name alone does not determine
        /// the element type; the overload chosen does.
        /// </summary>
        public static GetGachaLineupResponse Create(this JsonData jsonData, GetGachaLineupResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetGachaLineupResponse();
            temp.GachaList = jsonData.ContainsKey("gacha_list") ? JsonMapper.ToObject<List<MasterCardContainer>>(jsonData["gacha_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetGachaRecommendListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// gacha_recommend_url_list is parsed as a list of plain strings, so the array must hold
        /// JSON strings and not objects.
        /// </summary>
        public static GetGachaRecommendListResponse Create(this JsonData jsonData, GetGachaRecommendListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetGachaRecommendListResponse();
            temp.GachaRecommendUrlList = jsonData.ContainsKey("gacha_recommend_url_list") ? JsonMapper.ToObject<List<string>>(jsonData["gacha_recommend_url_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this RunGachaResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Gacha draw result. It reads the drawn cards, user_base, the friend_point and gacha_limit
        /// counters, three scratch panel lists, scratch_comp_message text, next_scratch_num and
        /// present_list.
        /// </summary>
        public static RunGachaResponse Create(this JsonData jsonData, RunGachaResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RunGachaResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.GachaCardList = jsonData.ContainsKey("gacha_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["gacha_card_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.FriendPoint = (int)jsonData.GetValueOrDefault("friend_point");
            temp.GachaLimit = (int)jsonData.GetValueOrDefault("gacha_limit");
            // scratch_pannel_list, scratched_pannel and scratch_comp_item all use
            // ScratchPannelContainer and differ only by key.
            temp.ScratchPannelList = jsonData.ContainsKey("scratch_pannel_list") ? JsonMapper.ToObject<List<ScratchPannelContainer>>(jsonData["scratch_pannel_list"].ToJson()) : null;
            temp.ScratchedPannel = jsonData.ContainsKey("scratched_pannel") ? JsonMapper.ToObject<List<ScratchPannelContainer>>(jsonData["scratched_pannel"].ToJson()) : null;
            temp.ScratchCompItem = jsonData.ContainsKey("scratch_comp_item") ? JsonMapper.ToObject<List<ScratchPannelContainer>>(jsonData["scratch_comp_item"].ToJson()) : null;
            temp.ScratchCompMessage = (string)jsonData.GetValueOrDefault("scratch_comp_message");
            temp.NextScratchNum = (int)jsonData.GetValueOrDefault("next_scratch_num");
            temp.PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this RunGachaExResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Extended draw result. It makes the same cards, user_base, friend_point, gacha_limit and
        /// present_list reads as RunGachaResponse, and reads scratch_info and stepup_info lists in
        /// place of the panel fields.
        /// </summary>
        public static RunGachaExResponse Create(this JsonData jsonData, RunGachaExResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RunGachaExResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.GachaCardList = jsonData.ContainsKey("gacha_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["gacha_card_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.FriendPoint = (int)jsonData.GetValueOrDefault("friend_point");
            temp.GachaLimit = (int)jsonData.GetValueOrDefault("gacha_limit");
            temp.PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null;
            temp.ScratchInfo = jsonData.ContainsKey("scratch_info") ? JsonMapper.ToObject<List<ScratchGachaContainer>>(jsonData["scratch_info"].ToJson()) : null;
            temp.StepupInfo = jsonData.ContainsKey("stepup_info") ? JsonMapper.ToObject<List<StepUpGachaContainer>>(jsonData["stepup_info"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this RunItemGachaResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Item-gacha result: drawn cards, user_base, friend_point and user_item_list.
        /// </summary>
        public static RunItemGachaResponse Create(this JsonData jsonData, RunItemGachaResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RunItemGachaResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.GachaCardList = jsonData.ContainsKey("gacha_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["gacha_card_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.FriendPoint = (int)jsonData.GetValueOrDefault("friend_point");
            temp.UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["user_item_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetFriendListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads user_list and num_friend_max, with no rescode.
        /// </summary>
        public static GetFriendListResponse Create(this JsonData jsonData, GetFriendListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetFriendListResponse();
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null;
            temp.NumFriendMax = (int)jsonData.GetValueOrDefault("num_friend_max");
            return temp;
        }

        public static string ToJson(this FriendDeleteResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Friend delete reads only rescode; the other friend actions further down that carry no
        /// list do the same.
        /// </summary>
        public static FriendDeleteResponse Create(this JsonData jsonData, FriendDeleteResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new FriendDeleteResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this FriendSearchResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and a profile list of UserProfileContainer, the same element type
        /// GetProfileResponse uses.
        /// </summary>
        public static FriendSearchResponse Create(this JsonData jsonData, FriendSearchResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new FriendSearchResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Profile = jsonData.ContainsKey("profile") ? JsonMapper.ToObject<List<UserProfileContainer>>(jsonData["profile"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this FriendRequestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static FriendRequestResponse Create(this JsonData jsonData, FriendRequestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new FriendRequestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetFriendRequestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only user_list of UserListContainer.
        /// </summary>
        public static GetFriendRequestResponse Create(this JsonData jsonData, GetFriendRequestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetFriendRequestResponse();
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetFriendTargetRequestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Makes the same single user_list read as GetFriendRequestResponse, into its own type.
        /// </summary>
        public static GetFriendTargetRequestResponse Create(this JsonData jsonData, GetFriendTargetRequestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetFriendTargetRequestResponse();
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this AnswerFriendRequestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only rescode. The list screens in this group carry the list data.
        /// </summary>
        public static AnswerFriendRequestResponse Create(this JsonData jsonData, AnswerFriendRequestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new AnswerFriendRequestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this CancelFriendTargetRequestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static CancelFriendTargetRequestResponse Create(this JsonData jsonData, CancelFriendTargetRequestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CancelFriendTargetRequestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this SendMessageResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only rescode. The guild-member variant below adds two long time fields.
        /// </summary>
        public static SendMessageResponse Create(this JsonData jsonData, SendMessageResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SendMessageResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this SendMessageToGuildMemberResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, plus lock_time and unlock_time as long, which is wide enough for values
        /// beyond the int range.
        /// </summary>
        public static SendMessageToGuildMemberResponse Create(this JsonData jsonData, SendMessageToGuildMemberResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SendMessageToGuildMemberResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.LockTime = (long)jsonData.GetValueOrDefault("lock_time");
            temp.UnlockTime = (long)jsonData.GetValueOrDefault("unlock_time");
            return temp;
        }

        public static string ToJson(this GetMessageResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads messagelist and hasnext. hasnext is cast to int, not bool, so the payload carries
        /// it as a number.
        /// </summary>
        public static GetMessageResponse Create(this JsonData jsonData, GetMessageResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetMessageResponse();
            temp.Messagelist = jsonData.ContainsKey("messagelist") ? JsonMapper.ToObject<List<MessageContainer>>(jsonData["messagelist"].ToJson()) : null;
            temp.Hasnext = (int)jsonData.GetValueOrDefault("hasnext");
            return temp;
        }

        public static string ToJson(this DeleteMessageResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and the messagelist sent back with it.
        /// </summary>
        public static DeleteMessageResponse Create(this JsonData jsonData, DeleteMessageResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new DeleteMessageResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Messagelist = jsonData.ContainsKey("messagelist") ? JsonMapper.ToObject<List<MessageContainer>>(jsonData["messagelist"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this ReadMessageResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only rescode. The message list is not part of this reply.
        /// </summary>
        public static ReadMessageResponse Create(this JsonData jsonData, ReadMessageResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ReadMessageResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetPresentListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only present_list. If the key is absent, PresentList is null.
        /// </summary>
        public static GetPresentListResponse Create(this JsonData jsonData, GetPresentListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetPresentListResponse();
            temp.PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this ReceivePresentResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Present receipt: rescode, recv_list of ReceiveContentsResultContainer, the remaining
        /// present_list and user_base.
        /// </summary>
        public static ReceivePresentResponse Create(this JsonData jsonData, ReceivePresentResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ReceivePresentResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.RecvList = jsonData.ContainsKey("recv_list") ? JsonMapper.ToObject<List<ReceiveContentsResultContainer>>(jsonData["recv_list"].ToJson()) : null;
            temp.PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this ReceivePresentAllResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Makes the same four reads as ReceivePresentResponse.
        /// </summary>
        public static ReceivePresentAllResponse Create(this JsonData jsonData, ReceivePresentAllResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ReceivePresentAllResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.RecvList = jsonData.ContainsKey("recv_list") ? JsonMapper.ToObject<List<ReceiveContentsResultContainer>>(jsonData["recv_list"].ToJson()) : null;
            temp.PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this ReceivePresentMultiResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Makes the same four reads again, for the multi-select variant.
        /// </summary>
        public static ReceivePresentMultiResponse Create(this JsonData jsonData, ReceivePresentMultiResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ReceivePresentMultiResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.RecvList = jsonData.ContainsKey("recv_list") ? JsonMapper.ToObject<List<ReceiveContentsResultContainer>>(jsonData["recv_list"].ToJson()) : null;
            temp.PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this PayoutCardResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Sell-card reply: rescode, money, and the updated card and deck lists.
        /// </summary>
        public static PayoutCardResponse Create(this JsonData jsonData, PayoutCardResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new PayoutCardResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Money = (int)jsonData.GetValueOrDefault("money");
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this UpdateCardLockResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and is_lock. is_lock is cast to int, so the lock state arrives as a number
        /// and not as a JSON boolean.
        /// </summary>
        public static UpdateCardLockResponse Create(this JsonData jsonData, UpdateCardLockResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateCardLockResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.IsLock = (int)jsonData.GetValueOrDefault("is_lock");
            return temp;
        }

        public static string ToJson(this CompositionCardResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Card composition result. It reads the same four keys as PayoutCardResponse: rescode,
        /// money, user_card_list and user_deck_list.
        /// </summary>
        public static CompositionCardResponse Create(this JsonData jsonData, CompositionCardResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CompositionCardResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Money = (int)jsonData.GetValueOrDefault("money");
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this CompositionCardExResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// The Ex variant of card composition reads exactly the same keys into its own type.
        /// </summary>
        public static CompositionCardExResponse Create(this JsonData jsonData, CompositionCardExResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CompositionCardExResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Money = (int)jsonData.GetValueOrDefault("money");
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetEvolutionInfoResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Evolution preview: the evolution_after_card, evolution_info and user_item_list lists,
        /// with no scalars and no rescode.
        /// </summary>
        public static GetEvolutionInfoResponse Create(this JsonData jsonData, GetEvolutionInfoResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetEvolutionInfoResponse();
            temp.EvolutionAfterCard = jsonData.ContainsKey("evolution_after_card") ? JsonMapper.ToObject<List<MasterCardContainer>>(jsonData["evolution_after_card"].ToJson()) : null;
            temp.EvolutionInfo = jsonData.ContainsKey("evolution_info") ? JsonMapper.ToObject<List<EvolutionContainer>>(jsonData["evolution_info"].ToJson()) : null;
            temp.UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["user_item_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this EvolutionCardResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Evolution result. rescode, state and money are ints; then come five lists (result cards,
        /// user cards, decks, badges and items), followed by num_payback_ticket and ticket as ints.
        /// </summary>
        public static EvolutionCardResponse Create(this JsonData jsonData, EvolutionCardResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new EvolutionCardResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.State = (int)jsonData.GetValueOrDefault("state");
            temp.Money = (int)jsonData.GetValueOrDefault("money");
            // result_card_list and user_card_list share an element type and are kept apart only by
            // key.
            temp.ResultCardList = jsonData.ContainsKey("result_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["result_card_list"].ToJson()) : null;
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
            temp.UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>(jsonData["user_badge_list"].ToJson()) : null;
            temp.UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["user_item_list"].ToJson()) : null;
            temp.NumPaybackTicket = (int)jsonData.GetValueOrDefault("num_payback_ticket");
            temp.Ticket = (int)jsonData.GetValueOrDefault("ticket");
            return temp;
        }

        public static string ToJson(this UpdateDeckResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and the updated user_deck_list.
        /// </summary>
        public static UpdateDeckResponse Create(this JsonData jsonData, UpdateDeckResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateDeckResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this ExtendCardMaxResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only rescode. Nothing about the new card limit is read here.
        /// </summary>
        public static ExtendCardMaxResponse Create(this JsonData jsonData, ExtendCardMaxResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ExtendCardMaxResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetChatRoomResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and chat_list, whose elements here are ChatRoomContainer.
        /// </summary>
        public static GetChatRoomResponse Create(this JsonData jsonData, GetChatRoomResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetChatRoomResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ChatList = jsonData.ContainsKey("chat_list") ? JsonMapper.ToObject<List<ChatRoomContainer>>(jsonData["chat_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetChatListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// chat_list here holds ChatContainer, not the ChatRoomContainer used by
        /// GetChatRoomResponse, and chat_count is an int.
        /// </summary>
        public static GetChatListResponse Create(this JsonData jsonData, GetChatListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetChatListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ChatList = jsonData.ContainsKey("chat_list") ? JsonMapper.ToObject<List<ChatContainer>>(jsonData["chat_list"].ToJson()) : null;
            temp.ChatCount = (int)jsonData.GetValueOrDefault("chat_count");
            return temp;
        }

        public static string ToJson(this SendChatResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Makes the same reads as GetChatListResponse: rescode, a chat_list of ChatContainer and
        /// chat_count.
        /// </summary>
        public static SendChatResponse Create(this JsonData jsonData, SendChatResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SendChatResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ChatList = jsonData.ContainsKey("chat_list") ? JsonMapper.ToObject<List<ChatContainer>>(jsonData["chat_list"].ToJson()) : null;
            temp.ChatCount = (int)jsonData.GetValueOrDefault("chat_count");
            return temp;
        }

        public static string ToJson(this CreateChatRoomResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// room is read as a list of ChatRoomContainer, not as a single object, so the payload must
        /// wrap it in an array.
        /// </summary>
        public static CreateChatRoomResponse Create(this JsonData jsonData, CreateChatRoomResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CreateChatRoomResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Room = jsonData.ContainsKey("room") ? JsonMapper.ToObject<List<ChatRoomContainer>>(jsonData["room"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this UpdateChatRoomResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, error_msg text and the room list.
        /// </summary>
        public static UpdateChatRoomResponse Create(this JsonData jsonData, UpdateChatRoomResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateChatRoomResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ErrorMsg = (string)jsonData.GetValueOrDefault("error_msg");
            temp.Room = jsonData.ContainsKey("room") ? JsonMapper.ToObject<List<ChatRoomContainer>>(jsonData["room"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this DeleteChatRoomResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only rescode.
        /// </summary>
        public static DeleteChatRoomResponse Create(this JsonData jsonData, DeleteChatRoomResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new DeleteChatRoomResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetChatBalloonResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the balloon list of ChatBalloonContainer, with no rescode.
        /// </summary>
        public static GetChatBalloonResponse Create(this JsonData jsonData, GetChatBalloonResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetChatBalloonResponse();
            temp.Balloon = jsonData.ContainsKey("balloon") ? JsonMapper.ToObject<List<ChatBalloonContainer>>(jsonData["balloon"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetUserItemListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only user_item_list.
        /// </summary>
        public static GetUserItemListResponse Create(this JsonData jsonData, GetUserItemListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetUserItemListResponse();
            temp.UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["user_item_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this UseAwakeItemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, user_item_list and user_card_list.
        /// </summary>
        public static UseAwakeItemResponse Create(this JsonData jsonData, UseAwakeItemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UseAwakeItemResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["user_item_list"].ToJson()) : null;
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetShopItemListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Shop listing: rescode, shop_item_list, shop_medal_list and shop_sale_mode.
        /// </summary>
        public static GetShopItemListResponse Create(this JsonData jsonData, GetShopItemListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetShopItemListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ShopItemList = jsonData.ContainsKey("shop_item_list") ? JsonMapper.ToObject<List<ShopItemContainer>>(jsonData["shop_item_list"].ToJson()) : null;
            temp.ShopMedalList = jsonData.ContainsKey("shop_medal_list") ? JsonMapper.ToObject<List<ShopMedalContainer>>(jsonData["shop_medal_list"].ToJson()) : null;
            temp.ShopSaleMode = (int)jsonData.GetValueOrDefault("shop_sale_mode");
            return temp;
        }

        public static string ToJson(this BuyShopItemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Purchase reply: rescode, user_base, shop_item_list, shop_card_list and shop_sale_mode.
        /// </summary>
        public static BuyShopItemResponse Create(this JsonData jsonData, BuyShopItemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new BuyShopItemResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.ShopItemList = jsonData.ContainsKey("shop_item_list") ? JsonMapper.ToObject<List<ShopItemContainer>>(jsonData["shop_item_list"].ToJson()) : null;
            temp.ShopCardList = jsonData.ContainsKey("shop_card_list") ? JsonMapper.ToObject<List<ShopCardContainer>>(jsonData["shop_card_list"].ToJson()) : null;
            temp.ShopSaleMode = (int)jsonData.GetValueOrDefault("shop_sale_mode");
            return temp;
        }

        public static string ToJson(this GetUserBadgeListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads user_badge_list and user_card_list, with no rescode.
        /// </summary>
        public static GetUserBadgeListResponse Create(this JsonData jsonData, GetUserBadgeListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetUserBadgeListResponse();
            temp.UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>(jsonData["user_badge_list"].ToJson()) : null;
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this CompositionBadgeResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Badge composition: rescode and max_num, then four lists for badge items, cards, badges
        /// and items.
        /// </summary>
        public static CompositionBadgeResponse Create(this JsonData jsonData, CompositionBadgeResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CompositionBadgeResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.MaxNum = (int)jsonData.GetValueOrDefault("max_num");
            temp.BadgeItemList = jsonData.ContainsKey("badge_item_list") ? JsonMapper.ToObject<List<BadgeItemContainer>>(jsonData["badge_item_list"].ToJson()) : null;
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>(jsonData["user_badge_list"].ToJson()) : null;
            temp.UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["user_item_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this EquipBadgeResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, user_card_list and user_badge_list.
        /// </summary>
        public static EquipBadgeResponse Create(this JsonData jsonData, EquipBadgeResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new EquipBadgeResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>(jsonData["user_badge_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this EquipBadgeMultiResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Makes the same three reads as EquipBadgeResponse.
        /// </summary>
        public static EquipBadgeMultiResponse Create(this JsonData jsonData, EquipBadgeMultiResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new EquipBadgeMultiResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>(jsonData["user_badge_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this UpdateBadgeLockResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Makes the same int is_lock read as UpdateCardLockResponse, for badges.
        /// </summary>
        public static UpdateBadgeLockResponse Create(this JsonData jsonData, UpdateBadgeLockResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateBadgeLockResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.IsLock = (int)jsonData.GetValueOrDefault("is_lock");
            return temp;
        }

        public static string ToJson(this PayoutBadgeResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, user_badge_list, then money. The order of the reads does not matter,
        /// since each key is looked up independently.
        /// </summary>
        public static PayoutBadgeResponse Create(this JsonData jsonData, PayoutBadgeResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new PayoutBadgeResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>(jsonData["user_badge_list"].ToJson()) : null;
            temp.Money = (int)jsonData.GetValueOrDefault("money");
            return temp;
        }

        public static string ToJson(this GetBadgeCompositionItemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads max_num and badge_item_list, without rescode.
        /// </summary>
        public static GetBadgeCompositionItemResponse Create(this JsonData jsonData, GetBadgeCompositionItemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetBadgeCompositionItemResponse();
            temp.MaxNum = (int)jsonData.GetValueOrDefault("max_num");
            temp.BadgeItemList = jsonData.ContainsKey("badge_item_list") ? JsonMapper.ToObject<List<BadgeItemContainer>>(jsonData["badge_item_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetCampaignListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads invited_code as text and campaign_list.
        /// </summary>
        public static GetCampaignListResponse Create(this JsonData jsonData, GetCampaignListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetCampaignListResponse();
            temp.InvitedCode = (string)jsonData.GetValueOrDefault("invited_code");
            temp.CampaignList = jsonData.ContainsKey("campaign_list") ? JsonMapper.ToObject<List<CampaignContainer>>(jsonData["campaign_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this UseSerialCodeResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and campaign_list, with the same element type as GetCampaignListResponse.
        /// </summary>
        public static UseSerialCodeResponse Create(this JsonData jsonData, UseSerialCodeResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UseSerialCodeResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.CampaignList = jsonData.ContainsKey("campaign_list") ? JsonMapper.ToObject<List<CampaignContainer>>(jsonData["campaign_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetFavoriteUserListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only user_list.
        /// </summary>
        public static GetFavoriteUserListResponse Create(this JsonData jsonData, GetFavoriteUserListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetFavoriteUserListResponse();
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this AddFavoriteUserResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and the updated user_list. The remove and blacklist replies that follow
        /// all read exactly one or both of these two keys.
        /// </summary>
        public static AddFavoriteUserResponse Create(this JsonData jsonData, AddFavoriteUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new AddFavoriteUserResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this RemoveFavoriteUserResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static RemoveFavoriteUserResponse Create(this JsonData jsonData, RemoveFavoriteUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RemoveFavoriteUserResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetBlacklistUserListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Same single user_list read as GetFavoriteUserListResponse.
        /// </summary>
        public static GetBlacklistUserListResponse Create(this JsonData jsonData, GetBlacklistUserListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetBlacklistUserListResponse();
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this AddBlacklistUserResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static AddBlacklistUserResponse Create(this JsonData jsonData, AddBlacklistUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new AddBlacklistUserResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this RemoveBlacklistUserResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static RemoveBlacklistUserResponse Create(this JsonData jsonData, RemoveBlacklistUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RemoveBlacklistUserResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetUserTrophyListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only trophy_list of UserTrophyContainer.
        /// </summary>
        public static GetUserTrophyListResponse Create(this JsonData jsonData, GetUserTrophyListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetUserTrophyListResponse();
            temp.TrophyList = jsonData.ContainsKey("trophy_list") ? JsonMapper.ToObject<List<UserTrophyContainer>>(jsonData["trophy_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetUserTrophyRewardResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, reward_name text and trophy_list.
        /// </summary>
        public static GetUserTrophyRewardResponse Create(this JsonData jsonData, GetUserTrophyRewardResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetUserTrophyRewardResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.RewardName = (string)jsonData.GetValueOrDefault("reward_name");
            temp.TrophyList = jsonData.ContainsKey("trophy_list") ? JsonMapper.ToObject<List<UserTrophyContainer>>(jsonData["trophy_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetUserChangeIdResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and change_id, with change_id read as a string.
        /// </summary>
        public static GetUserChangeIdResponse Create(this JsonData jsonData, GetUserChangeIdResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetUserChangeIdResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ChangeId = (string)jsonData.GetValueOrDefault("change_id");
            return temp;
        }

        public static string ToJson(this SetUserChangePassResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// change_limit is read as a string, not as a number.
        /// </summary>
        public static SetUserChangePassResponse Create(this JsonData jsonData, SetUserChangePassResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetUserChangePassResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ChangeLimit = (string)jsonData.GetValueOrDefault("change_limit");
            return temp;
        }

        public static string ToJson(this DoUserChangeResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// account_id is cast to long here, whereas RegistUserResponse reads the same key as a
        /// string. A payload must match the cast used by whichever overload parses it.
        /// </summary>
        public static DoUserChangeResponse Create(this JsonData jsonData, DoUserChangeResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new DoUserChangeResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.AccountId = (long)jsonData.GetValueOrDefault("account_id");
            return temp;
        }

        public static string ToJson(this GetDownloadUrlListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only url_list. GetDownloadUrlListExResponse and GetFirstDownloadUrlListResponse
        /// below read the same single key.
        /// </summary>
        public static GetDownloadUrlListResponse Create(this JsonData jsonData, GetDownloadUrlListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetDownloadUrlListResponse();
            temp.UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetDownloadUrlListExResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static GetDownloadUrlListExResponse Create(this JsonData jsonData, GetDownloadUrlListExResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetDownloadUrlListExResponse();
            temp.UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetFirstDownloadUrlListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static GetFirstDownloadUrlListResponse Create(this JsonData jsonData, GetFirstDownloadUrlListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetFirstDownloadUrlListResponse();
            temp.UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this CreateClanResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static CreateClanResponse Create(this JsonData jsonData, CreateClanResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CreateClanResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetClanResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Clan screen: rescode, gj_amount and num_new_clan_emblem as ints, and six lists from clan
        /// through layout_clan.
        /// </summary>
        public static GetClanResponse Create(this JsonData jsonData, GetClanResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetClanResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Clan = jsonData.ContainsKey("clan") ? JsonMapper.ToObject<List<ClanContainer>>(jsonData["clan"].ToJson()) : null;
            temp.EquipList = jsonData.ContainsKey("equip_list") ? JsonMapper.ToObject<List<ClanEquipContainer>>(jsonData["equip_list"].ToJson()) : null;
            temp.MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null;
            temp.GjAmount = (int)jsonData.GetValueOrDefault("gj_amount");
            temp.GvgInfo = jsonData.ContainsKey("gvg_info") ? JsonMapper.ToObject<List<GvgInfoContainer>>(jsonData["gvg_info"].ToJson()) : null;
            // gvg_info and gvg_result have different element types, GvgInfoContainer and
            // GvgResultContainer.
            temp.GvgResult = jsonData.ContainsKey("gvg_result") ? JsonMapper.ToObject<List<GvgResultContainer>>(jsonData["gvg_result"].ToJson()) : null;
            temp.LayoutClan = jsonData.ContainsKey("layout_clan") ? JsonMapper.ToObject<List<LayoutClanTopContainer>>(jsonData["layout_clan"].ToJson()) : null;
            temp.NumNewClanEmblem = (int)jsonData.GetValueOrDefault("num_new_clan_emblem");
            return temp;
        }

        public static string ToJson(this GetClanInfoResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// clan_info is parsed as a list of ClanListContainer, the element type the recruit and
        /// scout clan lists use.
        /// </summary>
        public static GetClanInfoResponse Create(this JsonData jsonData, GetClanInfoResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetClanInfoResponse();
            temp.ClanInfo = jsonData.ContainsKey("clan_info") ? JsonMapper.ToObject<List<ClanListContainer>>(jsonData["clan_info"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetClanBaseResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only the clan_base list.
        /// </summary>
        public static GetClanBaseResponse Create(this JsonData jsonData, GetClanBaseResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetClanBaseResponse();
            temp.ClanBase = jsonData.ContainsKey("clan_base") ? JsonMapper.ToObject<List<ClanBaseContainer>>(jsonData["clan_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetClanEquipResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads equip_list and gj_amount, with no rescode.
        /// </summary>
        public static GetClanEquipResponse Create(this JsonData jsonData, GetClanEquipResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetClanEquipResponse();
            temp.EquipList = jsonData.ContainsKey("equip_list") ? JsonMapper.ToObject<List<ClanEquipContainer>>(jsonData["equip_list"].ToJson()) : null;
            temp.GjAmount = (int)jsonData.GetValueOrDefault("gj_amount");
            return temp;
        }

        public static string ToJson(this ContributionClanEquipResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, the updated equip_list and gj_amount.
        /// </summary>
        public static ContributionClanEquipResponse Create(this JsonData jsonData, ContributionClanEquipResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ContributionClanEquipResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.EquipList = jsonData.ContainsKey("equip_list") ? JsonMapper.ToObject<List<ClanEquipContainer>>(jsonData["equip_list"].ToJson()) : null;
            temp.GjAmount = (int)jsonData.GetValueOrDefault("gj_amount");
            return temp;
        }

        public static string ToJson(this UpdateClanNameResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// This reply and the next five clan update replies, through the battle schedule, read only
        /// rescode.
        /// </summary>
        public static UpdateClanNameResponse Create(this JsonData jsonData, UpdateClanNameResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateClanNameResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this UpdateClanProfileResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static UpdateClanProfileResponse Create(this JsonData jsonData, UpdateClanProfileResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateClanProfileResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this UpdateClanMemoResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static UpdateClanMemoResponse Create(this JsonData jsonData, UpdateClanMemoResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateClanMemoResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this UpdateClanPlanResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static UpdateClanPlanResponse Create(this JsonData jsonData, UpdateClanPlanResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateClanPlanResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this UpdateClanAddLimitResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static UpdateClanAddLimitResponse Create(this JsonData jsonData, UpdateClanAddLimitResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateClanAddLimitResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this UpdateClanBattleScheduleResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static UpdateClanBattleScheduleResponse Create(this JsonData jsonData, UpdateClanBattleScheduleResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateClanBattleScheduleResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetClanMemberResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads member_list, plus lock_time and unlock_time as longs.
        /// </summary>
        public static GetClanMemberResponse Create(this JsonData jsonData, GetClanMemberResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetClanMemberResponse();
            temp.MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null;
            temp.LockTime = (long)jsonData.GetValueOrDefault("lock_time");
            temp.UnlockTime = (long)jsonData.GetValueOrDefault("unlock_time");
            return temp;
        }

        public static string ToJson(this GetOtherClanMemberResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only member_list.
        /// </summary>
        public static GetOtherClanMemberResponse Create(this JsonData jsonData, GetOtherClanMemberResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetOtherClanMemberResponse();
            temp.MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this UpdateClanMemberJobResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and member_list.
        /// </summary>
        public static UpdateClanMemberJobResponse Create(this JsonData jsonData, UpdateClanMemberJobResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateClanMemberJobResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetRecruitClanListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads clan_list as a list of ClanListContainer.
        /// </summary>
        public static GetRecruitClanListResponse Create(this JsonData jsonData, GetRecruitClanListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetRecruitClanListResponse();
            temp.ClanList = jsonData.ContainsKey("clan_list") ? JsonMapper.ToObject<List<ClanListContainer>>(jsonData["clan_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this AddRecruitUserResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static AddRecruitUserResponse Create(this JsonData jsonData, AddRecruitUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new AddRecruitUserResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetRecruitUserListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// user_list here holds ClanRecruitUserListContainer elements, not the UserListContainer
        /// elements used by the friend replies.
        /// </summary>
        public static GetRecruitUserListResponse Create(this JsonData jsonData, GetRecruitUserListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetRecruitUserListResponse();
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<ClanRecruitUserListContainer>>(jsonData["user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this AnswerRecruitResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static AnswerRecruitResponse Create(this JsonData jsonData, AnswerRecruitResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new AnswerRecruitResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this AddScoutUserResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static AddScoutUserResponse Create(this JsonData jsonData, AddScoutUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new AddScoutUserResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetScoutUserListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// user_list here holds ClanScoutUserListContainer elements.
        /// </summary>
        public static GetScoutUserListResponse Create(this JsonData jsonData, GetScoutUserListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetScoutUserListResponse();
            temp.UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<ClanScoutUserListContainer>>(jsonData["user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this DoScoutUserResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static DoScoutUserResponse Create(this JsonData jsonData, DoScoutUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new DoScoutUserResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetScoutClanListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads clan_list with the same element type as GetRecruitClanListResponse.
        /// </summary>
        public static GetScoutClanListResponse Create(this JsonData jsonData, GetScoutClanListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetScoutClanListResponse();
            temp.ClanList = jsonData.ContainsKey("clan_list") ? JsonMapper.ToObject<List<ClanListContainer>>(jsonData["clan_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this AnswerScoutResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static AnswerScoutResponse Create(this JsonData jsonData, AnswerScoutResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new AnswerScoutResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this RemoveClanMemberResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and the remaining member_list.
        /// </summary>
        public static RemoveClanMemberResponse Create(this JsonData jsonData, RemoveClanMemberResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RemoveClanMemberResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this UpdateClanCpResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, and cp as a long.
        /// </summary>
        public static UpdateClanCpResponse Create(this JsonData jsonData, UpdateClanCpResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateClanCpResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Cp = (long)jsonData.GetValueOrDefault("cp");
            return temp;
        }

        public static string ToJson(this UpdateClanWinloseResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads add_win and add_lose as ints.
        /// </summary>
        public static UpdateClanWinloseResponse Create(this JsonData jsonData, UpdateClanWinloseResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateClanWinloseResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.AddWin = (int)jsonData.GetValueOrDefault("add_win");
            temp.AddLose = (int)jsonData.GetValueOrDefault("add_lose");
            return temp;
        }

        public static string ToJson(this UpdateClanPrevRankResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and prev_rank as an int.
        /// </summary>
        public static UpdateClanPrevRankResponse Create(this JsonData jsonData, UpdateClanPrevRankResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateClanPrevRankResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.PrevRank = (int)jsonData.GetValueOrDefault("prev_rank");
            return temp;
        }

        public static string ToJson(this GetGvgTopPreResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, the int is_refresh flag and attaker_list of GvgMapAttackContainer.
        /// </summary>
        public static GetGvgTopPreResponse Create(this JsonData jsonData, GetGvgTopPreResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetGvgTopPreResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.IsRefresh = (int)jsonData.GetValueOrDefault("is_refresh");
            temp.AttakerList = jsonData.ContainsKey("attaker_list") ? JsonMapper.ToObject<List<GvgMapAttackContainer>>(jsonData["attaker_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetGvgTopExResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// GvG top: position, status, ap and max_ap, boost_sp, combo_count and week are ints, and
        /// gvg_rest_time is a long. It also reads map and schedule lists, plus attack_ap_str and
        /// attack_ap.
        /// </summary>
        public static GetGvgTopExResponse Create(this JsonData jsonData, GetGvgTopExResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetGvgTopExResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Position = (int)jsonData.GetValueOrDefault("position");
            temp.GvgStatus = (int)jsonData.GetValueOrDefault("gvg_status");
            // gvg_rest_time is cast to long while the status fields around it are ints.
            temp.GvgRestTime = (long)jsonData.GetValueOrDefault("gvg_rest_time");
            temp.Ap = (int)jsonData.GetValueOrDefault("ap");
            temp.MaxAp = (int)jsonData.GetValueOrDefault("max_ap");
            temp.GvgMapList = jsonData.ContainsKey("gvg_map_list") ? JsonMapper.ToObject<List<GvgMapContainer>>(jsonData["gvg_map_list"].ToJson()) : null;
            temp.GvgScheduleList = jsonData.ContainsKey("gvg_schedule_list") ? JsonMapper.ToObject<List<GvgScheduleContainer>>(jsonData["gvg_schedule_list"].ToJson()) : null;
            temp.BoostSp = (int)jsonData.GetValueOrDefault("boost_sp");
            temp.ComboCount = (int)jsonData.GetValueOrDefault("combo_count");
            // attack_ap_str is parsed as strings and attack_ap as ints. They are separate keys, so
            // nothing in this method keeps their lengths equal.
            temp.AttackApStr = jsonData.ContainsKey("attack_ap_str") ? JsonMapper.ToObject<List<string>>(jsonData["attack_ap_str"].ToJson()) : null;
            temp.AttackAp = jsonData.ContainsKey("attack_ap") ? JsonMapper.ToObject<List<int>>(jsonData["attack_ap"].ToJson()) : null;
            temp.Week = (int)jsonData.GetValueOrDefault("week");
            return temp;
        }

        public static string ToJson(this StartGvgQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// GvG quest start. It reads like StartQuestResponse but adds gvg_rescode, clan-member
        /// cards, enemy clan equipment, chat_id as a long and battle_message; it has none of the
        /// get_ reward counters.
        /// </summary>
        public static StartGvgQuestResponse Create(this JsonData jsonData, StartGvgQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new StartGvgQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.GvgRescode = (int)jsonData.GetValueOrDefault("gvg_rescode");
            temp.Quest = jsonData.ContainsKey("quest") ? JsonMapper.ToObject<List<DbResQuest>>(jsonData["quest"].ToJson()) : null;
            temp.MapXml = (string)jsonData.GetValueOrDefault("map_xml");
            temp.FormationXml = (string)jsonData.GetValueOrDefault("formation_xml");
            temp.QuestCardList = jsonData.ContainsKey("quest_card_list") ? JsonMapper.ToObject<List<UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null;
            temp.ClanMemberCardList = jsonData.ContainsKey("clan_member_card_list") ? JsonMapper.ToObject<List<ClanMemberBattleCardContainer>>(jsonData["clan_member_card_list"].ToJson()) : null;
            temp.QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["quest_deck_list"].ToJson()) : null;
            temp.ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null;
            // enemy_clan_equip_list uses the same ClanEquipBattleContainer element type as
            // clan_equip_list above it.
            temp.EnemyClanEquipList = jsonData.ContainsKey("enemy_clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["enemy_clan_equip_list"].ToJson()) : null;
            temp.QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? JsonMapper.ToObject<List<EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null;
            temp.QuestBossList = jsonData.ContainsKey("quest_boss_list") ? JsonMapper.ToObject<List<BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.ChatId = (long)jsonData.GetValueOrDefault("chat_id");
            temp.BattleMessage = jsonData.ContainsKey("battle_message") ? JsonMapper.ToObject<List<BattleMessageContainer>>(jsonData["battle_message"].ToJson()) : null;
            temp.CollaborationType = (int)jsonData.GetValueOrDefault("collaboration_type");
            return temp;
        }

        public static string ToJson(this ClearGvgQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// GvG clear. It reads status and map state as GetGvgTopExResponse does, plus the point
        /// ints (point_base, time_bonus, combo_bonus, gvg_point and bring_point) and the action and
        /// is_bring values.
        /// </summary>
        public static ClearGvgQuestResponse Create(this JsonData jsonData, ClearGvgQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ClearGvgQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.GvgRescode = (int)jsonData.GetValueOrDefault("gvg_rescode");
            temp.GvgStatus = (int)jsonData.GetValueOrDefault("gvg_status");
            temp.GvgRestTime = (long)jsonData.GetValueOrDefault("gvg_rest_time");
            temp.Ap = (int)jsonData.GetValueOrDefault("ap");
            temp.MaxAp = (int)jsonData.GetValueOrDefault("max_ap");
            temp.GvgMapList = jsonData.ContainsKey("gvg_map_list") ? JsonMapper.ToObject<List<GvgMapContainer>>(jsonData["gvg_map_list"].ToJson()) : null;
            temp.GvgScheduleList = jsonData.ContainsKey("gvg_schedule_list") ? JsonMapper.ToObject<List<GvgScheduleContainer>>(jsonData["gvg_schedule_list"].ToJson()) : null;
            temp.BoostSp = (int)jsonData.GetValueOrDefault("boost_sp");
            temp.PointBase = (int)jsonData.GetValueOrDefault("point_base");
            temp.TimeBonus = (int)jsonData.GetValueOrDefault("time_bonus");
            temp.ComboBonus = (int)jsonData.GetValueOrDefault("combo_bonus");
            temp.Action = (int)jsonData.GetValueOrDefault("action");
            temp.IsBring = (int)jsonData.GetValueOrDefault("is_bring");
            temp.GvgPoint = (int)jsonData.GetValueOrDefault("gvg_point");
            temp.BringPoint = (int)jsonData.GetValueOrDefault("bring_point");
            return temp;
        }

        public static string ToJson(this CheerForGvgResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, boost_sp and ap.
        /// </summary>
        public static CheerForGvgResponse Create(this JsonData jsonData, CheerForGvgResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CheerForGvgResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.BoostSp = (int)jsonData.GetValueOrDefault("boost_sp");
            temp.Ap = (int)jsonData.GetValueOrDefault("ap");
            return temp;
        }

        public static string ToJson(this CheerForGvgMultiResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Makes the same three reads as CheerForGvgResponse.
        /// </summary>
        public static CheerForGvgMultiResponse Create(this JsonData jsonData, CheerForGvgMultiResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CheerForGvgMultiResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.BoostSp = (int)jsonData.GetValueOrDefault("boost_sp");
            temp.Ap = (int)jsonData.GetValueOrDefault("ap");
            return temp;
        }

        public static string ToJson(this GetGvgQuestSupporterListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and gvg_support_user_list.
        /// </summary>
        public static GetGvgQuestSupporterListResponse Create(this JsonData jsonData, GetGvgQuestSupporterListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetGvgQuestSupporterListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.GvgSupportUserList = jsonData.ContainsKey("gvg_support_user_list") ? JsonMapper.ToObject<List<GvgSupportUserListContainer>>(jsonData["gvg_support_user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this AnswerForGvgSupportResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, get_money, get_ticket and user_base.
        /// </summary>
        public static AnswerForGvgSupportResponse Create(this JsonData jsonData, AnswerForGvgSupportResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new AnswerForGvgSupportResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.GetMoney = (int)jsonData.GetValueOrDefault("get_money");
            temp.GetTicket = (int)jsonData.GetValueOrDefault("get_ticket");
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetGvgSupportAnswerResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// last_check_date arrives as a string. user_id_list is parsed as a list of
        /// GvgSupportAnswerListContainer objects.
        /// </summary>
        public static GetGvgSupportAnswerResponse Create(this JsonData jsonData, GetGvgSupportAnswerResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetGvgSupportAnswerResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.LastCheckDate = (string)jsonData.GetValueOrDefault("last_check_date");
            temp.UserIdList = jsonData.ContainsKey("user_id_list") ? JsonMapper.ToObject<List<GvgSupportAnswerListContainer>>(jsonData["user_id_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetGvgTodayScheduleResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and the schedule list.
        /// </summary>
        public static GetGvgTodayScheduleResponse Create(this JsonData jsonData, GetGvgTodayScheduleResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetGvgTodayScheduleResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Schedule = jsonData.ContainsKey("schedule") ? JsonMapper.ToObject<List<GvgTodayScheduleListContainer>>(jsonData["schedule"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this SetGvgDeckResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static SetGvgDeckResponse Create(this JsonData jsonData, SetGvgDeckResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetGvgDeckResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this SetGvgMessageResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static SetGvgMessageResponse Create(this JsonData jsonData, SetGvgMessageResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetGvgMessageResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetWorldCityResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only world_city_list.
        /// </summary>
        public static GetWorldCityResponse Create(this JsonData jsonData, GetWorldCityResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetWorldCityResponse();
            temp.WorldCityList = jsonData.ContainsKey("world_city_list") ? JsonMapper.ToObject<List<WorldCityContainer>>(jsonData["world_city_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetWorldAreaResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only world_area_list.
        /// </summary>
        public static GetWorldAreaResponse Create(this JsonData jsonData, GetWorldAreaResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetWorldAreaResponse();
            temp.WorldAreaList = jsonData.ContainsKey("world_area_list") ? JsonMapper.ToObject<List<WorldAreaContainer>>(jsonData["world_area_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetWorldQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads quest_list_normal and quest_list_hard, both lists of QuestDataContainer.
        /// </summary>
        public static GetWorldQuestResponse Create(this JsonData jsonData, GetWorldQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetWorldQuestResponse();
            temp.QuestListNormal = jsonData.ContainsKey("quest_list_normal") ? JsonMapper.ToObject<List<QuestDataContainer>>(jsonData["quest_list_normal"].ToJson()) : null;
            temp.QuestListHard = jsonData.ContainsKey("quest_list_hard") ? JsonMapper.ToObject<List<QuestDataContainer>>(jsonData["quest_list_hard"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetDailyQuestTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads quest_list of EventQuestContainer.
        /// </summary>
        public static GetDailyQuestTopResponse Create(this JsonData jsonData, GetDailyQuestTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetDailyQuestTopResponse();
            temp.QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["quest_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetStoryEventTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Story event top. The point counters (current, get, double and triple boost, and sp unit)
        /// plus gacha_id and gacha_type are ints; text_1 and text_2 are strings; deco_url is a
        /// string list; the reward and info lists are typed.
        /// </summary>
        public static GetStoryEventTopResponse Create(this JsonData jsonData, GetStoryEventTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetStoryEventTopResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.CurrentPoint = (int)jsonData.GetValueOrDefault("current_point");
            temp.GetPoint = (int)jsonData.GetValueOrDefault("get_point");
            temp.GetPointBoostDouble = (int)jsonData.GetValueOrDefault("get_point_boost_double");
            temp.GetPointBoostTriple = (int)jsonData.GetValueOrDefault("get_point_boost_triple");
            temp.GetPointSpUnit = (int)jsonData.GetValueOrDefault("get_point_sp_unit");
            temp.GetRewardList = jsonData.ContainsKey("get_reward_list") ? JsonMapper.ToObject<List<StoryEventPointRewardContainer>>(jsonData["get_reward_list"].ToJson()) : null;
            // get_reward_list and next_reward share StoryEventPointRewardContainer and differ only
            // by key.
            temp.NextReward = jsonData.ContainsKey("next_reward") ? JsonMapper.ToObject<List<StoryEventPointRewardContainer>>(jsonData["next_reward"].ToJson()) : null;
            temp.Text1 = (string)jsonData.GetValueOrDefault("text_1");
            temp.Text2 = (string)jsonData.GetValueOrDefault("text_2");
            temp.DecoUrl = jsonData.ContainsKey("deco_url") ? JsonMapper.ToObject<List<string>>(jsonData["deco_url"].ToJson()) : null;
            temp.GachaId = (int)jsonData.GetValueOrDefault("gacha_id");
            temp.GachaType = (int)jsonData.GetValueOrDefault("gacha_type");
            temp.StoryEventInfo = jsonData.ContainsKey("story_event_info") ? JsonMapper.ToObject<List<StoryEventInfoContainer>>(jsonData["story_event_info"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetRaidTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Raid top: kill_count, the quest cost and time pairs, enable_help and three rank ints,
        /// together with the boss, user_base, reward and raid_info lists.
        /// </summary>
        public static GetRaidTopResponse Create(this JsonData jsonData, GetRaidTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetRaidTopResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.KillCount = (int)jsonData.GetValueOrDefault("kill_count");
            temp.BossList = jsonData.ContainsKey("boss_list") ? JsonMapper.ToObject<List<RaidBossContainer>>(jsonData["boss_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            // get_reward and next_reward here hold PresentContainer elements, unlike the reward
            // keys in the story event reply.
            temp.GetReward = jsonData.ContainsKey("get_reward") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["get_reward"].ToJson()) : null;
            temp.NextReward = jsonData.ContainsKey("next_reward") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["next_reward"].ToJson()) : null;
            temp.QuestCost = (int)jsonData.GetValueOrDefault("quest_cost");
            temp.QuestCostSp = (int)jsonData.GetValueOrDefault("quest_cost_sp");
            temp.QuestTime = (int)jsonData.GetValueOrDefault("quest_time");
            temp.QuestTimeSp = (int)jsonData.GetValueOrDefault("quest_time_sp");
            temp.EnableHelp = (int)jsonData.GetValueOrDefault("enable_help");
            temp.RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null;
            temp.TotalRank = (int)jsonData.GetValueOrDefault("total_rank");
            temp.MaxRank = (int)jsonData.GetValueOrDefault("max_rank");
            temp.ClanRank = (int)jsonData.GetValueOrDefault("clan_rank");
            return temp;
        }

        public static string ToJson(this GetRaidPrologueResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, raid_info and quest_list.
        /// </summary>
        public static GetRaidPrologueResponse Create(this JsonData jsonData, GetRaidPrologueResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetRaidPrologueResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null;
            temp.QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["quest_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this StartRaidQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Raid quest start. It makes every StartQuestResponse read, and adds raid_rescode, the
        /// quest_card_boost list and damage as an int.
        /// </summary>
        public static StartRaidQuestResponse Create(this JsonData jsonData, StartRaidQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new StartRaidQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.RaidRescode = (int)jsonData.GetValueOrDefault("raid_rescode");
            temp.Quest = jsonData.ContainsKey("quest") ? JsonMapper.ToObject<List<DbResQuest>>(jsonData["quest"].ToJson()) : null;
            temp.MapXml = (string)jsonData.GetValueOrDefault("map_xml");
            temp.FormationXml = (string)jsonData.GetValueOrDefault("formation_xml");
            temp.QuestCardList = jsonData.ContainsKey("quest_card_list") ? JsonMapper.ToObject<List<UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null;
            temp.QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["quest_deck_list"].ToJson()) : null;
            temp.ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null;
            temp.QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? JsonMapper.ToObject<List<EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null;
            temp.QuestBossList = jsonData.ContainsKey("quest_boss_list") ? JsonMapper.ToObject<List<BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null;
            temp.GetExp = (int)jsonData.GetValueOrDefault("get_exp");
            temp.GetMoney = (int)jsonData.GetValueOrDefault("get_money");
            temp.GetOrb = (int)jsonData.GetValueOrDefault("get_orb");
            temp.GetAp = (int)jsonData.GetValueOrDefault("get_ap");
            temp.GetJuel = (int)jsonData.GetValueOrDefault("get_juel");
            temp.GetTicket = (int)jsonData.GetValueOrDefault("get_ticket");
            temp.QuestItemList = jsonData.ContainsKey("quest_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["quest_item_list"].ToJson()) : null;
            temp.QuestBadgeList = jsonData.ContainsKey("quest_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>(jsonData["quest_badge_list"].ToJson()) : null;
            temp.QuestGetCardList = jsonData.ContainsKey("quest_get_card_list") ? JsonMapper.ToObject<List<MasterCardContainer>>(jsonData["quest_get_card_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.QuestCardBoost = jsonData.ContainsKey("quest_card_boost") ? JsonMapper.ToObject<List<UserCardBoostContainer>>(jsonData["quest_card_boost"].ToJson()) : null;
            temp.Damage = (int)jsonData.GetValueOrDefault("damage");
            temp.CollaborationType = (int)jsonData.GetValueOrDefault("collaboration_type");
            return temp;
        }

        public static string ToJson(this ClearRaidQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Raid clear. It makes the ClearQuestResponse reads except is_encount_raid, plus
        /// raid_rescode. novel is again cast to bool.
        /// </summary>
        public static ClearRaidQuestResponse Create(this JsonData jsonData, ClearRaidQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ClearRaidQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.RaidRescode = (int)jsonData.GetValueOrDefault("raid_rescode");
            temp.LvUpUser = jsonData.ContainsKey("lv_up_user") ? JsonMapper.ToObject<List<QuestLvUpUserContainer>>(jsonData["lv_up_user"].ToJson()) : null;
            temp.LvUpCardList = jsonData.ContainsKey("lv_up_card_list") ? JsonMapper.ToObject<List<QuestLvUpCardContainer>>(jsonData["lv_up_card_list"].ToJson()) : null;
            temp.LvUpDeckList = jsonData.ContainsKey("lv_up_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["lv_up_deck_list"].ToJson()) : null;
            temp.TimebonusMoney = (int)jsonData.GetValueOrDefault("timebonus_money");
            temp.TimebonusOrb = (int)jsonData.GetValueOrDefault("timebonus_orb");
            temp.Novel = (bool)jsonData.GetValueOrDefault("novel");
            temp.NovelId = (string)jsonData.GetValueOrDefault("novel_id");
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this SendHelpForRaidResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and num_send.
        /// </summary>
        public static SendHelpForRaidResponse Create(this JsonData jsonData, SendHelpForRaidResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SendHelpForRaidResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.NumSend = (int)jsonData.GetValueOrDefault("num_send");
            return temp;
        }

        public static string ToJson(this UpdateRaidResultResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static UpdateRaidResultResponse Create(this JsonData jsonData, UpdateRaidResultResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateRaidResultResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this RestTpResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, raid_info and juel.
        /// </summary>
        public static RestTpResponse Create(this JsonData jsonData, RestTpResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RestTpResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null;
            temp.Juel = (int)jsonData.GetValueOrDefault("juel");
            return temp;
        }

        public static string ToJson(this GetMusouTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Musou top. boss_list here holds MusouQuestContainer, not the RaidBossContainer used in
        /// the raid top. It also reads rewards, musou_info and the total and daily ranks.
        /// </summary>
        public static GetMusouTopResponse Create(this JsonData jsonData, GetMusouTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetMusouTopResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.KillCount = (int)jsonData.GetValueOrDefault("kill_count");
            temp.BossList = jsonData.ContainsKey("boss_list") ? JsonMapper.ToObject<List<MusouQuestContainer>>(jsonData["boss_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.GetReward = jsonData.ContainsKey("get_reward") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["get_reward"].ToJson()) : null;
            temp.NextReward = jsonData.ContainsKey("next_reward") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["next_reward"].ToJson()) : null;
            temp.MusouInfo = jsonData.ContainsKey("musou_info") ? JsonMapper.ToObject<List<MusouInfoContainer>>(jsonData["musou_info"].ToJson()) : null;
            temp.TotalRank = (int)jsonData.GetValueOrDefault("total_rank");
            temp.DailyRank = (int)jsonData.GetValueOrDefault("daily_rank");
            return temp;
        }

        public static string ToJson(this StartMusouQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Musou start. It makes a subset of the quest-start reads, with only get_money and get_orb
        /// as counters, and adds musou_rescode, help_member_card_list and quest_card_boost.
        /// </summary>
        public static StartMusouQuestResponse Create(this JsonData jsonData, StartMusouQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new StartMusouQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.MusouRescode = (int)jsonData.GetValueOrDefault("musou_rescode");
            temp.Quest = jsonData.ContainsKey("quest") ? JsonMapper.ToObject<List<DbResQuest>>(jsonData["quest"].ToJson()) : null;
            temp.MapXml = (string)jsonData.GetValueOrDefault("map_xml");
            temp.FormationXml = (string)jsonData.GetValueOrDefault("formation_xml");
            temp.QuestCardList = jsonData.ContainsKey("quest_card_list") ? JsonMapper.ToObject<List<UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null;
            temp.QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["quest_deck_list"].ToJson()) : null;
            temp.ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null;
            temp.QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? JsonMapper.ToObject<List<EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null;
            temp.QuestBossList = jsonData.ContainsKey("quest_boss_list") ? JsonMapper.ToObject<List<BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null;
            temp.GetMoney = (int)jsonData.GetValueOrDefault("get_money");
            temp.GetOrb = (int)jsonData.GetValueOrDefault("get_orb");
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.CollaborationType = (int)jsonData.GetValueOrDefault("collaboration_type");
            temp.HelpMemberCardList = jsonData.ContainsKey("help_member_card_list") ? JsonMapper.ToObject<List<HelpMemberBattleCardContainer>>(jsonData["help_member_card_list"].ToJson()) : null;
            temp.QuestCardBoost = jsonData.ContainsKey("quest_card_boost") ? JsonMapper.ToObject<List<UserCardBoostContainer>>(jsonData["quest_card_boost"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this ClearMusouQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Musou clear: rescode, musou_rescode, rare_bonus, stage_bonus and kill_count, then the
        /// user_base, card and deck lists.
        /// </summary>
        public static ClearMusouQuestResponse Create(this JsonData jsonData, ClearMusouQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ClearMusouQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.MusouRescode = (int)jsonData.GetValueOrDefault("musou_rescode");
            temp.RareBonus = (int)jsonData.GetValueOrDefault("rare_bonus");
            temp.StageBonus = (int)jsonData.GetValueOrDefault("stage_bonus");
            temp.KillCount = (int)jsonData.GetValueOrDefault("kill_count");
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            temp.UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
            temp.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this RestBpResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// BP rest: five ints (rescode, num_free_rest, is_free, bp and max_bp),
        /// free_rest_reset_time as a long, and user_base.
        /// </summary>
        public static RestBpResponse Create(this JsonData jsonData, RestBpResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RestBpResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.NumFreeRest = (int)jsonData.GetValueOrDefault("num_free_rest");
            temp.IsFree = (int)jsonData.GetValueOrDefault("is_free");
            temp.Bp = (int)jsonData.GetValueOrDefault("bp");
            temp.MaxBp = (int)jsonData.GetValueOrDefault("max_bp");
            temp.FreeRestResetTime = (long)jsonData.GetValueOrDefault("free_rest_reset_time");
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetCardQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, quest_list of QuestDataContainer, and require_msg and reward_msg as text.
        /// </summary>
        public static GetCardQuestResponse Create(this JsonData jsonData, GetCardQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetCardQuestResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<QuestDataContainer>>(jsonData["quest_list"].ToJson()) : null;
            temp.RequireMsg = (string)jsonData.GetValueOrDefault("require_msg");
            temp.RewardMsg = (string)jsonData.GetValueOrDefault("reward_msg");
            return temp;
        }

        public static string ToJson(this GetCardQuestListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// quest_list here holds CardQuestContainer, another case where the same key maps to a
        /// different element type depending on which response is parsed.
        /// </summary>
        public static GetCardQuestListResponse Create(this JsonData jsonData, GetCardQuestListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetCardQuestListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<CardQuestContainer>>(jsonData["quest_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this SendFlagResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and msg.
        /// </summary>
        public static SendFlagResponse Create(this JsonData jsonData, SendFlagResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SendFlagResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Msg = (string)jsonData.GetValueOrDefault("msg");
            return temp;
        }

        public static string ToJson(this GetUserEmblemListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Own emblems: the normal and event lists, their new counts as ints, and the emblem
        /// effects.
        /// </summary>
        public static GetUserEmblemListResponse Create(this JsonData jsonData, GetUserEmblemListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetUserEmblemListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserNormalEmblemList = jsonData.ContainsKey("user_normal_emblem_list") ? JsonMapper.ToObject<List<UserEmblemContainer>>(jsonData["user_normal_emblem_list"].ToJson()) : null;
            temp.UserEventEmblemList = jsonData.ContainsKey("user_event_emblem_list") ? JsonMapper.ToObject<List<UserEmblemContainer>>(jsonData["user_event_emblem_list"].ToJson()) : null;
            temp.UserNormalEmblemNewNum = (int)jsonData.GetValueOrDefault("user_normal_emblem_new_num");
            temp.UserEventEmblemNewNum = (int)jsonData.GetValueOrDefault("user_event_emblem_new_num");
            temp.UserEmblemEffect = jsonData.ContainsKey("user_emblem_effect") ? JsonMapper.ToObject<List<EmblemEffectContainer>>(jsonData["user_emblem_effect"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetOtherUserEmblemListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Another user's emblems: the same lists and effects, with user_emblem_id in place of the
        /// new counts.
        /// </summary>
        public static GetOtherUserEmblemListResponse Create(this JsonData jsonData, GetOtherUserEmblemListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetOtherUserEmblemListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserNormalEmblemList = jsonData.ContainsKey("user_normal_emblem_list") ? JsonMapper.ToObject<List<UserEmblemContainer>>(jsonData["user_normal_emblem_list"].ToJson()) : null;
            temp.UserEventEmblemList = jsonData.ContainsKey("user_event_emblem_list") ? JsonMapper.ToObject<List<UserEmblemContainer>>(jsonData["user_event_emblem_list"].ToJson()) : null;
            temp.UserEmblemId = (int)jsonData.GetValueOrDefault("user_emblem_id");
            temp.UserEmblemEffect = jsonData.ContainsKey("user_emblem_effect") ? JsonMapper.ToObject<List<EmblemEffectContainer>>(jsonData["user_emblem_effect"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this SetUserEmblemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and user_emblem_id.
        /// </summary>
        public static SetUserEmblemResponse Create(this JsonData jsonData, SetUserEmblemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetUserEmblemResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserEmblemId = (int)jsonData.GetValueOrDefault("user_emblem_id");
            return temp;
        }

        public static string ToJson(this UpdateNewUserEmblemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static UpdateNewUserEmblemResponse Create(this JsonData jsonData, UpdateNewUserEmblemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateNewUserEmblemResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetClanEmblemListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Clan emblems: the normal and event lists and the effects, then clan_emblem_id, is_edit,
        /// the two new counts and is_event as ints.
        /// </summary>
        public static GetClanEmblemListResponse Create(this JsonData jsonData, GetClanEmblemListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetClanEmblemListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ClanNormalEmblemList = jsonData.ContainsKey("clan_normal_emblem_list") ? JsonMapper.ToObject<List<ClanEmblemContainer>>(jsonData["clan_normal_emblem_list"].ToJson()) : null;
            temp.ClanEventEmblemList = jsonData.ContainsKey("clan_event_emblem_list") ? JsonMapper.ToObject<List<ClanEmblemContainer>>(jsonData["clan_event_emblem_list"].ToJson()) : null;
            temp.ClanEmblemEffect = jsonData.ContainsKey("clan_emblem_effect") ? JsonMapper.ToObject<List<EmblemEffectContainer>>(jsonData["clan_emblem_effect"].ToJson()) : null;
            temp.ClanEmblemId = (int)jsonData.GetValueOrDefault("clan_emblem_id");
            temp.IsEdit = (int)jsonData.GetValueOrDefault("is_edit");
            temp.ClanNormalEmblemNewNum = (int)jsonData.GetValueOrDefault("clan_normal_emblem_new_num");
            temp.ClanEventEmblemNewNum = (int)jsonData.GetValueOrDefault("clan_event_emblem_new_num");
            temp.IsEvent = (int)jsonData.GetValueOrDefault("is_event");
            return temp;
        }

        public static string ToJson(this GetOtherClanEmblemListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Another clan's emblems: the same lists, effects and id as the own-clan reply, plus
        /// is_event, without is_edit or the new counts.
        /// </summary>
        public static GetOtherClanEmblemListResponse Create(this JsonData jsonData, GetOtherClanEmblemListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetOtherClanEmblemListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ClanNormalEmblemList = jsonData.ContainsKey("clan_normal_emblem_list") ? JsonMapper.ToObject<List<ClanEmblemContainer>>(jsonData["clan_normal_emblem_list"].ToJson()) : null;
            temp.ClanEventEmblemList = jsonData.ContainsKey("clan_event_emblem_list") ? JsonMapper.ToObject<List<ClanEmblemContainer>>(jsonData["clan_event_emblem_list"].ToJson()) : null;
            temp.ClanEmblemEffect = jsonData.ContainsKey("clan_emblem_effect") ? JsonMapper.ToObject<List<EmblemEffectContainer>>(jsonData["clan_emblem_effect"].ToJson()) : null;
            temp.ClanEmblemId = (int)jsonData.GetValueOrDefault("clan_emblem_id");
            temp.IsEvent = (int)jsonData.GetValueOrDefault("is_event");
            return temp;
        }

        public static string ToJson(this SetClanEmblemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, clan_emblem_id and the refreshed clan list of ClanContainer.
        /// </summary>
        public static SetClanEmblemResponse Create(this JsonData jsonData, SetClanEmblemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetClanEmblemResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ClanEmblemId = (int)jsonData.GetValueOrDefault("clan_emblem_id");
            temp.Clan = jsonData.ContainsKey("clan") ? JsonMapper.ToObject<List<ClanContainer>>(jsonData["clan"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this UpdateNewClanEmblemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static UpdateNewClanEmblemResponse Create(this JsonData jsonData, UpdateNewClanEmblemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new UpdateNewClanEmblemResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this SetNotificationResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and the user_setting list.
        /// </summary>
        public static SetNotificationResponse Create(this JsonData jsonData, SetNotificationResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetNotificationResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserSetting = jsonData.ContainsKey("user_setting") ? JsonMapper.ToObject<List<UserSettingContainer>>(jsonData["user_setting"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this RegistPushDeviceResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static RegistPushDeviceResponse Create(this JsonData jsonData, RegistPushDeviceResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new RegistPushDeviceResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this AddTestDataResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Returns a new, unpopulated AddTestDataResponse for any object node. No temporary is
        /// kept, because no property is assigned.
        /// </summary>
        public static AddTestDataResponse Create(this JsonData jsonData, AddTestDataResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            return new AddTestDataResponse();
        }

        public static string ToJson(this AddTestBadgeDataResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Builds the badge test-data reply the same way, without reading any key.
        /// </summary>
        public static AddTestBadgeDataResponse Create(this JsonData jsonData, AddTestBadgeDataResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            return new AddTestBadgeDataResponse();
        }

        public static string ToJson(this GetDebugDataResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Debug dump: six typed lists covering master cards, user cards, items, clan equipment,
        /// quests and quest unlocks, plus user_base.
        /// </summary>
        public static GetDebugDataResponse Create(this JsonData jsonData, GetDebugDataResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetDebugDataResponse();
            temp.DebugCardList = jsonData.ContainsKey("debug_card_list") ? JsonMapper.ToObject<List<MasterCardContainer>>(jsonData["debug_card_list"].ToJson()) : null;
            temp.DebugUserCardList = jsonData.ContainsKey("debug_user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["debug_user_card_list"].ToJson()) : null;
            temp.DebugItemList = jsonData.ContainsKey("debug_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["debug_item_list"].ToJson()) : null;
            temp.DebugClanEquipList = jsonData.ContainsKey("debug_clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipContainer>>(jsonData["debug_clan_equip_list"].ToJson()) : null;
            temp.DebugQuestList = jsonData.ContainsKey("debug_quest_list") ? JsonMapper.ToObject<List<DbResQuest>>(jsonData["debug_quest_list"].ToJson()) : null;
            temp.DebugQuestUnlockList = jsonData.ContainsKey("debug_quest_unlock_list") ? JsonMapper.ToObject<List<DbResUserQuestUnlock>>(jsonData["debug_quest_unlock_list"].ToJson()) : null;
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this EditDebugDataResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static EditDebugDataResponse Create(this JsonData jsonData, EditDebugDataResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new EditDebugDataResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this CreateDummyUserResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Builds an empty CreateDummyUserResponse without reading any key.
        /// </summary>
        public static CreateDummyUserResponse Create(this JsonData jsonData, CreateDummyUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            return new CreateDummyUserResponse();
        }

        public static string ToJson(this GetPaymentItemListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only payment_item_list.
        /// </summary>
        public static GetPaymentItemListResponse Create(this JsonData jsonData, GetPaymentItemListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetPaymentItemListResponse();
            temp.PaymentItemList = jsonData.ContainsKey("payment_item_list") ? JsonMapper.ToObject<List<PaymentItemContainer>>(jsonData["payment_item_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this PaymentIOSResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and juel. PaymentAndroidResponse and PaymentAndroidRakutenResponse below
        /// read the same pair.
        /// </summary>
        public static PaymentIOSResponse Create(this JsonData jsonData, PaymentIOSResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new PaymentIOSResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Juel = (int)jsonData.GetValueOrDefault("juel");
            return temp;
        }

        public static string ToJson(this PaymentAndroidResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static PaymentAndroidResponse Create(this JsonData jsonData, PaymentAndroidResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new PaymentAndroidResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Juel = (int)jsonData.GetValueOrDefault("juel");
            return temp;
        }

        public static string ToJson(this GetScratchListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, scratch_pannel_list and next_scratch_num.
        /// </summary>
        public static GetScratchListResponse Create(this JsonData jsonData, GetScratchListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetScratchListResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.ScratchPannelList = jsonData.ContainsKey("scratch_pannel_list") ? JsonMapper.ToObject<List<ScratchPannelContainer>>(jsonData["scratch_pannel_list"].ToJson()) : null;
            temp.NextScratchNum = (int)jsonData.GetValueOrDefault("next_scratch_num");
            return temp;
        }

        public static string ToJson(this ResetScratchResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static ResetScratchResponse Create(this JsonData jsonData, ResetScratchResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ResetScratchResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this SetScratchedPosResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static SetScratchedPosResponse Create(this JsonData jsonData, SetScratchedPosResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetScratchedPosResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetStepUpResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and stepup_info.
        /// </summary>
        public static GetStepUpResponse Create(this JsonData jsonData, GetStepUpResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetStepUpResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.StepupInfo = jsonData.ContainsKey("stepup_info") ? JsonMapper.ToObject<List<StepUpGachaContainer>>(jsonData["stepup_info"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this BuyFriendMaxResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and user_base. BuyBadgeMaxResponse below makes the same reads.
        /// </summary>
        public static BuyFriendMaxResponse Create(this JsonData jsonData, BuyFriendMaxResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new BuyFriendMaxResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this BuyBadgeMaxResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static BuyBadgeMaxResponse Create(this JsonData jsonData, BuyBadgeMaxResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new BuyBadgeMaxResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetMissionResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and mission_group_list.
        /// </summary>
        public static GetMissionResponse Create(this JsonData jsonData, GetMissionResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetMissionResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.MissionGroupList = jsonData.ContainsKey("mission_group_list") ? JsonMapper.ToObject<List<MissionGroupContainer>>(jsonData["mission_group_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetGvgMonthRankingResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Monthly ranking: the self, user and clan ranking lists, plus six ints keyed year, monh,
        /// next_year, next_monh, prev_year and prev_monh.
        /// </summary>
        public static GetGvgMonthRankingResponse Create(this JsonData jsonData, GetGvgMonthRankingResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetGvgMonthRankingResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.RankingSelf = jsonData.ContainsKey("ranking_self") ? JsonMapper.ToObject<List<GvgMonthRankingSelfContainer>>(jsonData["ranking_self"].ToJson()) : null;
            temp.RankingListUser = jsonData.ContainsKey("ranking_list_user") ? JsonMapper.ToObject<List<GvgMonthRankingContainer>>(jsonData["ranking_list_user"].ToJson()) : null;
            temp.RankingListClan = jsonData.ContainsKey("ranking_list_clan") ? JsonMapper.ToObject<List<GvgMonthRankingClanContainer>>(jsonData["ranking_list_clan"].ToJson()) : null;
            temp.Year = (int)jsonData.GetValueOrDefault("year");
            temp.Monh = (int)jsonData.GetValueOrDefault("monh");
            temp.NextYear = (int)jsonData.GetValueOrDefault("next_year");
            temp.NextMonh = (int)jsonData.GetValueOrDefault("next_monh");
            temp.PrevYear = (int)jsonData.GetValueOrDefault("prev_year");
            temp.PrevMonh = (int)jsonData.GetValueOrDefault("prev_monh");
            return temp;
        }

        public static string ToJson(this GetGvgRankingHistoryResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static GetGvgRankingHistoryResponse Create(this JsonData jsonData, GetGvgRankingHistoryResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetGvgRankingHistoryResponse();
            // Reads only the history list.
            temp.History = jsonData.ContainsKey("history") ? JsonMapper.ToObject<List<GvgMonthRankingHistoryContainer>>(jsonData["history"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this ReadNewsResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Returns an empty ReadNewsResponse; only the object check affects the result.
        /// </summary>
        public static ReadNewsResponse Create(this JsonData jsonData, ReadNewsResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new ReadNewsResponse();
            return temp;
        }

        public static string ToJson(this GetPaymentItemListRakutenResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Makes the same payment_item_list read as GetPaymentItemListResponse.
        /// </summary>
        public static GetPaymentItemListRakutenResponse Create(this JsonData jsonData, GetPaymentItemListRakutenResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetPaymentItemListRakutenResponse();
            temp.PaymentItemList = jsonData.ContainsKey("payment_item_list") ? JsonMapper.ToObject<List<PaymentItemContainer>>(jsonData["payment_item_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this PaymentAndroidRakutenResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static PaymentAndroidRakutenResponse Create(this JsonData jsonData, PaymentAndroidRakutenResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new PaymentAndroidRakutenResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Juel = (int)jsonData.GetValueOrDefault("juel");
            return temp;
        }

        public static string ToJson(this GetSpCardListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads sp_card_list of UserDetailCardContainer.
        /// </summary>
        public static GetSpCardListResponse Create(this JsonData jsonData, GetSpCardListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetSpCardListResponse();
            temp.SpCardList = jsonData.ContainsKey("sp_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["sp_card_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetSpSupporterListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads support_user_list, the same as GetQuestSupporterListResponse.
        /// </summary>
        public static GetSpSupporterListResponse Create(this JsonData jsonData, GetSpSupporterListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetSpSupporterListResponse();
            temp.SupportUserList = jsonData.ContainsKey("support_user_list") ? JsonMapper.ToObject<List<SupportUserListContainer>>(jsonData["support_user_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetEventRoundOneTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads event_quest_list, support_user_list and sp_card_list.
        /// </summary>
        public static GetEventRoundOneTopResponse Create(this JsonData jsonData, GetEventRoundOneTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetEventRoundOneTopResponse();
            temp.EventQuestList = jsonData.ContainsKey("event_quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["event_quest_list"].ToJson()) : null;
            temp.SupportUserList = jsonData.ContainsKey("support_user_list") ? JsonMapper.ToObject<List<SupportUserListContainer>>(jsonData["support_user_list"].ToJson()) : null;
            temp.SpCardList = jsonData.ContainsKey("sp_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["sp_card_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetAndroidAchievedListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads achieved_list. The iOS variant below reads the same key.
        /// </summary>
        public static GetAndroidAchievedListResponse Create(this JsonData jsonData, GetAndroidAchievedListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetAndroidAchievedListResponse();
            temp.AchievedList = jsonData.ContainsKey("achieved_list") ? JsonMapper.ToObject<List<AchievedContainer>>(jsonData["achieved_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetIosAchievedListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static GetIosAchievedListResponse Create(this JsonData jsonData, GetIosAchievedListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetIosAchievedListResponse();
            temp.AchievedList = jsonData.ContainsKey("achieved_list") ? JsonMapper.ToObject<List<AchievedContainer>>(jsonData["achieved_list"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this GetEventCollaboTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads event_quest_list, reward_list, and start_date_ut and end_date_ut as longs.
        /// </summary>
        public static GetEventCollaboTopResponse Create(this JsonData jsonData, GetEventCollaboTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetEventCollaboTopResponse();
            temp.EventQuestList = jsonData.ContainsKey("event_quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["event_quest_list"].ToJson()) : null;
            temp.RewardList = jsonData.ContainsKey("reward_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["reward_list"].ToJson()) : null;
            temp.StartDateUt = (long)jsonData.GetValueOrDefault("start_date_ut");
            temp.EndDateUt = (long)jsonData.GetValueOrDefault("end_date_ut");
            return temp;
        }

        public static string ToJson(this CheckDeviceTokenResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and result, both as ints.
        /// </summary>
        public static CheckDeviceTokenResponse Create(this JsonData jsonData, CheckDeviceTokenResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CheckDeviceTokenResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Result = (int)jsonData.GetValueOrDefault("result");
            return temp;
        }

        public static string ToJson(this DeleteMessageAllResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and messagelist, as DeleteMessageResponse does.
        /// </summary>
        public static DeleteMessageAllResponse Create(this JsonData jsonData, DeleteMessageAllResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new DeleteMessageAllResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            temp.Messagelist = jsonData.ContainsKey("messagelist") ? JsonMapper.ToObject<List<MessageContainer>>(jsonData["messagelist"].ToJson()) : null;
            return temp;
        }

        public static string ToJson(this SetMessageStatusResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        public static SetMessageStatusResponse Create(this JsonData jsonData, SetMessageStatusResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new SetMessageStatusResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            return temp;
        }

        public static string ToJson(this GetInitialUnitsResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Initial-units reply. Unlike the others, gacha_banner5 is parsed element by element with
        /// the CarouselGachaBanner Create below instead of JsonMapper, and story_data becomes an
        /// int array rather than a list.
        /// </summary>
        public static GetInitialUnitsResponse Create(this JsonData jsonData, GetInitialUnitsResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new GetInitialUnitsResponse();
            temp.Rescode = (int)jsonData.GetValueOrDefault("rescode");
            // offerRate and offerUnitId are assigned through lower-case property names, unlike the
            // PascalCase names everywhere else.
            temp.offerRate = (int)jsonData.GetValueOrDefault("offer_rate");
            temp.offerUnitId = (int)jsonData.GetValueOrDefault("offer_unit_id");
            // Walks gacha_banner5 by index: for a three-element array, Range yields 0, 1 and 2,
            // and each element goes through Create(CarouselGachaBanner). An element that is not an
            // object becomes a null entry instead of being skipped, so the list keeps the array's
            // length. The null cast to CarouselGachaBanner only selects that overload.
            temp.GachaBanner5 = jsonData.ContainsKey("gacha_banner5") ? Enumerable.Range(0, jsonData["gacha_banner5"].Count).Select(i => jsonData["gacha_banner5"][i].Create((CarouselGachaBanner)null)).ToList() : null;
            // JsonMapper targets int[] here, so the result is an array whose length equals the
            // JSON array's.
            temp.StoryData = jsonData.ContainsKey("story_data") ? JsonMapper.ToObject<int[]>(jsonData["story_data"].ToJson()) : null;
            temp.MypageTutorialResult = (int)jsonData.GetValueOrDefault("mypage_tutorial_result");
            temp.StoryTitleTutorialResult = (int)jsonData.GetValueOrDefault("story_title_tutorial_result");
            return temp;
        }

        /// <summary>
        /// Element parser used by GetInitialUnitsResponse. It reads shop_type and shop_count as
        /// ints, and this class has no ToJson counterpart for it.
        /// </summary>
        public static CarouselGachaBanner Create(this JsonData jsonData, CarouselGachaBanner dummy)
        {
            if (jsonData == null || !jsonData.IsObject) return null;

            var temp = new CarouselGachaBanner();
            temp.ShopType = (int)jsonData.GetValueOrDefault("shop_type");
            temp.ShopCount = (int)jsonData.GetValueOrDefault("shop_count");
            return temp;
        }
    }
}
