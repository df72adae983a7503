using LitJson.CalreTo;

/// <summary>
/// ユーザー現在発動中の効果ウィンドウ: the guild's window with the user's prefab and effect layout.
/// </summary>
public class UserEmblemEffectWindow : GuildEmblemEffectWindow {

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="effect"></param>
    public static new void Open(EmblemEffectContainer effect) {

        UserEmblemEffectWindow win = load<UserEmblemEffectWindow>("Prefabs/MyPage/Emblem/UserEmblemEffectWindow");
        win._Open(effect);
    }

    protected override string LayoutXmlName { get { return "UserEmblemEffectWindow.xml"; } }
}
