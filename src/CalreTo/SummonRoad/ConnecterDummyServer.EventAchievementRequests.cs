/*
 * Declares request objects for a dummy connector. Each one holds its call parameters, a Success
 * callback typed to its response class through IDummyRequest, and an RpcoderErrorHandler Error
 * slot. None of these requests does anything beyond storing these values and printing its
 * parameters. ToString renders the parameters as JSON object text: it puts each quoted snake_case
 * key before the value's ToJson() output and joins the pairs with commas.
 */
using System;
using LitJson;

namespace CalreTo.SummonRoad
{
	public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser
	{
		public partial class GetSpSupporterListRequest : IDummyRequest<GetSpSupporterListResponse>
		{
			public RpcoderErrorHandler Error {
				get;
				set;
			}
	
			public override string ToString ()
			{
				var list = new string[] {
					"\"sp_general_id\":" + SpGeneralId.ToJson(),
				};
				// Each array entry is already a complete key:value pair, so joining with commas
				// and wrapping the result in braces gives one object. The trailing comma in the
				// initializer adds no extra element.
				return "{" + string.Join (",", list) + "}";
			}
		}
		public class GetEventRoundOneTopRequest : IDummyRequest<GetEventRoundOneTopResponse>
		{
			public GetEventRoundOneTopRequest()
			{
			}
			public int QuestEventId{ get; set; }
			/// <summary>
			/// Both handlers are plain auto-properties, so they stay null unless the caller assigns
			/// them.
			/// </summary>
			public Action<GetEventRoundOneTopResponse> Success{ get; set; }
			public RpcoderErrorHandler Error {
				get;
				set;
			}
	
			public override string ToString ()
			{
				var list = new string[] {
					"\"quest_event_id\":" + QuestEventId.ToJson(),
				};
				return "{" + string.Join (",", list) + "}";
			}
		}
		public class GetAndroidAchievedListRequest : IDummyRequest<GetAndroidAchievedListResponse>
		{
			public GetAndroidAchievedListRequest()
			{
			}
			public Action<GetAndroidAchievedListResponse> Success{ get; set; }
			public RpcoderErrorHandler Error {
				get;
				set;
			}
	
			public override string ToString ()
			{
				// With no parameters, string.Join over an empty array returns an empty string, so
				// ToString yields {}.
				var list = new string[] {
				};
				return "{" + string.Join (",", list) + "}";
			}
		}
		public class GetIosAchievedListRequest : IDummyRequest<GetIosAchievedListResponse>
		{
			public GetIosAchievedListRequest()
			{
			}
			public Action<GetIosAchievedListResponse> Success{ get; set; }
			public RpcoderErrorHandler Error {
				get;
				set;
			}
	
			public override string ToString ()
			{
				// Same as the Android request: no parameters, so the result is {}.
				var list = new string[] {
				};
				return "{" + string.Join (",", list) + "}";
			}
		}
		public class GetEventCollaboTopRequest : IDummyRequest<GetEventCollaboTopResponse>
		{
			public GetEventCollaboTopRequest()
			{
			}
			public int QuestEventId{ get; set; }
			public Action<GetEventCollaboTopResponse> Success{ get; set; }
			public RpcoderErrorHandler Error {
				get;
				set;
			}
	
			public override string ToString ()
			{
				var list = new string[] {
					"\"quest_event_id\":" + QuestEventId.ToJson(),
				};
				return "{" + string.Join (",", list) + "}";
			}
		}
		public class CheckDeviceTokenRequest : IDummyRequest<CheckDeviceTokenResponse>
		{
			public CheckDeviceTokenRequest()
			{
			}
			public string DeviceId{ get; set; }
			public Action<CheckDeviceTokenResponse> Success{ get; set; }
			public RpcoderErrorHandler Error {
				get;
				set;
			}
	
			public override string ToString ()
			{
				// Only the key is quoted here, so any quoting of the string value comes from
				// ToJson().
				var list = new string[] {
					"\"device_id\":" + DeviceId.ToJson(),
				};
				return "{" + string.Join (",", list) + "}";
			}
		}
		public class DeleteMessageAllRequest : IDummyRequest<DeleteMessageAllResponse>
		{
			public DeleteMessageAllRequest()
			{
			}
			public string UserId{ get; set; }
			public Action<DeleteMessageAllResponse> Success{ get; set; }
			public RpcoderErrorHandler Error {
				get;
				set;
			}
	
			public override string ToString ()
			{
				// The value is wrapped by ToJson() the same way as DeviceId above.
				var list = new string[] {
					"\"user_id\":" + UserId.ToJson(),
				};
				return "{" + string.Join (",", list) + "}";
			}
		}
		public class SetMessageStatusRequest : IDummyRequest<SetMessageStatusResponse>
		{
			public SetMessageStatusRequest()
			{
			}
			public string MessageId{ get; set; }
			public string StatusId{ get; set; }
			public Action<SetMessageStatusResponse> Success{ get; set; }
			public RpcoderErrorHandler Error {
				get;
				set;
			}
	
			public override string ToString ()
			{
				var list = new string[] {
					"\"message_id\":" + MessageId.ToJson(),
					"\"status_id\":" + StatusId.ToJson(),
				};
				// Two pairs joined give {"message_id":A,"status_id":B}, where A and B are the
				// ToJson() outputs of MessageId and StatusId, in declaration order.
				return "{" + string.Join (",", list) + "}";
			}
		}
	}
}
