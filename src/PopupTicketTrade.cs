/*
 * Confirms and performs the exchange of tickets for one shop item. Builder.open() shows a Yes/No
 * message with the price and the held tickets. Yes starts a BuyShopItem request for a quantity of
 * 1 and then shows a result popup chosen by the response code. Every result popup invokes the
 * optional success callback when closed.
 */
using System;
using CalreTo.SummonRoad;

public class PopupTicketTrade {
	public PopupTicketTrade(){}
	public class Builder {
		public int itemId;
		public int itemPrice;
		public string itemName;
		public int haveTicket;
		public Action success;

		public Builder setItemId(int itemId_) {
			itemId = itemId_;
			return this;
		}

		public Builder setItemPrice(int itemPrice_) {
			itemPrice = itemPrice_;
			return this;
		}

		public Builder setItemName(string itemName_) {
			itemName = itemName_;
			return this;
		}

		public Builder setHaveTicket(int haveTicket_) {
			haveTicket = haveTicket_;
			return this;
		}

		public Builder setSuccess(Action success_) {
			success = success_;
			return this;
		}

		public PopupMessage open() {
			return new PopupMessage.Builder().
				setText("[000000]チケット[ff0000]"+itemPrice+"[000000]枚\nを消費してアイテムと交換しますか？\n所持チケット：[ff0000]"+haveTicket+"[000000]枚").
					addButton(PopupButton.typeNo).
					addButton(PopupButton.typeYes, (x) => {
						// Declared before assignment so the lambda can pass itself to
						// PopupError.GetHandler and retry the whole request.
						Action ph = null;
						// Keeps the confirmation popup from closing at once.
						x.delayClose();
						ph = () => {
							WaitIcon.Go();
							dataContainer.Cm.setTask(
								dataContainer.Con.BuyShopItem(
								itemId, 1, (res) => {
									WaitIcon.Stop();
									dataContainer.Cm.finish();
									var b = new PopupMessage.Builder();
									// Applied before the result code is checked, so the sale mode
									// updates on failures too.
									dataContainer.ShopSaleMode = res.ShopSaleMode;
									switch (res.Rescode) {
										case 0:
											// Only code 0 updates the stored user data from the
											// first UserBase entry.
											dataContainer.SetUserBase(res.UserBase[0]);
											b.setTitle("完了").
											  setText("[ff0000]" + itemName + "\n[000000]と交換しました。\nプレゼントボックスに届いているので\nご確認ください。").
											  addButton(PopupButton.typeClose, (x2)=>{
												  x2.close();
												  
												  if(success != null){
												  	success.Invoke();
												  }
											  });
											break;
										case 4:
											b.setText("最新の情報がリリースされています。\nトレードをキャンセルして、最新の情報を取得します。")
											 .addButton(PopupButton.typeClose, (x2)=>{
												 x2.close();
												 // Code 4 moves to the LotoMenu page before invoking
												 // success.
												 MyPageTransControl.Instance.Trans("LotoMenu");
												 
												 if(success != null){
												 	success.Invoke();
												 }
											 });
											break;
										default:
											b.setText("エラーが発生しました。")
											 .addButton(PopupButton.typeClose, (x2)=>{
												 x2.close();
												 
												 if(success != null){
												 	success.Invoke();
												 }
											 });
											break;
									}
									b.open();
							  },
									PopupError.GetHandler(ph),
									() => {},
									WaitIcon.Progress
									)
							);
						};
						ph();
					}).open();
		}
	}
}
