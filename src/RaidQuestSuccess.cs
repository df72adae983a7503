/*
 * Shows the popup for a finished raid. Set writes a message coloured by whether the boss status is
 * DEAD, plus the kill count and the reward names. It also rebuilds a damage ranking list by
 * cloning a hidden template node for each attacker. OK, or Escape while in WAIT, runs the callback
 * given to Set and then destroys the popup. Every frame, Update also copies one collider's enabled
 * flag onto another.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;

public class RaidQuestSuccess : PopupBase
{
	[SerializeField]
	private UILabel				MyTitleLabel;
	
	[SerializeField]
	private UILabel				MyMessageLabel;
	
	[SerializeField]
	private FaceIconBase_v2		MyFaceIcon;
	
	[SerializeField]
	private UILabel				MyTotalValueLabel;

//// ランキング追加 ////
	[SerializeField]
	private GameObject			MyGetItemObject;
	
	[SerializeField]
	private UILabel				MyGetItemLabel;
	
	[SerializeField]
	private NodeListBase		MyNodeList;

	[SerializeField]
	private GameObject			MyRaidDamageRankingNode;

	/// <summary>
	/// Callback passed to Set and run on OK before the popup is destroyed; null is allowed.
	/// </summary>
	[SerializeField]
	private System.Action		MyOKAction;

	[SerializeField]
	private BoxCollider			MyFromCollider;
	
	[SerializeField]
	private BoxCollider			MyToCollider;
	
	private int					MyKillValue;
	
	private RaidBossContainer	MyRaidBossContainer;
	
	private STATE				MyState;
	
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
			return PopupBase.load<PopupBase>("Prefabs/MyPage/Raid/RaidQuestSuccess").gameObject;
		}
	}
	
	public void PressCall_Click(string code)
	{
		switch (code) {
		case "Button_OK":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if (MyOKAction != null)
				MyOKAction();
			Destroy(gameObject);
			MyState = STATE.END;
			break;
		}
	}
	
	public void Set(int kill, RaidBossContainer container, System.Action okAct)
	{
		MyKillValue = kill;
		MyRaidBossContainer = container;
		MyOKAction = okAct;
		MyTitleLabel.text      = string.Format("結果");
		if (MyRaidBossContainer.status == (int)CalreTo.Constant.RAID_BOSS_STATUS_TYPE.DEAD)
		{
			// The [RRGGBB]…[-] markup is NGUI label colouring: blue when the boss is DEAD, red for
			// any other status.
			MyMessageLabel.text    = string.Format("[0055FF][Lv.{0}]{1}を討伐しました。[-]", MyRaidBossContainer.level, MyRaidBossContainer.name);	
		}
		else
		{
			MyMessageLabel.text    = string.Format("[FF1100][Lv.{0}]{1}の討伐に失敗しました。[-]", MyRaidBossContainer.level, MyRaidBossContainer.name);	
		}
		MyFaceIcon.Set(MyRaidBossContainer);
		MyTotalValueLabel.text = string.Format("{0}体", MyKillValue);
//// ランキング追加 ////
		if (container.get_rewards == null || container.get_rewards.Length == 0)
		{
			// A null or empty reward array hides the item section.
			Global.SetActiveCompletion(MyGetItemObject, false);
			
			MyGetItemLabel.text = string.Format("");
		}
		else 
		{
			Global.SetActiveCompletion(MyGetItemObject, true);
			MyGetItemLabel.text = string.Empty;
			// Each name ends with a newline, so rewards A and B produce "A\nB\n".
			foreach (PresentContainer p in MyRaidBossContainer.get_rewards) {
				MyGetItemLabel.text += string.Format("{0}\n",p.name);
			}
		}

		MyNodeList.Reset();
		// The template stays hidden; only its clones appear in the list.
		Global.SetActiveCompletion(MyRaidDamageRankingNode, false);

		// Ranks start at 1 and follow attacker_list order as received; nothing is sorted here.
		int cnt = 1;
		foreach (RaidFriendContainer fcont in MyRaidBossContainer.attacker_list )
		{
			GameObject obj = Instantiate(MyRaidDamageRankingNode) as GameObject;
			MyNodeList.Add(obj);
			obj.SetActive(true);
			obj.GetComponent<RaidDamageRankingNode>().Set(cnt, fcont);
			cnt++;
		}
		// Renew is called once, after all nodes have been added, so the list lays out in one pass.
		MyNodeList.Renew();

		MyState = STATE.WAIT;
	}
	
	private void Awake()
	{
		MyState = STATE.INIT;
	}
	
	void Update ()
	{
		// Keeps MyToCollider's enabled flag matching MyFromCollider's each frame.
		if (MyFromCollider.enabled != MyToCollider.enabled) {
			MyToCollider.enabled = MyFromCollider.enabled;
		}

		switch (MyState) {
		case STATE.INIT:
			break;
				
		case STATE.WAIT:
			if (Input.GetKeyUp(KeyCode.Escape)) {
				PressCall_Click( "Button_OK" );
			}
			break;

		case STATE.END:
			break;
		}
	}
}
