/*
 * Models message-related response bodies, each written as JSON by a hand-built ToString and read
 * back through JsonMapper.ToObject and a typed Create call. Several carry only a rescode. The
 * guild-member send adds two time fields written through double, and the list and delete responses
 * carry message arrays.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;
using LitJson;

namespace CalreTo.SummonRoad
{
	public class SendMessageResponse{
		public int Rescode {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static SendMessageResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static SendMessageResponse Parse(JsonData jsonData){
			return jsonData.Create((SendMessageResponse)null);
		}
	}

	public class SendMessageToGuildMemberResponse{
		public int Rescode {get;set;}
		/// <summary>
		/// LockTime and UnlockTime are cast to double before ToJson, so they go through the double
		/// overload. A long converts exactly only up to 2^53; above that the nearest double is
		/// written, so 9007199254740993 comes out as 9007199254740992.
		/// </summary>
		public long LockTime {get;set;}
		public long UnlockTime {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"lock_time\":" + ((double)LockTime).ToJson(),
				"\"unlock_time\":" + ((double)UnlockTime).ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static SendMessageToGuildMemberResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static SendMessageToGuildMemberResponse Parse(JsonData jsonData){
			return jsonData.Create((SendMessageToGuildMemberResponse)null);
		}
	}

	public class GetMessageResponse{
		public List<LitJson.CalreTo.MessageContainer> Messagelist {get;set;}
		/// <summary>
		/// Hasnext is an int and is written with int ToJson, so the output holds a number here, not
		/// true or false.
		/// </summary>
		public int Hasnext {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"messagelist\":[" + string.Join(",", this.Messagelist.Select(i => i.ToJson()).ToArray()) + "]",
				"\"hasnext\":" + Hasnext.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetMessageResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetMessageResponse Parse(JsonData jsonData){
			return jsonData.Create((GetMessageResponse)null);
		}
	}

	public class DeleteMessageResponse{
		public int Rescode {get;set;}
		/// <summary>
		/// Returns a message list alongside the rescode. The list must be non-null before ToString
		/// runs, because Select throws on null; an empty list writes [].
		/// </summary>
		public List<LitJson.CalreTo.MessageContainer> Messagelist {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"messagelist\":[" + string.Join(",", this.Messagelist.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static DeleteMessageResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static DeleteMessageResponse Parse(JsonData jsonData){
			return jsonData.Create((DeleteMessageResponse)null);
		}
	}

	public class ReadMessageResponse{
		public int Rescode {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static ReadMessageResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static ReadMessageResponse Parse(JsonData jsonData){
			return jsonData.Create((ReadMessageResponse)null);
		}
	}
}
