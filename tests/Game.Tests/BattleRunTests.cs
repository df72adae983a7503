using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A quest battle as the quest confirmation starts it: StartQuest's answer, the BattleLoad scene, the Battle scene
	// built from the answer's map and formation, and the player's first tap that starts it.
	public class BattleRunTests
	{
		[Fact]
		public void QuestStartLoadsTheBattleFromTheServersMapAndATapStartsIt()
		{
			GameRun.ToMyPageHome("8101");
			// what a new process holds: no quest list, no supporters fetched yet
			dataContainer.QuestList = null;
			dataContainer.SupportUserList = null;
			// what a new process holds: no battle left unfinished, no story re-watch under way (earlier tests stop in them)
			BattleData.StoryStartFlag = BattleData.StoryEndFlag = BattleData.StoryOnlyFlag = false;
			GameRun.StepUntil(() => dataContainer.UserCardList != null && MainMenu.GetInstance().isBackAction, 300);
			// Home's start-up fetches the card list (TopMenu.InitUserCardList); until home finishes its start-up here, the same request.
			if (dataContainer.UserCardList == null) MyPageConnectAPI.UserCardList.Request(null);
			Assert.True(GameRun.StepUntil(() => dataContainer.UserCardList != null, 1000), "no card list");

			// The footer's quest button, a supporter (the first, as the quest guide picks it), the confirmation's start button.
			MyPageTransControl.Instance.Trans("QuestWorldMenu");
			Assert.True(GameRun.StepUntil(() => dataContainer.QuestList != null && MyPageTransControl.Instance.LastTransCode == "QuestWorldMenu" && MainMenu.GetInstance().isBackAction, 1500), "quest world");
			// the first stage of the first area, as a tap on it leaves the selection (QuestWorldMap, QuestMissionPage)
			dataContainer.QuestTypeID = dataContainer.QuestType.Normal;
			dataContainer.QuestMapSelectId = dataContainer.QuestAreaSelectId = dataContainer.QuestDataSelectId = dataContainer.QuestRankSelectId = 0;
			MyPageTransControl.Instance.Trans("QuestFriendMenu");
			Assert.True(GameRun.StepUntil(() => dataContainer.SupportUserList != null && MyPageTransControl.Instance.LastTransCode == "QuestFriendMenu" && MainMenu.GetInstance().isBackAction, 1500), "supporters");
			dataContainer.SupportUser = dataContainer.SupportUserList[0];
			MyPageTransControl.Instance.Trans("QuestConfirmationMenu");
			Assert.True(GameRun.StepUntil(() => MyPageTransControl.Instance.LastTransCode == "QuestConfirmationMenu" && MainMenu.GetInstance().isBackAction, 1500), "confirmation");
			Start.Program.Tap("QuestStartButton");   // the confirmation's start button, as typed

			// A first play of the quest shows its story first; the story's end loads BattleLoad (StoryManager.Update).
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Story", 1500), "the start did not leave My page");
			Assert.Contains("<layer name=\"Boss\"", dataContainer.MapXml);
			Assert.Contains("EnemyWave0", dataContainer.FormationXml);
			TapThroughTheStory();
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Battle", 2000), "BattleLoad never reached the battle");

			var bm = GameObject.Find("BattleManager").GetComponent<Battle.BattleManager_Script>();
			Assert.True(GameRun.StepUntil(() => bm.IsGameStartInitEnd(), 1500), "the battle never got ready");
			// The map's boss tile and the formation's first wave, placed on the field; the party's five cards shown.
			Assert.Equal(dataContainer.QuestBossList.Length, bm.GetBossCount());
			Assert.True(bm.GetEnemyCount() > 0);
			Assert.Equal(1000, bm.GetGeneralUnit(0).GetHp());
			Assert.Equal(5, bm.mPlayerCard.Length);
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Array.ConvertAll(bm.mPlayerCard, c => c.mCardID));
			Assert.False(bm.GetGameStartFlag());

			Input.Tap(new Vector2(320f, 568f));
			Assert.True(GameRun.StepUntil(() => bm.GetGameStartFlag(), 10), "the tap did not start the battle");
			Assert.Equal(eRESULT_TYPE.eNO_RESULT, bm.GetQuestResultType());

			// The first card tapped summons its unit (PlayerCard.OnPress: the finger on the card's collider) for its cost.
			Tap(bm.mPlayerCard[0].gameObject);
			Assert.True(bm.IsSummonUnit(0), "the tap on the card did not summon");
			// The animation events land the hits: the enemies reach the general and wear it down (GeneralUnit.CalcHpDamage).
			Assert.True(Frames(() => bm.GetGeneralUnit(0).GetHp() < 1000, 3000), "no hit ever landed");
		}

		// The general falls: the continue prompt; its "no" sends GameOver and the battle ends to My page through BattleEndScene.
		[Fact]
		public void AFallenGeneralOffersAContinueAndGivingUpEndsTheBattleToMyPage()
		{
			var bm = ToBattle("8102", 2);
			Assert.True(Frames(() => bm.GetContinueObj().activeInHierarchy, 6000), "the general never fell");
			Assert.True(bm.GetGeneralUnit(0).GetHp() <= 0);
			Assert.True(bm.GetContinueFlag());
			Tap(GameObject.Find("BtnNo"));
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "BattleEndScene", 300), "giving up did not end the battle");
			Assert.Equal(eRESULT_TYPE.eFAILURE, bm.GetQuestResultType());
			Assert.Equal("MyPage", BattleData.NextSceneName);
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "MyPage", 1500), "BattleEndScene did not return to My page");
		}

		// "Yes" on the prompt sends ContinueQuest: the answer's jewels land in the user data and the battle goes on, the general whole.
		[Fact]
		public void ContinuingRestoresTheGeneralAndTheBattleGoesOn()
		{
			var bm = ToBattle("8103", 2);
			Assert.True(Frames(() => bm.GetContinueObj().activeInHierarchy, 6000), "the general never fell");
			int juel = dataContainer.UserBase.juel;
			Tap(GameObject.Find("BtnYes"));
			Assert.True(GameRun.StepUntil(() => !bm.GetContinueObj().activeInHierarchy, 300), "the continue was not taken");
			Assert.Equal(1000, bm.GetGeneralUnit(0).GetHp());
			Assert.False(bm.GetContinueFlag());
			Assert.Equal(eRESULT_TYPE.eNO_RESULT, bm.GetQuestResultType());
			Assert.True(dataContainer.UserBase.juel < juel, "the continue's price was not taken");
			Assert.Equal("Battle", Application.loadedLevelName);
		}

		// Double speed from its button; the menu's retire and "yes" end the battle to My page through BattleEndScene.
		[Fact]
		public void DoubleSpeedIsTakenAndRetiringFromTheMenuEndsTheBattleToMyPage()
		{
			var bm = ToBattle("8104");
			Tap(GameObject.Find("Button_Quick"));
			Assert.True(bm.GetGameQuickFlag());
			Assert.Equal(2f, Time.timeScale);
			Tap(GameObject.Find("Button_Menu"));
			Assert.True(bm.GetMenuObj().activeInHierarchy);
			Assert.True(bm.GetGamePauseFlag());
			Tap(GameObject.Find("BtnRetire"));
			Tap(GameObject.Find("mLastSelectObj/BtnYes"));
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "BattleEndScene", 300), "retiring did not end the battle");
			Assert.Equal("MyPage", BattleData.NextSceneName);
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "MyPage", 1500), "BattleEndScene did not return to My page");
		}

		// The first quest won with the party summoned: the clear's tap sends ClearQuest, the result screen shows what the server
		// answered (exp, money), the user data takes it, and the result's taps end the battle to My page through BattleEndScene.
		[Fact]
		public void WinningTheFirstQuestSendsTheClearShowsItsRewardsAndReturnsToMyPage()
		{
			var bm = ToBattle("8201");
			int money = dataContainer.UserBase.money;
			int exp = dataContainer.UserBase.exp;
			int getMoney = dataContainer.GetMoney;
			var console = Console.Out; var log = new System.IO.StringWriter(); Console.SetOut(log);
			try
			{
				for (int f = 0; f < 8000 && bm.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT; f++)
				{
					// each card whose unit is not on the field is tapped again, as a player sends the party in
					if (f % 100 == 0) for (int k = 0; k < bm.mPlayerCard.Length; k++) if (!bm.IsSummonUnit(k)) Tap(bm.mPlayerCard[k].gameObject);
					EngineHost.Step();
				}
			}
			finally { Console.SetOut(console); }
			// the units' heals (PlayerUnit.RecoveryCheck) show their numbers: the damage list's heal digits (UnitDamage.mSpriteImage 30-39)
			Assert.DoesNotContain("at UnitDamage.", log.ToString());
			Assert.True(bm.GetQuestResultType() == eRESULT_TYPE.eSUCCESS, "not won: boss " + bm.GetBossUnit(0).GetHp() + " general " + bm.GetGeneralUnit(0).GetHp() + " " + bm.GetQuestResultType() + " cards " + string.Join(",", Array.ConvertAll(bm.mPlayerCard, c => bm.IsSummonUnit(c.mCardID))) + " " + Application.loadedLevelName);
			Assert.True(bm.GetGeneralUnit(0).GetHp() > 0);
			// taps on the clear, then on the result screen, until the battle ends
			var result = bm.GetResultObj().GetComponent<ResultMenu>();
			string shownMoney = null, shownItem = null;
			for (int i = 0; i < 600 && Application.loadedLevelName == "Battle"; i++)
			{
				Input.Tap(new Vector2(320f, 568f));
				GameRun.StepUntil(() => Application.loadedLevelName != "Battle", 5);
				if (Application.loadedLevelName == "Battle" && result.mGetYuniLabel[2].text.Length > 0) shownMoney = result.mGetYuniLabel[2].text;
				if (Application.loadedLevelName == "Battle" && result.mResGetItem[0].GetName() != null) shownItem = result.mResGetItem[0].GetName();
			}
			// the server's answer: the money and exp in the user data, the money and the drop on the result screen
			Assert.Equal(money + getMoney, dataContainer.UserBase.money);
			Assert.True(dataContainer.UserBase.exp > exp, "the clear's exp did not land");
			Assert.Equal("+" + getMoney, shownMoney);
			Assert.Equal(dataContainer.QuestItemList[0].item_name, shownItem);
			Assert.Equal("BattleEndScene", Application.loadedLevelName);
			Assert.Equal("MyPage", BattleData.NextSceneName);
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "MyPage", 1500), "BattleEndScene did not return to My page");
		}

		// The boss strikes: its attack clip's event A reaches the model's BossBaseAnim (the model stays active when its damage
		// marker, a child of it, is switched off) and BossUnit deals the hit to a unit or the general in its reach.
		[Fact]
		public void TheBossesAttackLandsOnAUnitOrTheGeneral()
		{
			var bm = ToBattle("8202");
			var anim = bm.GetBossUnit(0).GetComponentInChildren<BossBaseAnim>(true);
			Func<int> hp = () => { int sum = bm.GetGeneralUnit(0).GetHp(); for (int k = 0; k < 5; k++) if (bm.GetPlayerUnit(k) != null) sum += bm.GetPlayerUnit(k).GetHp(); return sum; };
			bool landed = false;
			for (int f = 0; f < 8000 && !landed && bm.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT; f++)
			{
				if (f % 100 == 0) for (int k = 0; k < bm.mPlayerCard.Length; k++) if (!bm.IsSummonUnit(k)) Tap(bm.mPlayerCard[k].gameObject);
				int before = hp();
				bool strike = anim.GetEventA();
				EngineHost.Step();
				landed = strike && !anim.GetEventA() && hp() < before;
			}
			Assert.True(landed, "the boss's attack never landed: boss " + anim.GetAnimState() + " " + anim.gameObject.activeInHierarchy + ", " + bm.GetQuestResultType());
		}

		// A battle started from the confirmation (the first quest at the rank given: 0 easy, 2 hard) and begun with the first
		// tap; the party's first unit summoned.
		static Battle.BattleManager_Script ToBattle(string account, int rank = 0)
		{
			GameRun.ToMyPageHome(account);
			dataContainer.QuestList = null;
			dataContainer.SupportUserList = null;
			// what a new process holds: no battle left unfinished, no story re-watch under way (earlier tests stop in them)
			BattleData.StoryStartFlag = BattleData.StoryEndFlag = BattleData.StoryOnlyFlag = false;
			GameRun.StepUntil(() => dataContainer.UserCardList != null && MainMenu.GetInstance().isBackAction, 300);
			if (dataContainer.UserCardList == null) MyPageConnectAPI.UserCardList.Request(null);
			Assert.True(GameRun.StepUntil(() => dataContainer.UserCardList != null && MainMenu.GetInstance().isBackAction, 1000), "no card list");
			MyPageTransControl.Instance.Trans("QuestWorldMenu");
			Assert.True(GameRun.StepUntil(() => dataContainer.QuestList != null && MyPageTransControl.Instance.LastTransCode == "QuestWorldMenu" && MainMenu.GetInstance().isBackAction, 1500), "quest world");
			dataContainer.QuestTypeID = dataContainer.QuestType.Normal;
			dataContainer.QuestMapSelectId = dataContainer.QuestAreaSelectId = dataContainer.QuestDataSelectId = 0;
			dataContainer.QuestRankSelectId = rank;
			MyPageTransControl.Instance.Trans("QuestFriendMenu");
			Assert.True(GameRun.StepUntil(() => dataContainer.SupportUserList != null && MyPageTransControl.Instance.LastTransCode == "QuestFriendMenu" && MainMenu.GetInstance().isBackAction, 1500), "supporters");
			dataContainer.SupportUser = dataContainer.SupportUserList[0];
			MyPageTransControl.Instance.Trans("QuestConfirmationMenu");
			Assert.True(GameRun.StepUntil(() => MyPageTransControl.Instance.LastTransCode == "QuestConfirmationMenu" && MainMenu.GetInstance().isBackAction, 1500), "confirmation");
			Start.Program.Tap("QuestStartButton");   // the confirmation's start button, as typed
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Story", 1500), "the start did not leave My page");
			dataContainer.QuestRankSelectId = 0;   // the mission page's default, which other tests' pages start from
			// a first play shows the quest's story: taps on it turn its pages until its end loads BattleLoad
			TapThroughTheStory();
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Battle", 2000), "BattleLoad never reached the battle");
			var bm = GameObject.Find("BattleManager").GetComponent<Battle.BattleManager_Script>();
			Assert.True(GameRun.StepUntil(() => bm.IsGameStartInitEnd(), 1500), "the battle never got ready");
			Input.Tap(new Vector2(320f, 568f));
			Assert.True(GameRun.StepUntil(() => bm.GetGameStartFlag(), 10), "the tap did not start the battle");
			Tap(bm.mPlayerCard[0].gameObject);
			return bm;
		}

		// The story's pages tapped through (StoryTapButton) until its end leaves the Story scene.
		static void TapThroughTheStory()
		{
			Assert.True(GameRun.StepUntil(() => BattleData.StoryStartFlag, 1500), "the story never loaded");   // GetNovel's answer
			for (int i = 0; i < 400 && Application.loadedLevelName == "Story"; i++)
			{
				GameObject button = GameObject.Find("StoryTapButton");
				if (button != null) Tap(button);
				GameRun.StepUntil(() => false, 3);
			}
		}


		// A finger's tap on an object: down on one frame, up on the next.
		static void Tap(GameObject go)
		{
			Assert.True(UICamera.Press(go));
			EngineHost.Step();
			UICamera.Release(go);
			EngineHost.Step();
		}

		// Battle frames run as fast as they go (no server call is waited for in them).
		static bool Frames(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !condition(); i++) EngineHost.Step();
			return condition();
		}

		// The back key at the continue prompt gives up as its "no" does: GameOver is sent, and the battle ends.
		[Fact]
		public void TheBackKeyAtTheContinuePromptSendsGameOver()
		{
			var bm = ToBattle("8105", 2);
			Assert.True(Frames(() => bm.GetContinueObj().activeInHierarchy, 6000), "the general never fell");
			var calls = new System.Collections.Concurrent.ConcurrentQueue<string>();
			GameServer.Server.Log = calls.Enqueue;
			try
			{
				EngineHost.Post(() => Input.PressKey(KeyCode.Escape));
				Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "BattleEndScene", 300), "the back key did not end the battle");
			}
			finally { GameServer.Server.Log = null; }
			Assert.Contains(calls, c => c.StartsWith("GameServer: GameOver "));
		}
	}
}
