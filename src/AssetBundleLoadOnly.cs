/*
 * A loader that only sets the base load-only flag after base Awake.
 */
using UnityEngine;

public class AssetBundleLoadOnly : AssetBundleLoadBase {
	
	protected override void Awake () {
		base.Awake ();
        
        MyLoadOnly = true;

    }
}
