/*
 * Runs the settings menu, with volume sliders for BGM, sound effects and voice, and on/off toggles
 * for push notifications, battle options and two balloon pop-ups. Initialize copies the saved
 * volumes into the sliders. Update then writes the slider values back into MyPageData and
 * CommonAudio on every frame while the menu is active. Begin wires the tap handlers: battle and
 * balloon toggles flip a MyPageData flag, save and redraw at once, while notification toggles send
 * the new state to the server and change the flags only from its reply. Awake and End hide the
 * menu, Begin shows it, and Terminate saves the data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CalreTo.SummonRoad;
public class OtherMenuSetting : MenuBaseSingleton<OtherMenuSetting> {
	[SerializeField]
	private OnClickCallAction m_ClickBalloonGuild;			///< 吹き出し表示
	[SerializeField]
	private OnClickCallAction m_ClickBalloonRoom;			///< 吹き出し表示

	[SerializeField]
	private	List<UISlider>		m_Sliders 	= new List<UISlider>();		///< スライダー配列
	[SerializeField]
	private List<UILabel>		m_VolumeValues = new List<UILabel> ();		///< 各スライダー値配列

	[SerializeField]
	private List< OnClickCallAction >	m_NotifyClick = new List< OnClickCallAction >();		///< ON/OFFアクション配列
	[SerializeField]
	private List< UISprite >	m_NotifyButton = new List< UISprite >();		///< ON/OFFボタン配列

	[SerializeField]
	private List< OnClickCallAction >	m_BattleClick = new List< OnClickCallAction >();		///< 戦闘ON/OFFアクション配列
	[SerializeField]
	private List< UISprite >	m_BattleButton = new List< UISprite >();		///< 戦闘ON/OFFボタン配列

	[SerializeField]
	private List< UISprite >	m_ImageBalloon = new List< UISprite >();								///< 吹き出しON/OFFボタン配列

	/// <summary>
	/// Handle returned by CommonAudio.PlayVOICE for the sample voice now playing, where -1 means
	/// none; PlayVoiceRandom stops it before starting another so sample voices never overlap.
	/// </summary>
	private int m_PlayVoice = -1;

	/**
	 * インスタンスの取得
	 */
	public static OtherMenuSetting GetInstance(){
		// Hands the base singleton lookup the resource path of this menu's prefab.
		return MenuBaseSingleton<OtherMenuSetting>.GetInstance( "Prefabs/MyPage/Other/SettingMenu" );
	}

	/**
	 * マネージャーの取得
	 */
	public MenuManagerBase Manager{
		get{
			return OtherMenu.GetInstance();
		}
	}

	/**
	 * 初期化
	 */
	protected override void Awake(){
		base.Awake();
		// The menu starts hidden, and because Update only runs on an active object, the sliders
		// are not polled until Begin activates it.
		this.gameObject.SetActive( false );
	}

	/**
	 * 初期化
	 */
	public override void Initialize(){
		float BGMValue = MyPageData.m_BGMVolume;
		float SEValue = MyPageData.m_SEVolume;
		float VoiceValue = MyPageData.m_VoiceVolume;
		// The slider order is fixed, with index 0 for BGM, 1 for SE and 2 for voice;
		// m_VolumeValues and the Set*Volume methods use the same indices.
		m_Sliders[ 0 ].value = BGMValue;
		m_Sliders[ 1 ].value = SEValue;
		m_Sliders[ 2 ].value = VoiceValue;
		// The labels read MyPageData rather than the sliders, so here they show the stored volumes
		// just copied in.
		UpdateBGMText();
		UpdateSEText();
		UpdateVoiceText();
		// Clears any handle left from an earlier opening so the next drag does not stop a voice
		// this menu no longer owns.
		m_PlayVoice = -1;
	}

	/**
	 * 初期化完了取得
	 */
	public override bool IsInitializeEnd(){
		return true;
	}

	/**
	 * BGM音量設定
	 */
	private void SetBGMVolume(){
		// The label is refreshed from the stored value before the slider value is written, so
		// during a drag it shows the previous frame's value and catches up on the next Update.
		UpdateBGMText();
		MyPageData.m_BGMVolume = m_Sliders[ 0 ].value;
		// Called every frame, so the audio volume follows the slider live even when nothing
		// changed.
		CommonAudio.SetBGMVoluem ( MyPageData.m_BGMVolume );
	}

	/**
	 * SE音量設定
	 */
	private void SetSEVolume(){
		UpdateSEText();
		MyPageData.m_SEVolume = m_Sliders[ 1 ].value;
		CommonAudio.SetSeVolume (MyPageData.m_SEVolume);
	}
	
	/**
	 * 声音量設定
	 */
	private void SetVoiceVolume(){
		UpdateVoiceText();
		MyPageData.m_VoiceVolume = m_Sliders[ 2 ].value;
		CommonAudio.SetVoiceVolume ( MyPageData.m_VoiceVolume );
	}

	/**
	 * メニューの開始
	 */
	public override void Begin(){
		this.gameObject.SetActive( true );

		// The status bar's return button and Prev both go back through MyPageTransControl.
		MenuStatusBar.GetInstance().SetReturnBar( delegate{
			MyPageTransControl.Instance.Back();
		});
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Setting );

		// These handlers are added with +=, so each call to Begin adds one more; the SE slider
		// plays a tap sound and the voice slider plays a random voice when a drag ends.
		m_Sliders[ 1 ].onDragFinished += delegate{
			CommonAudio.PlaySE (CommonAudio.SE.MAIN_MENU_TAP);
		};
		m_Sliders[ 2 ].onDragFinished += delegate{
			PlayVoiceRandom();
		};

		// Entry k of m_NotifyClick is bound to SetNotify(k) for k from 0 to 7; assigning m_Action
		// replaces any earlier handler instead of adding one.
		m_NotifyClick[0].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			SetNotify( 0 );
		};
		m_NotifyClick[1].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			SetNotify( 1 );
		};
		m_NotifyClick[2].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			SetNotify( 2 );
		};
		m_NotifyClick[3].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			Debug.Log ("explore click");
			SetNotify( 3 );
		};
		m_NotifyClick[4].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			Debug.Log ("message click");
			SetNotify( 4 );
		};
		m_NotifyClick[5].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			Debug.Log ("message click");
			SetNotify( 5 );
		};
		m_NotifyClick[6].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			Debug.Log ("message click");
			SetNotify( 6 );
		};
		m_NotifyClick[7].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			Debug.Log ("message click");
			SetNotify( 7 );
		};
		// Battle toggles change only local data: flip the flag, save at once and redraw, with no
		// server call.
		m_BattleClick[0].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_BattleSkillEffect = !MyPageData.m_BattleSkillEffect;
			dataContainer.save();
			SetButtonSprite();
		};
		m_BattleClick[1].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_BattleSpeed = !MyPageData.m_BattleSpeed;
			dataContainer.save();
			SetButtonSprite();
		};
		m_BattleClick[2].m_Action = delegate{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_BattleAuto = !MyPageData.m_BattleAuto;
			dataContainer.save();
			SetButtonSprite();
		};

		// The balloon toggles follow the same local flip, save and redraw pattern as the battle
		// toggles.
		m_ClickBalloonGuild.m_Action = delegate
		{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_IsPopupGuildLog = !MyPageData.m_IsPopupGuildLog;
			dataContainer.save();
			SetButtonSprite();
		};
		m_ClickBalloonRoom.m_Action = delegate
		{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			MyPageData.m_IsPopupRoomLog = !MyPageData.m_IsPopupRoomLog;
			dataContainer.save();
			SetButtonSprite();
		};
		// Draws the sprites for the current flags before any tap.
		SetButtonSprite();
	}

	private void PlayVoiceRandom(){
		// UnityEngine.Random.Range with int bounds excludes the maximum, so rand runs from 0 to 7
		// over these eight entries; for example, rand 4 plays LOGIN_BONUS.
		CommonAudio.VOICE[] tbl =new CommonAudio.VOICE[]{
			CommonAudio.VOICE.LOADING3,
			CommonAudio.VOICE.TAP1,
			CommonAudio.VOICE.TAP2,
			CommonAudio.VOICE.TAP3,
			CommonAudio.VOICE.LOGIN_BONUS,
			CommonAudio.VOICE.QUEST_WIN,
			CommonAudio.VOICE.QUEST_LOSE,
			CommonAudio.VOICE.TITLE_CALL,
		};
		// Stops the previous sample so repeated drags play only one voice at a time.
		if( m_PlayVoice != -1 ){
			CommonAudio.StopVOICE( m_PlayVoice );
		}
		int rand = UnityEngine.Random.Range(0, tbl.Length);
		m_PlayVoice = CommonAudio.PlayVOICE( tbl[rand] );
	}

	/**
	 * 開始完了取得
	 */
	public override bool IsBeginEnd(){
		return true;
	}

	/**
	 * メニューの終了
	 */
	public override void Terminate(){
		// Volume changes are only saved here, because Update writes them into MyPageData without
		// calling save, while every toggle saves at once.
		dataContainer.save();
	}
	
	/**
	 * メニューの終了完了取得
	 */
	public override bool IsTerminateEnd(){
		return true;
	}
	
	/**
	 * メニューの終了
	 */
	public override void End(){
		this.gameObject.SetActive( false );
	}

	/**
	 * 戻る場合の処理
	 */
	public override bool Prev(){
		CommonAudio.PlaySE (CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	/// <summary>
	/// Polls all three sliders every frame, because no slider change event is used for the volumes.
	/// </summary>
	void Update(){
		SetBGMVolume();
		SetSEVolume();
		SetVoiceVolume();
	}

	void UpdateBGMText(){
		// The slider value runs from 0 to 1 and is scaled to a whole percentage by truncation, so
		// 0.756 gives 75.6, which shows as 75.
		int BGMValue = (int)(MyPageData.m_BGMVolume * (float)100);
		m_VolumeValues[ 0 ].text = BGMValue.ToString();
	}
	void UpdateSEText(){
		int SEValue = (int)(MyPageData.m_SEVolume * (float)100);
		m_VolumeValues[ 1 ].text = SEValue.ToString();
	}
	void UpdateVoiceText(){
		int VoiceValue = (int)(MyPageData.m_VoiceVolume * (float)100);
		m_VolumeValues[ 2 ].text = VoiceValue.ToString();
	}

	/**
	 * ボタンスプライト更新
	 */
	void SetButtonSprite(){
		// Each setting owns two adjacent sprites: the first gets a background sprite name and the
		// second an on or off sprite name. The notification pairs 0–1 through 14–15 follow the
		// order of the SetNotify cases 0 to 7.
		if(MyPageData.m_NotifyNews){
			m_NotifyButton[0].spriteName = "tx_c_g_btn_s2_gr";
			m_NotifyButton[1].spriteName = "tx_c_btn_on1";
		}else{
			m_NotifyButton[0].spriteName = "tx_c_g_btn_s2_br";
			m_NotifyButton[1].spriteName = "tx_c_btn_off1";
		}
		if(MyPageData.m_NotifyGuild){
			m_NotifyButton[2].spriteName = "tx_c_g_btn_s2_gr";
			m_NotifyButton[3].spriteName = "tx_c_btn_on1";
		}else{
			m_NotifyButton[2].spriteName = "tx_c_g_btn_s2_br";
			m_NotifyButton[3].spriteName = "tx_c_btn_off1";
		}
		if(MyPageData.m_NotifyLPRest){
			m_NotifyButton[4].spriteName = "tx_c_g_btn_s2_gr";
			m_NotifyButton[5].spriteName = "tx_c_btn_on1";
		}else{
			m_NotifyButton[4].spriteName = "tx_c_g_btn_s2_br";
			m_NotifyButton[5].spriteName = "tx_c_btn_off1";
		}
		if(MyPageData.m_NotifyExplore){
			m_NotifyButton[6].spriteName = "tx_c_g_btn_s2_gr";
			m_NotifyButton[7].spriteName = "tx_c_btn_on1";
		}else{
			m_NotifyButton[6].spriteName = "tx_c_g_btn_s2_br";
			m_NotifyButton[7].spriteName = "tx_c_btn_off1";
		}
		if(MyPageData.m_NotifyMessage){
			m_NotifyButton[8].spriteName = "tx_c_g_btn_s2_gr";
			m_NotifyButton[9].spriteName = "tx_c_btn_on1";
		}else{
			m_NotifyButton[8].spriteName = "tx_c_g_btn_s2_br";
			m_NotifyButton[9].spriteName = "tx_c_btn_off1";
		}
		if(MyPageData.m_NotifyGuildWelcome){
			m_NotifyButton[10].spriteName = "tx_c_g_btn_s2_gr";
			m_NotifyButton[11].spriteName = "tx_c_btn_on1";
		}else{
			m_NotifyButton[10].spriteName = "tx_c_g_btn_s2_br";
			m_NotifyButton[11].spriteName = "tx_c_btn_off1";
		}
		if(MyPageData.m_NotifyGuildApply){
			m_NotifyButton[12].spriteName = "tx_c_g_btn_s2_gr";
			m_NotifyButton[13].spriteName = "tx_c_btn_on1";
		}else{
			m_NotifyButton[12].spriteName = "tx_c_g_btn_s2_br";
			m_NotifyButton[13].spriteName = "tx_c_btn_off1";
		}
		if(MyPageData.m_NotifyMidnight){
			m_NotifyButton[14].spriteName = "tx_c_g_btn_s2_gr";
			m_NotifyButton[15].spriteName = "tx_c_btn_on1";
		}else{
			m_NotifyButton[14].spriteName = "tx_c_g_btn_s2_br";
			m_NotifyButton[15].spriteName = "tx_c_btn_off1";
		}

		// The balloon pairs at 0–1 and 2–3 match the guild and room log flags toggled in Begin.
		if(MyPageData.m_IsPopupGuildLog){
			m_ImageBalloon[0].spriteName = "tx_c_g_btn_s2_gr";
			m_ImageBalloon[1].spriteName = "tx_c_btn_on1";
		}else{
			m_ImageBalloon[0].spriteName = "tx_c_g_btn_s2_br";
			m_ImageBalloon[1].spriteName = "tx_c_btn_off1";
		}

		if(MyPageData.m_IsPopupRoomLog){
			m_ImageBalloon[2].spriteName = "tx_c_g_btn_s2_gr";
			m_ImageBalloon[3].spriteName = "tx_c_btn_on1";
		}else{
			m_ImageBalloon[2].spriteName = "tx_c_g_btn_s2_br";
			m_ImageBalloon[3].spriteName = "tx_c_btn_off1";
		}

		// The battle pairs at 0–1, 2–3 and 4–5 match m_BattleClick entries 0, 1 and 2.
		if(MyPageData.m_BattleSkillEffect){
			m_BattleButton[0].spriteName = "tx_c_g_btn_s2_gr";
			m_BattleButton[1].spriteName = "tx_c_btn_on1";
		}else{
			m_BattleButton[0].spriteName = "tx_c_g_btn_s2_br";
			m_BattleButton[1].spriteName = "tx_c_btn_off1";
		}
		if(MyPageData.m_BattleSpeed){
			m_BattleButton[2].spriteName = "tx_c_g_btn_s2_gr";
			m_BattleButton[3].spriteName = "tx_c_btn_on1";
		}else{
			m_BattleButton[2].spriteName = "tx_c_g_btn_s2_br";
			m_BattleButton[3].spriteName = "tx_c_btn_off1";
		}
		if(MyPageData.m_BattleAuto){
			m_BattleButton[4].spriteName = "tx_c_g_btn_s2_gr";
			m_BattleButton[5].spriteName = "tx_c_btn_on1";
		}else{
			m_BattleButton[4].spriteName = "tx_c_g_btn_s2_br";
			m_BattleButton[5].spriteName = "tx_c_btn_off1";
		}
	}

	private void SetNotify( int type ){
		// flg is the requested new state, the inverse of the current flag: if m_NotifyGuild is
		// true, type 1 gives flg 0. A type outside 0 to 7 leaves flg at 0. The local flag is not
		// changed here.
		int flg = 0;
		switch( type ){
		case 0: flg = (MyPageData.m_NotifyNews == false)? 1 : 0; break;
		case 1: flg = (MyPageData.m_NotifyGuild == false)? 1 : 0; break;
		case 2: flg = (MyPageData.m_NotifyLPRest == false)? 1 : 0; break;
		case 3: flg = (MyPageData.m_NotifyExplore == false)? 1 : 0; break;
		case 4: flg = (MyPageData.m_NotifyMessage == false)? 1 : 0; break;
		case 5: flg = (MyPageData.m_NotifyGuildWelcome == false)? 1 : 0; break;
		case 6: flg = (MyPageData.m_NotifyGuildApply == false)? 1 : 0; break;
		case 7: flg = (MyPageData.m_NotifyMidnight == false)? 1 : 0; break;
		}
		
		Debug.Log ("check flg "+flg+" : "+type);
		// The lambda is declared null first and assigned afterwards so it can refer to itself when
		// it is passed to PopupError.GetHandler.
		System.Action set_notification = null;
		set_notification = () => {
			// The wait icon stays up while the request is pending and is stopped in the completion
			// callback.
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask( dataContainer.Con.SetNotification( type, flg, (SetNotificationResponse ResSetNotification) => {
				Debug.Log( "SetNotification Complete.\n" );
				// The task is finished and the icon stopped before Rescode is checked, so this
				// happens whatever the result.
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				// Only a Rescode of 0 updates anything; any other code leaves the flags and
				// sprites as they were.
				if( ResSetNotification.Rescode == 0 )
				{
						// All eight flags are replaced from the server's UserSetting[0], not just
						// the tapped one, so the local state follows the server's copy.
						MyPageData.m_NotifyNews = (ResSetNotification.UserSetting[0].is_push_type_master == 1);		// マスターお知らせ
						MyPageData.m_NotifyGuild = (ResSetNotification.UserSetting[0].is_push_type_clan == 1);		// クラン
						MyPageData.m_NotifyLPRest = (ResSetNotification.UserSetting[0].is_push_type_hp == 1);			// 回復
						MyPageData.m_NotifyExplore = (ResSetNotification.UserSetting[0].is_push_type_explore == 1);	// 探索
						MyPageData.m_NotifyMessage = (ResSetNotification.UserSetting[0].is_push_type_message == 1);	// メッセージ
						MyPageData.m_NotifyGuildWelcome = (ResSetNotification.UserSetting[0].is_push_type_guild_welcome == 1);	// ギルド勧誘
						MyPageData.m_NotifyGuildApply = (ResSetNotification.UserSetting[0].is_push_type_guild_apply == 1);	// ギルド申請
						MyPageData.m_NotifyMidnight = (ResSetNotification.UserSetting[0].is_push_type_midnight == 1);	// 24時間通知
						Debug.Log (" push type explore "+ResSetNotification.UserSetting[0].is_push_type_guild_apply);
						// Runs after the flags are updated and before save, so it sees the new
						// values.
						Global.SetGVGInfoNotification();
						dataContainer.save();
						SetButtonSprite();
				}
			}, PopupError.GetHandler( set_notification ), () =>{
                // The third callback passed to SetNotification only returns.
                return;
			}, WaitIcon.Progress));
		};
		set_notification.Invoke();
	}
}
