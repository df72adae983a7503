/*
 * Confirms scouting the named user into a guild and sends DoScoutUser with the user id as a
 * string. The response code picks the message text, and one closing popup is shown for every
 * outcome.
 */
using System;
using CalreTo.SummonRoad;
using UnityEngine;

public class PopupGuildSolicitation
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
			return new PopupMessage.Builder().setText("[ff0000]" + name + "\n[000000]に勧誘しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, x =>
			{
				x.delayClose();

				// Declared null first so the lambda can pass itself to PopupError.GetHandler.
				Action func = null;
				func = () =>
					{
						WaitIcon.Go( 0.8f );
						dataContainer.Cm.setTask(dataContainer.Con.DoScoutUser(userId.ToString()
						, (DoScoutUserResponse res) =>
						{
							WaitIcon.Stop();
							dataContainer.Cm.finish();
							Debug.Log("DoScoutUser Complete.\n");
							Debug.Log("Rescode : " + res.Rescode + "\n");

							// The title 完了 is set before the switch, so the failure messages carry
							// it too.
							var builder = new PopupMessage.Builder()
							.setTitle("完了");
							switch (res.Rescode)
							{
							case ResCode.typeSuccess:
								builder.setText("[ff0000]" + name + "[000000]へ\n勧誘しました。");
								break;
							case ResCode.typeScoutCountMax:
								builder.setText("[ff0000]" + name + "[000000]には\n既に勧誘済みです。");
								break;
							case ResCode.typeClanBlockOccured:
								builder.setText("[ff0000]" + name + "[000000]の\nギルドマスターにブロックされているため\n勧誘できません。");
								break;
							default:
								builder.setText("[ff0000]" + name + "[000000]への\n勧誘に失敗しました。");
								break;
							}
							// The close button runs success after any result code, failures
							// included.
							builder.addButton(PopupButton.typeClose, x2=>
							{
								x2.close();
								if (success != null) success();
							}).open();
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
