/*
 * Shows raid TP as a row of sprites plus a countdown to the next point. Set draws jewel TP first,
 * then normal TP, then empty slots, all from dataContainer.CommonRaidInfo. TPRecover checks jewels
 * and asks for confirmation before calling RestTp. On a successful RestTp it stores the returned
 * raid info and jewel count, refreshes any open RaidVersus and QuestMenuConfirmation, and runs the
 * success callback. Update works out from the server recovery timestamp how many points have come
 * back, bumps tp, redraws, and updates the timer label; it does nothing until Set has run once.
 */
using UnityEngine;
using System;
using System.Linq;

using CalreTo.SummonRoad;
using LitJson.CalreTo;


public class RaidTPManager : MonoBehaviour
{
	[SerializeField] private UISprite[] MyTPSprite;
	[SerializeField] private GameObject MyTPTimerObject;
	[SerializeField] private UILabel    MyTPTimerLabel;
	
	private TimeSpan MyRecoveryTime = new TimeSpan(0);
	private bool     MyInited = false;
	/// <summary>
	/// Points still missing below the cap of 8, recomputed every frame in Update.
	/// </summary>
	private int      MySurplus;
	
	public void PressCall_Click(string code)
	{
		switch(code)
		{
		case "TPButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// Recovery is offered only while jewel TP is below 10; on success the sprites are
			// redrawn through Set.
			if (dataContainer.CommonRaidInfo.tp.juel_tp < 10.0) {
				TPRecover("ジュエル1個を消費して\nTPを回復(10ポイント)しますか？\n(ジュエルで回復したポイントは1TPで3倍攻撃ができます)",
				          () => 
				          {
								Set();
						  }
				);
			}
			break;
			
		}
	}
	
	public void Set()
	{
		// Floor drops fractions: juel_tp 2.7 and tp 3.2 give 2 rainbow sprites, then 3 normal
		// ones, and the rest off.
		int blueTP      = (int)Math.Floor(dataContainer.CommonRaidInfo.tp.juel_tp);
		int redTP       = (int)Math.Floor(dataContainer.CommonRaidInfo.tp.tp);
		
		foreach (UISprite tp in MyTPSprite) {
			Global.SetActiveCompletion 		(tp.gameObject, true);
			if (blueTP > 0) {
				tp.spriteName 	 = "tx_e_tp_on_rainbow";
				blueTP--;
			}else if (redTP > 0) {
				tp.spriteName 	 = "tx_e_tp_on";
				redTP--;
			}else{
				tp.spriteName 	 = "tx_e_tp_off";
			}
		}
		
		// The timer is hidden here; Update shows it again next frame if a recovery is still
		// pending.
		Global.SetActiveCompletion(MyTPTimerObject, false);
		MyTPTimerLabel.text= string.Empty;
		MyInited = true;
	}
	
	public static void TPRecover(string message, System.Action success=null)
	{
		// JuelCheck is asked about 1 jewel; when it returns false no confirmation opens, and its
		// callback navigates back.
		bool flag = Global.JuelCheck(
			1,
			"回復に必要なジュエルが不足しています。\nジュエルを購入しますか？",
			() => { 
					MyPageTransControl.Instance.Back();
				}
		);
		
		if (flag) {

			// Declared before assignment so the lambda can call itself from the error handler to
			// retry.
			System.Action<PopupMessage> rest = null;
			rest = (x) => {
				x.close();
				LoadingIcon.Instance.ON(null);
				dataContainer.Cm.setTask(
					dataContainer.Con.RestTp(
						(RestTpResponse res) =>
					    {
							dataContainer.Cm.finish();
							if (MenuBaseSingleton<RaidVersus>.hasInstance)
							{
								RaidVersus.GetInstance().CancelGetRaidTop();
							}
							// Only the first element of the returned RaidInfo is kept.
							dataContainer.CommonRaidInfo = res.RaidInfo.First();
							dataContainer.UserBase.juel = res.Juel;
							if (MenuBaseSingleton<RaidVersus>.hasInstance )
							{
								RaidVersus.GetInstance().Renew();
							}

							if(MenuBaseSingleton<QuestMenuConfirmation>.hasInstance)
							{
								QuestMenuConfirmation.GetInstance().SetQuestButtonRaid();
							}

							if (success != null)
							{
								success();
							}

							// The loading icon is turned off here only on the success path.
							LoadingIcon.Instance.OFF();
						},
						PopupError.GetHandler(()=>{
								rest(x);
						}),
						null,
						null
					)
				);
			};

			new PopupMessage.Builder()
			  .setTitle( "確認" )
			  .setText( message )
			  .addButton( PopupButton.typeNo	, null )
			  .addButton( PopupButton.typeYes	, rest )
			  .open();
		}
	}
	
