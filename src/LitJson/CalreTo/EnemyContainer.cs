/*
 * Holds one enemy's full battle data as public fields: drops, base and growth stats, element
 * values, movement and attack tuning, bullet data, additional skill settings, and the special
 * skill (bl) projectile and effect settings. It also holds three forced type, target and value
 * triples and the final stats. ToJson is declared among the fields, which changes nothing, because
 * LitJson finds public fields by reflection wherever they are declared.
 */
using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;
namespace LitJson.CalreTo {
	public class EnemyContainer {
		public int drop_sp;
		public int drop_money;
		public int drop_orb;
		public int level;
		public int id;
		public int cardno;
		public string name;
		public string disp_name;
		public int army_type; // 陣営ID(0,1)
		public int enemy_kind;
		public int critical;
		public int base_hp;
		public int base_attack;
		public int base_defense;
		public int growth_hp;
		public int growth_attack;
		public int growth_defense;
		public int player_attack;
		public int elementType;// エレメンタルタイプ
		/// <summary>
		/// elementRed through elementPurple give one integer per colour, kept apart from
		/// elementType, which holds a single element.
		/// </summary>
		public int elementRed;
		public int elementBlue;
		public int elementGreen;
		public int elementYellow;
		public int elementPurple;
		
		
		
		
		public float moveSpeed;
		public float attackSpeed;
		public float attackRange;
		public int bulletID;
		public float bulletHitRange;
		public float objectHitRange;
		public float priorityOffset;
		public float iconOffset;
		public float hpBarOffset;
		public int special_enemy_type; // 特殊敵タイプ（0,1）
		public int additional_type; // 追加技能タイプ（0,1,2） ノーマル、範囲化、スロウ
		public int additional_max; // 追加技能アタッチ数（0,1,2,3,4,5）***最大6体のみ
		public float additional_rate; // 追加技能アタッチ参戦率（6体いない場合3体範囲化で1.0であればアタッチされる）　ワンダーランドのスロウを参照
		
		
		public int sub;
		
		
		// 必殺スキル
		public int blBulletRotateType; // 弾の回転タイプ(0:なし, 1:自動, 2:方向にあわせて)
		public int blStartAnimIndex; // 投げ攻撃の場合のモーション開始タイミング（0~)
		public float blObjectHitRange; // 当たり判定の大きさ
		public float blDamageRange; // ダメージ範囲(おそらく使われていない。)
		public float blMoveSpeed; // 移動速度(自動移動の場合になくしてもよいが、かなり速い数値になる)
		public float blMoveSpeedAcceleration; // 加速度(上に書いた通り、速度0指定した場合はなくすこと)
		public float blMoveMaxSpeed; // 最高速度 (速度が速い場合があり得るので指定もあり…)
		public float blEffectOffsetX; // エフェクトのオフセットx
		public float blEffectOffsetY; // エフェクトのオフセットy
		
		
		public int blStartEffectID; // 出現エフェクトID
		public int blTrackEffectID; // 追跡エフェクトID
		public int blSubTrackEffectID; // 補助の追跡エフェクトID
		public int blEndEffectID; // 破裂エフェクトID
		/// <summary>
		/// These nine fields form three triples grouped by their number: type1 belongs with target1
		/// and value1, and so on up to 3.
		/// </summary>
		public int type1; //必殺時強制付加パラメーター
		public int target1; //必殺時強制付加パラメーター
		public int value1; //必殺時強制付加パラメーター
		public int type2; //必殺時強制付加パラメーター
		public int target2; //必殺時強制付加パラメーター
		public int value2; //必殺時強制付加パラメーター
		public int type3; //必殺時強制付加パラメーター
		public int target3; //必殺時強制付加パラメーター
		public int value3; //必殺時強制付加パラメーター
		public float skill_damage_rate; //ダメージ倍率
		public int last_hp; //最終HP
		public int last_atk; //最終攻撃
		public int last_def; //最終防御
		public int is_rare;
		public string ToJson() {return JsonMapper.ToJson(this);}
		/// <summary>
		/// damageType and searchRange come after ToJson but are still ordinary public fields, so
		/// JsonMapper reads and writes them like the rest.
		/// </summary>
		public int damageType;
		
		public float searchRange;		//対象を捉えるまでの長さ
	}
}
