/*
 * Pairs a user card id and card id with float damage and rarity bonus values, as JSON-mapped
 * public fields.
 */
namespace LitJson.CalreTo
{
	// 無双キラーカード情報
	public class MusouKillerContainer
	{
		public long user_card_id;
		public int					card_id;		// カードID
		public float				damage_bonus;		// ダメージ補正（%表記）：99は99%として扱われる
		public float				rare_bonus;		// レアリティ：60で round(全体ダメージ* 100 /レアリティ)）の計算時に1として扱われる

		public MusouKillerContainer()
		{
		}

		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
