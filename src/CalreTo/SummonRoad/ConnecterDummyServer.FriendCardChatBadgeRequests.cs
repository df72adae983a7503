/*
 * Models the request side of a dummy server's card, badge, friend, chat, message, present, shop,
 * gacha and campaign calls as small classes nested in the partial ConnecterDummyServer class. Each
 * class carries its call's parameters as settable properties, plus a Success callback typed to its
 * matching response and an Error handler, as its IDummyRequest<TResponse> implementation
 * specifies. ToString is how each class is turned into text: it pastes hard-coded snake_case keys
 * onto JsonExtensions.ToJson output and joins the pairs into one brace-wrapped object in a fixed
 * order. Parameterless requests render as "{}", and sequence properties become bracketed arrays
 * built element by element.
 */
using System;
using System.Linq;

using System.Collections.Generic;
using UnityEngine;

namespace CalreTo.SummonRoad
{
	public partial class ConnecterDummyServer
	{
		/// <summary>
		/// Gacha request keyed by gacha ID and draw count; both are plain ints, so an unset request
		/// still renders both keys with their default value of zero.
		/// </summary>
		public class RunGachaExRequest : IDummyRequest<RunGachaExResponse>
		{
			/// <summary>
			///  ガチャID
			/// </summary>
			public int GachaId
			{
				get;
				set;
			}
			/// <summary>
			///  ガチャ回数
			/// </summary>
			public int Amount
			{
				get;
				set;
			}
			
