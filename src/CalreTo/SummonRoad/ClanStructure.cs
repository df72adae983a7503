/*
 * Holds response shapes that each pair settable properties with two static Parse overloads and a
 * ToString override. Parse(string) only reads the text into a LitJson JsonData tree with
 * JsonMapper.ToObject and passes it to Parse(JsonData), which returns the result of the Create<T>
 * extension called with a null argument. ToString builds a JSON object by hand. Each property
 * becomes one "key":value piece under a snake_case key, each list becomes a bracketed array of its
 * items' ToJson output, and the pieces are joined with commas inside braces. ToString needs every
 * list property set first, because LINQ's Select throws on a null source.
 */
using System.Linq;
using System.Collections.Generic;
using Ionic.Zip;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// Carries a single integer result code and nothing else.
    /// </summary>
    public class CreateClanResponse
    {
        public CreateClanResponse() {}
        /// <summary>
        /// An int defaults to 0, so ToString on a fresh, unparsed instance still writes a rescode
        /// piece.
        /// </summary>
        public int Rescode { get; set; }

        public override string ToString()
        {
            // With one entry, Join inserts no comma, so the output is just that piece wrapped in
            // braces.
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        /// <summary>
        /// Parsing happens in two steps, so malformed text fails inside JsonMapper.ToObject before
        /// Create is ever reached.
        /// </summary>
        public static CreateClanResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        /// <summary>
        /// Taking an already-built JsonData lets a caller that holds a sub-tree of a larger
        /// document build the object without serializing it back to text.
        /// </summary>
        public static CreateClanResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<CreateClanResponse>(null);
        }
    }
    /// <summary>
    /// The widest shape here, with six list properties and three int values. ToString always writes
    /// them in the order rescode, clan, equip_list, member_list, gj_amount, gvg_info, gvg_result,
    /// layout_clan, num_new_clan_emblem, whatever order they were assigned in.
    /// </summary>
    public class GetClanResponse
    {
        public GetClanResponse() {}
        public int Rescode { get; set; }
        public List<LitJson.CalreTo.ClanContainer> Clan { get; set; }
        public List<LitJson.CalreTo.ClanEquipContainer> EquipList { get; set; }
        public List<LitJson.CalreTo.ClanMemberContainer> MemberList { get; set; }
        public int GjAmount { get; set; }
        public List<LitJson.CalreTo.GvgInfoContainer> GvgInfo { get; set; }
        public List<LitJson.CalreTo.GvgResultContainer> GvgResult { get; set; }
        public List<LitJson.CalreTo.LayoutClanTopContainer> LayoutClan { get; set; }
        public int NumNewClanEmblem { get; set; }

        public override string ToString()
        {
            // All six lists are dereferenced here, so every one must be non-null. An empty list
            // still yields its key, as in "clan":[]. With two items whose ToJson returns A and B,
            // the piece is "clan":[A,B].
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson(),
                "\"clan\":[" + string.Join(",", Clan.Select(i => i.ToJson()).ToArray()) + "]",
                "\"equip_list\":[" + string.Join(",", EquipList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"member_list\":[" + string.Join(",", MemberList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"gj_amount\":" + GjAmount.ToJson(),
                "\"gvg_info\":[" + string.Join(",", GvgInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"gvg_result\":[" + string.Join(",", GvgResult.Select(i => i.ToJson()).ToArray()) + "]",
                "\"layout_clan\":[" + string.Join(",", LayoutClan.Select(i => i.ToJson()).ToArray()) + "]",
                "\"num_new_clan_emblem\":" + NumNewClanEmblem.ToJson()
            };
            // Nine pieces are joined with eight commas, and no trailing comma appears, since Join
            // only puts the separator between pieces.
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetClanResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetClanResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetClanResponse>(null);
        }
    }
    /// <summary>
    /// Wraps one list under clan_info and, unlike the Rescode-bearing classes here, has no result
    /// code.
    /// </summary>
    public class GetClanInfoResponse
    {
        public GetClanInfoResponse() {}
        public List<LitJson.CalreTo.ClanListContainer> ClanInfo { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"clan_info\":[" + string.Join(",", ClanInfo.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetClanInfoResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetClanInfoResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetClanInfoResponse>(null);
        }
    }
    /// <summary>
    /// Holds one list under clan_base, and ToString throws while ClanBase is still null.
    /// </summary>
    public class GetClanBaseResponse
    {
        public GetClanBaseResponse() {}
        public List<LitJson.CalreTo.ClanBaseContainer> ClanBase { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"clan_base\":[" + string.Join(",", ClanBase.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetClanBaseResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetClanBaseResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetClanBaseResponse>(null);
        }
    }
    /// <summary>
    /// Has the same equip_list and gj_amount pair as GetClanResponse, without a result code;
    /// equip_list is written before gj_amount.
    /// </summary>
    public class GetClanEquipResponse
    {
        public GetClanEquipResponse() {}
        public List<LitJson.CalreTo.ClanEquipContainer> EquipList { get; set; }
        public int GjAmount { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"equip_list\":[" + string.Join(",", EquipList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"gj_amount\":" + GjAmount.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetClanEquipResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetClanEquipResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetClanEquipResponse>(null);
        }
    }
    /// <summary>
    /// Carries the two fields of GetClanEquipResponse with rescode in front, written in the order
    /// rescode, equip_list, gj_amount.
    /// </summary>
    public class ContributionClanEquipResponse
    {
        public ContributionClanEquipResponse() {}
        public int Rescode { get; set; }
        public List<LitJson.CalreTo.ClanEquipContainer> EquipList { get; set; }
        public int GjAmount { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson(),
                "\"equip_list\":[" + string.Join(",", EquipList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"gj_amount\":" + GjAmount.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static ContributionClanEquipResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static ContributionClanEquipResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<ContributionClanEquipResponse>(null);
        }
    }
    /// <summary>
    /// Has the same rescode-only shape as CreateClanResponse; only the type that Parse returns
    /// differs.
    /// </summary>
    public class UpdateClanNameResponse
    {
        public UpdateClanNameResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static UpdateClanNameResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static UpdateClanNameResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<UpdateClanNameResponse>(null);
        }
    }
    /// <summary>
    /// Is another rescode-only shape, whose ToString output is identical to the other single-key
    /// classes for the same code value.
    /// </summary>
    public class UpdateClanProfileResponse
    {
        public UpdateClanProfileResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static UpdateClanProfileResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static UpdateClanProfileResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<UpdateClanProfileResponse>(null);
        }
    }
    /// <summary>
    /// Is rescode only, so a serialized instance gives no field that tells it apart from its
    /// siblings.
    /// </summary>
    public class UpdateClanMemoResponse
    {
        public UpdateClanMemoResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static UpdateClanMemoResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static UpdateClanMemoResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<UpdateClanMemoResponse>(null);
        }
    }
    /// <summary>
    /// Is rescode only; its two Parse overloads differ from the others only in the Create type
    /// argument.
    /// </summary>
    public class UpdateClanPlanResponse
    {
        public UpdateClanPlanResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static UpdateClanPlanResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static UpdateClanPlanResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<UpdateClanPlanResponse>(null);
        }
    }
    /// <summary>
    /// Is rescode only, with output of the form {"rescode":...}.
    /// </summary>
    public class UpdateClanAddLimitResponse
    {
        public UpdateClanAddLimitResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static UpdateClanAddLimitResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static UpdateClanAddLimitResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<UpdateClanAddLimitResponse>(null);
        }
    }
    /// <summary>
    /// Is rescode only, and a value left unset is written as its default of 0.
    /// </summary>
    public class UpdateClanBattleScheduleResponse
    {
        public UpdateClanBattleScheduleResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static UpdateClanBattleScheduleResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static UpdateClanBattleScheduleResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<UpdateClanBattleScheduleResponse>(null);
        }
    }
    /// <summary>
    /// Pairs a member list with two long values that ToString writes through a double cast.
    /// </summary>
    public class GetClanMemberResponse
    {
        public GetClanMemberResponse() {}
        public List<LitJson.CalreTo.ClanMemberContainer> MemberList { get; set; }
        public long LockTime { get; set; }
        public long UnlockTime { get; set; }

        public override string ToString()
        {
            // LockTime and UnlockTime are cast to double before ToJson, so a value is written
            // exactly only while its magnitude stays within 2^53 (9007199254740992); a value such
            // as 1700000000 converts unchanged.
            var properties = new []{
                "\"member_list\":[" + string.Join(",", MemberList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"lock_time\":" + ((double)LockTime).ToJson(),
                "\"unlock_time\":" + ((double)UnlockTime).ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetClanMemberResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetClanMemberResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetClanMemberResponse>(null);
        }
    }
    /// <summary>
    /// Has the same member_list as GetClanMemberResponse, without lock_time and unlock_time.
    /// </summary>
    public class GetOtherClanMemberResponse
    {
        public GetOtherClanMemberResponse() {}
        public List<LitJson.CalreTo.ClanMemberContainer> MemberList { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"member_list\":[" + string.Join(",", MemberList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetOtherClanMemberResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetOtherClanMemberResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetOtherClanMemberResponse>(null);
        }
    }
    /// <summary>
    /// Pairs a result code with a member list, and ToString writes rescode first, then member_list.
    /// </summary>
    public class UpdateClanMemberJobResponse
    {
        public UpdateClanMemberJobResponse() {}
        public int Rescode { get; set; }
        public List<LitJson.CalreTo.ClanMemberContainer> MemberList { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson(),
                "\"member_list\":[" + string.Join(",", MemberList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static UpdateClanMemberJobResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static UpdateClanMemberJobResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<UpdateClanMemberJobResponse>(null);
        }
    }
    /// <summary>
    /// Holds a list of ClanListContainer under clan_list. GetClanInfoResponse holds the same
    /// element type under clan_info, and GetScoutClanListResponse uses this same key.
    /// </summary>
    public class GetRecruitClanListResponse
    {
        public GetRecruitClanListResponse() {}
        public List<LitJson.CalreTo.ClanListContainer> ClanList { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"clan_list\":[" + string.Join(",", ClanList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetRecruitClanListResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetRecruitClanListResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetRecruitClanListResponse>(null);
        }
    }
    /// <summary>
    /// Is rescode only, like the other single-code classes in this file.
    /// </summary>
    public class AddRecruitUserResponse
    {
        public AddRecruitUserResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static AddRecruitUserResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static AddRecruitUserResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<AddRecruitUserResponse>(null);
        }
    }
    /// <summary>
    /// Holds user_list of ClanRecruitUserListContainer. GetScoutUserListResponse writes the same
    /// key with a different element type, so the key alone does not tell the two apart.
    /// </summary>
    public class GetRecruitUserListResponse
    {
        public GetRecruitUserListResponse() {}
        public List<LitJson.CalreTo.ClanRecruitUserListContainer> UserList { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetRecruitUserListResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetRecruitUserListResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetRecruitUserListResponse>(null);
        }
    }
    /// <summary>
    /// Is rescode only; its output matches AddRecruitUserResponse for an equal code.
    /// </summary>
    public class AnswerRecruitResponse
    {
        public AnswerRecruitResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static AnswerRecruitResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static AnswerRecruitResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<AnswerRecruitResponse>(null);
        }
    }
    /// <summary>
    /// Is rescode only, and its ToString produces exactly one key.
    /// </summary>
    public class AddScoutUserResponse
    {
        public AddScoutUserResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static AddScoutUserResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static AddScoutUserResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<AddScoutUserResponse>(null);
        }
    }
    /// <summary>
    /// Holds user_list of ClanScoutUserListContainer, which must be non-null before ToString.
    /// </summary>
    public class GetScoutUserListResponse
    {
        public GetScoutUserListResponse() {}
        public List<LitJson.CalreTo.ClanScoutUserListContainer> UserList { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetScoutUserListResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetScoutUserListResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetScoutUserListResponse>(null);
        }
    }
    /// <summary>
    /// Is rescode only, with the same two-step Parse as every class here.
    /// </summary>
    public class DoScoutUserResponse
    {
        public DoScoutUserResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static DoScoutUserResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static DoScoutUserResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<DoScoutUserResponse>(null);
        }
    }
    /// <summary>
    /// Has the same clan_list key and element type as GetRecruitClanListResponse, so their ToString
    /// output has an identical form.
    /// </summary>
    public class GetScoutClanListResponse
    {
        public GetScoutClanListResponse() {}
        public List<LitJson.CalreTo.ClanListContainer> ClanList { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"clan_list\":[" + string.Join(",", ClanList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetScoutClanListResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetScoutClanListResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetScoutClanListResponse>(null);
        }
    }
    /// <summary>
    /// Is rescode only, and an empty-bodied constructor leaves Rescode at 0.
    /// </summary>
    public class AnswerScoutResponse
    {
        public AnswerScoutResponse() {}
        public int Rescode { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"rescode\":" + Rescode.ToJson()
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static AnswerScoutResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static AnswerScoutResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<AnswerScoutResponse>(null);
        }
    }
}
