/*
 * Releases the loaded asset bundles, unloads unused assets, then loads the scene stored in
 * BattleData.NextSceneName.
 */
using UnityEngine;

public class BattleEndScene : MonoBehaviour
{
    // Use this for initialization
	void Start() 
	{
        Global.assetBundleManager.Release();
        Resources.UnloadUnusedAssets();
        Application.LoadLevel(BattleData.NextSceneName);
	}
}
