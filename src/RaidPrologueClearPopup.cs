/*
 * A popup for a completed prologue with two buttons whose actions come from Set. OK plays a tap,
 * runs its action and moves to END; the web button runs its action and stays. Only in WAIT,
 * reached through Set, does Escape act as OK, so it is ignored before Set and after OK.
 */
using UnityEngine;

///
/// プロローグ全クリ報酬所得ウィンドウ
///
public class RaidPrologueClearPopup : PopupBase {
	public System.Action MyOKAction;
	public System.Action MyWebAction;

	// 状態
	enum STATE
	{
		INIT = 0,	// 初期化
		WAIT,		// 待機中
		END,		// 終了
	}
	STATE MyState;
	
	public static GameObject Instance {
		get {
			return load<PopupBase> ("Prefabs/MyPage/Raid/RaidPrologueClearPopup").gameObject;
		}
	}

	public void PressCall_Click(string code) {
		switch( code ) {
		case "Button_OK":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyOKAction();
			MyState = STATE.END;
			break;
		case "Button_WEB":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyWebAction ();
			break;
		}
	}

	public void Set(System.Action okAct, System.Action webAct) {
		MyOKAction = okAct;
		MyWebAction = webAct;
		MyState = STATE.WAIT;
	}

	// Update is called once per frame
	void Update () {
		switch( MyState ) {
		case STATE.INIT:
			break;
		case STATE.WAIT:
			if( Input.GetKeyUp(KeyCode.Escape) ) {
				PressCall_Click("Button_OK");
			}

			break;
		case STATE.END:
			break;
		}
	}
}
