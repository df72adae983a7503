/*
 * Sets the UIRoot to a fixed virtual height that fits a 960 by 640 layout to the screen width,
 * then removes itself at the end of Awake, so it runs only once.
 */
using UnityEngine;


[RequireComponent( typeof( UIRoot ) )]
public class UIRootStoryAdjuster : MonoBehaviour
{
    //=========================================================================================================================
    // Defines
    //=========================================================================================================================
    const int HEIGHT = 640;
    const int WIDTH = 960;

    //=========================================================================================================================
    // Member Variables
    //=========================================================================================================================
    private UIRoot uiRoot_;      // Root

    //=========================================================================================================================
    // methods
    //=========================================================================================================================

    void Awake()
    {
        uiRoot_ = GetComponent<UIRoot>();
        if ( !uiRoot_ )
        {
            // Without a UIRoot, nothing is changed and this component is left in place.
            return;
        }

        float height = HEIGHT;
        // Compares the screen's height-to-width ratio with 640/960; for example, 1024x768 gives
        // (768*960)/(1024*640) = 1.125, and 1136x640 gives about 0.85.
        float scale = ( float )( Screen.height * WIDTH ) / ( float )( Screen.width * HEIGHT );


        if ( scale > 1.0f )
        {
            // Only relatively taller screens raise the height: 1.125 gives 720, truncated to a
            // whole number, while wider screens keep 640.
            height = ( int )( height * scale );
        }

        // UIRoot "Scaling Style" = FixedSize に（ストーリ対応）
        if(uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize)
        {
            uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
        }

        if(uiRoot_.manualHeight != height)
        {
            uiRoot_.manualHeight = (int)height;
        }

        // A minimum of 1 and a maximum of int.MaxValue leave the fixed height unclamped.
        if(uiRoot_.minimumHeight > 1)
        {
            uiRoot_.minimumHeight = 1;
        }

        if(uiRoot_.maximumHeight < int.MaxValue)
        {
            uiRoot_.maximumHeight = int.MaxValue;
        }

        Destroy( this );
    }
}
