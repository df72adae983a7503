using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalreTo.SummonRoad;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The client network layer (issue 5): the one Connecter, stepped by ConnectManager.update() as the program steps it,
	// its wire format, key exchange and error paths, and the two dummies as callers use them.
	public class NetworkTests
	{
		// ---- start-up: RSA key exchange, then an RC4 body both ways, driven by the real ServerConnect ----

		[Fact]
		public void StartUpExchangesTheKeyThenRegistersOverRc4()
		{
			GameRun.Fresh();
			dataContainer.AccountID = "-1";
			using var server = new WireServer();
			string session = "sess-" + Guid.NewGuid().ToString("N");
			server.Answer = (name, req) =>
			{
				switch (name)
				{
					case "FirstAuth":
						// As the server stand-in does: the client's CSP public blob in, the shared key encrypted for it out.
						using (var rsa = new RSACryptoServiceProvider())
						{
							rsa.ImportCspBlob(Convert.FromBase64String((string)req["encData"]));
							string shared = Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(server.Key), false));
							return "{\"session_id\":\"" + session + "\",\"shared\":\"" + shared + "\",\"server_state\":0,\"summary\":\"\",\"king_url\":\"\"}";
						}
					case "RegistUser":
						return "{\"rescode\":0,\"account_id\":\"700001\",\"info\":\"\"}";
				}
				return null;
			};
			string baseUrl = dataContainer.BaseURL;
			dataContainer.BaseURL = server.Url;
			try
			{
				var icon = new GameObject("LoadingIcon");
				var sprite = icon.AddComponent<UI2DSprite>();
				typeof(LoadingIcon).GetField("MyColliderSprite", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(icon.AddComponent<LoadingIcon>(), sprite);
				var sc = new GameObject("TutorialLogin").AddComponent<ServerConnect>();
				// As TutorialLogin does.
				sc.Initialize();
				sc.ConnectStart("Tutorial");

				Assert.True(Frames(() => dataContainer.AccountID == "700001", 15), "RegistUser's account id never arrived");
				Assert.Equal("700001", PlayerPrefs.GetString("pkey"));
				Assert.Equal(session, dataContainer.Con.getSessionId());
				Assert.Equal(server.Key, dataContainer.Con.getSharedKey());

				var seen = server.Requests.ToArray();
				Assert.Equal(new[] { "FirstAuth", "RegistUser" }, seen.Select(x => x.Name));
				Assert.Equal("0", seen[0].Headers["cryptflag"]);
				Assert.Equal(dataContainer.EncodedPublicKey, (string)seen[0].Json["encData"]);
				Assert.Equal("1", seen[1].Headers["cryptflag"]);
				Assert.Equal(session, seen[1].Headers["session_id"]);
				Assert.Equal("？？？", (string)seen[1].Json["username"]);
				// The body on the wire is not the JSON in Base64: it went through RC4 with the shared key and the token.
				Assert.DoesNotContain("username", Encoding.UTF8.GetString(Convert.FromBase64String(seen[1].Body)));
			}
			finally
			{
				dataContainer.BaseURL = baseUrl;
				ResetKeys();
			}
		}

		[Fact]
		public void Rc4IsTheStandardCipher()
		{
			byte[] a = Encoding.ASCII.GetBytes("Plaintext");
			RC4Util.Cipher(ref a, "Key");
			Assert.Equal("BBF316E8D940AF0AD3", Convert.ToHexString(a));
			byte[] b = Encoding.ASCII.GetBytes("Attack at dawn");
			RC4Util.Cipher(ref b, "Secret");
			Assert.Equal("45A01F645FC35B383552544B9BF5", Convert.ToHexString(b));
			RC4Util.Cipher(ref b, "Secret");
			Assert.Equal("Attack at dawn", Encoding.ASCII.GetString(b));
		}

		// ---- every transport family of the Connecter delivers its answer when stepped by ConnectManager.update() alone ----

		[Theory]
		[InlineData("CheckClientVersion")]   // Connecter.cs: ConnectAPI, before the key exchange (cryptflag 0)
		[InlineData("GetEvolutionInfo")]     // Connecter.2: InternalSend, route Card/...
		[InlineData("GetUserChangeId")]      // Connecter.3: Send
		[InlineData("CheckDeviceToken")]     // Connecter.5: the form-data calls through Url
		[InlineData("UpdateClanPrevRank")]   // Connecter.19: Post, decoded by the call itself
		[InlineData("SetUserName")]          // ConnecterApi: requestCreator / connector / DoRequest
		public void EachTransportDeliversThroughConnectManager(string api)
		{
			using var server = new WireServer();
			var con = NewConnecter(server.Url);
			bool beforeKey = api == "CheckClientVersion";
			con.setSharedKey(beforeKey ? null : server.Key);
			con.setSessionId(beforeKey ? "" : "sess-1");
			var errors = new List<string>();
			RpcoderErrorHandler onError = (t, m, s, d) => errors.Add(t + " " + m);
			var responded = new List<JsonData>();
			con.Responded += responded.Add;
			object got = null;
			IEnumerator call;
			string requestKey, requestValue, answer;
			Func<object, object> read;
			switch (api)
			{
				case "CheckClientVersion":
					call = con.CheckClientVersion(40, 0, r => got = r, onError);
					requestKey = "client_version"; requestValue = "40";
					answer = "{\"rescode\":102,\"storeurl\":\"market://x\"}";
					read = r => ((CheckClientVersionResponse)r).Rescode + " " + ((CheckClientVersionResponse)r).Storeurl;
					break;
				case "GetEvolutionInfo":
					call = con.GetEvolutionInfo("55", r => got = r, onError);
					requestKey = "user_card_id"; requestValue = "55";
					answer = "{\"evolution_after_card\":[],\"evolution_info\":[],\"user_item_list\":[]}";
					read = r => ((GetEvolutionInfoResponse)r).EvolutionInfo.Count;
					break;
				case "GetUserChangeId":
					call = con.GetUserChangeId(r => got = r, onError);
					requestKey = null; requestValue = null;
					answer = "{\"rescode\":0,\"change_id\":\"ab12\"}";
					read = r => ((GetUserChangeIdResponse)r).ChangeId;
					break;
				case "CheckDeviceToken":
					call = con.CheckDeviceToken("dev-9", r => got = r, onError);
					requestKey = "deviceId"; requestValue = "dev-9";
					answer = "{\"rescode\":0,\"result\":1}";
					read = r => ((CheckDeviceTokenResponse)r).Result;
					break;
				case "UpdateClanPrevRank":
					call = con.UpdateClanPrevRank("c7", 3, r => got = r, onError);
					requestKey = "clanId"; requestValue = "c7";
					answer = "{\"rescode\":0,\"prev_rank\":3}";
					read = r => ((UpdateClanPrevRankResponse)r).PrevRank;
					break;
				default:
					call = con.SetUserName("なまえ", r => got = r, onError);
					requestKey = "name"; requestValue = "なまえ";
					answer = "{\"rescode\":0,\"user_name\":\"なまえ\"}";
					read = r => ((SetUserNameResponse)r).UserName;
					break;
			}
			object expected = api switch
			{
				"CheckClientVersion" => "102 market://x",
				"GetEvolutionInfo" => 0,
				"GetUserChangeId" => "ab12",
				"CheckDeviceToken" => 1,
				"UpdateClanPrevRank" => 3,
				_ => "なまえ",
			};
			server.Answer = (name, req) => answer;

			var cm = new ConnectManager();
			cm.setTask(call);
			Assert.True(Pump(cm), api + " never finished");

			Assert.Empty(errors);
			Assert.NotNull(got);
			Assert.Equal(expected, read(got));
			Assert.Single(responded);
			var seen = Assert.Single(server.Requests);
			Assert.EndsWith("/" + (api == "GetEvolutionInfo" ? "Card/" : "") + api, seen.Path);
			Assert.Equal(beforeKey ? "0" : "1", seen.Headers["cryptflag"]);
			if (requestKey != null) Assert.Equal(requestValue, seen.Json[requestKey].ToString());
		}

		// ---- the error paths reach the error handler ----

		[Fact]
		public void ErrorsReachTheErrorHandler()
		{
			var calls = new List<(string type, string message, string scene, object data)>();
			RpcoderErrorHandler record = (t, m, s, d) => calls.Add((t, m, s, d));
			try
			{
				using (var server = new WireServer())
				{
					var con = NewConnecter(server.Url);
					con.setSharedKey(server.Key);
					var cm = new ConnectManager();
					int successes = 0;

					// rpcoderError in the answer; no handler given, so the Connecter's own ErrorHandler gets it.
					con.ErrorHandler = record;
					server.Answer = (n, r) => "{\"rpcoderError\":{\"errorType\":\"SESSION_TIMEOUT\",\"message\":\"gone\",\"targetScene\":\"Title\"}}";
					cm.setTask(con.GetUserChangeId(r => successes++));
					Assert.True(Pump(cm));
					var e = Assert.Single(calls);
					Assert.Equal(("SESSION_TIMEOUT", "gone", "Title"), (e.type, e.message, e.scene));
					Assert.Equal("GetUserChangeId", Assert.IsType<ApiHandleError>(e.data).methodName);

					// An answer that is no JSON.
					calls.Clear();
					server.Answer = (n, r) => "<html>busy</html>";
					cm.setTask(con.GetUserChangeId(r => successes++, record));
					Assert.True(Pump(cm));
					e = Assert.Single(calls);
					Assert.Equal(Connecter.PARSE_ERROR, e.type);
					Assert.IsType<ApiJsonParseError>(e.data);

					// No answer within UserSetting.timeout_sec of game time.
					calls.Clear();
					GameRun.Fresh();
					server.Hang = true;
					var setting = dataContainer.UserSetting;
					dataContainer.UserSetting = new UserSettingContainer { timeout_sec = 2 };
					try
					{
						cm.setTask(con.GetUserChangeId(r => successes++, record));
						float start = Time.time;
						Assert.True(Frames(() => cm.update(), 10), "the hung request never timed out");
						Assert.InRange(Time.time - start, 2f, 3f);
					}
					finally
					{
						dataContainer.UserSetting = setting;
					}
					e = Assert.Single(calls);
					Assert.Equal(Connecter.TIMEOUT, e.type);
					Assert.IsType<ApiWwwError>(e.data);
					Assert.Equal(0, successes);
				}

				// Nothing listening: both the Send calls and the form-data calls of Connecter.5 report TIMEOUT.
				calls.Clear();
				var dead = NewConnecter("http://127.0.0.1:" + FreePort());
				dead.setSharedKey("k");
				dead.DefaultErrorMessage = "通信に失敗";
				var cm2 = new ConnectManager();
				cm2.setTask(dead.GetUserChangeId(r => { }, record));
				cm2.setTask(dead.CheckDeviceToken("d", r => { }, record));
				Assert.True(Pump(cm2));
				Assert.Equal(2, calls.Count);
				Assert.All(calls, c =>
				{
					Assert.Equal(Connecter.TIMEOUT, c.type);
					Assert.StartsWith("通信に失敗", c.message);
					Assert.NotNull(Assert.IsType<ApiWwwError>(c.data).error);
				});
			}
			finally
			{
				ResetKeys();
			}
		}

		// ---- the dummies as callers use them ----

		[Fact]
		public void ConnecterDummyAnswersWhatWasSet()
		{
			var dummy = new ConnecterDummy("http://127.0.0.1:1");
			var cm = new ConnectManager();
			var errors = new List<string>();
			RpcoderErrorHandler record = (t, m, s, d) => errors.Add(t + "|" + m + "|" + s + "|" + (d == null));
			dummy.ErrorHandler = (t, m, s, d) => errors.Add("default " + t);
			var got = new List<CheckClientVersionResponse>();

			dummy.SetDummySuccess("CheckClientVersion", new ArrayList { 102, "market://x" });
			cm.setTask(dummy.CheckClientVersion(40, 0, got.Add, record, null, null));
			Assert.True(Pump(cm));
			Assert.Equal(102, Assert.Single(got).Rescode);
			Assert.Equal("market://x", got[0].Storeurl);

			dummy.SetDummyError(new RpcoderError(Connecter.RESTART, "down", "Title"));
			cm.setTask(dummy.CheckClientVersion(40, 0, got.Add, record, null, null));
			cm.setTask(dummy.CheckClientVersion(40, 0, got.Add));
			Assert.True(Pump(cm));
			Assert.Single(got);
			Assert.Equal(new[] { "default RESTART", "RESTART|down|Title|True" }.OrderBy(x => x), errors.OrderBy(x => x));

			dummy.SetDummyError(null);
			cm.setTask(dummy.CheckClientVersion(40, 0, got.Add, record, null, null));
			Assert.True(Pump(cm));
			Assert.Equal(2, got.Count);
		}

		[Fact]
		public void ConnecterDummyServerRunsItsHookElseForwards()
		{
			using var server = new WireServer();
			try
			{
				var con = NewConnecter(server.Url);
				con.setSharedKey(server.Key);
				var ds = new ConnecterDummyServer(con);
				var errors = new List<string>();
				ds.ErrorHandler = (t, m, s, d) => errors.Add(t);
				Assert.NotNull(con.ErrorHandler);
				var responded = new List<JsonData>();
				ds.Responded += responded.Add;
				var got = new List<string>();
				var cm = new ConnectManager();

				ds.GetUserChangeIdLogic = req => Hook(req);
				cm.setTask(ds.GetUserChangeId(r => got.Add(r.ChangeId), null, null, null));
				Assert.True(Pump(cm));
				Assert.Equal(new[] { "hooked" }, got);
				Assert.Empty(server.Requests);
				Assert.Equal("hooked", (string)Assert.Single(responded)["change_id"]);

				// The hook's error goes to the ErrorHandler when the caller gives none.
				ds.GetUserChangeIdLogic = req => Fail(req);
				cm.setTask(ds.GetUserChangeId(r => got.Add(r.ChangeId), null, null, null));
				Assert.True(Pump(cm));
				Assert.Equal(new[] { "RELOAD" }, errors);

				ds.GetUserChangeIdLogic = null;
				server.Answer = (n, r) => "{\"rescode\":0,\"change_id\":\"served\"}";
				cm.setTask(ds.GetUserChangeId(r => got.Add(r.ChangeId), null, null, null));
				Assert.True(Pump(cm));
				Assert.Equal(new[] { "hooked", "served" }, got);
				Assert.Equal("GetUserChangeId", Assert.Single(server.Requests).Name);
				Assert.Equal(2, responded.Count);
				Assert.Single(errors);
			}
			finally
			{
				ResetKeys();
			}
		}

		static IEnumerator Hook(ConnecterDummyServer.GetUserChangeIdRequest req)
		{
			yield return null;
			req.Success(new GetUserChangeIdResponse { Rescode = 0, ChangeId = "hooked" });
		}

		static IEnumerator Fail(ConnecterDummyServer.GetUserChangeIdRequest req)
		{
			req.Error(Connecter.RELOAD, "again", null, null);
			yield break;
		}

		// ---- helpers ----

		// As ServerConnect.Initialize makes it.
		static Connecter NewConnecter(string url)
		{
			var con = new Connecter(url);
			con.ErrorHandler = new ConnectManager().defaultErrorHandler;
			con.setClientVersion("40");
			return con;
		}

		// The Connecter's key and session are static: leave them as a fresh program has them.
		static void ResetKeys()
		{
			var con = new Connecter("http://127.0.0.1:1");
			con.setSharedKey(null);
			con.setSessionId(string.Empty);
		}

		// Steps ConnectManager.update() alone, as the screens do each frame, until nothing is pending.
		static bool Pump(ConnectManager cm, double seconds = 10)
		{
			var deadline = DateTime.UtcNow.AddSeconds(seconds);
			while (DateTime.UtcNow < deadline)
			{
				if (cm.update()) return true;
				Thread.Sleep(2);
			}
			return false;
		}

		// Steps the engine's frames (with a little real time for the HTTP answers) until the condition holds.
		static bool Frames(Func<bool> condition, double seconds)
		{
			var deadline = DateTime.UtcNow.AddSeconds(seconds);
			while (DateTime.UtcNow < deadline)
			{
				if (condition()) return true;
				EngineHost.Step();
				Thread.Sleep(5);
			}
			return condition();
		}

		static int FreePort()
		{
			var t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int p = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			return p;
		}

		// A server on 127.0.0.1 speaking the client's wire format: POST form field "body", Base64 of the JSON
		// (cryptflag 0) or of RC4(JSON, key + token) (cryptflag 1); the answer is Base64 of the JSON, RC4'd with
		// the key when the request had cryptflag 1.
		sealed class WireServer : IDisposable
		{
			public sealed class Seen
			{
				public string Name, Path, Body;
				public NameValueCollection Headers;
				public JsonData Json;
			}

			readonly HttpListener listener;
			readonly ManualResetEventSlim release = new ManualResetEventSlim(false);
			public readonly string Url;
			public readonly string Key = "k" + Guid.NewGuid().ToString("N");
			public readonly ConcurrentQueue<Seen> Requests = new ConcurrentQueue<Seen>();
			public volatile Func<string, JsonData, string> Answer = (n, r) => null;
			public volatile bool Hang;

			public WireServer()
			{
				for (int attempt = 0; ; attempt++)
				{
					int port = FreePort();
					listener = new HttpListener();
					listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
					try { listener.Start(); Url = "http://127.0.0.1:" + port; break; }
					catch (HttpListenerException) when (attempt < 10) { listener.Close(); }
				}
				new Thread(Loop) { IsBackground = true }.Start();
			}

			void Loop()
			{
				while (listener.IsListening)
				{
					HttpListenerContext ctx;
					try { ctx = listener.GetContext(); }
					catch (Exception) { return; }
					Task.Run(() => Serve(ctx));
				}
			}

			void Serve(HttpListenerContext ctx)
			{
				try
				{
					string post = new StreamReader(ctx.Request.InputStream, Encoding.ASCII).ReadToEnd();
					string body = post.Split('&').Where(p => p.StartsWith("body=")).Select(p => WebUtility.UrlDecode(p.Substring(5))).FirstOrDefault() ?? "";
					var headers = new NameValueCollection(ctx.Request.Headers);
					bool crypt = headers["cryptflag"] == "1";
					byte[] raw = Convert.FromBase64String(body);
					if (crypt) RC4Util.Cipher(ref raw, Key + headers["token"]);
					string path = ctx.Request.Url.AbsolutePath;
					var seen = new Seen { Name = path.Substring(path.LastIndexOf('/') + 1), Path = path, Body = body, Headers = headers, Json = JsonMapper.ToObject(Encoding.UTF8.GetString(raw)) };
					Requests.Enqueue(seen);
					if (Hang)
					{
						release.Wait(TimeSpan.FromSeconds(20));
						return;
					}
					byte[] answer = Encoding.UTF8.GetBytes(Answer(seen.Name, seen.Json) ?? "{}");
					if (crypt) RC4Util.Cipher(ref answer, Key);
					byte[] bytes = Encoding.ASCII.GetBytes(Convert.ToBase64String(answer));
					ctx.Response.ContentLength64 = bytes.Length;
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				}
				catch (Exception)
				{
					ctx.Response.StatusCode = 500;
				}
				finally
				{
					try { ctx.Response.Close(); } catch (Exception) { }
				}
			}

			public void Dispose()
			{
				release.Set();
				try { listener.Stop(); listener.Close(); } catch (Exception) { }
			}
		}
	}
}
