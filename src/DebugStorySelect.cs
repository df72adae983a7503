using UnityEngine;
using CalreTo.SummonRoad;

public class DebugStorySelect : MonoBehaviour
{
    string m_Stage = "0";
    string m_Area = "0";
    string m_Quest = "0";
    string m_Level = "0";

	/// <summary>
	/// Marks this as a story-only run with no loading screen, then switches to the Story scene with
	/// rank 0.
	/// </summary>
	private void PlayStory(int map_id ,int area_id ,int quest_id ){
		MyPageData.m_LastPage = MyPageData.LastPage.StoryView;
        dataContainer.QuestMapSelectId = map_id;
        dataContainer.QuestAreaSelectId = area_id;
        dataContainer.QuestDataSelectId = quest_id;
        dataContainer.QuestRankSelectId    = 0;
        BattleData.StoryOnlyFlag = true;
        BattleData.StoryLoadMax  = 0;
		Application.LoadLevel("Story");
	}
}
