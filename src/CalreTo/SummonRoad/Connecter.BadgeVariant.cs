using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using LitJson;
using LitJson.CalreTo;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Ionic.Zlib;
using Thread = System.Threading.Thread;
using CalreTo.Types;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// Each badge and campaign call below follows the same sequence: build the request JSON, post
    /// it with OpenApiConnection, and decode the Base64 reply. Then either a transport error is
    /// reported or the text goes to ParseResponse. The decode step differs by endpoint and must
    /// match what the server sends.
    /// </summary>
    public class Connecter : ConnecterInterface, IResponseRaiser
    {
        #region VERSION_API_バッジシステム追加

        /// <summary>
        /// バッジ一覧情報取得
        /// GetUserBadgeList
        /// </summary>
        public IEnumerator GetUserBadgeList(
            Action<float> reportProgress,
            Action<GetUserBadgeListResponse> success,
            RpcoderErrorHandler error = null,
            NetworkWaiter keepWaitingNetwork = null,
            int reloadCount = 0
            )
        {

            // This endpoint's reply is zlib-compressed Base64, as are those of CompoundBadge,
            // EquipBadge and EquipBadgeMulti. The other endpoints here expect RC4-encrypted
            // Base64, so a method copied from another must keep the matching decode block.
            var apiFunctionName = "/badge/GetUserBadgeList";
            // No fields are set, so the call sends the JSON text of an empty JsonData.
            var requestJsonData = new JsonData();
       

            // Printed only when EnableVerboseDebugLog is set. This happens before the request is
            // sent, so it also shows for calls that later fail.
            if (dataContainer.EnableVerboseDebugLog) Debug.Log("RequestJSON = " + requestJsonData.ToJson());


            // Despite the name, this is the plain JSON text. Nothing is encrypted before
            // GetRequestDontNotHaveDataHash receives it.
            var encryptRequestJsonData = requestJsonData.ToJson();

            //APIに接続
            string responseEncodedText = null;
            ApiWwwError apiWwwError = null;
            // The coroutine waits here until the connection ends. The callbacks only store into
            // locals, so whichever of them fired decides which branch runs below.
            yield return StartCoroutine(this.OpenApiConnection(
                this.BaseUrl + apiFunctionName,
                this.GetRequestDontNotHaveDataHash(encryptRequestJsonData),
                null,
                text =>
                {
                    responseEncodedText = text;
                },
                wwwError => {
                    apiWwwError = wwwError;
                },
                reportProgress: (p) =>
                {
                    // The connection stage reports p scaled by OPEN_API_CONNECTION_PROGRESS_RATE,
                    // so this stage alone reaches at most the rate, not 1. For example, p = 0.5
                    // reports half the rate. A null reportProgress is allowed.
                    if (reportProgress != null)
                        reportProgress(p * ConnecterInterface.OPEN_API_CONNECTION_PROGRESS_RATE);
                }
                ));
					

            byte[] compressData = null;

            // A null text means no reply body arrived, as after a transport error, and decoding is
            // skipped. Invalid Base64 or non-zlib data throws here, before the error handler is
            // chosen. Such a failure leaves this coroutine as an exception instead of reaching
            // error.
            if (responseEncodedText != null)
            {
                //BASE64で圧縮されたJSONデータを読み込むだけだと、圧縮解除することができないので、
                //バイト配列の状態で圧縮を解く
                compressData = System.Convert.FromBase64String(responseEncodedText);
                var meoryStream = new MemoryStream(compressData);

                //出力先
                var stream = new MemoryStream();

                //↑で作ったStreamをこのクラスで解析し、出力先(stream)に出力してくれる。
                var zlibStream = new ZlibStream(
                    stream,
                    Ionic.Zlib.CompressionMode.Decompress, //解凍（Zlib圧縮された物を解凍する）
                    true //出力先のストリームを開いたままにする。
                );

                //転送バッファ
                compressData = new byte[2048000]; //2000KB

                //meoryStreamの中身をzlibStreamが解析し、バッファ→メモリストリーム（stream）の順に送ってくれる。
                int readSize = meoryStream.Read(compressData, 0, compressData.Length);
                // Only readSize bytes reach the decompressor, at most 2,048,000 (2000 × 1024, the
                // "2000KB" above). This single Read is the only copy taken from meoryStream.
                zlibStream.Write(compressData, 0, readSize);
                // Must stay ahead of stream.ToArray(), or decompressed bytes still held inside
                // ZlibStream would be missing from the text.
                zlibStream.Flush(); //送っていものを出力してもらう（ライトする）
                // The decompressed bytes are read as UTF-8 and overwrite the Base64 text in the
                // same variable, so later code sees JSON, not the raw reply.
                responseEncodedText = Encoding.UTF8.GetString(stream.ToArray()); //ストリームのバッファからテキスト化
            }
            // Drops the reference to the 2,048,000-byte buffer before the parse coroutine runs.
            compressData = null;

            if (dataContainer.EnableVerboseDebugLog)
                Debug.Log("text      : " + responseEncodedText);
            
            // The fallback is chosen after decoding and before the branch, so transport failures
            // and parse failures both reach the same handler.
            if (error == null)
            {
                error = this.ErrorHandler;
            }
            // Transport failures are always reported with code TIMEOUT, whatever apiWwwError
            // holds, and any reply text is ignored. Debug builds append the URL, request JSON and
            // raw error. Release builds show only DefaultErrorMessage.
            if (apiWwwError != null)
            {
                // The handler is posted to the main thread. The debug-log lines after this block
                // do not wait for it to run.
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + apiWwwError.error);
                   error(
                       TIMEOUT,
                       this.DefaultErrorMessage + (Debug.isDebugBuild ?
                           "\n" + this.BaseUrl + apiFunctionName + " " + requestJsonData.ToJson()
                           + "\n" + apiWwwError.error
                           : string.Empty),
                       null,
                       apiWwwError);
                  
                });
               
                // Each transport failure appends the error, user ID and encoded public key to the
                // debug log and saves it.
                dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // The first argument is a label for ParseResponse, not the endpoint path.
                yield return StartCoroutine(this.ParseResponse<GetUserBadgeListResponse>(
                    "GetUserBadgeList",
                    responseEncodedText,
                    jsonData => GetUserBadgeListResponse.Parse(jsonData),
                    x =>
                    {
                        // success is invoked without a null check, so callers must pass one.
                        success(x);
                    },
                    error));
            			
            }

        }

        /// <summary>
        /// バッジ合成
        /// CompoundBadge
        /// </summary>
        public IEnumerator CompoundBadge(
        Action<float> reportProgress,
        long userBadgeId,
        int numItem,
        Action<CompositionBadgeResponse> success,
        RpcoderErrorHandler error = null,
        NetworkWaiter keepWaitingNetwork = null,
        int reloadCount = 0
        )
        {

            // Logs the endpoint path, not the request body, and runs before the body is built.
            if (dataContainer.EnableVerboseDebugLog) Debug.Log("RequestJSON = " + "/Badge/CompoundBadge");


            var apiFunctionName = "/badge/CompoundBadge";
            var requestJsonData = new JsonData();
            // userBadgeId names the target badge. userBadgeIds is sent as a one-element array
            // holding numItem.
            requestJsonData["userBadgeId"] = userBadgeId;
            // Adding to a fresh JsonData turns it into a JSON array.
            requestJsonData["userBadgeIds"] = new JsonData();
            {
                requestJsonData["userBadgeIds"].Add(numItem);
            }

            var encryptRequestJsonData = requestJsonData.ToJson();

            //APIに接続
            string responseEncodedText = null;
            ApiWwwError apiWwwError = null;
            yield return StartCoroutine(this.OpenApiConnection(
                this.BaseUrl + apiFunctionName,
                this.GetRequestDontNotHaveDataHash(encryptRequestJsonData),
                null,
                text =>
                {
                    responseEncodedText = text;
                },
              wwwError => {
                  apiWwwError = wwwError;
              },
              reportProgress: (p) =>
              {
                  if (reportProgress != null)
                      reportProgress(p * ConnecterInterface.OPEN_API_CONNECTION_PROGRESS_RATE);
              }
                ));
					

            byte[] compressData = null;

            if (responseEncodedText != null)
            {
                //BASE64で圧縮されたJSONデータを読み込むだけだと、圧縮解除することができないので、
                //バイト配列の状態で圧縮を解く
                compressData = System.Convert.FromBase64String(responseEncodedText);
                var meoryStream = new MemoryStream(compressData);

                //出力先
                var stream = new MemoryStream();

                //↑で作ったStreamをこのクラスで解析し、出力先(stream)に出力してくれる。
                var zlibStream = new ZlibStream(
                    stream,
                    Ionic.Zlib.CompressionMode.Decompress, //解凍（Zlib圧縮された物を解凍する）
                    true //出力先のストリームを開いたままにする。
                );

                //転送バッファ
                compressData = new byte[2048000]; //2000KB

                //meoryStreamの中身をzlibStreamが解析し、バッファ→メモリストリーム（stream）の順に送ってくれる。
                int readSize = meoryStream.Read(compressData, 0, compressData.Length);
                zlibStream.Write(compressData, 0, readSize);
                zlibStream.Flush(); //送っていものを出力してもらう（ライトする）
                responseEncodedText = Encoding.UTF8.GetString(stream.ToArray()); //ストリームのバッファからテキスト化
            }
            compressData = null;

            if (dataContainer.EnableVerboseDebugLog)
                Debug.Log("text      : " + responseEncodedText);

            if (error == null)
            {
                error = this.ErrorHandler;
            }
            if (apiWwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + apiWwwError.error);
                   error(
                       TIMEOUT,
                       this.DefaultErrorMessage + (Debug.isDebugBuild ?
                           "\n" + this.BaseUrl + apiFunctionName + " " + requestJsonData.ToJson()
                           + "\n" + apiWwwError.error
                           : string.Empty),
                       null,
                       apiWwwError);
                  
                });
               
                dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                // This call labels its parse "CompositionBadge", not "CompoundBadge". Search for
                // that label when tracing parse output.
                yield return StartCoroutine(this.ParseResponse<CompositionBadgeResponse>(
                    "CompositionBadge",
                    responseEncodedText,
                    jsonData => CompositionBadgeResponse.Parse(jsonData),
                    x =>
                    {
                        success(x);
                    },
                    error));
            			
            }

        }


        /// <summary>
        /// バッジのロック/解除
        /// UpdateBadgeLock
        /// </summary>
        public IEnumerator UpdateBadgeLock(
            Action<float> reportProgress,
            int lockflg,
            long userBadgeId,
            Action<UpdateBadgeLockResponse> success,
            RpcoderErrorHandler error = null,
            NetworkWaiter keepWaitingNetwork = null,
            int reloadCount = 0
            )
        {

            // Replies from this endpoint are RC4-encrypted Base64, not zlib-compressed.
            var apiFunctionName = "/badge/UpdateBadgeLock";
            var requestJsonData = new JsonData();

            // lockflg is sent as the integer given. No range check happens in this method.
            requestJsonData["lockflg"] = lockflg;
            requestJsonData["userBadgeId"] = userBadgeId;

            if (dataContainer.EnableVerboseDebugLog) Debug.Log("RequestJSON = " + requestJsonData.ToJson());


            var encryptRequestJsonData = requestJsonData.ToJson();

            //APIに接続
            string responseEncodedText = null;
            ApiWwwError apiWwwError = null;
            yield return StartCoroutine(this.OpenApiConnection(
                this.BaseUrl + apiFunctionName,
                this.GetRequestDontNotHaveDataHash(encryptRequestJsonData),
                null,
                text =>
                {
                    responseEncodedText = text;
                },
                wwwError => {
                    apiWwwError = wwwError;
                },
                reportProgress: (p) =>
                {
                    if (reportProgress != null)
                        reportProgress(p * ConnecterInterface.OPEN_API_CONNECTION_PROGRESS_RATE);
                }
                ));


            //復号化
            if (dataContainer.EnableVerboseDebugLog)
            {
                // With verbose logging this prints the reply while it is still encrypted. The log
                // after decryption prints the plain text.
                Debug.Log("encText    : " + responseEncodedText);
            }
            if (responseEncodedText != null)
            {
                var textData = System.Convert.FromBase64String(responseEncodedText);
                // RC4 is symmetric, so applying the shared key to the ciphertext yields the plain
                // bytes, and textData is replaced through the ref parameter. This must run after
                // the Base64 decode and before the UTF-8 decode.
                RC4Util.Cipher(ref textData, Connecter.shared_key);
                responseEncodedText = Encoding.UTF8.GetString(textData);
            }


            if (dataContainer.EnableVerboseDebugLog)
                Debug.Log("text      : " + responseEncodedText);


            if (error == null)
            {
                error = this.ErrorHandler;
            }
            if (apiWwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + apiWwwError.error);
                   error(
                       TIMEOUT,
                       this.DefaultErrorMessage + (Debug.isDebugBuild ?
                           "\n" + this.BaseUrl + apiFunctionName + " " + requestJsonData.ToJson()
                           + "\n" + apiWwwError.error
                           : string.Empty),
                       null,
                       apiWwwError);

                });

                dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                yield return StartCoroutine(this.ParseResponse<UpdateBadgeLockResponse>(
                    "UpdateBadgeLock",
                    responseEncodedText,
                    jsonData => UpdateBadgeLockResponse.Parse(jsonData),
                    x =>
                    {
                        success(x);
                    },
                    error));

            }

        }

        /// <summary>
        /// バッジを店頭に出品
        /// PayoutBadge
        /// </summary>
        public IEnumerator PayoutBadge(
            Action<float> reportProgress,
            IEnumerable<string> userBadgeIds,
            Action<PayoutBadgeResponse> success,
            RpcoderErrorHandler error = null,
            NetworkWaiter keepWaitingNetwork = null,
            int reloadCount = 0
            )
        {

            var apiFunctionName = "/badge/PayoutBadge";
            var requestJsonData = new JsonData();
            requestJsonData["userBadgeIds"] = new JsonData();
            // userBadgeIds must not be null, since foreach throws on it. Ids here are strings and
            // go out as JSON strings, whereas single userBadgeId values elsewhere are sent as
            // numbers.
            foreach (var userBadgeId in userBadgeIds)
            {
                requestJsonData["userBadgeIds"].Add(userBadgeId);
            }


            if (dataContainer.EnableVerboseDebugLog) Debug.Log("RequestJSON = " + requestJsonData.ToJson());


            var encryptRequestJsonData = requestJsonData.ToJson();

            //APIに接続
            string responseEncodedText = null;
            ApiWwwError apiWwwError = null;
            yield return StartCoroutine(this.OpenApiConnection(
                this.BaseUrl + apiFunctionName,
                this.GetRequestDontNotHaveDataHash(encryptRequestJsonData),
                null,
                text =>
                {
                    responseEncodedText = text;
                },
                wwwError => {
                    apiWwwError = wwwError;
                },
                reportProgress: (p) =>
                {
                    if (reportProgress != null)
                        reportProgress(p * ConnecterInterface.OPEN_API_CONNECTION_PROGRESS_RATE);
                }
                ));


            //復号化
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + responseEncodedText);
            }
            if (responseEncodedText != null)
            {
                var textData = System.Convert.FromBase64String(responseEncodedText);
                RC4Util.Cipher(ref textData, Connecter.shared_key);
                responseEncodedText = Encoding.UTF8.GetString(textData);
            }


            if (dataContainer.EnableVerboseDebugLog)
                Debug.Log("text      : " + responseEncodedText);


            if (error == null)
            {
                error = this.ErrorHandler;
            }
            if (apiWwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + apiWwwError.error);
                    error(
                        TIMEOUT,
                        this.DefaultErrorMessage + (Debug.isDebugBuild ?
                            "\n" + this.BaseUrl + apiFunctionName + " " + requestJsonData.ToJson()
                            + "\n" + apiWwwError.error
                            : string.Empty),
                        null,
                        apiWwwError);

                });

                dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                yield return StartCoroutine(this.ParseResponse<PayoutBadgeResponse>(
                    "PayoutBadge",
                    responseEncodedText,
                    jsonData => PayoutBadgeResponse.Parse(jsonData),
                    x =>
                    {
                        success(x);
                    },
                    error));

            }

        }

        /// <summary>
        /// バッジに搭載するカードを変更する
        /// EquipBadge
        /// </summary>
        public IEnumerator EquipBadge(
        Action<float> reportProgress,
        bool equipflg,
        int position,
        long userBadgeId,
        long userCardId,
        Action<EquipBadgeResponse> success,
        RpcoderErrorHandler error = null,
        NetworkWaiter keepWaitingNetwork = null,
        int reloadCount = 0
        )
        {

            var apiFunctionName = "/badge/EquipBadge";
            var requestJsonData = new JsonData();

            // equipflg goes at the top level, while position, userBadgeId and userCardId are
            // nested under the "Targets" object. Key names and nesting are sent exactly as
            // written.
            requestJsonData["equipflg"] = equipflg;
            var newForStart = new JsonData();
            newForStart["position"] = position;
            newForStart["userBadgeId"] = userBadgeId;
            newForStart["userCardId"] = userCardId;

            requestJsonData["Targets"] = newForStart;

            if (dataContainer.EnableVerboseDebugLog) Debug.Log("RequestJSON = " + requestJsonData.ToJson());


            var encryptRequestJsonData = requestJsonData.ToJson();

            //APIに接続
            string responseEncodedText = null;
            ApiWwwError apiWwwError = null;
            yield return StartCoroutine(this.OpenApiConnection(
                this.BaseUrl + apiFunctionName,
                this.GetRequestDontNotHaveDataHash(encryptRequestJsonData),
                null,
                text =>
                {
                    responseEncodedText = text;
                },
                wwwError => {
                    apiWwwError = wwwError;
                },
                reportProgress: (p) =>
                {
                    if (reportProgress != null)
                        reportProgress(p * ConnecterInterface.OPEN_API_CONNECTION_PROGRESS_RATE);
                }
                ));

            // Same zlib decode as GetUserBadgeList, with the same single Read of at most 2,048,000
            // bytes.
            byte[] compressData = null;

            if (responseEncodedText != null)
            {
                //BASE64で圧縮されたJSONデータを読み込むだけだと、圧縮解除することができないので、
                //バイト配列の状態で圧縮を解く
                compressData = System.Convert.FromBase64String(responseEncodedText);
                var meoryStream = new MemoryStream(compressData);

                //出力先
                var stream = new MemoryStream();

                //↑で作ったStreamをこのクラスで解析し、出力先(stream)に出力してくれる。
                var zlibStream = new ZlibStream(
                    stream,
                    Ionic.Zlib.CompressionMode.Decompress, //解凍（Zlib圧縮された物を解凍する）
                    true //出力先のストリームを開いたままにする。
                );

                //転送バッファ
                compressData = new byte[2048000]; //2000KB

                //meoryStreamの中身をzlibStreamが解析し、バッファ→メモリストリーム（stream）の順に送ってくれる。
                int readSize = meoryStream.Read(compressData, 0, compressData.Length);
                zlibStream.Write(compressData, 0, readSize);
                zlibStream.Flush(); //送っていものを出力してもらう（ライトする）
                responseEncodedText = Encoding.UTF8.GetString(stream.ToArray()); //ストリームのバッファからテキスト化
            }
            compressData = null;

            if (dataContainer.EnableVerboseDebugLog)
                Debug.Log("text      : " + responseEncodedText);

            if (error == null)
            {
                error = this.ErrorHandler;
            }
            if (apiWwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + apiWwwError.error);
                   error(
                       TIMEOUT,
                       this.DefaultErrorMessage + (Debug.isDebugBuild ?
                           "\n" + this.BaseUrl + apiFunctionName + " " + requestJsonData.ToJson()
                           + "\n" + apiWwwError.error
                           : string.Empty),
                       null,
                       apiWwwError);
                  
                });
               
                dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                yield return StartCoroutine(this.ParseResponse<EquipBadgeResponse>(
                    "EquipBadge",
                    responseEncodedText,
                    jsonData => EquipBadgeResponse.Parse(jsonData),
                    x =>
                    {
                        success(x);
                    },
                    error));
            			
            }

        }

        /// <summary>
        /// カードにバッジを複数搭載する
        /// EquipBadgeMulti
        /// </summary>
        public IEnumerator EquipBadgeMulti(
            Action<float> reportProgress,
            IEnumerable<string> userBadgeIds,
            long userCardId,
        Action<EquipBadgeMultiResponse> success,
        RpcoderErrorHandler error = null,
        NetworkWaiter keepWaitingNetwork = null,
        int reloadCount = 0
        )
        {

            var apiFunctionName = "/badge/EquipBadgeMulti";
            var requestJsonData = new JsonData();

            requestJsonData["userBadgeIds"] = new JsonData();
            // As in PayoutBadge, the sequence must not be null. Ids are sent as JSON strings in
            // enumeration order, and duplicates are sent as they are.
            foreach (var userBadgeId in userBadgeIds)
            {
                requestJsonData["userBadgeIds"].Add(userBadgeId);
            }

            // userCardId sits at the top level beside the array, not inside it.
            requestJsonData["userCardId"] = userCardId;

            if (dataContainer.EnableVerboseDebugLog) Debug.Log("RequestJSON = " + requestJsonData.ToJson());


            var encryptRequestJsonData = requestJsonData.ToJson();

            //APIに接続
            string responseEncodedText = null;
            ApiWwwError apiWwwError = null;
            yield return StartCoroutine(this.OpenApiConnection(
                this.BaseUrl + apiFunctionName,
                this.GetRequestDontNotHaveDataHash(encryptRequestJsonData),
                null,
                text =>
                {
                    responseEncodedText = text;
                },
                wwwError => {
                    apiWwwError = wwwError;
                },
                reportProgress: (p) =>
                {
                    if (reportProgress != null)
                        reportProgress(p * ConnecterInterface.OPEN_API_CONNECTION_PROGRESS_RATE);
                }
                ));

            // Same zlib decode and single-read limit as GetUserBadgeList.
            byte[] compressData = null;

            if (responseEncodedText != null)
            {
                //BASE64で圧縮されたJSONデータを読み込むだけだと、圧縮解除することができないので、
                //バイト配列の状態で圧縮を解く
                compressData = System.Convert.FromBase64String(responseEncodedText);
                var meoryStream = new MemoryStream(compressData);

                //出力先
                var stream = new MemoryStream();

                //↑で作ったStreamをこのクラスで解析し、出力先(stream)に出力してくれる。
                var zlibStream = new ZlibStream(
                    stream,
                    Ionic.Zlib.CompressionMode.Decompress, //解凍（Zlib圧縮された物を解凍する）
                    true //出力先のストリームを開いたままにする。
                );

                //転送バッファ
                compressData = new byte[2048000]; //2000KB

                //meoryStreamの中身をzlibStreamが解析し、バッファ→メモリストリーム（stream）の順に送ってくれる。
                int readSize = meoryStream.Read(compressData, 0, compressData.Length);
                zlibStream.Write(compressData, 0, readSize);
                zlibStream.Flush(); //送っていものを出力してもらう（ライトする）
                responseEncodedText = Encoding.UTF8.GetString(stream.ToArray()); //ストリームのバッファからテキスト化
            }
            compressData = null;

            if (dataContainer.EnableVerboseDebugLog)
                Debug.Log("text      : " + responseEncodedText);

            if (error == null)
            {
                error = this.ErrorHandler;
            }
            if (apiWwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + apiWwwError.error);
                   error(
                       TIMEOUT,
                       this.DefaultErrorMessage + (Debug.isDebugBuild ?
                           "\n" + this.BaseUrl + apiFunctionName + " " + requestJsonData.ToJson()
                           + "\n" + apiWwwError.error
                           : string.Empty),
                       null,
                       apiWwwError);
                  
                });
               
                dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                yield return StartCoroutine(this.ParseResponse<EquipBadgeMultiResponse>(
                    "EquipBadgeMulti",
                    responseEncodedText,
                    jsonData => EquipBadgeMultiResponse.Parse(jsonData),
                    x =>
                    {
                        success(x);
                    },
                    error));
            			
            }

        }

        /// <summary>
        /// バッジ合成アイテム取得
        /// GetBadgeCompositionItem
        /// </summary>
        public IEnumerator GetBadgeCompositionItem(
            Action<float> reportProgress,
            long userBadgeId,
            Action<GetBadgeCompositionItemResponse> success,
            RpcoderErrorHandler error = null,
            NetworkWaiter keepWaitingNetwork = null,
            int reloadCount = 0
            )
        {

            // Replies from this endpoint are RC4-encrypted Base64 and are decoded with the shared
            // key below.
            var apiFunctionName = "/badge/GetBadgeCompositionItem";
            var requestJsonData = new JsonData();

            requestJsonData["userBadgeId"] = userBadgeId;


            if (dataContainer.EnableVerboseDebugLog) Debug.Log("RequestJSON = " + requestJsonData.ToJson());


            var encryptRequestJsonData = requestJsonData.ToJson();

            //APIに接続
            string responseEncodedText = null;
            ApiWwwError apiWwwError = null;
            yield return StartCoroutine(this.OpenApiConnection(
                this.BaseUrl + apiFunctionName,
                this.GetRequestDontNotHaveDataHash(encryptRequestJsonData),
                null,
                text =>
                {
                    responseEncodedText = text;
                },
                wwwError => {
                    apiWwwError = wwwError;
                },
                reportProgress: (p) =>
                {
                    if (reportProgress != null)
                        reportProgress(p * ConnecterInterface.OPEN_API_CONNECTION_PROGRESS_RATE);
                }
                ));


            //復号化
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + responseEncodedText);
            }
            if (responseEncodedText != null)
            {
                var textData = System.Convert.FromBase64String(responseEncodedText);
                RC4Util.Cipher(ref textData, Connecter.shared_key);
                responseEncodedText = Encoding.UTF8.GetString(textData);
            }


            if (dataContainer.EnableVerboseDebugLog)
                Debug.Log("text      : " + responseEncodedText);


            if (error == null)
            {
                error = this.ErrorHandler;
            }
            if (apiWwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + apiWwwError.error);
                   error(
                       TIMEOUT,
                       this.DefaultErrorMessage + (Debug.isDebugBuild ?
                           "\n" + this.BaseUrl + apiFunctionName + " " + requestJsonData.ToJson()
                           + "\n" + apiWwwError.error
                           : string.Empty),
                       null,
                       apiWwwError);

                });

                dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                yield return StartCoroutine(this.ParseResponse<GetBadgeCompositionItemResponse>(
                    "GetBadgeCompositionItem",
                    responseEncodedText,
                    jsonData => GetBadgeCompositionItemResponse.Parse(jsonData),
                    x =>
                    {
                        success(x);
                    },
                    error));

            }

        }

        /// <summary>
        /// キャンペーン一覧取得
        /// GetCampaignList
        /// </summary>
        public IEnumerator GetCampaignList(
            Action<float> reportProgress,
            Action<GetCampaignListResponse> success,
            RpcoderErrorHandler error = null,
            NetworkWaiter keepWaitingNetwork = null,
            int reloadCount = 0
            )
        {

            // No fields are sent, and the reply is RC4-encrypted Base64.
            var apiFunctionName = "/badge/GetCampaignList";
            var requestJsonData = new JsonData();


            if (dataContainer.EnableVerboseDebugLog) Debug.Log("RequestJSON = " + requestJsonData.ToJson());


            var encryptRequestJsonData = requestJsonData.ToJson();

            //APIに接続
            string responseEncodedText = null;
            ApiWwwError apiWwwError = null;
            yield return StartCoroutine(this.OpenApiConnection(
                this.BaseUrl + apiFunctionName,
                this.GetRequestDontNotHaveDataHash(encryptRequestJsonData),
                null,
                text =>
                {
                    responseEncodedText = text;
                },
                wwwError => {
                    apiWwwError = wwwError;
                },
                reportProgress: (p) =>
                {
                    if (reportProgress != null)
                        reportProgress(p * ConnecterInterface.OPEN_API_CONNECTION_PROGRESS_RATE);
                }
                ));


            //復号化
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + responseEncodedText);
            }
            if (responseEncodedText != null)
            {
                var textData = System.Convert.FromBase64String(responseEncodedText);
                RC4Util.Cipher(ref textData, Connecter.shared_key);
                responseEncodedText = Encoding.UTF8.GetString(textData);
            }


            if (dataContainer.EnableVerboseDebugLog)
                Debug.Log("text      : " + responseEncodedText);


            if (error == null)
            {
                error = this.ErrorHandler;
            }
            if (apiWwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + apiWwwError.error);
                    error(
                        TIMEOUT,
                        this.DefaultErrorMessage + (Debug.isDebugBuild ?
                            "\n" + this.BaseUrl + apiFunctionName + " " + requestJsonData.ToJson()
                            + "\n" + apiWwwError.error
                            : string.Empty),
                        null,
                        apiWwwError);

                });

                dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                yield return StartCoroutine(this.ParseResponse<GetCampaignListResponse>(
                    "GetCampaignList",
                    responseEncodedText,
                    jsonData => GetCampaignListResponse.Parse(jsonData),
                    x =>
                    {
                        success(x);
                    },
                    error));

            }

        }

        /// <summary>
        /// シリアルコード利用
        /// UseSerialCode
        /// </summary>
        public IEnumerator UseSerialCode(
            Action<float> reportProgress,
            int campaignId,
            string serialCode,
            Action<UseSerialCodeResponse> success,
            RpcoderErrorHandler error = null,
            NetworkWaiter keepWaitingNetwork = null,
            int reloadCount = 0
            )
        {

            var apiFunctionName = "/badge/UseSerialCode";
            var requestJsonData = new JsonData();

            // campaignId and serialCode are sent as given. No trimming or validation happens here.
            requestJsonData["campaignId"] = campaignId;
            requestJsonData["serialCode"] = serialCode;

            // With verbose logging, the serial code appears in the log in plain text.
            if (dataContainer.EnableVerboseDebugLog) Debug.Log("RequestJSON = " + requestJsonData.ToJson());


            var encryptRequestJsonData = requestJsonData.ToJson();

            //APIに接続
            string responseEncodedText = null;
            ApiWwwError apiWwwError = null;
            yield return StartCoroutine(this.OpenApiConnection(
                this.BaseUrl + apiFunctionName,
                this.GetRequestDontNotHaveDataHash(encryptRequestJsonData),
                null,
                text =>
                {
                    responseEncodedText = text;
                },
                wwwError => {
                    apiWwwError = wwwError;
                },
                reportProgress: (p) =>
                {
                    if (reportProgress != null)
                        reportProgress(p * ConnecterInterface.OPEN_API_CONNECTION_PROGRESS_RATE);
                }
                ));


            //復号化
            if (dataContainer.EnableVerboseDebugLog)
            {
                Debug.Log("encText    : " + responseEncodedText);
            }
            if (responseEncodedText != null)
            {
                var textData = System.Convert.FromBase64String(responseEncodedText);
                RC4Util.Cipher(ref textData, Connecter.shared_key);
                responseEncodedText = Encoding.UTF8.GetString(textData);
            }


            if (dataContainer.EnableVerboseDebugLog)
                Debug.Log("text      : " + responseEncodedText);


            if (error == null)
            {
                error = this.ErrorHandler;
            }
            if (apiWwwError != null)
            {
                ThreadUtil.runOnMainThread(() =>
                {
                    Debug.Log("errorText : " + apiWwwError.error);
                    error(
                        TIMEOUT,
                        this.DefaultErrorMessage + (Debug.isDebugBuild ?
                            "\n" + this.BaseUrl + apiFunctionName + " " + requestJsonData.ToJson()
                            + "\n" + apiWwwError.error
                            : string.Empty),
                        null,
                        apiWwwError);

                });

                dataContainer.addDebugLog("ERROR!! " + apiWwwError.error);
                dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                dataContainer.saveDebugLog();
            }
            else
            {
                yield return StartCoroutine(this.ParseResponse<UseSerialCodeResponse>(
                    "UseSerialCode",
                    responseEncodedText,
                    jsonData => UseSerialCodeResponse.Parse(jsonData),
                    x =>
                    {
                        success(x);
                    },
                    error));

            }

        }
        #endregion



    }
}
