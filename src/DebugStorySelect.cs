using UnityEngine;
using CalreTo.SummonRoad;

public class DebugStorySelect : MonoBehaviour
{
    string m_Stage = "0";
    string m_Area = "0";
    string m_Quest = "0";
    string m_Level = "0";

	/// <summary>
	/// Its window, drawn as DebugEditData draws its own: the map, area and quest typed in, and a button that plays that
	/// quest's stories. The Story scene reads them from the quest (dataContainer.QuestInfo, which a quest's start leaves), so
	/// the quest list is fetched and the picked quest taken from it.
	/// </summary>
	public void OnGUI()
	{
		float scale = (float)Screen.width / 1024f;
		GUI.Label(new Rect(20f * scale, 20f * scale, 128f * scale, 64f * scale), "Stage");
		m_Stage = GUI.TextArea(new Rect(150f * scale, 20f * scale, 256f * scale, 64f * scale), m_Stage);
		GUI.Label(new Rect(20f * scale, 100f * scale, 128f * scale, 64f * scale), "Area");
		m_Area = GUI.TextArea(new Rect(150f * scale, 100f * scale, 256f * scale, 64f * scale), m_Area);
		GUI.Label(new Rect(20f * scale, 180f * scale, 128f * scale, 64f * scale), "Quest");
		m_Quest = GUI.TextArea(new Rect(150f * scale, 180f * scale, 256f * scale, 64f * scale), m_Quest);
		if (GUI.Button(new Rect(150f * scale, 260f * scale, 256f * scale, 64f * scale), "Play"))
		{
			MyPageConnectAPI.GetQuestList.Request(delegate
			{
				PlayStory(int.Parse(m_Stage), int.Parse(m_Area), int.Parse(m_Quest));
				dataContainer.QuestInfo = dataContainer.getCurrentQuestRank();
			});
		}
	}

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
