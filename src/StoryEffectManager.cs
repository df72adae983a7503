/*
 * Spawns particle effects as clones of inactive templates. OneShotUIParticle places a clone of
 * mParticleObj[ID] either at local coordinates under mTargetObj or at a screen point under
 * mUIPanelObj. TapParticle handles the screen-point case with the tap effect loaded in Awake. Each
 * clone is reparented, placed at z -10, given unit scale and then activated.
 */
using UnityEngine;

public class StoryEffectManager : MonoBehaviour
{
  public enum eParticleList
  {
    eEfcMax = 0,
  };

  private const float PROI_Z = -10f;
  public GameObject mTargetObj;
  public GameObject mUIPanelObj;
  public Camera mUICamera;
  private GameObject mTapObj;
  private Vector3 mUIPos;
  private GameObject[] mParticleObj;


  public GameObject GetParticle(int ID)
  {
    GameObject Efc = Instantiate(mParticleObj[ID], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
    return Efc;
  }

  public void OneShotUIParticle(int ID, float posX, float posY, bool bTapPos = false)
  {
    mUIPos.x = posX;
    mUIPos.y = posY;
    mUIPos.z = 0;

    GameObject obj = Instantiate(mParticleObj[ID], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
    if(bTapPos != true)
    {
      // Without bTapPos, posX and posY are used directly as local coordinates under mTargetObj.
      obj.transform.parent = mTargetObj.transform;
      mUIPos.z = PROI_Z;
      obj.transform.localPosition = mUIPos;
    }
    else
    {
      obj.transform.parent = mUIPanelObj.transform;
      // The screen position goes through the UI camera into the panel's local space, so a tap
      // point lines up with the UI.
      mUIPos = mUIPanelObj.transform.InverseTransformPoint(mUICamera.ScreenToWorldPoint(mUIPos));
      mUIPos.z = PROI_Z;
      obj.transform.localPosition = mUIPos;
    }
    // Assigning transform.parent keeps the world scale, so the local scale is reset to 1
    // afterwards.
    obj.transform.localScale = new Vector3(1, 1, 1);
    obj.SetActive(true);
  }

  public void TapParticle(float posX, float posY)
  {
    mUIPos.x = posX;
    mUIPos.y = posY;
    mUIPos.z = 0;

    GameObject obj = Instantiate(mTapObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
    obj.transform.parent = mUIPanelObj.transform;
    mUIPos = mUIPanelObj.transform.InverseTransformPoint(mUICamera.ScreenToWorldPoint(mUIPos));
    mUIPos.z = PROI_Z;
    obj.transform.localPosition = mUIPos;
    obj.transform.localScale = new Vector3(1, 1, 1);
    obj.SetActive(true);
  }
  
  // Use this for initialization
  void Awake()
  {
    mUIPos = new Vector3();
    mParticleObj = new GameObject[(int)eParticleList.eEfcMax];
    LoadResourcesParticle();
  }


  // Particle関連
  private void LoadResourcesParticle()
  {
    // The loaded prefab is cloned and deactivated to serve as a template; clones of an inactive
    // object start inactive, hence SetActive(true) after placing each one.
    mTapObj = Instantiate(  (GameObject)Resources.Load("Prefabs/Battle/Effect/efc_button_tap")      ) as GameObject;
    for(int i = 0; i < (int)eParticleList.eEfcMax; i++)
    {
      mParticleObj[i].SetActive(false);
    }
    mTapObj.SetActive(false);
  }
}
