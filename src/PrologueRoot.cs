/*
 * Plays a two-part prologue. A per-frame state machine in Update loads one asset bundle holding a
 * list of two prefabs and instantiates both under the main panel. It then shows the first
 * animation, fades over to the second, and finally loads the Tutorial or MyPage scene. While each
 * part plays, its MecanimEvent component is polled for pending BGM and SE cues, which are played
 * on the AudioManager and then cleared. SetSkip jumps from a playing part to that part's end
 * state, and a failed bundle load opens a retry dialog.
 */
using UnityEngine;

public class PrologueRoot : MonoBehaviour
{

	/// <summary>
	/// States advance in declaration order. ePR1_END and eALL_END wait for the running fade-out to
	/// finish before moving on.
	/// </summary>
	private enum ePROLOGUE_STATE
	{
		eLOAD_STATE,
		eINIT_STATE,

		ePR1_STATE,
		ePR1_END,

		ePR2_STATE,

		eALL_END
	}

	[SerializeField]
	private GameObject mMainPanel;

    [SerializeField]
    private AudioManager mAudioManager;

	private ePROLOGUE_STATE mPrState;

	private GameObject mPr1Obj;
	private GameObject mPr2Obj;

    private Animator mPr1Animator;
    private Animator mPr2Animator;

	private MecanimEvent mPr1Event;
	private MecanimEvent mPr2Event;

    
    /// <summary>
    /// mBundleErrorFlag keeps the load state from reopening the error dialog on every frame while
    /// it is showing. mLoadFlag separates issuing the load request from polling it on later frames.
    /// </summary>
    private bool mBundleErrorFlag;
    private bool mLoadFlag;
    private AssetBundleObjects m_AssetBundleObjects;
    private int mAssetBundleID;

	// Use this for initialization
	void Awake()
	{
		Application.targetFrameRate = Global.DefaultFPS;
		
		// Without an active connection the scene is sent to Title. The rest of Awake still runs in
		// this frame because nothing returns here.
		if(dataContainer.Connecting == false){
			Application.LoadLevel("Title");
		}

		
		mPrState = ePROLOGUE_STATE.eLOAD_STATE;

        mBundleErrorFlag = false;
        mLoadFlag = false;
	}

    void Start()
    {
        FadeManager.Instance.Wait(true);
    }

