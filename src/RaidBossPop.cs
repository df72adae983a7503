/*
 * Shows a raid boss appearance movie with its sound effect, then moves to the raid main menu.
 * Initialize requests a layout config from the server, and IsInitializeEnd waits until that
 * response has stored a config. Begin starts _Loading, which loads the movie and the sound, waits
 * for both, shows the movie under the popup root, pauses the BGM and enters WAIT with a 15-second
 * deadline. Update leaves WAIT when the deadline passes, and a tap or a back press can leave it
 * earlier. TRANS restores the BGM, stops the sound, requests the transition and destroys the
 * movie, then settles in END.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalreTo.SummonRoad;
using LitJson;

public class RaidBossPop : MenuBaseSingleton<RaidBossPop>
{
	[SerializeField]
	GameObject		MyInAreaPopMovie;
	[SerializeField]
	AssetBundleLoadObject	MyPopMovieLoad;
	[SerializeField]
	AssetBundleLoadSound	MyPopSELoad;

	/// <summary>
	/// True only when both the movie loader and the sound loader report done; _Loading polls it
	/// once per frame.
	/// </summary>
	public bool isPopMovieLoaded {get{return MyPopMovieLoad.isLoadDone && MyPopSELoad.isLoadDone;}}

	// 状態
	enum STATE
	{
		INIT = 0,	// 初期化
		WAIT,		// 待機中
		TRANS,		// 遷移
		TRANS_WAIT,	// 遷移待ち
		END,		// 終了
	}
	/// <summary>
	/// Starts at INIT, the enum's zero value, where Update does nothing until _Loading sets WAIT.
	/// </summary>
	STATE MyState;

	//-------------------------------------------
	// 生成
	//-------------------------------------------
	public static RaidBossPop GetInstance()
	{
		return MenuBaseSingleton<RaidBossPop>.GetInstance ("Prefabs/MyPage/Raid/RaidBossPop");
	}

	public void PressCall_Click( string code ) {
		switch( code ) {
		case "PopMovie":
			// Before _Loading finishes, MyBeginEnd is false, so a tap here cannot reach TRANS
			// ahead of the movie.
			if( MyBeginEnd ) {
				MyState = STATE.TRANS;
			}
			break;
		}
	}

	RaidBossConfigContainer MyRaidBossConfigContainer;
	bool MyConfigLoaded = false;
	void GetRaidBossConfig() {
		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Raid/RaidBossConfig.txt",
			(GetLayoutXmlResponse res) => {
				// On a nonzero result code a default-constructed container is stored, and _Loading
				// substitutes built-in asset paths for any path that is null or empty.
				if (res.Rescode != 0) {
					MyRaidBossConfigContainer = new RaidBossConfigContainer();
				}
				else {
					// The response is parsed as a JSON array and only its first element is kept.
					MyRaidBossConfigContainer = 
						JsonMapper.ToObject<List<RaidBossConfigContainer>>(res.XmlData).First();
				}
				// Set on both result-code branches so that IsInitializeEnd can proceed; the error
				// handler retries without setting it.
				MyConfigLoaded = true;
			},
			PopupError.GetHandler(() => {
				GetRaidBossConfig();
			}),

			null, null
		));
	}

	//-------------------------------------------
	// イベントルーチン
	//-------------------------------------------
	IEnumerator _Loading() {
		if( string.IsNullOrEmpty(MyRaidBossConfigContainer.AssetPathPopMovie) ) {
			MyRaidBossConfigContainer.AssetPathPopMovie = "Event/Raid/EntryNewRaidBossEffect";
		}
		MyPopMovieLoad.Load (MyRaidBossConfigContainer.AssetPathPopMovie);
		if( string.IsNullOrEmpty(MyRaidBossConfigContainer.AssetPathPopSE) ) {
			MyRaidBossConfigContainer.AssetPathPopSE = "Event/Raid/EntryNewRaidBossSE";
		}
		MyPopSELoad.Load (MyRaidBossConfigContainer.AssetPathPopSE);

		do {
			yield return null;
		} while( !isPopMovieLoaded );
		MyInAreaPopMovie.transform.parent = FrontmostCamera.instance.popupRoot;
		MyInAreaPopMovie.transform.localPosition = Vector3.zero;
		MyInAreaPopMovie.SetActive( true );

		CommonAudio.Manager.PauseBgm();
		MyPopSELoad.Play();

		MyBeginEnd = true;
		MyState = STATE.WAIT;
		// Uses realtimeSinceStartup, so Time.timeScale does not affect it; if the movie appears at
		// 100.0 s, WAIT ends after 115.0 s.
		MyTimeOut = Time.realtimeSinceStartup + 15f;
	}

	/// <summary>
	/// Becomes true only at the end of _Loading; it gates IsBeginEnd and every route to TRANS.
	/// </summary>
	bool MyBeginEnd;
	float MyTimeOut;
	//-------------------------------------------
	// 基本動作
	//-------------------------------------------
	public override void Initialize()
	{
		MyConfigLoaded = false;

		MyBeginEnd = false;
		MyInAreaPopMovie.SetActive (false);

		GetRaidBossConfig ();
	}
	public override bool IsInitializeEnd()
	{
		if( IsInitializeCancel() ) {
			return false;
		}
		if( !MyConfigLoaded ) {
			return false;
		}
		return base.IsInitializeEnd();
	}
	public override void Begin()
	{
		StartCoroutine (_Loading ());
	}
	public override bool IsBeginEnd()
	{
		if (!MyBeginEnd) {
			return false;
		}
		return base.IsBeginEnd();
	}
	public override void End()
	{
		base.End();
		StopCoroutine (_Loading ());
		GameObject.Destroy (this.gameObject);
	}
	public override bool Prev()
	{
		// Back is refused while any popup is open, and false is returned.
		if (PopupBase.PopupBaseTotal () > 0) {
			return false;
		}
		
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

		if( MyBeginEnd ) {
			MyState = STATE.TRANS;
		}

		return true;
	}

	//-------------------------------------------
	// 更新
	//-------------------------------------------
	void Update()
	{

		switch( MyState ) {
		case STATE.INIT:
			break;

		case STATE.WAIT:
			if( Time.realtimeSinceStartup > MyTimeOut ) {
				if( MyBeginEnd ) {
					MyState = STATE.TRANS;
				}
			}
			break;

		// Runs once: switching to END keeps the transition and Destroy from repeating on later
		// frames.
		case STATE.TRANS:
			{
				CommonAudio.Manager.StartBgm();
				MyPopSELoad.Stop();

				MyPageTransControl.Instance.Trans("RaidMainMenu",true);
				Destroy (MyInAreaPopMovie);

				MyState = STATE.END;
				break;
			}

		case STATE.END:
			break;
		}
	}
}
