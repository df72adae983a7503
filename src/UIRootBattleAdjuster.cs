/*
 * Configures the UIRoot on the same object once in Awake and then removes itself, forcing
 * fixed-size scaling with a manual height based on 640.
 */
using UnityEngine;

//! UIRootBattleAdjusterクラス
/*! バトル用UIRoot調整クラス
 *   UIPanel.UIRootスクリプトを用いてバトルシーンの
 *   画面表示を調整する。
 */
public class UIRootBattleAdjuster : MonoBehaviour {

    private UIRoot uiRoot_;

    private void Awake()
    {
        uiRoot_ = GetComponent<UIRoot>();
        if (!uiRoot_)
        {
            return;
        }

        int manualHeight = 640;

        // 実機画面サイズ
        float screenAspect = Screen.height * 960.0f / (float)(Screen.width * 640.0f);
        // manualHeight を手動で計算
        if (screenAspect > 1.0f)
        {
            // Only screens taller than 960:640 grow the height, e.g. 1080x2160 gives aspect 3.0
            // and height 1920, while 2160x1080 gives 0.75 and keeps 640.
            manualHeight = (int)(manualHeight * screenAspect);
        }

        // scalingStyleを FixedSizeにする
        if (uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize)
        {
            uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
        }

        // manualHeight を固定値にする
        if (uiRoot_.manualHeight != manualHeight)
        {
            uiRoot_.manualHeight = manualHeight;
        }

        if (uiRoot_.minimumHeight > 1)
        {
            uiRoot_.minimumHeight = 1; 
        }

        if (uiRoot_.maximumHeight < int.MaxValue)
        {
            uiRoot_.maximumHeight = int.MaxValue; 
        }

        // Removes only this component; the UIRoot keeps the values set above.
        Destroy(this);
    }
}
