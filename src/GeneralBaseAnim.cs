/*
 * Wraps BaseAnimator to play a general unit's action animations by state and remembers the last
 * state requested.
 */
using UnityEngine;

public class GeneralBaseAnim : BaseAnimator
{
	//行動状態
	eGENERAL_ANIMATION_STATE	mAnim;						//49行動状態


	//**************************************************49-109
	//行動状態を取得する
	public  eGENERAL_ANIMATION_STATE  GetAnimState()
	{
		return this.mAnim;
	}

	//**************************************************49-101
	protected override void Awake()
	{
		base.Awake();							//ベースを呼ぶ
	
		// The MAX value marks that no action has been requested yet and is not mapped to any
		// animation.
		mAnim = eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MAX;	//49行動状態
	}

	//**************************************************49-102
	//任意の行動アニメをさせる
	public bool PlayAnim( eGENERAL_ANIMATION_STATE  eAnim )
	{
		bool	 bWorkFlag = true;
		
		// Stored before the switch, so an unmapped state is still returned by GetAnimState even
		// though nothing plays.
		this.mAnim = eAnim;								//49行動状態保存
		
		//保存した状態からアニメ処理
		switch( this.mAnim )
		{
		// Each mapped state switches to its BattleGeneralAnime clip through ChangeAnim, with 0 as
		// the second argument.
		case  eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT:		//待機
			ChangeAnim( BattleGeneralAnime.General_Wait_Anim, 0 );
			break;
		case  eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DAMAGE:	//ダメージ
			ChangeAnim( BattleGeneralAnime.General_Damage_Anim, 0 );
			break;
		case  eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MOVE:		//移動
			ChangeAnim( BattleGeneralAnime.General_Walk_Anim, 0 );
			break;
		case  eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DOWN:		//やられ
			ChangeAnim( BattleGeneralAnime.General_Down_Anim, 0 );
			break;
		case  eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_ANIUP:	//能力上昇
			ChangeAnim( BattleGeneralAnime.General_AniUp_Anim, 0 );
			break;
		case  eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_HEAL:		//回復
			ChangeAnim( BattleGeneralAnime.General_Heal_Anim, 0 );
			break;
		case  eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_SUMMON:	//009-043
			ChangeAnim( BattleGeneralAnime.General_Summon_Anim, 0 );
			break;
		case  eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WIN:	//027-153
			ChangeAnim( BattleGeneralAnime.General_Win_Anim, 0 );
			break;
		default:
			// States without a clip, including the MAX value, return false and make no ChangeAnim
			// call.
			bWorkFlag  = false;
			return bWorkFlag;
		}
		
		return bWorkFlag;
	}
}
