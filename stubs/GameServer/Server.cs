// Stand-in for the game's server (it is not rebuilt, and nothing here is taken from it): a small HTTP server on
// 127.0.0.1 that speaks the client's wire format as the client code shows it (Connecter.WwwGetCalls.cs PostTextFromWww /
// ParseResponse, Connecter.Transport, ServerConnect, XUIConnecter):
//  - POST <base>/<path>/<ApiName>, form field "body"; headers session_id, cryptflag, token.
//    cryptflag 1: body = Base64(RC4(json, shared_key + token)); cryptflag 0: body = Base64(json).
//  - The answer: Base64(RC4(json, shared_key)) when the request had cryptflag 1, Base64(json) when 0,
//    Base64(zlib(json)) for the calls whose client code inflates the answer; header SERVER_VERSION.
//  - FirstAuth: the client's RSA public key (a CSP blob) in, a new session id and a shared RC4 key encrypted
//    with that key (RSA PKCS#1 v1.5) out.
//  - The JSON answers carry the snake_case keys that JsonExtensions.Create reads, "rescode", and
//    "rpcoderError" {errorType, message, targetScene} on a request it cannot serve.
//  - Plain requests: GET .../metaInfo.json (the maintenance file), GET .../GetServerTime (epoch seconds),
//    POST .../UploadDebugLog and .../UploadUserProgress (taken and dropped), GET .../AssetBundle/android/<bundle>.unity3d (a
//    small file for every bundle), GET .../layout/XUI/<path> (an XUI page's picture).
//  - the REST paths of Connecter.RestCalls.cs and the GETs of Connecter.WwwGetCalls.cs (Routes.cs).
// Each account's state is kept in memory for the life of the server; its master data is its own small set.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using LitJson.CalreTo;

namespace GameServer
{
	public partial class Server : IDisposable
	{
		// ---- settings a test may change for its own calls ----

		/// <summary>The maintenance file says "maintenance" when this is set.</summary>
		public static volatile bool Maintenance;

		/// <summary>The message of the maintenance file.</summary>
		public static string MaintenanceMessage = "ただいまメンテナンス中です。";

		/// <summary>The whole body of the maintenance file, as sent, when set (e.g. "" for an empty file).</summary>
		public static string MaintenanceBody;

		/// <summary>API name → rescode put into every answer of that API (e.g. "CheckClientVersion" → 102).
		/// The answer is built as usual; only its rescode is replaced.</summary>
		public static readonly ConcurrentDictionary<string, int> ForcedRescode = new ConcurrentDictionary<string, int>();

		/// <summary>Gets one line for each request served, when set.</summary>
		public static Action<string> Log;

		/// <summary>The version sent in the SERVER_VERSION header.</summary>
		public const int ServerVersion = 1;

		// ---- the server ----

		HttpListener listener;
		readonly object gate = new object();
		readonly World world;
		readonly Dictionary<string, Func<Call, object>> apis = new Dictionary<string, Func<Call, object>>();

		/// <summary>The calls whose client code inflates the answer (Base64(zlib(json)), no RC4).</summary>
		static readonly HashSet<string> ZlibApis = new HashSet<string> { "GetGvgTopEx", "StartGvgQuest", "ClearGvgQuest" };

		public string BaseUrl { get; private set; }

		public Server()
		{
			world = new World();
			RegisterBoot();
			RegisterHome();
			RegisterCards();
			RegisterQuest();
			RegisterGacha();
			RegisterSocial();
			RegisterGuild();
			RegisterEvents();
		}

		/// <summary>Binds 127.0.0.1 on the given port (a free one when 0) and returns "http://127.0.0.1:port/".</summary>
		public string Start(int port = 0)
		{
			if (listener != null) return BaseUrl;
			for (int attempt = 0; ; attempt++)
			{
				int p = port != 0 ? port : FreePort();
				var l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try
				{
					l.Start();
				}
				catch (HttpListenerException)
				{
					l.Close();
					if (port != 0 || attempt >= 10) throw;
					continue;
				}
				listener = l;
				BaseUrl = "http://127.0.0.1:" + p + "/";
				break;
			}
			var thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start(listener);
			return BaseUrl;
		}

