/*
 * Advances the story on press and, while the pointer stays held over the button, keeps advancing
 * every frame after a short hold. OnPress starts and ends the hold, and Update counts the held
 * frames. CheckOnButton casts a UI-camera ray at pointer 0 against this object's BoxCollider, so
 * the hold is cancelled once the pointer slides off.
 */
using UnityEngine;

public class StoryNextButton : MonoBehaviour
{
    //=========================================================================================================================
    // Defines
    //=========================================================================================================================
    private const int TAP_COUNT_NUM = 15;

    //=========================================================================================================================
    // Member Variables
    //=========================================================================================================================
    public StoryManager mStoryManager = null;

    public Camera mUICamera;
    private BoxCollider mBoxCollider;
    private Ray mBoxRay;
    private Vector3 mTouchPos;

    /// <summary>
    /// Frames the press has been held over the button, capped at TAP_COUNT_NUM.
    /// </summary>
    private int mTapCount;
    private bool mTapFlag;


    //=========================================================================================================================
    // Member Functions
    //=========================================================================================================================
    //-------------------------------------------------------------------------------------------------------------------------
    void Start()
    {
	    mBoxCollider = GetComponent<BoxCollider>();

        mTouchPos = new Vector3();
        mTapCount = 0;
        mTapFlag = false;
    }


    //-------------------------------------------------------------------------------------------------------------------------
    void Update()
    {
        if( mTapFlag == true )
        {
            if( CheckOnButton() == true )
            {
                ++mTapCount;
                // After 15 held frames, TapNext fires every frame; the cap keeps the count at 15,
                // so the condition stays true without the count growing.
                if( mTapCount >= TAP_COUNT_NUM )
                {
                    mTapCount = TAP_COUNT_NUM;
                    mStoryManager.TapNext();
                }
            }
            else
            {
                mTapFlag = false;
                // Sliding off the button ends the hold, and a new press is needed to repeat.
                mTapCount = 0;
            }
        }
    }


    //-------------------------------------------------------------------------------------------------------------------------
    void OnPress( bool pressed )
    {
        if( pressed )
        {
            mTapFlag = true;
            mTapCount = 0;

            // ここに置けば離すよりもどんどん進められる
            mStoryManager.TapNext();
        }
        else
        {
            mTapFlag = false;
            mTapCount = 0;
        }
    }


    //-------------------------------------------------------------------------------------------------------------------------
    private bool CheckOnButton()
    {
        mTouchPos.x = BattleInput.GetPositionX( 0 );
        mTouchPos.y = BattleInput.GetPositionY( 0 );
        mTouchPos.z = 0.0f;

        // Collider.Raycast tests only this collider, so other colliders in front do not block the
        // hit.
        mBoxRay = mUICamera.ScreenPointToRay( mTouchPos );

        RaycastHit hit;
        if( mBoxCollider.Raycast( mBoxRay, out hit, Mathf.Infinity ) )
        {
            return true;
        }
        return false;
    }
}
