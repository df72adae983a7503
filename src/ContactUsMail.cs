/*
 * Builds a support email and opens it through a mailto URL. Call gathers the saved user name and
 * display ID from PlayerPrefs, the device model and OS, and dataContainer.ClientVer into labelled
 * lines. It then adds a fixed notice line and a body label, escapes the subject and body, and
 * opens the URL.
 */
using UnityEngine;
using System;

public class ContactUsMail : MonoBehaviour
{
    ////送信先のメールアドレス
    private const string address = "support@contact.example";
		
    ////メールの件名
    private const string title = "ホシリベ問い合わせ";

    public static void Call()
    {
        ////メールの本文
        string userName = string.Empty;
        string userId = string.Empty;
        string deviceInfo = string.Empty;
        string appVer = string.Empty;
        string body = string.Empty;

        string EOL = "\n";

        //ユーザー名
        if (PlayerPrefs.HasKey("userName"))
        {
            userName = "ユーザー名：" + PlayerPrefs.GetString("userName") + EOL;
        }
        else
        {
            // Without a saved name this line is dropped entirely, so the body may begin with the
            // ID line or the device line.
            userName = string.Empty;
        }

        //ID
        if (PlayerPrefs.HasKey("dispID"))
        {
            userId = "ユーザーID：" + PlayerPrefs.GetString("dispID") + EOL;
        }
        else
        {
            userId = string.Empty;
        }

        //端末
        deviceInfo = "端末：[" + SystemInfo.deviceModel + "]" +  SystemInfo.operatingSystem + EOL;

        //アプリバージョン
        appVer = "アプリVer：" + dataContainer.ClientVer + EOL;

        //本文
        body
            = string.Empty
            + userName
            + userId
            + deviceInfo
            + appVer
            + "**** ここより上の情報は変更しないでください。" + EOL
            + "本文：" + EOL

        //mailtoを使って、メールの送信画面を表示のためのURLの生成
        ; 


        // EscapeDataString percent-encodes the subject and body so that newlines and non-ASCII
        // text fit in the URL; the EOL line break, for instance, becomes %0A.
        string url = "mailto:" + ContactUsMail.address + "?subject=" + Uri.EscapeDataString(ContactUsMail.title) + "&body=" + Uri.EscapeDataString(body);
		
        Application.OpenURL(url);

    }
}
