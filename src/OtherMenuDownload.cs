/*
 * Offers the full asset download. Begin sets a return bar and opens a confirmation popup: Yes
 * fades to the "FullDownload" scene, and No goes back. Prev goes back only while no popup is open.
 */
using System;
using UnityEngine;

// 一括ダウンロードメニュー
public class OtherMenuDownload : MenuBaseSingleton<OtherMenuDownload>
{
	public override MenuManagerBase Manager => OtherMenu.GetInstance();

	public static OtherMenuDownload GetInstance() => GetInstance("Prefabs/MyPage/Other/DownloadMenu");

	private bool m_PopupWindowOpen;

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{

	}
	public override bool IsInitializeEnd()
	{
		return true;
	}
	public override void Begin()
	{
		gameObject.SetActive(true);

		var menu = MenuStatusBar.GetInstance();
		menu.SetMoneyJuelBar_Return(() =>
		{
			MyPageTransControl.Instance.Back();
		});

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.AllDownload);

		Action download = () =>
		{
			var main = MainMenu.GetInstance();
			main.ChangeSceneFade("FullDownload");
		};

		Action escape = ()=>
		{
			MyPageTransControl.Instance.Back();
		};

		// Confirmation text shown with the No and Yes buttons.
		var s = "一括ダウンロードを行います。\n※※※注意※※※\n回線により終了まで\n30分以上かかることがあります。\nWi-Fi推奨";
		new PopupMessage.Builder().setText(s)
			.addButton(PopupButton.typeNo, m => {
				escape();
				m.close();
			})
			.addButton(PopupButton.typeYes, m => {
				download();
				m.close();
			})
			.open();
   
	}
	public override bool IsTerminateEnd()
	{
		return true;
	}
	public override void End()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Refreshes m_PopupWindowOpen from the open-popup count; Prev calls this first so it reads a
	/// current value.
	/// </summary>
	void PopupCheck()
	{
		if (!RoughlyCheck_IsAlertWindowOpen())
		{
			m_PopupWindowOpen = false;
		}
		else
		{
			m_PopupWindowOpen = true;
		}
	}

	bool RoughlyCheck_IsAlertWindowOpen()
	{
		if (PopupBase.PopupBaseTotal() > 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Returns false while any popup is open, leaving the back press to be handled elsewhere.
	/// </summary>
	public override bool Prev()
	{
		PopupCheck();
		if (!m_PopupWindowOpen)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}
}
