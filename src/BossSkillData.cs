using UnityEngine;

/// <summary>
/// Holds the boss's rage skills as set in the inspector on the boss prefab; no logic of its own.
/// BossUnit reads it from the boss's children and rescales start_hp/end_hp from percent to HP.
/// </summary>
public class BossSkillData : MonoBehaviour
{
	[System.Serializable]
	public class SkillData
	{
		public int						skill_id;		// 技ID (子オブジェクト "skill<ID>base"/"skill<ID>lock")
		public eRAGE_SKILL_TYPE			skill_type;		// 技の種類
		public int						start_hp;		// 発動開始HP(%)
		public int						end_hp;			// 発動終了HP(%)
		public int						hit_num;		// ヒット数
		public float					hit_range;		// ヒット範囲(直径)
		public float					offset_y;		// Yオフセット
		public float					atk_rate;		// 攻撃倍率
		public eBOSS_ANIMATION_STATE	anim_state;		// 使用するアニメーション
		public float					move_time;		// 移動時間(秒)
		public int						probability;	// 発動確率
		public bool						random_flag;	// ランダム配置フラグ
	}

	public SkillData[] mSkillData = new SkillData[0];
}
