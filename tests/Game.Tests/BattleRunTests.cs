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
			QuestMenuConfirmation.GetInstance().QuestStart();

			// A first play of the quest shows its story first; the story's end loads BattleLoad (StoryManager.Update).
			Assert.True(GameRun.StepUntil(() => Application.loadedLevelName == "Story", 1500), "the start did not leave My page");
			Assert.Contains("<layer name=\"Boss\"", dataContainer.MapXml);
			Assert.Contains("EnemyWave0", dataContainer.FormationXml);
			Application.LoadLevel("BattleLoad");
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
		}
	}
}
