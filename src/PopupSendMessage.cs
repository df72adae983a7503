/*
 * Opens a message editor, asks for confirmation with a read-only copy of the text, and then sends
 * it to the ids in senderId through SendMessage. The text is stored in dataContainer.SendMessage
 * before the request, and the result code chooses the closing message.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using CalreTo.SummonRoad;
using debug = UnityEngine.Debug;

public class PopupSendMessage
{
	public class Builder
	{
		public string[] senderId;
		public Action success;
	
		public Builder setSenderId(string[] senderId_) { senderId = senderId_; return this; }
		public Builder setSuccess(Action success_) { success = success_; return this; }

		public PopupInput open()
		{
			return new PopupInput.Builder().setTitle("メッセージ作成")
			.addButton(PopupButton.typeCancel, null)
			.addButton(PopupButton.typeSend, x =>
			{
				new PopupInputReadonly.Builder().setDesc("以下のメッセージを送信しますか？").setText(x.text)
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, x2 =>
				{
					// The editor is closed only on this Yes path, together with the confirmation.
					x.delayClose();
					x2.delayClose();

					dataContainer.SendMessage = x.text;

					Action func = null;
					func = () =>
					{
					WaitIcon.Go( 0.8f );
					dataContainer.Cm.setTask(dataContainer.Con.SendMessage(senderId, x.text
						, (SendMessageResponse res) =>
						{
							WaitIcon.Stop();
							dataContainer.Cm.finish();
							debug.Log("sendMessageRes Complete.\n");
							var builder = new PopupMessage.Builder();
							switch (res.Rescode)
							{
								// A replaced chat word still counts as sent; the other listed
								// codes explain why sending failed.
								case ResCode.typeSuccess:
								case ResCode.typeChatWordReplaced:
									builder.setTitle("完了");
									builder.setText("メッセージを送信しました。");
									break;
								case ResCode.typeInvalidChatWord:
									builder.setText("不正なワードが含まれているため、\nメッセージの送信ができません。");
									break;
								case ResCode.typeFriendBlockReceiveOccured:
									builder.setText("ブロックしているため、\nメッセージの送信ができません。");
									break;
								case ResCode.typeClanInBlockReceiveOccured:
									builder.setText("ブロックされているため、\nメッセージの送信ができません。");
									break;
								default:
									builder.setText("エラーが発生しました。");
									break;
							}
							builder.open();
						}
						, PopupError.GetHandler(func)
						, () => {}
						, WaitIcon.Progress));
					};
					func();
				})
				.open();
			})
			.setOnChange(x =>
			{
				// Send is enabled only when the text has non-whitespace content; for example, "  "
				// trims to empty and keeps Send disabled.
				x.setButtonEnabled(PopupButton.typeSend, x.text.Trim().Length != 0);
			})
			.open();
		}
	}
}
