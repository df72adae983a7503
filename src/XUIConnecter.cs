/*
 * Sends one POST request through Unity's WWW with session headers and an RC4-ciphered, Base64
 * body, then decodes the reply and passes the text to a callback. The constructor only stores the
 * URL, JSON parameters, callbacks and compression flag; connect does all the work and is an
 * iterator meant to be run as a coroutine. isConnecting is true from the start of connect until
 * the response arrives. Uncompressed replies are Base64-decoded and deciphered with the shared
 * key; compressed replies are Base64-decoded and zlib-inflated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson.CalreTo;
using Ionic.Zlib;
using System.IO;
using System;
using System.Text;

public class XUIConnecter
{
    /// <summary>
    /// Callers can poll this to see whether a request started by connect is still in flight.
    /// </summary>
    public bool isConnecting;
    private string url;
    private Action<string> success;
    private Action error;
    private bool isCompress;
    private string json_param;
    /// <summary>
    /// 解凍一時バッファサイズ（500KB)
    /// </summary>
    private const int DECOMPRESS_BUF_SIZE = 512000;
    
    public XUIConnecter(string _url, string _json_param, Action<string> _success, Action _error, bool _isCompress)
    {
        url = _url;
        success = _success;
        error = _error;
        isCompress = _isCompress;
        json_param = _json_param;
        isConnecting = false;
    }

    public IEnumerator connect()
    {
        isConnecting = true;
        WWWForm form = new WWWForm();
        // Token生成処理とRC4暗号化を追加
        string token = dataContainer.Con.GeneratePassword(8);

        // Extra fields are added to the form's own header table, so its default headers are sent
        // along with them.
        Hashtable protocolHeader = form.headers;
        {
            // base64暗号化したセッションIDを送る
            protocolHeader["session_id"] = dataContainer.Con.getSessionId();
            protocolHeader["cryptflag"] = 1;
            protocolHeader["token"] = token;
            protocolHeader["client_version"] = dataContainer.Con.getClientVersion();
            protocolHeader["server_ver"] = dataContainer.Con.getServerVersion();
        }

        // RC4暗号化
        if ( json_param != null && json_param != string.Empty ) {
            byte[] reqBodyBytes = System.Text.Encoding.UTF8.GetBytes(json_param);
            // The request key is the shared key joined with this call's token, which also travels
            // in the token header; Cipher changes the bytes in place through ref. The reply is
            // deciphered with the shared key alone.
            RC4Util.Cipher(ref reqBodyBytes, dataContainer.Con.getSharedKey() + token );
            // Base64暗号化(ｺﾝｸﾘｰﾄ化して可変になるのを防止)
            string json_data_send = Convert.ToBase64String(reqBodyBytes);
            form.AddField("body",  json_data_send);
        }

        // Passing form.data makes this a POST. With a null or empty json_param the form carries no
        // body field.
        WWW mWWW = new WWW(url, form.data, protocolHeader);
        // Waits one frame per loop, so connect only progresses while something keeps iterating it,
        // such as StartCoroutine.
        while (!mWWW.isDone) {
            yield return null;
        }
        // Cleared before any callback runs, so a callback that starts a new request sees the
        // connecter as idle.
        isConnecting = false;

        // 通信エラー時
        if (mWWW.error != null && mWWW.error != string.Empty ) {
            Debug.Log (mWWW.error);
            // The error callback gets no details; the message is only logged.
            if ( error != null ) {
                // エラーが発生
                error();
            }
        }else {
            // 通信成功
            if (mWWW.text == null) {
                if ( error != null ) { error(); }
            }else {
                string text = null;

                if ( ! isCompress ) {
                    // Here the reply bytes are themselves UTF-8 Base64 text, which is decoded and
                    // then deciphered.
                    text = Encoding.UTF8.GetString ( mWWW.bytes );
                    // サーバにテキストを送った際にB64された返信を受けるため、処理を追加
                    byte[] encBytes = Convert.FromBase64String( text );
                    RC4Util.Cipher(ref encBytes, dataContainer.Con.getSharedKey() );
                    text = Encoding.UTF8.GetString ( encBytes );
                } else {
                    // Base64デコード
                    byte[] cbuf = Convert.FromBase64String( mWWW.text );
                    // 解凍
                    
                    MemoryStream src = new MemoryStream(cbuf);
                    // The inflated output lands in decomp; the leaveOpen argument true keeps
                    // decomp readable after the zlib stream.
                    MemoryStream decomp = new MemoryStream();
                    
                    // Zlibストリームに変換
                    ZlibStream zs = new ZlibStream(decomp, CompressionMode.Decompress, true);
                    
                    // 解凍バッファ
                    cbuf = new byte[DECOMPRESS_BUF_SIZE];
                    
                    // 解凍する(srcからDECOMPRESS_BUF_SIZE分を読んで解凍して貯める）
                    int len;
                    len = src.Read(cbuf, 0, cbuf.Length);
                    // Compressed bytes written to the zlib stream are inflated into decomp; Flush
                    // pushes out pending output before decomp is read.
                    zs.Write(cbuf, 0, len);
                    zs.Flush();
                    
                    // 解凍後の文字列を取得する
                    text = Encoding.UTF8.GetString (decomp.ToArray ());
                }
                mWWW = null;

                // XMLレスポンスを返す
                if ( text != null ) {
                    Debug.Log("XUIConnect");
                    Debug.Log(text);
                    if ( success != null ) {
                        // Receives the fully decoded response text.
                        success (text);
                    }
                }
            }

        }
    }

    public static void convert(string data, ref object o)
    {
    }
}
