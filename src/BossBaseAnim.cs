using UnityEngine;

/// <summary>
/// Boss animation: plays the clip of a boss action state. Like GeneralBaseAnim, one clip a state
/// without directions.
/// </summary>
public class BossBaseAnim : BaseAnimator
{
	/// <summary>
	/// やられ演出の種類 (0:通常 1:別演出)。インスペクタで設定
	/// </summary>
	public int DeadType;

	//行動状態
	eBOSS_ANIMATION_STATE	mAnim;

	//行動状態を取得する
	public eBOSS_ANIMATION_STATE GetAnimState()
	{
		return this.mAnim;
	}

	protected override void Awake()
	{
		base.Awake();							//ベースを呼ぶ

		// eSTATE_BOSS_MAX marks that no action state has been played yet.
		mAnim = eBOSS_ANIMATION_STATE.eSTATE_BOSS_MAX;
	}

	//任意の行動アニメをさせる
	public bool PlayAnim( eBOSS_ANIMATION_STATE eAnim )
	{
		// The state is stored before the switch, so an unmatched value is still saved even though
		// false is returned.
		this.mAnim = eAnim;

		switch( this.mAnim )
		{
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_WAIT:		//待機
			ChangeAnim( BattleBossAnime.Boss_Wait_Anim, 0 );
			break;
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK01:	//攻撃１
			ChangeAnim( BattleBossAnime.Boss_Atk1_Anim, 0 );
			break;
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_ATTACK02:	//攻撃２
			ChangeAnim( BattleBossAnime.Boss_Atk2_Anim, 0 );
			break;
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_DAMAGE:		//ダメージ
			ChangeAnim( BattleBossAnime.Boss_Damage_Anim, 0 );
			break;
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_MOVE:		//移動
			ChangeAnim( BattleBossAnime.Boss_Walk_Anim, 0 );
			break;
		case eBOSS_ANIMATION_STATE.eSTATE_BOSS_CHARGE:		//チャージ
			ChangeAnim( BattleBossAnime.Boss_Charge_Anim, 0 );
			break;
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL0:		//スキル
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL1:
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL2:
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL3:
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL4:
		case eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL5:
			ChangeAnim( BattleBossAnime.BOSS_SKILL_ANIM_TBL[this.mAnim - eBOSS_ANIMATION_STATE.sSTATE_BOSS_SKILL0], 0 );
			break;
		default:
			return false;
		}

		return true;
	}
}
