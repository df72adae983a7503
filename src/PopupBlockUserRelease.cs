/*
 * Asks whether to lift a block on the named user and, on Yes, sends RemoveBlacklistUser with
 * userId through dataContainer's task runner. The setters only store fields; open builds the
 * confirmation popup and returns it.
 */
using System;
using CalreTo.SummonRoad;
using UnityEngine;

public class PopupBlockUserRelease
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
			return new PopupMessage.Builder().setText("[ff0000]" + name + "[000000]さん\nのブロック登録を解除しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, x =>
			{
				x.delayClose();

				Action func = null;
				func = () =>
				{
					WaitIcon.Go( 0.8f );
					// On success, the block flag is cleared, the user list is replaced with the
					// response's list, and a completion popup runs success when closed. Other
					// result codes show nothing here.
					dataContainer.Cm.setTask(dataContainer.Con.RemoveBlacklistUser(userId
					, (RemoveBlacklistUserResponse res) =>
					{
						WaitIcon.Stop();
						dataContainer.Cm.finish();
						Debug.Log("RemoveBlacklistUserRequest Complete. \n");

						if (res.Rescode == ResCode.typeSuccess)
						{
							dataContainer.IsBlocked = 0;
							dataContainer.UserList = res.UserList.ToArray();
							dataContainer.FriendListCapacity = 100;
							new PopupMessage.Builder().setTitle("完了").setText("[ff0000]" + name + "[000000]さん\nのブロック登録を解除しました。")
							.addButton(PopupButton.typeClose, x2 =>
							{
								x2.close();
								if (success != null) success();
							})
							.open();
						}

					}
					, PopupError.GetHandler(func)
					, () => {}
					,WaitIcon.Progress));
				};
				func();
			})
			.open();
		}
	}
}
