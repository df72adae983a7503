/*
 * Builds canned responses for the card, profile, gacha, friend, message and present calls of
 * ConnecterInterface, each exposed as an IEnumerator coroutine. Every call has a short overload
 * that forwards to a full overload, filling the error handler, cancel check and progress callback
 * with null. The full overload first asks HandleError whether to fail. If it says yes, the
 * coroutine yields once and ends without calling success. Otherwise it takes an ArrayList from
 * GetDummySuccess, keyed by the call's own name, casts its elements by position into the matching
 * response object, hands that to success and yields once more.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalreTo.SummonRoad
{
	public partial class ConnecterDummy : ConnecterInterface
	{



		/// <summary>
		/// The short overload is an ordinary method, not an iterator, so it only creates and
		/// returns the full overload's enumerator. Nothing, including success, runs until the
		/// caller starts iterating it, for example through StartCoroutine.
		/// </summary>
		public IEnumerator GetUserCardList( Action<GetUserCardListResponse> success )
		{
			return GetUserCardList(success, null, null, null);
		}

		/// <summary>
		/// Because this body contains yield, the arguments are captured at call time, but
		/// HandleError and success run only on the first MoveNext, which stops at the first yield
		/// null. The second MoveNext returns false, so a caller driving this with StartCoroutine
		/// gets its response within the first step.
		/// </summary>
		public IEnumerator GetUserCardList(
			Action<GetUserCardListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{

			// The error check runs before GetDummySuccess, so a failing call never reads canned
			// data and never invokes success. Any reporting of the failure is left to HandleError
			// and the handler passed in.
			if (HandleError(error))
			{
				// Yielding once before yield break makes the failure path take one step, the same
				// as the success path, so a caller waiting on the coroutine resumes at the same
				// point either way.
				yield return null;
				yield break;
			}

			// The string must match the key the canned values for this call are stored under. The
			// ArrayList is read purely by position: index 0 is the card list, 1 the deck list and
			// 2 the card limit.
			ArrayList returnVals = GetDummySuccess( "GetUserCardList" );
			// The casts unbox exactly. Index 2 must hold a boxed int, because a boxed long throws
			// InvalidCastException and a null throws NullReferenceException. The list casts accept
			// null and leave that property null.
			success(new GetUserCardListResponse
				{ 
					UserCardList = (List<LitJson.CalreTo.UserDetailCardContainer>)returnVals[0],
					UserDeckList = (List<LitJson.CalreTo.UserDeckContainer>)returnVals[1],
					UserCardLimit = (int)returnVals[2]
				}
			);

			// By the time this yield is reached, success has already run with the finished
			// response.
			yield return null;
		}



		public IEnumerator GetZukanCardList( Action<GetZukanCardListResponse> success )
		{
			return GetZukanCardList(success, null, null, null);
		}

		public IEnumerator GetZukanCardList(
			Action<GetZukanCardListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Two positional values: the master card list at 0 and the total card count at 1. A
			// shorter list makes the indexer throw ArgumentOutOfRangeException inside MoveNext,
			// before success is called.
			ArrayList returnVals = GetDummySuccess( "GetZukanCardList" );
			success(new GetZukanCardListResponse
				{ 
					ZukanCardList = (List<LitJson.CalreTo.MasterCardContainer>)returnVals[0],
					AllCardNum = (int)returnVals[1]
				}
			);

			yield return null;
		}



		/// <summary>
		/// Only the name is forwarded. The error, cancel and progress slots are null, so what
		/// happens on failure rests on how HandleError treats a null handler.
		/// </summary>
		public IEnumerator SetUserName(string name,  Action<SetUserNameResponse> success )
		{
			return SetUserName(name, success, null, null, null);
		}

		public IEnumerator SetUserName(
			string name,
			Action<SetUserNameResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// UserName in the response is taken from position 1 of the canned values, after a
			// result code at position 0.
			ArrayList returnVals = GetDummySuccess( "SetUserName" );
			success(new SetUserNameResponse
				{ 
					Rescode = (int)returnVals[0],
					UserName = (string)returnVals[1]
				}
			);

			yield return null;
		}



		public IEnumerator SetUserProfile(string profile, Action<SetUserProfileResponse> success)
		{
			return SetUserProfile(profile, success, null, null, null);
		}

		public IEnumerator SetUserProfile(
			string profile,
			Action<SetUserProfileResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Same two-slot layout as SetUserName: result code at 0, profile text at 1, the latter
			// cast to string.
			ArrayList returnVals = GetDummySuccess( "SetUserProfile" );
			success(new SetUserProfileResponse
				{ 
					Rescode = (int)returnVals[0],
					UserProfile = (string)returnVals[1]
				}
			);

			yield return null;
		}



		/// <summary>
		/// The id argument here is a long, but the LeaderCardId filled from position 1 is cast to
		/// int, so the canned value at that position must be a boxed int.
		/// </summary>
		public IEnumerator SetLeaderUserCardId(long leaderUserCardId, Action<SetLeaderUserCardIdResponse> success)
		{
			return SetLeaderUserCardId(leaderUserCardId, success, null, null, null);
		}

		public IEnumerator SetLeaderUserCardId(
			long leaderUserCardId,
			Action<SetLeaderUserCardIdResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			ArrayList returnVals = GetDummySuccess( "SetLeaderUserCardId" );
			success(new SetLeaderUserCardIdResponse
				{ 
					Rescode = (int)returnVals[0],
					LeaderCardId = (int)returnVals[1]
				}
			);

			yield return null;
		}





		/// <summary>
		/// Takes an int id, unlike SetLeaderUserCardId's long, but reads the same two-slot layout
		/// under its own key, so the two calls can be given different canned data.
		/// </summary>
		public IEnumerator SetLeaderUserCardIdEx(int leaderCardId, Action<SetLeaderUserCardIdExResponse> success)
		{
			return SetLeaderUserCardIdEx(leaderCardId, success, null, null, null);
		}

		public IEnumerator SetLeaderUserCardIdEx(
			int leaderCardId,
			Action<SetLeaderUserCardIdExResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			ArrayList returnVals = GetDummySuccess( "SetLeaderUserCardIdEx" );
			success(new SetLeaderUserCardIdExResponse
				{ 
					Rescode = (int)returnVals[0],
					LeaderCardId = (int)returnVals[1]
				}
			);

			yield return null;
		}




		public IEnumerator SetIconCardId(int iconCardId, Action<SetIconCardIdResponse> success)
		{
			return SetIconCardId(iconCardId, success, null, null, null);
		}

		public IEnumerator SetIconCardId(
			int iconCardId,
			Action<SetIconCardIdResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Result code at 0 and icon card id at 1, both of which must be boxed ints.
			ArrayList returnVals = GetDummySuccess( "SetIconCardId" );
			success(new SetIconCardIdResponse
				{ 
					Rescode = (int)returnVals[0],
					IconCardId = (int)returnVals[1]
				}
			);

			yield return null;
		}




		/// <summary>
		/// As with SetLeaderUserCardId, a long argument pairs with an int SupportCardId read from
		/// position 1.
		/// </summary>
		public IEnumerator SetSupportUserCardId(long supportUserCardId, Action<SetSupportUserCardIdResponse> success)
		{
			return SetSupportUserCardId(supportUserCardId, success, null, null, null);
		}

		public IEnumerator SetSupportUserCardId(
			long supportUserCardId,
			Action<SetSupportUserCardIdResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			ArrayList returnVals = GetDummySuccess( "SetSupportUserCardId" );
			success(new SetSupportUserCardIdResponse
				{ 
					Rescode = (int)returnVals[0],
					SupportCardId = (int)returnVals[1]
				}
			);

			yield return null;
		}





		public IEnumerator GetGachaListEx(Action<GetGachaListExResponse> success)
		{
			return GetGachaListEx(success, null, null, null);
		}

		public IEnumerator GetGachaListEx(
			Action<GetGachaListExResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Six positions: result code, gacha list, gacha parts, friend point, URL list and shop
			// sale mode. Ints sit at 0, 3 and 5 and lists elsewhere. Inserting or reordering an
			// element in the canned data shifts every later cast and fails at the first type
			// mismatch.
			ArrayList returnVals = GetDummySuccess( "GetGachaListEx" );
			success(new GetGachaListExResponse
				{ 
					Rescode = (int)returnVals[0],
					GachaList = (List<LitJson.CalreTo.GachaListContainer>)returnVals[1],
					GachaParts = (List<LitJson.CalreTo.GachaPartsContainer>)returnVals[2],
					FriendPoint = (int)returnVals[3],
					UrlList = (List<LitJson.CalreTo.UrlContainer>)returnVals[4],
					ShopSaleMode = (int)returnVals[5]
				}
			);

			yield return null;
		}



		public IEnumerator GetGachaLineup(int gachaId, Action<GetGachaLineupResponse> success)
		{
			return GetGachaLineup(gachaId, success, null, null, null);
		}

		public IEnumerator GetGachaLineup(
			int gachaId,
			Action<GetGachaLineupResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Single slot: a list of master card containers at position 0, assigned to the field
			// named GachaList.
			ArrayList returnVals = GetDummySuccess( "GetGachaLineup" );
			success(new GetGachaLineupResponse
				{ 
					GachaList = (List<LitJson.CalreTo.MasterCardContainer>)returnVals[0]
				}
			);

			yield return null;
		}



		public IEnumerator GetGachaRecommendList(Action<GetGachaRecommendListResponse> success)
		{
			return GetGachaRecommendList(success, null, null, null);
		}

		public IEnumerator GetGachaRecommendList(
			Action<GetGachaRecommendListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Position 0 must be exactly a List<string>. An ArrayList or a string array there
			// fails the cast.
			ArrayList returnVals = GetDummySuccess( "GetGachaRecommendList" );
			success(new GetGachaRecommendListResponse
				{ 
					GachaRecommendUrlList = (List<string>)returnVals[0]
				}
			);

			yield return null;
		}




		public IEnumerator RunGacha(int gachaId, int amount, Action<RunGachaResponse> success)
		{
			return RunGacha(gachaId, amount, success, null, null, null);
		}

		public IEnumerator RunGacha(
			int gachaId,
			int amount,
			Action<RunGachaResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Eleven positions, 0 through 10: result code, drawn cards, user base, friend point,
			// gacha limit, three scratch panel lists at 5 to 7, a message string at 8, the next
			// scratch count at 9 and presents at 10. Ints sit at 0, 3, 4 and 9.
			ArrayList returnVals = GetDummySuccess( "RunGacha" );
			success(new RunGachaResponse
				{ 
					Rescode = (int)returnVals[0],
					GachaCardList = (List<LitJson.CalreTo.UserDetailCardContainer>)returnVals[1],
					UserBase = (List<LitJson.CalreTo.UserBaseContainer>)returnVals[2],
					FriendPoint = (int)returnVals[3],
					GachaLimit = (int)returnVals[4],
					ScratchPannelList = (List<LitJson.CalreTo.ScratchPannelContainer>)returnVals[5],
					ScratchedPannel = (List<LitJson.CalreTo.ScratchPannelContainer>)returnVals[6],
					ScratchCompItem = (List<LitJson.CalreTo.ScratchPannelContainer>)returnVals[7],
					ScratchCompMessage = (string)returnVals[8],
					NextScratchNum = (int)returnVals[9],
					PresentList = (List<LitJson.CalreTo.PresentContainer>)returnVals[10],
				}
			);

			yield return null;
		}




		public IEnumerator RunGachaEx(int gachaId, int amount, Action<RunGachaExResponse> success)
		{
			return RunGachaEx(gachaId, amount, success, null, null, null);
		}

		public IEnumerator RunGachaEx(
			int gachaId,
			int amount,
			Action<RunGachaExResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Eight positions. The first five match RunGacha, but presents move to 5 and the
			// scratch and step-up info take 6 and 7. Canned data built for RunGacha would
			// therefore fail here at index 5.
			ArrayList returnVals = GetDummySuccess( "RunGachaEx" );
			success(new RunGachaExResponse
				{ 
					Rescode = (int)returnVals[0],
					GachaCardList = (List<LitJson.CalreTo.UserDetailCardContainer>)returnVals[1],
					UserBase = (List<LitJson.CalreTo.UserBaseContainer>)returnVals[2],
					FriendPoint = (int)returnVals[3],
					GachaLimit = (int)returnVals[4],
					PresentList = (List<LitJson.CalreTo.PresentContainer>)returnVals[5],
					ScratchInfo = (List<LitJson.CalreTo.ScratchGachaContainer>)returnVals[6],
					StepupInfo = (List<LitJson.CalreTo.StepUpGachaContainer>)returnVals[7]
				}
			);

			yield return null;
		}




		public IEnumerator RunItemGacha(int itemId, int amount, Action<RunItemGachaResponse> success)
		{
			return RunItemGacha(itemId, amount, success, null, null, null);
		}

		public IEnumerator RunItemGacha(
			int itemId,
			int amount,
			Action<RunItemGachaResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Five positions: the same first four as RunGacha, then the user's item list at 4.
			ArrayList returnVals = GetDummySuccess( "RunItemGacha" );
			success(new RunItemGachaResponse
				{ 
					Rescode = (int)returnVals[0],
					GachaCardList = (List<LitJson.CalreTo.UserDetailCardContainer>)returnVals[1],
					UserBase = (List<LitJson.CalreTo.UserBaseContainer>)returnVals[2],
					FriendPoint = (int)returnVals[3],
					UserItemList = (List<LitJson.CalreTo.UserItemContainer>)returnVals[4]
				}
			);

			yield return null;
		}




		public IEnumerator GetFriendList(Action<GetFriendListResponse> success)
		{
			return GetFriendList(success, null, null, null);
		}

		public IEnumerator GetFriendList(
			Action<GetFriendListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Friend list at 0 and maximum friend count at 1, the latter a boxed int.
			ArrayList returnVals = GetDummySuccess( "GetFriendList" );
			success(new GetFriendListResponse
				{ 
					UserList = (List<LitJson.CalreTo.UserListContainer>)returnVals[0],
					NumFriendMax = (int)returnVals[1]
				}
			);

			yield return null;
		}





		public IEnumerator FriendDelete(string targetId, Action<FriendDeleteResponse> success)
		{
			return FriendDelete(targetId, success, null, null, null);
		}

		public IEnumerator FriendDelete(
			string targetId,
			Action<FriendDeleteResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Only a result code at position 0 is read, so the canned entry needs at least one
			// element. Any further elements are not looked at.
			ArrayList returnVals = GetDummySuccess( "FriendDelete" );
			success(new FriendDeleteResponse
				{ 
					Rescode = (int)returnVals[0]
				}
			);

			yield return null;
		}




		public IEnumerator FriendSearch(string dispId, Action<FriendSearchResponse> success)
		{
			return FriendSearch(dispId, success, null, null, null);
		}

		public IEnumerator FriendSearch(
			string dispId,
			Action<FriendSearchResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// The profile arrives at position 1 as a list of profile containers, not as a single
			// object.
			ArrayList returnVals = GetDummySuccess( "FriendSearch" );
			success(new FriendSearchResponse
				{ 
					Rescode = (int)returnVals[0],
					Profile = (List<LitJson.CalreTo.UserProfileContainer>)returnVals[1]
				}
			);

			yield return null;
		}



		/// <summary>
		/// The sequence of user ids is passed straight through to the full overload together with
		/// success.
		/// </summary>
		public IEnumerator FriendRequest(IEnumerable<string> toUserIds, Action<FriendRequestResponse> success)
		{
			return FriendRequest(toUserIds, success, null, null, null);
		}

		public IEnumerator FriendRequest(
			IEnumerable<string> toUserIds,
			Action<FriendRequestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			ArrayList returnVals = GetDummySuccess( "FriendRequest" );
			success(new FriendRequestResponse
				{ 
					Rescode = (int)returnVals[0]
				}
			);

			yield return null;
		}





		public IEnumerator GetFriendRequest(Action<GetFriendRequestResponse> success)
		{
			return GetFriendRequest(success, null, null, null);
		}

		public IEnumerator GetFriendRequest(
			Action<GetFriendRequestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Same one-slot layout as GetFriendTargetRequest, but under its own key, so the two
			// user lists can be given different canned contents.
			ArrayList returnVals = GetDummySuccess( "GetFriendRequest" );
			success(new GetFriendRequestResponse
				{ 
					UserList = (List<LitJson.CalreTo.UserListContainer>)returnVals[0]
				}
			);

			yield return null;
		}



		public IEnumerator GetFriendTargetRequest(Action<GetFriendTargetRequestResponse> success)
		{
			return GetFriendTargetRequest(success, null, null, null);
		}

		public IEnumerator GetFriendTargetRequest(
			Action<GetFriendTargetRequestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Reads a user list at position 0, using the same container type as GetFriendList and
			// GetFriendRequest.
			ArrayList returnVals = GetDummySuccess( "GetFriendTargetRequest" );
			success(new GetFriendTargetRequestResponse
				{ 
					UserList = (List<LitJson.CalreTo.UserListContainer>)returnVals[0]
				}
			);

			yield return null;
		}





		/// <summary>
		/// Both the target id and the boolean answer are forwarded in order, ahead of success.
		/// </summary>
		public IEnumerator AnswerFriendRequest(string targetId, bool answer, Action<AnswerFriendRequestResponse> success)
		{
			return AnswerFriendRequest(targetId, answer, success, null, null, null);
		}

		public IEnumerator AnswerFriendRequest(
			string targetId,
			bool answer,
			Action<AnswerFriendRequestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// As with FriendDelete and FriendRequest, the response carries only the result code
			// from position 0.
			ArrayList returnVals = GetDummySuccess( "AnswerFriendRequest" );
			success(new AnswerFriendRequestResponse
				{ 
					Rescode = (int)returnVals[0]
				}
			);

			yield return null;
		}





		public IEnumerator CancelFriendTargetRequest(string targetId, Action<CancelFriendTargetRequestResponse> success)
		{
			return CancelFriendTargetRequest(targetId, success, null, null, null);
		}

		public IEnumerator CancelFriendTargetRequest(
			string targetId,
			Action<CancelFriendTargetRequestResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Result code only, read from position 0 under this call's own key.
			ArrayList returnVals = GetDummySuccess( "CancelFriendTargetRequest" );
			success(new CancelFriendTargetRequestResponse
				{ 
					Rescode = (int)returnVals[0]
				}
			);

			yield return null;
		}





		public IEnumerator SendMessage(IEnumerable<string> targetIds, string message, Action<SendMessageResponse> success)
		{
			return SendMessage(targetIds, message, success, null, null, null);
		}

		public IEnumerator SendMessage(
			IEnumerable<string> targetIds,
			string message,
			Action<SendMessageResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Result code only. The targets and message text are not part of the response.
			ArrayList returnVals = GetDummySuccess( "SendMessage" );
			success(new SendMessageResponse
				{ 
					Rescode = (int)returnVals[0]
				}
			);

			yield return null;
		}





		public IEnumerator SendMessageToGuildMember(string message, Action<SendMessageToGuildMemberResponse> success)
		{
			return SendMessageToGuildMember(message, success, null, null, null);
		}

		public IEnumerator SendMessageToGuildMember(
			string message,
			Action<SendMessageToGuildMemberResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// LockTime and UnlockTime are cast to long, so positions 1 and 2 must hold boxed
			// longs. A boxed int there throws InvalidCastException even though int widens to long
			// in ordinary assignments.
			ArrayList returnVals = GetDummySuccess( "SendMessageToGuildMember" );
			success(new SendMessageToGuildMemberResponse
				{ 
					Rescode = (int)returnVals[0],
					LockTime = (long)returnVals[1],
					UnlockTime = (long)returnVals[2]
				}
			);

			yield return null;
		}




		public IEnumerator GetMessage(string targetId, int pageNum, string type, Action<GetMessageResponse> success)
		{
			return GetMessage(targetId, pageNum, type, success, null, null, null);
		}

		public IEnumerator GetMessage(
			string targetId,
			int pageNum,
			string type,
			Action<GetMessageResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Hasnext at position 1 is cast to int, not bool, so the canned value must be a boxed
			// int such as 0 or 1.
			ArrayList returnVals = GetDummySuccess( "GetMessage" );
			success(new GetMessageResponse
				{ 
					Messagelist = (List<LitJson.CalreTo.MessageContainer>)returnVals[0],
					Hasnext = (int)returnVals[1]
				}
			);

			yield return null;
		}




		/// <summary>
		/// Forwards all four request values in declaration order, followed by success and three
		/// nulls.
		/// </summary>
		public IEnumerator DeleteMessage(
			string messageId,
			string targetId,
			int pageNum,
			string type,
			Action<DeleteMessageResponse> success)
		{
			return DeleteMessage(messageId, targetId, pageNum, type, success, null, null, null);
		}

		public IEnumerator DeleteMessage(
			string messageId,
			string targetId,
			int pageNum,
			string type,
			Action<DeleteMessageResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Result code at 0 and a message list at 1, the same container type that GetMessage
			// returns at position 0.
			ArrayList returnVals = GetDummySuccess( "DeleteMessage" );
			success(new DeleteMessageResponse
				{ 
					Rescode = (int)returnVals[0],
					Messagelist = (List<LitJson.CalreTo.MessageContainer>)returnVals[1]
				}
			);

			yield return null;
		}



		public IEnumerator ReadMessage(string messageId, Action<ReadMessageResponse> success)
		{
			return ReadMessage(messageId, success, null, null, null);
		}

		public IEnumerator ReadMessage(
			string messageId,
			Action<ReadMessageResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Result code only, read from position 0.
			ArrayList returnVals = GetDummySuccess( "ReadMessage" );
			success(new ReadMessageResponse
				{ 
					Rescode = (int)returnVals[0]
				}
			);

			yield return null;
		}





		public IEnumerator GetPresentList(Action<GetPresentListResponse> success)
		{
			return GetPresentList(success, null, null, null);
		}

		public IEnumerator GetPresentList(
			Action<GetPresentListResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Single slot: the present list at position 0, the same container type RunGacha reads
			// at index 10.
			ArrayList returnVals = GetDummySuccess( "GetPresentList" );
			success(new GetPresentListResponse
				{ 
					PresentList = (List<LitJson.CalreTo.PresentContainer>)returnVals[0]
				}
			);

			yield return null;
		}






		public IEnumerator ReceivePresent(IEnumerable<string> targetIds, Action<ReceivePresentResponse> success)
		{
			return ReceivePresent(targetIds, success, null, null, null);
		}

		public IEnumerator ReceivePresent(
			IEnumerable<string> targetIds,
			Action<ReceivePresentResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// ReceivePresent, ReceivePresentAll and ReceivePresentMulti all read result code,
			// received contents, remaining presents and user base at positions 0 to 3, each under
			// its own key.
			ArrayList returnVals = GetDummySuccess( "ReceivePresent" );
			success(new ReceivePresentResponse
				{ 
					Rescode = (int)returnVals[0],
					RecvList = (List<LitJson.CalreTo.ReceiveContentsResultContainer>)returnVals[1],
					PresentList = (List<LitJson.CalreTo.PresentContainer>)returnVals[2],
					UserBase = (List<LitJson.CalreTo.UserBaseContainer>)returnVals[3]
				}
			);

			yield return null;
		}




		public IEnumerator ReceivePresentAll(Action<ReceivePresentAllResponse> success)
		{
			return ReceivePresentAll(success, null, null, null);
		}

		public IEnumerator ReceivePresentAll(
			Action<ReceivePresentAllResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Same four-slot layout as ReceivePresent. Only the key passed to GetDummySuccess
			// differs.
			ArrayList returnVals = GetDummySuccess( "ReceivePresentAll" );
			success(new ReceivePresentAllResponse
				{ 
					Rescode = (int)returnVals[0],
					RecvList = (List<LitJson.CalreTo.ReceiveContentsResultContainer>)returnVals[1],
					PresentList = (List<LitJson.CalreTo.PresentContainer>)returnVals[2],
					UserBase = (List<LitJson.CalreTo.UserBaseContainer>)returnVals[3]
				}
			);

			yield return null;
		}



		/// <summary>
		/// Both int arguments are forwarded in order. isRecvCard is an int, not a bool.
		/// </summary>
		public IEnumerator ReceivePresentMulti(int numRecv, int isRecvCard, Action<ReceivePresentMultiResponse> success)
		{
			return ReceivePresentMulti(numRecv, isRecvCard, success, null, null, null);
		}

		public IEnumerator ReceivePresentMulti(
			int numRecv,
			int isRecvCard,
			Action<ReceivePresentMultiResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Four slots as in ReceivePresent, with result code first and user base last.
			ArrayList returnVals = GetDummySuccess( "ReceivePresentMulti" );
			success(new ReceivePresentMultiResponse
				{ 
					Rescode = (int)returnVals[0],
					RecvList = (List<LitJson.CalreTo.ReceiveContentsResultContainer>)returnVals[1],
					PresentList = (List<LitJson.CalreTo.PresentContainer>)returnVals[2],
					UserBase = (List<LitJson.CalreTo.UserBaseContainer>)returnVals[3]
				}
			);

			yield return null;
		}




		public IEnumerator PayoutCard(
			IEnumerable<string> userCardIds,
			Action<PayoutCardResponse> success
			)
		{
			return PayoutCard(userCardIds, success, null, null, null);
		}

		public IEnumerator PayoutCard(
			IEnumerable<string> userCardIds,
			Action<PayoutCardResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			)
		{
			if (HandleError(error))
			{
				yield return null;
				yield break;
			}

			// Money at position 1 must be a boxed int. The card and deck lists at 2 and 3 use the
			// same container types as GetUserCardList, one position later than there because the
			// result code comes first.
			ArrayList returnVals = GetDummySuccess( "PayoutCard" );
			success(new PayoutCardResponse
				{ 
					Rescode = (int)returnVals[0],
					Money = (int)returnVals[1],
					UserCardList = (List<LitJson.CalreTo.UserDetailCardContainer>)returnVals[2],
					UserDeckList = (List<LitJson.CalreTo.UserDeckContainer>)returnVals[3]
				}
			);

			yield return null;
		}




	}
}
