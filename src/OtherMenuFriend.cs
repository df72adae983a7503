/*
 * Shows the friend hub menu, a singleton built from its prefab under OtherMenu. Its four buttons
 * open the friend list, ID search, consent and request menus through MyPageTransControl by name.
 * Initialize, Terminate and their end checks do no work, so everything happens in Begin: it shows
 * the object, points the status bar's return at Back, sets the title and wires the buttons. End
 * only hides the object.
 */
using UnityEngine;

public class OtherMenuFriend : MenuBaseSingleton<OtherMenuFriend>
{
	[SerializeField]
	private OnClickCallAction m_FriendListButton;
    [SerializeField]
    private OnClickCallAction m_IDSearchButton;
    [SerializeField]
    private OnClickCallAction m_ConsentButton;
    [SerializeField]
    private OnClickCallAction m_RequestButton;
	

    public static OtherMenuFriend GetInstance()
    {
        return MenuBaseSingleton<OtherMenuFriend>.GetInstance("Prefabs/MyPage/Other/FriendMenu");
    }

    public override MenuManagerBase Manager
    {
        get { return OtherMenu.GetInstance(); }
    }

    protected override void Awake()
    {
        base.Awake();
        // Hidden at creation; Begin is what shows it.
        gameObject.SetActive(false);
    }

    public override void Initialize()
    {
    }

    public override bool IsInitializeEnd()
    {
        return true;
    }

    public override void Begin()
    {
        gameObject.SetActive(true);
		
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(
		() => {
		MyPageTransControl.Instance.Back();
		});
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Friend);	

        
		// These actions are reassigned on every Begin, replacing the earlier ones, and each plays
		// a tap sound before its transition.
		m_FriendListButton.m_Action =
            () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("FriendListMenu", null);
            };
        m_IDSearchButton.m_Action =
            () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("FriendIDSearchMenu", null);
            };
        m_ConsentButton.m_Action =
            () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("FriendConsentMenu", null);
            };
        m_RequestButton.m_Action =
            () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("FriendRequestMenu", null);
            };
    }

    public override bool IsBeginEnd()
    {
        return true;
    }

    public override void Terminate()
    {

    }

    public override bool IsTerminateEnd()
    {
        return true;
    }

    public override void End()
    {
        gameObject.SetActive(false);
    }
	
    /// <summary>
    /// Always accepts the back request: it plays the cancel sound, goes back and returns true.
    /// </summary>
    public override bool Prev() // 戻る
    {
        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl.Instance.Back();
		return true;
    }	

}
