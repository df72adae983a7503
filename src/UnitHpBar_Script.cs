/*
 * Shows a unit HP bar in one of three styles. SetInitHpData picks the style, hides every frame and
 * gauge, and enables one gauge plus a frame chosen by element. SetHp then scales that gauge's x to
 * the remaining fraction. SetPosition stores the position and FixedUpdate reapplies it. FirstInit
 * must run first to set a unit scale, or the gauge's y and z stay zero.
 */
using UnityEngine;

public class UnitHpBar_Script : MonoBehaviour
{
	public void SetActive(bool set)
	{
		// Snaps to the stored position before showing, so the bar does not appear at its previous
		// spot for a frame.
		if (set && !base.gameObject.activeSelf)
		{
			base.transform.localPosition = this.mPosition;
		}
		base.gameObject.SetActive(set);
	}

	public void SetPosition(float pos_x, float pos_y)
	{
		this.mPosition.x = pos_x;
		this.mPosition.y = pos_y;
		this.mPosition.z = 25f;
	}

	public void SetInitHpData(int hp_max, UnitHpBar_Script.eHP_TYPE type, int nElement)
	{
		this.eHpType = type;
		this.mHpMax = hp_max;
		// The bar starts full. Every frame and gauge is cleared first, so reusing the bar for
		// another type leaves nothing from the last call visible.
		this.mHpNow = this.mHpMax;
		this.mPlayerFrameObj.SetActive(false);
		this.mEnemyFrameRObj.SetActive(false);
		this.mEnemyFrameBObj.SetActive(false);
		this.mEnemyFrameGObj.SetActive(false);
		this.mEnemyFrameYObj.SetActive(false);
		this.mEnemyFramePObj.SetActive(false);
		this.mBossFrameRObj.SetActive(false);
		this.mBossFrameBObj.SetActive(false);
		this.mBossFrameGObj.SetActive(false);
		this.mBossFrameYObj.SetActive(false);
		this.mBossFramePObj.SetActive(false);
		this.mPlayerGaugeObj.SetActive(false);
		this.mEnemyGaugeObj.SetActive(false);
		this.mBossGaugeObj.SetActive(false);
		if (this.eHpType == UnitHpBar_Script.eHP_TYPE.ePLAYER_HP)
		{
			this.mPlayerFrameObj.SetActive(true);
			this.mPlayerGaugeObj.SetActive(true);
		}
		else if (this.eHpType == UnitHpBar_Script.eHP_TYPE.eENEMY_HP)
		{
			this.mEnemyGaugeObj.SetActive(true);
			// Elements 0 to 4 use the assigned frame objects, 5 looks up a child by name, and any
			// other value leaves no frame shown.
			switch (nElement)
			{
			case 0:
				this.mEnemyFrameRObj.SetActive(true);
				break;
			case 1:
				this.mEnemyFrameBObj.SetActive(true);
				break;
			case 2:
				this.mEnemyFrameGObj.SetActive(true);
				break;
			case 3:
				this.mEnemyFrameYObj.SetActive(true);
				break;
			case 4:
				this.mEnemyFramePObj.SetActive(true);
				break;
			case 5:
			{
				GameObject gameObject = base.transform.Find("EnemyFrameA").gameObject;
				if (gameObject != null)
				{
					gameObject.SetActive(true);
				}
				break;
			}
			}
		}
		else if (this.eHpType == UnitHpBar_Script.eHP_TYPE.eBOSS_HP)
		{
			this.mBossGaugeObj.SetActive(true);
			switch (nElement)
			{
			case 0:
				this.mBossFrameRObj.SetActive(true);
				break;
			case 1:
				this.mBossFrameBObj.SetActive(true);
				break;
			case 2:
				this.mBossFrameGObj.SetActive(true);
				break;
			case 3:
				this.mBossFrameYObj.SetActive(true);
				break;
			case 4:
				this.mBossFramePObj.SetActive(true);
				break;
			case 5:
			{
				GameObject gameObject = base.transform.Find("BossFrameA").gameObject;
				if (gameObject != null)
				{
					gameObject.SetActive(true);
				}
				break;
			}
			}
		}
	}

	public void SetHp(int set_hp)
	{
		this.mHpNow = set_hp;
		// A hidden bar is also moved to the stored position here, ahead of being shown.
		if (!base.gameObject.activeSelf)
		{
			base.transform.localPosition = this.mPosition;
		}
		if (this.mHpNow > 0)
		{
			// The gauge takes the fraction of max, so 30 of 120 gives 0.25. Values above max clamp
			// to 1, and zero or below give 0.
			if (this.mHpNow <= this.mHpMax)
			{
				float num = (float)this.mHpNow / (float)this.mHpMax;
				this.mScale.x = num;
			}
			else
			{
				this.mScale.x = 1f;
			}
		}
		else
		{
			this.mScale.x = 0f;
		}
		// Only the gauge for the type chosen in SetInitHpData is rescaled.
		if (this.eHpType == UnitHpBar_Script.eHP_TYPE.ePLAYER_HP)
		{
			this.mPlayerGaugeObj.transform.localScale = this.mScale;
		}
		else if (this.eHpType == UnitHpBar_Script.eHP_TYPE.eENEMY_HP)
		{
			this.mEnemyGaugeObj.transform.localScale = this.mScale;
		}
		else if (this.eHpType == UnitHpBar_Script.eHP_TYPE.eBOSS_HP)
		{
			this.mBossGaugeObj.transform.localScale = this.mScale;
		}
	}

	public void FirstInit()
	{
		this.mPosition = default(Vector3);
		this.mScale = new Vector3(1f, 1f, 1f);
		base.gameObject.SetActive(false);
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		base.transform.localPosition = this.mPosition;
	}

	public int GetMaxHp()
	{
		return this.mHpMax;
	}

	public int GetNowHp()
	{
		return this.mHpNow;
	}

	public GameObject mPlayerFrameObj;

	public GameObject mEnemyFrameRObj;

	public GameObject mEnemyFrameBObj;

	public GameObject mEnemyFrameGObj;

	public GameObject mEnemyFrameYObj;

	public GameObject mEnemyFramePObj;

	public GameObject mBossFrameRObj;

	public GameObject mBossFrameBObj;

	public GameObject mBossFrameGObj;

	public GameObject mBossFrameYObj;

	public GameObject mBossFramePObj;

	public GameObject mPlayerGaugeObj;

	public GameObject mEnemyGaugeObj;

	public GameObject mBossGaugeObj;

	private UnitHpBar_Script.eHP_TYPE eHpType;

	private Vector3 mPosition = default(Vector3);

	/// <summary>
	/// This stays zero until FirstInit sets it to one on every axis, and SetHp changes only x.
	/// </summary>
	private Vector3 mScale = default(Vector3);

	private int mHpMax;

	private int mHpNow;

	/// <summary>
	/// Selects which frame and gauge set SetInitHpData enables.
	/// </summary>
	public enum eHP_TYPE
	{
		ePLAYER_HP,
		eENEMY_HP,
		eBOSS_HP
	}
}
