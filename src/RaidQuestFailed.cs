/*
 * Shows the popup for a failed raid quest and optionally lets the player send a help request. Set
 * fills the labels and HP slider from a RaidBossContainer. In help mode, Set shows Yes/No buttons
 * and an all-or-guild-only radio choice restored from PlayerPrefs; otherwise it shows only OK.
 * PressCall_Click routes button codes: the radio codes only flip the choice, while the closing
 * codes destroy the popup. Update maps Escape to No or OK once Set has moved the state to WAIT.
 */
using UnityEngine;
using CalreTo.SummonRoad;
using LitJson.CalreTo;

public class RaidQuestFailed : PopupBase
{
	[SerializeField]
	private UISprite[]		MySprites;
	[SerializeField]
	private UILabel			MyTitleLabel;

	[SerializeField]
	private UILabel			MyMessageLabel;

	[SerializeField]
	private UILabel			MyBossLevelLabel;

	[SerializeField]
	private UILabel			MyBossNameLabel;

	[SerializeField]
	private UISlider		MyBossHPSlider;

	[SerializeField]
	private UILabel			MyBossHPLabel;

	[SerializeField]
	private GameObject		MyHelpObject;

	[SerializeField]
	private GameObject		MyHelpAllONSprite;

	[SerializeField]
	private UISprite		MyHelpGuildFrameSprite;

	[SerializeField]
	private GameObject		MyHelpGuildONSprite;

	[SerializeField]
	private BoxCollider		MyHelpGuildCollider;

	[SerializeField]
	private GameObject		MyOKObject;

	[SerializeField]
	private GameObject		MyYESObject;

	[SerializeField]
	private GameObject		MyNOObject;

	/// <summary>
	/// True means the help request goes to the guild only; it is sent as 1 to SendHelpForRaid and
	/// saved under RAID_HELPRADIO.
	/// </summary>
	private bool			MyGuildOnlyHelp;

	/// <summary>
	/// Only WAIT reacts to input in Update; Set moves to WAIT and every closing button moves to
	/// END.
	/// </summary>
	private STATE			MyState;

	private enum STATE
	{
		INIT,
		WAIT,
		END,
	}

	public static GameObject Instance
	{
		get
		{
			return PopupBase.load<PopupBase>("Prefabs/MyPage/Raid/RaidQuestFailed").gameObject;
		}
	}

	/// <summary>
	/// Codes not listed below do nothing. The two radio codes toggle the on-sprites and
	/// MyGuildOnlyHelp but leave the popup open.
	/// </summary>
	public void PressCall_Click(string code)
	{
		switch (code) {
		case "Button_OK":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Destroy(gameObject);
			MyState = STATE.END;
			break;

		case "Button_Yes":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// The help request is only queued as a task here; the popup is destroyed right after,
			// without waiting, and the response callback just finishes the task.
			dataContainer.Cm.setTask(
				dataContainer.Con.SendHelpForRaid(
					MyGuildOnlyHelp ? 1 : 0,
					(SendHelpForRaidResponse res) => {
					// 救援要請を送りました
						dataContainer.Cm.finish();
					},
					null,
					null,
					null
				)
			);
			// Saves the chosen scope so that the next Set starts on the same radio option.
			PlayerPrefs.SetInt("RAID_HELPRADIO", MyGuildOnlyHelp ? 1 : 0 );
			PlayerPrefs.Save();
			Destroy(gameObject);
			MyState = STATE.END;
			break;

		case "Button_No":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Destroy(gameObject);
			MyState = STATE.END;
			break;

		case "HelpAllButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Global.SetActiveCompletion(MyHelpAllONSprite, true);
			Global.SetActiveCompletion(MyHelpGuildONSprite, false);
			MyGuildOnlyHelp = false;
			break;

		case "HelpGuildButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Global.SetActiveCompletion(MyHelpAllONSprite, false);
			Global.SetActiveCompletion(MyHelpGuildONSprite, true);
			MyGuildOnlyHelp = true;
			break;
		}
	}

	public void Set(RaidBossContainer container, bool help, UIAtlas atlas)
	{
		// Null entries are skipped. Only sprites at unit scale are made pixel perfect, so
		// deliberately scaled sprites keep their size after the atlas swap.
		foreach (UISprite s in MySprites) {
			if (s == null) {
				continue;
			}
			s.atlas = atlas;
			if (s.transform.localScale == Vector3.one) {
				s.MakePixelPerfect();
			}
		}
		MyTitleLabel.text      = string.Format("結果");
		MyMessageLabel.text    = string.Format("{0}の討伐に失敗しました。", container.name);
		MyBossLevelLabel.text  = string.Format("LV{0}", container.level);
		MyBossNameLabel.text   = string.Format("{0}", container.name);
		// The float cast avoids integer division: hp 300 of max_hp 1000 gives 0.3 instead of 0.
		MyBossHPSlider.value   = container.hp / (float)container.max_hp;
		MyBossHPLabel.text     = string.Format("{0}/{1}", container.hp, container.max_hp );

		if (help) {
			MyGuildOnlyHelp = false;
			Global.SetActiveCompletion(MyHelpObject, true);

			int type = 0;
			type = PlayerPrefs.HasKey("RAID_HELPRADIO")
				? PlayerPrefs.GetInt("RAID_HELPRADIO") : 0;

			// Guild-only is restored only when the user belongs to a clan; clan_id -1 forces "all"
			// even if 1 was saved.
			if (dataContainer.UserBase.clan_id == -1 || type == 0){
				MyGuildOnlyHelp = false;
			}else{
				MyGuildOnlyHelp = true;
			}

			if (!MyGuildOnlyHelp) {
				Global.SetActiveCompletion(MyHelpAllONSprite, true);
				Global.SetActiveCompletion(MyHelpGuildONSprite, false);
			} else {
				Global.SetActiveCompletion(MyHelpAllONSprite, false);
				Global.SetActiveCompletion(MyHelpGuildONSprite, true);
			}
			// Without a clan, the guild option cannot be tapped and its frame is greyed out.
			if (dataContainer.UserBase.clan_id == -1) {
				MyHelpGuildCollider.enabled = false;
				MyHelpGuildFrameSprite.color = Color.gray;
			}else{
				MyHelpGuildCollider.enabled = true;
				MyHelpGuildFrameSprite.color = Color.white;
			}
			Global.SetActiveCompletion(MyOKObject, false);
			Global.SetActiveCompletion(MyYESObject, true);
			Global.SetActiveCompletion(MyNOObject, true);
		} else {
			Global.SetActiveCompletion(MyHelpObject, false);
			Global.SetActiveCompletion(MyOKObject, true);
			Global.SetActiveCompletion(MyYESObject, false);
			Global.SetActiveCompletion(MyNOObject, false);
		}
		MyState = STATE.WAIT;
	}
	void Update ()
	{
		switch (MyState) {
		case STATE.INIT:
			break;

		case STATE.WAIT:
			// Escape counts as No when the Yes/No pair is showing (help mode) and as OK otherwise.
			if (Input.GetKeyUp(KeyCode.Escape)) {
				if (MyYESObject.activeSelf) {
					PressCall_Click("Button_No");
				} else {
					PressCall_Click("Button_OK");
				}
			}
			break;

		case STATE.END:
			break;
		}
	}
}
