using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A story as the quest start plays it: the Story scene fetches the script with GetNovel, loads the characters and
	// backgrounds it lists, runs the script's '$' commands while it types the text, and at "$end" goes on to the battle.
	public class StoryTests
	{
		[Fact]
		public void AQuestStoryShowsItsCharacterAndBackgroundNamesTheUserAndEndsIntoTheBattle()
		{
			using var server = new NovelServer("$bgi001$chr0012$tal000ようこそ、$nam。$end");
			GameRun.Fresh();
			EngineHost.Run(1);	// the StartUp scene: the objects that stay (asset bundles, sound, fade)
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.NONE);
			dataContainer.Cm = new ConnectManager();
			dataContainer.Con = new Connecter(server.Url);
			dataContainer.Connecting = true;
			dataContainer.Username = "アリス";
			dataContainer.NovelChar = new DbResNovelChar[32];
			dataContainer.NovelChar[0] = new DbResNovelChar { id = 0, name = "$nam", res_id = 0, cardno = -1 };
			dataContainer.NovelChar[1] = new DbResNovelChar { id = 1, name = "ミンティー", res_id = 1, cardno = -1 };
			dataContainer.QuestInfo = new DbResQuest { novel_prev = "1000001", novel_after = "0.0" };
			BattleData.StoryOnlyFlag = false;
			BattleData.StoryStartFlag = false;
			BattleData.StoryEndFlag = false;

			Application.LoadLevel("Story");
			StoryManager story = null;
			Assert.True(Step(() => (story = StoryManagerOnStage()) != null && story.mStoryTextTop.text == "ようこそ、アリス。"));

			Assert.Equal("GetNovel 1000001", server.Asked);
			Assert.Equal("アリス", story.mNameLabel.text);				// "$tal000": character 0, named "$nam"
			StoryChr shown = story.mObjectRoot.GetComponentsInChildren<StoryChr>().Single(c => c.IsActive());
			Assert.Equal(2, shown.GetFaceID());							// "$chr0012": character 1, face 2
			Assert.Equal(-310f, shown.GetPos().x);						// at the first place, on the left
			Transform background = Children(story.mObjectRoot.transform).Single(t => t.name.StartsWith("bg01"));
			Assert.True(background.gameObject.activeSelf);				// "$bgi001"

			// the back log: its button opens it on the page's line, its close button shuts it
			UICamera.Click(GameObject.Find("BtnLog"));
			Assert.True(story.mListRootObj.activeSelf);
			Assert.Equal("ようこそ、アリス。", story.mBackLogManager.mLogMsg[0].mTop.text);
			EngineHost.Step();											// a frame: the close button, shown with the log, starts
			UICamera.Click(GameObject.Find("BtnClose"));
			Assert.False(story.mListRootObj.activeSelf);

			Assert.True(Step(() => Application.loadedLevelName == "BattleLoad"));	// "$end": the story before the battle is over
			Assert.True(BattleData.StoryStartFlag);
			Assert.False(BattleData.StoryEndFlag);
		}

		[Fact]
		public void AStoryWithNoPicturesToLoadStillPlays()
		{
			using var server = new NovelServer("語りだけの話。$end", "\"loadimglist\":[],\"loadbgilist\":[]");
			StoryManager story = null;
			Assert.True(Play(server, () => (story = StoryManagerOnStage()) != null && story.mStoryTextTop.text == "語りだけの話。"));
		}

		[Fact]
		public void GoingBackAPageShowsTheCharacterThatStoodThere()
		{
			using var server = new NovelServer("$chr0012一。$nex二。$nex$dca三。$nex$end");
			StoryManager story = null;
			Assert.True(Play(server, () => (story = StoryManagerOnStage()) != null && story.mStoryTextTop.text == "一。"));
			foreach (string page in new[] { "二。", "三。" })
			{
				Assert.True(TurnPage(story, page));
			}
			Assert.Empty(story.mObjectRoot.GetComponentsInChildren<StoryChr>().Where(c => c.IsActive()));	// "$dca"

			UICamera.Click(GameObject.Find("StoryBackButton"));			// back to the start of page two
			Assert.True(Step(() => story.mStoryTextTop.text == "二。"));
			StoryChr shown = story.mObjectRoot.GetComponentsInChildren<StoryChr>().Single(c => c.IsActive());
			Assert.Equal(2, shown.GetFaceID());
			Assert.Equal(-310f, shown.GetPos().x);
		}

		// "$dch" takes one character off the stage; "$nao" leaves the speaker alone at the centre, with its name.
		[Fact]
		public void TheStageCommandsHideTheCharacterTheyNameOrAllButTheSpeaker()
		{
			using var server = new NovelServer("$chr0012$pos2$chn0020$dch002一。$nex$pos2$chn0020$nao001二。$nex$end", "\"loadimglist\":[1,2],\"loadbgilist\":[1]");
			StoryManager story = null;
			Assert.True(Play(server, () => (story = StoryManagerOnStage()) != null && story.mStoryTextTop.text == "一。" && story.mEndObject.activeSelf));
			StoryChr shown = story.mObjectRoot.GetComponentsInChildren<StoryChr>().Single(c => c.IsActive());
			Assert.Equal(-310f, shown.GetPos().x);						// character 1 on the left; 2 is gone

			Assert.True(TurnPage(story, "二。"));
			shown = story.mObjectRoot.GetComponentsInChildren<StoryChr>().Single(c => c.IsActive());
			Assert.Equal(2, shown.GetFaceID());							// character 1 alone
			Assert.Equal(0f, shown.GetPos().x);
			Assert.Equal("ミンティー", story.mNameLabel.text);
		}

		// A story past the back log's 200 lines keeps going: the log opens with the newest line at the bottom.
		[Fact]
		public void TheBackLogPastItsLastLineOpensOnTheNewest()
		{
			using var server = new NovelServer("一。$nex二。$end");
			StoryManager story = null;
			Assert.True(Play(server, () => (story = StoryManagerOnStage()) != null && story.mStoryTextTop.text == "一。" && story.mEndObject.activeSelf));
			for (int line = 1; line <= 201; line++) story.mBackLogManager.SetLogData("", "line " + line, "");

			UICamera.Click(GameObject.Find("BtnLog"));
			Assert.True(story.mListRootObj.activeSelf);
			Assert.Equal("line 201", story.mBackLogManager.mLogMsg[0].mTop.text);
			Assert.Equal("line 200", story.mBackLogManager.mLogMsg[1].mTop.text);
		}

		// The Story scene for a quest's story before its battle, with the script that server answers.
		static bool Play(NovelServer server, Func<bool> condition)
		{
			GameRun.Fresh();
			EngineHost.Run(1);
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.NONE);
			dataContainer.Cm = new ConnectManager();
			dataContainer.Con = new Connecter(server.Url);
			dataContainer.Connecting = true;
			dataContainer.NovelChar = new DbResNovelChar[32];
			dataContainer.NovelChar[1] = new DbResNovelChar { id = 1, name = "ミンティー", res_id = 1, cardno = -1 };
			dataContainer.NovelChar[2] = new DbResNovelChar { id = 2, name = "ボブ", res_id = 2, cardno = -1 };
			dataContainer.QuestInfo = new DbResQuest { novel_prev = "1000001", novel_after = "0.0" };
			BattleData.StoryOnlyFlag = false;
			Application.LoadLevel("Story");
			return Step(condition);
		}

		// Once the page is typed out, a tap on the story; true when the next page is typed out too.
		static bool TurnPage(StoryManager story, string page)
		{
			GameObject tap = GameObject.Find("StoryTapButton");
			if (!Step(() => story.mEndObject.activeSelf))
			{
				return false;
			}
			UICamera.Press(tap);
			EngineHost.Step();
			UICamera.Release(tap);
			return Step(() => story.mStoryTextTop.text == page && story.mEndObject.activeSelf);
		}

		static StoryManager StoryManagerOnStage()
		{
			GameObject go = GameObject.Find("StoryManager");
			return go != null ? go.GetComponent<StoryManager>() : null;
		}

		static Transform[] Children(Transform t)
		{
			return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
		}

		// Frames at the pace the answer of a server on this machine needs (the program's clock runs by frames).
		static bool Step(Func<bool> condition)
		{
			for (int i = 0; i < 3000 && !condition(); i++)
			{
				EngineHost.Step();
				Thread.Sleep(1);
			}
			return condition();
		}

		// The game server's part in a story: GetNovel answers the script, with character 1 and background 1 to load,
		// in the client's wire format (a Base64 body, RC4 with the shared key when the request came with cryptflag 1).
		sealed class NovelServer : IDisposable
		{
			readonly HttpListener listener = new HttpListener();
			readonly string script, lists;
			public readonly string Url;
			public string Asked = "";

			public NovelServer(string script, string lists = "\"loadimglist\":[1],\"loadbgilist\":[1]")
			{
				this.script = script;
				this.lists = lists;
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				listener.Prefixes.Add(Url + "/");
				listener.Start();
				new Thread(Serve) { IsBackground = true }.Start();
			}

			void Serve()
			{
				while (true)
				{
					HttpListenerContext c;
					try { c = listener.GetContext(); } catch (Exception) { return; }
					try
					{
						bool crypt = c.Request.Headers["cryptflag"] == "1";
						string form;
						using (var reader = new System.IO.StreamReader(c.Request.InputStream)) form = reader.ReadToEnd();
						byte[] request = Convert.FromBase64String(WebUtility.UrlDecode(form.Split('&').Single(f => f.StartsWith("body=")).Substring(5)));
						if (crypt) RC4Util.Cipher(ref request, dataContainer.Con.getSharedKey() + c.Request.Headers["token"]);
						Asked = c.Request.Url.AbsolutePath.Trim('/') + " " + LitJson.JsonMapper.ToObject(Encoding.UTF8.GetString(request))["novel_id"];
						string json = "{\"rescode\":0," + lists + ",\"loadbgmlist\":[],\"noveldata\":" + System.Text.Json.JsonSerializer.Serialize(script) + "}";
						byte[] answer = Encoding.UTF8.GetBytes(json);
						if (crypt) RC4Util.Cipher(ref answer, dataContainer.Con.getSharedKey());
						byte[] body = Encoding.ASCII.GetBytes(Convert.ToBase64String(answer));
						c.Response.OutputStream.Write(body, 0, body.Length);
					}
					catch (Exception e)
					{
						c.Response.StatusCode = 500;
						Asked = e.Message;
					}
					c.Response.Close();
				}
			}

			public void Dispose()
			{
				listener.Close();
			}
		}
	}
}
