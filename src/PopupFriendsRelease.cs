/*
 * Confirms and deletes a friend via FriendDelete, which takes the user id as a string. The Yes
 * handler starts the request, and the response clears IsFriend on success before a completion
 * popup is shown.
 */
using System;
using CalreTo.SummonRoad;
using UnityEngine;

public class PopupFriendsRelease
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
			return new PopupMessage.Builder().setText("[ff0000]" + name + "[000000]さん\nをフレンドから解除しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, x =>
			{
				x.delayClose();

				// Declared null first so the lambda can pass itself to PopupError.GetHandler.
				Action func = null;
				func = () =>
				{
					WaitIcon.Go( 0.8f );
					dataContainer.Cm.setTask(dataContainer.Con.FriendDelete(userId.ToString()
					, (FriendDeleteResponse res) =>
					{
						WaitIcon.Stop();
						dataContainer.Cm.finish();
						Debug.Log("FriendDelete Complete.\n");
						Debug.Log("Rescode  : " + res.Rescode);

						// The completion popup and success callback appear for any result code;
						// only IsFriend is tied to success.
						if (res.Rescode == ResCode.typeSuccess)
							dataContainer.IsFriend = 0;

						new PopupMessage.Builder().setTitle("完了").setText("[ff0000]" + name + "[000000]さん\nをフレンドから解除しました。")
						.addButton(PopupButton.typeClose, x2 =>
						{
							x2.close();
							if (success != null) success();
						})
						.open();
					}
					, PopupError.GetHandler(func)
					, () => {}
					, WaitIcon.Progress));
				};
				func();
			})
			.open();
		}
	}
}
