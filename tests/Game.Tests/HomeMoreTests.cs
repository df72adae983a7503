using System;
using System.Linq;
using System.Reflection;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// More of My page home, run from the start as a player runs it: mail read, answered and deleted, the comeback bonus and
	// the running campaign before the day's stamp, the LP clock, the game service's achievements, the GvG month ranking and
	// the review prompt.
	public class HomeMoreTests
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		static T Field<T>(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any);
				if (f != null) return (T)f.GetValue(target);
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		static string TopState() { return TopMenu.hasInstance == null ? null : Field<object>(TopMenu.hasInstance, "m_MenuState").ToString(); }

		static bool Settled() { return MainMenu.GetInstance() != null && MainMenu.GetInstance().isBackAction; }

		// The open popups of that kind (not closed).
		static T[] Popups<T>() where T : PopupBase
		{
			return Global.objectNGUIRoot.GetComponentsInChildren<T>().Where(p => !Field<bool>(p, "m_IsClosed")).ToArray();
		}

		// A tap on the newest open popup's button of that kind.
		static void TapPopup(PopupButton.Type type)
		{
			PopupButton b = Global.objectNGUIRoot.GetComponentsInChildren<PopupBase>().Where(p => !Field<bool>(p, "m_IsClosed"))
				.SelectMany(p => p.GetComponentsInChildren<PopupButton>()).Last(x => x.type == type);
			UICamera.Click(b.gameObject);
			EngineHost.Step();
		}

		static GameObject Child(GameObject root, string name)
		{
			return root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
		}

		// From the start to the home at rest; the login bonus is dismissed by taps on its OK and its end collider.
		static void ToHomeRun(string accountId)
		{
			GameRun.ToMyPageHome(accountId);
			GameRun.PastTheCampaign();
			Assert.True(GameRun.StepUntil(() => Popups<LoginBonusThanksPopup>().Length > 0, 600), "no login bonus");
			UICamera.Click(Child(Popups<LoginBonusThanksPopup>()[0].gameObject, "Button_OK"));
			GameObject bonus = Field<GameObject>(LoginBonusMenu.hasInstance, "MyBonusObject");
			Assert.True(GameRun.StepUntil(() => Child(bonus, "MyEndCollider").activeInHierarchy, 10));
			UICamera.Click(Child(bonus, "MyEndCollider"));
			Assert.True(GameRun.StepUntil(() => TopState() == "PanelMission" && HomeMenuPanelMissions.hasInstance != null && Settled(), 600), "no panel missions");
			HomeMenuPanelMissions.hasInstance.m_Return();
			Assert.True(GameRun.StepUntil(() => TopNews.isActive, 1000), "no news");
			UICamera.Click(TopNews.mTopNews);
			Assert.True(GameRun.StepUntil(() => TopState() == "Run" && Settled(), 300), "the home never came to rest");
		}

		[Fact]
		public void MailIsReadAnsweredAndDeletedAndAnEmptyAnswerCannotBeSent()
		{
			ToHomeRun("2202");
			MyPageTransControl.Instance.Trans("PostMenu", null);
			Assert.True(GameRun.StepUntil(() => HomeMenuPost.hasInstance != null && Settled() && Field<MessageContainer[]>(HomeMenuPost.hasInstance, "MyReceiveMessages") != null, 600));
			Assert.True(GameRun.StepUntil(() => HomeMenuPost.hasInstance.GetComponentsInChildren<HomeMessageNode>().Any(n => Field<OnClickCallAction>(n, "m_ClickMessage").m_Action != null), 10));
			HomeMenuPost post = HomeMenuPost.hasInstance;
			MessageContainer welcome = Field<MessageContainer[]>(post, "MyReceiveMessages").Single();
			HomeMessageNode node = post.GetComponentsInChildren<HomeMessageNode>().First(n => Field<OnClickCallAction>(n, "m_ClickMessage").m_Action != null);

			// read: ReadMessage, then the text with Delete / Send / Close
			UICamera.Click(Field<OnClickCallAction>(node, "m_ClickMessage").gameObject);
			Assert.True(GameRun.StepUntil(() => Popups<PopupInputReadonly>().Length == 1, 300));
			Assert.Equal(0, welcome.is_new);
			Assert.Equal(welcome.message, Field<UILabel>(Popups<PopupInputReadonly>()[0], "m_LabelText").text);

			// answer: an empty text leaves Send off; a text is sent after the confirmation
			TapPopup(PopupButton.typeSend);
			Assert.True(GameRun.StepUntil(() => Popups<PopupInput>().Length == 1, 60));
			PopupInput input = Popups<PopupInput>()[0];
			input.text = "   ";
			input.onChange();
			TapPopup(PopupButton.typeSend);
			Assert.Empty(Popups<PopupInputReadonly>());
			input.text = "よろしく！";
			input.onChange();
			TapPopup(PopupButton.typeSend);
			Assert.True(GameRun.StepUntil(() => Popups<PopupInputReadonly>().Length == 1, 60));
			TapPopup(PopupButton.typeYes);
			Assert.True(GameRun.StepUntil(() => Popups<PopupMessage>().Length == 1, 300));
			Assert.EndsWith("メッセージを送信しました。", Field<UILabel>(Popups<PopupMessage>()[0], "m_LabelText").text);
			Assert.Equal("よろしく！", dataContainer.SendMessage);
			TapPopup(PopupButton.typeOk);

			// delete: read again, Delete, Yes: DeleteMessage answers the list without it
			Assert.True(GameRun.StepUntil(() => Popups<PopupBase>().Length == 0, 60));
			UICamera.Click(Field<OnClickCallAction>(node, "m_ClickMessage").gameObject);
			Assert.True(GameRun.StepUntil(() => Popups<PopupInputReadonly>().Length == 1, 300));
			TapPopup(PopupButton.typeDelete);
			Assert.True(GameRun.StepUntil(() => Popups<PopupMessage>().Length == 1, 60));
			TapPopup(PopupButton.typeYes);
			Assert.True(GameRun.StepUntil(() => Field<MessageContainer[]>(post, "MyReceiveMessages").Length == 0, 300));

			// the sent box, from its switch button: the answer sent
			UICamera.Click(GameObject.Find("SwitchingButton"));
			Assert.True(GameRun.StepUntil(() => Field<MessageContainer[]>(post, "MySendMessages")?.SingleOrDefault()?.message == "よろしく！", 300));
		}
	
		[Fact]
		public void PlayerBackAfterLongAbsenceGetsTheComebackBonusThenTheRunningCampaignThenTheDaysStamp()
		{
			// a server of its own whose state holds an account last seen 30 days ago and a campaign that has ended (its master data's runs now)
			long now = GameServer.World.Now();
			GameServer.User away = null;
			TestServer.Own(world =>
			{
				away = world.Register("プレイヤー", "2203");
				away.LastLoginDay = GameServer.World.Day(now) - 30;
				away.LoginDays = 12;
				world.Campaigns.Add(new LimitedCampaignContainer { limited_campaign_id = 2, message = "終わったキャンペーン", image_url = "tx_campaign2", start_date = GameServer.World.Date(now - 7200), end_date = GameServer.World.Date(now - 3600), rewards = new PresentContainer[0] });
			}, () =>
			{
				GameRun.ToMyPageHome("2203");
				LoginDataContainer login = dataContainer.FirstLoginData;
				Assert.Equal(1, login.cb_login_stamp_day);
				Assert.Equal(7, login.cb_login_stamp.Length);
				Assert.Single(login.limited_campaign);
				Assert.True(GameRun.StepUntil(() => LoginBonusMenu.hasInstance != null && Field<object>(LoginBonusMenu.hasInstance, "MyState").ToString() == "COMEBACK_WAIT", 600));
				GameObject bonus = Field<GameObject>(LoginBonusMenu.hasInstance, "MyBonusObject");
				Assert.Equal("本日のボーナス：ゴールド", Field<UILabel>(bonus.GetComponent<ComeBackPrefab>(), "labelToday").text);
				bonus.GetComponent<ComeBackPrefab>().PressCall_Click("End");

				Assert.True(GameRun.StepUntil(() => LoginBonusMenu.hasInstance != null && Field<object>(LoginBonusMenu.hasInstance, "MyState").ToString() == "CAMPAIGN_WAIT", 600));
				bonus = Field<GameObject>(LoginBonusMenu.hasInstance, "MyBonusObject");
				Assert.Equal("限定キャンペーン開催中！", Field<UILabel>(bonus.GetComponent<CampaignBonusPrefab>(), "MyMessage").text);
				UICamera.Click(Child(bonus, "End"));

				// then the day's stamp: the run of days began again
				Assert.True(GameRun.StepUntil(() => Popups<LoginBonusThanksPopup>().Length > 0, 600));
				Assert.Equal("1", Popups<LoginBonusThanksPopup>()[0].MyInitialState.MyDay);
				Assert.Equal(1, away.ComebackDay);
				Assert.Contains(away.Presents, p => p.message_text == "カムバックボーナス 1日目");
			});
		}
	
		// LP below its max counts up a point every recovery_time ms, the master data's rate: the home shows the time to the
		// next point of an account 100 s into it, of the 5 minutes a point takes.
		[Fact]
		public void LpBelowItsMaxShowsTheTimeToItsNextPoint()
		{
			TestServer.Own(world =>
			{
				GameServer.User tired = world.Register("プレイヤー", "2208");
				tired.Lp = 10;
				tired.LpTime = GameServer.World.NowMs() - 100000;
			}, () =>
			{
				ToHomeRun("2208");
				Assert.Equal(GameServer.Master.LpRecoverMs, dataContainer.UserBase.recovery_time);
				Assert.True(GameRun.StepUntil(() => Field<System.Collections.Generic.Dictionary<string, UILabel>>(TopMenu.hasInstance, "m_Labels")["HPTime"].text.StartsWith("3分2"), 60));
			});
		}

		[Fact]
		public void AchievementsAreTurnedOffWhenTheGameSignsInByItselfAndAskedForWhenTheUserSignsIn()
		{
			// a player who had signed in to the game service on this device; the service answers signed out
			GameRun.Fresh();
			dataContainer.GameService = 0;
			PlayerPrefs.SetString("pkey", "2204");
			PlayerPrefs.SetInt("MyPageTutorial", 0x30);
			PlayerPrefs.SetInt("GAME_SERVICE", 1);
			EngineHost.Run(1);
			Assert.True(GameRun.StepUntil(() => GameRun.TitleState() == "INIT_WAIT" && dataContainer.GameService == 2, 3000));
			Assert.True(NativeGameService.GetInstance.isInit);
			Assert.Equal(2, PlayerPrefs.GetInt("GAME_SERVICE", 0));
			GameRun.StepUntil(() => false, 2);
			Assert.Equal("tx_m_game_btn_android_off", Field<UISprite>(GameObject.Find("TitleRoot").GetComponent<TitleRoot>(), "MyGameServiceButtonSprite").spriteName);

			// My page skips the achievement list (GetAndroidAchievedList) and unlocks nothing
			UICamera.Click(GameObject.Find("TitleBG"));
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "MyPage" && TopMenu.hasInstance != null, 3000));
			GameRun.PastTheCampaign();
			Assert.True(GameRun.StepUntil(() => Popups<LoginBonusThanksPopup>().Length > 0, 600));
			UICamera.Click(Child(Popups<LoginBonusThanksPopup>()[0].gameObject, "Button_OK"));
			GameObject bonus = Field<GameObject>(LoginBonusMenu.hasInstance, "MyBonusObject");
			Assert.True(GameRun.StepUntil(() => Child(bonus, "MyEndCollider").activeInHierarchy, 10));
			UICamera.Click(Child(bonus, "MyEndCollider"));
			Assert.True(GameRun.StepUntil(() => Field<bool>(TopMenu.hasInstance, "MyAchievementCheck") && TopState() == "PanelMission", 600));
			Assert.Empty(Field<System.Collections.Generic.List<string>>(NativeGameService.GetInstance, "MyUnlockAchievmentList"));

			// the profile's achievements button: the sign-in that the user asks for succeeds, and the list is shown; home then asks
			// the server for what the player reached and unlocks it (the first login's trophy)
			MyPageTransControl.Instance.Trans("MyProfileMenu", null);
			Assert.True(GameRun.StepUntil(() => OtherMenuProfile.hasInstance != null && OtherMenuProfile.hasInstance.gameObject.activeInHierarchy && Settled(), 600));
			UICamera.Click(OtherMenuProfile.hasInstance.transform.Find("MyAchievementsObject/AchievementsButton").gameObject);
			Assert.True(GameRun.StepUntil(() => dataContainer.GameService == 1, 60));
			Assert.Equal(1, PlayerPrefs.GetInt("GAME_SERVICE", 0));
			Start.Program.Tap("Footer/HomeButton");
			Assert.True(GameRun.StepUntil(() => Field<System.Collections.Generic.List<string>>(NativeGameService.GetInstance, "MyUnlockAchievmentList").Contains("trophy5"), 600));
		}
	
		[Fact]
		public void GvgMonthRankingAndTheRecordLogShowWhatTheServerRanked()
		{
			ToHomeRun("2205");
			// the daily ranking's month button
			GVGMonthRankingWindow.Open();
			Assert.True(GameRun.StepUntil(() => Popups<GVGMonthRankingWindow>().Length == 1 && Field<int>(Popups<GVGMonthRankingWindow>()[0], "m_NowYear") != -1, 300));
			GVGMonthRankingWindow window = Popups<GVGMonthRankingWindow>()[0];
			DateTimeOffset jst = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(9));
			Assert.Equal(jst.Year, Field<int>(window, "m_NowYear"));
			Assert.Equal(jst.Month, Field<int>(window, "m_NowMonh"));
			Assert.Equal(jst.AddMonths(-1).Month, Field<int>(window, "m_PrevMonh"));
			// a player outside a guild has no place in it
			Assert.Equal(0, Field<int>(window, "m_MyRank"));
			// the guild players the server ranked, by their points
			GuildRankingContainer[] shown = Field<GVGMenuMonthRanking>(window, "m_MonthRanking").m_ViewList;
			Assert.NotEmpty(shown);
			Assert.Equal(Enumerable.Range(1, shown.Length), shown.Select(r => r.rank));
			Assert.All(shown, r => Assert.False(string.IsNullOrEmpty(r.user_name)));
			Assert.Equal(shown.Select(r => r.point).OrderByDescending(p => p), shown.Select(r => r.point));

			// the record log (GetGvgRankingHistory): no place, no points
			UICamera.Click(Field<System.Collections.Generic.List<OnClickCallAction>>(window, "m_UserButton")[8].gameObject);
			Assert.True(GameRun.StepUntil(() => Field<bool>(window, "m_LogView"), 300));
			UILabel[] log = Field<UILabel[]>(window, "m_LogLabel");
			Assert.Equal("[ffe400]-位", log[1].text);
			Assert.Equal("0", log[2].text);
		}
	
		[Fact]
		public void ReachingRankTenOffersTheReviewOnceAndYesSendsTheFlags()
		{
			GameServer.User player = null;
			TestServer.Own(world =>
			{
				player = world.Register("プレイヤー", "2206");
				player.Rank = 9;
			}, () =>
			{
				ToHomeRun("2206");
				Assert.Equal(9, dataContainer.UserBase.rank);
				// the rank the last battle gave, as home reads the player's state again
				player.Rank = 10;
				MyPageTransControl.Instance.Trans("HomeTopMenu");
				Assert.True(GameRun.StepUntil(() => dataContainer.UserBase.rank == 10 && Settled(), 600));
				Assert.True(dataContainer.IsPopupReviewWindow);
				MyPageTransControl.Instance.Trans("QuestWorldMenu");
				Assert.True(GameRun.StepUntil(() => Popups<PopupMessage>().Length == 1, 2000));
				Assert.Equal(1, player.Flags[2]);
				Assert.False(dataContainer.IsPopupReviewWindow);
				TapPopup(PopupButton.typeYes);
				Assert.True(GameRun.StepUntil(() => Popups<PopupMessage>().Length == 1 && player.Flags.ContainsKey(1), 300));
				Assert.EndsWith("レビューありがとうございます！", Field<UILabel>(Popups<PopupMessage>()[0], "m_LabelText").text);
				TapPopup(PopupButton.typeOk);
				Assert.True(GameRun.StepUntil(() => Field<object>(QuestMenuWorld.hasInstance, "m_MenuState").ToString() == "SelectWorld", 60));
			});
		}
	}
}
