/*
 * Represents one quest row in the event list: GetInstance loads the row prefab and attaches it
 * under a parent, and Set fills the labels and icons from a Param, applies the event atlas and
 * installs the tap action. The clear animation is created on the first Set and reused afterwards.
 */
using System;
using UnityEngine;

public class MiniStoryQuestNode : MonoBehaviour
{
	public static MiniStoryQuestNode GetInstance(Transform parent = null)
	{
		string path = "Prefabs/MyPage/Quest/Story/MiniStoryQuestNode";
		MiniStoryQuestNode original = Resources.Load<MiniStoryQuestNode>(path);
		// Attached with local placement kept, so the caller sets localPosition afterwards.
		MiniStoryQuestNode miniStoryQuestNode = UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity) as MiniStoryQuestNode;
		if (parent != null)
		{
			miniStoryQuestNode.transform.SetParent(parent, false);
		}
		return miniStoryQuestNode;
	}

	public void Set(MiniStoryQuestNode.Param param, Action click, UIAtlas atlas)
	{
		this.m_QuestTitleLabel.text = param.m_QuestTitle;
		this.m_RewardLabel.text = param.m_Reward;
		this.m_ElementIcon.spriteName = MyPageData.GetElementMissionIconName(param.m_Element);
		// The element icon keeps its own atlas; only the reward, frame and reward-frame sprites
		// use the event atlas.
		this.m_GotRewardIcon.atlas = atlas;
		this.m_Frame.atlas = atlas;
		this.m_RewardFrame.atlas = atlas;
		this.m_NewIcon.gameObject.SetActive(param.m_IsNew);
		this.m_GotRewardIcon.gameObject.SetActive(param.m_GotReward);
		this.m_Click.m_Action = click;
		// Created only once per node, so repeated Set calls toggle the same clear icon without
		// duplicating it.
		if (this.m_ClearAnim == null)
		{
			string path = "Prefabs/MyPage/Quest/quest_clear";
			UnityEngine.Object original = Resources.Load<GameObject>(path);
			// Placed at (-146, 31) relative to the frame, since parenting keeps local coordinates.
			GameObject gameObject = UnityEngine.Object.Instantiate(original, new Vector3(-146f, 31f, 0f), Quaternion.identity) as GameObject;
			gameObject.transform.SetParent(this.m_Frame.transform, false);
			gameObject.name = "ClearIcon";
			this.m_ClearAnim = gameObject;
		}
		this.m_ClearAnim.SetActive(param.m_IsClear);
	}

	[SerializeField]
	private UILabel m_QuestTitleLabel;

	[SerializeField]
	private UILabel m_RewardLabel;

	[SerializeField]
	private UISprite m_ElementIcon;

	[SerializeField]
	private UISprite m_GotRewardIcon;

	[SerializeField]
	private UISprite m_NewIcon;

	[SerializeField]
	private OnClickCallAction m_Click;

	[SerializeField]
	private UISprite m_Frame;

	[SerializeField]
	private UISprite m_RewardFrame;

	private GameObject m_ClearAnim;

	public class Param
	{
		public string m_QuestTitle;

		public string m_Reward;

		public bool m_GotReward;

		public int m_Element;

		public bool m_IsNew;

		public bool m_IsClear;
	}
}
