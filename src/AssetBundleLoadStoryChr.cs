/*
 * Instantiates a story character prefab from an asset bundle under this object and shows the face
 * chosen by a stored number. Reloading replaces the previous instance, and destroying this object
 * destroys that instance as well.
 */
using UnityEngine;

public class AssetBundleLoadStoryChr : AssetBundleLoadBase {
	//---------------------------------------------------------------------------
	private StoryChr	MyStoryChr = null;
	private int			MyFaceNo = 0;
	
	public	StoryChr			hasStoryChr{ get{ return MyStoryChr; } }
	public	int					hasFaceNo{
		set{
			// The number is kept even before anything is loaded, and Create applies it to each new
			// instance, so a face chosen early still shows.
			MyFaceNo = value;
			if( MyStoryChr != null ){
				MyStoryChr.SetActive( MyFaceNo );
			}
		}
	}
	//---------------------------------------------------------------------------
	
	protected	override void Create(){
		GameObject obj = (GameObject) Global.assetBundleManager.Get( MyAssetBundleNo ).Object[ 0 ].asset;
		
		if( MyStoryChr != null ){
			Destroy( MyStoryChr.gameObject );
		}

		GameObject temp = Instantiate( obj ) as GameObject;
		temp.transform.parent		= gameObject.transform;
		temp.transform.localPosition= Vector3.zero;
		temp.transform.localScale	= Vector3.one;	
		temp.SetActive( true );

		MyStoryChr				= temp.GetComponent< StoryChr >();
		MyStoryChr.SetActive( MyFaceNo );
	}
	
	protected	override void OnDestroy(){
		base.OnDestroy();

		if( MyStoryChr != null ){
			Destroy( MyStoryChr.gameObject );
			MyStoryChr =  null;
		}
	}
}
