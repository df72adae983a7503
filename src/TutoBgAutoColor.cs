/*
 * Fades the target sprite in as black: each enable resets alpha to 0, then every LateUpdate adds
 * 0.075 up to a 0.7 cap.
 */
using UnityEngine;

/// <summary>
/// 透過を徐々に掛ける
/// </summary>
public class TutoBgAutoColor : MonoBehaviour
{
    private const float MAX_ALPHA = 0.7f;          //!< UISpriteにかける最大透過値。

    private const float ADD_ALPHA = 0.075f;          //!< UISpriteにかける加算速度。
	
	public UISprite mTargetSprite;         //!< UISprite。
	private Color mCalcColor;        //!< 演算用。

	private void OnEnable()
	{
        mCalcColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);       // 黒
        mTargetSprite.color = mCalcColor;
	}

	private void LateUpdate()
	{
		// The cap is reached on the tenth frame, where 0.75 is clamped to 0.7.
		mCalcColor.a += ADD_ALPHA;
        if (mCalcColor.a >= MAX_ALPHA)
        {
            mCalcColor.a = MAX_ALPHA;
        }
		
		mTargetSprite.color = mCalcColor;
	}
}
