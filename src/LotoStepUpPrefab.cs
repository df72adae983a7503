/*
 * Runs a step-up gacha screen as a state machine that Update polls each frame. StartUp stores the
 * two gacha ids and sets CONNECT. Update then sends the progress request (GetStepUp), then the
 * settings request (GetStepUpGachaInfo), then starts the _Init coroutine, and each callback moves
 * MyState on to the next stage. _Init loads asset bundles, shows stage 1 or stage 2 with the
 * current step's objects, and sets the meter from MyBeforeContainer. It ends in WAIT, or in
 * MATER_UP when a draw has stored new progress in MyAfterContainer. Buttons act in WAIT, and
 * switching stages cross-fades two panels through iTween callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

public class LotoStepUpPrefab : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_FadePanel1;									//!< フェード初期値を設定.
	[SerializeField]
	private UIPanel m_FadePanel2;									//!< フェード初期値を設定.

	[SerializeField]
	private iTween.EaseType m_FadeIn;								//!< フェードイン補間タイプ.
	[SerializeField]
	private iTween.EaseType m_FadeOut = iTween.EaseType.easeOutQuad;	//!< フェードアウト補間タイプ.

	[SerializeField]
	private float m_FadeOutSecond = 0.05f;							//!< フェードアウト秒数.
	[SerializeField]
	private float m_FadeInSecond = 0.15f;							//!< フェードイン秒数.

	/// <summary>
	/// Panel currently being faded. The stage buttons set it before OnChangeFade, and the FADE_IN
	/// step swaps it to the other panel.
	/// </summary>
	private UIPanel m_TargetPanel;

	private StepUpGachaInfoContainer MyStepUpGachaInfoContainer;	//!< 情報取得.
	/// <summary>
	/// Update walks these in declaration order from CONNECT to WAIT. Update does nothing in each
	/// ...ING state, which is left only by the callback or coroutine started in the state before
	/// it. STARTUP waits for StartUp, and MATER_UP returns to LOAD.
	/// </summary>
	public enum STATE
	{
		STARTUP = 0,												//!< 起動.
		CONNECT,													//!< [通信]ステップアップの進捗情報を取得.
		CONNECTING,													//!< [通信]ステップアップの進捗情報を取得.
		GET,														//!< [通信]ステップアップガチャ情報を取得.
		GETING,														//!< [通信]ステップアップガチャ情報を取得中.
		LOAD,														//!< ロード.
		LOADING,													//!< ロード中.
		WAIT,														//!< ステップアップ処理.
		MATER_UP,													//!< ステップアップ演出中.
	};
	private STATE MyState;
	/// <summary>
	/// When this is -1, both the progress request and the settings lookup use My10GachaID instead.
	/// </summary>
	private int My1GachaID;											//!< 現在ガチャID.
	private int My10GachaID;										//!< 現在ガチャID.

	[SerializeField]
	private AssetBundleLoadAtlas MyStepUpAtlasLoad;					//!< マテリアル用アトラスアセットバンドル.
	[SerializeField]
	private AssetBundleLoadObject MyStepUpBGLoad;					//!< マテリアル用ステップアップアセットバンドル.
	[SerializeField]
	private GameObject MyHideObject;								//!< [DEBUG]. ステップアップ表示設定/非表示設定.
	[SerializeField]
	private AssetBundleLoadObject MyStepUpMaterLoad;				//!< マテリアルアップ画面アセットバンドル.

	[SerializeField]
	private GameObject MyStage1Object;								//!< ステージ＆タイトル.
	[SerializeField]
	private AssetBundleLoadObject[] MyStage1StepOnLoads;			//!< ステップ実行中オブジェクト（ロードした.アクティブはOn.
	[SerializeField]
	private GameObject[] MyStage1StepOffObjects;					//!< ステップ実装中じゃないオブジェクト（ステップ日時毎.アクティブはOff.

	[SerializeField]
	private GameObject MyStage2Object;								//!< ステージ＆タイトル.
	[SerializeField]
	private AssetBundleLoadObject[] MyStage2StepOnLoads;			//!< ステップ実行中オブジェクト（ロードした.アクティブはOn.
	[SerializeField]
	private GameObject[] MyStage2StepOffObjects;					//!< ステップ実装中じゃないオブジェクト（ステップ日時毎.アクティブはOff.

	[SerializeField]
	private UISlider MyMaterSlider;									//!< マテリアルスライダー.
	/// <summary>
	/// Slider positions reached at meter_max[0], [1] and [2]. _Init interpolates between them, so
	/// three entries are read.
	/// </summary>
	[SerializeField]
	private float[] MyMaterSliderValue;								//!< 段階ごとのスライダー参照値.
	[SerializeField]
	private GameObject MyMaterDefaultObject;						//!< 通常時用のステップ表示.
	[SerializeField]
	private AssetBundleLoadObject MyMaterMaxLoad;					//!< レジェ用のSP表示.

	[SerializeField]
	private GameObject[] MyGacha10UseValueObjects;					//!< 10連数値使用することによるオブジェクトオンオフ.
	[SerializeField]
	private GameObject[] MyGacha10StateIconObjects;					//!< 10連数値に伴ったアイコン.
	[SerializeField]
	private GameObject MyGacha10MessageFrameObjects;				//!< 10連数値に伴ったアイコン.
	[SerializeField]
	private GameObject[] MyGacha10MessageObjects;					//!< 10連数値に伴ったアイコン.


	private GameObject MyWebViewObject;								//!< WEBビューオブジェクト.
	/// <summary>
	/// Progress drawn by _Init. It is filled by the first progress reply and later replaced by a
	/// copy of MyAfterContainer.
	/// </summary>
	private StepUpGachaContainer MyBeforeContainer;					//!< 更新前の進捗.
	/// <summary>
	/// Non-null means a draw returned new progress and a meter animation is pending. While it is
	/// set, GetStepUp writes replies here instead of to MyBeforeContainer.
	/// </summary>
	private StepUpGachaContainer MyAfterContainer;					//!< 更新後の進捗.
	private StepUpGachaAnimControl MyStepUpGachaAnimControl;		//!< マテリアルアップ演出用.

	//!< マテリアルアップが可能か.
	public bool isAssetLoad { get { return MyStepUpAtlasLoad.isEnd && MyStepUpBGLoad.isEnd; } }

	/// <summary>
	/// Only sets the ids and the state; the progress containers keep whatever they held.
	/// </summary>
	public void StartUp( int gacha1, int gacha10 ) { My1GachaID = gacha1; My10GachaID = gacha10; MyState = STATE.CONNECT; }

	//!< ボタンコールバック先
	public void PressCall_Click( string code )
	{
		// Every button except HelpWebViewButton checks for WAIT here; HelpWebViewButton relies on
		// the same check inside PressCall_ClickWebView.
		switch ( code )
		{
			//!< [ボタン]
			case "NextStageButton":
				//!< 遷移先=ステージ2側.
				if ( MyState == STATE.WAIT )
				{
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

					// Fading panel 1 out leads, at FADE_IN, to stage 2 being shown and panel 2
					// fading in; BackStageButton does the reverse.
					m_TargetPanel = m_FadePanel1;
					OnChangeFade("FADE_OUT");
				}
				break;
			//!< [ボタン]
			case "BackStageButton":
				//!< 遷移先=ステージ1側.
				if ( MyState == STATE.WAIT )
				{
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

					m_TargetPanel = m_FadePanel2;
					OnChangeFade("FADE_OUT");
				}
				break;
			//!< [ボタン]
			case "StepUp1Button":
				if ( MyState == STATE.WAIT )
				{
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

					// Array.Find gives null when no list entry has this gacha_id.
					var gacha_list = System.Array.Find( dataContainer.GachaList, x => x.gacha_id == My1GachaID );
					var gacha_count = 1;

					// The first callback runs the draw with the found entry; the second moves to
					// the shop screen.
					LotoMenu.GetInstance().ClickGachaButton(gacha_list, () =>
					{
						RunGacha(gacha_list, gacha_count);
					}, () => { MyPageTransControl.Instance.Trans("ShopMenu"); });
				}
				break;
			//!< [ボタン]
			case "StepUp10Button":
				if ( MyState == STATE.WAIT )
				{
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

					var gacha_list = System.Array.Find( dataContainer.GachaList, x => x.gacha_id == My10GachaID );
					var gacha_count = 1;

					LotoMenu.GetInstance().ClickGachaButton(gacha_list, () =>
					{
						RunGacha(gacha_list, gacha_count);
					}, () =>
					{ MyPageTransControl.Instance.Trans("ShopMenu"); });
				}
				break;
			//!< [ボタン].
			case "UnitListButton":
				if ( MyState == STATE.WAIT )
				{
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					MyPageTransControl.Instance.Trans( "LotoProductListMenuID", My10GachaID );
				}
				break;
			//!< [DEBUG]
			case "MaterButton":
				if ( MyState == STATE.WAIT )
				{
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					Global.SetActiveCompletion( MyStepUpGachaAnimControl.gameObject, true );
					// MyState stays WAIT here, so closing this animation does not trigger the
					// reload that the MATER_UP branch of Update performs.
					MyStepUpGachaAnimControl.Open( MyBeforeContainer );
				}
				break;
			//!< [ボタン]
			case "HelpWebViewButton":
				//!< WEBビューモードに入る.
				PressCall_ClickWebView( MyStepUpGachaInfoContainer.HelpURL );
				break;
		}
	}
	/*!
		@brief	ボタンコールバック先(WEBビュー)
	*/
	public void PressCall_ClickWebView( string url )
	{
		if ( MyState == STATE.WAIT )
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyWebViewObject = Global.CreateWebViewObject();
			// A URL not starting with "http" is appended to dataContainer.InfoURL; e.g.
			// "help/step.html" becomes InfoURL + "help/step.html". The close callback clears
			// MyWebViewObject so BackAction stops treating the popup as open. A tapped link is
			// passed to ChangeMenu, and the popup closes only if that returns true. The close
			// button is 90% of the screen width, e.g. 972 on a 1080-wide screen.
			MyWebViewObject.GetComponent<WebViewPopup>().Opening( new WebViewPopup.InitialState().Set( "詳細", url.StartsWith("http") ? url : string.Format("{0}{1}", dataContainer.InfoURL, url), () => { MyWebViewObject = null; } ).SetReceiver( ( link ) =>
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				if ( MainMenu.GetInstance().ChangeMenu( link, LotoMenu.GetInstance() ) )
				{
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
				}
			} ).SetFullMode( new WebViewPopup.InitialState.CloseButtonInfo( (int)(Screen.width*0.9f), 60, 0 ) ) );
		}
	}

	/*!
		@brief	前の画面へ戻る.
	 */
	public void _ReturnAction()
	{
		MyPageTransControl.Instance.Back();
	}
	/*!
		@brief	前の画面へ戻る.
	 */
	public void _ReturnActionGachaListRenew()
	{
		MyPageTransControl.Instance.Back();
	}

	/*!
		@brief	戻るボタンの動作
	*/
	public bool BackAction()
	{
		// Returns true outside WAIT and when a popup was closed; returns false only in WAIT with
		// nothing open.
		if ( MyState != STATE.WAIT )
		{
			return true;
		}
		//!< WEBビューが稼働していたら閉じる.
		if ( MyWebViewObject != null )
		{
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}
		//!< マテリアルアップ画面が稼働していたら閉じる.
		if ( MyStepUpGachaAnimControl != null && MyStepUpGachaAnimControl.isActive )
		{
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			MyStepUpGachaAnimControl.Close();
			return true;
		}
		return false;
	}

	//!< ステップアップ情報取得要求.
	private void GetStepUp()
	{
		LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetBlack(false));

		// The id sent is My1GachaID unless it is -1; e.g. ids (-1, 205) request progress for 205.
		dataContainer.Cm.setTask(dataContainer.Con.GetStepUp(My1GachaID == -1 ? My10GachaID : My1GachaID, (res) =>
		{
			dataContainer.Cm.finish();
			switch ( res.Rescode )
			{
				case global::CalreTo.result.Success:
					// Only the first StepupInfo entry is used, and First() throws on an empty
					// list.
					if ( MyAfterContainer != null )
					{
						MyAfterContainer = res.StepupInfo.First();
					}
					else
					{
						MyBeforeContainer = res.StepupInfo.First();
					}
					break;
				default:
					PopupError.Open();
					return;
			}
			// The state advances only on a successful reply; an error reply stops the flow at the
			// error popup.
			MyState = STATE.GET;
		}, PopupError.GetHandler( GetStepUp ) ));
	}
	//!< ステップアップ設定(Loto/StepUpGacha.txt).
	private void GetStepUpGachaInfo()
	{
		WaitIcon.Go( 0.8f );

		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/StepUpGacha.txt", (res) =>
		{
			WaitIcon.Stop();
			switch ( res.Rescode )
			{
				case global::CalreTo.result.Success:
					//!< 復号.
					List<StepUpGachaInfoContainer> restoreData = LitJson.JsonMapper.ToObject< List<StepUpGachaInfoContainer> >( res.XmlData );
					// Settings are matched by the same id as the progress request; Find yields null
					// when no entry has that KeyID.
					MyStepUpGachaInfoContainer = restoreData.Find( x => x.KeyID == ( My1GachaID == -1 ? My10GachaID : My1GachaID ) );
					break;
				default:
					PopupError.Open();
					break;
			}
			// Advances even when the request failed.
			MyState = STATE.LOAD;
		}, PopupError.GetHandler( () =>
		{
			GetStepUpGachaInfo();
		} ) ));
	}

	private void RunGacha(GachaListContainer gacha_list, int amount)
	{
		// The pre-draw balance less the price; e.g. 3000 juel and a cost of 250 give 2750.
		// run_gacha_response writes it back over the values SetUserBase just stored, while the
		// server totals stay in GachaNewJuel and GachaNewMoney.
		var prev_juel   = dataContainer.UserBase.juel  - gacha_list.value;
		var prev_money  = dataContainer.UserBase.money;
		var close_menu  = new System.Action(_ReturnActionGachaListRenew);
		var loto_menu   = LotoMenu.GetInstance();
		var run_gacha_response = new System.Action(() =>
		{
			dataContainer.UserBase.juel  = prev_juel;
			dataContainer.UserBase.money = prev_money;

			loto_menu.GetMyPage(() => 
			{
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait(false);
				MyPageTransControl.Instance.Trans("LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO(
					close_menu, LotoMenuResultList.ResultType.StepUp,
					LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest(dataContainer.GachaResultList)));
			});
		});
		// Stores the draw results, starts preloading each drawn card's image bundle, records the
		// new progress in MyAfterContainer and then hands over to run_gacha_response.
		var show_result = new System.Action<global::CalreTo.SummonRoad.RunGachaExResponse>((res) =>
		{
			dataContainer.GachaResultList  = res.GachaCardList.ToArray();
			dataContainer.GachaNewJuel     = res.UserBase.First().juel;
			dataContainer.GachaNewMoney    = res.UserBase.First().money;
			dataContainer.GachaBonusItem   = res.PresentList.ToArray();
			dataContainer.SetUserBase(res.UserBase.First());
			dataContainer.IsReloadUserCardList = true;
			dataContainer.AdjustGachaAwake();

			var origin   = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
			var loader   = (AssetBundleLoader)Instantiate(origin);
			var assetUrl = new string[dataContainer.GachaResultList.Length];

			for(var i = 0; i < dataContainer.GachaResultList.Length; i++)
			{
				assetUrl[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
			}
			loader.LoadAssetBundles(assetUrl, 0);

			// Setting this makes the next _Init pass end in MATER_UP instead of WAIT.
			MyAfterContainer = res.StepupInfo.First();

			run_gacha_response();
		});

		LoadingIcon.Instance.ON ();
		// show_result runs when the draw reply arrives.
		MyPageConnectAPI.RunGacha.Request( gacha_list.gacha_id, amount, show_result);
	}

	//!< 初期化.
	private void Init()
	{
		StartCoroutine( _Init() );
	}
	private IEnumerator _Init()
	{
		// The matching OFF is at the end of this coroutine, after every load has finished.
		LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetBlack(false));
		//!< アセットバンドル読み込み完了待ち.
		while ( !isAssetLoad )
		{
			yield return null;
		}
		//!< マテリアル用画面ロード完了待ち.
		if ( MyStepUpGachaAnimControl == null )
		{
			MyStepUpMaterLoad.hasParent = FrontmostCamera.instance.popupRoot.gameObject;
			MyStepUpMaterLoad.Load();
			do
			{
				yield return null;
			}
			while ( !MyStepUpMaterLoad.isEnd || MyStepUpMaterLoad.hasObject == null );
			MyStepUpGachaAnimControl = MyStepUpMaterLoad.hasObject.GetComponent<StepUpGachaAnimControl>();
		}
		//!< アトラスアセットバンドル読み込み完了待ち.
		do
		{
			yield return null;
		}
		while ( !MyStepUpAtlasLoad.isEnd || MyStepUpAtlasLoad.hasAtlas == null );
		MyStepUpGachaAnimControl.Set( MyStepUpAtlasLoad.hasAtlas );


		//!< 背景、ステップロードリスト.
		List<AssetBundleLoadObject> objectLoadList = new List<AssetBundleLoadObject>();

		//!< ステージ＆タイトル表示
		if ( MyBeforeContainer.stage == 0 )
		{
			Global.SetActiveCompletion( MyStage1Object, true );
			m_FadePanel1.alpha = 1;
			Global.SetActiveCompletion( MyStage2Object, false );
			m_FadePanel2.alpha = 0;
			//!< ステップ実行中オブジェクト.
			for ( int i = 0; i < MyStage1StepOnLoads.Length; ++ i )
			{
				if ( MyBeforeContainer.step == i )
				{
					Global.SetActiveCompletion( MyStage1StepOnLoads[i].hasParent, true );
					MyStage1StepOnLoads[i].Load();
					objectLoadList.Add( MyStage1StepOnLoads[i] );
				}
				else
				{
					Global.SetActiveCompletion( MyStage1StepOnLoads[i].hasParent, false );
				}
			}
			//!< ステップ実装中じゃないオブジェクト.
			for ( int i = 0; i < MyStage1StepOffObjects.Length; ++ i )
			{
				Global.SetActiveCompletion( MyStage1StepOffObjects[i], MyBeforeContainer.step == i ? false : true );
			}

			//!< ステージ＆タイトル表示
			//!< ステップ実行中オブジェクト.
			for ( int i = 0; i < MyStage2StepOnLoads.Length; ++ i )
			{
				Global.SetActiveCompletion( MyStage2StepOnLoads[i].hasParent, false );
			}
			//!< ステップ実装中じゃないオブジェクト.
			for ( int i = 0; i < MyStage2StepOffObjects.Length; ++ i )
			{
				Global.SetActiveCompletion( MyStage2StepOffObjects[i], true );
			}
		}
		else
		{
			Global.SetActiveCompletion( MyStage1Object, false );
			m_FadePanel1.alpha = 0;
			Global.SetActiveCompletion( MyStage2Object, true );
			m_FadePanel2.alpha = 1;

			//!< ステージ＆タイトル表示
			//!< ステップ実行中オブジェクト.
			for ( int i = 0; i < MyStage1StepOnLoads.Length; ++ i )
			{
				Global.SetActiveCompletion( MyStage1StepOnLoads[i].hasParent, false );
			}
			//!< ステップ実装中じゃないオブジェクト.
			for ( int i = 0; i < MyStage1StepOffObjects.Length; ++ i )
			{
				Global.SetActiveCompletion( MyStage1StepOffObjects[i], true );
			}

			//!< ステージ＆タイトル表示
			//!< ステップ実行中オブジェクト.
			for ( int i = 0; i < MyStage2StepOnLoads.Length; ++ i )
			{
				if ( MyBeforeContainer.step == i )
				{
					Global.SetActiveCompletion( MyStage2StepOnLoads[i].hasParent, true );
					MyStage2StepOnLoads[i].Load();
					objectLoadList.Add( MyStage2StepOnLoads[i] );
				}
				else
				{
					Global.SetActiveCompletion( MyStage2StepOnLoads[i].hasParent, false );
				}
			}
			//!< ステップ実装中じゃないオブジェクト.
			for ( int i = 0; i < MyStage2StepOffObjects.Length; ++ i )
			{
				Global.SetActiveCompletion( MyStage2StepOffObjects[i], MyBeforeContainer.step == i ? false : true );
			}
		}

		//!< マテリアル用まで行くか.
		if ( MyBeforeContainer.meter_value >= MyBeforeContainer.meter_max[2] )
		{
			Global.SetActiveCompletion( MyMaterDefaultObject, false );
			Global.SetActiveCompletion( MyMaterMaxLoad.gameObject, true );
			MyMaterMaxLoad.Load();
			objectLoadList.Add( MyMaterMaxLoad );
		}
		else
		{
			Global.SetActiveCompletion( MyMaterDefaultObject, true );
			Global.SetActiveCompletion( MyMaterMaxLoad.gameObject, false );
			//!< マテリアルスライダー.
			if ( MyBeforeContainer.meter_value <= MyBeforeContainer.meter_max[0] )
			{
				// E.g. meter_value 5 with meter_max[0] 10 gives 0.5 * MyMaterSliderValue[0].
				float mag = (float)MyBeforeContainer.meter_value / (float)MyBeforeContainer.meter_max[0];
				MyMaterSlider.value = MyMaterSliderValue[0] * mag;
			}
			else if ( MyBeforeContainer.meter_value <= MyBeforeContainer.meter_max[1] )
			{
				float mag = (float)(MyBeforeContainer.meter_value-MyBeforeContainer.meter_max[0]) / (float)(MyBeforeContainer.meter_max[1]-MyBeforeContainer.meter_max[0]);
				MyMaterSlider.value = MyMaterSliderValue[0] + (MyMaterSliderValue[1]-MyMaterSliderValue[0]) * mag;
			}
			else if ( MyBeforeContainer.meter_value <= MyBeforeContainer.meter_max[2] )
			{
				float mag = (float)(MyBeforeContainer.meter_value-MyBeforeContainer.meter_max[1]) / (float)(MyBeforeContainer.meter_max[2]-MyBeforeContainer.meter_max[1]);
				MyMaterSlider.value = MyMaterSliderValue[1] + (MyMaterSliderValue[2]-MyMaterSliderValue[1]) * mag;
			}
		}

		//!< 10連数値使用することによるオブジェクトオンオフ.
		for ( int i=0; i<MyGacha10UseValueObjects.Length; ++i )
		{
			Global.SetActiveCompletion( MyGacha10UseValueObjects[i], MyBeforeContainer.step == i ? true : false );
		}
		//!< 10連数値に伴ったアイコン.
		for ( int i=0; i<MyGacha10StateIconObjects.Length; ++i )
		{
			Global.SetActiveCompletion( MyGacha10StateIconObjects[i], MyBeforeContainer.step == i ? true : false );
		}
		//!< 10連数値に伴ったアイコン.
		if ( MyBeforeContainer.stage == 0 )
		{
			Global.SetActiveCompletion( MyGacha10MessageFrameObjects, false );
		}
		else
		{
			Global.SetActiveCompletion( MyGacha10MessageFrameObjects, false );
			for ( int i=0; i<MyGacha10MessageObjects.Length; ++i )
			{
				if ( MyBeforeContainer.step == i )
				{
					Global.SetActiveCompletion( MyGacha10MessageFrameObjects, true );
					Global.SetActiveCompletion( MyGacha10MessageObjects[i], true );
				}
				else
				{
					Global.SetActiveCompletion( MyGacha10MessageObjects[i], false );
				}
			}
		}

		// Start hid this object; it is shown once the layout above is set.
		Global.SetActiveCompletion( MyHideObject, true );

		// Polls once per frame until every load in objectLoadList reports isEnd. An empty list
		// exits after a single frame.
		bool loop = false;
		do
		{
			yield return null;

			loop = false;
			foreach( AssetBundleLoadObject objLoad in objectLoadList )
			{
				if ( !objLoad.isEnd )
				{
					loop = true;
					break;
				}
			}
		}
		while ( loop );

		//!< ステップアップ時と通常時で分岐.
		if ( MyAfterContainer != null )
		{
			Global.SetActiveCompletion( MyStepUpGachaAnimControl.gameObject, true );
			MyStepUpGachaAnimControl.MaterUp( MyBeforeContainer, MyAfterContainer );
			MyState = STATE.MATER_UP;
		}
		else
		{
			MyState = STATE.WAIT;
		}

		LoadingIcon.Instance.OFF(null);
		yield break;
	}

	/// <summary>
	/// iTween calls this by name through "onupdate", so renaming it breaks the fade.
	/// </summary>
	private void OnFrameAlpha(float alpha)
	{
		m_TargetPanel.alpha = alpha;
	}

	//!< 状態が切り替わった時.
	private void OnChangeFade(string state)
	{
		Hashtable MyParams = new Hashtable();

		// Removes a running tween on the panel so a fresh press does not leave two tweens driving
		// the same alpha.
		iTween reset_tw = m_TargetPanel.gameObject.GetComponent<iTween>();
		if(reset_tw != null) Destroy(reset_tw);

		switch(state)
		{
		// Fades from the current alpha to 0 over m_FadeOutSecond, then iTween calls
		// OnChangeFade("FADE_IN") by name on this object.
		case "FADE_OUT":
			MyParams.Add("from", m_TargetPanel.alpha);
			MyParams.Add("to", 0f);
			MyParams.Add("time", m_FadeOutSecond);
			MyParams.Add("easetype", m_FadeOut);
			MyParams.Add("onupdate", "OnFrameAlpha");
			MyParams.Add("onupdatetarget", this.gameObject);
			MyParams.Add("oncomplete", "OnChangeFade");
			MyParams.Add("oncompletetarget", this.gameObject);
			MyParams.Add("oncompleteparams", "FADE_IN");

			iTween.ValueTo(m_TargetPanel.gameObject, MyParams);
			break;

		case "FADE_IN":
			// Swaps the visible stage and the target panel, then fades the new panel up to 1. With
			// the default times, the whole switch takes 0.05 + 0.15 = 0.2 seconds.
			if(m_TargetPanel == m_FadePanel1)
			{
				Global.SetActiveCompletion( MyStage1Object, false );
				Global.SetActiveCompletion( MyStage2Object, true );
				m_TargetPanel = m_FadePanel2;
			}
			else
			{
				Global.SetActiveCompletion( MyStage1Object, true );
				Global.SetActiveCompletion( MyStage2Object, false );
				m_TargetPanel = m_FadePanel1;
			}

			MyParams.Add("from", m_TargetPanel.alpha);
			MyParams.Add("to", 1f);
			MyParams.Add("time", m_FadeInSecond);
			MyParams.Add("easetype", m_FadeIn);
			MyParams.Add("onupdate", "OnFrameAlpha");
			MyParams.Add("onupdatetarget", this.gameObject);

			iTween.ValueTo(m_TargetPanel.gameObject, MyParams);
			break;
		}
	}

	//!< -------------------------------------------
	public void Start()
	{
		//!< [DEBUG]. ステップアップ表示設定/非表示設定.
		Global.SetActiveCompletion( MyHideObject, false );

		// These are the loads that the first wait in _Init checks through isAssetLoad.
		MyStepUpAtlasLoad.Load();
		MyStepUpBGLoad.Load();
	}

	/*!
		@brief	更新.
	 */
	public void Update()
	{
		// Each action state first moves to its waiting state, so its request or coroutine starts
		// only once.
		switch ( MyState )
		{
			case STATE.STARTUP:
				break;
			case STATE.CONNECT:
				MyState = STATE.CONNECTING;
				GetStepUp();
				break;
			case STATE.CONNECTING:
				break;
			case STATE.GET:
				MyState = STATE.GETING;
				GetStepUpGachaInfo();
				break;
			case STATE.GETING:
				break;
			case STATE.LOAD:
				MyState = STATE.LOADING;
				Init();
				break;
			case STATE.LOADING:
				break;
			case STATE.WAIT:
				break;
			case STATE.MATER_UP:
				// When the animation closes, the new progress becomes the base and
				// MyAfterContainer is cleared. LOAD then reruns _Init with no new network
				// requests, redrawing with the updated step and meter.
				if ( MyStepUpGachaAnimControl.isActive == false )
				{
					MyState = STATE.LOAD;
					MyBeforeContainer = new StepUpGachaContainer( MyAfterContainer );
					MyAfterContainer = null;
				}
				break;
		}
	}
}
