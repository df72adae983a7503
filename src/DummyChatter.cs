/*
 * Produces fake chat list responses from a coroutine: after yielding once, it calls success with
 * rescode 0 and a generated list. A chatId of -1 gives 40 posts. Otherwise 10 new posts come only
 * when more than 10 seconds have passed since the last batch, and the list is empty the rest of
 * the time. Static fields keep the id counter and the batch time across calls.
 */
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DummyChatter {
	private static int GetDummyChatChatId = 0;
	/// <summary>
	/// Set when the type initializes, so a non-initial request within 10 seconds of that returns an
	/// empty list.
	/// </summary>
	private static DateTime GetDummyChatDate = DateTime.Now;
	public static IEnumerator GetDummyChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, Action<GetChatListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
		yield return 0;

		var res = new GetChatListResponse();
		res.Rescode = 0;
		res.ChatList = new System.Collections.Generic.List<ChatContainer>();

		Func<ChatContainer> makeChat = () => {
			var chat = new ChatContainer();
			// Shared counter: the first call yields ids 1 to 40, and the next batch 41 to 50; each
			// message text repeats its id.
			chat.chat_id = ++GetDummyChatChatId;
			chat.user_id = 1;
			chat.name = "DUMMY CHATTER";
			chat.leader_card_id = 300;
			chat.leader_card_element_type = 0;
			chat.leader_card_army_type = 0;
			chat.message = "MSG #" + GetDummyChatChatId;
			chat.date = string.Empty;
			chat.limit = string.Empty;
			chat.time_ago = -100;
			chat.time_limit = 60000;
			return chat;
		};

		if (chatId == -1) { // first.
			for (var i = 0; i < 40; ++i) {
				res.ChatList.Add(makeChat());
			}
			// Reversed so the first list runs from the newest id down, for example 40 to 1.
			res.ChatList.Reverse();
		} else if((DateTime.Now - GetDummyChatDate).TotalSeconds > 10) { // after all.
			GetDummyChatDate = DateTime.Now;
			for (var i = 0; i < 10; ++i) {
				res.ChatList.Add(makeChat());
			}
		}

		success(res);
	}
}
