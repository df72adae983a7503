/*
 * Confirms and removes the named user from favorites via RemoveFavoriteUser, updating
 * dataContainer from the response. open returns the confirmation popup; the request starts only on
 * Yes.
 */
using System;
using CalreTo.SummonRoad;
using UnityEngine;

public class PopupFavoriteUserRelease
{
	public class Builder
	{
		public long userId;
		public string name;
		public Action success;

		public Builder setUserId(long userId_) { userId = userId_; return this; }
		public Builder setName(string name_) { name = name_; return this; }
		public Builder setSuccess(Action success_) { success = success_; return this; }

		public PopupMessage open()
		{
			return new PopupMessage.Builder().setText("[ff0000]" + name + "[000000]さん\nのお気に入り登録を解除しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, x =>
			{
				x.delayClose();

				// Declared null first so the lambda can pass itself to PopupError.GetHandler.
				Action func = null;
				func = () =>
				{
					WaitIcon.Go( 0.8f );
					dataContainer.Cm.setTask(dataContainer.Con.RemoveFavoriteUser(userId
					, (RemoveFavoriteUserResponse res) =>
					{
						WaitIcon.Stop();
						dataContainer.Cm.finish();
						Debug.Log("RemoveFavoriteUserRequest Complete. \n");

						// The user list and capacity are taken from the response before the result
						// code is checked. The completion popup and success callback follow for
						// any code; only IsFavorite depends on success.
						dataContainer.UserList = res.UserList.ToArray();
						dataContainer.FriendListCapacity = 100;

						if (res.Rescode == ResCode.typeSuccess)
							dataContainer.IsFavorite = 0;

						new PopupMessage.Builder().setTitle("完了").setText("[ff0000]" + name + "[000000]さん\nのお気に入り登録を解除しました。")
						.addButton(PopupButton.typeClose, x2 =>
						{
							x2.close();
							if (success != null) success();
						})
						.open();

					}
					, PopupError.GetHandler(func)
					, () => {}
					, WaitIcon.Progress
					));
				};
				func();
			})
			.open();
		}
	}
}
