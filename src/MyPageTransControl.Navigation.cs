/*
 * Keeps a page history as a linked list of TRANS_LOG entries, each a code plus an object, and
 * drives page changes through the TRANS_ACTION entries in MyTransDictionary. Each action supplies
 * a transition, a close step and a record check. Reset seeds the history with "HomeTopMenu", Trans
 * runs a page's transition and appends it, Set only appends, and TransCanceled drops the newest
 * entry. Back and Close pop entries until the record check of the page before the newest one
 * accepts. At the home page or the history's start, they instead offer a return to the Title
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MyPageTransControl
{
    #region プロパティ

    public static MyPageTransControl Instance
    {
        get
        {
            return _Instance;
        }
    }

    public string LastTransCode
    {
        get
        {
            return MyLastTransCode;
        }
    }

    public string GetPreviousCode
    {
        get
        {
            // This is the second-to-last entry: with the history HomeTopMenu → A → B it returns
            // "A", and with only HomeTopMenu it returns an empty string.
            LinkedListNode<TRANS_LOG> prev = MyTransLog.Last.Previous;
            if (prev == null)
            {
                return string.Empty;
            }

            return prev.Value.MyTransCode;
        }
    }

    #endregion プロパティ

    /// <summary>
    /// 履歴をクーリアするよ。
    /// HomeTopMenuで履歴をリセットするよ。
    /// </summary>
    public void Reset()
    {
        GameData.DebugLog = string.Format("[CLEAR]");

        MyTransLog.Clear();
        // This root entry is what Back and Close treat as the bottom of the history.
        MyTransLog.AddLast(new TRANS_LOG("HomeTopMenu", null));
    }

    /// <summary>
    /// 現在のCodeをセットしてるよ
    /// JSONのやり取りの時、ポップアップを挟んで遷移する時以外使わない
    /// </summary>
    /// <param name="code"></param>
    /// <param name="obj"></param>
    public void Set(string code, object obj = null)
    {
        GameData.DebugLog = string.Format("[SET]{0}", code);

        // Unlike Trans, no transition action runs, there is no duplicate check and MyLastTransCode
        // is not updated.
        MyTransLog.AddLast(new TRANS_LOG(code, obj));
    }

    /// <summary>
    /// 意図したページ遷移用データを受け取って、ページ遷移を行ってくれるよ
    /// 主にメインメニュー関連で使うよ
    /// </summary>
    /// <param name="code"></param>
    /// <param name="obj"></param>
    public void Trans(string code, object obj = null)
    {
        GameData.DebugLog = string.Format("[TRANS]{0}", code);

        // コードが正常なら遷移するよ
        if (MyTransDictionary.ContainsKey(code))
        {
            // Trans passes true here, while Back passes false when it re-enters a page from the
            // history.
            MyTransDictionary[code].MyTransAction(obj, true);

            // 今回自分が指定した遷移と一つ前の遷移が同じならおかしいよ
            LinkedListNode<TRANS_LOG> lt = MyTransLog.Last;
            // The entry is appended only when the code or the object differs from the newest
            // entry, so calling Trans("A", o) twice in a row leaves a single A in the history.
            if (lt.Value.MyTransCode != code || lt.Value.MyTransObject != obj)
            {
                MyTransLog.AddLast(new TRANS_LOG(code, obj));
                MyLastTransCode = code;
            }
        }
        // コードが間違っているよ！
        else
        {
            Debug.LogError("TRAND CODE ERROR!");
        }
    }


    /// <summary>
    /// この行が今生の別れよ・・・
    /// </summary>
    public void TransCanceled()
    {
        GameData.DebugLog = string.Format("[TRANS CANCEL]{0}",
            MyTransLog.Last.Value.MyTransCode);
        // Only the newest entry is dropped; no close or transition action runs.
        MyTransLog.RemoveLast();
    }

    /// <summary>
    /// Androidの「戻る」だよ。
    /// HomeTopに戻ったら終了しちゃうよ
    /// </summary>
    public void Back()
    {
        // 戻る処理が出来ない時（戻ることがそもそもできない特殊なページ）や
        // 何らかの理由でメインメニューがなくなってた時
        if (MyMainMenu == null || !MyMainMenu.isBackAction)
        {
            return;
        }

        LinkedListNode<TRANS_LOG> trans = MyTransLog.Last;

        // Reaching here means the history has no page to go back to, so the user is asked about
        // leaving to the title screen instead.
        if (trans == null || trans.Previous == null)
        {
            new PopupMessage.Builder()
                .setTitle("確認")
                .setText("タイトル画面に戻りますか？")
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes, x =>
                {
                    x.close();
                    if (dataContainer.Cm != null)
                    {
                        dataContainer.Cm.Clear();
                    }

                    // Cm is cleared first so the Title scene starts without it.
                    Application.LoadLevel("Title");
                })
                .open();
            return;
        }

        // 現在いるページがHomeTopMenu以外なら前のページに戻る
        if (trans.Value.MyTransCode != "HomeTopMenu")
        {
            GameData.DebugLog = string.Format("[BACK FROM]{0}",
                trans.Value.MyTransCode);

            // 一つ以上前にさかのぼれるページの時
            // 現在のページの履歴を消し、一つ以上前にさかのぼる履歴を探す
            bool isRecord = false;
            string code;
            // Each pass gives the current newest node to the record check of the page before it
            // and then removes that node. With Home → A → B at B: if A's check accepts, B is
            // removed and A is shown; if it refuses, B is removed and Home's check is asked about
            // A.
            do
            {
                trans = MyTransLog.Last;
                code = trans.Previous.Value.MyTransCode;

                GameData.DebugLog = string.Format("[BACK CHECK]{0}", code);

                TRANS_ACTION getLog = MyTransDictionary[code];
                isRecord = getLog.MyIsRecordFunction(trans);
                MyTransLog.RemoveLast();
            } while (!isRecord);

            // Whatever entry survives the loop is re-entered with its stored object.
            string n = MyTransLog.Last.Value.MyTransCode;

            GameData.DebugLog = string.Format("[BACK TO]{0}", n);

            MyTransDictionary[n].MyTransAction(
                MyTransLog.Last.Value.MyTransObject, false);
        }
        // HomeTopだったよ
        else
        {
            new PopupMessage.Builder()
                .setTitle("確認")
                .setText("タイトル画面に戻りますか？")
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes, x =>
                {
                    x.close();
                    if (dataContainer.Cm != null)
                    {
                        dataContainer.Cm.Clear();
                    }

                    Application.LoadLevel("Title");
                })
                .open();
        }
    }

    /// <summary>
    /// 開かれているエマージェンシーコールを閉じるよ
    /// 一つ前の「意図した遷移」のところに戻るよ
    /// </summary>
    public void Close()
    {
        LinkedListNode<TRANS_LOG> trans = MyTransLog.Last;
        // ページを閉じるだけだよ
        if (trans != null && trans.Value.MyTransCode != "HomeTopMenu")
        {
            // The current page's close action runs before its history is popped.
            MyTransDictionary[trans.Value.MyTransCode].MyCloseAction(
                trans.Value.MyTransObject);

            // close用なので二つ以上前に遷移できないようにするよ
            bool isRecord = false;
            string code;
            // This uses the same popping rule as Back, but no transition action runs afterwards,
            // because the page has only been closed.
            do
            {
                trans = MyTransLog.Last;
                code = trans.Previous.Value.MyTransCode;
                isRecord = MyTransDictionary[code].MyIsRecordFunction(trans);
                GameData.DebugLog = string.Format("[CLOSE]{0}",
                    trans.Value.MyTransCode);
                MyTransLog.RemoveLast();
            } while (!isRecord);
        }
        //HomeMenuTopに戻すよ。
        else
        {
            new PopupMessage.Builder()
                .setTitle("確認")
                .setText("タイトル画面に戻りますか？")
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes, x =>
                {
                    x.close();
                    if (dataContainer.Cm != null)
                    {
                        dataContainer.Cm.Clear();
                    }

                    Application.LoadLevel("Title");
                })
                .open();
        }
    }

    #region TransAction用

    /// <summary>
    /// It behaves like Trans, but it never writes the history or MyLastTransCode.
    /// </summary>
    void _Trans(string code, object obj = null)
    {
        GameData.DebugLog = string.Format("[_TRANS]{0}", code);

        // コードが正常なら遷移するよ
        if (MyTransDictionary.ContainsKey(code))
        {
            MyTransDictionary[code].MyTransAction(obj, true);
        }
        // コードが間違っているよ！
        else
        {
            Debug.LogError("TRAND CODE ERROR!");
        }
    }

    void _Back(string code, object obj = null)
    {
        GameData.DebugLog = string.Format("[_BACK]{0}", code);
        // The lookup has no ContainsKey check, unlike _Trans, and the close action always gets a
        // null object.
        MyTransDictionary[code].MyCloseAction(null);
    }
    #endregion TransAction用
}
