using UnityEngine;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Helpers that layouts and their scripts call: layout loading, server time and links.
/// </summary>
public static class XUIUtil {

    // 日本時間の起点
    private static readonly DateTime EPOCH_JP = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddHours(9);

    // レイアウトを読み込む
    public static void loadXml(string xml_path) {
        XUIManager.getInstance().loadXml(xml_path);
    }

    // サーバーの時間（日本時間）
    public static DateTime getServerTime() {
        return Global.ServerTime();
    }

    /// <summary>
    /// Seconds since 1970 of a server time; the inverse of Global.STime2CTime, so
    /// getUnixTime(getServerTime()) is the server's current unix time.
    /// </summary>
    public static long getUnixTime(DateTime time) {
        return (long)(time - EPOCH_JP).TotalSeconds;
    }

    // サーバーの曜日（0:日曜 ～ 6:土曜）
    public static int getServerWeek() {
        return (int)getServerTime().DayOfWeek;
    }

    /// <summary>
    /// Remaining seconds as hours and minutes, "HH:MM"; hours may pass 24. Example: 3725 gives
    /// "01:02".
    /// </summary>
    public static string createTimeStrHI(long seconds) {
        return string.Format("{0:D2}:{1:D2}", seconds / 3600, (seconds % 3600) / 60);
    }

    /// <summary>
    /// A link of the form "Class.method(...)" is run as a layout action; any other link is a
    /// menu code handed to MainMenu.ChangeMenu.
    /// </summary>
    public static void jumpTo(string link) {
        Match m = Regex.Match(link, @"[^" + Regex.Escape(".") + @"]+" + Regex.Escape(".") + ".+");
        if (m.Success) {
            XUIManager.getInstance().execute(link);
        } else {
            MainMenu.GetInstance().ChangeMenu(link);
        }
    }

    // お知らせのページを開く
    public static void openNews(string page) {
        WebViewPopup webViewPopup = Global.CreateWebViewObject().GetComponent<WebViewPopup>();
        webViewPopup.Opening(new WebViewPopup.InitialState()
            .Set("お知らせ", dataContainer.InfoURL + "webview_html/news/" + page, () => {})
            .SetReceiver((link) => {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                webViewPopup.Close();
                jumpTo(link);
            })
        );
    }
}
