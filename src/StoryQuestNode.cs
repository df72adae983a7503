/*
 * Builds one stage card of the story quest list. SetParam copies the stage's quest data into a
 * private Param, shows one row per quest up to the number of row slots, and wires each row so a
 * tap records the stage and quest index in dataContainer and moves to QuestFriendMenu.
 * SetQuestNode fills a row and shows a clear or complete animation cached in m_AnimIcon by key,
 * while SetBonusSign swaps the bonus animation and SetAtlas reassigns sprite atlases. All of them
 * rely on the dictionaries Awake builds.
 */
using CalreTo;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryQuestNode : MonoBehaviour
{
	private class QuestParam
	{
		public string name;
		public string info;
		public bool m_IsNew;
		public bool[] m_IsClear;
		public DbResQuest[] m_Quest;
		public string[] m_ExtBundleUrl;
	}

	private class Param
	{
		public int m_StageNo;
		public int m_StageElement;
		public int m_BonusSign;
		public QuestParam[] m_Quest;
	}

	private StoryQuestNode.Param m_Param;
	[SerializeField]
	private List<Transform> m_QuestNode = new List<Transform>();
	[SerializeField]
	private Transform m_BonusSignPivot;
	private Dictionary<string, GameObject> m_AnimIcon;
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, OnClickCallAction> m_Clicks;

	/// <summary>
	/// The clone keeps its prefab local transform because SetParent is called with
	/// worldPositionStays false.
	/// </summary>
	public static StoryQuestNode GetInstance(Transform parent = null)
	{
		string path = "Prefabs/MyPage/Quest/Story/StoryQuestNode";
		StoryQuestNode original = Resources.Load<StoryQuestNode>(path);
		StoryQuestNode storyQuestNode = UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity) as StoryQuestNode;
		if (parent != null)
		{
			storyQuestNode.transform.SetParent(parent, false);
		}
		return storyQuestNode;
	}

	/// <summary>
	/// Sprites missing from the node are skipped, and the node is returned so calls can be chained.
	/// </summary>
	public StoryQuestNode SetAtlas(UIAtlas atlas)
	{
		string[] array = new string[]
		{
			"Quest3",
			"Quest2",
			"Quest1",
			"StageNo",
			"MainFrame"
		};
		string[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			string key = array2[i];
			UISprite value;
			if (this.m_Sprites.TryGetValue(key, out value))
			{
				value.atlas = atlas;
			}
		}
		return this;
	}

	public void SetParam(int no, int element, QuestDataContainer[] quest_data, MenuBase menu_base, int stage_total)
	{
		if (this.m_Param == null)
		{
			this.m_Param = new StoryQuestNode.Param();
		}
		this.m_Param.m_StageNo = no;
		this.m_Param.m_StageElement = element;
		// With no quest data the stage number and element are stored, but rows, sprites and icons
		// keep their previous state.
		if (quest_data == null || quest_data.Length == 0)
		{
			return;
		}
		this.m_Param.m_Quest = new StoryQuestNode.QuestParam[quest_data.Length];
		for (int i = 0; i < this.m_Param.m_Quest.Length; i++)
		{
			this.m_Param.m_Quest[i] = new StoryQuestNode.QuestParam();
			StoryQuestNode.QuestParam quest_param = this.m_Param.m_Quest[i];
			QuestDataContainer data = quest_data[i];
			quest_param.name = data.name;
			quest_param.info = data.info;
			quest_param.m_IsNew = data.disp_new;
			quest_param.m_IsClear = data.disp_clear;
			quest_param.m_Quest = data.quest;
			quest_param.m_ExtBundleUrl = data.ext_bundle_url;
		}
		// Slots beyond the quest count are hidden, and quests beyond the slot count are never
		// shown.
		for (int j = 0; j < this.m_QuestNode.Count; j++)
		{
			Transform transform = this.m_QuestNode[j];
			bool flag = j < this.m_Param.m_Quest.Length;
			transform.gameObject.SetActive(flag);
			if (flag)
			{
				// The first quest sits lowest: with three quests the rows go to y -164, -82 and 0.
				float y = (float)((this.m_Param.m_Quest.Length - j - 1) * -82);
				transform.localPosition = new Vector3(0f, y, 0f);
				// Copying j gives each tap handler its own index, since the for loop variable is
				// shared by all iterations.
				int data_no = j;
				Action click = delegate
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					dataContainer.EventQuestSelectId = this.m_Param.m_StageNo;
					dataContainer.EventQuestDataSelectId = data_no;
					// The stage number must also be a valid Storylist index.
					dataContainer.CurrentEventQuest = dataContainer.Storylist[this.m_Param.m_StageNo];
					dataContainer.QuestTypeID = dataContainer.QuestType.Story;
					MyPageTransControl.Instance.Trans("QuestFriendMenu", null);
				};
				this.SetQuestNode(transform.gameObject, this.m_Param.m_Quest[j], click);
			}
		}
		// Stages are shown one-based, and the final stage gets its own sprite: stage 2 of 5 uses
		// tx_q_event_stage3.
		int num = this.m_Param.m_StageNo + 1;
		if (num == stage_total)
		{
			this.m_Sprites["StageNo"].spriteName = "tx_q_event_stage_last";
		}
		else
		{
			this.m_Sprites["StageNo"].spriteName = "tx_q_event_stage" + num;
		}
		this.m_Sprites["StageNo"].MakePixelPerfect();
		string[] array = new string[]
		{
			"rd",
			"bl",
			"gr",
			"ye",
			"pu"
		};
		// The element must be 0 to 4 to index the five suffixes.
		this.m_Sprites["ElementIcon"].spriteName = "tx_q_mission_info_icon" + array[this.m_Param.m_StageElement];
	}

	public StoryQuestNode SetBonusSign(int bonus_type, GameObject sign_anim)
	{
		if (this.m_Param == null)
		{
			this.m_Param = new StoryQuestNode.Param();
		}
		this.m_Param.m_BonusSign = bonus_type;
		string key = "BonusAnim";
		GameObject obj;
		// Any earlier bonus animation is destroyed first, so repeated calls never stack them; only
		// types 1 and 2 create a new one.
		if (this.m_AnimIcon.TryGetValue(key, out obj))
		{
			UnityEngine.Object.Destroy(obj);
			this.m_AnimIcon.Remove(key);
		}
		if (this.m_Param.m_BonusSign == 1 || this.m_Param.m_BonusSign == 2)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(sign_anim, Vector3.zero, Quaternion.identity) as GameObject;
			this.m_AnimIcon.Add(key, gameObject);
			gameObject.transform.SetParent(this.m_BonusSignPivot, false);
			gameObject.SetActive(true);
		}
		return this;
	}

	private void SetQuestNode(GameObject root, StoryQuestNode.QuestParam param, Action click)
	{
		string text = root.name;
		// A row without a matching Name label is left untouched, including its click handler.
		if (!this.m_Labels.ContainsKey(text + "Name"))
		{
			return;
		}
		this.m_Labels[text + "Name"].text = param.name;
		this.m_Labels[text + "Info"].text = param.info;
		this.m_Sprites[text + "New"].enabled = param.m_IsNew;
		bool flag = false;
		bool flag2 = true;
		bool[] array = param.m_IsClear;
		// flag ends true if any quest is cleared and flag2 only if all are; an empty array leaves
		// flag2 true.
		for (int i = 0; i < array.Length; i++)
		{
			bool flag3 = array[i];
			if (flag3)
			{
				flag = true;
			}
			else
			{
				flag2 = false;
			}
		}
		GameObject gameObject = null;
		GameObject gameObject2 = null;
		string key = text + "Complete";
		string key2 = text + "Clear";
		// Both cached animations are hidden first, so a row reused with a new state shows at most
		// one of them.
		if (this.m_AnimIcon.TryGetValue(key, out gameObject))
		{
			gameObject.SetActive(false);
		}
		if (this.m_AnimIcon.TryGetValue(key2, out gameObject2))
		{
			gameObject2.SetActive(false);
		}
		Action<string, string, Vector3> action = delegate(string path_, string name_, Vector3 pos_)
		{
			GameObject original = Resources.Load<GameObject>(path_);
			GameObject gameObject5 = UnityEngine.Object.Instantiate(original, pos_, Quaternion.identity) as GameObject;
			gameObject5.transform.SetParent(root.transform, false);
			gameObject5.name = name_;
			this.m_AnimIcon.Add(name_, gameObject5);
		};
		// Complete wins over clear: {true, true} shows quest_complete at (-116, 32) and {true,
		// false} shows quest_clear at (-146, 31), each created only on first need and reused
		// afterwards.
		if (flag2)
		{
			string path = "Prefabs/MyPage/Quest/quest_complete";
			Vector3 pos = new Vector3(-116f, 32f);
			if (gameObject == null)
			{
				action(path, key, pos);
			}
			this.m_AnimIcon[key].SetActive(true);
		}
		else if (flag)
		{
			string path2 = "Prefabs/MyPage/Quest/quest_clear";
			Vector3 pos2 = new Vector3(-146f, 31f);
			if (gameObject2 == null)
			{
				action(path2, key2, pos2);
			}
			this.m_AnimIcon[key2].SetActive(true);
		}
		this.m_Clicks[text].m_Action = click;
	}

	private void Awake()
	{
		base.gameObject.SetActive(true);
		this.m_AnimIcon = new Dictionary<string, GameObject>();
		this.m_Labels = MyPageUtility.ListupComponent<UILabel>(base.gameObject, false);
		this.m_Sprites = MyPageUtility.ListupComponent<UISprite>(base.gameObject, false);
		this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(base.gameObject, false);
	}
}
