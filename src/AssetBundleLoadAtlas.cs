/*
 * Applies an atlas loaded from an asset bundle to a serialized list of sprites. In edit mode the
 * base update and destroy logic is skipped, so Set can re-apply the serialized atlas while the
 * game is not playing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AssetBundleLoadAtlas : AssetBundleLoadBase{

	//-------------------------------------------------------------------
	/*更新禁止*/
    [SerializeField]private UIAtlas		MyAtlas;
	[SerializeField]private UISprite[]	MySprite;

	public 		UIAtlas		hasAtlas{
		get{return MyAtlas;}
	}
	
	public void Set(){
		foreach( UISprite us in MySprite ){
			if( us == null ){ continue; }
			
			us.atlas = MyAtlas;
			
			// Only sprites at unit scale are resized to their pixel size; scaled sprites keep
			// their current size.
			if( us.transform.localScale == Vector3.one){
				us.MakePixelPerfect();
			}
		}
	}
	//-------------------------------------------------------------------

    protected   override void Create(){
		GameObject obj = (GameObject) Global.assetBundleManager.Get( MyAssetBundleNo ).Object[ 0 ].asset;

		MyAtlas = obj.GetComponent< UIAtlas >();
		Set();
	}

	protected	override void Update(){
		if( Application.isPlaying == true ){ base.Update(); }
	}

	protected	override void OnDestroy(){
		if( Application.isPlaying == true ){ base.OnDestroy(); }
	}
}
