/*
 * Drives a spinning element icon whose skill overlay pulses in alpha. FirstInit sets the tilt and
 * starting alpha and hides both objects. SetPosition and SetElementIcon then supply placement and
 * sprite, and FixedUpdate reapplies the position, turns the icon and, while the overlay is shown,
 * steps its colour.
 */
using UnityEngine;

public class UnitElementIcon : MonoBehaviour
{
	public void SetActive(bool set)
	{
		// Snaps to the stored position before showing, so a hidden icon does not appear at its old
		// spot until the next FixedUpdate.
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

	public void SetSkillActive(bool set)
	{
		// The pulse restarts from the lowest alpha, rising, only when set is true and this icon's
		// own GameObject is inactive.
		if (set && !base.gameObject.activeSelf)
		{
			this.mColor.a = 0.15f;
			this.mAddAlphaFlag = true;
		}
		this.mSkillElementObj.SetActive(set);
	}

	public void FirstInit()
	{
		this.mPosition = default(Vector3);
		this.mRotate = default(Vector3);
		this.mRotate.x = 60f;
		this.mColor = new Color(1f, 1f, 1f, 0.15f);
		this.mAddAlphaFlag = true;
		base.gameObject.SetActive(false);
		this.mSkillElementObj.SetActive(false);
	}

	public void SetElementIcon(int nNo)
	{
		// nNo indexes mSpriteImage directly, so it must lie within the array.
		this.mSpRenderer.sprite = this.mSpriteImage[nNo];
	}

	public void SetPosition(float pos_x, float pos_y)
	{
		this.mPosition.x = pos_x;
		this.mPosition.y = pos_y;
		this.mPosition.z = 965f;
	}

	private void FixedUpdate()
	{
		this.mRotate.z = this.mRotate.z + 0.5f;
		base.transform.localEulerAngles = this.mRotate;
		base.transform.localPosition = this.mPosition;
		// Alpha climbs by 0.025 per fixed step from 0.15 to 0.5, about 14 steps, then falls back
		// the same way.
		if (this.mSkillElementObj.activeSelf)
		{
			if (this.mAddAlphaFlag)
			{
				this.mColor.a = this.mColor.a + 0.025f;
				if (this.mColor.a >= 0.5f)
				{
					this.mColor.a = 0.5f;
					this.mAddAlphaFlag = false;
				}
			}
			else
			{
				this.mColor.a = this.mColor.a - 0.025f;
				if (this.mColor.a <= 0.15f)
				{
					this.mColor.a = 0.15f;
					this.mAddAlphaFlag = true;
				}
			}
			this.mSubSpRenderer.color = this.mColor;
		}
	}

	private const float ELEMENT_ROT_X = 60f;

	private const float ELEMENT_ROTATE_SPEED = 0.5f;

	private const float MIN_ALPHA = 0.15f;

	private const float MAX_ALPHA = 0.5f;

	private const float ADD_ALPHA_VAL = 0.025f;

	public GameObject mSkillElementObj;

	public SpriteRenderer mSpRenderer;

	public SpriteRenderer mSubSpRenderer;

	public Sprite[] mSpriteImage;

	private Vector3 mPosition = default(Vector3);

	private Vector3 mRotate = default(Vector3);

	private Color mColor;

	private bool mAddAlphaFlag;
}
