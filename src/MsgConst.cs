// メッセージ


public static class MsgConst
{
    /// <summary>
    /// These are static fields rather than const, so their values are read at run time and can be
    /// reassigned.
    /// </summary>
    public static string MSG_COMMON_ERROR = "エラーが発生しました。";
    /// <summary>
    /// The \n splits the message over two lines where it is shown.
    /// </summary>
    public static string MSG_GVG_SCHEDULE_NOT_JOINED = "不参加に設定されているため、\nスケジュールをチェックできません。";
    public static string MSG_GVG_SCHEDULE_MATCHING = "マッチング中のため、\nスケジュールをチェックできません。";
    public static string MSG_GVG_NOT_JOINED = "本日は、不参加の設定となっております。";
    public static string MSG_GVG_NO_MATCHING = "本日はマッチングするギルドがありませんでした。";
}
