namespace LitJson.CalreTo
{
  /// <summary>
  /// Owned card: master data plus level, badge sockets 0 to 4 and extra stats.
  /// </summary>
  public class UserDetailCardContainer : MasterCardContainer
  {
    /// <summary>
    /// ユーザー戦士 ID
    /// </summary>
    public long user_card_id;
    /// <summary>
    /// プレイヤー ID
    /// </summary>
    public long user_id;
    /// <summary>
    /// Lv
    /// </summary>
    public int level;
    /// <summary>
    /// 経験値
    /// </summary>
    public int exp;
    /// <summary>
    /// 覚醒レベル
    /// </summary>
    public int awake;
    /// <summary>
    /// リリース防止モード
    /// </summary>
    public int protect;
    /// <summary>
    /// 位置0のソウルID
    /// </summary>
    public int badge_pos0_id;
    /// <summary>
    /// 位置1のソウルID
    /// </summary>
    public int badge_pos1_id;
    /// <summary>
    /// 位置2のソウルID
    /// </summary>
    public int badge_pos2_id;
    /// <summary>
    /// 位置3のソウルID
    /// </summary>
    public int badge_pos3_id;
    /// <summary>
    /// 位置4のソウルID
    /// </summary>
    public int badge_pos4_id;
    /// <summary>
    /// バッジレアリティ
    /// </summary>
    public int badge_pos0_rarity;
    /// <summary>
    /// バッジレアリティ
    /// </summary>
    public int badge_pos1_rarity;
    /// <summary>
    /// バッジレアリティ
    /// </summary>
    public int badge_pos2_rarity;
    /// <summary>
    /// バッジレアリティ
    /// </summary>
    public int badge_pos3_rarity;
    /// <summary>
    /// バッジレアリティ
    /// </summary>
    public int badge_pos4_rarity;
    /// <summary>
    /// ソウルパワー
    /// </summary>
    public float badge_id0_power;
    /// <summary>
    /// ソウルパワー
    /// </summary>
    public float badge_id1_power;
    /// <summary>
    /// ソウルパワー
    /// </summary>
    public float badge_id2_power;
    /// <summary>
    /// ソウルパワー
    /// </summary>
    public float badge_id3_power;
    /// <summary>
    /// ソウルパワー
    /// </summary>
    public float badge_id4_power;
    /// <summary>
    /// 攻撃重大率
    /// </summary>
    public int ex_critical;
    /// <summary>
    /// 重症
    /// </summary>
    public int ex_base_hp;
    /// <summary>
    /// アタックベース
    /// </summary>
    public int ex_base_attack;
    /// <summary>
    /// 防御ベース
    /// </summary>
    public int ex_base_defense;
    /// <summary>
    /// リーダースキル
    /// </summary>
    public int ex_leader_skill_id;
    /// <summary>
    /// スキル
    /// </summary>
    public int ex_skill_id;
    /// <summary>
    /// 赤属性
    /// </summary>
    public int ex_elementRed;
    /// <summary>
    /// 青属性
    /// </summary>
    public int ex_elementBlue;
    /// <summary>
    /// 緑属性
    /// </summary>
    public int ex_elementGreen;
    /// <summary>
    /// 黄色属性
    /// </summary>
    public int ex_elementYellow;
    /// <summary>
    /// 紫属性
    /// </summary>
    public int ex_elementPurple;
    /// <summary>
    /// ムーブスピード
    /// </summary>
    public float ex_moveSpeed;
    /// <summary>
    /// 攻撃スピード
    /// </summary>
    public float ex_attackSpeed;
    /// <summary>
    /// 攻撃範囲
    /// </summary>
    public float ex_attackRange;
    /// <summary>
    /// サーチレンジ
    /// </summary>
    public float ex_searchRange;
    /// <summary>
    /// スキル間隔
    /// </summary>
    public int ex_sp;
    /// <summary>
    /// パーティコスト
    /// </summary>
    public int ex_cost;
    /// <summary>
    /// カードストーリー解放ID
    /// </summary>
    public int card_story_id;
    /// <summary>
    /// カードストーリー最大開放ID
    /// </summary>
    public int card_story_id_max;
    /// <summary>
    /// 過去アタック
    /// </summary>
    public int last_atk;
    /// <summary>
    /// 過去防御
    /// </summary>
    public int last_def;
    /// <summary>
    /// 最終HP
    /// </summary>
    public int last_hp;
    /// <summary>
    /// 表示かどうか
    /// </summary>
    public int is_disp;
    /// <summary>
    /// 取得日
    /// </summary>
    public long get_date;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    /// <summary>
    /// Shallow copy: value fields are copied, and reference-type fields point to the same objects
    /// as the original.
    /// </summary>
    public object Clone()
      {
        return MemberwiseClone();
      }
    }
}
