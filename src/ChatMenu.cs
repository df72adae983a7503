/*
 * Hosts the chat screen as a singleton loaded from a prefab path. Awake hides it and wires the tab
 * buttons to screen transitions. Initialize stops voice playback on any existing LotoMenuRare,
 * LotoMenuEvent or LotoMenuKiller instance, then opens one sub-menu, and each sub-menu installs
 * its own close handler through SetCloseAction. The opening tab is chosen by the first-visit
 * tutorial check first, then a type set beforehand with SetOpenMenu, then the global default tab.
 */
using UnityEngine;

public class ChatMenu : MenuBaseManagerSingleton<ChatMenu>
{
    /// <summary>
    /// Values are used as indexes into m_Menu and as the button index passed to
    /// ChatWindow.SetButton, so their order must match those lists; NONE means no tab was
    /// requested.
    /// </summary>
    public enum CHAT_TYPE{ GUILD_LOG, GUILD_HELP,GUILD_BATTLELOG, ROOM_LOG, ROOM_LIST, ROOM_CREATE, NONE }
    [SerializeField]
    private OnClickCallAction m_CloseButton;
    [SerializeField]
    private GameObject m_ChatWindow;
    
    [SerializeField]
    private System.Collections.Generic.List<OnClickCallAction> m_Clicks = new System.Collections.Generic.List<OnClickCallAction>();

    [SerializeField]
    private System.Collections.Generic.List<MenuBase> m_Menu = new System.Collections.Generic.List<MenuBase>();

    /// <summary>
    /// This is not reset after Initialize, so a requested tab is reused on later openings until
    /// SetOpenMenu is called again.
    /// </summary>
    CHAT_TYPE MyChatType = CHAT_TYPE.NONE;
    private System.Action m_PrevEscapeKeyAction = null;
    public static ChatMenu GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Manager/ChatManager") as ChatMenu;
    }

    public void SetOpenMenu(CHAT_TYPE type)
    {
        MyChatType = type;
    }

    /// <summary>
    /// 警告ポップアップが表示されているかどうか
    /// </summary>
    public bool IsOpenAlretMessageWindow()
    {
        // Any open popup counts, not only warnings; the sub-menus use this to refuse the back key
        // while one is shown.
        if (0 < PopupBase.PopupBaseTotal())
        {
            return true;
        }

        return false;
    }

	public System.Action SetCloseAction {
		set {
			// Each assignment replaces the previous handler. The cancel sound is added here, so
			// callers pass only the navigation step.
			m_CloseButton.m_Action = () => {
				CommonAudio.PlaySE (CommonAudio.SE.CANCEL);
				value();
			};
		}
	}

    public override void Initialize()
    {
        gameObject.SetActive(true);

        m_ChatWindow.SetActive(true);

        if (LotoMenuRare.hasInstance)
        {
            LotoMenuRare.GetInstance().StopVoice();
        }

        if (LotoMenuEvent.hasInstance)
        {
            LotoMenuEvent.GetInstance().StopVoice();
        }

        if (LotoMenuKiller.hasInstance)
        {
            LotoMenuKiller.GetInstance().StopVoice();
        }

        //最初の一回だけGUILDにすQ
        if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.ChatTop) && !MyPageTutorialManager.IsTutorial())
        {
            // On a first visit outside a running tutorial, the menu stack is cleared and the first
            // entry of m_Menu is opened.
            MenuClear();
            SetOpenMenu(m_Menu[0], true);
        }
        else
        {
            //初回以外はグローバルの内容によって繊維
            if (MyChatType == CHAT_TYPE.NONE)
            {
                // Global.MainChatMenuTab must be a valid m_Menu index.
                SetOpenMenu(m_Menu[Global.MainChatMenuTab], true);
            }
            else
            {
                SetOpenMenu(m_Menu[(int)MyChatType], true);
            }
        }

        base.Initialize();
    }

    public override void Terminate()
    {

        base.Terminate();
    }

    public override void End()
    {
        m_ChatWindow.SetActive(false);
        base.End();
    }

    private void Awake()
    {
        base.Awake();

        // Starts inactive until Initialize activates it. Buttons 0 to 4 each play the tap sound
        // and request a transition by code name, so m_Clicks needs at least five entries.
        gameObject.SetActive(false);

        //ギルチャ
        m_Clicks[0].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("GuildChatMenu", null);
        };

        //ギルチャ救援
        m_Clicks[1].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("GuildHelpChatMenu", null);
        };

		//ギルバトチャット
		m_Clicks[2].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("GuildBattleLogMenu", null);
		};

        //チャットルーム：雑談
        m_Clicks[3].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("ChatRoomMenu", null);
        };

        //ルームリスト
        m_Clicks[4].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("ChatRoomListMenu", null);
        };
    }
}
