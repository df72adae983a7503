/*
 * Reloads the quest, extra quest, story, drop and special quest lists into dataContainer,
 * refreshing raid info, user base and asset bundle hashes from the same response. The connection
 * task and wait icon are closed before the result code is examined, so every branch starts with
 * both already cleared. A transport failure reissues the request with the same callback.
 */
using CalreTo.SummonRoad;
using System;
using UnityEngine;

namespace MyPageConnectAPI
{
	/// <summary>
	/// Fetches quest lists; any result code other than 0, 9001 and 9002 stores nothing and shows the
	/// error popup, which returns to the title.
	/// </summary>
	public static class GetQuestList
	{
		public static void Request(Action<GetQuestListCompressResponse> res_success)
		{
			WaitIcon.Go(.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetQuestListCompress(delegate(GetQuestListCompressResponse res)
			{
				dataContainer.Cm.finish();
				WaitIcon.Stop();

				#region バージョンチェック
				int rescode = res.Rescode;
				switch (rescode)
				{
				#region 配信データ切り替わり
				// Both data-change codes only show a popup and change scene from its OK button; no
				// list is stored and the caller's callback is not run.
				case 9001:
					{
						Action go_home = delegate
						{
							MainMenu.GetInstance().ChangeSceneFade("MyPage");
						};

						string text = "新しい配信データがあります。\nロードするためにホームに戻ります。";
						PopupMessage.Builder builder2 = new PopupMessage.Builder();
						builder2.setText(text).addButton(PopupButton.typeOk, delegate(PopupMessage x)
						{
							x.close();
							go_home();
						}).open();
						break;
					}
				#endregion
				#region クライアント切り替わり
				case 9002:
					{
						Action go_title = delegate
						{
							MainMenu.GetInstance().ChangeSceneFade("Title");
						};

						string text2 = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setText(text2).addButton(PopupButton.typeOk, delegate(PopupMessage x)
						{
							x.close();
							go_title();
						}).open();
						break;
					}
				#endregion

				#region 通常
				case 0:
					dataContainer.QuestList = res.Questlist.ToArray();
					dataContainer.QuestListEx = res.Exquestlist.ToArray();
					dataContainer.Storylist = res.Storylist.ToArray();
					dataContainer.Droplist = res.Droplist.ToArray();
					dataContainer.Round1Quest = res.Splist.ToArray();
					dataContainer.MiniStoryQuest = res.Splist2.ToArray();
					// Raid info is cleared when absent, but the user base is kept as it was unless
					// the response carries one.
					if (res.RaidInfo != null && res.RaidInfo.Count > 0)
					{
						dataContainer.CommonRaidInfo = res.RaidInfo[0];
					}
					else
					{
						dataContainer.CommonRaidInfo = null;
					}
					if (res.UserBase != null && res.UserBase.Count > 0)
					{
						dataContainer.SetUserBase(res.UserBase[0]);
					}
					AssetBundleData.CheckAndUpdateBundleHashTbl(res.UrlList);
					// Cleared only on code 0, so after a data-change response the reload flag
					// stays as it was.
					dataContainer.IsReloadQuestList = false;
					if (res_success != null)
					{
						res_success(res);
					}
					break;
				#endregion

				default:
					PopupError.Open();
					break;
				}
				#endregion
			}, PopupError.GetHandler(delegate
			{
				GetQuestList.Request(res_success);
			}), null, null));
		}
	}
}
