/*
 * Drives a paged event-quest menu: Initialize chains a server request for the event's quests and
 * rewards, a layout XML download that picks per-event settings, and two asset-bundle loads, then
 * sets m_IsInitComplete so IsInitializeEnd reports readiness. Begin relies on all of that state:
 * it builds one MiniStoryQuestNode per quest, lays out a looping banner carousel, wires the
 * buttons and may show a reward popup. The BannerMove coroutine advances the carousel while the
 * menu is open; Terminate stops it, and End destroys the nodes and the menu object. The m_EventId
 * passed to GetInstance selects the event shown, and -1 means the first one returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using LitJson.CalreTo;
using CalreTo.SummonRoad;
using UnityEngine;

public class MiniStoryQuest : MenuBaseSingleton<MiniStoryQuest>
{
	public static MiniStoryQuest GetInstance()
	{
		return MiniStoryQuest.GetInstance(-1);
	}

	/// <summary>
	/// The shared singleton is reused, so each call overwrites m_EventId; it must be set before
	/// Initialize, because RequestData reads it.
	/// </summary>
	public static MiniStoryQuest GetInstance(int event_id)
	{
		string path = "Prefabs/MyPage/Quest/Story/MiniStoryQuest";
		MiniStoryQuest instance = MenuBaseSingleton<MiniStoryQuest>.GetInstance(path);
		instance.m_EventId = event_id;
		return instance;
	}

	public MenuManagerBase Manager
	{
		get
		{
			return QuestMenu.GetInstance();
		}
	}

	/// <summary>
	/// Banner sprites are found by name prefix in the loaded atlas, so this needs m_Atlas from
	/// LoadAtlas.
	/// </summary>
	private void CreateBanner()
	{
		UIWrapContent component = this.m_SBannerPivot.GetComponent<UIWrapContent>();
		int itemSize = component.itemSize;
		string banner_base_name = "tx_e_ministory_about";
		List<UISpriteData> list = this.m_Atlas.spriteList.FindAll((UISpriteData x) => x.name.StartsWith(banner_base_name));
		this.m_ViewButtonCount = list.Count;
		// With exactly two banners the list becomes [a, b, a, b], and i % 2 makes the names cycle
		// 1, 2, 1, 2.
		if (this.m_ViewButtonCount == 2)
		{
			list.Add(list[0]);
			list.Add(list[1]);
		}
		for (int i = 0; i < list.Count; i++)
		{
			int num = i % this.m_ViewButtonCount;
			UISprite uisprite;
			// Existing children of the pivot are reused in order, and only the missing ones are
			// created.
			if (i < this.m_SBannerPivot.childCount)
			{
				uisprite = this.m_SBannerPivot.GetChild(i).GetComponent<UISprite>();
			}
			else
			{
				GameObject gameObject = new GameObject("SBanner" + num.ToString());
				uisprite = gameObject.AddComponent<UISprite>();
				gameObject.transform.SetParent(this.m_SBannerPivot, false);
			}
			uisprite.atlas = this.m_Atlas;
			uisprite.spriteName = banner_base_name + (num + 1).ToString();
			uisprite.autoResizeBoxCollider = true;
			uisprite.MakePixelPerfect();
			// Items sit itemSize apart on x; with itemSize 400, item 3 lands at x = 1200.
			uisprite.transform.localPosition = new Vector3((float)(itemSize * i), 0f, 0f);
		}
		this.m_GridItemList.Init();
		// The indicator gets the count of distinct banners, not the possibly doubled item count.
		this.m_ScrollButton.Initialize(this.m_ViewButtonCount);
		this.m_CenterOnChild.Recenter();
		base.StartCoroutine(this.BannerMove());
	}

	/// <summary>
	/// The final URL is dataContainer.InfoURL + base_url with "&amp;page=&lt;page&gt;" appended.
	/// </summary>
	private void OpenWebView(string base_url, string page, string title)
	{
		this.MyWebViewObject = Global.CreateWebViewObject();
		WebViewPopup component = this.MyWebViewObject.GetComponent<WebViewPopup>();
		WebViewPopup.InitialState initialState = new WebViewPopup.InitialState();
		component.Opening(initialState.Set(title, dataContainer.InfoURL + base_url, delegate
		{
			// Clearing the reference on close lets Prev navigate back instead of closing a popup
			// that is already gone.
			this.MyWebViewObject = null;
		}).SetURLParameter(string.Format("&page={0}", page)).SetReceiver(delegate(string link)
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The popup closes only when ChangeMenu reports that the link caused a menu change.
			if (MainMenu.GetInstance().ChangeMenu(link, this.Manager))
			{
				this.MyWebViewObject.GetComponent<WebViewPopup>().Close();
			}
		}).SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)((float)Screen.width * 0.9f), 60, 0)).SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(delegate
		{
			Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
		}, delegate
		{
			Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
		})));
	}

	private void SetAtlas(UIAtlas atlas)
	{
		string[] array = new string[]
		{
			"BackFrame",
			"FrameLT",
			"FrameRT",
			"FrameRB",
			"FrameLB",
			"InfoButtonImage",
			"Title"
		};
		foreach (string key in array)
		{
			UISprite uisprite;
			if (this.m_Sprites.TryGetValue(key, out uisprite))
			{
				uisprite.atlas = atlas;
			}
		}
	}

	/// <summary>
	/// Runs every frame until stopped by Terminate, auto-advancing the carousel after more than 5
	/// seconds without a page change or a drag.
	/// </summary>
	private IEnumerator BannerMove()
	{
		DateTime lastAction = DateTime.Now;
		int prevIndex = -1;
		for (;;)
		{
			int index = this.m_GridItemList.GetCenterObjectIndex();
			if (index != prevIndex)
			{
				lastAction = DateTime.Now;
				prevIndex = index;
				// The index is taken modulo the distinct banner count, so with two banners shown
				// as four items, item 3 lights button 1.
				this.m_ScrollButton.Update(index % this.m_ViewButtonCount);
			}
			if (this.m_ScrollView.isDragging)
			{
				// Dragging keeps restarting the idle timer, so no auto-advance happens mid-drag.
				lastAction = DateTime.Now;
			}
			else
			{
				TimeSpan timeSpan = DateTime.Now - lastAction;
				if (timeSpan.TotalSeconds > 5.0)
				{
					this.m_GridItemList.Next(true);
					// The timer restarts after each auto-advance, so pages change at most once per
					// 5-second idle interval.
					lastAction = DateTime.Now;
				}
			}
			yield return null;
		}
	}

	private void RequestData(Action complete)
	{
		// The delegate is declared first so it can refer to itself as the retry action passed to
		// PopupError.GetHandler.
		Action story_event_top = null;
		story_event_top = delegate()
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetEventCollaboTop(this.m_EventId, delegate(GetEventCollaboTopResponse res)
			{
				dataContainer.Cm.finish();
				List<EventQuestContainer> eventQuestList = res.EventQuestList;
				List<PresentContainer> rewardList = res.RewardList;
				DateTime dateTime = Global.STime2CTime(res.StartDateUt);
				DateTime dateTime2 = Global.STime2CTime(res.EndDateUt);
				// The label's current text serves as the format template, taking start month, day
				// and weekday, then end month, day, weekday, hour and minute.
				this.MyPeriodLabel.text = string.Format(this.MyPeriodLabel.text, new object[]
				{
					dateTime.Month,
					dateTime.Day,
					Global.GetDayOfWeekJP(dateTime),
					dateTime2.Month,
					dateTime2.Day,
					Global.GetDayOfWeekJP(dateTime2),
					dateTime2.Hour,
					dateTime2.Minute
				});
				dataContainer.MiniStoryQuest = res.EventQuestList.ToArray();
				this.m_NodeData = new List<MiniStoryQuest.NodeData>();
				// Rewards pair with quests by index; a quest beyond the end of RewardList keeps a
				// null m_Present.
				for (int i = 0; i < eventQuestList.Count; i++)
				{
					MiniStoryQuest.NodeData item = new MiniStoryQuest.NodeData
					{
						m_Quest = eventQuestList[i]
					};
					if (i < rewardList.Count)
					{
						item.m_Present = rewardList[i];
					}
					this.m_NodeData.Add(item);
				}
				// An explicit event id selects the matching quest; -1 falls back to the first
				// quest in the response.
				if (this.m_EventId != -1)
				{
					EventQuestContainer eventQuestContainer = Array.Find<EventQuestContainer>(dataContainer.MiniStoryQuest, (EventQuestContainer x) => x.eventdata.questlist_event_id == this.m_EventId);
					this.m_EventData = eventQuestContainer.eventdata;
				}
				else
				{
					this.m_EventData = dataContainer.MiniStoryQuest[0].eventdata;
				}
				// m_EventId is rewritten with the resolved id, so a -1 request becomes the
				// concrete id of the first event.
				this.m_EventId = this.m_EventData.questlist_event_id;
				if (complete != null)
				{
					complete();
				}
			}, PopupError.GetHandler(story_event_top), null, null));
		};
		story_event_top();
	}

	private void RequestXml(Action complete)
	{
		// Self-referencing delegate, as in RequestData, so both error paths can retry the same
		// download.
		Action get_xml = null;
		get_xml = delegate()
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Quest/MiniStoryQuest.xml", delegate(GetLayoutXmlResponse res)
			{
				dataContainer.Cm.finish();
				// On a non-zero result code, an error popup opens that reruns this same request.
				if (res.Rescode == 0)
				{
					this.DecompressSwitching(res.XmlData);
					if (complete != null)
					{
						complete();
					}
				}
				else
				{
					PopupError.Open(null, get_xml);
				}
			}, PopupError.GetHandler(get_xml), null, null));
		};
		get_xml();
	}

	/// <summary>
	/// Only a root &lt;Version&gt; of "0.1" is parsed; any other version leaves m_XMLParam as it
	/// was.
	/// </summary>
	private void DecompressSwitching(string xml_text)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(xml_text);
		XmlElement documentElement = xmlDocument.DocumentElement;
		string innerText = documentElement["Version"].InnerText;
		switch (innerText)
		{
		case "0.1":
			this.DecompressXmlVer_0_1(xml_text);
			break;
		}
	}

	private void DecompressXmlVer_0_1(string xml_text)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(xml_text);
		XmlElement documentElement = xmlDocument.DocumentElement;
		XmlNodeList elementsByTagName = documentElement.GetElementsByTagName("QuestData");
		// Reset so a stale match from an earlier parse cannot survive.
		this.m_XMLParam = null;
		MiniStoryQuest.XMLParam xmlparam = null;
		// Only QuestData elements that have children and an id attribute count; id -1 is the
		// default block, and an id equal to the current event overrides it (the last match wins).
		foreach (XmlNode xmlNode in elementsByTagName)
		{
			if (xmlNode.HasChildNodes)
			{
				XmlNode xmlNode2 = xmlNode.Attributes["id"];
				if (xmlNode2 != null)
				{
					// int.Parse throws on a non-numeric id.
					int num = int.Parse(xmlNode2.Value);
					if (num == -1)
					{
						xmlparam = new MiniStoryQuest.XMLParam();
						this.GetXMLData(xmlparam, xmlNode);
					}
					else if (num == this.m_EventData.questlist_event_id)
					{
						this.m_XMLParam = new MiniStoryQuest.XMLParam();
						this.GetXMLData(this.m_XMLParam, xmlNode);
					}
				}
			}
		}
		// With no block for this event, the -1 default is used, or null if there is none either.
		if (this.m_XMLParam == null)
		{
			this.m_XMLParam = xmlparam;
		}
	}

	private void GetXMLData(MiniStoryQuest.XMLParam param, XmlNode quest_data)
	{
		// Unknown child tags are ignored, so fields whose tags are absent stay null.
		foreach (XmlNode xmlNode in quest_data.ChildNodes)
		{
			switch (xmlNode.LocalName)
			{
			case "BGUrl":
				param.m_BGUrl = xmlNode.InnerText;
				break;
			case "AtlasUrl":
				param.m_AtlasUrl = xmlNode.InnerText;
				break;
			case "WebviewInfo":
			{
				param.m_WebInfoURL = xmlNode.InnerText;
				XmlNode xmlNode2 = xmlNode.Attributes["page"];
				if (xmlNode2 != null)
				{
					param.m_WebInfoPage = xmlNode2.Value;
				}
				else
				{
					// A missing page attribute gives an empty page rather than null, so
					// OpenWebView still formats "&page=".
					param.m_WebInfoPage = string.Empty;
				}
				break;
			}
			}
		}
	}

	/// <summary>
	/// The background loads first and the atlas second; complete runs only after both callbacks.
	/// </summary>
	private void RequestAssetbundle(Action complete)
	{
		this.LoadBG(delegate
		{
			this.LoadAtlas(delegate
			{
				if (complete != null)
				{
					complete();
				}
			});
		});
	}

	/// <summary>
	/// The background prefab is instantiated under this menu with local placement kept; its URL
	/// comes from the chosen XML block, so RequestXml must finish first.
	/// </summary>
	private void LoadBG(Action complete)
	{
		Action<GameObject> next_ = delegate(GameObject obj)
		{
			this.m_BGObj = (UnityEngine.Object.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject);
			this.m_BGObj.transform.SetParent(base.transform, false);
			if (complete != null)
			{
				complete();
			}
		};
		this.LoadAssetBundle(this.m_XMLParam.m_BGUrl, next_);
	}

	private void LoadAtlas(Action complete)
	{
		Action<GameObject> next_ = delegate(GameObject obj)
		{
			this.m_Atlas = obj.GetComponent<UIAtlas>();
			if (complete != null)
			{
				complete();
			}
		};
		// The atlas comes from a fixed bundle path regardless of the XML.
		this.LoadAssetBundle("Event/MiniStoryQuest/MiniStoryQuestAtlas", next_);
	}

	private void LoadAssetBundle(string path, Action<GameObject> next_)
	{
		AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry(path, delegate(UnityEngine.Object asset)
		{
			if (next_ != null)
			{
				// An asset that is not a GameObject reaches next_ as null.
				GameObject obj = asset as GameObject;
				next_(obj);
			}
		}, false, true);
	}

	/// <summary>
	/// Destroys every tracked animation object and empties the map; a null map is skipped.
	/// </summary>
	private void DestoryAnim()
	{
		if (this.m_AnimObj == null)
		{
			return;
		}
		foreach (GameObject obj in this.m_AnimObj.Values)
		{
			UnityEngine.Object.Destroy(obj);
		}
		this.m_AnimObj.Clear();
	}

	private void SetSummonLink()
	{
		if (this.m_GachaId == -1)
		{
			this.m_Clicks["LotoLink"].gameObject.SetActive(false);
		}
		else
		{
			this.m_Clicks["LotoLink"].gameObject.SetActive(true);
			Transform transform = this.m_AnimObj["Story_btn_gacya"].transform;
			transform.SetParent(this.m_Clicks["LotoLink"].transform, false);
			transform.gameObject.SetActive(true);
			UIButtonScale component = this.m_Clicks["LotoLink"].GetComponent<UIButtonScale>();
			if (component != null)
			{
				component.tweenTarget = transform;
			}
			this.m_Clicks["LotoLink"].m_Action = delegate()
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("LotoMenuID", new MyPageTransControl.LOTO_INFO(this.m_GachaType, this.m_GachaId));
			};
		}
	}

	/// <summary>
	/// The steps are nested because each one needs the previous result: the XML choice uses
	/// m_EventData, and the background load uses m_XMLParam.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		this.m_IsInitComplete = false;
		this.RequestData(delegate
		{
			this.RequestXml(delegate
			{
				this.RequestAssetbundle(delegate
				{
					this.m_IsInitComplete = true;
				});
			});
		});
	}

	public override bool IsInitializeEnd()
	{
		return this.m_IsInitComplete;
	}

	/// <summary>
	/// Runs after IsInitializeEnd is true, so m_Atlas, m_NodeData and m_XMLParam are all populated
	/// here.
	/// </summary>
	public override void Begin()
	{
		base.Begin();
		WaitIcon.Stop();
		MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate
		{
			MyPageTransControl.Instance.Back();
		});
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
		this.SetAtlas(this.m_Atlas);
		this.m_Clicks["InfoButton"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			string text = this.m_XMLParam.m_WebInfoURL;
			string text2 = this.m_XMLParam.m_WebInfoPage;
			// The info button does nothing when the XML gave no web URL (it is also hidden below).
			if (!string.IsNullOrEmpty(text))
			{
				this.OpenWebView(text, text2, "イベント詳細");
			}
		};
		this.m_Clicks["ArrowLeft"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			this.m_GridItemList.Prev(true);
		};
		this.m_Clicks["ArrowRight"].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			this.m_GridItemList.Next(true);
		};
		this.m_QuestNode = new List<MiniStoryQuestNode>();
		for (int node_num = 0; node_num < this.m_NodeData.Count; node_num++)
		{
			MiniStoryQuestNode node = MiniStoryQuestNode.GetInstance(this.m_NodePivot);
			// Nodes stack 96 units apart on y, matching MiniStoryQuestHeight.
			node.transform.localPosition = new Vector3(0f, 96f * (float)node_num, 0f);
			MiniStoryQuestNode.Param param = new MiniStoryQuestNode.Param();
			MiniStoryQuest.NodeData page_data = this.m_NodeData[node_num];
			param.m_QuestTitle = page_data.m_Quest.eventdata.name;
			if (page_data.m_Present == null || string.IsNullOrEmpty(page_data.m_Present.name))
			{
				param.m_Reward = string.Empty;
			}
			else
			{
				param.m_Reward = "クリア報酬：" + page_data.m_Present.name;
				if (page_data.m_Present.amount > 0)
				{
					param.m_Reward = param.m_Reward + "×" + page_data.m_Present.amount.ToString() + page_data.m_Present.unit_name;
				}
			}
			// The got-reward mark needs the first quest cleared and a present whose id is not -1.
			param.m_GotReward = (page_data.m_Quest.quest[0].disp_clear[0] && page_data.m_Present != null && page_data.m_Present.present_id != -1);
			param.m_Element = page_data.m_Quest.eventdata.element;
			param.m_IsNew = page_data.m_Quest.quest[0].disp_new;
			param.m_IsClear = page_data.m_Quest.quest[0].disp_clear[0];
			Action click = delegate()
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// These selections are stored in dataContainer before the transition so the next
				// menu reads the chosen quest.
				dataContainer.EventQuestSelectId = page_data.m_Quest.quest[0].quest[0].id;
				dataContainer.EventQuestDataSelectId = 0;
				dataContainer.CurrentEventQuest = page_data.m_Quest;
				dataContainer.QuestTypeID = dataContainer.QuestType.MiniStory;
				MyPageTransControl.Instance.Trans("QuestFriendMenu", null);
			};
			node.Set(param, click, this.m_Atlas);
			this.m_QuestNode.Add(node);
		}
		// For 3 nodes: height = 96 * 3 + 26 = 314, and y = 96 * (3 - 1) / 2 - 8 = 88.
		int num2 = 96 * this.m_QuestNode.Count;
		this.m_TotalWidget.height = num2 + 26;
		this.m_TotalWidget.transform.localPosition = new Vector3(0f, MiniStoryQuestHeight * (float)(this.m_QuestNode.Count - 1) / 2f - 8f, 0f);
		this.CreateBanner();
		if (string.IsNullOrEmpty(this.m_XMLParam.m_WebInfoURL))
		{
			this.m_Clicks["InfoButton"].gameObject.SetActive(false);
			// With no info button, the banner moves 40 units lower to fill the gap.
			this.m_BannerPivot.transform.localPosition = new Vector3(-237f, -114f, 0f);
		}
		else
		{
			this.m_Clicks["InfoButton"].gameObject.SetActive(true);
			this.m_BannerPivot.transform.localPosition = new Vector3(-237f, -74f, 0f);
		}
		// More than three nodes show the slider and shift the list 11 units left to make room for
		// it.
		if (this.m_NodeData.Count > 3)
		{
			this.m_SliderObj.gameObject.SetActive(true);
			this.m_NodePivot.transform.localPosition = new Vector3(-11f, 0f, 0f);
		}
		else
		{
			this.m_SliderObj.gameObject.SetActive(false);
			this.m_NodePivot.transform.localPosition = Vector3.zero;
		}
		this.m_NodeScroll.ResetPosition();
		EventQuestContainer currentEventQuest = dataContainer.getCurrentEventQuest();
		if (currentEventQuest != null)
		{
			MiniStoryQuest.NodeData nodeData = this.m_NodeData.Find((MiniStoryQuest.NodeData x) => x.m_Quest.eventdata.questlist_event_id == currentEventQuest.eventdata.questlist_event_id);
			// The popup appears only when the remembered quest was not cleared but its fresh copy
			// is, meaning it was cleared since last time.
			if (nodeData != null && !currentEventQuest.quest[0].isClear() && nodeData.m_Quest.quest[0].isClear())
			{
				PresentContainer m_Present = nodeData.m_Present;
				if (m_Present != null)
				{
					new PopupMessage.Builder().setText(string.Format("[000000]クエストクリアの報酬として[-]\n[FF0000]{0}x{1}{2}[-]\n[000000]がプレゼントボックスに贈られました。[-]", m_Present.name, m_Present.amount, m_Present.unit_name)).setTitle("確認").addButton(PopupButton.typeOk, null).open();
				}
				// Replacing the remembered quest with the fresh copy stops the same popup from
				// appearing on the next Begin.
				dataContainer.CurrentEventQuest = nodeData.m_Quest;
			}
		}
	}

	public override void Terminate()
	{
		base.StopAllCoroutines();
	}

	public override void End()
	{
		base.End();
		if (this.m_QuestNode != null && this.m_QuestNode.Count > 0)
		{
			this.m_QuestNode.ForEach(delegate(MiniStoryQuestNode x)
			{
				UnityEngine.Object.Destroy(x.gameObject);
			});
			this.m_QuestNode.Clear();
		}
		this.DestoryAnim();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// The back action closes an open web view first, and otherwise leaves the menu; it always
	/// reports the event as handled.
	/// </summary>
	public override bool Prev()
	{
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (this.MyWebViewObject == null)
		{
			MyPageTransControl.Instance.Back();
		}
		else
		{
			this.MyWebViewObject.GetComponent<WebViewPopup>().Close();
		}
		return true;
	}

	protected override void Awake()
	{
		base.Awake();
		// Sprites and click handlers are indexed by key once, and later code looks them up by keys
		// such as "InfoButton" and "ArrowLeft".
		this.m_Sprites = MyPageUtility.ListupComponent<UISprite>(base.gameObject, false);
		this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(base.gameObject, false);
		// The menu starts inactive until the menu system shows it.
		base.gameObject.SetActive(false);
	}

	private const float MiniStoryQuestHeight = 96f;

	/// <summary>
	/// Extra height added to the node area's widget, matching the literal 26 in Begin.
	/// </summary>
	private const int m_HeadFootSpace = 26;

	[SerializeField]
	private UIAtlas m_Atlas;

	[SerializeField]
	private Transform m_NodePivot;

	[SerializeField]
	private UIScrollView m_NodeScroll;

	[SerializeField]
	private Transform m_BannerPivot;

	[SerializeField]
	private Transform m_SBannerPivot;

	[SerializeField]
	private GridItemList m_GridItemList;

	[SerializeField]
	private UIScrollView m_ScrollView;

	[SerializeField]
	private ScrollButton m_ScrollButton;

	[SerializeField]
	private UICenterOnChild m_CenterOnChild;

	[SerializeField]
	private GameObject m_SliderObj;

	[SerializeField]
	private UIWidget m_TotalWidget;

	[SerializeField]
	private UILabel MyPeriodLabel;

	/// <summary>
	/// Settings chosen from the layout XML: the block for this event, or else the -1 default.
	/// </summary>
	private MiniStoryQuest.XMLParam m_XMLParam;

	private List<MiniStoryQuest.NodeData> m_NodeData;

	private GameObject m_BGObj;

	private Dictionary<string, GameObject> m_AnimObj;

	private QuestlistEventContainer m_EventData;

	private Dictionary<string, UISprite> m_Sprites;

	private Dictionary<string, OnClickCallAction> m_Clicks;

	private int m_ViewButtonCount;

	private List<MiniStoryQuestNode> m_QuestNode;

	private bool m_IsInitComplete;

	private int m_EventId;

	private int m_GachaId;

	private int m_GachaType;

	/// <summary>
	/// Non-null only while a web view popup opened by OpenWebView is showing.
	/// </summary>
	private GameObject MyWebViewObject;

	private class XMLParam
	{
		public string m_BGUrl;

		public string m_AtlasUrl;

		public string m_WebInfoURL;

		public string m_WebInfoPage;
	}

	private class NodeData
	{
		public EventQuestContainer m_Quest;

		public PresentContainer m_Present;
	}
}
