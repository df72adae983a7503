/*
 * Positions a set of element effects. FirstInit hides every effect and the object itself,
 * SetEffectElement turns one effect on, SetPosition stores a position and FixedUpdate applies it
 * on every physics step.
 */
using UnityEngine;

public class UnitSkillMaxEffect : MonoBehaviour
{
    public GameObject[] mMaxEffect;
    private Vector3 mPosition;
    private float mMapLimitY;

    private const float EFFECT_MAX_PRIO = 10f;
    

    public void SetActive(bool set)
    {
        if (set && !this.gameObject.activeSelf)
        {
            this.transform.localPosition = this.mPosition;
        }
        this.gameObject.SetActive(set);
    }

    public void FirstInit()
    {
        this.mPosition = new Vector3();
        this.mMapLimitY = 0f;
        for (int i = 0; i < this.mMaxEffect.Length; i++ )
        {
            this.mMaxEffect[i].SetActive(false);
        }

        this.gameObject.SetActive(false);
    }

    public void SetMapLimitY(float fSet)
    {
        this.mMapLimitY = fSet;
    }

    public void SetEffectElement(int nNo)
    {   
        // This only turns an effect on; effects enabled earlier stay on until FirstInit.
        this.mMaxEffect[nNo].SetActive(true);
    }

    public void SetPosition(float pos_x, float pos_y)
    {
        this.mPosition.x = pos_x;
        this.mPosition.y = pos_y;
        // Depth uses the transform's current y, not pos_y, plus 290 minus the map limit, so a
        // limit of 100 and a y of 40 give z 230. SetMapLimitY must be called first.
        this.mPosition.z = -this.mMapLimitY + this.transform.localPosition.y;
        this.mPosition.z += 290f;
    }

    private void FixedUpdate()
    {
        this.transform.localPosition = this.mPosition;
    }
}
