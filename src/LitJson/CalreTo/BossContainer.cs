namespace LitJson.CalreTo
{
	/// <summary>
	/// コンテナのテンプレート
	/// </summary>
	public class BossContainer
	{

		/// <summary>
		/// Every field name is a JSON key used both when mapping and by ToJson, so a rename
		/// silently drops that value.
		/// </summary>
		public int drop_sp;	// 倒した時の落とSP
		public int drop_money;	// 倒した時の落とマネー
		public int drop_orb;	// 倒した時の落とオーブ
		public int level;	// 元のレベル
		/// <summary>
		/// Added on top of the base level when it levels up, as opposed to level, which is the
		/// starting level.
		/// </summary>
		public int add_level;	// レベルアップ時の追加レベル
		public int id;	// ID
		public int cardno;	
		public string name;	
		public int army_type;	// 陣営
		public int enemy_kind;	
		public int critical;	// クリティカル値
		public int base_hp;	// 元HP
		public int base_attack;	// 元攻撃
		public int base_defense;	// 元防御
		/// <summary>
		/// Growth values pair with the base stats above; neither is combined with the other in this
		/// class.
		/// </summary>
		public int growth_hp;	// 成長HP
		public int growth_attack;	// 成長攻撃
		public int growth_defense;	// 成長防御
		public int player_attack;	// 対人攻撃力
		public int anger_attack;	// 激怒時攻撃力
		public int anger_hp;	// 激怒時HP
		public int anger_probability;	
		public float anger_wid;	
		public float anger_hei;	
		public float move_time;	
		public float wait_time;	
		public float push_power;	
		public float anger_push_power;	
		public int elementType;	// 敵のタイプ
		public int elementRed;	// 攻撃属性赤
		public int elementBlue;	// 攻撃属性青
		public int elementGreen;	// 攻撃属性緑
		public int elementYellow;	// 攻撃属性黄
		public int elementPurple;	// 攻撃属性紫
		public float moveSpeed;	// 移動速度
		public float attackSpeed;	// 攻撃速度
		public float attackRange;	// 攻撃モーションに入る範囲
		public int bulletID;	// 飛び道具ID
		public float bulletHitRange;	// 飛び道具の当たり判定サイズ
		public float objectHitRange;	// 対象の当たり判定サイズ
		public float priorityOffset;	// 優先度修正値
		public float iconOffset;	// マップ表示位置修正値
		public float hpBarOffset;	// HPバー表示位置修正値
		public float drawOffset;	// 描画位置修正値
		public int anger_hit_type;	// 激怒時のヒットタイプ
		/// <summary>
		/// Fields with the bl prefix sit next to bulletID and bulletHitRange and keep their server
		/// names as given.
		/// </summary>
		public int sub;	
		public int blBulletRotateType;	
		public int blStartAnimIndex;	
		public float blObjectHitRange;	
		public float blDamageRange;	
		public float blMoveSpeed;	
		public float blMoveSpeedAcceleration;	
		public float blMoveMaxSpeed;	
		public float blEffectOffsetX;	
		public float blEffectOffsetY;	
		public int blStartEffectID;	
		public int blTrackEffectID;	
		public int blSubTrackEffectID;	
		public int blEndEffectID;	
		public string ToJson()
		{
			return  JsonMapper.ToJson(this);
		}

	} // BossContainer


} //namespace LitJson.CalreTo
