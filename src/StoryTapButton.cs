/*
 * Advances the story when a press is released, with a one-frame lockout so that at most one press
 * event per frame is handled.
 */
using UnityEngine;

public class StoryTapButton : MonoBehaviour
{
    //=========================================================================================================================
    // Member Variables
    //=========================================================================================================================
    public StoryManager mStoryManager;

    /// <summary>
    /// Lockout counter: 1 right after a handled press event, back to 0 on the next Update.
    /// </summary>
    private int mTapWait;


    //=========================================================================================================================
    // Member Functions
    //=========================================================================================================================
    //-------------------------------------------------------------------------------------------------------------------------
    void Awake()
    {
        mTapWait = 0;
    }



    //-------------------------------------------------------------------------------------------------------------------------
    void Update()
    {
        // Clamped at 0 so that the == 0 check in OnPress passes again.
        --mTapWait;
        if( mTapWait <= 0 )
        {
            mTapWait = 0;
        }
    }


    //-------------------------------------------------------------------------------------------------------------------------
    void OnPress( bool pressed )
    {
        if( mTapWait == 0 )
        {
            if ( pressed == false )
            {
                mStoryManager.TapNext();
            }

            // Set on both press and release, so a release arriving in the same frame as its press
            // is ignored and does not advance the story.
            mTapWait = 1;
        }
    }
}
