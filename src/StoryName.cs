/*
 * Shows the speaker name in a story scene. The object starts hidden and collapsed to zero height,
 * and once the story manager reports read time it grows vertically over a few frames.
 * SetNameReScale restarts or skips that growth, and SetReversal mirrors the label and flips the z
 * position captured by SetBasePos. SetStoryManager must run before the object is activated,
 * because Update reads mStoryManager every frame.
 */
using UnityEngine;

public class StoryName : MonoBehaviour
{
    //=========================================================================================================================
    // Member Variables
    //=========================================================================================================================
    private const float REVERSAL_SCALE = -1.0f;



    /// <summary>
    /// Height added per frame; from 0 the scale goes 0.25, 0.5, 0.75 and then 1.0, so growth takes
    /// four frames.
    /// </summary>
    private const float ADD_SCALE_Y = 0.25f;


    private StoryManager mStoryManager;
    public UILabel mLabel;

    /// <summary>
    /// Only the y scale changes; mScale keeps x and z at 1 and is reapplied whole.
    /// </summary>
    private float mScaleY;
    private Vector3 mScale;
    /// <summary>
    /// Base local position set by SetBasePos; it is zero until then, so calling SetReversal before
    /// SetBasePos moves the object to the origin.
    /// </summary>
    private Vector3 mPos;


    //-------------------------------------------------------------------------------------------------------------------------
    void Awake()
    {
        mLabel.text = string.Empty;
        // Deactivated, so Update does not run until SetActive(true).
        gameObject.SetActive( false );

        // キャラ名を表示するときは不要なので初期値を 0 にする (★1517★)
        mScaleY = 0.0f;

        mScale = new Vector3( 1.0f, mScaleY, 1.0f );
        mPos = new Vector3();
        transform.localScale = mScale;
    }


    //-------------------------------------------------------------------------------------------------------------------------
    void Update()
    {
        if( mStoryManager.IsReadTime() )
        {
            // 以前より遅く大きくしている (★1517★)
            if( mScaleY < 1.0f )
            {
                mScaleY += ADD_SCALE_Y;
                // The clamp keeps the scale at exactly 1 if it overshoots.
                if( mScaleY >= 1.0f )
                {
                    mScaleY = 1.0f;
                }
                mScale.y = mScaleY;
                transform.localScale = mScale;
            }
        }

        // これはひとつ前のテキストが即表示モードだった場合、キャラ名のスケールを終わらせるという対策 (★1517★)
        if( mStoryManager.GetOneReadFlag() && mScaleY < 1.0f )
        {
            mScaleY = 1.0f;
            mScale.y = mScaleY;
            transform.localScale = mScale;
        }
    }


    //-------------------------------------------------------------------------------------------------------------------------
    public void SetName( string sName )
    {
        mLabel.text = sName;
    }

    //-------------------------------------------------------------------------------------------------------------------------
    public void SetNameReScale( bool bSet )
    {
        if( bSet == true )
        {
            // true collapses the name so the growth replays at the next read time; false shows it
            // at full height at once.
            mScaleY = 0.0f;
        }
        else
        {
            mScaleY = 1.0f;
        }
        mScale.y = mScaleY;
        transform.localScale = mScale;
    }


    //-------------------------------------------------------------------------------------------------------------------------
    public void SetStoryManager( StoryManager sStory )
    {
        mStoryManager = sStory;
    }


    //-------------------------------------------------------------------------------------------------------------------------
    public void SetBasePos()
    {
        // Captures the current local position as the unflipped base used by SetReversal.
        mPos = gameObject.transform.localPosition;
    }
    //-------------------------------------------------------------------------------------------------------------------------
    public void SetActive( bool bSet )
    {
        gameObject.SetActive( bSet );
    }


    //-------------------------------------------------------------------------------------------------------------------------
    public void SetReversal( bool bSet )
    {
        if( bSet == false )
        {
            mLabel.gameObject.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

            // テキスト反転機能が混入する前は下記のようになっていなかったので不具合報告がでていた model2 からの修正点 (★1517★)
            transform.localPosition = mPos;
        }
        else
        {
            // A negative x scale mirrors the label text, and the z of the base position is
            // negated; for example, (10, 20, 5) becomes (10, 20, -5).
            mLabel.gameObject.transform.localScale = new Vector3( REVERSAL_SCALE, 1.0f, 1.0f );

            // テキスト反転機能が混入する前は下記のようになっていなかったので不具合報告がでていた model2 からの修正点 (★1517★)
            transform.localPosition = new Vector3( mPos.x, mPos.y, -mPos.z );
        }
    }
}