	private int hasTP()
	{
		if (dataContainer.CommonRaidInfo == null) {
			return 0;
		}
		
		int redTP = (int)Math.Floor(dataContainer.CommonRaidInfo.tp.tp);
		
		// Negative normal TP counts as zero; jewel TP is not clamped.
		redTP = (redTP >= 0) ? redTP : 0;

		return (int)Math.Floor(dataContainer.CommonRaidInfo.tp.juel_tp) + redTP;
	}

	void Update ()
	{
		if (!MyInited || dataContainer.CommonRaidInfo == null) {
			return;
		}

		if (dataContainer.CommonRaidInfo.tp.recovery_time_ut != 0) {
			
			// With 5 points held, MySurplus is 3.
			MySurplus = 8 - hasTP();
			
			if (MySurplus > 0 ) {
				TimeSpan endTime = Global.STime2CTime(
					dataContainer.CommonRaidInfo.tp.recovery_time_ut
				)-Global.ServerTime();
				if (endTime.Ticks > 0) {

					// recovery_time_one is scaled by 10,000,000 ticks per second. With 300 s per
					// point and 700 s left, the remainder is 100 s to the next point and tmp is 2.
					long recovery = dataContainer.CommonRaidInfo.tp.recovery_time_one * 10000000;
					
					MyRecoveryTime = new TimeSpan(endTime.Ticks%recovery);
					
					int tmp = (int)(endTime.Ticks/recovery);
					
					// With MySurplus 3 and tmp 2, 2+1 is not below 3, so nothing changes. When tmp
					// drops to 1, tp rises by one and the row is redrawn. On the next frame hasTP
					// is one higher, so MySurplus is 2 and the test stops firing.
					if ( (tmp+1) < MySurplus) {
						
						MySurplus = tmp;
						dataContainer.CommonRaidInfo.tp.tp++;
						Set();
					}
				}else{
					// Once the time has passed, normal TP is filled to 8 minus jewel TP capped at
					// 8, so juel_tp 3 gives tp 5.
					MySurplus = 0;
					dataContainer.CommonRaidInfo.tp.tp	 = 8- ((dataContainer.CommonRaidInfo.tp.juel_tp>8)?8:dataContainer.CommonRaidInfo.tp.juel_tp);
					Set ();
				}
			}else{
				MyRecoveryTime = new TimeSpan(0);
			}
			
			// The countdown shows only while time remains and TP is below the cap.
			if (MyRecoveryTime.Ticks > 0  && hasTP() < 8) {
				Global.SetActiveCompletion(MyTPTimerObject, true);
				// Under a minute shows seconds only; otherwise minutes plus two-digit seconds, so
				// 2 min 5 s renders as 2分05秒.
				if (MyRecoveryTime.Minutes == 0) {
					MyTPTimerLabel.text = string.Format("あと{0}秒でTP1個回復",MyRecoveryTime.Seconds );
					MyTPTimerLabel.SetDirty();
				}else{
					MyTPTimerLabel.text = string.Format("あと{0}分{1:00}秒でTP1個回復",MyRecoveryTime.Minutes, MyRecoveryTime.Seconds );
					MyTPTimerLabel.SetDirty();
				}
			}else{
				Global.SetActiveCompletion(MyTPTimerObject, false);
				MyTPTimerLabel.text = string.Empty;
				MyTPTimerLabel.SetDirty();
			}
		}else{
			// A recovery_time_ut of 0 means no recovery is scheduled, so the timer is hidden.
			Global.SetActiveCompletion(MyTPTimerObject, false);
			MyTPTimerLabel.text = string.Empty;
			MyTPTimerLabel.SetDirty();
		}
	}
}
