/*
 * Drives the story event countdown banner from shared story info, checked against server time
 * converted to Unix time. Each onUpdate call does one of three things. It promotes the queued next
 * event into the current slot once its start time has passed and reloads the banner layout. It
 * clears the state once the current limit has passed. Otherwise it writes the remaining time into
 * a label. The class also builds the daily URL and jumps to the daily screen.
 */
using UnityEngine;
using LitJson.CalreTo;

public static class EventBanner {

    public static void init() {
    }

    public static void onUpdate() {
        updateStoryEventBanner();
    }

    public static void updateStoryEventBanner() {
        var limit_time = dataContainer.CommonStoryInfo.feever_up_limit;
        var next_time = dataContainer.CommonStoryInfo.feever_up_start_next;
        long cur_time_unix = XUIUtil.getUnixTime(XUIUtil.getServerTime());

        // Promotion needs no current event, a queued one, and its start time reached; returning
        // straight away leaves the countdown to a later call, once the reloaded layout exists.
        if (dataContainer.CommonStoryInfo.feever_start_stat == 0
             && dataContainer.CommonStoryInfo.feever_start_stat_next != 0
             && next_time <= cur_time_unix
            )
        {
            dataContainer.CommonStoryInfo.feever_start_stat = dataContainer.CommonStoryInfo.feever_start_stat_next;
            dataContainer.CommonStoryInfo.feever_up_limit = dataContainer.CommonStoryInfo.feever_up_limit_next;
            XUIUtil.loadXml("UI/event_banner/EventBanner.xml");
            return;
        }

        if (dataContainer.CommonStoryInfo.feever_start_stat == 0)
        {
            return;
        }

        GameObject obj = GameObject.Find("story_feever_up_time");
        if (obj == null) {
            return;
        }

        // Past the limit, both the current and the queued flags are cleared, so later calls return
        // at the first checks.
        if (limit_time < cur_time_unix)
        {
            dataContainer.CommonStoryInfo.feever_start_stat = 0;
            dataContainer.CommonStoryInfo.feever_start_stat_next = 0;
            return;
        }

        UILabel lb = obj.GetComponent<UILabel>();
        if (lb == null) return;

        string str = XUIUtil.createTimeStrHI(limit_time - cur_time_unix);
        lb.text = str;
    }

    // デイリー情報を押した際のURL変更
    public static string createDailyUrl(string src) {
        if( dataContainer.UserBase.is_daily_drop_up == 1 ) {
            return string.Format( src, XUIUtil.getServerWeek() + "_d");
        }
        return string.Format( src, XUIUtil.getServerWeek());
    }

    // デイリー画面に飛ばす
    public static void jumpToDaily() {
        XUIUtil.jumpTo("QuestDailyTop0");
    }
}
