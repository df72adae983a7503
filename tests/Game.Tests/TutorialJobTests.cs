using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalreTo.SummonRoad;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The new player's tutorial, the title's data take-over, the maintenance screen and the downloads, from the start as a
	// user runs them: the start's scene table, the real connecter, the game-server stand-in answering.
	public class TutorialJobTests
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		[Fact]
		public void NewPlayerAgreesDownloadsWatchesPrologueAndStoryThenReachesTheTutorialBattle()
		{
			GameRun.Fresh();
			GameRun.ToTitleAndTap();
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Tutorial_Agreement" && GameObject.Find("ConsentYes") != null));
			Assert.Null(GameObject.Find("ConfirmationYes"));			// the confirmation shows only after "agree"
			UICamera.Click(GameObject.Find("ConsentYes"));
			UICamera.Click(GameObject.Find("ConfirmationYes"));

			FirstDownloadRoot download = null;
			Assert.True(GameRun.StepUntil(() => (download = Find<FirstDownloadRoot>("FirstDownloadRoot")) != null));
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Prologue"));
			Array urls = (Array)Field(download, "MyUrlContainers");	// what GetFirstDownloadUrlList answered, every file loaded
			Assert.NotEmpty(urls.Cast<object>());
			Assert.Equal(urls.Length, (int)Field(download, "MyLoadingCount"));

			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Story"));
			Assert.Equal(Global.TUTORIAL_STATE.STORY1, Global.Get_TutorialPhase());
			var pages = new List<string>();
			Assert.True(GameRun.StepUntil(() =>
			{
				StoryManager story = Find<StoryManager>("StoryManager");
				if (story != null && (bool)Field(story, "mNextFlag"))		// a page is shown whole: the user taps on
				{
					pages.Add(story.mNameLabel.text + ":" + story.mStoryTextTop.text);
					story.TapNext();
				}
				return Application.loadedLevelName == "BattleLoad" || Application.loadedLevelName == "Battle";
			}));
			Assert.Equal(2, pages.Count);
			Assert.StartsWith("ミンティー:遠い昔", pages[0]);				// the script GetNovel sent for the first tutorial story, its speaker
			Assert.Equal(Global.TUTORIAL_STATE.BATTLE, Global.Get_TutorialPhase());
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Battle", 600));
		}

		[Fact]
		public void FromNameEntryANewPlayerIsRegisteredLoggedInAndReachesMyPage()
		{
			GameRun.Fresh();
			dataContainer.TutorialSkip = true;
			try
			{
				ToNameEntry();
				Type("アリス");
				UICamera.Click(GameObject.Find("Enter"));
				NameEntryConfirmationPopup confirm = null;
				Assert.True(GameRun.StepUntil(() => (confirm = Find<NameEntryConfirmationPopup>("MyNameEntryConfirmationPopupPrefab(Clone)")) != null));
				Program.Tap("Button_Yes");

				Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "MyPage"));
				Assert.Equal("アリス", Global.Get_TutorialName());
				Assert.Equal(Global.TUTORIAL_STATE.NONE, Global.Get_TutorialPhase());
				Assert.False(string.IsNullOrEmpty(dataContainer.AccountID));		// RegistUser's account, saved, then logged in
				Assert.Equal(dataContainer.AccountID, PlayerPrefs.GetString("pkey"));
				Assert.Equal("アリス", dataContainer.Username);				// the name RegistUser sent
				Assert.NotNull(dataContainer.FirstLoginData);						// Login's answer
			}
			finally { dataContainer.TutorialSkip = false; }
		}

		[Fact]
		public void NameEntryKeepsEnterOffForABlankNameAndRefusesABadOne()
		{
			GameRun.Fresh();
			dataContainer.TutorialSkip = true;
			try
			{
				ToNameEntry();
				Type("　 ");
				Assert.Null(GameObject.Find("Enter"));
				Assert.NotNull(GameObject.Find("MyConnectButtonObject_False"));

				Type("運営さん");
				UICamera.Click(GameObject.Find("Enter"));
				NameEntryConfirmationPopup confirm = null;
				Assert.True(GameRun.StepUntil(() => (confirm = Find<NameEntryConfirmationPopup>("MyNameEntryConfirmationPopupPrefab(Clone)")) != null));
				Program.Tap("Button_Yes");
				PopupMessage refused = null;
				Assert.True(GameRun.StepUntil(() => (refused = Popups<PopupMessage>().LastOrDefault()) != null));
				Assert.EndsWith("不正なワードが含まれております。", ((UILabel)Field(refused, "m_LabelText")).text);
				GameRun.StepUntil(() => false, 30);
				Assert.Equal("Tutorial_NameEntry", Application.loadedLevelName);
				Assert.Equal(Global.TUTORIAL_STATE.NAME_ENTRY, Global.Get_TutorialPhase());
				Assert.False(PlayerPrefs.HasKey("TutorialName"));
			}
			finally { dataContainer.TutorialSkip = false; }
		}

		[Fact]
		public void TakeOverAtTheTitleRefusesAWrongPassThenMovesTheAccountToTheNewDevice()
		{
			// the old device: a take-over id and password issued on My page, as the profile's take-over screens ask the server
			GameRun.ToMyPageHome("7101");
			string changeId = null;
			dataContainer.Cm.setTask(dataContainer.Con.GetUserChangeId(res => { dataContainer.Cm.finish(); changeId = res.ChangeId; }, PopupError.GetHandler(), () => { }, null));
			Assert.True(GameRun.StepUntil(() => changeId != null));
			bool passSet = false;
			dataContainer.Cm.setTask(dataContainer.Con.SetUserChangePass("pass1234", res => { dataContainer.Cm.finish(); passSet = res.Rescode == 0; }, PopupError.GetHandler()));
			Assert.True(GameRun.StepUntil(() => passSet));

			// the new device
			GameRun.Fresh();
			EngineHost.Run(1);
			Assert.True(GameRun.StepUntil(() => GameRun.TitleState() == "INIT_WAIT"));
			Assert.Equal("完了", TakeOver(changeId, "wrong99"));
			Assert.Contains("間違いがあります", ((UILabel)Field(Popups<PopupMessage>().Last(), "m_LabelText")).text);
			Assert.False(PlayerPrefs.HasKey("pkey"));
			PopupStackable.closeStack(0);

			Assert.True(GameRun.StepUntil(() => GameRun.TitleState() == "INIT_WAIT"));
			TakeOver(changeId, "pass1234");
			Assert.Contains("データ引き継ぎが完了しました", ((UILabel)Field(Popups<PopupMessage>().Last(), "m_LabelText")).text);
			Assert.Equal("7101", dataContainer.AccountID);
			Assert.Equal("7101", PlayerPrefs.GetString("pkey"));
			Assert.Equal(3, PlayerPrefs.GetInt("CrossKing"));			// a first start on this device
		}

		[Fact]
		public void MaintenanceShowsTheServersMessage()
		{
			GameServer.Server.Maintenance = true;
			try
			{
				GameRun.Fresh();
				PlayerPrefs.SetString("pkey", "7102");
				EngineHost.Run(1);
				Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Maintenance" && GameObject.Find("MyMessageLabel") != null));
				GameRun.StepUntil(() => false, 5);
				Assert.Equal(GameServer.Server.MaintenanceMessage, GameObject.Find("MyMessageLabel").GetComponent<UILabel>().text);
				Assert.Null(dataContainer.UserBase);
			}
			finally { GameServer.Server.Maintenance = false; }
		}

		[Fact]
		public void FullDownloadFromTheOtherMenuLoadsEveryFileAndReturnsToMyPage()
		{
			GameRun.ToMyPageHome("7103");
			AssetBundleData.BundleHashTbl.Clear();
			MyPageTransControl.Instance.Trans("DownloadMenu", null);
			PopupMessage ask = null;
			Assert.True(GameRun.StepUntil(() => (ask = Popups<PopupMessage>().LastOrDefault()) != null));
			UICamera.Click(ask.GetComponentsInChildren<PopupButton>().Single(b => b.type.Equals(PopupButton.typeYes)).gameObject);

			FullDownloadRoot download = null;
			Assert.True(GameRun.StepUntil(() => (download = Find<FullDownloadRoot>("FullDownloadRoot")) != null));
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "MyPage"));
			Array urls = (Array)Field(download, "MyUrlContainers");	// GetDownloadUrlListEx's list, each file loaded
			Assert.NotEmpty(urls.Cast<object>());
			Assert.Equal(urls.Length, (int)Field(download, "MyLoadingCount"));
			Assert.Equal(urls.Length, AssetBundleData.BundleHashTbl.Count);
		}

		// ---- the user's hands ----

		static void ToNameEntry()
		{
			GameRun.ToTitleAndTap();
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Tutorial_NameEntry" && GameObject.Find("MyConnectButtonObject_False") != null));
		}

		// Text entered in the name field, then submitted, as the start's "type" command does.
		static void Type(string text)
		{
			UIInput input = GameObject.Find("MyNameEntryInput").GetComponent<UIInput>();
			input.value = text;
			EventDelegate.Execute(input.onSubmit);
		}

		// The title's take-over: its button, the id and password entered in the popup, "take", then "yes" on the question.
		static string TakeOver(string id, string pass)
		{
			UICamera.Click(GameObject.Find("IDConnectButton"));
			PopupIdConnect popup = Popups<PopupIdConnect>().Last();
			Program.Enter("m_InputId", id);
			Program.Enter("m_InputPass", pass);
			EngineHost.Step();
			UICamera.Click(popup.GetComponentsInChildren<PopupButton>().Single(b => b.type.Equals(PopupButton.typeTake)).gameObject);
			PopupMessage ask = Popups<PopupMessage>().Last();
			UICamera.Click(ask.GetComponentsInChildren<PopupButton>().Single(b => b.type.Equals(PopupButton.typeYes)).gameObject);
			PopupMessage done = null;
			Assert.True(GameRun.StepUntil(() => (done = Popups<PopupMessage>().LastOrDefault(p => p != ask && ((UILabel)Field(p, "m_LabelTitle")).text == "完了")) != null));
			return ((UILabel)Field(done, "m_LabelTitle")).text;
		}

		static T Find<T>(string name) where T : Component
		{
			GameObject go = GameObject.Find(name);
			return go == null ? null : go.GetComponent<T>();
		}

		// The popups open now, oldest first, as PopupBase keeps them.
		static IEnumerable<T> Popups<T>() where T : PopupBase
		{
			var all = (List<PopupBase>)typeof(PopupBase).GetField("m_Popups", Any).GetValue(null);
			return all.Where(p => p != null).OfType<T>().ToList();
		}

		static object Field(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (f != null) return f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}
	}
}
