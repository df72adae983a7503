/*
 * Scene driver that, on its first Update, requests the download URL list for the client version,
 * resource version and device type, and rebuilds AssetBundleData.BundleHashTbl from the url and
 * crc pairs in the reply. It then starts loading either the "MyPage" or the "Tutorial" scene in
 * the background and holds it back from activating. MyState moves INIT to MAIN when the request is
 * sent, and MAIN to END inside the response callback. While in END, each Update lets the loaded
 * scene activate.
 */
using UnityEngine;

// AssetsBundle DLTool

public class DataCheckRoot : MonoBehaviour
{
	private enum eCHECK_STATE
	{
		eSTATE_INIT,
		eSTATE_MAIN,
		eSTATE_END,

		eSTATE_NUM,
	}

	/// <summary>
	/// Stays null until the response callback assigns it, so the END case in Update can only run
	/// safely after that callback has finished.
	/// </summary>
	AsyncOperation MyAsyncOperation;

	eCHECK_STATE MyState;

	/// <summary>
	/// SetListOrder itself is handed to PopupError.GetHandler as the error handler argument.
	/// </summary>
	void SetListOrder()
	{
		dataContainer.Cm.setTask(
			dataContainer.Con.GetDownloadUrlListEx(
				dataContainer.ClientVer,
				dataContainer.ResourceVer,
				dataContainer.Devicetype,
				(CalreTo.SummonRoad.GetDownloadUrlListExResponse GetDownloadUrlListRes) =>
				{
					dataContainer.Cm.finish();

					// 地域毎に切替等が発生するのでハッシュ情報を更新しておく
					AssetBundleData.BundleHashTbl.Clear();
					// The table is cleared first, so entries from an earlier response do not
					// survive; uint.Parse throws on a crc string that is null, non-numeric or
					// beyond uint range.
					foreach (LitJson.CalreTo.UrlContainer data in GetDownloadUrlListRes.UrlList)
					{
						AssetBundleData.BundleHashTbl.Add(data.url, uint.Parse(data.crc));
					}

					// 遷移先設定
					if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NONE)
					{
						MyPageData.m_LastPage = MyPageData.LastPage.Non;  // 戦闘からの遷移べつなので、戻りページ指定は使わない

						MyAsyncOperation = Application.LoadLevelAsync("MyPage");
					}
					else
					{
						MyAsyncOperation = Application.LoadLevelAsync("Tutorial");
					}
					// With this false the scene loads but does not switch in; Update flips it to
					// true once MyState reaches END.
					MyAsyncOperation.allowSceneActivation = false;

					// 終了
					MyState = eCHECK_STATE.eSTATE_END;
				},
				PopupError.GetHandler(SetListOrder)
			)
		);
	}

	//============================================
	// 標準
	//============================================
	void Awake()
	{
		MyState = eCHECK_STATE.eSTATE_INIT;
		// Resets the time scale to normal speed, whatever value an earlier scene left behind.
		Time.timeScale = 1.0f;
	}

	void Start()
	{
		LoadingIcon.Instance.ON();
		FadeManager.Instance.Wait();
	}

	void Update()
	{
		// Called every frame before the state switch, whatever the current state.
		dataContainer.Cm.update();

		switch (MyState)
		{
		case eCHECK_STATE.eSTATE_INIT:
			// The state moves to MAIN before the request is issued, so the next frame does not
			// send it a second time; MAIN then idles until the callback sets END.
			MyState = eCHECK_STATE.eSTATE_MAIN;
			SetListOrder();
			break;

		case eCHECK_STATE.eSTATE_MAIN:
			break;

		case eCHECK_STATE.eSTATE_END:
			// This runs on every frame spent in END until the scene switch happens, so both
			// assignments repeat harmlessly.
			Global.firstDataCheck = true;
			MyAsyncOperation.allowSceneActivation = true;
			break;
		}
	}
}
