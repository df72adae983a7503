/*
 * Lets the player pick one of three plans and register on the guild scout waiting list. Initialize
 * wires four click handlers. The first three select a plan through SetConfineButton, which stores
 * it in m_Plan and lights the matching button pair. The fourth sends m_Plan to the server with
 * AddScoutUser and, on success, shows a confirmation popup whose OK button goes back. Begin and
 * End show and hide the object, and Prev goes back only while no popup is counted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using CalreTo.SummonRoad;

// ギルド勧誘待ちリスト登録画面
public class GuildMenuWaitScout : MenuBaseSingleton<GuildMenuWaitScout> {
	#region SerializeField

	/// <summary>
	/// Indexes 0 to 2 are the plan choices and index 3 is the register action, so at least four
	/// entries are required.
	/// </summary>
	[SerializeField]	List<OnClickCallAction>		m_Click;
	/// <summary>
	/// At least seven entries are needed, because SetConfineButton toggles each of indexes 0 to 2
	/// together with its partner at 4 to 6; index 3 is never touched here.
	/// </summary>
	[SerializeField]	List<ButtonCollider>		m_Button;

	#endregion

	#region Property
	/// <summary>
	/// Plan index 0 to 2 sent with AddScoutUser; changed only by SetConfineButton.
	/// </summary>
	int m_Plan;
	bool m_PopupWindowOpen;
	#endregion

	#region Static Method
	public static GuildMenuWaitScout GetInstance(){
		return MenuBaseSingleton<GuildMenuWaitScout>.GetInstance("Prefabs/MyPage/Guild/WaitScoutMenu");
	}
	#endregion

	#region Accesser

	public MenuManagerBase Manager{
		get{ return GuildMenu.GetInstance(); }
	}
	
	#endregion

	#region Unity method
	protected override void Awake(){
		base.Awake();
		gameObject.SetActive(false);
	}
	#endregion

	#region Method

	public override void Initialize(){
		// Every Initialize resets the selection to plan 0, so an earlier choice is not kept.
		SetConfineButton(0);
		// 入隊可
		m_Click[0].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetConfineButton(0);
		};
		// ScoutOnly
		m_Click[1].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetConfineButton(1);
		};
		// ScoutMax
		m_Click[2].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetConfineButton(2);
		};
		// 登録
		m_Click[3].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Action add_scout_user = null;
			// Declared null first and assigned afterwards because a lambda cannot read its own
			// variable in its initializer; PopupError.GetHandler is handed this same delegate.
			add_scout_user = delegate(){
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.AddScoutUser(m_Plan,(AddScoutUserResponse addScoutClanRes)=>{
					Debug.Log("AddScoutClan Complete.\n");
					Debug.Log("Rescode : " + addScoutClanRes.Rescode + "\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					// 戻る
					Action ret_top = delegate(){
						MyPageTransControl.Instance.Back();
					};
					// ポップアップ
					new PopupMessage.Builder()
						.setText("勧誘待ちリストに登録しました。")
						.addButton(PopupButton.typeOk, delegate(PopupMessage x){ 
							ret_top();
							x.close();
						})
					.open();
				},PopupError.GetHandler(add_scout_user), delegate(){}, WaitIcon.Progress));
			};
			add_scout_user();
		};
		
		base.Initialize();
	}
	
	void SetConfineButton(int index){
		// Example: index 1 turns on buttons 1 and 5, turns off 0, 4, 2 and 6, and sets m_Plan to
		// 1; an index outside 0 to 2 turns all six off and leaves m_Plan unchanged.
		for(int i = 0; i < 3; i++){
			if(i == index){
				m_Button[i].Set(true);
				m_Button[i + 4].Set(true);
				m_Plan = index;
			}else{
				m_Button[i].Set(false);
				m_Button[i + 4].Set(false);
			}
		}
	}
	
	public override void Begin () {
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.WaitScoutList);
		base.Begin();
		MenuStatusBar.GetInstance().SetReturnBar(delegate(){
			MyPageTransControl.Instance.Back();
		});
	}
	
	public override void End () {
		base.End();
		gameObject.SetActive(false);
	}

	// アラートウィンドウのチェック処理    
	void PopupCheck(){    
		if(!RoughlyCheck_IsAlertWindowOpen()) m_PopupWindowOpen = false;    
		else m_PopupWindowOpen = true;    
	} 
	
	// PopupMessageを持っているかのチェック処理  
	bool RoughlyCheck_IsAlertWindowOpen(){  
		if(PopupBase.PopupBaseTotal() > 0) return true;    
		return false;  
	}
	
	// 戻る
	public override bool Prev(){
		// アラートウィンドウのチェック処理    
		PopupCheck();
		
		// Returning false while a popup is counted leaves the back press unhandled here, so the
		// screen stays open.
		if(!m_PopupWindowOpen) {   
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}
	#endregion
}
