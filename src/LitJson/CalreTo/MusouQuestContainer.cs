/*
 * Holds one musou quest's name, type, stage, kill count, bonus counts, ranking and killer cards.
 * IsKillerUnit repeats the lookup in MusouInfoContainer, so a rule change must be made in both
 * types.
 */
namespace LitJson.CalreTo
{
	// 無双クエスト情報
	public class MusouQuestContainer
	{
		public string		name;		// クエスト名
		public int			musou_type;	// 無双系属性 (1:人間  2:妖怪  3:魔人  4:幻獣  5:霊獣  6:神獣  7:聖獣)

		public	int			stage;					// 現在のステージ
		public	int			kill_count;				// 倒した数
		public	int			bonus_num;				// ボーナスポイント数
		public	int			sp_bonus_num;			// ボーナスポイント数
		public	int			ranking;

		public MusouKillerContainer[]	killer_cards;	// キラーカード

		public MusouQuestContainer()
		{
		}

		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}


        public bool IsKillerUnit(int card_id)
        {
			// For card_id 5 and killer cards with card ids 3 and 5, the second pass matches and
			// returns true; a null or empty array returns false.
			if (killer_cards == null || killer_cards.Length == 0)
			{
                return false;
			}

			for (int i = 0; i < killer_cards.Length; ++i)
			{
				if (killer_cards[i].card_id == card_id)
				{
					return true;
				}
			}

            return false;
        }
	}
}
