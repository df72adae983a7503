/*
 * Handles low LP by offering to spend one jewel to restore it. Open leads to a confirmation popup,
 * then a jewel check that either calls the RestHp API or offers the shop through the shop_return
 * callback. A successful or already-full result leads to a MyPage refresh.
 */
using System;
using UnityEngine;
using CalreTo.SummonRoad;
using LitJson.CalreTo;

public class RestWindow
{
	public void Open(Action shop_return)
	{
		RestCheck(shop_return);
	}

	private void RestCheck (Action shop_return)
	{
		var message = "LPが不足しています。\nジュエル1個を消費して\nLPを回復しますか？";
		
		new PopupMessage.Builder().
			setText(message).
				addButton(PopupButton.typeNo).
				addButton(PopupButton.typeYes, (x)=>{
					// shop_return is passed down only so that ChangeShop can use it.
					CheckJuel(shop_return);
					x.close();
				}).
				open();
	}

	private void CheckJuel (Action shop_return)
	{
		if(dataContainer.UserBase.juel > 0){
			RestHP ();
		}else{
			var message = "ジュエルが不足しています。\nショップでジュエルを購入しますか？";
			
			new PopupMessage.Builder().
				setText(message).
					addButton(PopupButton.typeNo).
					addButton(PopupButton.typeYes, (x)=>{
						ChangeShop(shop_return);
						x.close();
					}).
					open();
		}
	}

	private void RestHP ()
	{
		WaitIcon.Go();
		dataContainer.Cm.setTask(
			dataContainer.Con.RestHp(	
			(RestHpResponse restHpRes) => {
				Debug.Log("RestHp Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();
	
				string message = string.Empty;
				// Rescode 0 means LP was restored and 2 means it was already full; any other code
				// opens the error popup.
				if (restHpRes.Rescode == 0) {
					message = "LPが全回復しました。";
				} else if (restHpRes.Rescode == 2) {
					message = "LPが全快です。";
				}
				
				if (message != string.Empty) {
					new PopupMessage.Builder().
						setText(message).
							addButton(PopupButton.typeOk, (x)=>{
								GetMyPage();
								x.close();
							}).
							open();
				} else {
					PopupError.Open();
				}
			},
			PopupError.GetHandler(RestHP),
			() => {},
			WaitIcon.Progress));
	}

	private void ChangeShop (Action shop_return)
	{
		if(shop_return != null){
			shop_return();
		}
	} 

	private void GetMyPage(){
		MyPageConnectAPI.GetMyPage.Request((GetMyPageResponse getMyPageRes)=>{
			// Stops the wait icon once the MyPage response arrives.
			WaitIcon.Stop();
		});
	}
}
