/*
 * Shows one confirmation popup asking whether to quit, kept in a static field so Open does nothing
 * while it is shown. The No button clears that field through Close, and the Yes button calls
 * Application.Quit.
 */
using UnityEngine;

public class ApplicationExitWindow : MonoBehaviour
{
    private static PopupMessage MyPopup = null;

    // ポップアップがアクティブかどうか.
    public static bool isActive()
    {
        return MyPopup != null ? true : false;
    }

    // ポップアップを開く.
    public static void Open()
    {
        // NULLでなければ、既に開かれているので戻る.
        if (MyPopup != null) return;

        // ポップアップをセット.
        MyPopup = new PopupMessage.Builder()
            .setText("[000000]アプリケーションを終了しますか？[-]")
            .addButton(PopupButton.typeNo, x => {
                Close();
                x.close();
            })
            .addButton(PopupButton.typeYes, x => {
                Application.Quit();
            }).open();
    }

    // ポップアップを閉じる.
    public static void Close()
    {
        // NULLならば、既に閉じられているので戻る.
        if (MyPopup == null) return;

        // ポップアップを閉じる.
        MyPopup.close();
        // Clearing the field lets the next Open build a new popup.
        MyPopup = null;
    }
}