			/// <summary>
			/// Success and Error travel with the request so the caller's continuation stays bound
			/// to this specific call; nothing in this file invokes either of them.
			/// </summary>
			public Action<RunGachaExResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			/// <summary>
			/// Every ToString in this file uses the same pattern, so this one explains them all:
			/// one "key":value string per property, joined by commas and wrapped in braces. With
			/// ToJson rendering 3 and 10 as their digits, GachaId 3 and Amount 10 give
			/// {"gacha_id":3,"amount":10}.
			/// </summary>
			public override string ToString()
			{
				// Keys are string literals rather than derived from the property names. Renaming a
				// property therefore leaves the emitted key unchanged, and each new property needs
				// its own entry here or it is silently left out.
				var keyValues = new string[]
				{
					"\"gacha_id\":" + JsonExtensions.ToJson(this.GachaId),
					"\"amount\":" + JsonExtensions.ToJson(this.Amount),
				};

				// string.Join over an empty array returns an empty string, which is why the
				// parameterless requests below still produce the well-formed text "{}".
				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Shares the "amount" key with RunGachaExRequest, but keys the draw on an int item ID
		/// instead of a gacha ID.
		/// </summary>
		public class RunItemGachaRequest : IDummyRequest<RunItemGachaResponse>
		{
			/// <summary>
			///  アイテムID
			/// </summary>
			public int ItemId
			{
				get;
				set;
			}
			/// <summary>
			///  ガチャ回数
			/// </summary>
			public int Amount
			{
				get;
				set;
			}
			
			public Action<RunItemGachaResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"item_id\":" + JsonExtensions.ToJson(this.ItemId),
					"\"amount\":" + JsonExtensions.ToJson(this.Amount),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Carries no parameters, so its ToString always returns "{}" and only the callbacks vary
		/// between instances.
		/// </summary>
		public class GetFriendListRequest : IDummyRequest<GetFriendListResponse>
		{
			
			public Action<GetFriendListResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// TargetId is a string, so it goes through ToJson's string handling rather than a numeric
		/// cast like the long IDs further down.
		/// </summary>
		public class FriendDeleteRequest : IDummyRequest<FriendDeleteResponse>
		{
			/// <summary>
			///  user ID
			/// </summary>
			public string TargetId
			{
				get;
				set;
			}
			
			public Action<FriendDeleteResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"target_id\":" + JsonExtensions.ToJson(this.TargetId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Searches by the display ID, a string that is kept distinct from the user ID used in
		/// TargetId properties elsewhere.
		/// </summary>
		public class FriendSearchRequest : IDummyRequest<FriendSearchResponse>
		{
			/// <summary>
			///  ディスプレイユーザーID
			/// </summary>
			public string DispId
			{
				get;
				set;
			}
			
			public Action<FriendSearchResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"disp_id\":" + JsonExtensions.ToJson(this.DispId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// The only property is a sequence, so the single key holds an array rather than a scalar.
		/// </summary>
		public class FriendRequestRequest : IDummyRequest<FriendRequestResponse>
		{
			/// <summary>
			///  リクエスト送信先
			/// </summary>
			public IEnumerable<string> ToUserIds
			{
				get;
				set;
			}
			
			public Action<FriendRequestResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// Each ID is rendered with ToJson separately and the results are comma-joined
				// inside literal brackets. Two IDs a and b give [ToJson(a),ToJson(b)], and an
				// empty sequence gives []. Select on a null ToUserIds throws
				// ArgumentNullException, so the property must be assigned before ToString runs.
				var keyValues = new string[]
				{
					"\"to_user_ids\":[" + string.Join(",", this.ToUserIds.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]",
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Parameterless like GetFriendListRequest; it differs only in the response type its
		/// Success callback receives.
		/// </summary>
		public class GetFriendRequestRequest : IDummyRequest<GetFriendRequestResponse>
		{
			
			public Action<GetFriendRequestResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Also parameterless; its output "{}" cannot be told apart from the other empty requests,
		/// so the class type alone identifies the call.
		/// </summary>
		public class GetFriendTargetRequestRequest : IDummyRequest<GetFriendTargetRequestResponse>
		{
			
			public Action<GetFriendTargetRequestResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Pairs the requesting user's ID with a bool answer, which ToJson renders as a JSON
		/// boolean rather than a 0/1 int.
		/// </summary>
		public class AnswerFriendRequestRequest : IDummyRequest<AnswerFriendRequestResponse>
		{
			/// <summary>
			///  user ID
			/// </summary>
			public string TargetId
			{
				get;
				set;
			}
			/// <summary>
			///  承認
			/// </summary>
			public bool Answer
			{
				get;
				set;
			}
			
			public Action<AnswerFriendRequestResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// The target_id entry comes before answer because the keys are emitted in array
				// order, not alphabetically.
				var keyValues = new string[]
				{
					"\"target_id\":" + JsonExtensions.ToJson(this.TargetId),
					"\"answer\":" + JsonExtensions.ToJson(this.Answer),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Takes the same single target_id shape as FriendDeleteRequest; only the class and its
		/// response type differ.
		/// </summary>
		public class CancelFriendTargetRequestRequest : IDummyRequest<CancelFriendTargetRequestResponse>
		{
			/// <summary>
			///  user ID
			/// </summary>
			public string TargetId
			{
				get;
				set;
			}
			
			public Action<CancelFriendTargetRequestResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"target_id\":" + JsonExtensions.ToJson(this.TargetId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Combines a recipient array with one message string, so a single request fans the same
		/// text out to every listed ID.
		/// </summary>
		public class SendMessageRequest : IDummyRequest<SendMessageResponse>
		{
			/// <summary>
			///  送信相手UID
			/// </summary>
			public IEnumerable<string> TargetIds
			{
				get;
				set;
			}
			/// <summary>
			///  メッセージ内容
			/// </summary>
			public string Message
			{
				get;
				set;
			}
			
			public Action<SendMessageResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// TargetIds is enumerated once, inside this expression. An empty sequence still
				// yields "target_ids":[] alongside the message.
				var keyValues = new string[]
				{
					"\"target_ids\":[" + string.Join(",", this.TargetIds.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]",
					"\"message\":" + JsonExtensions.ToJson(this.Message),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Carries only the message, with no recipient field in the payload at all.
		/// </summary>
		public class SendMessageToGuildMemberRequest : IDummyRequest<SendMessageToGuildMemberResponse>
		{
			/// <summary>
			///  メッセージ内容
			/// </summary>
			public string Message
			{
				get;
				set;
			}
			
			public Action<SendMessageToGuildMemberResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"message\":" + JsonExtensions.ToJson(this.Message),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Pages through messages for one target. PageNum and Type are always sent, even when left
		/// at their defaults of 0 and null.
		/// </summary>
		public class GetMessageRequest : IDummyRequest<GetMessageResponse>
		{
			/// <summary>
			///  送信先
			/// </summary>
			public string TargetId
			{
				get;
				set;
			}
			/// <summary>
			///  0始まり
			/// </summary>
			public int PageNum
			{
				get;
				set;
			}
			/// <summary>
			///  all reward system news
			/// </summary>
			public string Type
			{
				// Type is a free string; the values the summary lists are not checked anywhere in
				// this class.
				get;
				set;
			}
			
			public Action<GetMessageResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"target_id\":" + JsonExtensions.ToJson(this.TargetId),
					"\"page_num\":" + JsonExtensions.ToJson(this.PageNum),
					"\"type\":" + JsonExtensions.ToJson(this.Type),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Repeats GetMessageRequest's target, page and type fields after the message ID, so one
		/// call can both delete a message and describe the page to return.
		/// </summary>
		public class DeleteMessageRequest : IDummyRequest<DeleteMessageResponse>
		{
			/// <summary>
			///  メッセージID
			/// </summary>
			public string MessageId
			{
				get;
				set;
			}
			/// <summary>
			///  送信先
			/// </summary>
			public string TargetId
			{
				get;
				set;
			}
			/// <summary>
			///  0始まり
			/// </summary>
			public int PageNum
			{
				get;
				set;
			}
			/// <summary>
			///  all reward system news
			/// </summary>
			public string Type
			{
				get;
				set;
			}
			
			public Action<DeleteMessageResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// message_id comes first, then the same three keys in the same order as
				// GetMessageRequest.
				var keyValues = new string[]
				{
					"\"message_id\":" + JsonExtensions.ToJson(this.MessageId),
					"\"target_id\":" + JsonExtensions.ToJson(this.TargetId),
					"\"page_num\":" + JsonExtensions.ToJson(this.PageNum),
					"\"type\":" + JsonExtensions.ToJson(this.Type),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Identifies the message by its string ID alone.
		/// </summary>
		public class ReadMessageRequest : IDummyRequest<ReadMessageResponse>
		{
			/// <summary>
			///  メッセージID
			/// </summary>
			public string MessageId
			{
				get;
				set;
			}
			
			public Action<ReadMessageResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"message_id\":" + JsonExtensions.ToJson(this.MessageId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Parameterless list request; its ToString is always "{}".
		/// </summary>
		public class GetPresentListRequest : IDummyRequest<GetPresentListResponse>
		{
			
			public Action<GetPresentListResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Receives specific presents by ID. The array handling is the same as in
		/// FriendRequestRequest, including the exception when TargetIds is null.
		/// </summary>
		public class ReceivePresentRequest : IDummyRequest<ReceivePresentResponse>
		{
			/// <summary>
			///  プレゼント取得対象ID
			/// </summary>
			public IEnumerable<string> TargetIds
			{
				get;
				set;
			}
			
			public Action<ReceivePresentResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"target_ids\":[" + string.Join(",", this.TargetIds.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]",
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Parameterless: with nothing to select, the whole target set is left to the response
		/// side.
		/// </summary>
		public class ReceivePresentAllRequest : IDummyRequest<ReceivePresentAllResponse>
		{
			
			public Action<ReceivePresentAllResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Both fields are ints; the summaries give NumRecv as a count and IsRecvCard as a 0/1 flag
		/// rather than a bool.
		/// </summary>
		public class ReceivePresentMultiRequest : IDummyRequest<ReceivePresentMultiResponse>
		{
			/// <summary>
			///  受け取る件数（1ページ表示件数と同じ）
			/// </summary>
			public int NumRecv
			{
				get;
				set;
			}
			/// <summary>
			///  1:カード受取不可
			/// </summary>
			public int IsRecvCard
			{
				// Declared as int rather than bool, so ToJson emits a number here and not
				// true/false.
				get;
				set;
			}
			
			public Action<ReceivePresentMultiResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"num_recv\":" + JsonExtensions.ToJson(this.NumRecv),
					"\"is_recv_card\":" + JsonExtensions.ToJson(this.IsRecvCard),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Card IDs are strings in this sequence, even though UpdateDeckRequest and
		/// EquipBadgeRequest type a user card ID as long.
		/// </summary>
		public class PayoutCardRequest : IDummyRequest<PayoutCardResponse>
		{
			/// <summary>
			///  指定したユーザーカード
			/// </summary>
			public IEnumerable<string> UserCardIds
			{
				get;
				set;
			}
			
			public Action<PayoutCardResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"user_card_ids\":[" + string.Join(",", this.UserCardIds.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]",
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// The key is "usercard_id", without the underscore the other card requests use; it follows
		/// the UsercardId spelling, which matters if the key is ever normalised.
		/// </summary>
		public class UpdateCardLockRequest : IDummyRequest<UpdateCardLockResponse>
		{
			/// <summary>
			///  変更ユーザーカードID
			/// </summary>
			public string UsercardId
			{
				get;
				set;
			}
			/// <summary>
			///  0：ロック解除 1:ロック中
			/// </summary>
			public int Lockflag
			{
				// Lockflag is an int flag with the two values given in its summary; no range check
				// stops other ints from being sent.
				get;
				set;
			}
			
			public Action<UpdateCardLockResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"usercard_id\":" + JsonExtensions.ToJson(this.UsercardId),
					"\"lockflag\":" + JsonExtensions.ToJson(this.Lockflag),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Money is a string rather than a number, so ToJson renders it as string text.
		/// </summary>
		public class CompositionCardRequest : IDummyRequest<CompositionCardResponse>
		{
			/// <summary>
			///  合成ベースカードユーザーID
			/// </summary>
			public string UserCardId
			{
				get;
				set;
			}
			/// <summary>
			/// Money has no summary; its emitted key is "money".
			/// </summary>
			public string Money
			{
				get;
				set;
			}
			
			public Action<CompositionCardResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"user_card_id\":" + JsonExtensions.ToJson(this.UserCardId),
					"\"money\":" + JsonExtensions.ToJson(this.Money),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Adds before and after levels to the CompositionCardRequest fields; the two levels are
		/// sent exactly as set, with no check that AfterLv exceeds BeforeLv.
		/// </summary>
		public class CompositionCardExRequest : IDummyRequest<CompositionCardExResponse>
		{
			/// <summary>
			///  消費して強化を行うカード
			/// </summary>
			public string UserCardId
			{
				get;
				set;
			}
			public string Money
			{
				get;
				set;
			}
			/// <summary>
			///  強化前のカードレベル
			/// </summary>
			public int BeforeLv
			{
				get;
				set;
			}
			/// <summary>
			///  強化後のカードレベル
			/// </summary>
			public int AfterLv
			{
				get;
				set;
			}
			
			public Action<CompositionCardExResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// Keys follow the declaration order: card, money, then the two levels.
				var keyValues = new string[]
				{
					"\"user_card_id\":" + JsonExtensions.ToJson(this.UserCardId),
					"\"money\":" + JsonExtensions.ToJson(this.Money),
					"\"before_lv\":" + JsonExtensions.ToJson(this.BeforeLv),
					"\"after_lv\":" + JsonExtensions.ToJson(this.AfterLv),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Sends only the card ID, here as a string.
		/// </summary>
		public class GetEvolutionInfoRequest : IDummyRequest<GetEvolutionInfoResponse>
		{
			/// <summary>
			///  ユーザーカードID
			/// </summary>
			public string UserCardId
			{
				get;
				set;
			}
			
			public Action<GetEvolutionInfoResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"user_card_id\":" + JsonExtensions.ToJson(this.UserCardId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Shares the single user_card_id string shape of GetEvolutionInfoRequest.
		/// </summary>
		public class EvolutionCardRequest : IDummyRequest<EvolutionCardResponse>
		{
			/// <summary>
			///  ユーザーカードID
			/// </summary>
			public string UserCardId
			{
				get;
				set;
			}
			
			public Action<EvolutionCardResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"user_card_id\":" + JsonExtensions.ToJson(this.UserCardId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// UserCardId is a long here, unlike the string card IDs in the card requests above.
		/// </summary>
		public class UpdateDeckRequest : IDummyRequest<UpdateDeckResponse>
		{
			/// <summary>
			///  ユーザーカードID
			/// </summary>
			public long UserCardId
			{
				get;
				set;
			}
			/// <summary>
			///  編成ID
			/// </summary>
			public int DeckId
			{
				get;
				set;
			}
			/// <summary>
			///  配置項目ID（0は未配置）
			/// </summary>
			public int Pos
			{
				get;
				set;
			}
			
			public Action<UpdateDeckResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// The long is cast to double before ToJson. Doubles hold integers exactly only up
				// to 2^53, so an ID such as 9007199254740993 would become 9007199254740992. The
				// same cast appears for every long in this file.
				var keyValues = new string[]
				{
					"\"user_card_id\":" + JsonExtensions.ToJson((double)this.UserCardId),
					"\"deck_id\":" + JsonExtensions.ToJson(this.DeckId),
					"\"pos\":" + JsonExtensions.ToJson(this.Pos),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Parameterless; its ToString is always "{}".
		/// </summary>
		public class ExtendCardMaxRequest : IDummyRequest<ExtendCardMaxResponse>
		{
			
			public Action<ExtendCardMaxResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Carries nine fields, all always sent. The four Icon bools go out as JSON booleans
		/// whether or not ChatGetType selects a search.
		/// </summary>
		public class GetChatRoomRequest : IDummyRequest<GetChatRoomResponse>
		{
			/// <summary>
			///  取得タイプ 0:取得 1:検索
			/// </summary>
			public int ChatGetType
			{
				get;
				set;
			}
			/// <summary>
			///  会話タイトル検索キーワード
			/// </summary>
			public string Keyword
			{
				get;
				set;
			}
			/// <summary>
			///  会話タイトル検索項目
			/// </summary>
			public string RoomId
			{
				get;
				set;
			}
			/// <summary>
			///  検索開始位置
			/// </summary>
			public int Offset
			{
				get;
				set;
			}
			/// <summary>
			///  取得上限件数（100件）
			/// </summary>
			public int Limit
			{
				// The limit in the summary is not enforced here; any int set on Limit is sent as
				// is.
				get;
				set;
			}
			/// <summary>
			///  会話表示－検索に含める
			/// </summary>
			public bool IconTalk
			{
				get;
				set;
			}
			/// <summary>
			///  フレンドの会話に含める
			/// </summary>
			public bool IconFriend
			{
				get;
				set;
			}
			/// <summary>
			/// IconQuestion and IconRequest have no summaries; they are sent as "icon_question" and
			/// "icon_request".
			/// </summary>
			public bool IconQuestion
			{
				get;
				set;
			}
			public bool IconRequest
			{
				get;
				set;
			}
			
			public Action<GetChatRoomResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// Keys are emitted in declaration order, with the four icon flags last.
				var keyValues = new string[]
				{
					"\"chat_get_type\":" + JsonExtensions.ToJson(this.ChatGetType),
					"\"keyword\":" + JsonExtensions.ToJson(this.Keyword),
					"\"room_id\":" + JsonExtensions.ToJson(this.RoomId),
					"\"offset\":" + JsonExtensions.ToJson(this.Offset),
					"\"limit\":" + JsonExtensions.ToJson(this.Limit),
					"\"icon_talk\":" + JsonExtensions.ToJson(this.IconTalk),
					"\"icon_friend\":" + JsonExtensions.ToJson(this.IconFriend),
					"\"icon_question\":" + JsonExtensions.ToJson(this.IconQuestion),
					"\"icon_request\":" + JsonExtensions.ToJson(this.IconRequest),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// ChatId is a long, so it goes through the double cast described at UpdateDeckRequest.
		/// </summary>
		public class GetChatListRequest : IDummyRequest<GetChatListResponse>
		{
			/// <summary>
			/// ChatType has no summary; its key is "chat_type".
			/// </summary>
			public int ChatType
			{
				get;
				set;
			}
			/// <summary>
			///  取得タイプ 0:取得 1:検索 2:新規 3:追加 4:削除
			/// </summary>
			public int ChatGetType
			{
				get;
				set;
			}
			/// <summary>
			///  会話識別
			/// </summary>
			public long ChatId
			{
				get;
				set;
			}
			/// <summary>
			///  ルーム識別
			/// </summary>
			public string RoomId
			{
				get;
				set;
			}
			/// <summary>
			///  検索開始位置
			/// </summary>
			public int Offset
			{
				get;
				set;
			}
			/// <summary>
			///  取得上限件数（100件）
			/// </summary>
			public int Limit
			{
				get;
				set;
			}
			
			public Action<GetChatListResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// chat_id is the only field here cast to double; the int fields go to ToJson
				// directly.
				var keyValues = new string[]
				{
					"\"chat_type\":" + JsonExtensions.ToJson(this.ChatType),
					"\"chat_get_type\":" + JsonExtensions.ToJson(this.ChatGetType),
					"\"chat_id\":" + JsonExtensions.ToJson((double)this.ChatId),
					"\"room_id\":" + JsonExtensions.ToJson(this.RoomId),
					"\"offset\":" + JsonExtensions.ToJson(this.Offset),
					"\"limit\":" + JsonExtensions.ToJson(this.Limit),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Sends Offset and Limit alongside the message, so the same call also carries paging
		/// values.
		/// </summary>
		public class SendChatRequest : IDummyRequest<SendChatResponse>
		{
			/// <summary>
			///  メッセージ登録タイプ 0:通常 1:募集
			/// </summary>
			public int ChatType
			{
				get;
				set;
			}
			/// <summary>
			///  ルーム識別
			/// </summary>
			public string RoomId
			{
				get;
				set;
			}
			/// <summary>
			///  検索開始位置
			/// </summary>
			public int Offset
			{
				get;
				set;
			}
			/// <summary>
			///  取得上限件数（100件）
			/// </summary>
			public int Limit
			{
				get;
				set;
			}
			/// <summary>
			///  会話内容
			/// </summary>
			public string Message
			{
				get;
				set;
			}
			
			public Action<SendChatResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// Message is emitted last, after the paging values.
				var keyValues = new string[]
				{
					"\"chat_type\":" + JsonExtensions.ToJson(this.ChatType),
					"\"room_id\":" + JsonExtensions.ToJson(this.RoomId),
					"\"offset\":" + JsonExtensions.ToJson(this.Offset),
					"\"limit\":" + JsonExtensions.ToJson(this.Limit),
					"\"message\":" + JsonExtensions.ToJson(this.Message),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Name, Info and Type are sent as given; Type is an int code.
		/// </summary>
		public class CreateChatRoomRequest : IDummyRequest<CreateChatRoomResponse>
		{
			/// <summary>
			///  新規トーク名称
			/// </summary>
			public string Name
			{
				get;
				set;
			}
			/// <summary>
			///  新規トーク情報
			/// </summary>
			public string Info
			{
				get;
				set;
			}
			/// <summary>
			///  新規トークタイプ
			/// </summary>
			public int Type
			{
				get;
				set;
			}
			
			public Action<CreateChatRoomResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"name\":" + JsonExtensions.ToJson(this.Name),
					"\"info\":" + JsonExtensions.ToJson(this.Info),
					"\"type\":" + JsonExtensions.ToJson(this.Type),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Mirrors CreateChatRoomRequest with room_id put in front to identify the room being
		/// changed.
		/// </summary>
		public class UpdateChatRoomRequest : IDummyRequest<UpdateChatRoomResponse>
		{
			/// <summary>
			///  ルーム識別
			/// </summary>
			public string RoomId
			{
				get;
				set;
			}
			/// <summary>
			///  タイトル名称
			/// </summary>
			public string Name
			{
				get;
				set;
			}
			/// <summary>
			///  タイトル情報
			/// </summary>
			public string Info
			{
				get;
				set;
			}
			/// <summary>
			///  タイトルタイプ
			/// </summary>
			public int Type
			{
				get;
				set;
			}
			
			public Action<UpdateChatRoomResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"room_id\":" + JsonExtensions.ToJson(this.RoomId),
					"\"name\":" + JsonExtensions.ToJson(this.Name),
					"\"info\":" + JsonExtensions.ToJson(this.Info),
					"\"type\":" + JsonExtensions.ToJson(this.Type),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Identifies the room by its string ID only.
		/// </summary>
		public class DeleteChatRoomRequest : IDummyRequest<DeleteChatRoomResponse>
		{
			/// <summary>
			///  ルーム識別
			/// </summary>
			public string RoomId
			{
				get;
				set;
			}
			
			public Action<DeleteChatRoomResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"room_id\":" + JsonExtensions.ToJson(this.RoomId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Two independent bools, each emitted as a JSON boolean, so both, either or neither may be
		/// true.
		/// </summary>
		public class GetChatBalloonRequest : IDummyRequest<GetChatBalloonResponse>
		{
			/// <summary>
			///  クラン
			/// </summary>
			public bool Clan
			{
				get;
				set;
			}
			/// <summary>
			///  ルーム
			/// </summary>
			public bool Room
			{
				get;
				set;
			}
			
			public Action<GetChatBalloonResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"clan\":" + JsonExtensions.ToJson(this.Clan),
					"\"room\":" + JsonExtensions.ToJson(this.Room),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Parameterless; its ToString is always "{}".
		/// </summary>
		public class GetUserItemListRequest : IDummyRequest<GetUserItemListResponse>
		{
			
			public Action<GetUserItemListResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// ItemId is a string here, while RunItemGachaRequest types its ItemId as int, so the two
		/// serialize differently.
		/// </summary>
		public class UseAwakeItemRequest : IDummyRequest<UseAwakeItemResponse>
		{
			/// <summary>
			///  アイテムID
			/// </summary>
			public string ItemId
			{
				get;
				set;
			}
			/// <summary>
			///  適用対象ユーザーカードID
			/// </summary>
			public string UserCardId
			{
				get;
				set;
			}
			
			public Action<UseAwakeItemResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"item_id\":" + JsonExtensions.ToJson(this.ItemId),
					"\"user_card_id\":" + JsonExtensions.ToJson(this.UserCardId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Parameterless; its ToString is always "{}".
		/// </summary>
		public class GetShopItemListRequest : IDummyRequest<GetShopItemListResponse>
		{
			
			public Action<GetShopItemListResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Shop ID and count are ints emitted as given; Amount carries no lower bound here.
		/// </summary>
		public class BuyShopItemRequest : IDummyRequest<BuyShopItemResponse>
		{
			/// <summary>
			///  ショップID
			/// </summary>
			public int ShopId
			{
				get;
				set;
			}
			/// <summary>
			///  購入数
			/// </summary>
			public int Amount
			{
				get;
				set;
			}
			
			public Action<BuyShopItemResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"shop_id\":" + JsonExtensions.ToJson(this.ShopId),
					"\"amount\":" + JsonExtensions.ToJson(this.Amount),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Parameterless; its ToString is always "{}".
		/// </summary>
		public class GetUserBadgeListRequest : IDummyRequest<GetUserBadgeListResponse>
		{
			
			public Action<GetUserBadgeListResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// UserBadgeId is a long and is cast to double on output. NumItem is a plain int count.
		/// </summary>
		public class CompositionBadgeRequest : IDummyRequest<CompositionBadgeResponse>
		{
			/// <summary>
			///  レベルアップするユーザー称号ID
			/// </summary>
			public long UserBadgeId
			{
				get;
				set;
			}
			/// <summary>
			///  消費する称号の個数
			/// </summary>
			public int NumItem
			{
				get;
				set;
			}
			
			public Action<CompositionBadgeResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"user_badge_id\":" + JsonExtensions.ToJson((double)this.UserBadgeId),
					"\"num_item\":" + JsonExtensions.ToJson(this.NumItem),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Equipflg is a bool, so it goes out as true/false. The two long IDs are cast to double.
		/// </summary>
		public class EquipBadgeRequest : IDummyRequest<EquipBadgeResponse>
		{
			/// <summary>
			///  装備フラグ
			/// </summary>
			public bool Equipflg
			{
				get;
				set;
			}
			/// <summary>
			///  装着先スロット番号
			/// </summary>
			public int Position
			{
				get;
				set;
			}
			/// <summary>
			///  ユーザー称号ID
			/// </summary>
			public long UserBadgeId
			{
				get;
				set;
			}
			/// <summary>
			///  装着先のユーザーカードID
			/// </summary>
			public long UserCardId
			{
				get;
				set;
			}
			
			public Action<EquipBadgeResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// Four keys in declaration order: flag, slot, badge ID, card ID.
				var keyValues = new string[]
				{
					"\"equipflg\":" + JsonExtensions.ToJson(this.Equipflg),
					"\"position\":" + JsonExtensions.ToJson(this.Position),
					"\"user_badge_id\":" + JsonExtensions.ToJson((double)this.UserBadgeId),
					"\"user_card_id\":" + JsonExtensions.ToJson((double)this.UserCardId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Badge IDs arrive as strings in this sequence, while the single-badge requests type
		/// UserBadgeId as long.
		/// </summary>
		public class EquipBadgeMultiRequest : IDummyRequest<EquipBadgeMultiResponse>
		{
			/// <summary>
			///  ユーザー称号IDの配列
			/// </summary>
			public IEnumerable<string> UserBadgeIds
			{
				get;
				set;
			}
			/// <summary>
			///  装着先のユーザーカードID
			/// </summary>
			public long UserCardId
			{
				get;
				set;
			}
			
			public Action<EquipBadgeMultiResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// The array of string IDs comes first, followed by the card ID converted from long
				// to double.
				var keyValues = new string[]
				{
					"\"user_badge_ids\":[" + string.Join(",", this.UserBadgeIds.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]",
					"\"user_card_id\":" + JsonExtensions.ToJson((double)this.UserCardId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Lockflg is an int and its key is "lockflg", not the "lockflag" spelling used by
		/// UpdateCardLockRequest.
		/// </summary>
		public class UpdateBadgeLockRequest : IDummyRequest<UpdateBadgeLockResponse>
		{
			/// <summary>
			///  ロック値
			/// </summary>
			public int Lockflg
			{
				get;
				set;
			}
			/// <summary>
			///  変更ユーザー称号ID
			/// </summary>
			public long UserBadgeId
			{
				get;
				set;
			}
			
			public Action<UpdateBadgeLockResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				// The lock value is emitted before the badge ID, which is cast to double like the
				// other long IDs.
				var keyValues = new string[]
				{
					"\"lockflg\":" + JsonExtensions.ToJson(this.Lockflg),
					"\"user_badge_id\":" + JsonExtensions.ToJson((double)this.UserBadgeId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Takes the same string-array form as EquipBadgeMultiRequest; a null UserBadgeIds throws
		/// when ToString enumerates it.
		/// </summary>
		public class PayoutBadgeRequest : IDummyRequest<PayoutBadgeResponse>
		{
			/// <summary>
			///  破棄する称号のユーザー称号ID
			/// </summary>
			public IEnumerable<string> UserBadgeIds
			{
				get;
				set;
			}
			
			public Action<PayoutBadgeResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"user_badge_ids\":[" + string.Join(",", this.UserBadgeIds.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]",
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// A single long badge ID, emitted through the double cast.
		/// </summary>
		public class GetBadgeCompositionItemRequest : IDummyRequest<GetBadgeCompositionItemResponse>
		{
			/// <summary>
			///  指定したユーザー称号
			/// </summary>
			public long UserBadgeId
			{
				get;
				set;
			}
			
			public Action<GetBadgeCompositionItemResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"user_badge_id\":" + JsonExtensions.ToJson((double)this.UserBadgeId),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Parameterless; its ToString is always "{}".
		/// </summary>
		public class GetCampaignListRequest : IDummyRequest<GetCampaignListResponse>
		{
			
			public Action<GetCampaignListResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		/// <summary>
		/// Pairs an int campaign ID with the serial code string, both emitted in declaration order.
		/// </summary>
		public class UseSerialCodeRequest : IDummyRequest<UseSerialCodeResponse>
		{
			/// <summary>
			///  CampaignID
			/// </summary>
			public int CampaignId
			{
				get;
				set;
			}
			/// <summary>
			///  シリアルコード
			/// </summary>
			public string SerialCode
			{
				get;
				set;
			}
			
			public Action<UseSerialCodeResponse> Success { get; set; }
			public RpcoderErrorHandler Error { get; set; }

			public override string ToString()
			{
				var keyValues = new string[]
				{
					"\"campaign_id\":" + JsonExtensions.ToJson(this.CampaignId),
					"\"serial_code\":" + JsonExtensions.ToJson(this.SerialCode),
				};

				return "{" + string.Join(",", keyValues) + "}";
			}
		}
		
		public partial class GetFavoriteUserListRequest : IDummyRequest<GetFavoriteUserListResponse>
		{
		}
	}
}
