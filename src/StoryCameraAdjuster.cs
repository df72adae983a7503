/*
 * Letterboxes or pillarboxes the camera it sits on so the scene keeps a fixed aspect. The viewport
 * is computed once in Awake, after which the component destroys itself.
 */
using UnityEngine;

public class StoryCameraAdjuster : MonoBehaviour
{
  
  // MainCameraにアタッチして使用する
  void Awake()
  {
    // ビューポート矩形を計算して割り当て
    calc_aspect(960.0f, 640.0f, 1136.0f);

    // 本クラスは役目を終了したので、自身をコンポーネント削除
    Destroy(this);
  }
	
  // 指定したアスペクト比を適用するためのビューポート矩形をカメラに設定する
  private void calc_aspect(float width, float height, float sub_wid)
  {
    // 目標アスペクト比
    float target_aspect = width / height;

    // 現在のアスペクト比
    float window_aspect = (float)Screen.width / (float)Screen.height;

    // 比率計算
    float scale_aspect = window_aspect / target_aspect;

    // 画面全体
    Rect viewport_rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

    // 画面のほうが縦に長い場合
    if (1.0f > scale_aspect)
    {
      // 上下合わせで再計算
      viewport_rect.x = 0.0f;
      viewport_rect.width = 1.0f;
      // Screen narrower than 960/640 = 1.5: e.g. 4:3 gives a scale of 1.333/1.5 = 0.889, so the
      // height is 0.889, centred at y 0.056.
      viewport_rect.y = (1.0f - scale_aspect) / 2.0f;
      viewport_rect.height = scale_aspect;

      // ビューポート矩形を変更
      this.transform.camera.rect = viewport_rect;
    }
    else
    {
      // 画面のほうが横に長い場合
      scale_aspect = 1.0f / scale_aspect;

      // 左右合わせで再計算結果を代入
      viewport_rect.x = (1.0f - scale_aspect) / 2.0f;
      viewport_rect.width = scale_aspect;
      viewport_rect.y = 0.0f;
      viewport_rect.height = 1.0f;

      Rect FusionRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
      // Wider screens use the 1136/640 = 1.775 ratio instead; e.g. a 2.0 screen gives a width of
      // 1.775/2.0 = 0.8875, centred at x 0.056.
      float Scale = sub_wid / height;
      scale_aspect = window_aspect / Scale;
      scale_aspect = 1.0f / scale_aspect;
      FusionRect.x = (1.0f - scale_aspect) / 2.0f;
      FusionRect.width = scale_aspect;
      FusionRect.y = 0.0f;
      FusionRect.height = 1.0f;

      // ビューポート矩形を変更
      transform.camera.rect = FusionRect;
    }
  }
}
