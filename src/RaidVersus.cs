/*
 * Shows the raid screen: the player's own raid boss, bosses owned by others, the total, daily and
 * guild ranks, the kill count and the next reward, all refreshed from the server. Initialize sends
 * a GetRaidTop request and a layout-config request at the same time, and IsInitializeEnd waits for
 * both flags. Begin runs _Loading, which loads three asset bundles, calls Renew, reacts to a
 * returned raid result and then starts a ten-second polling loop. MyRaidGetTop holds the request
 * in flight, so cancelling it makes its response be dropped. Renew fills MyTimerDictionary, and
 * Update uses it each frame to draw the countdown labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Constant = CalreTo.Constant;
using LitJson.CalreTo;
using LitJson;
using CalreTo.SummonRoad;

/// <summary>
/// Menu singleton whose lifecycle overrides (Initialize, IsInitializeEnd, Begin, IsBeginEnd, End,
/// Prev) are driven by the menu base class in that order of phases.
/// </summary>
public class RaidVersus : MenuBaseSingleton<RaidVersus>
{
	//! attribute
	private enum STATE{ INIT, WAIT };
	private const float NODE_HEIGHT = 96f;

	// property
	public	MenuFrame.TitlePlateType	m_PrevTitle;
	/// <summary>
	/// Invoked by the ReturnButton press with no null check, so the opener must assign it first.
	/// </summary>
	public	System.Action				m_ReturnThis;
	//---------------
	[SerializeField] private	UISprite				MyBlackSprite;
	[SerializeField] private	GameObject				MyInArea;
	[SerializeField] private	AssetBundleLoadAtlas	MyAtlasLoad;
	[SerializeField] private	AssetBundleLoadObject	MyBGLoad;
	[SerializeField] private	AssetBundleLoadObject	MyGachaButtonLoad;
	[SerializeField] private	GameObject				MyParentObject;

	[SerializeField] private	GameObject				MyOtherBossNode;
	/// <summary>
	/// Keys are the same "OtherRaidBoss{owner}_{seq}" strings given to the other-boss node objects;
	/// PressCall_Click's default branch looks a pressed code up here.
	/// </summary>
	private		Dictionary<string, RaidBossContainer>	MyOtherRaidNodeDictionary = new Dictionary<string, RaidBossContainer>();

	[SerializeField] private	GameObject				MyRaidBossObject;
	[SerializeField] private	GameObject				MyRaidBossAliveObject;
	[SerializeField] private	AtlasNumber_v2			MyRaidBossLevelNumber;
	[SerializeField] private	UILabel					MyRaidBossTimeLabel;
	[SerializeField] private	UILabel					MyRaidBossNameLabel;
	[SerializeField] private	UILabel					MyRaidBossHPLabel;
	[SerializeField] private	UISlider				MyRaidBossHPSlider;
	[SerializeField] private	GameObject				MyRaidBossSearchObject;
	[SerializeField] private	GameObject				MyRaidBossBreakObject;
	[SerializeField] private	GameObject				MyRaidBossDeadObject;
	[SerializeField] private	UILabel					MyRaidBossDeadNameLabel;
	[SerializeField] private	GameObject				MyRaidTPObject;
	[SerializeField] private	RaidTPManager			MyRaidTPManager;
	/// <summary>
	/// Maps each countdown label to the boss it counts down for; Renew clears and refills it, and
	/// Update reads it every frame in WAIT.
	/// </summary>
	private		Dictionary<UILabel, RaidBossContainer>	MyTimerDictionary = new Dictionary<UILabel, RaidBossContainer>();

	[SerializeField] private	AtlasNumber_v2	MyToralRankingNumber;
	[SerializeField] private	GameObject		MyToralRankingUnitObject;
	[SerializeField] private	AtlasNumber_v2	MyDailyRankingNumber;
	[SerializeField] private	GameObject		MyDailyRankingUnitObject;
	[SerializeField] private	GameObject		MyGuildRankingObject;
	[SerializeField] private	GameObject		MyNoGuildObject;
	[SerializeField] private	AtlasNumber_v2	MyGuildRankingNumber;
	[SerializeField] private	GameObject		MyGuildRankingUnitObject;

	[SerializeField] private	UILabel					MyTotalValueLabel;
	[SerializeField] private	GameObject				MyTotalValueUnitObject;
	[SerializeField] private	PresentItemFrameBase_v2	MyContentItem;
	[SerializeField] private	UILabel					MyContentMessage;
	[SerializeField] private	NodeListBase			MyNodeList;
	[SerializeField] private	GameObject				MyNoneHelpCallObject;

	/// <summary>
	/// Copied into MyBlackSprite.enabled by Initialize, so it must be set before that call to take
	/// effect.
	/// </summary>
	public		bool						MyBlack = true;
	private		int							MyKillCount;
	/// <summary>
	/// This field and the ones below up to MyClanRank are written only by a successful GetRaidTop
	/// response and are read by Renew.
	/// </summary>
	private		List<RaidBossContainer>		MyRaidBossContainerList;
	private		PresentContainer			MyGetPresentContainer;
	private		PresentContainer			MyNextPresentContainer;
	private		int							MyQuestTime;
	private		int							MyQuestTimeSp;
	private		int							MyEnableHelp;
	private		int							MyTotalRank;
	private		int							MyMaxRank;
	private		int							MyClanRank;

	private		RaidBossContainer			MyRaidBossContainer;
	private		STATE						MyState;
	/// <summary>
	/// Non-null while a GetRaidTop request is pending; the polling loop and the response callback
	/// both rely on this.
	/// </summary>
	private		IEnumerator					MyRaidGetTop;
	private		RaidBossConfigContainer		MyRaidBossConfigContainer;
	private		bool						MyServerLoaded;
	private		bool						MyConfigLoaded;
	private		bool						MyBeginEnd;
	private		GameObject					MyWebViewObject;

	//! singleton
	public static RaidVersus GetInstance()
	{
		string path = "Prefabs/MyPage/Raid/RaidVersus";
		return GetInstance(path);
	}

	/// <summary>
	/// _Loading polls this until all three bundle loaders report done.
	/// </summary>
	public bool isLoaded {
		get {
			return MyAtlasLoad.isLoadDone && MyBGLoad.isLoadDone && MyGachaButtonLoad.isLoadDone;
		}
	}

	/// <summary>
	/// The code is the pressed button's name; fixed names are matched first, and anything else is
	/// tried as an other-boss node key.
	/// </summary>
	public void PressCall_Click(string code)
	{
		switch (code) {
		case "RaidBossButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			RaidBossNodeClickAction(MyRaidBossContainer);
			break;
		case "KillerGachaButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The pending request is cancelled before leaving, so its response cannot Renew this
			// screen after the transition.
			CancelGetRaidTop();
			MyPageTransControl.Instance.Trans("KillerLotoMenu", null);
			break;
		case "RankingButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WebView(4, "イベント/ランキング");
			break;
		case "RewardButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			WebView(5, "報酬リスト");
			break;
		case "ListDeleteButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			CancelGetRaidTop();
			// The reload argument is passed to the request unchanged: 0 at Initialize, 1 from
			// polling and after a result update, 2 here.
			GetRaidTop(2, () => 
			{
				Renew();
			});
			break;
		case "ReturnButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_ReturnThis.Invoke();
			break;

		default:
			{
				if (MyOtherRaidNodeDictionary.ContainsKey(code))
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					RaidBossNodeClickAction(MyOtherRaidNodeDictionary[code]);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Removes the task and nulls the field; a response that still arrives then hits the null check
	/// in GetRaidTop and is ignored.
	/// </summary>
	public void CancelGetRaidTop()
	{
		if (MyRaidGetTop != null)
		{
			dataContainer.Cm.delTask(MyRaidGetTop);
			MyRaidGetTop = null;
		}
	}

	/// <summary>
	/// Rebuilds the whole screen from the fields last set by GetRaidTop; it is safe to call
	/// repeatedly because the timers, node list and key dictionary are all cleared first.
	/// </summary>
	public void Renew()
	{
		MyTimerDictionary.Clear();
		Global.SetActiveCompletion(MyRaidBossObject, false);
		Global.SetActiveCompletion(MyRaidBossSearchObject, false);
		Global.SetActiveCompletion(MyRaidBossBreakObject, false);

		MyRaidBossContainer = null;
		if (MyRaidBossContainerList != null && MyRaidBossContainerList.Count > 0)
		{
			// Only the first boss owned by the current user is shown in the main panel.
			MyRaidBossContainer = MyRaidBossContainerList.Find(x => x.owner_user_id == dataContainer.UserBase.user_id);
		}
		if (MyRaidBossContainer == null)
		{
			// With no own boss, the break panel is shown during a guild battle and the search
			// panel otherwise.
			if (Global.isGuildBattle())
			{
				Global.SetActiveCompletion(MyRaidBossBreakObject, true);
			}else{
				Global.SetActiveCompletion(MyRaidBossSearchObject, true);
			}
		}else{
			Global.SetActiveCompletion(MyRaidBossObject, true);
			Global.SetActiveCompletion(MyRaidBossAliveObject, false);
			Global.SetActiveCompletion(MyRaidBossDeadObject, false);
			
			MyRaidBossLevelNumber.hasValue = MyRaidBossContainer.level.ToString();
			
			// Only DEAD gets the dead panel; every other status, SURVIVED and FINISHED included,
			// shows the alive panel with a timer. For example, hp 250 of max_hp 1000 shows
			// "250/1000" and sets the slider to 0.25.
			switch (MyRaidBossContainer.status)
			{
			default:
				Global.SetActiveCompletion(MyRaidBossAliveObject, true);
				MyTimerDictionary.Add(MyRaidBossTimeLabel, MyRaidBossContainer);
				MyRaidBossNameLabel.text = MyRaidBossContainer.name;
				MyRaidBossNameLabel.SetDirty();
				MyRaidBossHPLabel.text = string.Format("{0}/{1}", MyRaidBossContainer.hp, MyRaidBossContainer.max_hp);
				MyRaidBossHPLabel.SetDirty();
				MyRaidBossHPSlider.value = (float)MyRaidBossContainer.hp / (float)MyRaidBossContainer.max_hp;
				break;

			case (int)Constant.RAID_BOSS_STATUS_TYPE.DEAD:
				Global.SetActiveCompletion(MyRaidBossDeadObject, true);
				MyRaidBossDeadNameLabel.text = MyRaidBossContainer.name;
				MyRaidBossDeadNameLabel.SetDirty();
				break;
			}
		}

		MyNodeList.Reset();
		MyOtherRaidNodeDictionary.Clear();
		Global.SetActiveCompletion(MyOtherBossNode, false);
		bool isOtherBoss = false;
		// This line needs MyRaidBossContainerList to be non-null, which holds once a GetRaidTop
		// success has assigned BossList.
		var otherBossList = MyRaidBossContainerList.FindAll((x) => x.owner_user_id != dataContainer.UserBase.user_id);
		foreach (var container in otherBossList)
		{
			isOtherBoss = true;
			var otherNodeObj = Instantiate(MyOtherBossNode) as GameObject;
			MyNodeList.Add(otherNodeObj);
			otherNodeObj.SetActive(true);

			// Owner 123 with sequence 4 gives "OtherRaidBoss123_4", used both as the node name and
			// as the dictionary key.
			var key = string.Format("OtherRaidBoss{0}_{1}", container.owner_user_id, container.boss_seq_id);
			otherNodeObj.name = string.Format(key);
			otherNodeObj.GetComponent<RaidVersusNode>().Set(container, MyAtlasLoad.hasAtlas);
			// The same container is skipped, but Dictionary.Add throws if two different containers
			// produce the same owner and sequence key.
			if (!MyOtherRaidNodeDictionary.ContainsValue(container))
			{
				MyOtherRaidNodeDictionary.Add(key, container);
			}
			MyTimerDictionary.Add(otherNodeObj.GetComponent<RaidVersusNode>().hasTimerLabel, container);
		}
		MyNodeList.Renew();
		if (isOtherBoss)
		{
			Global.SetActiveCompletion(MyNoneHelpCallObject, false);
		}else{
			Global.SetActiveCompletion(MyNoneHelpCallObject, true);
		}

		// A cost_type of 0 hides the TP panel; otherwise a detached, inactive copy of the TP
		// manager is created once in dataContainer.RaidTPObject and refreshed on every Renew.
		if (dataContainer.CommonRaidInfo.cost_type == 0)
		{
			Global.SetActiveCompletion(MyRaidTPObject, false);
		}else{
			Global.SetActiveCompletion(MyRaidTPObject, true);
			MyRaidTPManager.Set();

			if (dataContainer.RaidTPObject == null)
			{
				dataContainer.RaidTPObject = Instantiate(MyRaidTPManager.gameObject) as GameObject;
				dataContainer.RaidTPObject.transform.parent = null;
				dataContainer.RaidTPObject.SetActive(false);
			}
			dataContainer.RaidTPObject.GetComponent<RaidTPManager>().Set();
		}

		// Places the unit to the right of the number: number x, plus number width, plus half the
		// scaled unit width, plus a 4 gap. For example, 100 + 60 + 40/2 + 4 = 184.
		MyToralRankingNumber.hasValue = string.Format("{0}", MyTotalRank);
		Vector3 toralRankingVector = MyToralRankingUnitObject.transform.localPosition;
		float totalRankingScaleX = MyToralRankingUnitObject.GetComponent<UIWidget>().width * MyToralRankingUnitObject.transform.localScale.x;
		MyToralRankingUnitObject.transform.localPosition = new Vector3(MyToralRankingNumber.transform.localPosition.x + MyToralRankingNumber.hasWidth + totalRankingScaleX / 2f + 4f,
		                                                               toralRankingVector.y,
		                                                               toralRankingVector.z);

		MyDailyRankingNumber.hasValue = string.Format("{0}", MyMaxRank);
		Vector3 dailyRankingVector = MyDailyRankingUnitObject.transform.localPosition;
		float dailyRankingScaleX = MyDailyRankingUnitObject.GetComponent<UIWidget>().width * MyDailyRankingUnitObject.transform.localScale.x;
		MyDailyRankingUnitObject.transform.localPosition = new Vector3(MyDailyRankingNumber.transform.localPosition.x + MyDailyRankingNumber.hasWidth + dailyRankingScaleX / 2f + 4f,
		                                                               dailyRankingVector.y,
		                                                               dailyRankingVector.z);

		// All guild items are hidden first, so only the branch taken below decides what is
		// visible.
		Global.SetActiveCompletion(MyGuildRankingObject, false);
		Global.SetActiveCompletion(MyNoGuildObject, false);
		Global.SetActiveCompletion(MyGuildRankingNumber.gameObject, false);
		Global.SetActiveCompletion(MyGuildRankingUnitObject.gameObject, false);

		if (Global.isGuild())
		{
			Global.SetActiveCompletion(MyGuildRankingObject, true);
			Global.SetActiveCompletion(MyGuildRankingNumber.gameObject, true);
			MyGuildRankingNumber.hasValue = string.Format("{0}", MyClanRank);
			Global.SetActiveCompletion(MyGuildRankingUnitObject.gameObject, true);

			Vector3 ringingVector = MyGuildRankingUnitObject.transform.localPosition;
			float guildRankingScaleX = MyGuildRankingUnitObject.GetComponent<UIWidget>().width * MyGuildRankingUnitObject.transform.localScale.x;
			MyGuildRankingUnitObject.transform.localPosition = new Vector3(MyGuildRankingNumber.transform.localPosition.x + MyGuildRankingNumber.hasWidth + guildRankingScaleX / 2f + 4f,
			                                               ringingVector.y,
			                                               ringingVector.z);
		}else{
			Global.SetActiveCompletion(MyNoGuildObject, true);
		}

		MyTotalValueLabel.text = string.Format("{0}", MyKillCount);
		MyTotalValueLabel.SetDirty();
		Vector3 totalLabelVector = MyTotalValueUnitObject.transform.localPosition;
		float totalLabelScaleX = MyTotalValueUnitObject.GetComponent<UIWidget>().width * MyTotalValueUnitObject.transform.localScale.x;
		// This uses half the label width plus the full unit width, with no gap; UIWidget.width is
		// an int, so width 81 gives 40 (81 / 2) before the unit width is added.
		MyTotalValueUnitObject.transform.localPosition = new Vector3(MyTotalValueLabel.transform.localPosition.x + MyTotalValueLabel.GetComponent<UIWidget>().width / 2 + totalLabelScaleX,
		                                       totalLabelVector.y,
		                                       totalLabelVector.z);

		if(MyNextPresentContainer != null && !string.IsNullOrEmpty(MyNextPresentContainer.message_text))
		{
			Global.SetActiveCompletion(MyContentItem.gameObject, true);
			Global.SetActiveCompletion(MyContentMessage.gameObject, true);
			// The item and message are set only when the text changes, so a poll with the same
			// reward does not set them again.
			if (string.Compare(MyContentMessage.text, MyNextPresentContainer.message_text) != 0){
				MyContentItem.Set(MyNextPresentContainer);
				MyContentMessage.text = string.Format("{0}", MyNextPresentContainer.message_text);
				MyContentMessage.SetDirty();
			}
		}else{
			Global.SetActiveCompletion(MyContentItem.gameObject, false);
			Global.SetActiveCompletion(MyContentMessage.gameObject, false);
		}
	}

	/// <summary>
	/// The boss counts as out of time when no positive time remains, so exactly zero remaining is
	/// already out of time.
	/// </summary>
	private bool isTimeUp(RaidBossContainer container)
	{
		var remainTime = Global.STime2CTime(container.end_time).Subtract(Global.ServerTime());
		if (remainTime.Ticks > 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Paid TP is floored and clamped at zero, and jewel TP is floored, then the two are added: tp
	/// 7.6 with juel_tp 2.9 gives 7 + 2 = 9, and tp -3.2 gives 0 + juel. It returns 0 when there is
	/// no raid info.
	/// </summary>
	private int hasTP()
	{
		if (dataContainer.CommonRaidInfo == null){
			return 0;
		}
		var paidPoint = (int)System.Math.Floor(dataContainer.CommonRaidInfo.tp.tp);
		paidPoint = (paidPoint >= 0) ? paidPoint : 0;
		return (int)System.Math.Floor(dataContainer.CommonRaidInfo.tp.juel_tp) + paidPoint;
	}

	/// <summary>
	/// Registers the request and keeps its enumerator in MyRaidGetTop; on success it copies the
	/// response into the fields and runs complete, and a network error retries with the same
	/// arguments.
	/// </summary>
	private void GetRaidTop(int reload, System.Action complete)
	{
		MyRaidGetTop = dataContainer.Cm.setTask(
		dataContainer.Con.GetRaidTop(
				reload,
				(GetRaidTopResponse res) => 
				{
					// finish is called before the cancel check, so the task manager is settled
					// even for a dropped response.
					dataContainer.Cm.finish();
					if (MyRaidGetTop == null){
						//! delTask
						return;
					}
					if (res.Rescode == 0)
					{
						MyKillCount = res.KillCount;
						MyRaidBossContainerList = res.BossList;
						// First() throws on an empty sequence, so each of these response lists
						// must hold at least one element.
						dataContainer.SetUserBase(res.UserBase.First());
						MyGetPresentContainer = res.GetReward.First();
						MyNextPresentContainer = res.NextReward.First();
						dataContainer.QuestCost	 = res.QuestCost;
						dataContainer.QuestCostSp = res.QuestCostSp;
						MyQuestTime		= res.QuestTime;
						MyQuestTimeSp	= res.QuestTimeSp;
						MyEnableHelp	= res.EnableHelp;
						dataContainer.CommonRaidInfo = res.RaidInfo.First();
						MyTotalRank		= res.TotalRank;
						MyMaxRank		= res.MaxRank;
						MyClanRank		= res.ClanRank;
						if (complete != null)
						{
							complete();
						}
					}else{
						// A nonzero Rescode leaves the data unchanged and shows the error popup,
						// whose retry asks again.
						PopupError.Open(null, () => GetRaidTop(reload, complete));
					}
					// Cleared after either branch, which lets the polling loop issue its next
					// request; an error-popup retry sets it again when pressed.
					MyRaidGetTop = null;
				},
				PopupError.GetHandler(() => GetRaidTop(reload, complete))
		));
	}

	#region CONFIG
	/// <summary>
	/// A nonzero Rescode gives an empty config, so _Loading falls back to its default asset paths;
	/// either way MyConfigLoaded is set, so initialization can finish.
	/// </summary>
	private void GetRaidBossConfig()
	{
		dataContainer.Cm.setTask(
		dataContainer.Con.GetLayoutXml(
				"Raid/RaidBossConfig.txt",
			(CalreTo.SummonRoad.GetLayoutXmlResponse res) => 
				{
					int Rescode = res.Rescode;
					if (Rescode != 0)
					{
						MyRaidBossConfigContainer = new RaidBossConfigContainer();
					}else{
						MyRaidBossConfigContainer = JsonMapper.ToObject<List<RaidBossConfigContainer>>(res.XmlData).First();
					}
					MyConfigLoaded = true;
				},
				PopupError.GetHandler(() => GetRaidBossConfig())
		));
	}
	#endregion

	/// <summary>
	/// Runs from Begin after initialization; it fills in empty asset paths with defaults, then
	/// starts all three loads before waiting on any of them.
	/// </summary>
	private IEnumerator _Loading()
	{
		if(string.IsNullOrEmpty(MyRaidBossConfigContainer.AssetPathAtlas))
		{
			MyRaidBossConfigContainer.AssetPathAtlas = "Event/Raid/Raid_UI1";
		}
		MyAtlasLoad.Load(MyRaidBossConfigContainer.AssetPathAtlas);

		if(string.IsNullOrEmpty(MyRaidBossConfigContainer.AssetPathBG))
		{
			MyRaidBossConfigContainer.AssetPathBG = "Event/Raid/Raid_RaidBG";
		}
		MyBGLoad.Load(MyRaidBossConfigContainer.AssetPathBG);

		if(string.IsNullOrEmpty(MyRaidBossConfigContainer.AssetPathGachaButton))
		{
			MyRaidBossConfigContainer.AssetPathGachaButton = "Event/Raid/Raid_btn_gacya";
		}
		MyGachaButtonLoad.Load(MyRaidBossConfigContainer.AssetPathGachaButton);

		// The gacha button's parent sits higher (y 128) when cost_type is nonzero, the same case
		// in which Renew shows the TP panel.
		if (dataContainer.CommonRaidInfo.cost_type == 0)
		{
			MyGachaButtonLoad.hasParent.transform.parent.localPosition = new Vector3(-426,70,0);
		}else{
			MyGachaButtonLoad.hasParent.transform.parent.localPosition = new Vector3(-426,128,0);
		}

		// The do-while yields at least one frame even when the bundles are already loaded.
		do {
			yield return null;
		} while (!isLoaded);
		// The atlas is handed to the level number before Renew draws it.
		MyRaidBossLevelNumber.hasAtlas = MyAtlasLoad.hasAtlas;
		Renew();
		MyInArea.SetActive(true);

		// When IsEncountRaid is 1, it is reset and the returned raid result is not handled this
		// time.
		if (dataContainer.IsEncountRaid == 1)
		{
			dataContainer.IsEncountRaid = 0;
		}else{
			if (dataContainer.CurrentRaidBoss != null)
			{
				// Finds the boss the player just fought, matching raid, owner and sequence id.
				var raidBoss = MyRaidBossContainerList.Find(x => 
					x.raid_id == dataContainer.CurrentRaidBoss.raid_id &&
					x.owner_user_id == dataContainer.CurrentRaidBoss.owner_user_id &&
					x.boss_seq_id == dataContainer.CurrentRaidBoss.boss_seq_id);
				if (raidBoss != null)
				{
					// A failed quest opens the failure popup, with help offered only when help is
					// enabled, time remains and the player owns the boss; the finished,
					// invalid-time and up-time codes reuse the node-click flow. The code is reset
					// to SUCCESS afterwards, so it is handled only once.
					switch (dataContainer.RaidRescode)
					{
					case (int)Constant.ResCode.RAID_QUEST_FAIL:
						GameObject nextObj = RaidQuestFailed.Instance as GameObject;
						var isHelp = MyEnableHelp == (int)Constant.ENABLE_RAID_TYPE.ON;
						if (dataContainer.RaidRescode == (int)Constant.ResCode.SUCCESS){
							isHelp = false;
						}else if (dataContainer.RaidRescode == (int)Constant.ResCode.RAID_BOSS_ALREADY_FINISHED
						          || isTimeUp(raidBoss)){
							isHelp = false;
						}else if (raidBoss.owner_user_id != dataContainer.UserBase.user_id){
							isHelp = false;
						}
						nextObj.GetComponent<RaidQuestFailed>().Set(raidBoss, isHelp, MyAtlasLoad.hasAtlas);
						break;

					case (int)Constant.ResCode.RAID_BOSS_ALREADY_FINISHED:
					case (int)Constant.ResCode.RAID_BOSS_INVALID_TIME:
					case (int)Constant.ResCode.RAID_BOSS_UP_TIME:
						RaidBossNodeClickAction(raidBoss);
						break;

					case (int)Constant.ResCode.SUCCESS:
						break;

					case (int)Constant.ResCode.RAID_FAIL:
						break;

					case (int)Constant.ResCode.RAID_ALREADY_FINISHED:
						break;
					}
					dataContainer.RaidRescode = (int)Constant.ResCode.SUCCESS;
				}
			}
		}

		// Polling starts only after the first Renew; MyBeginEnd lets IsBeginEnd report completion,
		// and WAIT turns on the Update countdowns.
		StartCoroutine(_RenewGetRaidTop());

		MyBeginEnd = true;
		MyState = STATE.WAIT;
	}
	/// <summary>
	/// Waits 10 seconds, sends a request if none is pending, then waits until it finishes; the next
	/// interval counts from completion, so a 2-second request puts starts about 12 seconds apart.
	/// </summary>
	private IEnumerator _RenewGetRaidTop()
	{
		while (true) {
			yield return new WaitForSeconds(10.0f);
			
			if (MyRaidGetTop == null)
			{
				GetRaidTop(1, () => {
					Renew();
				});
			}
			do {
				yield return null;
			} while (MyRaidGetTop != null);
		}
	}

	/// <summary>
	/// A null container means the player has no own boss: during a guild battle this shows a
	/// notice, otherwise it cancels polling and goes to the quest world.
	/// </summary>
	private void RaidBossNodeClickAction(RaidBossContainer container)
	{
		if (container == null)
		{
			if (Global.isGuildBattle())
			{
				PopupMessage.Builder popup = new PopupMessage.Builder();
				popup.setTitle("確認")
						.setText("[FF0000]ただいまギルドバトル期間中のため、\n凶敵は出現しません。[-]\n\n" + "[200703]※すでに出現中の凶敵は引き続き討伐可能です。[-]")
							.addButton(PopupButton.typeOk)
							.open();
			}else{
				CancelGetRaidTop();
				MyPageTransControl.Instance.Trans("QuestWorldMenu", null);
			}
		}else{
			var dt = Global.STime2CTime(container.end_time);
			var remainTime = dt.Subtract(Global.ServerTime());
			// An expired boss gets SURVIVED written onto the passed container itself, which sends
			// it to the result branch below.
			if (remainTime.Ticks <= 0){
				container.status = (int)Constant.RAID_BOSS_STATUS_TYPE.SURVIVED;
			}
			switch (container.status)
			{
			default:
				// Another player's boss whose new_flag is ON is entered directly, without the cost
				// check.
				if (container.owner_user_id != dataContainer.UserBase.user_id && container.new_flag == (int)Constant.NewEntry.ON)
				{
					TransRaidBossQuest(container);
				}else{
					// With cost_type 0 the quest cost is checked against the user's hp, and a
					// shortage opens the rest window; otherwise it is checked against hasTP, and a
					// shortage offers TP recovery.
					if (dataContainer.CommonRaidInfo.cost_type == 0)
					{
						if (dataContainer.QuestCost > dataContainer.UserBase.hp)
						{
							var window = new RestWindow();
							window.Open(() => {
								MyPageTransControl.Instance.Trans("RaidMainMenu", false);
							});
						}else{
							TransRaidBossQuest(container);
						}
					}else{
						if (dataContainer.QuestCost > hasTP()){
							RaidTPManager.TPRecover("ジュエル1個を消費して\nTPを回復(10ポイント)しますか？\n(ジュエルで回復したポイントは1TPで3倍攻撃ができます)", null);
						}else{
							TransRaidBossQuest(container);
						}
					}
				}
				break;

			case (int)Constant.RAID_BOSS_STATUS_TYPE.DEAD:
			case (int)Constant.RAID_BOSS_STATUS_TYPE.SURVIVED:
			case (int)Constant.RAID_BOSS_STATUS_TYPE.FINISHED:
				GameObject nextObj = RaidQuestSuccess.Instance as GameObject;
				// okAct is declared as null and then assigned so the lambda can pass itself as the
				// retry for a network error.
				System.Action okAct = null;
				okAct = () => {
					LoadingIcon.Instance.ON(null);
					dataContainer.Cm.setTask(
					dataContainer.Con.UpdateRaidResult(
							container.raid_id,
							container.owner_user_id,
							container.boss_seq_id,
							(UpdateRaidResultResponse res) => 
								{
									dataContainer.Cm.finish();
									LoadingIcon.Instance.OFF(null);
									CancelGetRaidTop();
									// After the result is updated, the screen reloads and is
									// rebuilt with the new boss list.
									GetRaidTop(1, () => 
									{
										Renew();
									});
								},
							PopupError.GetHandler(okAct)
					));
				};
				nextObj.GetComponent<RaidQuestSuccess>().Set(MyKillCount, container, okAct);
				break;
			}
		}
	}
	/// <summary>
	/// The chosen boss is stored on dataContainer so that _Loading can match it again when this
	/// screen is reopened after the quest.
	/// </summary>
	private void TransRaidBossQuest(RaidBossContainer container)
	{
		dataContainer.CurrentRaidBoss = container;
		dataContainer.QuestTypeID = dataContainer.QuestType.RaidMain;
		MyPageTransControl.Instance.Trans("QuestFriendMenu", null);
	}

	/// <summary>
	/// The close callback clears MyWebViewObject, which Prev uses to choose between closing the web
	/// view and going back; the main menu root is hidden while full mode is shown.
	/// </summary>
	private void WebView(int page, string title)
	{
		MyWebViewObject = Global.CreateWebViewObject();
		var wvp = MyWebViewObject.GetComponent<WebViewPopup>();
		wvp.Opening(new WebViewPopup.InitialState().Set(title,
		                                               dataContainer.InfoURL + "webview_html/event/raid_reward.php",
		                                               () => MyWebViewObject = null)
			.SetURLParameter(string.Format("&page={0}", page))

			.SetReceiver((string link) =>
			             {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// A link tapped in the page closes the popup only if the main menu accepted it as
				// a menu change.
				if (MainMenu.GetInstance().ChangeMenu(link, Manager))
				{
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
				}
			})
		
			.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
			.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
			         () => {Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);},
			         () => {Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);}))
		);
	}

	/// <summary>
	/// Resets the readiness flags and hides the content, then sends the server and config requests;
	/// IsInitializeEnd stays false until both have answered.
	/// </summary>
	public override void Initialize()
	{
		MyServerLoaded = false;
		MyConfigLoaded = false;
		MyBeginEnd = false;

		gameObject.SetActive(true);
		MyInArea.SetActive(false);
		MyParentObject.SetActive(false);
		
		GetRaidTop(0, () => 
		           {
			MyServerLoaded = true;
		});
		GetRaidBossConfig();

		MyBlackSprite.enabled = MyBlack;

		MyState = STATE.INIT;
	}

	/// <summary>
	/// Reports completion only after both MyServerLoaded and MyConfigLoaded are set and the base
	/// check also passes.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		if (IsInitializeCancel()){
			return false;
		}
		if (!MyServerLoaded || !MyConfigLoaded){
			return false;
		}
		return base.IsInitializeEnd();
	}

	public override void Begin()
	{
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
		StartCoroutine(_Loading());
	}

	public override bool IsBeginEnd()
	{
		return MyBeginEnd;
	}

	/// <summary>
	/// The pending request is cancelled before the object is destroyed, so no callback calls Renew
	/// afterwards.
	/// </summary>
	public override void End()
	{
		base.End();
		CancelGetRaidTop();
		StopCoroutine(_Loading());
		StopCoroutine(_RenewGetRaidTop());
		Destroy(gameObject);
	}

	/// <summary>
	/// Returns false while any popup is open, which leaves the back action to that popup; an open
	/// web view is closed instead of leaving the screen.
	/// </summary>
	public override bool Prev()
	{
		if (PopupBase.PopupBaseTotal() > 0){
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (MyWebViewObject == null){
			MyPageTransControl.Instance.Back();
		}else{
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
		}
		return true;
	}
	
	/// <summary>
	/// Does nothing until _Loading sets WAIT.
	/// </summary>
	private void Update()
	{
		switch (MyState) {
		case STATE.INIT:
			break;

		case STATE.WAIT:
            foreach(var container in MyTimerDictionary)
            {
                switch(container.Value.status)
                {
                default:
                    System.TimeSpan remainTime = Global.STime2CTime(container.Value.end_time).Subtract(Global.ServerTime());
                    if (remainTime.Ticks > 0)
                    {
                        // Uses the TimeSpan Hours, Minutes and Seconds parts, so 1h 5m 9s left is
                        // shown as "01:05:09"; a finished or expired boss shows "00:00:00".
                        container.Key.text = string.Format("{0:00}:{1:00}:{2:00}", remainTime.Hours, remainTime.Minutes, remainTime.Seconds);
                        container.Key.SetDirty();
                    }
                    else
                    {
                        container.Key.text = string.Format("{0:00}:{1:00}:{2:00}", 0, 0, 0);
                        container.Key.SetDirty();
                    }
                    break;

                case (int)Constant.RAID_BOSS_STATUS_TYPE.DEAD:
                case (int)Constant.RAID_BOSS_STATUS_TYPE.SURVIVED:
                case (int)Constant.RAID_BOSS_STATUS_TYPE.FINISHED:
                    container.Key.text = string.Format("{0:00}:{1:00}:{2:00}", 0, 0, 0);
                    container.Key.SetDirty();
                    break;
                }
            }

            break;
		}
	}

}
