/*
 * Answers questions about the current user for layout code, returning ints where 1 means yes and 0
 * means no, and returning values as strings. Most checks scan arrays held by
 * dataContainer.UserBase and return 0 while that is null. The field getters read public fields by
 * name through reflection and turn int, string or long values into text, giving an empty string
 * for any other field type.
 */
using System;
using UnityEngine;
using LitJson.CalreTo;
using System.Reflection;

public static class UserInfo {

    public static UserLimitContainer[] UserTimeLimitList;

    public static int getUserRank() {
        if (dataContainer.UserBase == null) {
            return 0;
        }
        // rank is read as text through reflection and parsed back, so an empty or non-numeric
        // value makes Int32.Parse throw.
        return Int32.Parse(getUserBase("rank"));
    }

    public static int isTimeLimitOver(string _limit_id) {
        if (UserTimeLimitList == null) {
            return 0;
        }

        // Server time is compared in DateTime ticks, so each entry's limit_time must also be in
        // ticks; any matching entry at or past its limit gives 1.
        int limit_id = Int32.Parse(_limit_id);
        //server時間
        var cur_time = XUIUtil.getServerTime();
        var limit_time = cur_time.Ticks;
        for (int i = 0; i < UserTimeLimitList.Length; i++) {
            if (UserTimeLimitList[i].limit_id == limit_id) {
                if (limit_time >= UserTimeLimitList[i].limit_time) {
                    return 1;
                }
            }
        }
        return 0;
    }

    // 指定した product_id 購入済み数を返す
    public static int getBuyCount(string product_id) {
        if (dataContainer.UserBase == null) {
            return 0;
        }

        int cnt = 0;
        // Duplicate entries are each counted; for example, a list of a, b, a gives 2 for a.
        for (int i = 0; i < dataContainer.UserBase.limited_pay_list.Length; i++) {
            if (dataContainer.UserBase.limited_pay_list[i] == product_id) {
                cnt++;
            }
        }
        return cnt;
    }

    public static int isReadBanner(string _banner_id) {
        if (dataContainer.UserBase == null) {
            return 0;
        }

        int banner_id = Int32.Parse(_banner_id);
        // FullBanner._close appends to this list, so a banner closed during this run reads as 1
        // here.
        for (int i = 0; i < dataContainer.UserBase.read_banner_list.Length; i++) {
            if (dataContainer.UserBase.read_banner_list[i] == banner_id) {
                return 1;
            }
        }
        return 0;
    }

    public static int isMissionGroupComp(string mission_group_id) {
        if (dataContainer.UserBase == null) {
            return 0;
        }
        for (int i = 0; i < dataContainer.UserBase.comp_mission_group_ids.Length; i++) {
            // The id is parsed again on every pass, so a non-numeric id throws only when the list
            // is non-empty.
            if (dataContainer.UserBase.comp_mission_group_ids[i] == Int32.Parse(mission_group_id)) {
                return 1;
            }
        }
        return 0;
    }

	public static string getRaidBadgeNum(string src) {
		// Puts the appeared_boss value into the {0} of src; that value is empty when raid info is
		// null.
		return string.Format(src, getRaidInfo("appeared_boss"));
	}

    public static string getUserBase(string filed_name) {
        if (dataContainer.UserBase == null) {
            return string.Empty;
        }
        // filed_name must name a public instance field of the container; concatenation turns the
        // boxed value into text, so an int 12 becomes 12.
        FieldInfo field = typeof(UserBaseContainer).GetField(filed_name);
        if (field.FieldType == typeof(int) || field.FieldType == typeof(string) || field.FieldType == typeof(long)) {
            return string.Empty + field.GetValue(dataContainer.UserBase);
        } 
        return string.Empty;
    }

    public static string getRaidInfo(string filed_name) {
        if (dataContainer.CommonRaidInfo == null) {
            return string.Empty;
        }
        FieldInfo field = typeof(RaidInfoContainer).GetField(filed_name);
        if (field.FieldType == typeof(int) || field.FieldType == typeof(string) || field.FieldType == typeof(long)) {
            return string.Empty + field.GetValue(dataContainer.CommonRaidInfo);
        } 
        return string.Empty;
    }

    public static string getStoryInfo(string filed_name) {
        if (dataContainer.CommonStoryInfo == null) {
            return string.Empty;
        }
        FieldInfo field = typeof(StoryEventInfoContainer).GetField(filed_name);
        if (field.FieldType == typeof(int) || field.FieldType == typeof(string) || field.FieldType == typeof(long)) {
            return string.Empty + field.GetValue(dataContainer.CommonStoryInfo);
        } 
        return string.Empty;
    }

    public static string getPlatform() {
        return "android";
    }
}
