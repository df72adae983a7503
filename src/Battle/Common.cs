using UnityEngine;

namespace Battle {
	/// <summary>
	/// Constants shared by the battle manager: array sizes, sound and effect numbers, combo and
	/// helper timings. Sizes follow the BCStaticUnit holders they stand for.
	/// </summary>
	public static class Common
	{
		// UNIT
		public const int PLAYER_MAX					= BattleCard.BATTLE_CARD_MAX;		// 自分のカード(フレンド含む)
		public const int DECK_CARD_MAX				= BattleCard.BATTLE_MY_CARD_MAX;	// デッキのカード
		public const int ENEMY_MAX					= BattleObject.ENEMY_OBJECT_MAX;
		public const int GENERAL_MAX				= BattleObject.GENERAL_OBJECT_MAX;
		public const int BOSS_MAX					= BattleObject.BOSS_OBJECT_MAX;
		public const int ELEMENT_TYPE_MAX			= (int)eELEMENT_TYPE.eELEMENT_NUM;
		public const int ARMY_TYPE_MAX				= (int)eARMY_TYPE.eARMY_NUM;

		/// <summary>
		/// Helper units sit after the own cards, so a helper's unit ID is its member index plus
		/// this offset.
		/// </summary>
		public const int DEFAULT_SUMMON_OFFSET		= PLAYER_MAX;

		/// <summary>
		/// Item and badge rarity of the first drop row; lower rarities share it.
		/// </summary>
		public const int RARITY_STAR2_INDEX			= 2;

		// SOUND (AudioManagerの登録番号)
		public const int SE_ARMY_SELECT_1_INDEX		= 13;
		public const int SE_BF_GATE_OPEN_INDEX		= 16;
		public const int SE_BF_FINISH_INDEX			= 17;
		public const int SE_BF_WAVE_INDEX			= 18;
		public const int BGM_BF_NORMAL_INDEX		= 0;
		public const int BGM_BF_BOSS_INDEX			= 1;
		public const int BGM_BF_CLEAR_INDEX			= 2;
		public const int CUT_IN_BOSS_VOICE_INDEX	= 5;
		public const int CUT_IN_BOSS_GET_VOICE_INDEX	= 6;

		// EFFECT
		public const int PAR_EVENT_CLICK_EFFECT_ID	= (int)EffectManager_Script.eParticleList.eEfcButtonTap;

		// SKILL
		/// <summary>
		/// Seconds within which the next skill joins the combo.
		/// </summary>
		public const float SKILL_COMBO_REAL_DELAY	= 3.0f;

		// DOPPELGANGER
		public const int DOPPEL_UNIT_NUM			= 3;		// 残像の数 (DOPPEL_UNIT_MAX以下)
		public const int DOPPEL_UNIT_INIT_LATE		= 3;		// 残像1体ごとの遅れフレーム
		public const int DOPPEL_UNIT_INIT_LATE_AURA	= 5;		// 残像1体ごとのオーラ待ちフレーム

		// GVG / MATCHLESS HELPERS
		public const float GVG_RESCUE_TIME			= BattleGvG.GVG_RESCUE_WAIT;
		public const int GVG_SUMMON_MAX				= BattleGvG.GVG_MAX_SUMMON;
		public const int HELP_SUMMON_MAX			= BattleMatchless.MAT_MAX_SUMMON;
		public const int CLAN_LV_LEVEL1				= BattleGvG.GVG_TIME_LEVEL1;
		public const int CLAN_LV_LEVEL2				= BattleGvG.GVG_TIME_LEVEL2;
		public const int MUSOU_LV_LEVEL1			= BattleGvG.GVG_TIME_LEVEL1;
		public const int MUSOU_LV_LEVEL2			= BattleGvG.GVG_TIME_LEVEL2;
	}
}
