/*
 * Fetches the player's clan through the shared connection task queue and, on result code 0, copies
 * the clan, its equipment and member lists, guild-battle info and result, layout and emblem count
 * into dataContainer.
 */
using CalreTo.SummonRoad;
using System;
using UnityEngine;

namespace MyPageConnectAPI
{
	public static class GetClan
	{
		public static void Request(Action<GetClanResponse> res_success)
		{
			WaitIcon.Go(.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetClan(delegate(GetClanResponse res)
			{
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				// TopNews.close() after the switch runs for every result code, including the
				// scene-change and error branches.
				switch (res.Rescode)
				{
				case 9001:
					{
						string text = "新しい配信データがあります。\nロードするためにホームに戻ります。";
						PopupMessage.Builder builder2 = new PopupMessage.Builder();
						builder2.setText(text).addButton(PopupButton.typeOk, delegate(PopupMessage x)
						{
							x.close();
							MainMenu.GetInstance().ChangeSceneFade("MyPage");
						}).open();
						break;
					}
				case 9002:
					{
						string text2 = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setText(text2).addButton(PopupButton.typeOk, delegate(PopupMessage x)
						{
							x.close();
							MainMenu.GetInstance().ChangeSceneFade("Title");
						}).open();
						break;
					}
				case 0:
					// Index 0 is read from Clan, GvgInfo, GvgResult and LayoutClan without a count
					// check, so a success response must carry at least one of each.
					dataContainer.ClanTop = res.Clan[0];
					dataContainer.ClanEquipList = res.EquipList.ToArray();
					dataContainer.UserBase.clan_id = dataContainer.ClanTop.clan_id;
					dataContainer.UserBase.clan_name = dataContainer.ClanTop.name;
					dataContainer.UserBase.orb = res.GjAmount;
					dataContainer.SetClanMemberList(res.MemberList.ToArray());
					dataContainer.SetGvgInfo(res.GvgInfo[0]);
					dataContainer.GvgResult = res.GvgResult[0];
					dataContainer.ClanTopLayout = res.LayoutClan[0];
					dataContainer.NewEmblemNum = res.NumNewClanEmblem;
					if (res_success != null)
					{
						res_success(res);
					}
					break;
				default:
					PopupError.Open(null, null);
					break;
				}
				TopNews.close();
			}, PopupError.GetHandler(delegate
			{
				// A transport failure reissues the same request with the same callback.
				Request(res_success);
			}), null, null));
		}
	}
}
