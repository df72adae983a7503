/// <summary>
/// Values the server writes into data, as the result and present screens read them.
/// </summary>
public static class ServerDataDefine
{
	// 獲得カードの扱い (g_state of a card won): LotoResultNode marks 0 as new, 2 as sold
	public enum GetCardType
	{
		data_deficiency = 0,	// 新規ユニット
		awake_material = 1,		// 素材として即覚醒
		payout = 2,				// 売却
		evolution = 3,			// 進化
	}
}
