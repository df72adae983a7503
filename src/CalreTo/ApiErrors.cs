using System;
using UnityEngine;
using LitJson;

/// <summary>
/// 通信エラー時にエラーハンドラへ渡されるエラーデータの基底クラス
/// Global.getErrorCauseString shows getDisplayText() after the "failed" text of the popups.
/// </summary>
public abstract class BaseError
{
	/// <summary>
	/// Implementations return text that starts with "\n", so it lands on its own line after the
	/// popup message. They return an empty string to add nothing.
	/// </summary>
	public abstract string getDisplayText();
}

/// <summary>
/// WWW の通信失敗(エラー、タイムアウト)
/// </summary>
public class ApiWwwError : BaseError
{
	public WWW www { get; private set; }
	public Exception exception { get; private set; }
	public string error { get; private set; }

	public ApiWwwError(WWW www) : this(www, null)
	{
	}

	/// <summary>
	/// www and ex may both be null, in which case error ends up as "TIMEOUT".
	/// </summary>
	public ApiWwwError(WWW www, Exception ex)
	{
		this.www = www;
		this.exception = ex;
		// A request that timed out has no www.error of its own.
		string text = www != null ? www.error : null;
		if (string.IsNullOrEmpty(text)) {
			text = ex != null ? ex.Message : "TIMEOUT";
		}
		this.error = text;
	}

	public override string getDisplayText()
	{
		return "\n(" + error + ")";
	}
}

/// <summary>
/// サーバーが rpcoderError を返した
/// </summary>
public class ApiHandleError : BaseError
{
	public string methodName { get; private set; }

	public ApiHandleError(string methodName)
	{
		this.methodName = methodName;
	}

	public override string getDisplayText()
	{
		return "\n(" + methodName + ")";
	}
}

/// <summary>
/// レスポンスの JSON が読めなかった
/// </summary>
public class ApiJsonParseError : BaseError
{
	public string methodName { get; private set; }
	public JsonException exception { get; private set; }

	public ApiJsonParseError(string methodName, JsonException ex)
	{
		this.methodName = methodName;
		this.exception = ex;
	}

	public override string getDisplayText()
	{
		return "\n(" + methodName + " : JSON)";
	}
}

/// <summary>
/// レスポンス受信後の処理(success)で例外が起きた
/// </summary>
public class ApiProcessError : BaseError
{
	public string methodName { get; private set; }
	public Exception exception { get; private set; }

	public ApiProcessError(string methodName, Exception ex)
	{
		this.methodName = methodName;
		this.exception = ex;
	}

	public override string getDisplayText()
	{
		// This reads the exception's type name, so the object must be built with a non-null
		// exception.
		return "\n(" + methodName + " : " + exception.GetType().Name + ")";
	}
}

/// <summary>
/// アセットバンドルの読み込み失敗
/// </summary>
public class AssetBundleObjectsError : BaseError
{
	public AssetBundleObjects assetBundleObjects { get; private set; }

	public AssetBundleObjectsError(AssetBundleObjects assetBundleObjects)
	{
		this.assetBundleObjects = assetBundleObjects;
	}

	public override string getDisplayText()
	{
		// With no object or no m_Error, nothing is added and the popup text stays as it is.
		if (assetBundleObjects == null || string.IsNullOrEmpty(assetBundleObjects.m_Error)) {
			return string.Empty;
		}
		return "\n(" + assetBundleObjects.m_Error + ")";
	}
}
