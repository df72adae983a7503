/*
 * Controls one story character on screen: a body (a sprite, or a UITexture once SetTexParam runs)
 * plus a set of face sprites, of which SetActive shows one. mPos holds the rest position, which
 * SetPos and SetTalk write to the transform. Nod, Ast, Puz and Ste tween the transform through
 * iTween and chain their completion callbacks by method name, ending in AnimEnd, which snaps back
 * to mPos. mAnimFlag marks a running tween so SetPos, SetActive, Update and ForceAnimEnd can stop
 * it.
 */
using UnityEngine;

public class StoryChr : MonoBehaviour
{
  private const int PUZ_MAX = 4;
  private const float REVERSAL_ANGLE = 180;
  private const float TALK_POS_Z = 5;
  private const float NORMAL_POS_Z = 10;

  public SpriteRenderer mBodySp;
  public SpriteRenderer[] mChrSp;
  private UITexture mBodyTex;
  private UIPanel mPanel;
  private sStoryTexParam mTexParam;
  private StoryManager mStoryManager;
  /// <summary>
  /// Index of the shown face sprite; -1 means the character is hidden, which IsActive, SetTalk and
  /// IsTalk check.
  /// </summary>
  private int mID = -1;
  private string mNameStr;
  /// <summary>
  /// The speaking character gets the white tint and the others get mGreyColor at half brightness;
  /// IsTalk reads the body tint back to decide.
  /// </summary>
  private Color mNormalColor;
  private Color mGreyColor;

  /// <summary>
  /// Rest position. Tweens move the transform away from it and return to it; only SetPos, SetTalk
  /// (z) and Ste change it.
  /// </summary>
  private Vector3 mPos = new Vector3();
  private int mPuzCount;
  private bool mAnimFlag;
  private bool mRightFlag;
  private bool mHeroFlag;






  // Use this for initialization
  void Awake()
  {
    mID = -1;

    mNormalColor = new Color(1, 1, 1, 1);
    mGreyColor = new Color(0.5f, 0.5f, 0.5f, 1);

    mPos = new Vector3();
    mPuzCount = 0;
    mAnimFlag = false;
    mRightFlag = false;
  }

  // Update is called once per frame
  void Update()
  {
    if (mStoryManager != null)
    {
      // While the manager's one-read flag is set, any running animation is cut short every frame.
      if (mStoryManager.GetOneReadFlag() == true)
      {
        if (mAnimFlag == true)
        {
          ForceAnimEnd();
        }
      }
    }
  }

  public void SetActive(int nID)
  {
    // Only one body form is used: the sprite if set, otherwise the texture, which SetTexParam
    // selects by clearing mBodySp.
    if (mBodySp != null)
    {
      mBodySp.gameObject.SetActive(false);
    }
    else if (mBodyTex != null)
    {
      mBodyTex.gameObject.SetActive(false);
    }
    for (int i = 0; i < mChrSp.Length; i++)
    {
      mChrSp[i].gameObject.SetActive(false);
    }

    if (nID >= 0)
    {
      // An index past the face sprites hides the character; with no face sprites, any nonnegative
      // ID is accepted and just shows the body.
      if (mChrSp.Length > nID || mChrSp.Length == 0)
      {
        mID = nID;

        if (mBodySp != null)
        {
          mBodySp.gameObject.SetActive(true);
        }
        else if (mBodyTex != null)
        {
          mBodyTex.gameObject.SetActive(true);
        }
        if (mChrSp.Length > 0)
        {
          mChrSp[mID].gameObject.SetActive(true);
        }
      }
      else
      {
        mID = -1;
        if (mAnimFlag)
        {
          ForceAnimEnd();
        }
      }
    }
    else
    {
      mID = -1;
      if (mAnimFlag)
      {
        ForceAnimEnd();
      }
    }
  }

  public bool IsActive()
  {
    if (mID >= 0)
    {
      return true;
    }
    return false;
  }

  public void SetTalk(bool bSet)
  {
    if (mID >= 0)
    {
      if (bSet)
      {
        if (mBodySp != null)
        {
          mBodySp.color = mNormalColor;
        }
        else if (mBodyTex != null)
        {
          mBodyTex.color = mNormalColor;
        }
        if (mChrSp.Length > 0)
        {
          mChrSp[mID].color = mNormalColor;
        }
        // The speaker gets z 5 and the others z 10, separating them along z; writing all of mPos
        // also snaps x and y back to rest.
        mPos.z = TALK_POS_Z;
      }
      else
      {
        if (mBodySp != null)
        {
          mBodySp.color = mGreyColor;
        }
        else if (mBodyTex != null)
        {
          mBodyTex.color = mGreyColor;
        }
        if (mChrSp.Length > 0)
        {
          mChrSp[mID].color = mGreyColor;
        }
        mPos.z = NORMAL_POS_Z;
      }
      transform.localPosition = mPos;
    }
  }

