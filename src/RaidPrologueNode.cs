/*
 * A list row for one prologue quest. The first Set shows the title, the cost of the first quest,
 * and NEW and clear markers; when an atlas is given it also swaps in numbered frame and number
 * sprites. Its click compares HP with the cost and either runs the quest action or opens a rest
 * window whose callback resets rank selection and runs the shop action. The second Set turns the
 * row into a blank subjugation button that runs its action directly, with no cost check.
 */
using UnityEngine;
using System;
using CalreTo.SummonRoad;
using LitJson;
using LitJson.CalreTo;

public class RaidPrologueNode : MonoBehaviour
{
	public const string PrefabPath = "Prefabs/MyPage/Raid/RaidPrologueNode";

	[SerializeField]
	private UISprite m_Frame;
	[SerializeField]
	private UILabel m_QuestTitle;
	[SerializeField]
	private UILabel m_CostValue;
	[SerializeField]
	private UILabel m_CostLabel;
	[SerializeField]
	private Animator m_ClearAnim;
	[SerializeField]
	private UISprite m_NewIcon;
	[SerializeField]
	private OnClickCallAction m_Click;
	[SerializeField]
	private UISprite m_PrologueNumber;

	private UIAtlas m_RaidAtlas;

	private Action m_GoSupporter;
	private Action m_GoShop;

	public void Set(QuestDataContainer raid_data, Action go_support = null, Action go_shop = null, UIAtlas raid_atlas = null, int no = 0)
	{

		if (raid_atlas != null) {
			m_RaidAtlas = raid_atlas;
			m_Frame.atlas = m_RaidAtlas;

			// no is zero-based, so no 0 requests "tx_e_prologue_btn1"; an atlas without that
			// sprite falls back to the unnumbered frame, while the number sprite is set without a
			// check.
			int disp_no = no + 1;
			var sprite_name = "tx_e_prologue_btn" + disp_no;
			if (m_RaidAtlas.spriteList.Exists (x => {
				return x.name == sprite_name;
			})) {
				m_Frame.spriteName = sprite_name;
			}else {
				m_Frame.spriteName = "tx_e_prologue_btn";
			}
			m_Frame.MakePixelPerfect ();

			m_PrologueNumber.atlas = m_RaidAtlas;
			m_PrologueNumber.spriteName = "tx_e_prologue_suji" + disp_no;
		}

		m_GoSupporter = go_support;
		m_GoShop = go_shop;

		// 任務名
		this.m_QuestTitle.text = raid_data.name;
		
		// 任務クエスト情報
		this.m_CostValue.text = raid_data.quest [0].cost.ToString ();

		if (raid_data.disp_new) {
			m_NewIcon.gameObject.SetActive (true);
		}else {
			m_NewIcon.gameObject.SetActive (false);
		}

		// Only the first element of disp_clear is read.
		if (raid_data.disp_clear [0]) {
			m_ClearAnim.gameObject.SetActive (true);
		}else {
			m_ClearAnim.gameObject.SetActive (false);
		}

		this.m_Click.m_Action = () =>
		{
			GoSelectSupporter(raid_data.quest[0]);
		};
	}

	private void GoSelectSupporter(DbResQuest mission_data)
	{
		CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);

		// HP is truncated to int before the comparison, and a cost equal to HP is enough to
		// proceed.
		if (mission_data.cost <= (int)dataContainer.UserBase.hp) {
			if (m_GoSupporter != null) {
				m_GoSupporter ();
			}
		} else {
			RestWindow wind = new RestWindow ();
			wind.Open (() => {
				dataContainer.EventQuestRankSelectId = 0;
				if (m_GoShop != null) {
					m_GoShop ();
				}

			});
		}
	}

	public void Set(Action go_quest = null, UIAtlas raid_atlas = null)
	{
		if (raid_atlas != null) {
			m_RaidAtlas = raid_atlas;
			m_Frame.atlas = m_RaidAtlas;

			m_Frame.spriteName = "tx_e_prologue_btn_toubatu";
			m_Frame.MakePixelPerfect ();
		}
		// 任務名
		this.m_QuestTitle.text = string.Empty;

		// 任務クエスト情報
		this.m_CostValue.text = string.Empty;
		this.m_CostLabel.text = string.Empty;

		m_NewIcon.gameObject.SetActive (false);
		m_ClearAnim.gameObject.SetActive (false);

		this.m_Click.m_Action = go_quest;
	}
}
