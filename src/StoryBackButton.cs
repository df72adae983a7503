/*
 * Drives StoryManager.TapBack from press-and-hold on this collider. A press makes one call at
 * once. While the pointer stays over the collider, Update counts frames and calls TapBack every
 * frame from the fifteenth onward. Releasing or sliding off resets the count.
 */
using UnityEngine;

public class StoryBackButton : MonoBehaviour
{
  private const int TAP_COUNT_NUM = 15;
  public StoryManager mStoryManager;
  public Camera mUICamera;
  private BoxCollider mBoxCollider;
  private Ray mBoxRay;
  private Vector3 mTouchPos = new Vector3();
  private int mTapCount;
  private bool mTapFlag;



  // Use this for initialization
  void Start()
  {
    mBoxCollider = GetComponent<BoxCollider>();
    mTouchPos = new Vector3();

    mTapCount = 0;
    mTapFlag = false;
  }

  // Update is called once per frame
  void Update()
  {
    if (mTapFlag)
    {
      if (CheckOnButton())
      {
        mTapCount++;
        if (mTapCount >= TAP_COUNT_NUM)
        {
          mStoryManager.TapBack();

          // Clamping at 15 holds the count at the threshold, so each later frame fires again
          // instead of counting further.
          mTapCount = TAP_COUNT_NUM;
        }
      }
      else
      {
        mTapFlag = false;
        mTapCount = 0;
      }
    }
  }

  // タップしたことが通知される
  private void OnPress(bool pressed)
  {
    if (pressed)
    {
      mTapFlag = true;
      mTapCount = 0;
      mStoryManager.TapBack();
    }
    else
    {
      mTapFlag = false;
      mTapCount = 0;
    }
  }

  private bool CheckOnButton()
  {
    mTouchPos.x = BattleInput.GetPositionX(0);
    mTouchPos.y = BattleInput.GetPositionY(0);
    mTouchPos.z = 0;

    mBoxRay = mUICamera.ScreenPointToRay(mTouchPos);
    RaycastHit rayHit;
    if (mBoxCollider.Raycast(mBoxRay, out rayHit, Mathf.Infinity))
    {
      return true;
    }

    return false;
  }
}
