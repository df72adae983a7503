/*
 * Reports what receiving contents produced: a result code, amounts of money, orb, juel, medal, AP,
 * experience and FP, the level change, bonuses, and the cards, item and badge obtained.
 */
namespace LitJson.CalreTo
{
	public class ReceiveContentsResultContainer
	{
		public int rescode;
		public int get_money;
		public int get_orb;
		public int get_juel;
		public int get_medal;
		public int get_ap;
		public int get_exp;
		public int get_unlock_qid;
		public int get_fp;
		public int before_lv;
		public int after_lv;
		public int is_level_up;
		public int bonus_money;
		public int bonus_orb;
		public UserDetailCardContainer[] get_cards;
		public UserItemContainer get_item;
		public UserBadgeContainer get_badge;

		public ReceiveContentsResultContainer()
		{
		}
		
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}

}