		public void Stop()
		{
			var l = listener;
			listener = null;
			if (l == null) return;
			try { l.Stop(); l.Close(); } catch (ObjectDisposedException) { }
		}

		public void Dispose()
		{
			Stop();
		}

		static int FreePort()
		{
			var t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int p = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			return p;
		}

		void Loop(object state)
		{
			var l = (HttpListener)state;
			while (l.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); }
				catch (Exception) { break; }
				Task.Run(() => Serve(ctx));
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			var res = ctx.Response;
			try
			{
				string path = ctx.Request.Url.AbsolutePath;
				string name = path.Substring(path.LastIndexOf('/') + 1);
				byte[] post = ReadAll(ctx.Request.InputStream);
				int status = 200;
				string text;
				byte[] image = null;
				if (name == "metaInfo.json")
				{
					text = MaintenanceBody ?? MaintenanceJson();
				}
				else if (name == "GetServerTime")
				{
					text = World.Now().ToString();
				}
				else if (path.Contains("/layout/XUI/") && (image = Layouts.Image(path.Substring(path.IndexOf("/layout/XUI/") + 12))) != null)
				{
					text = null;	// an XUI page's picture
				}
				else if (name == "UploadDebugLog" || name == "UploadUserProgress")
				{
					text = "0";
				}
				else if (path.Contains("/AssetBundle/android/") && path.EndsWith(".unity3d"))
				{
					// any bundle, named in the download lists or not (the real host holds the whole game's; this one has no art): a small file
					text = "bundle";
				}
				else if (ctx.Request.HttpMethod == "POST" && name.Length > 0)
				{
					text = PostApi(Route(path, null) ?? name, ctx.Request.Headers, post);
				}
				else if (ctx.Request.HttpMethod == "GET" && ServesGet(path, name))
				{
					text = GetApi(path, name, ctx.Request.QueryString);
				}
				else
				{
					status = 404;
					text = "not found";
				}
				if (Log != null && status != 200) Log("GameServer: " + ctx.Request.HttpMethod + " " + path + " " + status);
				byte[] bytes = image ?? Encoding.UTF8.GetBytes(text);
				res.StatusCode = status;
				res.ContentType = image != null ? "image/png" : "text/plain; charset=utf-8";
				res.Headers["SERVER_VERSION"] = ServerVersion.ToString();
				res.ContentLength64 = bytes.Length;
				res.OutputStream.Write(bytes, 0, bytes.Length);
			}
			catch (Exception e)
			{
				if (Log != null) Log("GameServer: " + e);
				try { res.StatusCode = 500; } catch (Exception) { }
			}
			finally
			{
				try { res.Close(); } catch (Exception) { }
			}
		}

		static byte[] ReadAll(Stream s)
		{
			using (var ms = new MemoryStream())
			{
				s.CopyTo(ms);
				return ms.ToArray();
			}
		}

		static string MaintenanceJson()
		{
			var o = new Dictionary<string, object>();
			o["maintenance"] = Maintenance ? "1" : "0";
			o["message"] = Maintenance ? MaintenanceMessage : "";
			return JsonMapper.ToJson(o);
		}

