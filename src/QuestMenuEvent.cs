/*
 * Shows the event quest menu opened from QuestMenu. Initialize resets the state, starts loading a
 * fixed background through the serialized loader, hides the m_Pivot widget and turns on the
 * loading icon. IsInitializeEnd waits for that load and for the base class's own condition. Begin
 * activates the menu, fades m_Pivot in and turns the loading icon off. FadeIn and FadeOut tween
 * the same widget and switch the title plate between EventQuest and World, and End only hides the
 * object.
 */
using UnityEngine;
using LitJson.CalreTo;

/*==========================================================================================================*/
/// <summary>
/// エベントメニュー.
/// </summary>
/*==========================================================================================================*/
public class QuestMenuEvent : MenuBaseSingleton<QuestMenuEvent>
{
	/*--------------------------------------------------------------------------------------*/
	//!< メニュー状態
	/*--------------------------------------------------------------------------------------*/
	private enum MenuState
	{
		Non,		//!< 非稼働状態.
		Run,		//!< 起動中.
		AppReview,	//!< アプリレビュー中.
	}

	private MenuState m_MenuState;

	private OnClickCallAction m_EventButton;

	[SerializeField] private AssetBundleLoadObject						MyEventBGLoader;
	[SerializeField]
	private UIWidget m_Pivot;
	/// <summary>
	/// Reset to false in Awake and changed only through isStartView; when true, Begin sets the
	/// EventQuest title plate again after FadeIn.
	/// </summary>
	private bool	m_IsStartView;
		
	public bool isStartView
	{
		get { return this.m_IsStartView; }
		set { this.m_IsStartView = value; }
	}
	
	/*--------------------------------------------------------------------------------------*/
	//!< インスタンスを取得します.
	//!<
	//!< @return	インスタンス.
	/*--------------------------------------------------------------------------------------*/
	public static QuestMenuEvent GetInstance()
	{
		return MenuBaseSingleton<QuestMenuEvent>.GetInstance( "Prefabs/MyPage/Quest/SelectEventMenu" );
	}

	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			進行の取得
	 * @date			2015.12.10
	 * @return			進行
	 */
	/*--------------------------------------------------------------------------------------*/
	public MenuManagerBase Manager
	{
		get { return QuestMenu.GetInstance(); }
	}

	/*--------------------------------------------------------------------------------------*/
	//!< 初期化.
	/*--------------------------------------------------------------------------------------*/
	protected override void Awake()
	{
		base.Awake();
		this.isStartView = false;
		this.gameObject.SetActive( false );
	}

	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			初期化
	 * @date			2015.12.10
	 */
	public override void Initialize()
	{
		m_MenuState = MenuState.Non;
		this.MyEventBGLoader.Load("BackGround/asset_i_bg0");
		// Alpha 0 keeps the content invisible until Begin's fade-in.
		m_Pivot.alpha = 0;
        LoadingIcon.Instance.ON(null);
	}

	public override bool IsInitializeEnd()
	{
        // Both the background loader and the base class's condition must be met.
        return MyEventBGLoader.isEnd &&  base.IsInitializeEnd();
	}

	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			開始
	 * @date			2015.12.10
	 */
	public override void Begin()
	{
		this.gameObject.SetActive( true );

		m_MenuState = MenuState.Run;

        // Tweens m_Pivot's alpha from 0 to 1 over 0.4 seconds.
        this.FadeIn();
        if (isStartView)
        {
            MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
        }
        // Pairs with the ON call in Initialize.
        LoadingIcon.Instance.OFF(null);
	}
    public void FadeIn()
    {
        TweenAlpha.Begin(m_Pivot.gameObject, 0.4f, 1);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
    }
    /// <summary>
    /// Hides the content with a 0.4-second tween to alpha 0 without ending the menu; FadeIn
    /// reverses it.
    /// </summary>
    public void FadeOut()
    {
        TweenAlpha.Begin(m_Pivot.gameObject, 0.4f, 0);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.World);
    }

	/*--------------------------------------------------------------------------------------*/
	/*!
	 * @brief			終了
	 * @date			2015.12.10
	 */
	public override void End()
	{
		// Only deactivates; alpha and background are left as they are, and the next Initialize
		// sets alpha back to 0.
		this.gameObject.SetActive( false );

	}
}
