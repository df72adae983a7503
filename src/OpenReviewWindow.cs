/*
 * Asks the player through a popup whether to leave a review, and reports to the server along the
 * way. Open sends one flag request and shows the returned message with No and Yes buttons. On Yes
 * it sends a second flag request and, if that succeeds, opens the store page and shows the
 * returned message. Each branch ends by invoking complete once, if it isn't null.
 */
using System;

//レビュー促進ウィンドウクラス
public class OpenReviewWindow {
	public OpenReviewWindow() {
	}
	
	//ウィンドウを公開する
	public void Open(Action complete) {
		//レビュー促進ウィンドウを公開
		WaitIcon.Go( 0.8f );
		dataContainer.Cm.setTask(
			dataContainer.Con.SendFlag( 2, 1, delegate ( CalreTo.SummonRoad.SendFlagResponse ResSendFlagReviewMsg ) {
			WaitIcon.Stop();
				
				// A non-zero Rescode on either request skips the popup and goes straight to
				// complete.
				if( ResSendFlagReviewMsg.Rescode == 0 ) {
					string store_url = "market://details?id=YOUR_PACKAGE_NAME";
					Action yes_click = () =>{
						//「促進ウィンドウ」をタップした場合
						WaitIcon.Go( 0.8f );
						dataContainer.Cm.setTask(
							dataContainer.Con.SendFlag( 1, 1, delegate ( CalreTo.SummonRoad.SendFlagResponse ResSendFlagReviewSend ) {
								WaitIcon.Stop();
								
								if( ResSendFlagReviewSend.Rescode == 0 ) {
									UnityEngine.Application.OpenURL( store_url );
									Action ok_click = () =>{
										if( complete != null ) {
											complete();
										}
									};
									
									new PopupMessage.Builder()
										.setText( ResSendFlagReviewSend.Msg )
										.addButton( PopupButton.typeOk, delegate( PopupMessage x ) {
											x.close();
											ok_click();
									} ).open();
								}else{
									if( complete != null ) {
										complete();
									}
								}
						} ) );
				};
				
				Action no_click = () =>{
					if( complete != null ) {
						complete();
					}
				};
				
				new PopupMessage.Builder()
					.setText( ResSendFlagReviewMsg.Msg )
					.addButton( PopupButton.typeNo, delegate( PopupMessage x ) {x.close(); no_click();} )
					.addButton( PopupButton.typeYes, delegate ( PopupMessage x ) { x.close(); yes_click(); } ).open();
			}else{
				if( complete != null ) {
					complete();
				}
			}
		} ) );
	}
}
