/*
 * Singleton home menu manager loaded from a Resources prefab path; Begin fades in when a fade is
 * active before running base startup.
 */
using UnityEngine;

/// <summary>
/// Home menu manager.
/// </summary>
public class HomeMenuManager : MenuBaseManagerSingleton<HomeMenuManager>
{
    /// <summary>
    /// get instance
    /// </summary>
    public static HomeMenuManager GetInstance()
    {
        return MenuBaseManagerSingleton<HomeMenuManager>.GetInstance( "Prefabs/MyPage/Manager/HomeMenuManager" );
    }

    /// <summary>
    /// アラートメッセージ表示チェック
    /// </summary>
    /// <returns>アラート画面表示中ならtrue.</returns>
    public bool IsOpenAlretMessageWindow()
    {
        // Any open popup counts as an alert window.
        if( PopupBase.PopupBaseTotal() > 0 ) return true;
        return false;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Begin()
    {
        // Fades in over 0.4 seconds only while the fade manager is active.
        if(FadeManager.Instance.isActive)
        {
            FadeManager.Instance.FadeIn(0.4f);
        }
        base.Begin();
    }
}
