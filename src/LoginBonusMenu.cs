/*
 * Shows the various login bonus popups one after another, in a fixed priority order: tutorial
 * break, comeback, each limited campaign entry in turn, the three special stamps, total login, and
 * finally the normal login stamp. TransState picks the next kind from the first-login data and the
 * tutorial-break flag. Update drives each kind through INIT, LOAD, WAIT and END steps. The popup's
 * close callback moves to END and starts a fade-out; once the fade finishes, Update destroys the
 * popup and calls TransState again. Initialize must run before the first Update, and
 * m_ReturnAction is invoked once when the sequence finishes.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

// ログインボーナスメニュー
// 各種ログインボーナス表示をまとめて表示しているメニュー
public class LoginBonusMenu : MenuBaseSingleton<LoginBonusMenu> {
	// 状態
	private enum STATE
	{
		/// <summary>
		/// Each bonus kind has four states: INIT creates the popup, LOAD polls until it reports
		/// open, WAIT idles until the close callback, and END waits for the fade-out. TransState
		/// switches on these groups, so a new kind needs its own group of four and a case in both
		/// switches.
		/// </summary>
		INIT = 0,
		TUTORIAL_BREAK_INIT,
		TUTORIAL_BREAK_LOAD,
		TUTORIAL_BREAK_WAIT,
		TUTORIAL_BREAK_END,
		COMEBACK_INIT,
		COMEBACK_LOAD,
		COMEBACK_WAIT,
		COMEBACK_END,
		CAMPAIGN_INIT,
		CAMPAIGN_LOAD,
		CAMPAIGN_WAIT,
		CAMPAIGN_END,
		SP1_LOGIN_INIT,
		SP1_LOGIN_LOAD,
		SP1_LOGIN_WAIT,
		SP1_LOGIN_END,
		SP2_LOGIN_INIT,
		SP2_LOGIN_LOAD,
		SP2_LOGIN_WAIT,
		SP2_LOGIN_END,
		SP3_LOGIN_INIT,
		SP3_LOGIN_LOAD,
		SP3_LOGIN_WAIT,
		SP3_LOGIN_END,
		TOTAL_LOGIN_INIT,
		TOTAL_LOGIN_LOAD,
		TOTAL_LOGIN_WAIT,
		TOTAL_LOGIN_END,
		LOGIN_INIT,		// ログインボーナスの初期化
		LOGIN_LOAD,
		LOGIN_WAIT,
		LOGIN_END,
		END,		// 処理は終わる
		END_WAIT	// 戻り待ち
	};

	// 各種コンポーネント
	[SerializeField] GameObject		MyTutorialBreakBonusPrefab;
	[SerializeField] GameObject		MyComeBackBonusPrefab;
	[SerializeField] GameObject		MyCampaignBonusPrefab;
	[SerializeField] GameObject		MyTotalLoginBonusPrefab;
	[SerializeField] GameObject		MyLoginBonusPrefab;

	// 各種ワーク
	private STATE					MyState;			// 状態
	/// <summary>
	/// The single popup currently on screen. Each Open method replaces it, each END step destroys
	/// it, and End and _OnDestroy also destroy it if it is still set.
	/// </summary>
	private GameObject				MyBonusObject;
	/// <summary>
	/// Index of the limited_campaign entry to show. It starts at the field default of 0 and is
	/// incremented in TransState each time a campaign popup is left.
	/// </summary>
	private Int32					MyCampaignCount;
	/// <summary>
	/// Invoked in the END state when no bonuses remain; it must be assigned before that point or
	/// the call throws a NullReferenceException.
	/// </summary>
	public Action					m_ReturnAction;

	/// <summary>
	/// Passes the resource path of the menu prefab to the base GetInstance overload.
	/// </summary>
	public static LoginBonusMenu GetInstance()
	{
		// プレハブからの生成
		return GetInstance("Prefabs/MyPage/Home/LoginBonusMenu");
	}

	/// <summary>
	/// This menu is registered under the home menu manager.
	/// </summary>
	public override MenuManagerBase Manager { get { return HomeMenuManager.GetInstance(); } }

	// 状態遷移処理
	private Boolean isComeBack { get { return dataContainer.FirstLoginData.cb_login_stamp != null && dataContainer.FirstLoginData.cb_login_stamp.Length > 0 ? true : false; } }
	private Boolean isCampaign { get { return dataContainer.FirstLoginData.limited_campaign != null && dataContainer.FirstLoginData.limited_campaign.Length > 0 ? true : false; } }
	/// <summary>
	/// The special, total and normal checks also require a day count above zero. For example, a
	/// non-empty sp_login_stamp1 with sp_login_stamp1_day of 0 is skipped.
	/// </summary>
	private Boolean isSP1 { get { return dataContainer.FirstLoginData.sp_login_stamp1 != null && dataContainer.FirstLoginData.sp_login_stamp1_day > 0 && dataContainer.FirstLoginData.sp_login_stamp1.Length > 0 ? true : false; } }
	private Boolean isSP2 { get { return dataContainer.FirstLoginData.sp_login_stamp2 != null && dataContainer.FirstLoginData.sp_login_stamp2_day > 0 && dataContainer.FirstLoginData.sp_login_stamp2.Length > 0 ? true : false; } }
	private Boolean isSP3 { get { return dataContainer.FirstLoginData.sp_login_stamp3 != null && dataContainer.FirstLoginData.sp_login_stamp3_day > 0 && dataContainer.FirstLoginData.sp_login_stamp3.Length > 0 ? true : false; } }
	private Boolean isTotal { get { return dataContainer.FirstLoginData.tlb_stamp != null && dataContainer.FirstLoginData.tlb_day > 0 && dataContainer.FirstLoginData.tlb_stamp.Length > 0 ? true : false; } }
	private Boolean isNormal { get { return dataContainer.FirstLoginData.normal_login_stamp != null && dataContainer.FirstLoginData.normal_login_stamp_day > 0 && dataContainer.FirstLoginData.normal_login_stamp.Length > 0 ? true : false; } }
	/// <summary>
	/// Picks the state that follows the current one. Each case group tests only the kinds later in
	/// the priority order, so within one run each kind is shown at most once, except campaigns,
	/// which repeat once per entry. Every chain ends in END when nothing later applies.
	/// </summary>
	void TransState()
	{
		switch(MyState)
		{
		case STATE.INIT:
		case STATE.TUTORIAL_BREAK_LOAD:
		case STATE.COMEBACK_LOAD:
		case STATE.CAMPAIGN_LOAD:
		case STATE.SP1_LOGIN_LOAD:
		case STATE.SP2_LOGIN_LOAD:
		case STATE.SP3_LOGIN_LOAD:
		case STATE.TOTAL_LOGIN_LOAD:
		case STATE.LOGIN_LOAD:
			// The tutorial break comes from a global flag, not from the login data, and is only
			// tested here in the INIT/LOAD group. The flag is deleted as soon as it is chosen.
			if(Global.Get_TutorialBreak())
			{
				Global.Delete_TutorialBreak();
				MyState = STATE.TUTORIAL_BREAK_INIT;
			}
			else if(isComeBack)
			{
				MyState = STATE.COMEBACK_INIT;
			}
			else if(isCampaign)
			{
				MyState = STATE.CAMPAIGN_INIT;
			}
			else if(isSP1)
			{
				MyState = STATE.SP1_LOGIN_INIT;
			}
			else if(isSP2)
			{
				MyState = STATE.SP2_LOGIN_INIT;
			}
			else if(isSP3)
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		case STATE.TUTORIAL_BREAK_INIT:
		case STATE.TUTORIAL_BREAK_WAIT:
		case STATE.TUTORIAL_BREAK_END:
			// After the tutorial break, the comeback bonus is still tested first.
			if(isComeBack)
			{
				MyState = STATE.COMEBACK_INIT;
			}
			else if(isCampaign)
			{
				MyState = STATE.CAMPAIGN_INIT;
			}
			else if(isSP1)
			{
				MyState = STATE.SP1_LOGIN_INIT;
			}
			else if(isSP2)
			{
				MyState = STATE.SP2_LOGIN_INIT;
			}
			else if(isSP3)
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		case STATE.COMEBACK_INIT:
		case STATE.COMEBACK_WAIT:
		case STATE.COMEBACK_END:
			if(isCampaign)
			{
				MyState = STATE.CAMPAIGN_INIT;
			}
			else if(isSP1)
			{
				MyState = STATE.SP1_LOGIN_INIT;
			}
			else if(isSP2)
			{
				MyState = STATE.SP2_LOGIN_INIT;
			}
			else if(isSP3)
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		case STATE.CAMPAIGN_INIT:
		case STATE.CAMPAIGN_WAIT:
		case STATE.CAMPAIGN_END:
			// The counter advances on leaving each campaign popup. With limited_campaign of length
			// 2: the first close gives 1 < 2, so CAMPAIGN_INIT shows index 1; the second close
			// gives 2, so the special stamps are checked next.
			MyCampaignCount++;
			// limited_campaign is read directly here; this group is reached only after isCampaign
			// was true, so it is non-null at that point.
			if(MyCampaignCount < dataContainer.FirstLoginData.limited_campaign.Length)
			{
				MyState = STATE.CAMPAIGN_INIT;
			}
			else if(isSP1)
			{
				MyState = STATE.SP1_LOGIN_INIT;
			}
			else if(isSP2)
			{
				MyState = STATE.SP2_LOGIN_INIT;
			}
			else if(isSP3)
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		case STATE.SP1_LOGIN_INIT:
		case STATE.SP1_LOGIN_WAIT:
		case STATE.SP1_LOGIN_END:
			if(isSP2)
			{
				MyState = STATE.SP2_LOGIN_INIT;
			}
			else if(isSP3)
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		case STATE.SP2_LOGIN_INIT:
		case STATE.SP2_LOGIN_WAIT:
		case STATE.SP2_LOGIN_END:
			if(isSP3)
			{
				MyState = STATE.SP3_LOGIN_INIT;
			}
			else if(isTotal)
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		case STATE.SP3_LOGIN_INIT:
		case STATE.SP3_LOGIN_WAIT:
		case STATE.SP3_LOGIN_END:
			if(isTotal)
			{
				MyState = STATE.TOTAL_LOGIN_INIT;
			}
			else if(isNormal)
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		case STATE.TOTAL_LOGIN_INIT:
		case STATE.TOTAL_LOGIN_WAIT:
		case STATE.TOTAL_LOGIN_END:
			if(isNormal)
			{
				MyState = STATE.LOGIN_INIT;
			}
			else
			{
				MyState = STATE.END;
			}
			break;
		case STATE.LOGIN_INIT:
		case STATE.LOGIN_WAIT:
		case STATE.LOGIN_END:
			// The normal login stamp is last in the order, so it always leads to END.
			MyState = STATE.END;
			break;
		case STATE.END:
		// Terminal states leave MyState unchanged.
		case STATE.END_WAIT:
			break;
		}
	}

	// 各種ログインボーナスの開始
	private void OpenTutorialBreakBonus()
	{
		// Sends a tracking event for the tutorial-break bonus before the popup is created.
		Partytrack.sendEvent(31010);
		// The popup is parented under the NGUI root and placed at x = 10000 rather than at the
		// origin.
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyTutorialBreakBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000.0f,0.0f,0.0f);
		// The close callback is the only way out of TUTORIAL_BREAK_WAIT, since Update does nothing
		// in WAIT states. Setting END and starting a 0.4-second fade-out lets Update destroy the
		// popup only after the fade completes.
		MyBonusObject.GetComponent<TutorialBreakBonus>().SetState(delegate() {
			// ボタン音
			CommonAudio.PlayVOICE(CommonAudio.VOICE.TAP2);
			MyState = STATE.TUTORIAL_BREAK_END;
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	private void OpenComeBackBonus()
	{
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyComeBackBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000.0f,0.0f,0.0f);
		// Unlike the other popups, the comeback close callback plays no sound.
		MyBonusObject.GetComponent<ComeBackPrefab>().SetState(delegate() {
			MyState = STATE.COMEBACK_END;
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	private void OpenCampaignBonus()
	{
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyCampaignBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000.0f,0.0f,0.0f);
		// MyCampaignCount is passed so that the popup displays the campaign entry at that index.
		MyBonusObject.GetComponent<CampaignBonusPrefab>().SetState(MyCampaignCount, delegate() {
			// ボタン音（固定）
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyState = STATE.CAMPAIGN_END;
			FadeManager.Instance.FadeOut(0.4f);
		});
	}
	private void OpenSP1LoginBonus()
	{
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyLoginBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000.0f,0.0f,0.0f);
		// The first special stamp uses the shared login-bonus prefab, filled with the
		// sp_login_stamp1 fields, including its limit text.
		MyBonusObject.GetComponent<LoginBonusPrefab>().SetState(
			new LoginBonusPrefab.LoginBonusCollection(
				dataContainer.FirstLoginData.sp_login_stamp1_type,
				dataContainer.FirstLoginData.sp_login_stamp1,
				dataContainer.FirstLoginData.sp_login_stamp1_day,
				dataContainer.FirstLoginData.sp_login_stamp1_msg1,
				dataContainer.FirstLoginData.sp_login_stamp1_msg2,
				dataContainer.FirstLoginData.sp_login_stamp1_limit,
				dataContainer.FirstLoginData.sp_login_stamp1_image_title,
				dataContainer.FirstLoginData.sp_login_stamp1_image_bg,
				dataContainer.FirstLoginData.sp_login_stamp1_image_char,
				dataContainer.FirstLoginData.sp_login_stamp1_image_eff
			),
			delegate() {
				// ボタン音（固定）
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyState = STATE.SP1_LOGIN_END;
				FadeManager.Instance.FadeOut(0.4f);
		});
	}
	private void OpenSP2LoginBonus()
	{
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyLoginBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000.0f,0.0f,0.0f);
		// The same as the first special stamp, using the sp_login_stamp2 fields.
		MyBonusObject.GetComponent<LoginBonusPrefab>().SetState(
			new LoginBonusPrefab.LoginBonusCollection(
				dataContainer.FirstLoginData.sp_login_stamp2_type,
				dataContainer.FirstLoginData.sp_login_stamp2,
				dataContainer.FirstLoginData.sp_login_stamp2_day,
				dataContainer.FirstLoginData.sp_login_stamp2_msg1,
				dataContainer.FirstLoginData.sp_login_stamp2_msg2,
				dataContainer.FirstLoginData.sp_login_stamp2_limit,
				dataContainer.FirstLoginData.sp_login_stamp2_image_title,
				dataContainer.FirstLoginData.sp_login_stamp2_image_bg,
				dataContainer.FirstLoginData.sp_login_stamp2_image_char,
				dataContainer.FirstLoginData.sp_login_stamp2_image_eff
			),
			delegate() {
				// ボタン音（固定）
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyState = STATE.SP2_LOGIN_END;
				FadeManager.Instance.FadeOut(0.4f);
		});
	}
	private void OpenSP3LoginBonus()
	{
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyLoginBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000.0f,0.0f,0.0f);
		// The same as the first special stamp, using the sp_login_stamp3 fields.
		MyBonusObject.GetComponent<LoginBonusPrefab>().SetState(
			new LoginBonusPrefab.LoginBonusCollection(
				dataContainer.FirstLoginData.sp_login_stamp3_type,
				dataContainer.FirstLoginData.sp_login_stamp3,
				dataContainer.FirstLoginData.sp_login_stamp3_day,
				dataContainer.FirstLoginData.sp_login_stamp3_msg1,
				dataContainer.FirstLoginData.sp_login_stamp3_msg2,
				dataContainer.FirstLoginData.sp_login_stamp3_limit,
				dataContainer.FirstLoginData.sp_login_stamp3_image_title,
				dataContainer.FirstLoginData.sp_login_stamp3_image_bg,
				dataContainer.FirstLoginData.sp_login_stamp3_image_char,
				dataContainer.FirstLoginData.sp_login_stamp3_image_eff
			),
			delegate() {
				// ボタン音（固定）
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyState = STATE.SP3_LOGIN_END;
				FadeManager.Instance.FadeOut(0.4f);
		});
	}
	private void OpenTotalLoginBonus()
	{
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyTotalLoginBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000.0f,0.0f,0.0f);
		// The total-login popup has its own prefab and data collection, with left and right
		// character images and their counts.
		MyBonusObject.GetComponent<TotalLoginBonusPrefab>().SetState(
			new TotalLoginBonusPrefab.TotalLoginBonusCollection(
				dataContainer.FirstLoginData.tlb_stamp,
				dataContainer.FirstLoginData.tlb_day,
				dataContainer.FirstLoginData.tlb_msg,
				dataContainer.FirstLoginData.tlb_image_title,
				dataContainer.FirstLoginData.tlb_image_bg,
				dataContainer.FirstLoginData.tlb_image_eff,
				dataContainer.FirstLoginData.tlb_image_l_char,
				dataContainer.FirstLoginData.tlb_image_l_char_num,
				dataContainer.FirstLoginData.tlb_image_r_char,
				dataContainer.FirstLoginData.tlb_image_r_char_num
			),
			delegate() {
				// ボタン音（固定）
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyState = STATE.TOTAL_LOGIN_END;
				FadeManager.Instance.FadeOut(0.4f);
		});
	}
	private void OpenLoginBonus()
	{
		MyBonusObject = NGUITools.AddChild(Global.objectNGUIRoot, MyLoginBonusPrefab);
		MyBonusObject.transform.localPosition = new Vector3(10000.0f,0.0f,0.0f);
		// The normal login stamp reuses the shared prefab but passes String.Empty in the slot
		// where the special stamps pass their limit text.
		MyBonusObject.GetComponent<LoginBonusPrefab>().SetState(
			new LoginBonusPrefab.LoginBonusCollection(
				dataContainer.FirstLoginData.normal_login_stamp_type,
				dataContainer.FirstLoginData.normal_login_stamp,
				dataContainer.FirstLoginData.normal_login_stamp_day,
				dataContainer.FirstLoginData.normal_login_stamp_msg1,
				dataContainer.FirstLoginData.normal_login_stamp_msg2,
				String.Empty,
				dataContainer.FirstLoginData.normal_login_stamp_image_title,
				dataContainer.FirstLoginData.normal_login_stamp_image_bg,
				dataContainer.FirstLoginData.normal_login_stamp_image_char,
				dataContainer.FirstLoginData.normal_login_stamp_image_eff
			),
			delegate() {
				// ボタン音
				CommonAudio.PlayVOICE(CommonAudio.VOICE.LOGIN_BONUS);
				// The normal login close plays the LOGIN_BONUS voice instead of the fixed tap
				// sound used by the campaign and special stamps.
				MyState = STATE.LOGIN_END;
				FadeManager.Instance.FadeOut(0.4f);
		});
	}

	// 初期化
	public override void Initialize()
	{	
		// フェードの状態を初期化
		FadeManager.Instance.Wait(true);
		// 状態の初期化
		MyState = STATE.INIT;
		// TransState runs immediately, so the first Update already sees an INIT state for the
		// first bonus kind, or END when there is none. In the END case, m_ReturnAction fires on
		// that first frame.
		TransState();
	}

	public override void Begin()
	{
		// Hides the title plate and status bar while the bonuses are shown; End turns the title
		// plate back on.
		MenuFrame.SetTitlePlateActive(false);
		MenuStatusBar.GetInstance().DisableBar();
	}

	// 終了しているか判定
	public override Boolean IsTerminateEnd()
	{
		// フェードが終わっているか判定
		return FadeManager.Instance.isEnd;
	}

	// メニュー終了時の処理
	public override void End()
	{
		// Any popup still present, for example if the menu ends mid-sequence, is destroyed here so
		// it does not outlive the menu.
		MenuFrame.SetTitlePlateActive(true);
		if(MyBonusObject != null)
		{
			Destroy(MyBonusObject);
			MyBonusObject = null;
		}
	}

	// 初期化
	protected override void Awake()
	{
		// Only defers to the base class; no state is set here, which is why Initialize must run
		// first.
		base.Awake();
	}

	// 更新
	private void Update()
	{
		// Runs every frame. INIT states call the matching Open method and move on in the same
		// frame. LOAD states poll the popup's isOpen. WAIT states idle. END states wait for the
		// fade, then destroy the popup and advance.
		switch(MyState)
		{
		case STATE.INIT:
			break;
		case STATE.TUTORIAL_BREAK_INIT:
			OpenTutorialBreakBonus();
			MyState = STATE.TUTORIAL_BREAK_LOAD;
			break;
		case STATE.TUTORIAL_BREAK_LOAD:
			// Polls every frame until the popup reports open; only then does the fade-in start, so
			// it never reveals a half-built popup.
			if(MyBonusObject.GetComponent<TutorialBreakBonus>().isOpen == true)
			{
				FadeManager.Instance.FadeIn(0.4f);
				MyState = STATE.TUTORIAL_BREAK_WAIT;
			}
			break;
		case STATE.TUTORIAL_BREAK_WAIT:
			break;
		case STATE.TUTORIAL_BREAK_END:
			if(FadeManager.Instance.isEnd == true)
			{
				// The popup is destroyed before TransState, so the next kind's Open, which runs on
				// a later frame in its INIT state, can assign a fresh MyBonusObject.
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		case STATE.COMEBACK_INIT:
			OpenComeBackBonus();
			MyState = STATE.COMEBACK_LOAD;
			break;
		case STATE.COMEBACK_LOAD:
			if(MyBonusObject.GetComponent<ComeBackPrefab>().isOpen == true)
			{
				FadeManager.Instance.FadeIn(0.4f);
				MyState = STATE.COMEBACK_WAIT;
			}
			break;
		case STATE.COMEBACK_WAIT:
			break;
		case STATE.COMEBACK_END:
			if(FadeManager.Instance.isEnd == true)
			{
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		case STATE.CAMPAIGN_INIT:
			OpenCampaignBonus();
			MyState = STATE.CAMPAIGN_LOAD;
			break;
		case STATE.CAMPAIGN_LOAD:
			if(MyBonusObject.GetComponent<CampaignBonusPrefab>().isOpen == true)
			{
				FadeManager.Instance.FadeIn(0.4f);
				MyState = STATE.CAMPAIGN_WAIT;
			}
			break;
		case STATE.CAMPAIGN_WAIT:
			break;
		case STATE.CAMPAIGN_END:
			if(FadeManager.Instance.isEnd == true)
			{
				Destroy(MyBonusObject);
				// For repeated campaigns, this path returns to CAMPAIGN_INIT, and a new campaign
				// popup is created with the incremented index.
				TransState();
			}
			break;
		case STATE.SP1_LOGIN_INIT:
			OpenSP1LoginBonus();
			MyState = STATE.SP1_LOGIN_LOAD;
			break;
		case STATE.SP1_LOGIN_LOAD:
			if(MyBonusObject.GetComponent<LoginBonusPrefab>().isOpen == true)
			{
				FadeManager.Instance.FadeIn(0.4f);
				// The login-bonus and total-login prefabs need Opening called after isOpen; the
				// tutorial-break, comeback and campaign popups get no such call.
				MyBonusObject.GetComponent<LoginBonusPrefab>().Opening();
				MyState = STATE.SP1_LOGIN_WAIT;
			}
			break;
		case STATE.SP1_LOGIN_WAIT:
			break;
		case STATE.SP1_LOGIN_END:
			if(FadeManager.Instance.isEnd == true)
			{
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		case STATE.SP2_LOGIN_INIT:
			OpenSP2LoginBonus();
			MyState = STATE.SP2_LOGIN_LOAD;
			break;
		case STATE.SP2_LOGIN_LOAD:
			if(MyBonusObject.GetComponent<LoginBonusPrefab>().isOpen == true)
			{
				FadeManager.Instance.FadeIn(0.4f);
				MyBonusObject.GetComponent<LoginBonusPrefab>().Opening();
				MyState = STATE.SP2_LOGIN_WAIT;
			}
			break;
		case STATE.SP2_LOGIN_WAIT:
			break;
		case STATE.SP2_LOGIN_END:
			if(FadeManager.Instance.isEnd == true)
			{
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		case STATE.SP3_LOGIN_INIT:
			OpenSP3LoginBonus();
			MyState = STATE.SP3_LOGIN_LOAD;
			break;
		case STATE.SP3_LOGIN_LOAD:
			if(MyBonusObject.GetComponent<LoginBonusPrefab>().isOpen == true)
			{
				FadeManager.Instance.FadeIn(0.4f);
				MyBonusObject.GetComponent<LoginBonusPrefab>().Opening();
				MyState = STATE.SP3_LOGIN_WAIT;
			}
			break;
		case STATE.SP3_LOGIN_WAIT:
			break;
		case STATE.SP3_LOGIN_END:
			if(FadeManager.Instance.isEnd == true)
			{
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		case STATE.TOTAL_LOGIN_INIT:
			OpenTotalLoginBonus();
			MyState = STATE.TOTAL_LOGIN_LOAD;
			break;
		case STATE.TOTAL_LOGIN_LOAD:
			if(MyBonusObject.GetComponent<TotalLoginBonusPrefab>().isOpen == true)
			{
				FadeManager.Instance.FadeIn(0.4f);
				// Opening is called on the total-login component, which is separate from the
				// LoginBonusPrefab used by the stamp kinds.
				MyBonusObject.GetComponent<TotalLoginBonusPrefab>().Opening();
				MyState = STATE.TOTAL_LOGIN_WAIT;
			}
			break;
		case STATE.TOTAL_LOGIN_WAIT:
			break;
		case STATE.TOTAL_LOGIN_END:
			if(FadeManager.Instance.isEnd == true)
			{
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		case STATE.LOGIN_INIT:
			OpenLoginBonus();
			MyState = STATE.LOGIN_LOAD;
			break;
		case STATE.LOGIN_LOAD:
			if(MyBonusObject.GetComponent<LoginBonusPrefab>().isOpen == true)
			{
				FadeManager.Instance.FadeIn(0.4f);
				MyBonusObject.GetComponent<LoginBonusPrefab>().Opening();
				MyState = STATE.LOGIN_WAIT;
			}
			break;
		case STATE.LOGIN_WAIT:
			break;
		case STATE.LOGIN_END:
			if(FadeManager.Instance.isEnd == true)
			{
				Destroy(MyBonusObject);
				TransState();
			}
			break;
		case STATE.END:
			// ログインボーナスは終わり
			m_ReturnAction();
			MyState = STATE.END_WAIT;
			break;
		case STATE.END_WAIT:
			// END_WAIT is the resting state until the menu is ended.
			break;
		}
	}

	// 破棄！
	protected override void _OnDestroy()
	{
		// コンポーネント
		MyTutorialBreakBonusPrefab = null;
		// Clears the serialized prefab references when the singleton is destroyed.
		MyComeBackBonusPrefab = null;
		MyCampaignBonusPrefab = null;
		MyTotalLoginBonusPrefab = null;
		MyLoginBonusPrefab = null;
		
		// ワーク
		if(MyBonusObject != null)
		{
			// Destroys a popup that is still showing, for example when the menu is destroyed
			// mid-sequence, before the reference is cleared.
			Destroy(MyBonusObject);
		}
		MyBonusObject = null;
	}
}
