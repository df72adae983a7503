// Stand-in for Unity's UnityEngine.WWW (the engine is not on this machine): a real HTTP request made with
// System.Net.Http.HttpClient in the background (GET, or POST when there is post data, with the given headers).
// isDone turns true when the answer or the failure arrives; error is null on a 2xx answer, else "<code> <reason>"
// or the failure's message. Only this machine may be contacted: a URL whose host is not 127.0.0.1, localhost or
// ::1 fails at once with "blocked: not this machine" and sends nothing. file:// URLs read the local file.
// LoadFromCacheOrDownload fetches the bundle's address the same way; a fetched bundle is blank.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public const string BlockedError = "blocked: not this machine";

		private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler
		{
			AllowAutoRedirect = false,
			UseProxy = false,
			UseCookies = false,
			AutomaticDecompression = DecompressionMethods.None
		})
		{
			Timeout = Timeout.InfiniteTimeSpan
		};

		private readonly string m_Url;
		private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		private volatile bool m_IsDone;
		private volatile string m_Error;
		private byte[] m_Bytes = new byte[0];
		private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		private Encoding m_Encoding = Encoding.UTF8;
		private string m_Text;
		private float m_Progress;
		private float m_UploadProgress;
		private AssetBundle m_AssetBundle;

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers)) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			Start(postData, headers);
		}

		private static Dictionary<string, string> ToDictionary(Hashtable headers)
		{
			if (headers == null) return null;
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (DictionaryEntry e in headers)
			{
				if (e.Key == null) continue;
				d[e.Key.ToString()] = e.Value != null ? e.Value.ToString() : string.Empty;
			}
			return d;
		}

		internal static bool IsLoopback(Uri uri)
		{
			string host = uri.Host.Trim('[', ']');
			if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)) return true;
			IPAddress ip;
			return IPAddress.TryParse(host, out ip) && (ip.Equals(IPAddress.Loopback) || ip.Equals(IPAddress.IPv6Loopback));
		}

		private void Fail(string error)
		{
			m_Error = error;
			m_Progress = 1f;
			m_UploadProgress = 1f;
			m_IsDone = true;
		}

		private void Start(byte[] postData, Dictionary<string, string> headers)
		{
			Uri uri;
			if (string.IsNullOrEmpty(m_Url) || !Uri.TryCreate(m_Url, UriKind.Absolute, out uri))
			{
				Fail("malformed URL: " + m_Url);
				return;
			}
			if (uri.IsFile)
			{
				try
				{
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
					m_Progress = 1f;
					m_UploadProgress = 1f;
					m_IsDone = true;
				}
				catch (Exception e)
				{
					Fail(e.Message);
				}
				return;
			}
			if ((uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) || !IsLoopback(uri))
			{
				Fail(BlockedError);
				return;
			}

			HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
			}
			bool hasContentType = false;
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
					{
						if (request.Content != null)
						{
							request.Content.Headers.Remove("Content-Type");
							request.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
							hasContentType = true;
						}
						continue;
					}
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
					{
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			if (request.Content != null && !hasContentType)
			{
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			System.Threading.Interlocked.Increment(ref s_InFlight);
			Task.Run(() => Run(request));
		}

		static int s_InFlight;

		/// <summary>Host: requests sent and not answered yet (the tests' frame stepper lets them land before it steps on).</summary>
		public static int InFlight { get { return System.Threading.Volatile.Read(ref s_InFlight); } }

		private async Task Run(HttpRequestMessage request)
		{
			try
			{
				using (request)
				using (HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseContentRead, m_Cancel.Token).ConfigureAwait(false))
				{
					m_UploadProgress = 1f;
					byte[] body = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token).ConfigureAwait(false);
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
					{
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
					{
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					string charset = response.Content.Headers.ContentType != null ? response.Content.Headers.ContentType.CharSet : null;
					if (!string.IsNullOrEmpty(charset))
					{
						try { m_Encoding = Encoding.GetEncoding(charset.Trim('"')); }
						catch (ArgumentException) { m_Encoding = Encoding.UTF8; }
					}
					m_Bytes = body ?? new byte[0];
					m_ResponseHeaders = headers;
					int code = (int)response.StatusCode;
					m_Error = code >= 200 && code < 300 ? null : code + " " + response.ReasonPhrase;
					m_Progress = 1f;
					m_IsDone = true;
				}
			}
			catch (OperationCanceledException)
			{
				Fail("aborted");
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				Fail(inner.Message);
			}
			finally
			{
				System.Threading.Interlocked.Decrement(ref s_InFlight);
			}
		}

		public override bool keepWaiting { get { return !m_IsDone; } }

		public bool isDone { get { return m_IsDone; } }
		public string error { get { return m_Error; } }
		public float progress { get { return m_IsDone ? 1f : m_Progress; } }

		public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }

		public string text
		{
			get
			{
				if (!m_IsDone) return string.Empty;
				if (m_Text == null)
				{
					byte[] b = m_Bytes;
					int skip = m_Encoding is UTF8Encoding && b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
					m_Text = m_Encoding.GetString(b, skip, b.Length - skip);
				}
				return m_Text;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return m_IsDone ? m_ResponseHeaders : new Dictionary<string, string>(); }
		}

		// Asset bundles are not read from bytes here: a finished request gives a blank bundle.
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_IsDone) return null;
				if (m_AssetBundle == null && m_Error == null) m_AssetBundle = new AssetBundle();
				return m_AssetBundle;
			}
		}

		public void Dispose()
		{
			if (!m_IsDone)
			{
				try { m_Cancel.Cancel(); } catch (ObjectDisposedException) { }
			}
		}

		public static string EscapeURL(string s, Encoding e = null)
		{
			if (s == null) return null;
			if (s == string.Empty) return string.Empty;
			return System.Web.HttpUtility.UrlEncode(s, e ?? Encoding.UTF8);
		}

		// No cache here: the bundle is fetched each time; its bytes are not read (a finished request gives a blank bundle).
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return new WWW(url);
		}
	}
}
