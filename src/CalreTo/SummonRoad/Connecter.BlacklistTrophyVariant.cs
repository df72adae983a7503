/*
 * Adds nine request methods to the partial Connecter, covering serial-code use, the favorite-user
 * list, the blacklist and trophies. Each method posts a LitJson body to one v4 endpoint through
 * base.SubmitPost and returns the IWebAsyncProcess it gives back. In the completion callback, a
 * successful body is Base64-decoded, run through RC4Util.Cipher with shared_key and read as UTF-8.
 * A null error handler is replaced by ErrorHandler; transport errors reach it on the main thread
 * with the TIMEOUT code and are written to dataContainer's debug log, while every other response
 * goes to ParseResponse with a type-specific Parse delegate. All methods share dataContainer,
 * shared_key, BaseUrl and DefaultErrorMessage.
 */
using System;

using UnityEngine;

using CalreTo;

using App.Net.HTTP;
using App.Clear.Exceptions;
using App.Utiils.Threads;

using LitJson;
using LitJson.CalreTo;

namespace CalreTo.SummonRoad
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {

        /// <summary>
        /// UseSerialCode
        /// </summary>
        public IWebAsyncProcess UseSerialCode( string serial_code, Action<UseSerialCodeResponse> success, RpcoderErrorHandler error = null ) {

            // The path is relative to BaseUrl; the same url variable is also joined into the
            // debug-build error text below.
            var url = "v4/user/UseSerialCode";
            var param = new JsonData();
            // This is the only request field; for a code of "ABC" the posted body is
            // {"serial_code":"ABC"}.
            param[ "serial_code" ] = serial_code;
            // The body is serialized here, and the error path calls param.ToJson() again, so param
            // must not change after this line or the two texts would differ.
            var paramString = param.ToJson();

            // The lambda runs when the request completes; the body and Mode.Encrypt go to
            // SubmitPost together.
            return base.SubmitPost( url, paramString, (www) => {
                var text = www.text;
                // With verbose logging on, this logs the raw response body before any decoding.
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "encText    : " + text );
                }
                if ( text != null && www.error == null ){
                    byte[] barray = Convert.FromBase64String( text );
                    // RC4Util.Cipher rewrites barray in place through its ref parameter using
                    // shared_key, and the bytes are then read as UTF-8 JSON.
                    RC4Util.Cipher( ref barray, shared_key );
                    text = System.Text.Encoding.UTF8.GetString( barray );
                }
                // This second verbose log shows the deciphered text, or the raw body again when
                // the decode step was skipped.
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "text      : " + text );
                }

                // Reassigning the captured parameter lets the fallback reach both the main-thread
                // error call and ParseResponse below; ErrorHandler is used only when the caller
                // passed no handler.
                if ( error == null ) {
                    error = ErrorHandler;
                }

                if ( www.error != null ) { // TimeOut
                    // The handler call is queued to the main thread through ThreadUtil, but the
                    // debug-log writes below run at once on the callback's thread, so they may
                    // finish before the handler runs.
                    ThreadUtil.runOnMainThread( ()=> {
                        Debug.Log ("errorText : " + www.error);
                        error( TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : ("\n"+BaseUrl + url + " " + param.ToJson() + "\n" + www.error)), null, www );
                    } );

                    // These entries are written in every build, not only debug builds, and
                    // saveDebugLog persists them after the user id and the encoded public key are
                    // appended.
                    dataContainer.addDebugLog( "ERROR!! " + www.error );
                    dataContainer.addDebugLog( "UID=" + dataContainer.UserID );
                    dataContainer.addDebugLog( "PUB_KEY=" + dataContainer.EncodedPublicKey );
                    dataContainer.saveDebugLog();

                    return;
                }

                // The name string tells ParseResponse which API answered, the Parse delegate turns
                // the JsonData into the typed response, and the wrapper reads success only when
                // ParseResponse calls it.
                ParseResponse<UseSerialCodeResponse>( "UseSerialCode", text,
                                                      ( jsonData ) => {
                                                          return UseSerialCodeResponse.Parse( jsonData );
                                                      }, 
                                                      ( x ) => success(x),
                                                      error
                );
            }, Mode.Encrypt );
        }



        /// <summary>
        /// BacklogUser
        /// </summary>
        public IWebAsyncProcess BacklogUser( Action<float> reportProgress, System.Action throwIfCancelRequested, Action<GetFavoriteUserListResponse> success, RpcoderErrorHandler error = null ) {

            // The method name and the endpoint differ: this request fetches the favorite-user
            // list.
            var url = "v4/relation/GetFavoriteUserList";
            var param = new JsonData();
            // No fields are set, so the posted body is an empty LitJson object.
            var paramString = param.ToJson();
            return base.SubmitPost( url, paramString, (www) => {
                var text = www.text;
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "encText    : " + text );
                }
                // This is the same decode as in UseSerialCode: Base64, then RC4Util.Cipher with
                // shared_key, then UTF-8, done only when the request succeeded.
                if ( text != null && www.error == null ){
                    byte[] barray = Convert.FromBase64String( text );
                    RC4Util.Cipher( ref barray, shared_key );
                    text = System.Text.Encoding.UTF8.GetString( barray );
                }
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "text      : " + text );
                }

                if ( error == null ) {
                    error = ErrorHandler;
                }

                // A transport error ends here with the TIMEOUT code; the debug-build text shows
                // the url followed by the empty body.
                if ( www.error != null ) { // TimeOut
                    ThreadUtil.runOnMainThread( ()=> {
                        Debug.Log ("errorText : " + www.error);
                        error( TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : ("\n"+BaseUrl + url + " " + param.ToJson() + "\n" + www.error)), null, www );
                    } );

                    dataContainer.addDebugLog( "ERROR!! " + www.error );
                    dataContainer.addDebugLog( "UID=" + dataContainer.UserID );
                    dataContainer.addDebugLog( "PUB_KEY=" + dataContainer.EncodedPublicKey );
                    dataContainer.saveDebugLog();

                    return;
                }

                // The name given to ParseResponse is the endpoint's last path segment, as it is
                // for every method in this file.
                ParseResponse<GetFavoriteUserListResponse>( "GetFavoriteUserList", text,
                                                            ( jsonData ) => {
                                                                return GetFavoriteUserListResponse.Parse( jsonData );
                                                            }, 
                                                            ( x ) => success(x),
                                                            error
                );
            }, Mode.Encrypt );
        }

        /// <summary>
        /// BacklogAdd
        /// </summary>
        public IWebAsyncProcess BacklogAdd( Action<float> reportProgress, System.Action throwIfCancelRequested, long targetUserId, Action<AddFavoriteUserResponse> success, RpcoderErrorHandler error = null ) {

            // This adds targetUserId to the favorite list; BacklogRemove posts the same body shape
            // to the remove endpoint.
            var url = "v4/relation/AddFavoriteUser";
            var param = new JsonData();
            // The long goes out as a JSON number; for targetUserId 42 the body is
            // {"target_user_id":42}.
            param[ "target_user_id" ] = targetUserId;
            var paramString = param.ToJson();
            return base.SubmitPost( url, paramString, (www) => {
                var text = www.text;
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "encText    : " + text );
                }
                // The decode runs only on success, so a timed-out add leaves text as whatever raw
                // body www holds.
                if ( text != null && www.error == null ){
                    byte[] barray = Convert.FromBase64String( text );
                    RC4Util.Cipher( ref barray, shared_key );
                    text = System.Text.Encoding.UTF8.GetString( barray );
                }
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "text      : " + text );
                }

                if ( error == null ) {
                    error = ErrorHandler;
                }

                if ( www.error != null ) { // TimeOut
                    ThreadUtil.runOnMainThread( ()=> {
                        Debug.Log ("errorText : " + www.error);
                        // The debug-build detail includes the target through param.ToJson(), for
                        // example BaseUrl + "v4/relation/AddFavoriteUser {\"target_user_id\":42}"
                        // followed by the error text.
                        error( TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : ("\n"+BaseUrl + url + " " + param.ToJson() + "\n" + www.error)), null, www );
                    } );

                    dataContainer.addDebugLog( "ERROR!! " + www.error );
                    dataContainer.addDebugLog( "UID=" + dataContainer.UserID );
                    dataContainer.addDebugLog( "PUB_KEY=" + dataContainer.EncodedPublicKey );
                    dataContainer.saveDebugLog();

                    return;
                }

                // On success, the caller receives the AddFavoriteUserResponse that its Parse
                // method built from the deciphered JSON.
                ParseResponse<AddFavoriteUserResponse>( "AddFavoriteUser", text,
                                                            ( jsonData ) => {
                                                                return AddFavoriteUserResponse.Parse( jsonData );
                                                            }, 
                                                            ( x ) => success(x),
                                                            error
                );
            }, Mode.Encrypt );
        }

        /// <summary>
        /// BacklogRemove
        /// </summary>
        public IWebAsyncProcess BacklogRemove( Action<float> reportProgress, System.Action throwIfCancelRequested, long targetUserId, Action<RemoveFavoriteUserResponse> success, RpcoderErrorHandler error = null ) {

            // This is the counterpart of BacklogAdd with the same target_user_id field, posted to
            // the remove endpoint.
            var url = "v4/relation/RemoveFavoriteUser";
            var param = new JsonData();
            // For targetUserId 42 the body is {"target_user_id":42}, the same as the add request;
            // only the url tells the two apart.
            param[ "target_user_id" ] = targetUserId;
            var paramString = param.ToJson();
            return base.SubmitPost( url, paramString, (www) => {
                var text = www.text;
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "encText    : " + text );
                }
                if ( text != null && www.error == null ){
                    byte[] barray = Convert.FromBase64String( text );
                    RC4Util.Cipher( ref barray, shared_key );
                    text = System.Text.Encoding.UTF8.GetString( barray );
                }
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "text      : " + text );
                }

                if ( error == null ) {
                    error = ErrorHandler;
                }

                // As in the other methods, the error handler is queued to the main thread while
                // the UID and key log entries are saved straight away.
                if ( www.error != null ) { // TimeOut
                    ThreadUtil.runOnMainThread( ()=> {
                        Debug.Log ("errorText : " + www.error);
                        error( TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : ("\n"+BaseUrl + url + " " + param.ToJson() + "\n" + www.error)), null, www );
                    } );

                    dataContainer.addDebugLog( "ERROR!! " + www.error );
                    dataContainer.addDebugLog( "UID=" + dataContainer.UserID );
                    dataContainer.addDebugLog( "PUB_KEY=" + dataContainer.EncodedPublicKey );
                    dataContainer.saveDebugLog();

                    return;
                }

                // RemoveFavoriteUserResponse.Parse receives the JsonData that ParseResponse
                // produced from the deciphered text.
                ParseResponse<RemoveFavoriteUserResponse>( "RemoveFavoriteUser", text,
                                                            ( jsonData ) => {
                                                                return RemoveFavoriteUserResponse.Parse( jsonData );
                                                            }, 
                                                            ( x ) => success(x),
                                                            error
                );
            }, Mode.Encrypt );
        }



        /// <summary>
        /// BlockedUserListWindow
        /// </summary>
        public IWebAsyncProcess BlockedUserListWindow( Action<float> reportProgress, System.Action throwIfCancelRequested, Action<GetBlacklistUserListResponse> success, RpcoderErrorHandler error = null ) {

            // The method name and the endpoint differ: this fetches the blacklist, which has its
            // own Add and Remove methods below.
            var url = "v4/relation/GetBlacklistUserList";
            var param = new JsonData();
            // No fields are set, so the posted body is an empty LitJson object, as in BacklogUser.
            var paramString = param.ToJson();
            return base.SubmitPost( url, paramString, (www) => {
                var text = www.text;
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "encText    : " + text );
                }
                if ( text != null && www.error == null ){
                    byte[] barray = Convert.FromBase64String( text );
                    RC4Util.Cipher( ref barray, shared_key );
                    text = System.Text.Encoding.UTF8.GetString( barray );
                }
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "text      : " + text );
                }

                if ( error == null ) {
                    error = ErrorHandler;
                }

                // A failed list fetch calls the handler with TIMEOUT and null as its third
                // argument; success is not called on this path.
                if ( www.error != null ) { // TimeOut
                    ThreadUtil.runOnMainThread( ()=> {
                        Debug.Log ("errorText : " + www.error);
                        error( TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : ("\n"+BaseUrl + url + " " + param.ToJson() + "\n" + www.error)), null, www );
                    } );

                    dataContainer.addDebugLog( "ERROR!! " + www.error );
                    dataContainer.addDebugLog( "UID=" + dataContainer.UserID );
                    dataContainer.addDebugLog( "PUB_KEY=" + dataContainer.EncodedPublicKey );
                    dataContainer.saveDebugLog();

                    return;
                }

                // The typed result comes from GetBlacklistUserListResponse.Parse; the list is
                // passed on to success only through ParseResponse.
                ParseResponse<GetBlacklistUserListResponse>( "GetBlacklistUserList", text,
                                                                ( jsonData ) => {
                                                                    return GetBlacklistUserListResponse.Parse( jsonData );
                                                                }, 
                                                                ( x ) => success(x),
                                                                error
                );
            }, Mode.Encrypt );
        }

        /// <summary>
        /// BlockedUserListWindowAdd
        /// </summary>
        public IWebAsyncProcess BlockedUserListWindowAdd( Action<float> reportProgress, System.Action throwIfCancelRequested, long targetUserId, Action<AddBlacklistUserResponse> success, RpcoderErrorHandler error = null ) {

            // This adds targetUserId to the blacklist, with the same body shape as BacklogAdd but
            // a different endpoint.
            var url = "v4/relation/AddBlacklistUser";
            var param = new JsonData();
            // For targetUserId 7 the posted body is {"target_user_id":7}.
            param[ "target_user_id" ] = targetUserId;
            var paramString = param.ToJson();
            return base.SubmitPost( url, paramString, (www) => {
                var text = www.text;
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "encText    : " + text );
                }
                if ( text != null && www.error == null ){
                    byte[] barray = Convert.FromBase64String( text );
                    RC4Util.Cipher( ref barray, shared_key );
                    text = System.Text.Encoding.UTF8.GetString( barray );
                }
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "text      : " + text );
                }

                if ( error == null ) {
                    error = ErrorHandler;
                }

                // Every transport error lands here and ends the callback before any response
                // parsing happens.
                if ( www.error != null ) { // TimeOut
                    ThreadUtil.runOnMainThread( ()=> {
                        Debug.Log ("errorText : " + www.error);
                        error( TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : ("\n"+BaseUrl + url + " " + param.ToJson() + "\n" + www.error)), null, www );
                    } );

                    dataContainer.addDebugLog( "ERROR!! " + www.error );
                    dataContainer.addDebugLog( "UID=" + dataContainer.UserID );
                    dataContainer.addDebugLog( "PUB_KEY=" + dataContainer.EncodedPublicKey );
                    dataContainer.saveDebugLog();

                    return;
                }

                // The AddBlacklistUserResponse reaches success through the wrapper; a failure
                // inside ParseResponse is handled by the resolved error handler.
                ParseResponse<AddBlacklistUserResponse>( "AddBlacklistUser", text,
                                                            ( jsonData ) => {
                                                                return AddBlacklistUserResponse.Parse( jsonData );
                                                            }, 
                                                            ( x ) => success(x),
                                                            error
                );
            }, Mode.Encrypt );
        }

        /// <summary>
        /// BlockedUserListWindowRemove
        /// </summary>
        public IWebAsyncProcess BlockedUserListWindowRemove( Action<float> reportProgress, System.Action throwIfCancelRequested, long targetUserId, Action<RemoveBlacklistUserResponse> success, RpcoderErrorHandler error = null ) {

            // This removes targetUserId from the blacklist; the body is the same as for
            // BlockedUserListWindowAdd, and only the url differs.
            var url = "v4/relation/RemoveBlacklistUser";
            var param = new JsonData();
            // The field name target_user_id is shared by all four favorite and blacklist add and
            // remove requests.
            param[ "target_user_id" ] = targetUserId;
            var paramString = param.ToJson();
            return base.SubmitPost( url, paramString, (www) => {
                var text = www.text;
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "encText    : " + text );
                }
                if ( text != null && www.error == null ){
                    byte[] barray = Convert.FromBase64String( text );
                    RC4Util.Cipher( ref barray, shared_key );
                    text = System.Text.Encoding.UTF8.GetString( barray );
                }
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "text      : " + text );
                }

                if ( error == null ) {
                    error = ErrorHandler;
                }

                if ( www.error != null ) { // TimeOut
                    ThreadUtil.runOnMainThread( ()=> {
                        Debug.Log ("errorText : " + www.error);
                        error( TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : ("\n"+BaseUrl + url + " " + param.ToJson() + "\n" + www.error)), null, www );
                    } );

                    dataContainer.addDebugLog( "ERROR!! " + www.error );
                    dataContainer.addDebugLog( "UID=" + dataContainer.UserID );
                    dataContainer.addDebugLog( "PUB_KEY=" + dataContainer.EncodedPublicKey );
                    dataContainer.saveDebugLog();

                    return;
                }

                // RemoveBlacklistUserResponse.Parse builds the typed result that success receives.
                ParseResponse<RemoveBlacklistUserResponse>( "RemoveBlacklistUser", text,
                                                            ( jsonData ) => {
                                                                return RemoveBlacklistUserResponse.Parse( jsonData );
                                                            }, 
                                                            ( x ) => success(x),
                                                            error
                );
            }, Mode.Encrypt );
        }



        #region TrophyWindow

        /// <summary>
        /// TrophyWindow
        /// </summary>
        public IWebAsyncProcess TrophyWindow( Action<float> reportProgress, System.Action throwIfCancelRequested, Action<GetUserTrophyListResponse> success, RpcoderErrorHandler error = null ) {

            // This fetches the user's trophy list; the record ids used by ApplyToGetTrophy come
            // from the same trophy endpoints.
            var url = "v4/user/GetUserTrophyList";
            var param = new JsonData();
            // No fields are set, so the posted body is an empty LitJson object.
            var paramString = param.ToJson();
            return base.SubmitPost( url, paramString, (www) => {
                var text = www.text;
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "encText    : " + text );
                }
                if ( text != null && www.error == null ){
                    byte[] barray = Convert.FromBase64String( text );
                    RC4Util.Cipher( ref barray, shared_key );
                    text = System.Text.Encoding.UTF8.GetString( barray );
                }
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "text      : " + text );
                }

                if ( error == null ) {
                    error = ErrorHandler;
                }

                if ( www.error != null ) { // TimeOut
                    ThreadUtil.runOnMainThread( ()=> {
                        Debug.Log ("errorText : " + www.error);
                        error( TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : ("\n"+BaseUrl + url + " " + param.ToJson() + "\n" + www.error)), null, www );
                    } );

                    dataContainer.addDebugLog( "ERROR!! " + www.error );
                    dataContainer.addDebugLog( "UID=" + dataContainer.UserID );
                    dataContainer.addDebugLog( "PUB_KEY=" + dataContainer.EncodedPublicKey );
                    dataContainer.saveDebugLog();

                    return;
                }

                // GetUserTrophyListResponse.Parse turns the deciphered JSON into the list object
                // that is passed to success.
                ParseResponse<GetUserTrophyListResponse>( "GetUserTrophyList", text,
                                                            ( jsonData ) => {
                                                                return GetUserTrophyListResponse.Parse( jsonData );
                                                            }, 
                                                            ( x ) => success(x),
                                                            error
                );
            }, Mode.Encrypt );
        }

        /// <summary>
        /// ApplyToGetTrophy
        /// </summary>
        public IWebAsyncProcess ApplyToGetTrophy( Action<float> reportProgress, System.Action throwIfCancelRequested, int recordId, Action<GetUserTrophyRewardResponse> success, RpcoderErrorHandler error = null ) {

            // This claims the reward for one trophy record, identified by recordId.
            var url = "v4/user/GetUserTrophyReward";
            var param = new JsonData();
            // Unlike the user-id requests, this field is an int; for recordId 7 the body is
            // {"record_id":7}.
            param[ "record_id" ] = recordId;
            var paramString = param.ToJson();
            return base.SubmitPost( url, paramString, (www) => {
                var text = www.text;
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "encText    : " + text );
                }
                if ( text != null && www.error == null ){
                    byte[] barray = Convert.FromBase64String( text );
                    RC4Util.Cipher( ref barray, shared_key );
                    text = System.Text.Encoding.UTF8.GetString( barray );
                }
                if ( dataContainer.EnableVerboseDebugLog ) {
                    Debug.Log( "text      : " + text );
                }

                if ( error == null ) {
                    error = ErrorHandler;
                }

                // A failed claim goes to the error handler with the TIMEOUT code, so a caller
                // cannot tell a timeout from any other transport error by that code.
                if ( www.error != null ) { // TimeOut
                    ThreadUtil.runOnMainThread( ()=> {
                        Debug.Log ("errorText : " + www.error);
                        error( TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : ("\n"+BaseUrl + url + " " + param.ToJson() + "\n" + www.error)), null, www );
                    } );

                    dataContainer.addDebugLog( "ERROR!! " + www.error );
                    dataContainer.addDebugLog( "UID=" + dataContainer.UserID );
                    dataContainer.addDebugLog( "PUB_KEY=" + dataContainer.EncodedPublicKey );
                    dataContainer.saveDebugLog();

                    return;
                }

                // On success, the caller receives the GetUserTrophyRewardResponse parsed from the
                // deciphered reply.
                ParseResponse<GetUserTrophyRewardResponse>( "GetUserTrophyReward", text,
                                                                ( jsonData ) => {
                                                                    return GetUserTrophyRewardResponse.Parse( jsonData );
                                                                }, 
                                                                ( x ) => success(x),
                                                                error
                );
            }, Mode.Encrypt );
        }

        #endregion
    }
}
