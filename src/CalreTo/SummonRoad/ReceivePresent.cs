/*
 * Models the present-list response and three present-receipt responses. The single, all and multi
 * receipt classes have identical properties and write the same four keys in the same order, so the
 * same handling reads any of them; only the type differs. Each is written by a hand-built ToString
 * and parsed by JsonMapper.ToObject followed by a typed Create call.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Carries only the present list and no rescode, so its JSON is a single "present_list" array.
	/// </summary>
	public class GetPresentListResponse{
		public List<LitJson.CalreTo.PresentContainer> PresentList {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"present_list\":[" + string.Join(",", this.PresentList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetPresentListResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetPresentListResponse Parse(JsonData jsonData){
			return jsonData.Create((GetPresentListResponse)null);
		}
	}

	public class ReceivePresentResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.ReceiveContentsResultContainer> RecvList {get;set;}
		public List<LitJson.CalreTo.PresentContainer> PresentList {get;set;}
		public List<LitJson.CalreTo.UserBaseContainer> UserBase {get;set;}
		/// <summary>
		/// Writes four fragments in a fixed order: rescode, recv_list, present_list, user_base.
		/// UserBase is a list although its key is singular, so it is written as an array. Each of
		/// the three lists must be non-null or Select throws, and an empty one writes [].
		/// </summary>
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"recv_list\":[" + string.Join(",", this.RecvList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"present_list\":[" + string.Join(",", this.PresentList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", this.UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static ReceivePresentResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// The null cast to this type is all that keeps the three same-shaped receipt classes apart
		/// at the Create call.
		/// </summary>
		public static ReceivePresentResponse Parse(JsonData jsonData){
			return jsonData.Create((ReceivePresentResponse)null);
		}
	}

	public class ReceivePresentAllResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.ReceiveContentsResultContainer> RecvList {get;set;}
		public List<LitJson.CalreTo.PresentContainer> PresentList {get;set;}
		public List<LitJson.CalreTo.UserBaseContainer> UserBase {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"recv_list\":[" + string.Join(",", this.RecvList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"present_list\":[" + string.Join(",", this.PresentList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", this.UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static ReceivePresentAllResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static ReceivePresentAllResponse Parse(JsonData jsonData){
			return jsonData.Create((ReceivePresentAllResponse)null);
		}
	}

	/// <summary>
	/// Matches ReceivePresentResponse and ReceivePresentAllResponse member for member. Changing a
	/// key here without the other two makes their JSON differ.
	/// </summary>
	public class ReceivePresentMultiResponse{
		public int Rescode {get;set;}
		public List<LitJson.CalreTo.ReceiveContentsResultContainer> RecvList {get;set;}
		public List<LitJson.CalreTo.PresentContainer> PresentList {get;set;}
		public List<LitJson.CalreTo.UserBaseContainer> UserBase {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"recv_list\":[" + string.Join(",", this.RecvList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"present_list\":[" + string.Join(",", this.PresentList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", this.UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static ReceivePresentMultiResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static ReceivePresentMultiResponse Parse(JsonData jsonData){
			return jsonData.Create((ReceivePresentMultiResponse)null);
		}
	}
}
