using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CalreTo.SummonRoad;
using LitJson;
using LitJson.CalreTo;
using Xunit;

namespace Game.Tests
{
	// The client network layer: the one Connecter, stepped by ConnectManager.update() as the program steps it, its REST
	// paths and error paths against the game-server stand-in, and the two dummies as callers use them.
	public class NetworkTests
	{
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

		// ---- The REST paths of Connecter.RestCalls.cs (Get and URLHelper) and the GETs' error paths, against the server stand-in ----

		[Fact]
		public void AMusouQuestGoesOutInItsRestPathAndComesBackParsed()
		{
			GameRun.ToMyPageHome("1402");
			var errors = new List<string>();
			RpcoderErrorHandler onError = (t, m, s, d) => errors.Add(t + " " + m);
			StartMusouQuestResponse start = null;
			ClearMusouQuestResponse clear = null;
			// the musou type, the deck and the supporter (an encoded string; here the player himself) in the path
			dataContainer.Cm.setTask(dataContainer.Con.StartMusouQuest(2, 0, dataContainer.UserBase.user_id.ToString(), 0, r => start = r, onError, null, null));
			Assert.True(GameRun.StepUntil(() => start != null || errors.Count > 0, 300), "no answer to the start");
			Assert.Empty(errors);
			Assert.NotEmpty(start.QuestDeckList);
			Assert.Equal(start.QuestDeckList.Count + 1, start.QuestCardList.Count);	// the supporter's card joins the deck's
			// the battle's eight counts, each in its place: the server adds the kills (6, 2 rare) to the player's total
			dataContainer.Cm.setTask(dataContainer.Con.ClearMusouQuest(95, 3, 2, 1, 0, 4, 6, 2, r => clear = r, onError, null, null));
			Assert.True(GameRun.StepUntil(() => clear != null || errors.Count > 0, 300), "no answer to the clear");
			Assert.Empty(errors);
			Assert.Equal((0, 6, 20), (clear.MusouRescode, clear.KillCount, clear.RareBonus));
		}

		[Fact]
		public void ARefusedOrFailedGetReachesTheErrorHandler()
		{
			var calls = new List<(string type, string message, object data)>();
			RpcoderErrorHandler record = (t, m, s, d) => calls.Add((t, m, d));
			var cm = new ConnectManager();

			// No session in the query: the server turns the call back to the title.
			cm.setTask(NewConnecter(TestServer.Url.TrimEnd('/')).GetCardQuestList(r => { }, record, null, null));
			Assert.True(Pump(cm));
			var e = Assert.Single(calls);
			Assert.Equal((Connecter.SESSION_TIMEOUT, "not logged in"), (e.type, e.message));
			Assert.IsType<ApiHandleError>(e.data);

			// Nothing listening: a REST path and a GET of Connecter.WwwGetCalls.cs both report TIMEOUT.
			calls.Clear();
			var dead = NewConnecter("http://127.0.0.1:" + FreePort());
			dead.DefaultErrorMessage = "通信に失敗";
			cm.setTask(dead.GetCardQuestList(r => { }, record, null, null));
			cm.setTask(dead.ReadNews(1, r => { }, record, null, null));
			Assert.True(Pump(cm));
			Assert.Equal(2, calls.Count);
			Assert.All(calls, c =>
			{
				Assert.Equal((Connecter.TIMEOUT, "通信に失敗"), (c.type, c.message));
				Assert.NotNull(Assert.IsType<ApiWwwError>(c.data).error);
			});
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
			cm.setTask(dummy.CheckClientVersion(dataContainer.ClientVer, 0, got.Add, record, null, null));
			Assert.True(Pump(cm));
			Assert.Equal(102, Assert.Single(got).Rescode);
			Assert.Equal("market://x", got[0].Storeurl);

			dummy.SetDummyError(new RpcoderError(Connecter.RESTART, "down", "Title"));
			cm.setTask(dummy.CheckClientVersion(dataContainer.ClientVer, 0, got.Add, record, null, null));
			cm.setTask(dummy.CheckClientVersion(dataContainer.ClientVer, 0, got.Add));
			Assert.True(Pump(cm));
			Assert.Single(got);
			Assert.Equal(new[] { "default RESTART", "RESTART|down|Title|True" }.OrderBy(x => x), errors.OrderBy(x => x));

			dummy.SetDummyError(null);
			cm.setTask(dummy.CheckClientVersion(dataContainer.ClientVer, 0, got.Add, record, null, null));
			Assert.True(Pump(cm));
			Assert.Equal(2, got.Count);
		}

		[Fact]
		public void ConnecterDummyServerRunsItsHookElseForwards()
		{
			ResetKeys();	// before the key exchange, as a new start is
			var con = NewConnecter(TestServer.Url.TrimEnd('/'));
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
			Assert.Equal("hooked", (string)Assert.Single(responded)["change_id"]);

			// The hook's error goes to the ErrorHandler when the caller gives none.
			ds.GetUserChangeIdLogic = req => Fail(req);
			cm.setTask(ds.GetUserChangeId(r => got.Add(r.ChangeId), null, null, null));
			Assert.True(Pump(cm));
			Assert.Equal(new[] { "RELOAD" }, errors);

			// No hook: the call goes on to the Connecter, and the server stand-in answers it (an old version: update).
			CheckClientVersionResponse version = null;
			cm.setTask(ds.CheckClientVersion(1, 0, r => version = r, null, null, null));
			Assert.True(Pump(cm));
			Assert.Equal((102, GameServer.Server.StoreUrl), (version.Rescode, version.Storeurl));
			Assert.Equal(2, responded.Count);
			Assert.Single(errors);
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
			con.setClientVersion(dataContainer.ClientVer.ToString());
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

		static int FreePort()
		{
			var t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int p = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			return p;
		}
	}
}
