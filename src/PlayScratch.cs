/*
 * Runs the scratch-card sequence. Initiliaze queues four animation bundles and loads them one at a
 * time, adding each Animator to m_Anim in load order. Indices 0 to 3 are then the bonus notice,
 * the cell sheet, the scratch animation and the completion animation. Open activates the object
 * and plays the entry animation. Tapping the same unscratched cell twice sends the scratch
 * request, and a success starts the scratch animation. m_State moves forward through tap callbacks
 * and through UpdateAnim, which fires when an animator finishes. After each scratch the flow
 * returns to cell selection, plays completion, shows the double-chance notice or closes. Closing
 * calls OnComplete and destroys the object.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using LitJson.CalreTo;

public class PlayScratch : MonoBehaviour {

	public const string PrefabPath = "Prefabs/MyPage/Loto/PlayScratch";

	private enum State {
		Non,
		Init,
		EndInit,					//初期化終了
		EntryCardAnim,				//カード（シート）アニメ
		SelectCell,					//カード削る場所選択
		ScratchCellAnim,			//カード（シート）アニメ
		WaitScratchCellTap,			//カード削った後、タップ待ち
		CompleteAnim,				//カード（シート）完成アニメ
		NextScratchNoticeAnim,		//カード２枚目出現アニメ
		WaitNextScratchNoticeTap,	//カード２枚目出現アニメ後、タップ待ち
		WaitNoticeEndAnim,			//カード２枚目出現アニメ終了待ち
	};
	private State m_State;

	[SerializeField]	private UIFont m_Font;//スクラッチ用のフォントを指定するため

	/// <summary>
	/// Paths still waiting to load, front first. It is empty once every load has finished.
	/// </summary>
	List<string> m_LoadAssetbundles;
	/// <summary>
	/// Filled in load order, so indices 0 to 3 hold only if every bundle yields an Animator.
	/// </summary>
	List<Animator> m_Anim = new List<Animator>();
	Camera m_Camera;

	System.Action m_OnComplete;

	Dictionary<string, OnClickCallAction> m_Clicks;

	void Awake() {
		m_State = State.Non;

		m_Camera = GetComponentInChildren<Camera>();
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
		if (m_Clicks.ContainsKey("Coll")) {
			m_Clicks["Coll"].m_Action = () => {
			};
		}
		// Stays hidden until Open.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// m_State becomes EndInit straight away while the loads continue, so callers should poll
	/// IsInitiliaze, which also waits for the queue to empty, before calling Open.
	/// </summary>
	public void Initiliaze(System.Action OnComplete) {
		m_OnComplete = OnComplete;
		m_LoadAssetbundles = new List<string>();
		m_LoadAssetbundles.Add( "LotoImage/scratch_anim/loto_scratch_bonus_anim" );
		m_LoadAssetbundles.Add( "LotoImage/scratch_anim/loto_scratch_chance_anim" );
		m_LoadAssetbundles.Add( "LotoImage/scratch_anim/loto_sheet_kezuri_anim" );
		m_LoadAssetbundles.Add( "LotoImage/scratch_anim/loto_sheet_complete_anim" );
		LoadAssetBundles();
		m_State = State.EndInit;//初期化終了
	}

	public bool IsInitiliaze() {
		if(!IsEndAssetBundleLoad()) return false;
		return m_State == State.EndInit;//初期化終了
	}


	/// <summary>
	/// Loads the front path. The completion callback removes that path and calls this method again,
	/// so bundles load strictly one after another in list order.
	/// </summary>
	private void LoadAssetBundles() {
		WaitIcon.Go(0f);

		AssetBundleObjects assetBundle = null;
		var requestManager = (AssetBundleLoadAuto)AssetBundleLoadAuto.Instantiate( Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto") );
		System.Action<UnityEngine.Object> dlComplete = (asset) => {
			WaitIcon.Stop();

			var go = UnityEngine.Object.Instantiate(asset) as GameObject;
			if (go != null) {
				var anim = go.GetComponent<Animator>();
				if (anim != null) {
					// The clone is parented to the child camera and reset to local zero so it sits
					// centred in front of that camera. It stays inactive until its step begins.
					anim.transform.parent = m_Camera.transform;//これだけだとカメラ中心から外れる
					anim.transform.localScale = Vector3.one;
					anim.transform.localPosition = Vector3.zero;
					anim.gameObject.SetActive(false);
					m_Anim.Add(anim);
				}
			}
			// The path is removed even when the asset has no Animator, so the queue still drains
			// while m_Anim gets fewer entries.
			m_LoadAssetbundles.RemoveAt(0);
			if(m_LoadAssetbundles.Count == 0) return;//終了
			LoadAssetBundles();
		};
		// On cancel, the error popup's retry reloads the same front path, because nothing was
		// removed from the queue.
		System.Action onUserCancel = () => {
			WaitIcon.Stop();

			PopupError.Open( assetBundle, () => {
				LoadAssetBundles();
			});
			assetBundle = null;
		};

		assetBundle = requestManager.LoadStart( m_LoadAssetbundles[0], dlComplete, onUserCancel, false );
	}

	private bool IsEndAssetBundleLoad() {
		return m_LoadAssetbundles.Count == 0;
	}

	/// <summary>
	/// スクラッチ画面を開く
	/// </summary>
	public void Open() {
		this.gameObject.SetActive(true);//有効状態にして
		StartEntryAnim();
	}


	private void Close() {
		DeleteWindow();
	}
	/// <summary>
	/// ウィンドウを削除する
	/// </summary>
	private void DeleteWindow() {
		if(m_OnComplete != null) m_OnComplete();
		this.gameObject.SetActive(false);
		Destroy(gameObject);
	}


	/// <summary>
	/// 指定のマスが削ったかどうか調べる
	/// </summary>
	/// <param name="index"></param>
	private bool IsScratchedCell(int index) {
		// A cell counts as scratched when any recorded panel has a matching scratched_pos.
		foreach(ScratchPannelContainer scratch_data in dataContainer.ScratchPannelList) {
			if(scratch_data.scratched_pos == index) return true;//スクラッチ済み
		}
		return false;
	}

	/// <summary>
	/// 表示開始アニメ開始
	/// </summary>
	private void StartEntryAnim() {
		m_State = State.EntryCardAnim;//表示アニメ実行中

		//表示開始アニメ開始
		var group_cell = m_Anim[1].gameObject;
		group_cell.gameObject.SetActive(true);
		var entry_anim							= group_cell.GetComponent<ScratchEntryAnim>();
		//カーソル初期化
		int cursol_pos = -1;
		entry_anim.SetCursol(cursol_pos);

		System.Action<int> onCellTapped = (index) => {
			if(IsScratchedCell(index)) {//スクラッチ済み
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			} else {				
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if(cursol_pos == index) {//前回カーソルを置いたセル
					RequestScratch(index);
				} else {//カーソル再設定
					cursol_pos = index;
					entry_anim.SetCursol(cursol_pos);
				}
			}
		};
		var atlas = LotoMenuScratch.GetInstance().GetScratchAtlas();

		//アニメ開始
		if(dataContainer.ScratchNum == 2) {
			m_Anim[1].Play("ani_sc_all2");
		} else {
			m_Anim[1].Play("ani_sc_all");
		}
		
		string text = string.Empty;
		if(dataContainer.ScratchNum == 2) {
			text = "[FE005A]ラッキーボーナス！！\n2回削れるよ！[-]\n[200703]好きな場所をタップしてね！[-]";
		} else {
			text = "[200703]スクラッチが削れるよ！\n好きな場所をタップしてね！[-]";
		}
		entry_anim.Initialize(atlas, m_Font, text, onCellTapped);
		entry_anim.Open();
	}

	/// <summary>
	/// 引数のセルを削るリクエストを投げる。
	/// </summary>
	/// <param name="index">引数のセル。</param>
	private void RequestScratch(int index) {
		//ガチャIDを先に調べておいて
		int gacha_id = -1;
		// The last GachaList entry of type Scratch10 supplies the id. If none exists, the method
		// returns without any request.
		foreach(GachaListContainer gacha_data in dataContainer.GachaList) {
			if(gacha_data.gacha_type == (int)LotoMenu.LotoType.Scratch10) gacha_id = gacha_data.gacha_id;
		}
		if(gacha_id == -1) return;//取れていないのでエラー
		//削ったマス目登録リクエスト
		int item_id = dataContainer.ScratchedPannel[0].scratch_pannel_id;
		System.Action set_scratched_pos = null;
		// The action is declared first so that the lambda can pass itself to PopupError as the
		// retry handler.
		set_scratched_pos = () => {
			WaitIcon.Go(0f);
			// On success it starts the scratch animation and records the cell so IsScratchedCell
			// rejects it later, then finishes the task.
			dataContainer.Cm.setTask(dataContainer.Con.SetScratchedPos(gacha_id, item_id, index, (setScratchedPosRes) => {
				WaitIcon.Stop();
				StartScratchAnim(index);

				//喋って
				m_Anim[1].Play("ani_sc_balloon_face_off");
				//スクラッチ済みリストに追加して
				ScratchPannelContainer container = new ScratchPannelContainer();
				container.scratch_pannel_id = item_id;//要らないかも知れない
				container.scratched_pos = index;//大事
				container.item_name = string.Empty;//要らないかも知れない
				dataContainer.ScratchPannelList.Add(container);
				//終了する
				dataContainer.Cm.finish();
			}, PopupError.GetHandler(set_scratched_pos), () => {//再試行前にしたい処理
			}, (progress) => {
				WaitIcon.Progress(progress);
			}));
		};
		set_scratched_pos();
	}

	/// <summary>
	/// セクル削るアニメ
	/// </summary>
	private void StartScratchAnim(int index) {
		//最終動作終了時に実行する処理をここに記述する
		System.Action executeFinally = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (m_State == State.WaitScratchCellTap) {
				//シートのアニメーションも動かしておく
				var entry_anim = m_Anim[1].GetComponent<ScratchEntryAnim>();
				string message = string.Empty;
				string anim_name = string.Empty;
				// Messages follow the scratched count: 12 means complete, 10 or 11 shows how many
				// remain (count 10 gives 2), 7 to 9 shows a nearly-done message, and fewer shows
				// one only if another scratch is pending.
				if (dataContainer.ScratchPannelList.Count >= 12) {
					message = "[200703]コンプリートおめでとうね！[-]";
					anim_name = "ani_sc_balloon_face_on";
				} else if (dataContainer.ScratchPannelList.Count >= 10) {
					int num = 12 - dataContainer.ScratchPannelList.Count;
					message = "[200703]あと" + num.ToString() + "枚で\nコンプリートだよ！！[-]";
					anim_name = "ani_sc_balloon_face_on_2";
				} else if (dataContainer.ScratchPannelList.Count >= 7) {
					message = "[200703]コンプリートまで\nもうちょっとだよ！！[-]";
					anim_name = "ani_sc_balloon_face_on_2";
				} else if (dataContainer.ScratchedPannel.Count > 0) {
					message = "[200703]もう1枚削れるよ！[-]";
					anim_name = "ani_sc_balloon_face_on_2";
				}

				if (message != string.Empty) {
					entry_anim.SetMessage(message);
					m_Anim[1].Play(anim_name);
				}
				//カーソルは削除しておく
				entry_anim.SetCursol(-1);
				//ダブルチャンスだったら
				if (dataContainer.ScratchedPannel.Count > 0) {
					m_State = State.SelectCell;//スクラッチ選択に戻る
					m_Anim[2].gameObject.SetActive(false);//シート削るアニメは無効化し
				} //コンプリート演出
				else if (dataContainer.ScratchPannelList.Count == 12) {
					StartCompleteAnim();//コンプリート演出開始
				} //ダブルチャンス通知
				else if (dataContainer.NextScratchNum == 2) {
					StartNoticeAnim();//ダブルチャンス通知演出開始
				} //全て終了した場合
				else {
					Close();//閉じる
				}
			}
		};

		//通常はアニメを実行するだけ
		var scratch_data = dataContainer.ScratchedPannel[0];
		m_State = State.ScratchCellAnim;//スクラッチアニメ中
		var group_cell = m_Anim[2].gameObject;
		group_cell.gameObject.SetActive(true);
		dataContainer.ScratchedPannel.RemoveAt(0);
		//セル削るのと同時に実行したいアニメは、このアニメ中に起動することでアニメ重なるので
		System.Action Action = () => {
			var entry_anim = m_Anim[1].GetComponent<ScratchEntryAnim>();
			entry_anim.SetCellActive(index, true, scratch_data.scratch_pannel_id);//該当のセルを等級
		};

		var atlas = LotoMenuScratch.GetInstance().GetScratchAtlas();
		var scratch_anim = m_Anim[2].GetComponent<ScratchSheetAnim>();
		scratch_anim.Initialize(atlas, m_Font, scratch_data, executeFinally, Action);
		scratch_anim.Open();
	}

	/// <summary>
	/// ダブルチャンス通知アニメ開始
	/// </summary>
	private void StartNoticeAnim() {
		// Taps play the cancel sound until UpdateAnim reaches WaitNextScratchNoticeTap. The next
		// tap plays ani_sc_bonus2, and the window closes when that clip ends.
		m_State = State.NextScratchNoticeAnim;//ダブルチャンス通知演出実行中
		m_Anim[2].gameObject.SetActive(false);//シート削るアニメは無効化し
		var notice_anim = m_Anim[0].GetComponent<ScratchBonusAnim>();
		notice_anim.Initialize(() => {
			if (m_State == State.WaitNextScratchNoticeTap) {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_State = State.WaitNoticeEndAnim;
				m_Anim[0].Play("ani_sc_bonus2");
			} else {
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		});

		var group_notice = m_Anim[0].gameObject;
		group_notice.gameObject.SetActive(true);
		m_Anim[0].Play("ani_sc_bonus1_1");
	}
	/// <summary>
	/// コンプリート演出開始
	/// </summary>
	private void StartCompleteAnim() {
		m_State = State.CompleteAnim;//シートコンプリートアニメ実行中
		m_Anim[2].gameObject.SetActive(false);//シート削るアニメは無効化し
		var atlas = LotoMenuScratch.GetInstance().GetScratchAtlas();

		System.Action executeFinally = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			//ダブルチャンスだったら
			if (dataContainer.NextScratchNum == 2) {
				StartNoticeAnim();//ダブルチャンス通知演出開始
			} //全て終了した場合
			else {
				Close();//閉じる
			}
		};

		var complete_anim = m_Anim[3].GetComponent<ScratchCompleteAnim>();
		// Only the first completion item is shown.
		var return_data = dataContainer.ScratchCompItem[0];
		string message = dataContainer.ScratchCompMessage;
		complete_anim.Initialize(atlas, m_Font, return_data, message, executeFinally);
		complete_anim.Open();
		var group_cell = m_Anim[3].gameObject;
		group_cell.gameObject.SetActive(true);
	}


	/// <summary>
	/// アニメ終了の更新
	/// </summary>
	private void UpdateAnim() {
		switch (m_State) {
		case State.EntryCardAnim: {
				// normalizedTime at or above 1 means the current layer-0 state has played through
				// once.
				var state_info = m_Anim[1].GetCurrentAnimatorStateInfo(0);
				if (state_info.normalizedTime >= 1f) {
					m_State = State.SelectCell;//スクラッチ選択
				}
			}
			break;
		case State.ScratchCellAnim: {
				var state_info = m_Anim[2].GetCurrentAnimatorStateInfo(0);
				if (state_info.normalizedTime >= 1f) {
					m_State = State.WaitScratchCellTap;//スクラッチ後タップ待ち
				}
			}
			break;
		case State.NextScratchNoticeAnim: {
				var state_info = m_Anim[0].GetCurrentAnimatorStateInfo(0);
				if (state_info.normalizedTime >= 1f) {
					m_State = State.WaitNextScratchNoticeTap;//ダブルチャンス通知タップ待ち
				}
			}
			break;
		case State.WaitNoticeEndAnim: {
				var state_info = m_Anim[0].GetCurrentAnimatorStateInfo(0);
				// The name check matters because the animator moves on to another state after
				// bonus2. Closing waits until bonus2 itself has completed.
				if (state_info.IsName("ani_sc_bonus2")) {//終了アニメ終わると勝手に別アニメ実行するので
					if (state_info.normalizedTime >= 1f) {
						Close();
					}
				}
			}
			break;
		}
	}

	void Update() {
		UpdateAnim();
	}

}
