/*
 * Answers each request from canned values held in memory instead of talking to a server. Test
 * setup first calls SetDummySuccess to register, per request method name, an ArrayList whose
 * positions map onto that response's fields, and may call SetDummyError to store an error. Each
 * request has two overloads: the short one passes null for the error handler, cancel check and
 * progress callback, and returns the long one's iterator. When first advanced, the long overload
 * calls HandleError and, only if that returns false, builds the response from the registered list
 * and passes it to the success callback, then yields null once. Every request reads the shared
 * dictionary, so registration must happen before the coroutine is advanced.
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
		/// Stays null until setSharedKey is called; getSharedKey returns it exactly as stored.
		/// </summary>
		string shared_key;
		/// <summary>
		/// Backing delegate for the Responded event; it starts null and is recombined as handlers
		/// are added or removed.
		/// </summary>
		private System.Action<LitJson.JsonData> fal;
		/// <summary>
		/// Starts as string.Empty rather than null, so getSessionId returns an empty string before
		/// any call to setSessionId.
		/// </summary>
		private string session_id = string.Empty;
		/// <summary>
		/// Canned results keyed by request method name, such as "Login". Each ArrayList holds one
		/// boxed value per response field, in the index order the matching method reads them.
		/// </summary>
		private Dictionary<string, ArrayList> dummySuccess = new Dictionary<string, ArrayList > ();
		/// <summary>
		/// Canned failure stored by SetDummyError; a non-null value makes IsError true.
		/// </summary>
		RpcoderError error;
		
		/// <summary>
		/// baseUrl is not stored, so BaseUrl stays null until the property is assigned.
		/// </summary>
		public ConnecterDummy (string baseUrl)
		{
			
		}

		/// <summary>
		/// The add and remove accessors are written out so that they wrap the private delegate
		/// field.
		/// </summary>
		public event Action<LitJson.JsonData> Responded
        {
            // Synchronized holds a lock on this instance for the call, so concurrent subscribers
            // cannot lose a handler while the multicast delegate is rebuilt.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { this.fal += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { this.fal -= value; }
		}
		public RpcoderErrorHandler ErrorHandler {
			get;
			set;
		}
		public string BaseUrl {
			get;
			set;
		}
		public Action<string> Logger {
			get;
			set;
		}
		public Func<string, string> CustomValidator {
			get;
			set;
		}
		/// <summary>
		/// Keeps nothing: the key and value are discarded, so no common parameter ever appears in a
		/// canned response.
		/// </summary>
		public void AddCommonParameter (string key, string value)
		{

		}
		public string RemoveCommonParameter (string key)
		{
			// Returns string.Empty for every key, whether or not it was ever passed to
			// AddCommonParameter.
			return string.Empty;
		}

		public void setSharedKey(string key){
			shared_key = key;
		}

		public string getSharedKey(){
			return shared_key;
		}

		/// <summary>
		/// Stores the value as given; passing null makes getSessionId return null instead of the
		/// initial empty string.
		/// </summary>
		public void setSessionId(string key){
			session_id = key;
		}

		public string getSessionId(){
			return session_id;
		}
		/// <summary>
		/// Registers the canned result list for one request; the name must match the literal that
		/// method passes to GetDummySuccess, for example "CheckClientVersion".
		/// </summary>
		public void SetDummySuccess (string functionName, ArrayList success)
		{
			// Dictionary.Add throws ArgumentException for a name already registered and
			// ArgumentNullException for a null name, and nothing here removes entries, so each
			// name can be registered once per instance. The list is kept by reference, so later
			// changes the caller makes to it show up in later responses.
			dummySuccess.Add(functionName,success);
	
		}
		
		private ArrayList GetDummySuccess(string functionName){
			// Throws KeyNotFoundException for an unregistered name; the exception propagates out
			// of the request iterator's MoveNext and is not passed to any error handler.
			return dummySuccess[functionName];
		
		}

		public void SetDummyError (RpcoderError error)
		{
			// Overwrites any earlier error; passing null clears it, so IsError becomes false
			// again.
			this.error = error;
		}
		
		/// <summary>
		/// True exactly when SetDummyError last stored a non-null error.
		/// </summary>
		private bool IsError {
			get {
				return error != null;
			}
		}

		/// <summary>
		/// This overload is not an iterator. It returns at once with the enumerator built by the
		/// full overload, whose body runs only when that enumerator is advanced.
		/// </summary>
		public IEnumerator CheckClientVersion (int clientVersion, int devicetype, Action<CheckClientVersionResponse> success)
		{
			return CheckClientVersion (clientVersion, devicetype, success, null, null, null);
		}

		/// <summary>
		/// Expects the "CheckClientVersion" list as [int, string]; for example, new ArrayList { 0,
		/// "store" } yields Rescode 0 and Storeurl "store".
		/// </summary>
		public IEnumerator CheckClientVersion (int clientVersion, int devicetype, Action<CheckClientVersionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			// HandleError receives this call's handler, which is null when the short overload is
			// used; success runs only when the result is false.
			if (!HandleError (error)) {
				// Each field calls GetDummySuccess again, so the dictionary is read once per
				// field. An index at or past the list's Count throws ArgumentOutOfRangeException,
				// and success is then not called.
				success (new CheckClientVersionResponse () {	
							Rescode = (int)GetDummySuccess("CheckClientVersion") [0],
							Storeurl = (string)GetDummySuccess("CheckClientVersion") [1]
							});
			}
			// By this point success has already run during the first MoveNext. This single null
			// yield ends the coroutine on the next step, which under Unity's coroutine runner is
			// the following frame.
			yield return null;
		}

		public IEnumerator FirstAuth (string encData, Action<FirstAuthResponse> success)
		{
			return FirstAuth (encData, success, null, null, null);
		}

		/// <summary>
		/// Reads five entries from "FirstAuth" as [string, string, int, string, string]. SessionId
		/// and Shared go only to the callback; setSessionId and setSharedKey are not called, so the
		/// stored session id and key keep their earlier values.
		/// </summary>
		public IEnumerator FirstAuth (string encData, Action<FirstAuthResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new FirstAuthResponse () {
					SessionId = (string)GetDummySuccess("FirstAuth") [0],
					Shared = (string)GetDummySuccess("FirstAuth") [1],
					ServerState = (int)GetDummySuccess("FirstAuth") [2],
					Summary = (string)GetDummySuccess("FirstAuth") [3],
					KingUrl = (string)GetDummySuccess("FirstAuth") [4]
				});
			}
			yield return null;
		}

		public IEnumerator RegistUser(string username, int devicetype, string deviceinfo, Action<RegistUserResponse> success)
		{
			return RegistUser(username, devicetype, deviceinfo, success, null, null, null);
		}

		/// <summary>
		/// The "RegistUser" list is [int, string, string] for Rescode, AccountId and Info; none of
		/// the arguments affect the result.
		/// </summary>
		public IEnumerator RegistUser(string username, int devicetype, string deviceinfo, Action<RegistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError(error)) {
				success (new RegistUserResponse() {
					Rescode = (int)GetDummySuccess("RegistUser") [0],
					AccountId = (string)GetDummySuccess("RegistUser") [1],
					Info = (string)GetDummySuccess("RegistUser") [2]
				});
			}
			yield return null;
		}

		public IEnumerator RunFirstGacha(Action<RunFirstGachaResponse> success)
		{
			return RunFirstGacha(success, null, null, null);
		}

		/// <summary>
		/// "RunFirstGacha" needs [int, List&lt;UserDetailCardContainer&gt;,
		/// List&lt;UserDeckContainer&gt;]. The list casts are reference casts, so a
		/// List&lt;object&gt; or a plain ArrayList in those slots throws InvalidCastException even
		/// when its items have the right type.
		/// </summary>
		public IEnumerator RunFirstGacha(Action<RunFirstGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError(error)) {
				success (new RunFirstGachaResponse() {
					Rescode = (int)GetDummySuccess("RunFirstGacha") [0],
					GachaCardList = (List<LitJson.CalreTo.UserDetailCardContainer>)GetDummySuccess("RunFirstGacha") [1],
					UserDeckList = (List<LitJson.CalreTo.UserDeckContainer>)GetDummySuccess("RunFirstGacha")[2]
			}); }
			yield return null;
		}

		public IEnumerator Login(string accountId, int devicetype, string deviceinfo, Action<LoginResponse> success)
		{
			return Login(accountId, devicetype, deviceinfo, success, null, null, null);
		}

		/// <summary>
		/// "Login" needs 13 entries, at indices 0 to 12. Unboxing must match the type exactly:
		/// index 9 needs a boxed long, so storing 5 (a boxed int) throws InvalidCastException while
		/// 5L works. Indices 0, 2, 3 and 10 need int, not long.
		/// </summary>
		public IEnumerator Login(string accountId, int devicetype, string deviceinfo, Action<LoginResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				// Object initializer assignments run in textual order, so a bad entry at index 6
				// stops the build after indices 0 to 5 have been read, and success is never
				// called.
				success (new LoginResponse() {
					Rescode = (int)GetDummySuccess("Login") [0],
					BestSupportUserName =  (string)GetDummySuccess("Login") [1],
					SupportCount = (int)GetDummySuccess("Login") [2],
					SupportFp = (int)GetDummySuccess("Login") [3],
					FirstLoginData = (List<LitJson.CalreTo.LoginDataContainer>)GetDummySuccess("Login") [4],
					NewsList = (List<LitJson.CalreTo.NewsContainer>)GetDummySuccess("Login") [5],
					ExpTbl = (List<LitJson.CalreTo.DbResCardExpTable>)GetDummySuccess("Login") [6],
					UserExpTbl = (List<LitJson.CalreTo.DbResUserExpTable>)GetDummySuccess("Login") [7],
					NovelChar = (List<LitJson.CalreTo.DbResNovelChar>)GetDummySuccess("Login") [8],
					ChatRoomId = (long)GetDummySuccess("Login") [9],
					ChatRoomType = (int)GetDummySuccess("Login") [10],
					ChatRoomName = (string)GetDummySuccess("Login") [11],
					UserSetting = (List<LitJson.CalreTo.UserSettingContainer>)GetDummySuccess("Login") [12]
				});
			}
			yield return null;
		}

		public IEnumerator CheckUserName(string username, Action<CheckUserNameResponse> success)
		{
			return CheckUserName(username, success, null, null, null);
		}

		/// <summary>
		/// "CheckUserName" is [int, string]; the username argument is not echoed, so Username comes
		/// only from index 1.
		/// </summary>
		public IEnumerator CheckUserName(string username, Action<CheckUserNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new CheckUserNameResponse() {
					Rescode = (int)GetDummySuccess("CheckUserName") [0],
					Username = (string)GetDummySuccess("CheckUserName") [1]
					});
			}
			yield return null;
		}

		public IEnumerator SetDeviceToken(int devicetype, string deviceinfo, string deviceToken, Action<SetDeviceTokenResponse> success)
		{
			return SetDeviceToken(devicetype, deviceinfo, deviceToken, success, null, null, null);
		}

		/// <summary>
		/// Only index 0 of "SetDeviceToken" is read, so a one-element list is enough and any extra
		/// entries are ignored.
		/// </summary>
		public IEnumerator SetDeviceToken(int devicetype, string deviceinfo, string deviceToken, Action<SetDeviceTokenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new SetDeviceTokenResponse() {
					Rescode = (int)GetDummySuccess("SetDeviceToken") [0]
				});
			}
			yield return null;
		}

		public IEnumerator GetLayoutXml(string xmlName, Action<GetLayoutXmlResponse> success)
		{
			return GetLayoutXml(xmlName, success, null, null, null);
		}

		/// <summary>
		/// "GetLayoutXml" is [int, string, string]; XmlName comes from index 1, not from the
		/// xmlName argument.
		/// </summary>
		public IEnumerator GetLayoutXml(string xmlName, Action<GetLayoutXmlResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetLayoutXmlResponse() {
					Rescode = (int)GetDummySuccess("GetLayoutXml") [0],
					XmlName = (string)GetDummySuccess("GetLayoutXml") [1],
					XmlData = (string)GetDummySuccess("GetLayoutXml") [2]
				});
			}
			yield return null;
		}

		public IEnumerator ReadFullBanner(int bannerId, Action<ReadFullBannerResponse> success)
		{
			return ReadFullBanner (bannerId, success, null, null, null);
		}

		/// <summary>
		/// Returns a response with every field at its default and reads no canned list, so
		/// "ReadFullBanner" does not need to be registered. A stored error still goes through
		/// HandleError first.
		/// </summary>
		public IEnumerator ReadFullBanner(int bannerId, Action<ReadFullBannerResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new ReadFullBannerResponse() {
				});
			}
			yield return null;
		}

		public IEnumerator GetMyPage(int devicetype, Action<GetMyPageResponse> success)
		{
			return GetMyPage (devicetype, success, null, null, null);
		}

		/// <summary>
		/// "GetMyPage" needs 17 entries, at indices 0 to 16: int at 0, 5 to 9 and 16, and lists at
		/// the rest. A null in an int slot throws NullReferenceException when unboxed, while a null
		/// in a list slot simply leaves that field null.
		/// </summary>
		public IEnumerator GetMyPage(int devicetype, Action<GetMyPageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetMyPageResponse() {
					Rescode = (int)GetDummySuccess("GetMyPage") [0],
					UserBase = (List<LitJson.CalreTo.UserBaseContainer>)GetDummySuccess("GetMyPage") [1],
					FirstLoginData = (List<LitJson.CalreTo.LoginDataContainer>)GetDummySuccess("GetMyPage") [2],
					BannerListL = (List<LitJson.CalreTo.MypageBannerContainer>)GetDummySuccess("GetMyPage") [3],
					BannerListS = (List<LitJson.CalreTo.MypageBannerContainer>)GetDummySuccess("GetMyPage") [4],
					NumPresent = (int)GetDummySuccess("GetMyPage") [5],
					NumFriendRequest = (int)GetDummySuccess("GetMyPage") [6],
					NumTrophy = (int)GetDummySuccess("GetMyPage") [7],
					NumNews = (int)GetDummySuccess("GetMyPage") [8],
					NumEmblem = (int)GetDummySuccess("GetMyPage") [9],
					GvgInfo = (List<LitJson.CalreTo.GvgInfoContainer>)GetDummySuccess("GetMyPage") [10],
					RaidInfo = (List<LitJson.CalreTo.RaidInfoContainer>)GetDummySuccess("GetMyPage") [11],
					StoryEventInfo = (List<LitJson.CalreTo.StoryEventInfoContainer>)GetDummySuccess("GetMyPage") [12],
					MusouInfo = (List<LitJson.CalreTo.MusouInfoContainer>)GetDummySuccess("GetMyPage") [13],
					UrlList = (List<LitJson.CalreTo.UrlContainer>)GetDummySuccess("GetMyPage") [14],
					LimitList = (List<LitJson.CalreTo.UserLimitContainer>)GetDummySuccess("GetMyPage") [15],
					ShopSaleMode = (int)GetDummySuccess("GetMyPage") [16]
				});
			}
			yield return null;
		}

		public IEnumerator GetUserLimitList(int devicetype, Action<GetUserLimitListResponse> success)
		{
			return GetUserLimitList (devicetype, success, null, null, null);
		}

		/// <summary>
		/// "GetUserLimitList" has no Rescode slot: index 0 is the time-limit list and index 1 is
		/// the count-limit list.
		/// </summary>
		public IEnumerator GetUserLimitList(int devicetype, Action<GetUserLimitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetUserLimitListResponse() {
					TimeLimitList = (List<LitJson.CalreTo.UserLimitContainer>)GetDummySuccess("GetUserLimitList")[0],
					CountLimitList = (List<LitJson.CalreTo.UserLimitCountContainer>)GetDummySuccess("GetUserLimitList")[1]
				});
			}
			yield return null;
		}

		public IEnumerator GetProfile(long targetUserId, Action<GetProfileResponse> success)
		{
			return GetProfile (targetUserId, success, null, null, null);
		}

		/// <summary>
		/// "GetProfile" needs 7 entries. The four flags at indices 3 to 6 are ints, so a boxed bool
		/// true in any of them fails the unboxing cast.
		/// </summary>
		public IEnumerator GetProfile(long targetUserId, Action<GetProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetProfileResponse() {
					Rescode = (int)GetDummySuccess("GetProfile") [0],
					Profile = (List<LitJson.CalreTo.UserProfileContainer>)GetDummySuccess("GetProfile") [1],
					Clan = (List<LitJson.CalreTo.ClanListContainer>)GetDummySuccess("GetProfile") [2],
					IsBlocked = (int)GetDummySuccess("GetProfile") [3],
					IsFavorite = (int)GetDummySuccess("GetProfile") [4],
					IsFriend = (int)GetDummySuccess("GetProfile") [5],
					IsFriendRequested = (int)GetDummySuccess("GetProfile") [6],
				});
			}
			yield return null;
		}

		public IEnumerator GetLeaderCardDetail(long targetUserId, Action<GetLeaderCardDetailResponse> success)
		{
			return GetLeaderCardDetail (targetUserId, success, null, null, null);
		}

		/// <summary>
		/// A single entry: index 0 must be a List&lt;UserDetailCardContainer&gt;.
		/// </summary>
		public IEnumerator GetLeaderCardDetail(long targetUserId, Action<GetLeaderCardDetailResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetLeaderCardDetailResponse() {
					LeaderCardDetail = (List<LitJson.CalreTo.UserDetailCardContainer>)GetDummySuccess("GetLeaderCardDetail") [0]
				});
			}
			yield return null;
		}

		public IEnumerator GetQuestListCompress(Action<GetQuestListCompressResponse> success)
		{
			return GetQuestListCompress (success, null, null, null);
		}

		/// <summary>
		/// "GetQuestListCompress" needs 14 entries. Indices 3 to 10 all use EventQuestContainer
		/// lists, so swapping two of them runs without error but fills the wrong fields.
		/// </summary>
		public IEnumerator GetQuestListCompress(Action<GetQuestListCompressResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetQuestListCompressResponse() {
					Rescode = (int)GetDummySuccess("GetQuestListCompress") [0],
					Questlist = (List<LitJson.CalreTo.QuestMapContainer>)GetDummySuccess("GetQuestListCompress") [1],
					Exquestlist = (List<LitJson.CalreTo.QuestMapContainer>)GetDummySuccess("GetQuestListCompress") [2],
					Guerrillalist = (List<LitJson.CalreTo.EventQuestContainer>)GetDummySuccess("GetQuestListCompress") [3],
					Dailylist = (List<LitJson.CalreTo.EventQuestContainer>)GetDummySuccess("GetQuestListCompress") [4],
					Storylist = (List<LitJson.CalreTo.EventQuestContainer>)GetDummySuccess("GetQuestListCompress") [5],
					Droplist = (List<LitJson.CalreTo.EventQuestContainer>)GetDummySuccess("GetQuestListCompress") [6],
					Raidlist = (List<LitJson.CalreTo.EventQuestContainer>)GetDummySuccess("GetQuestListCompress") [7],
					Musoulist = (List<LitJson.CalreTo.EventQuestContainer>)GetDummySuccess("GetQuestListCompress") [8],
					Splist = (List<LitJson.CalreTo.EventQuestContainer>)GetDummySuccess("GetQuestListCompress") [9],
					Splist2 = (List<LitJson.CalreTo.EventQuestContainer>)GetDummySuccess("GetQuestListCompress") [10],
					UrlList = (List<LitJson.CalreTo.UrlContainer>)GetDummySuccess("GetQuestListCompress") [11],
					RaidInfo = (List<LitJson.CalreTo.RaidInfoContainer>)GetDummySuccess("GetQuestListCompress") [12],
					UserBase = (List<LitJson.CalreTo.UserBaseContainer>)GetDummySuccess("GetQuestListCompress") [13]
				});
			}
			yield return null;
		}

		public IEnumerator GetNormalQuestList(Action<GetNormalQuestListResponse> success)
		{
			return GetNormalQuestList (success, null, null, null);
		}

		/// <summary>
		/// "GetNormalQuestList" needs 6 entries. Its quest lists use QuestMapNormalContainer, not
		/// the QuestMapContainer of the compressed variant, so reusing those list objects here
		/// throws InvalidCastException.
		/// </summary>
		public IEnumerator GetNormalQuestList(Action<GetNormalQuestListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetNormalQuestListResponse() {
					Rescode = (int)GetDummySuccess("GetNormalQuestList") [0],
					Questlist = (List<LitJson.CalreTo.QuestMapNormalContainer>)GetDummySuccess("GetNormalQuestList")[1],
					Exquestlist = (List<LitJson.CalreTo.QuestMapNormalContainer>)GetDummySuccess("GetNormalQuestList")[2],
					UrlList = (List<LitJson.CalreTo.UrlContainer>)GetDummySuccess("GetNormalQuestList")[3],
					RaidInfo = (List<LitJson.CalreTo.RaidInfoContainer>)GetDummySuccess("GetNormalQuestList")[4],
					UserBase = (List<LitJson.CalreTo.UserBaseContainer>)GetDummySuccess("GetNormalQuestList")[5]
				});
			}
			yield return null;
		}

		public IEnumerator GetEventList(Action<GetEventListResponse> success)
		{
			return GetEventList (success, null, null, null);
		}

		/// <summary>
		/// "GetEventList" is [int, List&lt;EventContainer&gt;].
		/// </summary>
		public IEnumerator GetEventList(Action<GetEventListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetEventListResponse() {
					Rescode = (int)GetDummySuccess("GetEventList") [0],
					EventList = (List<LitJson.CalreTo.EventContainer>)GetDummySuccess("GetEventList")[1]
				});
			}
			yield return null;
		}

		public IEnumerator GetQuestNovelList(Action<GetQuestNovelListResponse> success)
		{
			return GetQuestNovelList (success, null, null, null);
		}

		/// <summary>
		/// "GetQuestNovelList" has no Rescode slot; indices 0 to 2 are three StoryContainer lists,
		/// read in normal, event, hero order.
		/// </summary>
		public IEnumerator GetQuestNovelList(Action<GetQuestNovelListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetQuestNovelListResponse() {
					Normalnovellist = (List<LitJson.CalreTo.StoryContainer>)GetDummySuccess("GetQuestNovelList")[0],
					Eventnovellist = (List<LitJson.CalreTo.StoryContainer>)GetDummySuccess("GetQuestNovelList")[1],
					Heronovellist = (List<LitJson.CalreTo.StoryContainer>)GetDummySuccess("GetQuestNovelList")[2]
				});
			}
			yield return null;
		}

		public IEnumerator GetQuestSupporterList(Action<GetQuestSupporterListResponse> success)
		{
			return GetQuestSupporterList (success, null, null, null);
		}

		/// <summary>
		/// A single entry: index 0 must be a List&lt;SupportUserListContainer&gt;.
		/// </summary>
		public IEnumerator GetQuestSupporterList(Action<GetQuestSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetQuestSupporterListResponse() {
					SupportUserList = (List<LitJson.CalreTo.SupportUserListContainer>)GetDummySuccess("GetQuestSupporterList")[0]
				});
			}
			yield return null;
		}

		public IEnumerator StartQuest(int questId, int deck, string supportId, Action<StartQuestResponse> success)
		{
			return StartQuest (questId, deck, supportId, success, null, null, null);
		}

		/// <summary>
		/// "StartQuest" needs 20 entries, at indices 0 to 19. Index 5 must be a List&lt;long&gt;,
		/// not a List&lt;int&gt;; indices 0, 9 to 14 and 19 are ints; 2 and 3 are XML strings.
		/// </summary>
		public IEnumerator StartQuest(int questId, int deck, string supportId, Action<StartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new StartQuestResponse() {
					Rescode = (int)GetDummySuccess("StartQuest") [0],
					Quest = (List<LitJson.CalreTo.DbResQuest>)GetDummySuccess("StartQuest") [1],
					MapXml = (string)GetDummySuccess("StartQuest") [2],
					FormationXml = (string)GetDummySuccess("StartQuest") [3],
					QuestCardList = (List<LitJson.CalreTo.UserBattleCardContainer>)GetDummySuccess("StartQuest") [4],
					QuestDeckList = (List<long>)GetDummySuccess("StartQuest") [5],
					ClanEquipList = (List<LitJson.CalreTo.ClanEquipBattleContainer>)GetDummySuccess("StartQuest") [6],
					QuestEnemyList = (List<LitJson.CalreTo.EnemyContainer>)GetDummySuccess("StartQuest") [7],
					QuestBossList = (List<LitJson.CalreTo.BossContainer>)GetDummySuccess("StartQuest") [8],
					GetExp = (int)GetDummySuccess("StartQuest") [9],
					GetMoney = (int)GetDummySuccess("StartQuest") [10],
					GetOrb = (int)GetDummySuccess("StartQuest") [11],
					GetAp = (int)GetDummySuccess("StartQuest") [12],
					GetJuel = (int)GetDummySuccess("StartQuest") [13],
					GetTicket = (int)GetDummySuccess("StartQuest") [14],
					QuestItemList = (List<LitJson.CalreTo.UserItemContainer>)GetDummySuccess("StartQuest") [15],
					QuestBadgeList = (List<LitJson.CalreTo.UserBadgeContainer>)GetDummySuccess("StartQuest") [16],
					QuestGetCardList = (List<LitJson.CalreTo.MasterCardContainer>)GetDummySuccess("StartQuest") [17],
					UserBase = (List<LitJson.CalreTo.UserBaseContainer>)GetDummySuccess("StartQuest") [18],
					CollaborationType = (int)GetDummySuccess("StartQuest") [19]
				});
			}
			yield return null;
		}

		public IEnumerator GetNovel(string novelId, Action<GetNovelResponse> success)
		{
			return GetNovel (novelId, success, null, null, null);
		}

		/// <summary>
		/// "GetNovel" needs 5 entries: indices 1 to 3 must be List&lt;int&gt;, and index 4 is the
		/// novel data string.
		/// </summary>
		public IEnumerator GetNovel(string novelId, Action<GetNovelResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GetNovelResponse() {
					Rescode = (int)GetDummySuccess("GetNovel") [0],
					Loadimglist = (List<int>)GetDummySuccess("GetNovel") [1],
					Loadbgilist = (List<int>)GetDummySuccess("GetNovel") [2],
					Loadbgmlist = (List<int>)GetDummySuccess("GetNovel") [3],
					Noveldata = (string)GetDummySuccess("GetNovel")[4]
				});
			}
			yield return null;
		}

		public IEnumerator ClearQuest(int questId, int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, Action<ClearQuestResponse> success)
		{
			return ClearQuest (questId, clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, success, null, null, null);
		}

		/// <summary>
		/// "ClearQuest" needs 12 entries. Index 6 must be a boxed bool, unlike the int flags used
		/// elsewhere, and index 3 a List&lt;long&gt;. None of the quest statistics arguments change
		/// the response.
		/// </summary>
		public IEnumerator ClearQuest(int questId, int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, Action<ClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success(new ClearQuestResponse
{
Rescode = (int)GetDummySuccess("ClearQuest") [0],
LvUpUser = (List<LitJson.CalreTo.QuestLvUpUserContainer>)GetDummySuccess("ClearQuest")[1],
LvUpCardList = (List<LitJson.CalreTo.QuestLvUpCardContainer>)GetDummySuccess("ClearQuest")[2],
LvUpDeckList = (List<long>)GetDummySuccess("ClearQuest")[3],
TimebonusMoney = (int)GetDummySuccess("ClearQuest") [4],
TimebonusOrb = (int)GetDummySuccess("ClearQuest") [5],
Novel = (bool)GetDummySuccess("ClearQuest") [6],
NovelId = (string)GetDummySuccess("ClearQuest") [7],
UserBase = (List<LitJson.CalreTo.UserBaseContainer>)GetDummySuccess("ClearQuest") [8],
UserCardList = (List<LitJson.CalreTo.UserDetailCardContainer>)GetDummySuccess("ClearQuest")[9],
UserDeckList = (List<LitJson.CalreTo.UserDeckContainer>)GetDummySuccess("ClearQuest")[10],
IsEncountRaid = (int)GetDummySuccess("ClearQuest")[11]
});}
			yield return null;
		}
		
		public IEnumerator SendQuestRecord(IEnumerable<string> recordsCount, Action<SendQuestRecordResponse> success)
		{
			return SendQuestRecord (recordsCount, success, null, null, null);
		}

		/// <summary>
		/// Only index 0 of "SendQuestRecord" is read; the records sequence passed in does not
		/// affect the response.
		/// </summary>
		public IEnumerator SendQuestRecord(IEnumerable<string> recordsCount, Action<SendQuestRecordResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new SendQuestRecordResponse() {
					Rescode = (int)GetDummySuccess("SendQuestRecord") [0]
				});
			}
			yield return null;
		}

		public IEnumerator ProcessQuest(Action<ProcessQuestResponse> success)
		{
			return ProcessQuest (success, null, null, null);
		}

		/// <summary>
		/// A single int entry at index 0 of "ProcessQuest".
		/// </summary>
		public IEnumerator ProcessQuest(Action<ProcessQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new ProcessQuestResponse() {
					Rescode = (int)GetDummySuccess("ProcessQuest") [0]
				});
			}
			yield return null;
		}

		public IEnumerator ContinueQuest(int questId, Action<ContinueQuestResponse> success)
		{
			return ContinueQuest (questId, success, null, null, null);
		}

		/// <summary>
		/// "ContinueQuest" is [int, int], for Rescode and Juel.
		/// </summary>
		public IEnumerator ContinueQuest(int questId, Action<ContinueQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new ContinueQuestResponse() {
					Rescode = (int)GetDummySuccess("ContinueQuest") [0],
					Juel = (int)GetDummySuccess("ContinueQuest") [1]
				});
			}
			yield return null;
		}

		public IEnumerator GameOver(Action<GameOverResponse> success)
		{
			return GameOver (success, null, null, null);
		}

		/// <summary>
		/// Like ReadFullBanner, this needs no registered list: success receives an empty
		/// GameOverResponse unless HandleError returns true.
		/// </summary>
		public IEnumerator GameOver(Action<GameOverResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new GameOverResponse());
			}
			yield return null;
		}

		public IEnumerator RestHp(Action<RestHpResponse> success)
		{
			return RestHp (success, null, null, null);
		}

		/// <summary>
		/// A single int entry at index 0 of "RestHp"; a missing registration throws
		/// KeyNotFoundException when the iterator first advances.
		/// </summary>
		public IEnumerator RestHp(Action<RestHpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (!HandleError (error)) {
				success (new RestHpResponse() {
					Rescode = (int)GetDummySuccess("RestHp") [0]
				});
			}
			yield return null;
		}

	}
}
