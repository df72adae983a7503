/*
 * Each class is the payload of one RPC method. RequestCreator.Create upper-cases the first letter
 * of the method name and appends "RequestValue", so "runGacha" yields RunGachaRequestValue. A
 * class renamed away from that pattern makes Create throw, because GetType is called with
 * throwOnError true. The same upper-cased name is the route DoRequest posts to.
 */
using System.Collections.Generic;

namespace CalreTo.SummonRoad
{
	// The request values of Connecter.ProfileGachaFriendMessage.cs, made by requestCreator.Create("<method>") and sent by
	// DoRequest as JSON with these field names (Connecter.Transport.cs).

	public class SetUserNameRequestValue
	{
		public string name;
	}

	public class SetUserProfileRequestValue
	{
		public string profile;
	}

	public class SetLeaderUserCardIdRequestValue
	{
		public long leaderUserCardId;
	}

	public class SetLeaderUserCardIdExRequestValue
	{
		public string leaderCardIdEx;
	}

	public class SetIconCardIdRequestValue
	{
		public int iconCardId;
	}

	public class SetSupportUserCardIdRequestValue
	{
		public long supportUserCardId;
	}

	/// <summary>
	/// Classes with no fields still have to exist for Create to find them, and JsonMapper
	/// serializes them to an empty JSON object.
	/// </summary>
	public class GetGachaListExRequestValue
	{
	}

	public class GetGachaLineupRequestValue
	{
		public int gachaId;
	}

	public class GetGachaRecommendListRequestValue
	{
	}

	public class RunGachaRequestValue
	{
		public int gachaId;
		public int amount;
	}

	public class RunGachaExRequestValue
	{
		public int gachaId;
		public int amount;
	}

	public class RunItemGachaRequestValue
	{
		public int itemId;
		public int amount;
	}

	public class GetFriendListRequestValue
	{
	}

	public class FriendDeleteRequestValue
	{
		public string targetId;
	}

	public class FriendSearchRequestValue
	{
		public string dispId;
	}

	public class FriendRequestRequestValue
	{
		/// <summary>
		/// List fields go out as JSON arrays of strings, one entry per id.
		/// </summary>
		public List<string> toUserIds;
	}

	public class GetFriendRequestRequestValue
	{
	}

	public class GetFriendTargetRequestRequestValue
	{
	}

	public class AnswerFriendRequestRequestValue
	{
		public string targetId;
		public int answer;
	}

	public class CancelFriendTargetRequestRequestValue
	{
		public string targetId;
	}

	public class SendMessageRequestValue
	{
		public List<string> targetIds;
		public string message;
	}

	public class SendMessageToGuildMemberRequestValue
	{
		public string message;
	}

	public class GetMessageRequestValue
	{
		public string targetId;
		public int pageNum;
		public string type;
	}

	public class DeleteMessageRequestValue
	{
		public string messageId;
		public string targetId;
		public int pageNum;
		public string type;
	}

	public class ReadMessageRequestValue
	{
		public string messageId;
	}

	public class GetPresentListRequestValue
	{
	}

	public class ReceivePresentRequestValue
	{
		public List<string> userPresentIds;
	}

	public class ReceivePresentAllRequestValue
	{
	}

	public class ReceivePresentMultiRequestValue
	{
		/// <summary>
		/// Both are plain ints, isRecvCard included, so it is serialized as a number, not as a JSON
		/// boolean.
		/// </summary>
		public int numRecv;
		public int isRecvCard;
	}

	public class PayoutCardRequestValue
	{
		public List<string> userCardIds;
	}

	public class UpdateCardLockRequestValue
	{
		public string usercardId;
		public int lockflag;
	}

	public class CompositionCardRequestValue
	{
		public string userCardId;
		/// <summary>
		/// money is a string, so it is sent as a JSON string even where it holds digits.
		/// </summary>
		public string money;
	}

	public class CompositionCardExRequestValue
	{
		public string userCardId;
		public string money;
		public int beforeLv;
		public int afterLv;
	}
}
