/*
 * Instantiates the first asset of a bundle as a child of a chosen parent, or of this object when
 * no parent is set, and resets its local position and scale. Reloading replaces the previous
 * instance, and destroying this object destroys that instance as well.
 */
using UnityEngine;

public class AssetBundleLoadObject : AssetBundleLoadBase {
    //-------------------------------------------------------------------
	[SerializeField]private	GameObject					MyParent;
	private					GameObject					MyObject;
	//-------------------------------------------------------------------

	public					GameObject					hasObject{
		get{return MyObject;}
	}

	public 					GameObject					hasParent{
		// Changing the parent after loading moves the existing instance; before loading it only
		// decides where Create places the new one.
		set{
			MyParent = value;
			if( MyObject != null ) {  MyObject.transform.parent = MyParent.transform; }
		}
		get{return MyParent;}
	}
	
	protected	override void Create(){
		GameObject obj = (GameObject) Global.assetBundleManager.Get( MyAssetBundleNo ).Object[ 0 ].asset;
		
		if( obj == null ){ return; }

		if( MyObject != null ){
			Destroy( MyObject );
		}

		MyObject = Instantiate( obj ) as GameObject;
		if( MyParent != null ){
			MyObject.transform.parent = MyParent.transform;
		}else{
			MyObject.transform.parent = gameObject.transform;
		}

		MyObject.transform.localPosition= Vector3.zero;
		MyObject.transform.localScale	= Vector3.one;	
		MyObject.SetActive( true );
	}
	
	protected	override void OnDestroy(){
		base.OnDestroy();

		Destroy( MyObject );
		MyObject =  null;
	}
}
