/*
 * Holds a heal effect at a stored position, which is reapplied every FixedUpdate and whenever the
 * effect is shown.
 */
using UnityEngine;

public class UnitHealEffect : MonoBehaviour
{
	public void SetActive(bool set)
	{
		if (set && !base.gameObject.activeSelf)
		{
			base.transform.localPosition = this.mPosition;
		}
		base.gameObject.SetActive(set);
	}

	public bool IsActive()
	{
		return base.gameObject.activeSelf;
	}

	public void FirstInit()
	{
		this.mPosition = default(Vector3);
		this.mMapLimitY = 0f;
		base.gameObject.SetActive(false);
	}

	public void SetMapLimitY(float fSet)
	{
		this.mMapLimitY = fSet;
	}

	public void SetPosition(float pos_x, float pos_y)
	{
		this.mPosition.x = pos_x;
		this.mPosition.y = pos_y;
		// Depth uses the transform's current y rather than pos_y, subtracts the map limit and adds
		// 289: a limit of 100 and a y of 40 give a z of 229.
		this.mPosition.z = -this.mMapLimitY + base.transform.localPosition.y;
		this.mPosition.z = this.mPosition.z + 289f;
	}

	private void FixedUpdate()
	{
		base.transform.localPosition = this.mPosition;
	}

	private const float HEAL_PRIO = 11f;

	private Vector3 mPosition = default(Vector3);

	private float mMapLimitY;
}
