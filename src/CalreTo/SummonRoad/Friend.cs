/*
 * Models the JSON bodies of friend-related responses, one class per response, each with a
 * hand-built ToString and two Parse overloads. ToString writes each property as a quoted key
 * joined to its ToJson text, turns list properties into bracketed arrays of their items' ToJson
 * output, and comma-joins the fragments inside braces. Parse(string) turns text into JsonData with
 * JsonMapper.ToObject and passes it to Parse(JsonData), which hands the mapping to a Create call.
 * The classes share no state.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;
using LitJson;

namespace CalreTo.SummonRoad
{
	public class GetFriendListResponse{
		public List<LitJson.CalreTo.UserListContainer> UserList {get;set;}
		public int NumFriendMax {get;set;}
		public override string ToString() {
			// Output key order follows this array. An empty UserList writes "user_list":[], but a
			// null one makes Select throw ArgumentNullException, so the list must be set before
			// calling.
			string[] jsonParams = new string[] {
				"\"user_list\":[" + string.Join(",", this.UserList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"num_friend_max\":" + NumFriendMax.ToJson()
			};
			// No spaces or newlines are added, and string.Join puts commas only between fragments,
			// so one fragment gives just {"key":value}.
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetFriendListResponse Parse(string json){
			// JsonMapper.ToObject throws a JsonException on malformed text, so bad input fails
			// here before any mapping.
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// Lets a caller that already holds a parsed JsonData tree skip a second string parse.
		/// </summary>
		public static GetFriendListResponse Parse(JsonData jsonData){
			// The null cast carries the target type into Create; a bare null would give the
			// compiler no type to resolve the call against.
			return jsonData.Create((GetFriendListResponse)null);
		}
	}

	public class FriendDeleteResponse{
		public int Rescode {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static FriendDeleteResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static FriendDeleteResponse Parse(JsonData jsonData){
			return jsonData.Create((FriendDeleteResponse)null);
		}
	}

	public class FriendSearchResponse{
		// Rescode の値 (FriendRequestResponse.Error と同じ番号)
		public enum Error {
			TargetFriendListFull = 4,
			BlockedFriend = 6,
			AlreadyFriends = 8,
			RecentRequestList = 10,
		}

		public int Rescode {get;set;}
		public List<LitJson.CalreTo.UserProfileContainer> Profile {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"profile\":[" + string.Join(",", this.Profile.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static FriendSearchResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static FriendSearchResponse Parse(JsonData jsonData){
			return jsonData.Create((FriendSearchResponse)null);
		}
	}

	public class FriendRequestResponse{
		// Rescode の値 (FriendProfile が同じ番号で判定している)
		public enum Error {
			Result_OK = 0,
			Error_UserIDFormat = 1,
			Error_AccessToken = 2,
			FriendListFull = 3,
			TargetFriendListFull = 4,
			ApiResult = 5,
			BlockedFriend = 6,
			RequestListFull = 7,
			AlreadyFriends = 8,
			TargetRequestListFull = 9,
			RecentRequestList = 10,
			TargetBlocked = 11,
		}

		public int Rescode {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static FriendRequestResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static FriendRequestResponse Parse(JsonData jsonData){
			return jsonData.Create((FriendRequestResponse)null);
		}
	}

	public class GetFriendRequestResponse{
		public List<LitJson.CalreTo.UserListContainer> UserList {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"user_list\":[" + string.Join(",", this.UserList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetFriendRequestResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetFriendRequestResponse Parse(JsonData jsonData){
			return jsonData.Create((GetFriendRequestResponse)null);
		}
	}

	/// <summary>
	/// Same property and JSON key as GetFriendRequestResponse; only the type tells the two apart.
	/// </summary>
	public class GetFriendTargetRequestResponse{
		public List<LitJson.CalreTo.UserListContainer> UserList {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"user_list\":[" + string.Join(",", this.UserList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static GetFriendTargetRequestResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetFriendTargetRequestResponse Parse(JsonData jsonData){
			return jsonData.Create((GetFriendTargetRequestResponse)null);
		}
	}

	public class AnswerFriendRequestResponse{
		public int Rescode {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static AnswerFriendRequestResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static AnswerFriendRequestResponse Parse(JsonData jsonData){
			return jsonData.Create((AnswerFriendRequestResponse)null);
		}
	}

	public class CancelFriendTargetRequestResponse{
		public int Rescode {get;set;}
		public override string ToString() {
			string[] jsonParams = new string[] {
				"\"rescode\":" + Rescode.ToJson()
			};
			return "{" + string.Join(",", jsonParams) + "}";
		}

		public static CancelFriendTargetRequestResponse Parse(string json){
			return Parse(JsonMapper.ToObject(json));
		}

		public static CancelFriendTargetRequestResponse Parse(JsonData jsonData){
			return jsonData.Create((CancelFriendTargetRequestResponse)null);
		}
	}
}