		/// <summary>One API call: decode the body, run the handler under the state lock, encode the answer.</summary>
		string PostApi(string name, System.Collections.Specialized.NameValueCollection headers, byte[] post)
		{
			string sessionId = headers["session_id"] ?? "";
			int cryptflag;
			int.TryParse(headers["cryptflag"], out cryptflag);
			string token = headers["token"] ?? "";
			string body = FormField(post, "body") ?? "";

			Session session;
			lock (gate) session = world.FindSession(sessionId);

			if (cryptflag != 0 && session == null)
			{
				// Without the session there is no key to read the body with, nor to write the answer with.
				return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonMapper.ToJson(RpcError.Answer("SESSION_TIMEOUT", "session not found", "Title"))));
			}

			string json;
			try
			{
				byte[] raw = Convert.FromBase64String(body.Trim());
				if (cryptflag != 0) RC4Util.Cipher(ref raw, session.Key + token);
				json = Encoding.UTF8.GetString(raw).Trim();
			}
			catch (FormatException)
			{
				json = null;
			}

			byte[] bytes = Encoding.UTF8.GetBytes(Run(name, json, session));
			if (ZlibApis.Contains(name))
			{
				bytes = Ionic.Zlib.ZlibStream.CompressBuffer(bytes);
			}
			else if (cryptflag != 0)
			{
				RC4Util.Cipher(ref bytes, session.Key);
			}
			return Convert.ToBase64String(bytes);
		}

		/// <summary>Runs the API's handler on the request's JSON under the state lock and writes its answer.</summary>
		string Run(string name, string json, Session session)
		{
			if (Log != null) Log("GameServer: " + name + " " + (json ?? "(unreadable)"));

			Func<Call, object> handler;
			string text;
			object answer;
			if (json == null)
			{
				text = JsonMapper.ToJson(RpcError.Answer("RESTART", "the request body could not be read", "Title"));
			}
			else if (!apis.TryGetValue(name, out handler))
			{
				text = JsonMapper.ToJson(RpcError.Answer("RESTART", "this server does not serve " + name, "Title"));
			}
			else
			{
				try
				{
					JsonData data = json.Length == 0 ? null : JsonMapper.ToObject(json);
					var call = new Call(this, world, name, new Req(data), session);
					// the answer holds the state's own lists, so it is written out before the lock is let go
					lock (gate)
					{
						answer = handler(call);
						int forced;
						var dict = answer as IDictionary<string, object>;
						if (dict != null && ForcedRescode.TryGetValue(name, out forced)) dict["rescode"] = forced;
						text = JsonMapper.ToJson(answer);
					}
				}
				catch (RpcError e)
				{
					text = JsonMapper.ToJson(RpcError.Answer(e.ErrorType, e.Message, e.TargetScene));
				}
				catch (Exception e)
				{
					if (Log != null) Log("GameServer: " + name + ": " + e);
					text = JsonMapper.ToJson(RpcError.Answer("RESTART", name + ": " + e.Message, "Title"));
				}
			}
			return text;
		}

		/// <summary>A field of an application/x-www-form-urlencoded body (multipart bodies are only taken, not read).</summary>
		static string FormField(byte[] post, string field)
		{
			string s = Encoding.ASCII.GetString(post);
			foreach (string pair in s.Split('&'))
			{
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq);
				if (WebUtility.UrlDecode(k) == field) return eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return null;
		}

		void Api(string name, Func<Call, object> handler)
		{
			apis[name] = handler;
		}

		// ---- what a test may read or set on this server's state ----

		/// <summary>Makes an account as RegistUser would and returns its account id (what the client keeps as "pkey").</summary>
		public string CreateAccount(string name)
		{
			lock (gate) return world.Register(name).AccountId;
		}

		/// <summary>Runs f on the account's state under the server's lock (null when there is no such account).</summary>
		public T WithAccount<T>(string accountId, Func<User, T> f)
		{
			lock (gate) return f(world.FindAccount(accountId));
		}
	}

	/// <summary>An error answered as "rpcoderError" (the client's HandleError reads errorType, message, targetScene).</summary>
	public class RpcError : Exception
	{
		public readonly string ErrorType;
		public readonly string TargetScene;

		public RpcError(string errorType, string message, string targetScene = null) : base(message)
		{
			ErrorType = errorType;
			TargetScene = targetScene;
		}

		public static Dictionary<string, object> Answer(string errorType, string message, string targetScene)
		{
			var err = new Dictionary<string, object>();
			err["errorType"] = errorType;
			err["message"] = message;
			if (targetScene != null) err["targetScene"] = targetScene;
			var o = new Dictionary<string, object>();
			o["rpcoderError"] = err;
			return o;
		}
	}

	/// <summary>The request's JSON; keys are matched without regard to case or underscores, since the client's
	/// calls write them either way ("target_user_id", "targetUserId"), and values either as numbers or as text.</summary>
	public class Req
	{
		readonly Dictionary<string, JsonData> values = new Dictionary<string, JsonData>();

		public Req(JsonData data)
		{
			if (data == null || !data.IsObject) return;
			foreach (string k in data.Keys) values[Norm(k)] = data[k];
		}

		static string Norm(string k)
		{
			return k.Replace("_", "").ToLowerInvariant();
		}

		public bool Has(string key)
		{
			return Raw(key) != null;
		}

		/// <summary>The value of a key; "a|b" tries each name in turn (the client's calls name some values differently).</summary>
		public JsonData Raw(string key)
		{
			JsonData d;
			foreach (string k in key.Split('|'))
				if (values.TryGetValue(Norm(k), out d) && d != null) return d;
			return null;
		}

		public string Str(string key, string def = "")
		{
			JsonData d = Raw(key);
			if (d == null) return def;
			if (d.IsString) return (string)d;
			if (d.IsArray || d.IsObject) return d.ToJson();
			return d.ToString();
		}

		public long Long(string key, long def = 0)
		{
			JsonData d = Raw(key);
			if (d == null) return def;
			if (d.IsInt) return (int)d;
			if (d.IsLong) return (long)d;
			if (d.IsDouble) return (long)(double)d;
			if (d.IsBoolean) return (bool)d ? 1 : 0;
			long l;
			double x;
			if (d.IsString && long.TryParse((string)d, out l)) return l;
			if (d.IsString && double.TryParse((string)d, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x)) return (long)x;
			return def;
		}

		public int Int(string key, int def = 0)
		{
			return (int)Long(key, def);
		}

		public bool Bool(string key)
		{
			JsonData d = Raw(key);
			if (d == null) return false;
			if (d.IsBoolean) return (bool)d;
			string s = Str(key);
			return s == "1" || s.ToLowerInvariant() == "true";
		}

		/// <summary>A list value: a JSON array, or its JSON text, or comma-separated text.</summary>
		public List<string> List(string key)
		{
			var list = new List<string>();
			JsonData d = Raw(key);
			if (d == null) return list;
			if (d.IsString)
			{
				string s = ((string)d).Trim();
				if (s.StartsWith("["))
				{
					try { d = JsonMapper.ToObject(s); } catch (JsonException) { }
				}
				else
				{
					foreach (string part in s.Split(','))
						if (part.Trim().Length > 0) list.Add(part.Trim());
					return list;
				}
			}
			if (d.IsArray)
			{
				for (int i = 0; i < d.Count; i++)
					list.Add(d[i] == null ? "" : d[i].IsString ? (string)d[i] : d[i].ToString());
			}
			return list;
		}

		public List<long> Longs(string key)
		{
			var list = new List<long>();
			foreach (string s in List(key))
			{
				long l;
				if (long.TryParse(s, out l)) list.Add(l);
			}
			return list;
		}
	}

	/// <summary>One request being answered.</summary>
	public class Call
	{
		public readonly Server Server;
		public readonly World World;
		public readonly string Name;
		public readonly Req Req;
		public readonly Session Session;

		public Call(Server server, World world, string name, Req req, Session session)
		{
			Server = server;
			World = world;
			Name = name;
			Req = req;
			Session = session;
		}

		/// <summary>The account of this session; a call that needs one without a login is turned back to the title.</summary>
		public User User
		{
			get
			{
				if (Session == null || Session.User == null)
					throw new RpcError("SESSION_TIMEOUT", "not logged in", "Title");
				return Session.User;
			}
		}
	}
}
