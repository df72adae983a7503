/*
 * Defines the request objects that the dummy connecter takes for favorite and blacklist users,
 * trophies, account transfer, download lists, clans, recruiting, scouting and guild battles, all
 * nested in the partial ConnecterDummyServer class. Each request pairs its input properties with a
 * Success callback typed to its own response and an RpcoderErrorHandler for failures, so a caller
 * fills the inputs, attaches both handlers and passes the object on as an IDummyRequest of that
 * response type. Nearly every class overrides ToString to render its inputs as one JSON object.
 * Each field becomes a quoted key plus JsonExtensions.ToJson of the value, the fragments are
 * joined with commas and wrapped in braces, requests without inputs return {}, and long values are
 * cast to double before conversion.
 */
using System;

namespace CalreTo
{
	namespace SummonRoad
	{
		public partial class ConnecterDummyServer : ConnecterInterface, IResponseRaiser
		{
			// 好感度ユーザ情報取得
			public partial class GetFavoriteUserListRequest : IDummyRequest<GetFavoriteUserListResponse>
			{
				/// <summary>
				/// Takes the response once the call succeeds. This request has no inputs, so these
				/// two handlers are the only state a caller sets.
				/// </summary>
				public System.Action<GetFavoriteUserListResponse> Success { get; set; }
				/// <summary>
				/// Takes failures. It is kept apart from Success so that each outcome reaches
				/// exactly one of the two handlers.
				/// </summary>
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// A literal empty object, because there are no fields to render. This keeps
					// the output shape the same as the requests that carry inputs.
					return "{}";
				}
			}
			// 好感度ユーザタイプ追加
			public class AddFavoriteUserRequest : IDummyRequest<AddFavoriteUserResponse>
			{
				/// <summary>
				/// An empty constructor. Every property starts at its default, 0 for numbers and
				/// null for strings and handlers, until the caller sets it, and ToString renders
				/// whatever the properties hold at the time it is called.
				/// </summary>
				public AddFavoriteUserRequest()
				{

				}
				/// <summary>
				/// Stored as a long but rendered through a double. Ids up to 9007199254740992
				/// (2^53) convert exactly. Above that the double rounds, so 9007199254740993 would
				/// be rendered as 9007199254740992.
				/// </summary>
				public long TargetUserId { get; set; }  
				/// <summary>
				/// Callback for AddFavoriteUserResponse. The generic parameter on IDummyRequest
				/// ties this request to that response type.
				/// </summary>
				public System.Action<AddFavoriteUserResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// One string fragment per field, each made of the quoted JSON key, a colon and
					// the converted value. The array order becomes the key order in the output.
					var d1 = new string[] {
						"\"target_user_id\":" +JsonExtensions.ToJson((double)TargetUserId)
					};
					// Worked case: with TargetUserId = 42, the array holds the single fragment
					// "target_user_id": plus ToJson(42.0). The join adds no commas for one
					// element, and the braces complete the object as {"target_user_id":…}.
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// 好感度ユーザタイプ削除
			public class RemoveFavoriteUserRequest : IDummyRequest<RemoveFavoriteUserResponse>
			{
				public RemoveFavoriteUserRequest()
				{

				}
				/// <summary>
				/// Same long-to-double path as the add request. Ids above 2^53 lose precision when
				/// rendered.
				/// </summary>
				public long TargetUserId { get; set; }  
				public System.Action<RemoveFavoriteUserResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Uses the same key as AddFavoriteUserRequest, so an add and a remove for the
					// same id render identical text. Only the class and its response type tell
					// them apart.
					var d1 = new string[] {
						"\"target_user_id\":" +JsonExtensions.ToJson((double)TargetUserId)
					};
					// Wraps the single fragment in braces, the same way as every other
					// single-field request here.
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ブラックリストユーザ情報取得
			public class GetBlacklistUserListRequest : IDummyRequest<GetBlacklistUserListResponse>
			{
				public GetBlacklistUserListRequest()
				{

				}
				/// <summary>
				/// Takes the blacklist list on success. As with the favorite list, no inputs are
				/// sent.
				/// </summary>
				public System.Action<GetBlacklistUserListResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Empty object, because the request carries no fields.
					return "{}";
				}
			}
			// ブラックリストユーザタイプ追加
			public class AddBlacklistUserRequest : IDummyRequest<AddBlacklistUserResponse>
			{
				public AddBlacklistUserRequest()
				{

				}
				/// <summary>
				/// A long id on the same double-cast path. Values stay exact only up to 2^53.
				/// </summary>
				public long TargetUserId { get; set; }  
				public System.Action<AddBlacklistUserResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Renders under target_user_id, the same key used by the favorite-user
					// requests.
					var d1 = new string[] {
						"\"target_user_id\":" +JsonExtensions.ToJson((double)TargetUserId)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ブラックリストユーザタイプ削除
			public class RemoveBlacklistUserRequest : IDummyRequest<RemoveBlacklistUserResponse>
			{
				public RemoveBlacklistUserRequest()
				{

				}
				/// <summary>
				/// The remove counterpart of AddBlacklistUserRequest, with the same type and the
				/// same rendering rules.
				/// </summary>
				public long TargetUserId { get; set; }  
				public System.Action<RemoveBlacklistUserResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"target_user_id\":" +JsonExtensions.ToJson((double)TargetUserId)
					};
					// Produces the same text as the blacklist add for an equal id.
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// トロフィー情報取得
			public class GetUserTrophyListRequest : IDummyRequest<GetUserTrophyListResponse>
			{
				public GetUserTrophyListRequest()
				{

				}
				public System.Action<GetUserTrophyListResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// No inputs, so the body is always {}.
					return "{}";
				}
			}
			// 宝石報酬を受け取り
			public class GetUserTrophyRewardRequest : IDummyRequest<GetUserTrophyRewardResponse>
			{
				public GetUserTrophyRewardRequest()
				{

				}
				/// <summary>
				/// An int, so it goes to ToJson without the double cast that the long ids use.
				/// </summary>
				public int RecordId { get; set; }  
				public System.Action<GetUserTrophyRewardResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// A single fragment keyed record_id. For example, RecordId = 7 yields the
					// fragment "record_id": plus ToJson(7).
					var d1 = new string[] {
						"\"record_id\":" +JsonExtensions.ToJson(RecordId)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// 引き継ぎユーザ情報取得
			public class GetUserChangeIdRequest : IDummyRequest<GetUserChangeIdResponse>
			{
				public GetUserChangeIdRequest()
				{

				}
				/// <summary>
				/// Takes the transfer-id response. The request itself sends nothing.
				/// </summary>
				public System.Action<GetUserChangeIdResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// ユーザ引継ぎパスワード登録・変更
			public class SetUserChangePassRequest : IDummyRequest<SetUserChangePassResponse>
			{
				public SetUserChangePassRequest()
				{

				}
				/// <summary>
				/// The value is placed in the rendered text under the key pass exactly as the
				/// ToJson string overload returns it. Any caller that prints or logs ToString
				/// output will therefore include it.
				/// </summary>
				public string Pass { get; set; }
				public System.Action<SetUserChangePassResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// The only fragment is the pass value. No length or content rules are enforced
					// here.
					var d1 = new string[] {
						"\"pass\":" +JsonExtensions.ToJson(Pass)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ユーザ引継ぎ実行
			public class DoUserChangeRequest : IDummyRequest<DoUserChangeResponse>
			{
				public DoUserChangeRequest()
				{

				}
				/// <summary>
				/// All three inputs are strings, so each goes through the string overload of
				/// ToJson.
				/// </summary>
				public string ChangeId { get; set; }
				public string Pass { get; set; }    
				/// <summary>
				/// The JSON key is written deviceinfo, all lowercase, to match this property. The
				/// key text is what the receiver sees, not the property name.
				/// </summary>
				public string Deviceinfo { get; set; }
				public System.Action<DoUserChangeResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// The fragment order is change_id, pass, deviceinfo. After the join the body
					// reads {"change_id":A,"pass":B,"deviceinfo":C}, with two commas for three
					// fields.
					var d1 = new string[] {
						"\"change_id\":" +JsonExtensions.ToJson(ChangeId),
						"\"pass\":" +JsonExtensions.ToJson(Pass), 
						"\"deviceinfo\":" +JsonExtensions.ToJson(Deviceinfo)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ダウンロード情報取得
			public class GetDownloadUrlListRequest : IDummyRequest<GetDownloadUrlListResponse>
			{
				public GetDownloadUrlListRequest()
				{

				}
				/// <summary>
				/// Rendered under the camelCase key clientVer, unlike the snake_case keys used by
				/// most other requests. Changing the spelling changes the key the receiver reads.
				/// </summary>
				public int ClientVer { get; set; }
				public int ResourceVer { get; set; }
				/// <summary>
				/// An int device code sent as devicetype. Its allowed values are not checked here.
				/// </summary>
				public int Devicetype { get; set; }
				public System.Action<GetDownloadUrlListResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Three fragments joined into one object. With 1, 2 and 3 the body is
					// {"clientVer":…,"resourceVer":…,"devicetype":…}, each value being ToJson of
					// the int.
					var d1 = new string[] {
						"\"clientVer\":" +JsonExtensions.ToJson(ClientVer),
						"\"resourceVer\":" +JsonExtensions.ToJson(ResourceVer), 
						"\"devicetype\":" +JsonExtensions.ToJson(Devicetype)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ダウンロード情報取得 Ex
			public class GetDownloadUrlListExRequest : IDummyRequest<GetDownloadUrlListExResponse>
			{
				public GetDownloadUrlListExRequest()
				{

				}
				/// <summary>
				/// Same three inputs and the same key spellings as GetDownloadUrlListRequest. Only
				/// the response type differs.
				/// </summary>
				public int ClientVer { get; set; }
				public int ResourceVer { get; set; }
				public int Devicetype { get; set; }
				public System.Action<GetDownloadUrlListExResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Renders exactly the same body as the non-Ex download request for equal
					// inputs.
					var d1 = new string[] {
						"\"clientVer\":" +JsonExtensions.ToJson(ClientVer),
						"\"resourceVer\":" +JsonExtensions.ToJson(ResourceVer), 
						"\"devicetype\":" +JsonExtensions.ToJson(Devicetype)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// 初期ダウンロード情報取得
			public class GetFirstDownloadUrlListRequest : IDummyRequest<GetFirstDownloadUrlListResponse>
			{
				public GetFirstDownloadUrlListRequest()
				{

				}
				/// <summary>
				/// The first-download variant carries the same three ints under the same keys.
				/// </summary>
				public int ClientVer { get; set; }
				public int ResourceVer { get; set; }
				public int Devicetype { get; set; }
				public System.Action<GetFirstDownloadUrlListResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// The third identical rendering of the version and device trio. If the keys
					// change, all three download requests must change together to stay consistent.
					var d1 = new string[] {
						"\"clientVer\":" +JsonExtensions.ToJson(ClientVer),
						"\"resourceVer\":" +JsonExtensions.ToJson(ResourceVer), 
						"\"devicetype\":" +JsonExtensions.ToJson(Devicetype)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン作成
			public class CreateClanRequest : IDummyRequest<CreateClanResponse>
			{
				public CreateClanRequest()
				{

				}
				/// <summary>
				/// Name and Summary are strings, while StyleId and Limit are ints passed straight
				/// to ToJson.
				/// </summary>
				public string Name { get; set; }
				public string Summary { get; set; } 
				public int StyleId { get; set; }
				public int Limit { get; set; }
				public System.Action<CreateClanResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Four fragments in the order name, summary, style_id, limit, which gives
					// three commas after the join.
					var d1 = new string[] {
						"\"name\":" +JsonExtensions.ToJson(Name),
						"\"summary\":" +JsonExtensions.ToJson(Summary), 
						"\"style_id\":" +JsonExtensions.ToJson(StyleId), 
						"\"limit\":" +JsonExtensions.ToJson(Limit)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン情報取得
			public class GetClanRequest : IDummyRequest<GetClanResponse>
			{
				public GetClanRequest()
				{

				}
				/// <summary>
				/// Takes the caller's own clan data. No clan id is sent.
				/// </summary>
				public System.Action<GetClanResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// クラン指定情報取得
			public class GetClanInfoRequest : IDummyRequest<GetClanInfoResponse>
			{
				public GetClanInfoRequest()
				{

				}
				/// <summary>
				/// A long clan id cast to double for rendering, exact only up to 2^53. Elsewhere in
				/// this file ClanId is a string, so the two forms go through different ToJson
				/// overloads.
				/// </summary>
				public long ClanId { get; set; }  
				public System.Action<GetClanInfoResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// A single clan_id fragment built from the double value.
					var d1 = new string[] {
						"\"clan_id\":" +JsonExtensions.ToJson((double)ClanId)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クランベース情報取得
			public class GetClanBaseRequest : IDummyRequest<GetClanBaseResponse>
			{
				public GetClanBaseRequest()
				{

				}
				/// <summary>
				/// No inputs, so the body is the literal {}.
				/// </summary>
				public System.Action<GetClanBaseResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// クラン目標獲得
			public class GetClanEquipRequest : IDummyRequest<GetClanEquipResponse>
			{
				public GetClanEquipRequest()
				{

				}
				/// <summary>
				/// Also sends nothing and only routes a response to Success.
				/// </summary>
				public System.Action<GetClanEquipResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// クラン目標貢献
			public class ContributionClanEquipRequest : IDummyRequest<ContributionClanEquipResponse>
			{
				public ContributionClanEquipRequest()
				{

				}
				/// <summary>
				/// EquipId and Value are both ints. Neither is range-checked before rendering.
				/// </summary>
				public int EquipId { get; set; }  
				public int Value { get; set; }    
				public System.Action<ContributionClanEquipResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Two fragments joined with one comma. EquipId = 3 and Value = 10 give
					// "equip_id": plus ToJson(3), then "value": plus ToJson(10).
					var d1 = new string[] {
						"\"equip_id\":" +JsonExtensions.ToJson(EquipId),
						"\"value\":" +JsonExtensions.ToJson(Value)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン名変更
			public class UpdateClanNameRequest : IDummyRequest<UpdateClanNameResponse>
			{
				public UpdateClanNameRequest()
				{

				}
				/// <summary>
				/// A single string rendered under clan_name.
				/// </summary>
				public string ClanName { get; set; }
				public System.Action<UpdateClanNameResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"clan_name\":" +JsonExtensions.ToJson(ClanName)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン紹介文更新
			public class UpdateClanProfileRequest : IDummyRequest<UpdateClanProfileResponse>
			{
				public UpdateClanProfileRequest()
				{

				}
				/// <summary>
				/// The profile text rendered under clan_profile with no length check here.
				/// </summary>
				public string ClanProfile { get; set; }
				public System.Action<UpdateClanProfileResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"clan_profile\":" +JsonExtensions.ToJson(ClanProfile)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クランメモ更新
			public class UpdateClanMemoRequest : IDummyRequest<UpdateClanMemoResponse>
			{
				public UpdateClanMemoRequest()
				{

				}
				/// <summary>
				/// The memo text rendered under clan_memo.
				/// </summary>
				public string ClanMemo { get; set; }  
				public System.Action<UpdateClanMemoResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"clan_memo\":" +JsonExtensions.ToJson(ClanMemo)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クランプラン更新
			public class UpdateClanPlanRequest : IDummyRequest<UpdateClanPlanResponse>
			{
				public UpdateClanPlanRequest()
				{

				}
				/// <summary>
				/// An int code rendered under plan. The same key and type appear in the recruit and
				/// scout requests below.
				/// </summary>
				public int Plan { get; set; }
				public System.Action<UpdateClanPlanResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"plan\":" +JsonExtensions.ToJson(Plan)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン加入制限更新
			public class UpdateClanAddLimitRequest : IDummyRequest<UpdateClanAddLimitResponse>
			{
				public UpdateClanAddLimitRequest()
				{

				}
				/// <summary>
				/// An int rendered under add_limit, matching the key that GetRecruitClanListRequest
				/// also sends.
				/// </summary>
				public int AddLimit { get; set; }
				public System.Action<UpdateClanAddLimitResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"add_limit\":" +JsonExtensions.ToJson(AddLimit)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クランバトルスケジュール変更
			public class UpdateClanBattleScheduleRequest : IDummyRequest<UpdateClanBattleScheduleResponse>
			{
				public UpdateClanBattleScheduleRequest()
				{

				}
				/// <summary>
				/// An int schedule code rendered under schedule.
				/// </summary>
				public int Schedule { get; set; }
				public System.Action<UpdateClanBattleScheduleResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"schedule\":" +JsonExtensions.ToJson(Schedule)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン員情報取得
			public class GetClanMemberRequest : IDummyRequest<GetClanMemberResponse>
			{
				public GetClanMemberRequest()
				{

				}
				/// <summary>
				/// No inputs, so the body is {}.
				/// </summary>
				public System.Action<GetClanMemberResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// クラン指定員情報取得
			public class GetOtherClanMemberRequest : IDummyRequest<GetOtherClanMemberResponse>
			{
				public GetOtherClanMemberRequest()
				{

				}
				/// <summary>
				/// A long id with the double-cast rendering, exact up to 2^53.
				/// </summary>
				public long TargetClanId { get; set; }  
				public System.Action<GetOtherClanMemberResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"target_clan_id\":" +JsonExtensions.ToJson((double)TargetClanId)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン役職更新
			public class UpdateClanMemberJobRequest : IDummyRequest<UpdateClanMemberJobResponse>
			{
				public UpdateClanMemberJobRequest()
				{

				}
				/// <summary>
				/// A string here, unlike the long TargetUserId in the favorite and blacklist
				/// requests. The same key target_user_id is therefore rendered through the string
				/// overload of ToJson.
				/// </summary>
				public string TargetUserId { get; set; }
				public int Job { get; set; }    
				public System.Action<UpdateClanMemberJobResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Two fragments, target_user_id then job.
					var d1 = new string[] {
						"\"target_user_id\":" +JsonExtensions.ToJson(TargetUserId),
						"\"job\":" +JsonExtensions.ToJson(Job)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン募集情報取得
			public class GetRecruitClanListRequest : IDummyRequest<GetRecruitClanListResponse>
			{
				public GetRecruitClanListRequest()
				{

				}
				/// <summary>
				/// Four filter inputs, one string and three ints, all rendered under snake_case
				/// keys.
				/// </summary>
				public string ClanName { get; set; }
				public int Plan { get; set; }
				public int AddLimit { get; set; }
				/// <summary>
				/// An int rather than a bool, so it is rendered as a number under is_free.
				/// </summary>
				public int IsFree { get; set; }
				public System.Action<GetRecruitClanListResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Four fragments in the order clan_name, plan, add_limit, is_free, which gives
					// three commas after the join.
					var d1 = new string[] {
						"\"clan_name\":" +JsonExtensions.ToJson(ClanName),
						"\"plan\":" +JsonExtensions.ToJson(Plan), 
						"\"add_limit\":" +JsonExtensions.ToJson(AddLimit), 
						"\"is_free\":" +JsonExtensions.ToJson(IsFree)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン募集発行
			public class AddRecruitUserRequest : IDummyRequest<AddRecruitUserResponse>
			{
				public AddRecruitUserRequest()
				{

				}
				/// <summary>
				/// A string clan id, in contrast to the long ClanId of GetClanInfoRequest.
				/// </summary>
				public string ClanId { get; set; }
				public int Plan { get; set; }   
				public System.Action<AddRecruitUserResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Two fragments, clan_id then plan.
					var d1 = new string[] {
						"\"clan_id\":" +JsonExtensions.ToJson(ClanId),
						"\"plan\":" +JsonExtensions.ToJson(Plan)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン募集交渉者一覧
			public class GetRecruitUserListRequest : IDummyRequest<GetRecruitUserListResponse>
			{
				public GetRecruitUserListRequest()
				{

				}
				/// <summary>
				/// No inputs. It only routes the applicant list to Success.
				/// </summary>
				public System.Action<GetRecruitUserListResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// クラン募集勧誘回答
			public class AnswerRecruitRequest : IDummyRequest<AnswerRecruitResponse>
			{
				public AnswerRecruitRequest()
				{

				}
				/// <summary>
				/// A string user id paired with an int answer code.
				/// </summary>
				public string TargetUserId { get; set; }
				public int Answer { get; set; } 
				public System.Action<AnswerRecruitResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Renders target_user_id then answer. The meaning of the answer value is not
					// interpreted here.
					var d1 = new string[] {
						"\"target_user_id\":" +JsonExtensions.ToJson(TargetUserId),
						"\"answer\":" +JsonExtensions.ToJson(Answer)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン加入スカウト発行
			public class AddScoutUserRequest : IDummyRequest<AddScoutUserResponse>
			{
				public AddScoutUserRequest()
				{

				}
				/// <summary>
				/// A single int rendered under plan.
				/// </summary>
				public int Plan { get; set; }
				public System.Action<AddScoutUserResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"plan\":" +JsonExtensions.ToJson(Plan)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン加入スカウト被交渉者一覧
			public class GetScoutUserListRequest : IDummyRequest<GetScoutUserListResponse>
			{
				public GetScoutUserListRequest()
				{

				}
				/// <summary>
				/// The same single plan field and rendering as AddScoutUserRequest. Only the
				/// response type differs.
				/// </summary>
				public int Plan { get; set; }
				public System.Action<GetScoutUserListResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"plan\":" +JsonExtensions.ToJson(Plan)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// スカウト被交渉
			public class DoScoutUserRequest : IDummyRequest<DoScoutUserResponse>
			{
				public DoScoutUserRequest()
				{

				}
				/// <summary>
				/// A string user id rendered alone under target_user_id.
				/// </summary>
				public string TargetUserId { get; set; }
				public System.Action<DoScoutUserResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"target_user_id\":" +JsonExtensions.ToJson(TargetUserId)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン加入スカウトクラン一覧
			public class GetScoutClanListRequest : IDummyRequest<GetScoutClanListResponse>
			{
				public GetScoutClanListRequest()
				{

				}
				/// <summary>
				/// No inputs, so the body is {}.
				/// </summary>
				public System.Action<GetScoutClanListResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// クラン加入スカウト回答
			public class AnswerScoutRequest : IDummyRequest<AnswerScoutResponse>
			{
				public AnswerScoutRequest()
				{

				}
				/// <summary>
				/// A string clan id with an int answer, the mirror of AnswerRecruitRequest keyed by
				/// clan instead of by user.
				/// </summary>
				public string ClanId { get; set; }
				public int Answer { get; set; } 
				public System.Action<AnswerScoutResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Two fragments, clan_id then answer.
					var d1 = new string[] {
						"\"clan_id\":" +JsonExtensions.ToJson(ClanId),
						"\"answer\":" +JsonExtensions.ToJson(Answer)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン除名
			public class RemoveClanMemberRequest : IDummyRequest<RemoveClanMemberResponse>
			{
				public RemoveClanMemberRequest()
				{

				}
				/// <summary>
				/// A string user id and an int flag. ForceFlag is sent as a number and not as a
				/// bool.
				/// </summary>
				public string TargetUserId { get; set; }
				public int ForceFlag { get; set; }
				public System.Action<RemoveClanMemberResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Renders target_user_id then force_flag.
					var d1 = new string[] {
						"\"target_user_id\":" +JsonExtensions.ToJson(TargetUserId),
						"\"force_flag\":" +JsonExtensions.ToJson(ForceFlag)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クランCP更新
			public class UpdateClanCpRequest : IDummyRequest<UpdateClanCpResponse>
			{
				public UpdateClanCpRequest()
				{

				}
				/// <summary>
				/// A string clan id plus an int amount. The sign of AddCp is not checked here.
				/// </summary>
				public string ClanId { get; set; }
				public int AddCp { get; set; }
				public System.Action<UpdateClanCpResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Two fragments, clan_id then add_cp.
					var d1 = new string[] {
						"\"clan_id\":" +JsonExtensions.ToJson(ClanId),
						"\"add_cp\":" +JsonExtensions.ToJson(AddCp)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン勝敗数更新
			public class UpdateClanWinloseRequest : IDummyRequest<UpdateClanWinloseResponse>
			{
				public UpdateClanWinloseRequest()
				{

				}
				public string ClanId { get; set; }
				/// <summary>
				/// Win and loss increments travel together in one request as separate ints.
				/// </summary>
				public int AddWin { get; set; } 
				public int AddLose { get; set; }
				public System.Action<UpdateClanWinloseResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Three fragments in the order clan_id, add_win, add_lose. For AddWin = 1 and
					// AddLose = 0, both values are still rendered.
					var d1 = new string[] {
						"\"clan_id\":" +JsonExtensions.ToJson(ClanId),
						"\"add_win\":" +JsonExtensions.ToJson(AddWin),
						"\"add_lose\":" +JsonExtensions.ToJson(AddLose)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン前回順位更新
			public class UpdateClanPrevRankRequest : IDummyRequest<UpdateClanPrevRankResponse>
			{
				public UpdateClanPrevRankRequest()
				{

				}
				/// <summary>
				/// A string clan id with an int rank.
				/// </summary>
				public string ClanId { get; set; }
				public int PrevRank { get; set; }
				public System.Action<UpdateClanPrevRankResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Renders clan_id then prev_rank.
					var d1 = new string[] {
						"\"clan_id\":" +JsonExtensions.ToJson(ClanId),
						"\"prev_rank\":" +JsonExtensions.ToJson(PrevRank)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// クラン用ギルドランキング取得
			public class GetGvgTopPreRequest : IDummyRequest<GetGvgTopPreResponse>
			{
				public GetGvgTopPreRequest()
				{

				}
				/// <summary>
				/// No inputs, so the body is {}.
				/// </summary>
				public System.Action<GetGvgTopPreResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// ギルドランキング取得
			public class GetGvgTopExRequest : IDummyRequest<GetGvgTopExResponse>
			{
				public GetGvgTopExRequest()
				{

				}
				/// <summary>
				/// An int flag rendered as a number under force_update.
				/// </summary>
				public int ForceUpdate { get; set; }
				public System.Action<GetGvgTopExResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"force_update\":" +JsonExtensions.ToJson(ForceUpdate)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ギルドクエスト開始
			public class StartGvgQuestRequest : IDummyRequest<StartGvgQuestResponse>
			{
				public StartGvgQuestRequest()
				{

				}
				/// <summary>
				/// The int property is named Action, while the delegate on Success is written as
				/// System.Action. The two stay separate: one is a field in the body, the other is
				/// the callback type.
				/// </summary>
				public int Action { get; set; }
				/// <summary>
				/// A long rendered through the double cast. Values stay exact only up to 2^53.
				/// </summary>
				public long ElementId { get; set; } 
				public int Deck { get; set; }
				public string SupportId { get; set; }   
				public int BoostMode { get; set; }
				public System.Action<StartGvgQuestResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Five fragments in the order action, element_id, deck, support_id,
					// boost_mode. Only element_id is cast to double, and support_id goes through
					// the string overload.
					var d1 = new string[] {
						"\"action\":" +JsonExtensions.ToJson(Action),
						"\"element_id\":" +JsonExtensions.ToJson((double)ElementId),
						"\"deck\":" +JsonExtensions.ToJson(Deck),
						"\"support_id\":" +JsonExtensions.ToJson(SupportId),
						"\"boost_mode\":" +JsonExtensions.ToJson(BoostMode)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ギルドクエストクリア
			public class ClearGvgQuestRequest : IDummyRequest<ClearGvgQuestResponse>
			{
				public ClearGvgQuestRequest()
				{

				}
				/// <summary>
				/// Seven int results from a cleared quest, all passed to ToJson without any cast.
				/// </summary>
				public int ClearTime { get; set; }
				public int NumKilledGoblin { get; set; }
				public int NumKilledSkeleton { get; set; }
				public int NumKilledArmor { get; set; }
				public int NumKilledByKill { get; set; } 
				public int NumSkillChainMax { get; set; } 
				public int HpTotal { get; set; }
				public System.Action<ClearGvgQuestResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Seven fragments joined with six commas. Their order follows the array, from
					// clear_time through hp_total.
					var d1 = new string[] {
						"\"clear_time\":" +JsonExtensions.ToJson(ClearTime),
						"\"num_killed_goblin\":" +JsonExtensions.ToJson(NumKilledGoblin), 
						"\"num_killed_skeleton\":" +JsonExtensions.ToJson(NumKilledSkeleton), 
						"\"num_killed_armor\":" +JsonExtensions.ToJson(NumKilledArmor),
						"\"num_killed_by_kill\":" +JsonExtensions.ToJson(NumKilledByKill), 
						"\"num_skill_chain_max\":" +JsonExtensions.ToJson(NumSkillChainMax), 
						"\"hp_total\":" +JsonExtensions.ToJson(HpTotal)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ギルド応援
			public class CheerForGvgRequest : IDummyRequest<CheerForGvgResponse>
			{
				public CheerForGvgRequest()
				{

				}
				/// <summary>
				/// No inputs, so the body is {}.
				/// </summary>
				public System.Action<CheerForGvgResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// ギルド応援（複数）
			public class CheerForGvgMultiRequest : IDummyRequest<CheerForGvgMultiResponse>
			{
				public CheerForGvgMultiRequest()
				{

				}
				/// <summary>
				/// An int count rendered under count. Zero or negative values are not rejected
				/// here.
				/// </summary>
				public int Count { get; set; }  
				public System.Action<CheerForGvgMultiResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"count\":" +JsonExtensions.ToJson(Count)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ギルド用サポーター一覧を取得
			public class GetGvgQuestSupporterListRequest : IDummyRequest<GetGvgQuestSupporterListResponse>
			{
				public GetGvgQuestSupporterListRequest()
				{

				}
				/// <summary>
				/// No inputs. It only routes the supporter list to Success.
				/// </summary>
				public System.Action<GetGvgQuestSupporterListResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// ギルド用支援受付
			public class AnswerForGvgSupportRequest : IDummyRequest<AnswerForGvgSupportResponse>
			{
				public AnswerForGvgSupportRequest()
				{

				}
				/// <summary>
				/// A long chat id with the double-cast rendering.
				/// </summary>
				public long ChatId { get; set; }
				public System.Action<AnswerForGvgSupportResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// A single chat_id fragment built from the double value.
					var d1 = new string[] {
						"\"chat_id\":" +JsonExtensions.ToJson((double)ChatId)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ギルド用支援受付結果
			public class GetGvgSupportAnswerRequest : IDummyRequest<GetGvgSupportAnswerResponse>
			{
				public GetGvgSupportAnswerRequest()
				{

				}
				/// <summary>
				/// The chat id is again cast to double when rendered.
				/// </summary>
				public long ChatId { get; set; }
				/// <summary>
				/// A string date passed through as is. Its format is not checked or parsed here.
				/// </summary>
				public string LastCheckDate { get; set; }   
				public System.Action<GetGvgSupportAnswerResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					// Two fragments, chat_id then last_check_date.
					var d1 = new string[] {
						"\"chat_id\":" +JsonExtensions.ToJson((double)ChatId),
						"\"last_check_date\":" +JsonExtensions.ToJson(LastCheckDate)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ギルド用当日スケジュールを取得
			public class GetGvgTodayScheduleRequest : IDummyRequest<GetGvgTodayScheduleResponse>
			{
				public GetGvgTodayScheduleRequest()
				{

				}
				/// <summary>
				/// No inputs, so the body is {}.
				/// </summary>
				public System.Action<GetGvgTodayScheduleResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					return "{}";
				}
			}
			// ギルド用デッキ設定
			public class SetGvgDeckRequest : IDummyRequest<SetGvgDeckResponse>
			{
				public SetGvgDeckRequest()
				{

				}
				/// <summary>
				/// An int deck id rendered under deck_id.
				/// </summary>
				public int DeckId { get; set; }
				public System.Action<SetGvgDeckResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }

				public override string ToString() 
				{
					var d1 = new string[] {
						"\"deck_id\":" +JsonExtensions.ToJson(DeckId)
					};
					return "{" + string.Join(",", d1) + "}";
				}
			}
			// ギルド用メッセージ設定
			public partial class SetGvgMessageRequest : IDummyRequest<SetGvgMessageResponse>
			{
				public SetGvgMessageRequest()
				{

				}
				/// <summary>
				/// The guild message text, stored next to the two handlers. This class block
				/// contains no code that converts it.
				/// </summary>
				public string GvgMessage { get; set; }
				public System.Action<SetGvgMessageResponse> Success { get; set; }
				public RpcoderErrorHandler Error { get; set; }
			}
		}
	}
}
