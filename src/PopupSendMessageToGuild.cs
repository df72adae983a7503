/*
 * Runs the same editor, confirmation and send flow for guild members via SendMessageToGuildMember,
 * split across open, SendCheckWindow and SendMsg. The Send button stays disabled for
 * whitespace-only text. The optional callback receives the raw response before the result popup
 * opens.
 */
using System;
using UnityEngine;
using CalreTo.SummonRoad;
using debug = UnityEngine.Debug;

public class PopupSendMessageToGuild
{
	public class Builder
	{
		/// <summary>
		/// Optional; it is given the response for every result code, before the result popup opens.
		/// </summary>
		Action<SendMessageToGuildMemberResponse> m_Success;
		public Builder setSuccess(Action<SendMessageToGuildMemberResponse> success)
		{
			m_Success = success;
			return this;
		}

		public void open()
		{
			new PopupInput.Builder().setTitle("メッセージ作成(ギルドメンバーに送信)")
				.addButton(PopupButton.typeCancel, null)
				.addButton(PopupButton.typeSend, x => { SendCheckWindow(x); })
				.setOnChange(x =>
				{
					x.setButtonEnabled(PopupButton.typeSend, x.text.Trim().Length != 0);
				})
				.open();
		}

		void SendCheckWindow(PopupInput input)
		{
			new PopupInputReadonly.Builder().setDesc("以下のメッセージを送信しますか？").setText(input.text)
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, x =>
			{
				input.delayClose();
				x.delayClose();

				// Stored before the request, so dataContainer holds the text whatever the outcome.
				dataContainer.SendMessage = input.text;
				SendMsg(input.text);

			})
			.open();
		}

		void SendMsg(string msg)
		{
			Action func = null;
			func = () =>
			{
				WaitIcon.Go( 0.8f );
				dataContainer.Cm.setTask(dataContainer.Con.SendMessageToGuildMember(msg
				, (SendMessageToGuildMemberResponse res) =>
				{
					WaitIcon.Stop();
					dataContainer.Cm.finish();
					debug.Log("SendMessageToGuildMember.Res : " + res.Rescode);
					var builder = new PopupMessage.Builder();
					if (m_Success != null)
					{
						m_Success( res );
					}
					switch (res.Rescode)
					{
						case ResCode.typeSuccess:
						case ResCode.typeChatWordReplaced:
						// A rejected guild send is reported to the user as sent, like success and
						// word replacement.
						case ResCode.typeSendMessageToGuildMemberRejected:
							builder.setTitle("完了");
							builder.setText("メッセージを送信しました。");
							break;
						case ResCode.typeInvalidChatWord:
							builder.setText("不正なワードが含まれているため、\nメッセージの送信ができません。");
							break;
						// Shown when the guild resend interval has not yet passed.
						case ResCode.typeClanTimeLimitSendMessage:
							builder.setText("再送信可能時間が経過していません。");
							break;
						default:
							builder.setText("エラーが発生しました。");
							break;
					}
					builder.open();
				}
			   , PopupError.GetHandler(func)
			   , () => { }
			   , WaitIcon.Progress));
			};
			func();
		}
	}
}
