/*
 * Starts a battle once and then destroys itself. It finds the scene object named BattleRoot,
 * passes it and its mode flags to the battle manager, runs SetBattleInitData, gives BattleRoot the
 * camera and UI root, and activates play.
 */
using Battle;
using UnityEngine;

public class BattleController : MonoBehaviour
{

	public GameObject mCamera;
    public GameObject mUIRoot;


	public BattleManager_Script mBattleManager;
	
	
	private GameObject mBattleRootObj;
	private BattleRoot mBattleRoot;
	
	// Use this for initialization
	void Start() {
		
        Resources.UnloadUnusedAssets();

		
		// If no active object is named "BattleRoot", Find returns null and the GetComponent call
		// on the next line throws.
		mBattleRootObj = GameObject.Find( "BattleRoot" );
		mBattleRoot = mBattleRootObj.GetComponent<BattleRoot>();
		
		mBattleManager.mBattleRoot = mBattleRoot;
		mBattleManager.SetGvGModeFlag( mBattleRoot.mGvGModeFlag );
		mBattleManager.SetSubjugationFlag( mBattleRoot.mSubjugationFlag );
		mBattleManager.SetMatchlessModeFlag( mBattleRoot.mMatchlessModeFlag );
		mBattleManager.SetBattleInitData();
    	mBattleRoot.mCamera = mCamera;
        mBattleRoot.mUIRoot = mUIRoot;
		
		mBattleRoot.SetGameActive();
		
		
		Destroy( this.gameObject );
	}

	
}
