/*
 * Pages a UICenterOnChild view left and right: Init wires the Left and Right click actions found
 * under this object and counts the active pages, and SetPage moves the centre to the chosen
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

#region ホーム画面のヘッダー内のページ遷移ボタン
public class ScrollArrowButton : MonoBehaviour 
{
    [SerializeField]
    public UICenterOnChild m_CenterOnChild;

    private Dictionary<string, OnClickCallAction> m_Clicks;
	
    private int nowPage;
    private int PageNum;

    private List<GameObject> m_objList = new List<GameObject>();

    public void Init(List<GameObject> objList)
    {
        // The dictionary indexer throws if either Left or Right is missing.
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
        m_Clicks["Left"].m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            BtnPrev();
        };

        m_Clicks["Right"].m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            BtnNext();
        };

        m_objList = objList;
        nowPage = 0;
        PageNum = 0;

        //アクティブな要素だけを数える。
        for (int i = 0; i < objList.Count; i++)
        {
            if (objList[i].gameObject.activeSelf)
            {
                PageNum++;
            }
        }

        m_CenterOnChild.Recenter();
    }

    public int getNowPage() 
    { 
        return nowPage;
    }
	
    void BtnNext()
    {
        SetPage(nowPage + 1);
    }

    void BtnPrev()
    {
        SetPage(nowPage - 1);
    }

    public void SetPage(int no) 
    { 
        // Out-of-range requests are ignored rather than wrapped: with 3 active pages, Next on page
        // 2 and Prev on page 0 do nothing.
        if(no >= PageNum || no < 0 )
        {
            return;
        }

        nowPage = no;

        m_CenterOnChild.CenterOn(m_objList[nowPage].transform);
    }    

}
#endregion
