/*
 * Fetches the player's cards and decks, stores them with the card limit in dataContainer, rebuilds
 * decks from the new list and clears the reload flag before calling back; a transport failure
 * retries.
 */
using CalreTo.SummonRoad;
using System;
using UnityEngine;

namespace MyPageConnectAPI
{
	public static class UserCardList
	{
		public static void Request(Action<GetUserCardListResponse> res_success)
		{
			WaitIcon.Go(.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetUserCardList(delegate(GetUserCardListResponse res)
			{
				dataContainer.Cm.finish();
				Debug.Log("GetUserCardList Complete.\n");
				dataContainer.UserCardList = res.UserCardList.ToArray();
				dataContainer.UserDeckList = res.UserDeckList.ToArray();
				dataContainer.UnitMax = res.UserCardLimit;
				dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
				dataContainer.IsReloadUserCardList = false;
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
