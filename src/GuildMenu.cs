/*
 * Manages the guild menu as a singleton loaded from a fixed prefab path. Initialization is not
 * reported complete until this class's own Initialize has run, and Begin fades in first when a
 * fade is active.
 */
using UnityEngine;

public class GuildMenu : MenuBaseManagerSingleton<GuildMenu> {
    bool MyLoaded = false; // Initializeのチェック

	public static GuildMenu GetInstance()
	{
		return MenuBaseManagerSingleton<GuildMenu>.GetInstance("Prefabs/MyPage/Manager/GuildManager");
	}

	public override void Initialize () {

		MyLoaded = true;
		base.Initialize ();
	}

	public override bool IsInitializeEnd()
	{
        // Initializeのチェックを行う
        if (MyLoaded == false) {
            // This flag check comes before the base check, so the base state alone cannot report
            // the menu ready.
            return false;
        }

        if (base.IsInitializeEnd() == false)
			return false;

		return true;
	}

	protected override void Awake () {
		base.Awake();
	}

	public override void Begin()
	{
		if (FadeManager.Instance.isActive) {
			FadeManager.Instance.FadeIn();
		}

		base.Begin();
	}
}