  public bool IsTalk()
  {
    // 0以上ならOK
    bool bFlag = false;
    if (mBodySp != null)
    {
      // Only the body tint is compared; the face sprite colour is not checked.
      if (mBodySp.color == mNormalColor)
      {
        bFlag = true;
      }
    }
    else if (mBodyTex != null)
    {
      if (mBodyTex.color == mNormalColor)
      {
        bFlag = true;
      }
    }
    if (mID >= 0 && bFlag)
    {
      return true;
    }
    return false;
  }

  public void SetNameActive()
  {
  }

  public void SetPos(float fPosX, float fPosY, float fPosZ = 0)
  {
    mPos.x = fPosX;
    mPos.y = fPosY;
    // z is added, not replaced, so the default 0 keeps the current depth; e.g. z 10 with
    // SetPos(100, 50, 2) gives 12.
    mPos.z += fPosZ;
    transform.localPosition = mPos;

    if (mAnimFlag)
    {
      // Any running tween is stopped so it cannot drag the character away from the new position.
      iTween.Stop(this.gameObject);
    }
    mPuzCount = 0;
    mAnimFlag = false;
  }

  public void SetReversal(bool bSet)
  {
    if (!bSet)
    {
      transform.rotation = Quaternion.Euler(0, 0, 0);
      for (int i = 0; i < mChrSp.Length; i++)
      {
        Vector3 WorkPos = mChrSp[i].gameObject.transform.localPosition;
        WorkPos.z = -1;
        mChrSp[i].gameObject.transform.localPosition = WorkPos;
      }
      mRightFlag = false;
    }
    else
    {
      transform.rotation = Quaternion.Euler(0, REVERSAL_ANGLE, 0);
      for (int i = 0; i < mChrSp.Length; i++)
      {
        Vector3 WorkPos = mChrSp[i].gameObject.transform.localPosition;
        // After the 180-degree turn about Y, local z points the other way, so moving the faces to
        // z 1 keeps them on the same world-space side of the body.
        WorkPos.z = 1;
        mChrSp[i].gameObject.transform.localPosition = WorkPos;
      }
      mRightFlag = true;
    }
  }

  public void Nod()
  {
    mAnimFlag = true;
    // Dips 20 below rest over 0.25 s, then NodEnd rises back and AnimEnd finishes; the oncomplete
    // strings must match these method names.
    iTween.MoveTo(
      gameObject,
      iTween.Hash(
        "y", (mPos.y - 20),
        "islocal", true,
        "time", 0.25f,
        "oncomplete", "NodEnd"
        )
      );
  }

  private void NodEnd()
  {
    iTween.MoveTo(
      gameObject,
      iTween.Hash(
        "y", mPos.y,
        "islocal", true,
        "time", 0.25f,
        "oncomplete", "AnimEnd"
        )
      );
  }

  public void Ast()
  {
    mAnimFlag = true;
    // Same two-step pattern as Nod, but up by 20 with an overshooting ease, 0.2 s each way.
    iTween.MoveTo(
      gameObject,
      iTween.Hash(
        "y", (mPos.y + 20),
        "easetype", iTween.EaseType.easeInOutBack,
        "islocal", true,
        "time", 0.2f,
        "oncomplete", "AstEnd"
        )
      );
  }

  private void AstEnd()
  {
    iTween.MoveTo(
      gameObject,
      iTween.Hash(
        "y", mPos.y,
        "islocal", true,
        "time", 0.2f,
        "oncomplete", "AnimEnd"
        )
      );    
  }

  public void Puz()
  {
    mAnimFlag = true;
    mPuzCount = 0;

    // First swing of the shake; PuzEnd then swings -20, +20, -20 and on its fourth call returns to
    // rest, five 0.2 s moves in all.
    iTween.MoveTo(
      gameObject,
      iTween.Hash(
        "x", (mPos.x + 20),
        "easetype", iTween.EaseType.easeInOutCubic,
        "islocal", true,
        "time", 0.2f,
        "oncomplete", "PuzEnd"
        )
      );
  }

