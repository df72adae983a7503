/*
 * Marker that holds a stored position, reapplied every frame in Update, with depth fixed at 22.
 * FirstInit hides it, and SetActive places it at once when it is turned on.
 */
using UnityEngine;

public class UnitSkillTarget : MonoBehaviour
{
    private Vector3 mPosition;

    public void SetActive(bool set)
    {
        if (set && !this.gameObject.activeSelf)
        {
            this.transform.localPosition = this.mPosition;
        }
        this.gameObject.SetActive(set);
    }

    public bool IsActive()
    {
        return this.gameObject.activeSelf;
    }

    public void FirstInit()
    {
        this.mPosition = new Vector3();
        this.gameObject.SetActive(false);
    }

    public void SetPosition(float pos_x, float pos_y)
    {
        this.mPosition.x = pos_x;
        this.mPosition.y = pos_y;
        this.mPosition.z = 22f;
    }

    private void Update()
    {
        this.transform.localPosition = this.mPosition;
    }
}
