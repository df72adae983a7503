/*
 * Skips the story when a press is released over the button, at most once per instance, because
 * only Start clears bPressed. CheckOnButton tests pointer 0 against this object's BoxCollider
 * through the UI camera, so releasing after sliding off the button does nothing.
 */
using UnityEngine;

public class StorySkipButton : MonoBehaviour
{
    //=========================================================================================================================
    // Member Variables
    //=========================================================================================================================
    public StoryManager mStoryManager = null;


    public Camera mUICamera;
    private BoxCollider mBoxCollider;
    private Ray mBoxRay;
    private Vector3 mTouchPos;

    private bool bPressed;  // ボタンタップ時に設定された場合ボタンを押しても効果がなくなる


    //=========================================================================================================================
    // Member Functions
    //=========================================================================================================================
    //-------------------------------------------------------------------------------------------------------------------------
    void Start()
    {
	    mBoxCollider = GetComponent<BoxCollider>();

        mTouchPos = new Vector3();


        bPressed = false;
    }


    //-------------------------------------------------------------------------------------------------------------------------
    void OnPress( bool pressed )
    {
        // Acts on release rather than on press down, and only while the pointer is still over the
        // collider.
        if( !pressed && !bPressed && CheckOnButton() )
        {
            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
            mStoryManager.TapSkip();
            bPressed = true;
        }
    }


    //-------------------------------------------------------------------------------------------------------------------------
    private bool CheckOnButton()
    {
        mTouchPos.x = BattleInput.GetPositionX( 0 );
        mTouchPos.y = BattleInput.GetPositionY( 0 );
        mTouchPos.z = 0.0f;

        // The ray is tested against this collider alone through Collider.Raycast, so colliders in
        // front do not matter.
        mBoxRay = mUICamera.ScreenPointToRay( mTouchPos );

        RaycastHit hit;
        if( mBoxCollider.Raycast( mBoxRay, out hit, Mathf.Infinity ) )
        {
            return true;
        }
        return false;
    }
}