  private void PuzEnd()
  {
    mPuzCount++;
    if (mPuzCount >= PUZ_MAX)
    {
      mPuzCount = 0;

      iTween.MoveTo(
        gameObject,
        iTween.Hash(
          "x", mPos.x,
          "easetype", iTween.EaseType.easeInOutCubic,
          "islocal", true,
          "time", 0.2f,
          "oncomplete", "AnimEnd"
          )
        );
    }
    else
    {
      // Odd counts swing left and even counts swing right: count 1 gives -20, 2 gives +20, 3 gives
      // -20.
      int nMod = mPuzCount % 2;
      if (nMod == 0)
      {
        iTween.MoveTo(
          gameObject,
          iTween.Hash(
            "x", (mPos.x + 20),
            "easetype", iTween.EaseType.easeInOutCubic,
            "islocal", true,
            "time", 0.2f,
            "oncomplete", "PuzEnd"
            )
          );
      }
      else
      {
        iTween.MoveTo(
          gameObject,
          iTween.Hash(
            "x", (mPos.x - 20),
            "easetype", iTween.EaseType.easeInOutCubic,
            "islocal", true,
            "time", 0.2f,
            "oncomplete", "PuzEnd"
            )
          );
      }
    }
  }

  public void Ste(bool bRight)
  {
    mAnimFlag = true;
    if (bRight)
    {
      // Unlike the other animations, this moves the rest position itself, so the character stays
      // 200 to the side afterwards.
      mPos.x += 200;
      iTween.MoveTo(
        gameObject,
        iTween.Hash(
          "x", mPos.x,
          "islocal", true,
          "time", 1.0f,
          "oncomplete", "AnimEnd"
          )
        );
    }
    else
    {
      mPos.x -= 200;
      iTween.MoveTo(
        gameObject,
        iTween.Hash(
          "x", mPos.x,
          "islocal", true,
          "time", 1.0f,
          "oncomplete", "AnimEnd"
          )
        );
    }
  }

  private void AnimEnd()
  {
    transform.localPosition = mPos;

    mPuzCount = 0;
    mAnimFlag = false;
  }

  public void ForceAnimEnd()
  {
    // Always snaps to rest, but stops iTween only when a tween is marked as running.
    transform.localPosition = mPos;

    if (mAnimFlag)
    {
      mPuzCount = 0;
      mAnimFlag = false;
      iTween.Stop(this.gameObject);
    }
  }

  public GameObject GetGameObject()
  {
    return this.gameObject;
  }

  public int GetFaceID()
  {
    return mID;
  }

  public bool GetRightFlag()
  {
    return mRightFlag;
  }

  public Vector3 GetPos()
  {
    // Returns the live transform position, which differs from mPos during a tween.
    return transform.localPosition;
  }

  public void SetName(string sString)
  {
    Debug.LogError("未使用");
    mNameStr = sString;
  }

  public string GetName()
  {
    Debug.LogError("未使用");
    return mNameStr;
  }

  public void SetStoryManager(StoryManager cStoryManager)
  {
    mStoryManager = cStoryManager;
  }

  public void SetTexParam(UITexture tex, sStoryTexParam param)
  {
    mHeroFlag = true;
    mTexParam = param;
    // Switches to the texture body: mBodySp is cleared, so SetActive, SetTalk and IsTalk use
    // mBodyTex from here on.
    mBodyTex = transform.FindChild("body").GetComponent<UITexture>();
    mPanel = GetComponent<UIPanel>();
    mBodySp = null;
    mBodyTex.mainTexture = tex.mainTexture;
    mBodyTex.MakePixelPerfect();
    // Position and scale are applied after MakePixelPerfect so the param values override anything
    // it adjusted.
    mBodyTex.transform.localPosition = new Vector3(param.mBodyPx, param.mBodyPy, 0);
    mBodyTex.transform.localScale = new Vector3(param.mBodySx, param.mBodySy, 1);
    // The clipping region and offset also come from param, so the panel crops the texture to the
    // given size.
    mPanel.baseClipRegion = new Vector4(0, 0, param.mClipSx, param.mClipSy);
    mPanel.clipOffset = new Vector2(param.mClipOx, param.mClipOy);
  }

  public UITexture GetUITexture()
  {
    return mBodyTex;
  }

  public sStoryTexParam GetTexParam()
  {
    return mTexParam;
  }

  public bool IsHero()
  {
    return mHeroFlag;
  }
}
