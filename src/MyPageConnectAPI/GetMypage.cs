/*
 * Loads the home-page state in one request and spreads it over dataContainer, UserInfo, the asset
 * bundle hash table and PlayerPrefs before the caller's callback runs. Unlike the sibling
 * requests, no result code is checked, so every response goes through the same storing steps, and
 * a transport failure retries the same request.
 */
using System;
using UnityEngine;
using CalreTo.SummonRoad;
using CalreTo;

namespace MyPageConnectAPI
{
	public static class GetMyPage
	{
		public static void Request(Action<GetMyPageResponse> res_success)
		{
			WaitIcon.Go(.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetMyPage(dataContainer.Devicetype, delegate(GetMyPageResponse res)
			{
				dataContainer.Cm.finish();
				dataContainer.SetUserBase(res.UserBase[0]);
				if (dataContainer.Username != dataContainer.UserBase.name)
				{
					dataContainer.Username = dataContainer.UserBase.name;
				}
				dataContainer.UserID = dataContainer.UserBase.user_id;
				dataContainer.NumPresent = res.NumPresent;
				dataContainer.NumTrophy = res.NumTrophy;
				dataContainer.NumFriendRequest = res.NumFriendRequest;
				dataContainer.BannerListL = res.BannerListL.ToArray();
				dataContainer.BannerListS = res.BannerListS.ToArray();
				dataContainer.SetGvgInfo(res.GvgInfo[0]);
				dataContainer.ShopSaleMode = res.ShopSaleMode;
				if (res.LimitList != null)
				{
					dataContainer.UserLimitList = new System.Collections.Generic.List<UserLimitData>();
					for (int i = 0; i < res.LimitList.Count; i++)
					{
						UserLimitData userLimitData = new UserLimitData();
						userLimitData.SetUserLimitContainer(res.LimitList[i]);
						dataContainer.UserLimitList.Add(userLimitData);
					}
				}
				if (res.RaidInfo != null && res.RaidInfo.Count > 0)
				{
					dataContainer.CommonRaidInfo = res.RaidInfo[0];
				}
				else
				{
					dataContainer.CommonRaidInfo = null;
				}
				// Musou info is left as it was when the response has none, whereas raid and story
				// info are cleared to null.
				if (res.MusouInfo != null && res.MusouInfo.Count > 0)
				{
					dataContainer.MusouInfo = res.MusouInfo[0];
				}
				if (res.StoryEventInfo != null && res.StoryEventInfo.Count > 0)
				{
					dataContainer.CommonStoryInfo = res.StoryEventInfo[0];
					dataContainer.LastGetCommonStoryInfo = Time.realtimeSinceStartup;
				}
				else
				{
					dataContainer.CommonStoryInfo = null;
				}
				// A stored first-login record is replaced only when the new one has is_first_login
				// == 1, so a later response with 0 does not overwrite an earlier record.
				if (dataContainer.FirstLoginData == null || res.FirstLoginData[0].is_first_login == 1)
				{
					dataContainer.FirstLoginData = res.FirstLoginData[0];
				}
				UserInfo.UserTimeLimitList = res.LimitList.ToArray();
				AssetBundleData.CheckAndUpdateBundleHashTbl(res.UrlList);
				bool flag = false;
				if (!PlayerPrefs.GetString("userName").Equals(dataContainer.UserBase.name))
				{
					PlayerPrefs.SetString("userName", dataContainer.UserBase.name);
					flag = true;
				}
				string text = dataContainer.UserBase.disp_id.ToString();
				if (!PlayerPrefs.GetString("dispID").Equals(text))
				{
					PlayerPrefs.SetString("dispID", text);
				}
				// PlayerPrefs.Save is forced only when the user name changed; a changed display ID
				// alone is written with SetString but not explicitly saved.
				if (flag)
				{
					PlayerPrefs.Save();
				}
				if (res_success != null)
				{
					res_success(res);
				}
			}, PopupError.GetHandler(delegate
			{
				Request(res_success);
			}), null, null));
		}
	}
}
