/*
 * Sizes a debug hit marker from the unit component on its parent. It tries PlayerUnit,
 * GeneralUnit, EnemyUnit and BossUnit in that order and stops at the first one present. The marker
 * sits at the parent's origin, raised by the boss Y offset for bosses, with a uniform scale of
 * twice the hit range, so a range of 1.5 gives a scale of 3. For raid enemies it also places a
 * marker loaded from Resources under each raid skill and lock-skill object.
 */
using UnityEngine;

//-------------------------------------------------
// クラス宣言
//-------------------------------------------------
public class DebugBattleHitDraw : MonoBehaviour
{
	/////////////////////////////////////////////////
	// 初期化
	/////////////////////////////////////////////////
	private void Start()
	{
		PlayerUnit	playerObj  = transform.parent.GetComponent<PlayerUnit>();
		if( playerObj)
		{
			var _objsize = playerObj.GetObjHitRange()*2.0f;
	
			transform.localPosition = new Vector3( 0.0f,0.0f,0.0f);
			transform.localScale	= new Vector3( _objsize,_objsize,_objsize );	// 円の表示
			return;
		}

		GeneralUnit	generalObj = transform.parent.GetComponent<GeneralUnit>();
		if( generalObj)
		{	
			var _objsize = generalObj.GetObjHitRange()*2.0f;

			transform.localPosition = new Vector3( 0.0f,0.0f,0.0f);
			transform.localScale	= new Vector3( _objsize,_objsize,_objsize );	// 円の表示
			return;
		}

		EnemyUnit	enemyObj = transform.parent.GetComponent<EnemyUnit>();
		if( enemyObj)
		{
			var _objsize = enemyObj.GetObjHitRange()*2.0f;

			transform.localPosition = new Vector3( 0.0f,0.0f,0.0f);
			transform.localScale	= new Vector3( _objsize,_objsize,_objsize );	// 円の表示

			if( enemyObj.GetRaidFlag())
			{
				GameObject	mDebug_HitObj = Resources.Load( "OnRom/BattleData/Debug/DebugHitObj" ) as GameObject;	
				float	atk_w = enemyObj.GetRaidAtkRangeW( 0 );
				float	atk_h = enemyObj.GetRaidAtkRangeH( 0 );
				float	top   = enemyObj.GetRaidOffsetY( 0 );
				int	cnt		  = 0;

				// Walks the indices until one where both the skill and the lock-skill object are
				// null. An index with only one of them still gets its marker, and every marker
				// uses the size and offset of index 0.
				while( true )
				{
					GameObject	pObj1 = enemyObj.GetRaidSkillObj( cnt );
					GameObject	pObj2 = enemyObj.GetRaidLockSkillObj( cnt );
					var	objw = atk_w * 1.0f;
					var	objh = atk_h * 1.0f;

					if( pObj1 != null )
					{
						GameObject	pEffectObj;
						pEffectObj = Instantiate( mDebug_HitObj ) as GameObject;
						pEffectObj.transform.parent = pObj1.transform;
						pEffectObj.transform.localPosition = new Vector3( 0.0f, top, 0.0f);
						pEffectObj.transform.localScale	   = new Vector3( objw, objh, 1.0f );

						if( enemyObj.GetRaidAtkType(0) == BossUnit.ATK_TYPE.ATK_TYPE_CIRCLE )
						{
							// Circle attacks flatten the marker to 0.45 of its width, so a width
							// of 2 gives a height of 0.9.
							pEffectObj.transform.localScale = new Vector3( objw, objw*0.45f, 1.0f );
						}
					}

					if( pObj2 != null )
					{
						GameObject	pEffectObj;
						pEffectObj = Instantiate( mDebug_HitObj ) as GameObject;
						pEffectObj.transform.parent = pObj2.transform;
						pEffectObj.transform.localPosition = new Vector3( 0.0f, top, 0.0f);
						pEffectObj.transform.localScale	   = new Vector3( objw, objh, 1.0f );
					}

					if( pObj1 == null && pObj2 == null)
					{
						break;
					}
					
					cnt ++;
				}

			}

			return;
		}

		BossUnit	bossObj = transform.parent.GetComponent<BossUnit>();
		if( bossObj)
		{
			var _objsize = bossObj.GetObjHitRange()*2.0f;

			transform.localPosition	= new Vector3( 0.0f,bossObj.GetOffsetY(),0.0f);
			transform.localScale	= new Vector3( _objsize,_objsize,_objsize );	// 円の表示
			return;
		}
	}
}
