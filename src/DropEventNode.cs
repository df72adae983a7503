/*
 * Shows one drop event entry: three difficulty buttons with their LP costs, a cursor over the
 * chosen one, a start button, a details web view, event and title images, and LP decorations
 * loaded from asset bundles. Initialize wires the buttons and starts every load. Update then polls
 * the two image bundles each frame until their textures are set, while decorations arrive through
 * load callbacks. The chosen level is seeded from dataContainer.EventQuestRankSelectId and written
 * back when play or the shop is chosen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

public class DropEventNode : MonoBehaviour
{
	[SerializeField]
	List<AtlasNumber> m_LP = new List<AtlasNumber>();
	[SerializeField]
	GameObject m_PrefabCursor;
	[SerializeField]
	UITexture m_EventImage;
	[SerializeField]
	UITexture m_TitleImage;
	[SerializeField]
	List<Transform> m_LPDecoPivots = new List<Transform>();
	/// <summary>
	/// Decorations created under m_LPDecoPivots; the list is built in Awake and replaced by
	/// DestroyLPDeco, so Initialize can run again without stacking copies.
	/// </summary>
	List<GameObject> m_LpDeco;

	[SerializeField]
	List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
	GameObject m_Cursor;

	AssetBundleObjects m_EventImageAssetBundle;
	AssetBundleObjects m_TitleImageAssetBundle;

	/// <summary>
	/// Used as an index into both m_Click and quest_data.quest, so it has to stay within both
	/// lists.
	/// </summary>
	int m_SelectGameLevel;

	Action m_ConfineAction;
	Action m_ChangeShop;

	/// <summary>
	/// Set while the details popup is open; the delegate passed to Set returns it to null.
	/// </summary>
	GameObject MyWebViewObject;

	/// <summary>
	/// Needs event_data.quest[0] with at least three quests and m_Click with five entries; the
	/// cursor is created on the first call and reused after that.
	/// </summary>
	public void Initialize(EventQuestContainer event_data, Action confine_action,Action change_shop)
	{
		QuestDataContainer quest_data = event_data.quest[0];
		m_ConfineAction = confine_action;

		m_ChangeShop = change_shop;

		if (m_Cursor == null)
		{
			m_Cursor = (GameObject)Instantiate(m_PrefabCursor);
			m_Cursor.transform.parent = transform;
			m_Cursor.transform.localScale = Vector3.one;
			m_Cursor.transform.localPosition = Vector3.zero;
		}

		m_LP[0].m_Value = quest_data.quest[0].cost;
		m_LP[1].m_Value = quest_data.quest[1].cost;
		m_LP[2].m_Value = quest_data.quest[2].cost;

		DestroyLPDeco();
		// Each ext_bundle_url pairs by index with a pivot; CreateLPDeco loads nothing when the two
		// counts differ.
		CreateLPDeco(quest_data.ext_bundle_url, m_LPDecoPivots.ToArray());

		// The saved level is applied before the buttons are wired, so the cursor starts on the
		// level chosen last time.
		m_SelectGameLevel = dataContainer.EventQuestRankSelectId;
		UpdateCursolPos();


		m_Click[0].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_SelectGameLevel = 0;
			UpdateCursolPos();
		};
		m_Click[1].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_SelectGameLevel = 1;
			UpdateCursolPos();
		};
		m_Click[2].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_SelectGameLevel = 2;
			UpdateCursolPos();
		};
		// m_SelectGameLevel is read at press time, against the quest_data captured by this
		// Initialize call.
		m_Click[3].m_Action = delegate()
		{
			DbResQuest mission_data = quest_data.quest[m_SelectGameLevel];
			
			GoSelectSupporter(mission_data);
		};
		m_Click[4].m_Action = delegate()
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// A link that MainMenu.ChangeMenu accepts closes the popup. In full mode the close
			// button is 90% of the screen width (1080 px gives 972) and 60 high, and the two
			// actions hide and restore MainMenu's hasRoot.
			MyWebViewObject = Global.CreateWebViewObject();
			WebViewPopup web = MyWebViewObject.GetComponent<WebViewPopup>();
			web.Opening(new WebViewPopup.InitialState().Set
			("イベント詳細", dataContainer.InfoURL + "webview_html/event/extra.php", delegate()
			{
				MyWebViewObject = null;
			}
			).SetReceiver
			 (
				(link) =>
				{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

					if (MainMenu.GetInstance().ChangeMenu
					(link,QuestMenuDropMission.GetInstance().Manager))
				{
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
				}
				}
			).SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
			.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
			delegate()
			{
				Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
			}
			,
			delegate()
			{
				Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
			}
			)));
		};

		LoadEventImage();
		LoadTitleImage();
	}

	public bool IsOpenWebView()
	{
		return MyWebViewObject != null;
	}

	/// <summary>
	/// Handles returned by assetBundleManager.Load, kept so each bundle can be unloaded once its
	/// asset is read.
	/// </summary>
	int event_load_no = Global.LoadInitialValue;
	int title_load_no = Global.LoadInitialValue;

	void LoadEventImage()
	{
		m_EventImage.mainTexture = null;

		// Keyed by the banner of dataContainer's current event quest, not by the event_data given
		// to Initialize. Clearing the texture first lets ImageUpdate poll the new handle.
		string image_url = dataContainer.getCurrentEventQuest().quest[0].quest[0].banner_url;
		//EVENT画像のIDを生成
		string path = "Event/Image/";
		string name = "tx_q_image_drop" + image_url;

		event_load_no = Global.assetBundleManager.Load(path + name, null, false);
		m_EventImageAssetBundle = Global.assetBundleManager.Get(event_load_no);
	}
	void LoadTitleImage()
	{
		m_TitleImage.mainTexture = null;


		string image_url = dataContainer.getCurrentEventQuest().quest[0].quest[0].banner_url;
		//EVENT画像のIDを生成
		string path = "Event/Title/";
		string name = "tx_q_title_drop" + image_url;

		title_load_no = Global.assetBundleManager.Load(path + name, null, false);
		m_TitleImageAssetBundle = Global.assetBundleManager.Get(title_load_no);
	}

	public bool IsInitializeEnd()
	{
		return true;
	}


	/// <summary>
	/// Starts the quest when its cost fits the current hp; otherwise a RestWindow opens, whose
	/// callback saves the level and calls m_ChangeShop. Cost 15 with hp 15 starts; cost 20 with hp
	/// 15 opens the RestWindow.
	/// </summary>
	void GoSelectSupporter(DbResQuest mission_data)
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

		if(mission_data.cost <= (int)dataContainer.UserBase.hp)
		{
			dataContainer.EventQuestDataSelectId = 0;
			dataContainer.EventQuestRankSelectId = m_SelectGameLevel;

			if (m_ConfineAction != null) { m_ConfineAction(); }
		}
		else
		{
			RestWindow rw = new RestWindow();
			rw.Open(() => 
			{
				dataContainer.EventQuestRankSelectId = m_SelectGameLevel;
				if (m_ChangeShop != null) { m_ChangeShop(); } 
				
			});

		}
	}

	void UpdateCursolPos()
	{
		m_Cursor.transform.localPosition = m_Click[m_SelectGameLevel].transform.localPosition;

	}

	void Awake()
	{
		m_LpDeco = new List<GameObject>();
	}

	/// <summary>
	/// Returns early while a texture is set, no load is pending, or the bundle is still loading. On
	/// error the handle is cleared, so PopupError opens once and polling waits until the retry
	/// calls LoadEventImage. When done, the texture comes from a UITexture, else a UISprite, else a
	/// SpriteRenderer.
	/// </summary>
	void ImageUpdate()
	{
		if (m_EventImage.mainTexture != null)
		{
			return;
		}
		if (m_EventImageAssetBundle == null)
		{
			return;
		}
		if (m_EventImageAssetBundle.isError)
		{
			PopupError.Open(m_EventImageAssetBundle, () => 
			{
				LoadEventImage();
			});
			m_EventImageAssetBundle = null;

			return;
		}

		if (!m_EventImageAssetBundle.isDone)
		{
			return;
		}

		GameObject go = (GameObject)m_EventImageAssetBundle.Object[0].asset;
		Global.assetBundleManager.Unload(event_load_no);

		UITexture ut = go.GetComponent<UITexture>();
		if (ut != null)
		{
			m_EventImage.mainTexture = ut.mainTexture;
		}
		else
		{
			UISprite us = go.GetComponent<UISprite>();
			if (us != null)
			{
				m_EventImage.mainTexture = us.mainTexture;
			}
			else
			{
				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
				if (sr != null)
				{
					m_EventImage.mainTexture = sr.sprite.texture;
				}
				else
				{
					return;
				}
			}
		}
	}
	/// <summary>
	/// Same steps as ImageUpdate, for the title image and its own handle.
	/// </summary>
	void TitleUpdate()
	{
		if (m_TitleImage.mainTexture != null)
		{
			return;
		}
		if (m_TitleImageAssetBundle == null)
		{
			return;
		}
		if (m_TitleImageAssetBundle.isError)
		{
			PopupError.Open(m_TitleImageAssetBundle, () => 
			{
				LoadTitleImage();
			});
			m_TitleImageAssetBundle = null;
			return;
		}
		if (!m_TitleImageAssetBundle.isDone)
		{
			return;
		}

		GameObject go = (GameObject)m_TitleImageAssetBundle.Object[0].asset;
		Global.assetBundleManager.Unload(title_load_no);
		UITexture ut = go.GetComponent<UITexture>();
		if (ut != null)
		{
			m_TitleImage.mainTexture = ut.mainTexture;
		}
		else
		{
			UISprite us = go.GetComponent<UISprite>();
			if (us != null)
			{
				m_TitleImage.mainTexture = us.mainTexture;
			}
			else
			{
				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
				if (sr != null)
				{
					m_TitleImage.mainTexture = sr.sprite.texture;
				}
				else
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// load is declared before it is assigned so its error callback can call it again for the same
	/// url and pivot.
	/// </summary>
	void CreateLPDeco(string[] deco_urls, Transform[] pivots)
	{
		if (deco_urls == null)
		{
			return;
		}
		if (pivots == null)
		{
			return;
		}
		if (deco_urls.Length != pivots.Length)
		{
			return;
		}

		Action<string, Transform> load = null;
		load = (url, pivot) =>
				{
					AssetBundleObjects asset = null;
					AssetBundleLoadAuto auto = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
					Action<UnityEngine.Object> success_action =
					(asset_value) =>
					{
						// Unity's overloaded comparison makes this null once the node is
						// destroyed, and then the loaded asset is not instantiated.
						if (this != null && this.gameObject != null)
						{
							GameObject setup_obj = (GameObject)Instantiate(asset_value);
							setup_obj.transform.parent = pivot;
							setup_obj.transform.localScale = Vector3.one;
							setup_obj.transform.localPosition = Vector3.zero;
							m_LpDeco.Add(setup_obj);
						}
					};
					Action error_action = delegate()
					{
						if (this.gameObject != null)
						{
							WaitIcon.Stop();
							// asset is read when the error fires, so the popup gets the handle
							// that LoadStart returned.
							PopupError.Open(asset, () => { load(url, pivot); });
						}
					};
					asset = auto.LoadStart(url, success_action, error_action);
				};

		for (int i = 0; i < deco_urls.Length; i++)
		{
			if (deco_urls[i] == null)
			{
				continue;
			}
			if (deco_urls[i] == string.Empty)
			{
				continue;
			}
			if (pivots[i] == null)
			{
				continue;
			}

			load(deco_urls[i], pivots[i]);
		}
	}
	void DestroyLPDeco()
	{
		for (int i = 0; i < m_LpDeco.Count; i++)
		{
			Destroy(m_LpDeco[i]);
		}
		m_LpDeco = new List<GameObject>();
	}

	void Update()
	{
		ImageUpdate();
		TitleUpdate();
	}

	/// <summary>
	/// Requires an open popup, which IsOpenWebView reports.
	/// </summary>
	public void WebViewClose()
	{
		MyWebViewObject.GetComponent<WebViewPopup>().Close();
	}
}