	// Update is called once per frame
	void Update()
	{

		switch (mPrState) {

		case ePROLOGUE_STATE.eLOAD_STATE:

            if (mBundleErrorFlag == false)
            {
                // This check runs before the load branches, so a failure found while polling stops
                // the state here. The dialog's retry callback, BundleParamReset, clears both flags
                // so that the next frame requests the bundle again.
                if (m_AssetBundleObjects != null && m_AssetBundleObjects.isError == true)
                {
                    mBundleErrorFlag = true;
                    CreateErrorBundleWindow(BundleParamReset);
                    return;
                }


                if (mLoadFlag == false)
                {
                    string prologue_str = "Prologue/PrList";                    
                    
                    mAssetBundleID = Global.assetBundleManager.Load(prologue_str, null);
                    m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

                    mLoadFlag = true;

                }
                else
                {
                    if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone == true)
                    {



                        // The bundle's first asset must be a GameObject carrying a GameObjectList
                        // whose entries 0 and 1 are the first and second prologue prefabs.
                        GameObject loadBundle = (GameObject)m_AssetBundleObjects.Object[0].asset;

                        GameObjectList tmp = loadBundle.GetComponent<GameObjectList>();

                        mPr1Obj = Instantiate(tmp.ListData[0]) as GameObject;
                        mPr2Obj = Instantiate(tmp.ListData[1]) as GameObject;

                        // The instances are activated, parented under mMainPanel and reset to unit
                        // scale and zero local position. Their components are fetched, and then
                        // they are deactivated until their part begins.
                        mPr1Obj.SetActive(true);
                        mPr2Obj.SetActive(true);

                        mPr1Obj.transform.parent = mMainPanel.transform;
                        mPr2Obj.transform.parent = mMainPanel.transform;

                        //スケール、位置調整
                        mPr1Obj.transform.localScale = new Vector3(1, 1, 1);
                        mPr1Obj.transform.localPosition = new Vector3(0, 0, 0);
                        mPr2Obj.transform.localScale = new Vector3(1, 1, 1);
                        mPr2Obj.transform.localPosition = new Vector3(0, 0, 0);

                        mPr1Animator = mPr1Obj.GetComponent<Animator>();
                        mPr2Animator = mPr2Obj.GetComponent<Animator>();

                        mPr1Event = mPr1Obj.GetComponent<MecanimEvent>();
                        mPr2Event = mPr2Obj.GetComponent<MecanimEvent>();

                        mPr1Obj.SetActive(false);
                        mPr2Obj.SetActive(false);

                        // Once both instances exist the bundle is no longer needed, so the handle
                        // is dropped, the bundle is unloaded by ID, the manager is released and
                        // unused assets are freed. An ID of -1 marks that no bundle is held.
                        m_AssetBundleObjects = null;
                        Global.assetBundleManager.Unload(mAssetBundleID);
                        mAssetBundleID = -1;
                        Global.assetBundleManager.Release();
                        Resources.UnloadUnusedAssets();
                        mLoadFlag = false;

                        mPrState = ePROLOGUE_STATE.eINIT_STATE;
                    }
                }
            }
			break;

		case ePROLOGUE_STATE.eINIT_STATE:

			// BGM track 0 starts looping together with the first part's fade-in.
			FadeManager.Instance.FadeIn(0.4f);
			
			mPr1Obj.SetActive(true);
			
			mPrState = ePROLOGUE_STATE.ePR1_STATE;
			
			mAudioManager.PlayBgm(0);
            mAudioManager.SetLoopBgm(true);

			break;

		case ePROLOGUE_STATE.ePR1_STATE:

			Debug.Log(mPr1Event.GetEventBgm());

			// On layer 0, normalizedTime reaches 1.0 once the current state has played through one
			// time, which ends the part.
			AnimatorStateInfo stateInfo1 = mPr1Animator.GetCurrentAnimatorStateInfo(0);
			if( stateInfo1.normalizedTime >= 1.0f ){
				
				//アニメーション終了
				FadeManager.Instance.FadeOut(0.4f);
				
				// StopFadeBgm is called only when IsFadeBgm reports false.
				if(mAudioManager.IsFadeBgm() == false)
					mAudioManager.StopFadeBgm();
				
				mPrState = ePROLOGUE_STATE.ePR1_END;
				
				break;
			}

			//BGM,SE判定
			//BGM
			if( mPr1Event.GetEventBgm() > -1 ) {

				mAudioManager.PlayBgm(mPr1Event.GetEventBgm());
				mAudioManager.SetLoopBgm(true);
				mPr1Event.OffEventBgm();
			}else if(mPr1Event.GetEventBgm() == -2 ){
				//停止
				mAudioManager.StopFadeBgm();
				mPr1Event.OffEventBgm();
			}
			
			//SE
			if(mPr1Event.GetEventSe() > -1 ){
				
				mAudioManager.PlaySe(mPr1Event.GetEventSe() );
				mPr1Event.OffEventSe();
			}

			break;

		case ePROLOGUE_STATE.ePR1_END:
			
			// This waits on the fade-out started when part 1 ended or was skipped, then swaps the
			// visible instance and fades back in.
			if(FadeManager.Instance.isEnd == true ){
				
				mPr1Obj.SetActive(false);
				mPr2Obj.SetActive(true);
				
				FadeManager.Instance.FadeIn(0.4f);

				mPrState = ePROLOGUE_STATE.ePR2_STATE;
			}
			break;

		case ePROLOGUE_STATE.ePR2_STATE:

			// Same end test and cue handling as part 1, but for the second instance.
			AnimatorStateInfo stateInfo2 = mPr2Animator.GetCurrentAnimatorStateInfo(0);
			if( stateInfo2.normalizedTime >= 1.0f ){
				
				//アニメーション終了
				FadeManager.Instance.FadeOut(0.4f);

				if(mAudioManager.IsFadeBgm() == false)
					mAudioManager.StopFadeBgm();

				mPrState = ePROLOGUE_STATE.eALL_END;
				
				break;
			}
			
			//BGM,SE判定
			//BGM
			if( mPr2Event.GetEventBgm() > -1 ) {
				
				mAudioManager.PlayBgm(mPr2Event.GetEventBgm());
                mAudioManager.SetLoopBgm(true);
				mPr2Event.OffEventBgm();

			}else if(mPr2Event.GetEventBgm() == -2 ){
				//停止

				mAudioManager.StopFadeBgm();
				mPr2Event.OffEventBgm();
			}
			
			//SE
			if(mPr2Event.GetEventSe() > -1 ){
				
				mAudioManager.PlaySe(mPr2Event.GetEventSe() );
				mPr2Event.OffEventSe();
			}


			break;

		case ePROLOGUE_STATE.eALL_END:

			// After the final fade-out, BGM stops and both instances are hidden before the scene
			// change.
			if(FadeManager.Instance.isEnd == true ){
				
				mAudioManager.StopBgm();
				
				mPr1Obj.SetActive(false);
				mPr2Obj.SetActive(false);
				
				//チュートリアルかどうかで処理を分岐
				if( Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.NONE ){
					
					Application.LoadLevel("Tutorial");
					
					Global.Save_TutorialPhase(Global.TUTORIAL_STATE.PROLOGUE_END);

				}else{
					Application.LoadLevel("MyPage");
				}
			}

			break;
		}
	}

    #region UIコールバック

    /// <summary>
    /// Only the BtnPrologueSkip code is handled.
    /// </summary>
    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "BtnPrologueSkip":
                SetSkip();
                break;
        }
    }

	/// <summary>
	/// Skipping acts only while a part is playing, and in any other state the press does nothing.
	/// It repeats the steps of that part's natural end and adds SE 0, so a skip during part 1 still
	/// leads into part 2.
	/// </summary>
	public void SetSkip() {
		
		if( mPrState == ePROLOGUE_STATE.ePR1_STATE ){
			
			FadeManager.Instance.FadeOut(0.4f );
			
			if(mAudioManager.IsFadeBgm() == false )
				mAudioManager.StopFadeBgm();
			
			mPrState = ePROLOGUE_STATE.ePR1_END;
			mAudioManager.PlaySe(0);
			
		}else if(mPrState == ePROLOGUE_STATE.ePR2_STATE ){
			
			FadeManager.Instance.FadeOut(0.4f );
			
			if(mAudioManager.IsFadeBgm() == false )
				mAudioManager.StopFadeBgm();
			
			mPrState = ePROLOGUE_STATE.eALL_END;
			mAudioManager.PlaySe(0);
		}  
	}

    #endregion

    #region 通信エラー処理

	/// <summary>
	/// エラー時の戻る処理
	/// タイトルに戻ります。
	/// </summary>
    private void CreateErrorBundleWindow(System.Action _retry)
    {
        // The No path opens a second popup and leaves for Title only after its OK button is
        // pressed.
        System.Action _goHome = () =>
        {
            System.Action _loadHome = () =>
            {
                Application.LoadLevel("Title");
            };

            PopupMessage.Builder builder = new PopupMessage.Builder();
            builder.setText("タイトルへ戻ります。")
            .addButton(PopupButton.typeOk, delegate(PopupMessage win)
            {
                win.close();
                _loadHome();
            })
            .open();
        };

        // m_AssetBundleObjects still holds the failed handle here, so its error cause can be added
        // to the message.
        string additionalText = Global.getErrorCauseString(m_AssetBundleObjects);

        string _str = "通信に失敗しました。" + additionalText + "\nリトライしますか？";

        PopupMessage.Builder builder2 = new PopupMessage.Builder();
        builder2.setText(_str)
        .addButton(PopupButton.typeNo, delegate(PopupMessage win)
        {
            win.close();
            _goHome();
        })
        .addButton(PopupButton.typeYes, delegate(PopupMessage win)
        {
            win.close();
            _retry();
        })
        .open();
    }

    /// <summary>
    /// The state stays at eLOAD_STATE with no handle, so the next Update issues a fresh Load and a
    /// later failure can show the dialog again.
    /// </summary>
    private void BundleParamReset()
    {
        mBundleErrorFlag = false;
        mLoadFlag = false;

        m_AssetBundleObjects = null;
        mAssetBundleID = -1;
        Global.assetBundleManager.Release();
    }

    #endregion

}
