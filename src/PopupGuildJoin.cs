/*
 * Confirms joining, or applying to, the named guild and sends AddRecruitUser with clanId as a
 * string. isApplication picks the verb used in every message, so one builder covers both flows.
 * The response becomes either a completion popup that runs success on close, or a failure popup
 * for the returned code.
 */
using System;
using CalreTo.SummonRoad;
using UnityEngine;

public class PopupGuildJoin
{
	public class Builder
	{
		public bool isApplication;
		public long clanId;
		public string name;
		public Action success;

		public Builder setIsApplication(bool isApplication_) { isApplication = isApplication_; return this; }
		public Builder setClanId(long clanId_) { clanId = clanId_; return this; }
		public Builder setName(string name_) { name = name_; return this; }
		public Builder setSuccess(Action success_) { success = success_; return this; }

		public PopupMessage open()
		{
			// The chosen verb is spliced into the question, the completion text and each failure
			// text.
			string action = isApplication ? "加入申請" : "加入";
			
			return new PopupMessage.Builder().setText("[ff0000]" + name + "\n[000000]に" + action + "しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, x =>
			{
				x.delayClose();
			
				Action func = null;
				func = () =>
					{
						WaitIcon.Go( 0.8f );
						dataContainer.Cm.setTask(dataContainer.Con.AddRecruitUser(clanId.ToString(), -1
						, (AddRecruitUserResponse res) =>
						{
							WaitIcon.Stop();
							dataContainer.Cm.finish();
							Debug.Log("AddRecruitUserRes Complete.\n");
							Debug.Log("Rescode. " + res.Rescode);

							var builder = new PopupMessage.Builder();
							if (res.Rescode == ResCode.typeSuccess)
							{
								builder.setTitle("完了").setText("[ff0000]" + name + "\n[000000]に" + action + "しました。")
								.addButton(PopupButton.typeClose, x2=>
								{
									x2.close();
									if (success != null) success();
								});
							}
							else
							{

								// Member-limit and guild-master-block codes get their own text,
								// and any other failure falls to a generic message. Failure popups
								// get a plain close button, so success is not run.
								switch (res.Rescode)
								{
								case ResCode.typeMemberLimited:
									builder.setText("[ff0000]" + name + "\n[000000]はメンバー数が上限に達しているため、\n" + action + "できません。");
									break;
								case ResCode.typeClanBlockOccured:
									builder.setText("[ff0000]" + name + "\n[000000]のギルドマスターにブロックされているため、\n" + action + "できません。");
									break;
								default:
									builder.setText("[ff0000]" + name + "\n[000000]の" + action + "に失敗しました。");
									break;
								}
								builder.addButton(PopupButton.typeClose);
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
		}
	}
}
