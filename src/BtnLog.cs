/*
 * Opens the back log. On release, it casts a ray from pointer 0's screen position through the UI
 * camera. Only if the ray still hits this object's box collider does it play the tap sound and
 * call SetLogMode(true).
 */
using UnityEngine;

public class BtnLog : MonoBehaviour
{
  public StoryManager mStoryManager;
  public GameObject mUiCameraObj;
  private Camera mUiCamera;
  private BoxCollider mBoxCollider;
  private Ray mBoxRay;



  // Use this for initialization
  void Start()
  {
    // カメラの受け渡し
    mUiCamera = mUiCameraObj.camera;

    // コライダ取得
    mBoxCollider = GetComponent<BoxCollider>();
  }

  private bool CheckOnButton()
  {
    // レイの作成
    Vector3 TapPos = new Vector3(BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0);
    mBoxRay = mUiCamera.ScreenPointToRay(TapPos);
    RaycastHit rayHit;

    if (mBoxCollider.Raycast(mBoxRay, out rayHit, Mathf.Infinity))
    {
      return true;
    }
    return false;
  }

  // タップしたことが通知される
  private void OnPress(bool pressed)
  {
    // Acts on release rather than press, so sliding off the button before letting go cancels it.
    if (!pressed)
    {
      // ボタンが押されているなら
      if (CheckOnButton() == true)
      {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        // ログ表示をONにするように
        mStoryManager.SetLogMode(true);
      }
    }
  }
}
