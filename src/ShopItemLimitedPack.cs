/*
 * Shows a time-limited pack with a countdown and buys it on tap. Set(string) loads its artwork,
 * Set(container) starts the countdown, and Update refreshes it every frame until time runs out,
 * when the pack hides itself and stops updating.
 */
using LitJson.CalreTo;
using System;
using UnityEngine;

public class ShopItemLimitedPack : ShopItemBase
{
	[SerializeField]
	private UILabel MyTimerLabel;

	[SerializeField]
	private AssetBundleLoadObject MyLoader;

	private PaymentItemContainer MyItemContainer;

	/// <summary>
	/// ShopMenu reads this right after Set to leave out packs that have already expired.
	/// </summary>
	public bool isActive
	{
		get
		{
			return base.gameObject.activeSelf;
		}
	}

	public void Set(string path)
	{
		this.MyLoader.Load(path, null, false);
	}

	public override void Set(PaymentItemContainer container)
	{
		this.MyItemContainer = container;
		this._Timer();
	}

	private void _Timer()
	{
		TimeSpan timeSpan = Global.STime2CTime(this.MyItemContainer.end_time).Subtract(Global.ServerTime());
		if (timeSpan.Ticks > 0L)
		{
			// Days are folded into hours, so 1 day 2 h 3 min 4 s shows as 26:03:04.
			this.MyTimerLabel.text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Days * 24 + timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			this.MyTimerLabel.SetDirty();
		}
		else
		{
			this.MyTimerLabel.text = string.Format("{0:00}:{1:00}:{2:00}", 0, 0, 0);
			base.gameObject.SetActive(false);
			this.MyItemContainer = null;
		}
	}

	private void Update()
	{
		if (this.MyItemContainer != null)
		{
			this._Timer();
		}
	}

	public void PressCall_Click(string code)
	{
		Debug.Log("purchase " + this.MyItemContainer.name);
		NativePluginBilling.purchase(this.MyItemContainer.product_id);
	}
}
