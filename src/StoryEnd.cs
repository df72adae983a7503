/*
 * Bobs this object up and down around its starting local position, 4 units each way, and restarts
 * from the base heading down each time it is enabled.
 */
using UnityEngine;

public class StoryEnd : MonoBehaviour
{
  private const float MOVE_LENGTH = 4;
  private const float MOVE_SPEED = 1.5f;

  private Vector3 mPos = new Vector3();
  private Vector3 mBase = new Vector3();
  private bool mUpFlag;

  // Use this for initialization
  void Awake()
  {
    mBase = transform.localPosition;
    mPos = mBase;
    mUpFlag = false;
  }

  // Update is called once per frame
  void Update()
  {
    // タイマーの更新
    float fTime = Time.deltaTime / 0.033f;

    //local座標で更新する
    if (!mUpFlag)
    {
      // The speed is 1.5 per 0.033 s, scaled by deltaTime; e.g. a 0.0165 s frame moves 0.75. Any
      // overshoot is clamped to the limit before the direction turns.
      mPos.y -= (MOVE_SPEED * fTime);
      if (mBase.y - MOVE_LENGTH > mPos.y)
      {
        mPos.y = mBase.y - MOVE_LENGTH;
        mUpFlag = true;
      }
    }
    else
    {
      mPos.y += (MOVE_SPEED * fTime);
      if (mBase.y + MOVE_LENGTH < mPos.y)
      {
        mPos.y = mBase.y + MOVE_LENGTH;
        mUpFlag = false;
      }
    }
    transform.localPosition = mPos;
  }

  void OnEnable()
  {
    mPos = mBase;
    mUpFlag = false;
    transform.localPosition = mBase;
  }
}
