/*
 * Runs the same story event countdown as the event banner, but for the my-page large banner
 * layout. A queued event is promoted into the current slot once its start time passes, and the
 * layout reloads. An expired event clears both flags. Otherwise the remaining time is written into
 * the label named story_feever_up_time.
 */
using UnityEngine;
using LitJson.CalreTo;

public static class MypageLbanner {

    public static void init() {
    }

    public static void onUpdate() {
        updateStoryEventBanner();
    }

    public static void updateStoryEventBanner() {
        var limit_time = dataContainer.CommonStoryInfo.feever_up_limit;
        var next_time = dataContainer.CommonStoryInfo.feever_up_start_next;
        long cur_time_unix = XUIUtil.getUnixTime(XUIUtil.getServerTime());

        // For example, with stat 0, next stat 2 and a next start at or before now, stat becomes 2
        // and the limit takes the queued limit.
        if (dataContainer.CommonStoryInfo.feever_start_stat == 0
             && dataContainer.CommonStoryInfo.feever_start_stat_next != 0
            && next_time <= cur_time_unix
           )
        {
            dataContainer.CommonStoryInfo.feever_start_stat = dataContainer.CommonStoryInfo.feever_start_stat_next;
            dataContainer.CommonStoryInfo.feever_up_limit = dataContainer.CommonStoryInfo.feever_up_limit_next;
            XUIUtil.loadXml("XUI/mypage_lbanner/MypageLbanner.xml");
            return;
        }

        if (dataContainer.CommonStoryInfo.feever_start_stat == 0) {
            return;
        }

        GameObject obj = GameObject.Find("story_feever_up_time");
        if (obj == null) {
            return;
        }

        if (limit_time < cur_time_unix)
        {
            dataContainer.CommonStoryInfo.feever_start_stat = 0;
            dataContainer.CommonStoryInfo.feever_start_stat_next = 0;
            return;
        }

        string str = XUIUtil.createTimeStrHI(limit_time - cur_time_unix);
        // Requires the found object to carry a label component.
        obj.GetComponent<UILabel>().text = str;
    }
}
