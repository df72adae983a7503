/*
 * Holds one musou event's timing, BP, free-rest and killer-card data, with ToJson for
 * serialization, Clone for copying and IsKillerUnit for card lookup.
 */
namespace LitJson.CalreTo
{
	// 無双情報
	public class MusouInfoContainer
	{
		public int musou_id;					// 無双ID
		public long start_date;					// 開始時刻
		public long end_date;					// 終了時刻
		public int bp;							// BP
		public int max_bp;						// 最大BP
		public long bp_recovery_time;
		public long max_bp_recovery_time;
		public int num_free_rest;				// 無料の休ませる回数
		public long free_rest_reset_time;		// 無料の休ませる回数リセットまでの時間

		public MusouKillerContainer[]	killer_cards;	// キラーカード

		public MusouInfoContainer()
		{
		}

		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}

        public MusouInfoContainer Clone()
        {
            // MemberwiseClone copies fields shallowly, so the clone shares the same killer_cards
            // array and its elements with the original.
            return (MusouInfoContainer)this.MemberwiseClone();
        }

        public bool IsKillerUnit(int card_id)
        {
			// A null or empty killer_cards gives false; otherwise the loop returns true at the
			// first entry whose card_id matches.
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
