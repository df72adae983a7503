/// <summary>
/// Static values that outlive scene loads: the scene to load next, story flags, two fixed 20-slot
/// story lists, and a load index with its maximum.
/// </summary>
public static class BattleData
{
    // 保持シーン名
    public static string NextSceneName;

    // ストーリー初回フラグ(ストーリーオンリー用)
    public static bool StoryOnlyFlag = false;

    public static bool StoryStartFlag = false;
    public static bool StoryEndFlag = false;
    
    
    public static string[] StoryPrevList = new string[20];
    public static string[] StoryAfterList = new string[20];

    public static int StoryLoadIndex = 0;
    public static int StoryLoadMax = 0;
}
