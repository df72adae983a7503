/*
 * Instantiates a battle unit prefab from an asset bundle under this object, starts its wait
 * animation and can set a sorting order on the sprites below it. Loading again replaces the
 * previous instance, and destroying this object destroys that instance too.
 */
using UnityEngine;

public class AssetBundleLoadBattleUnit : AssetBundleLoadBase {
	//---------------------------------------------------------------------------
	private UnitBaseAnim		MyUnitBaseAnim = null;
	private int					MyDepth = -1;

	public	UnitBaseAnim		hasUnitBaseAnim{ get{ return MyUnitBaseAnim; } }
	/// <summary>
	/// Write-only and read only inside Create, so a new value takes effect when Create next runs;
	/// the default of -1 leaves sorting orders unchanged.
	/// </summary>
	public int					hasDepth		{ set{ MyDepth = value; } }
	//---------------------------------------------------------------------------
	
	protected	override void Create(){
		GameObject obj = (GameObject) Global.assetBundleManager.Get( MyAssetBundleNo ).Object[ 0 ].asset;
		
		if( MyUnitBaseAnim != null ){
			Destroy( MyUnitBaseAnim.gameObject );
		}

		GameObject temp = Instantiate( obj ) as GameObject;
		temp.transform.parent		= gameObject.transform;
		temp.transform.localPosition= Vector3.zero;
		temp.transform.localScale	= Vector3.one;	
		temp.SetActive( true );

		MyUnitBaseAnim				= temp.GetComponent< UnitBaseAnim >();
		MyUnitBaseAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT  , Vector2.zero );

		if( MyDepth >= 0 ){
			// Iterating a Transform visits only its direct children, so only renderers on the new
			// instance's root and on other direct children get MyDepth, while deeper ones keep
			// theirs.
			foreach( Transform child in transform ){
				SpriteRenderer sr = child.GetComponent< SpriteRenderer >();
				if( sr != null ){
					sr.sortingOrder = MyDepth ;
				}
			}
		}
	}
	
	protected	override void OnDestroy(){
		base.OnDestroy();

		if( MyUnitBaseAnim != null ){
			Destroy( MyUnitBaseAnim.gameObject );
			MyUnitBaseAnim =  null;
		}
	}
}
