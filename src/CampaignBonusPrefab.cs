/*
 * Shows one limited campaign entry from the first login data, with its image loaded under
 * "Campaign/" and its message text, beside a story character loaded on Start; the End button runs
 * the close callback given to SetState at most once.
 */
using UnityEngine;
using System;

public class CampaignBonusPrefab : MonoBehaviour
{
    [SerializeField]
    AssetBundleLoadUITexture MyWindow = null;

    [SerializeField]
    AssetBundleLoadStoryChr MyStoryChr = null;

    [SerializeField]
    UILabel MyMessage = null;

    //画面が閉じられるのが完了中していた場合に処理をキャンセルする
    Action MyCloseAction;
    bool MyCloseFlg;

    public bool isOpen
    {
        get { return MyStoryChr.isEnd; }
    }

    public void SetState(int num, Action act)
    {
        MyCloseAction = act;

        // A missing list or entry only blanks the message: the image is not loaded, but the
        // callback is still stored.
        if (dataContainer.FirstLoginData.limited_campaign == null ||
            dataContainer.FirstLoginData.limited_campaign[num] == null )
        {
            MyMessage.text = "";
            return;
        }

        MyWindow.Load("Campaign/" + dataContainer.FirstLoginData.limited_campaign[num].image_url, null,false);
        MyMessage.text = dataContainer.FirstLoginData.limited_campaign[num].message;
    }

    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "End":
                _CloseAction();
                break;
        }
    }

    void _CloseAction()
    {
        if (!MyCloseFlg)
        {
            MyCloseAction();
            MyCloseFlg = true;
        }
    }

    // Use this for initialization
    void Start ()
    {
        MyStoryChr.Load("Story/Chr/chr001", null, false);
    }
}
