/*
 * Thin static wrappers that log each request and forward it to the AndroidNotificationManager
 * singleton. Schedule passes back the int the manager returns. The two Cancel overloads remove
 * either one notification by id or all of them.
 */
using UnityEngine;

public class NativePluginLocalNotification : MonoBehaviour
{
    /// <summary>『ローカルnotificationを出力する』
    /// 指定したメッセージ、遅延秒数でローカルnotificationを出力する
    /// </summary>
    /// <param name="title">local notification.title :タイトル文</param>
    /// <param name="message">local notification.message :文字列</param>
    /// <param name="seconds">指定秒数</param>
    /// <returns></returns>
    public static int Schedule(string title, string message, int seconds)
    {
        Debug.Log("NativePluginLocalNotification-Schedule:" + title + ":" + message + ":" + seconds);

        // Nothing checks seconds or the text here; the values reach the manager exactly as given.
        return SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(title, message, seconds);
    }

    /// <summary>『指定したIDのnotificationをキャンセルする』
    /// </summary>
    /// <param name="id">local notification.id</param>
    public static void Cancel(int id)
    {
        Debug.Log("NativePluginLocalNotification-Cancel:" + id);
        SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification(id, true);
    }

    /// <summary>『全てのnotificationをキャンセルする』
    /// </summary>
    public static void Cancel()
    {
        Debug.Log("NativePluginLocalNotification-Cancel");
        SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications();
    }
}
