/*
 * Fills in one page of an event quest listing and lets the player pick a difficulty and a quest.
 * Awake indexes child labels, sprites and number widgets by GameObject name. Initialize stores the
 * event data and starts loading the stage-name texture from an asset bundle, and IsInitialize
 * reports when that load is finished. Begin must be called afterwards: it builds the icons, fills
 * in the text, clear marks and LP costs, and wires the six click handlers. Choosing a quest writes
 * the selection into dataContainer, then either continues through a callback or, when LP is too
 * low, starts a jewel-based LP recovery flow.
 */
using UnityEngine;

using System.Collections.Generic;

using System;

using CalreTo.SummonRoad;

public class QuestStoryMissionPage2 : MonoBehaviour
{
	/// <summary>
	/// Begin clones this prefab into each of the first three item rows and keeps the clones in
	/// m_ClearIcon.
	/// </summary>
	[SerializeField]
	private Animator m_PrefabClearIcon = null;

	[SerializeField]
	private Animator m_PrefabCompleteIcon = null;

	[SerializeField]
	private List<UISprite> m_NewIcon = new List<UISprite>();

	/// <summary>
	/// Begin tops these lists up to three entries, so index i belongs to m_Items[i].
	/// </summary>
	private List<Animator> m_ClearIcon = new List<Animator>();
	private List<Animator> m_CompleteIcon = new List<Animator>();

	[SerializeField]
	private List<GameObject> m_Items = new List<GameObject>();

	/// <summary>
	/// Decoration instances created by LoadLPInfo. DestroyLPInfo destroys them and replaces the
	/// list on each reload.
	/// </summary>
	private List<GameObject> m_LPDecoObjects;

	/// <summary>
	/// Pivot i shows the decoration from ext_bundle_url[i] of the first quest. A pivot with no URL
	/// stays hidden.
	/// </summary>
	[SerializeField]
	private List<Transform> m_DecorationPivot = new List<Transform>();

	/// <summary>
	/// Begin assigns six handlers: entries 0 to 2 pick Easy, Normal or Hard, and entries 3 to 5
	/// start quest 0, 1 or 2.
	/// </summary>
	[SerializeField]
	private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();

	[SerializeField]
	private GameObject m_PrefabCursor = null;
	GameObject m_Cursor;

	/// <summary>
	/// Added to dataContainer.EventQuestSelectId to pick the stage-number sprite. The sum wraps
	/// around the Storylist length.
	/// </summary>
	public int Index = 0;

	[SerializeField]
	private Transform m_LevelPivot;

	[SerializeField]
	private UISprite m_AreaElement;

	[SerializeField]
	private UITexture m_StageName;

	/// <summary>
	/// An empty value means no stage-name texture is pending, and IsInitialize then reports ready.
	/// </summary>
	string m_BundlePath = string.Empty;

	// Use this for initialization.
	void Awake ()
	{
		// Lookups key on child GameObject names. When two children share a name, the first one
		// found is kept and the rest are skipped, so the string keys used in Begin must match
		// unique child names.
		m_LPs = new Dictionary<string, AtlasNumber> ();
		AtlasNumber[] lps_arrays = gameObject.GetComponentsInChildren<AtlasNumber> ();
		for (int i = 0; i < lps_arrays.Length; i++) {
			string key = lps_arrays [i].name;
			if (m_LPs.ContainsKey (key)) {
				continue;
			}

			m_LPs.Add (key, lps_arrays [i]);
		}

		m_Labels = new Dictionary<string, UILabel> ();
		UILabel[] labels_arrays = gameObject.GetComponentsInChildren<UILabel> ();
		for (int i = 0; i < labels_arrays.Length; i++) {
			string key = labels_arrays [i].name;
			if (m_Labels.ContainsKey (key)) {
				continue;
			}

			m_Labels.Add (key, labels_arrays [i]);
		}

		m_Sprites = new Dictionary<string, UISprite> ();
		UISprite[] sprites_array = gameObject.GetComponentsInChildren<UISprite> ();
		for (int i = 0; i < sprites_array.Length; i++) {
			string key = sprites_array [i].name;
			if (m_Sprites.ContainsKey (key)) {
				continue;
			}

			m_Sprites.Add (key, sprites_array [i]);
		}

		// Starts empty so the first DestroyLPInfo call has nothing to destroy.
		m_LPDecoObjects = new List<GameObject> ();
	}

	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, AtlasNumber> m_LPs;

	/// <summary>
	/// Handle of the pending stage-name load. It is passed to PopupError on failure and cleared
	/// when the load completes.
	/// </summary>
	private AssetBundleObjects m_StageNameBundle = null;

	private LitJson.CalreTo.EventQuestContainer m_EventQuestData;

	/// <summary>
	/// 0 is Easy, 1 is Normal, 2 is Hard. The value indexes disp_clear and the level sprite names
	/// used for the cursor.
	/// </summary>
	private int m_SelectGameLevel;
	private Action m_ChangeShop;
	private Action m_ChangeSelectFriend;

	/// <summary>
	/// Returns without storing anything when the data or its eventdata is null. Begin reads
	/// m_EventQuestData, so it relies on an earlier Initialize call that got past these checks.
	/// </summary>
	public void Initialize (LitJson.CalreTo.EventQuestContainer event_quest_data, UIAtlas atlas = null, Action change_shop = null, Action change_select_friend = null)
	{
		if (event_quest_data == null) {
			return;
		}
		//↓は問題ないかナ？一応条件付加
		if (event_quest_data.eventdata == null) {
			return;
		}
		m_ChangeShop = change_shop;
		m_ChangeSelectFriend = change_select_friend;

		m_EventQuestData = event_quest_data;

		LoadImage (event_quest_data.eventdata.title_url);
	}

	/// <summary>
	/// Forwards to the full overload with a null atlas.
	/// </summary>
	public void Initialize (LitJson.CalreTo.EventQuestContainer event_quest_data, Action change_shop = null, Action change_select_friend = null)
	{
		Initialize (event_quest_data, null, change_shop, change_select_friend);
	}

	/// <summary>
	/// Returns true when there is nothing to load, and false while a bundle path is set but no
	/// texture has been assigned yet. After a failed load the texture stays null, so this returns
	/// false until a retry succeeds.
	/// </summary>
	public bool IsInitialize ()
	{
		if (m_BundlePath == null || m_BundlePath == string.Empty) {
			return true;
		}

		if (m_StageName.mainTexture == null) {
			return false;
		}

		return true;
	}

	void LoadImage (string file_name)
	{

		// Each call shows the wait icon and instantiates a fresh loader from the prefab.
		WaitIcon.Go (0.8f);
		AssetBundleLoadAuto auto = (AssetBundleLoadAuto)Instantiate (Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

		Action<UnityEngine.Object> success = (asset) =>
		{
			// The callback can arrive after this component has been destroyed. Unity's overloaded
			// equality makes a destroyed object compare equal to null, so this check skips the
			// update in that case.
			if (this != null && gameObject != null) {
				m_StageNameBundle = null;
				GameObject t = (GameObject)asset;
				UITexture texture = t.GetComponent<UITexture> ();
				if (texture != null) {
					m_StageName.mainTexture = texture.mainTexture;
				}
				WaitIcon.Stop ();
			}
		};

		// Hides the wait icon and opens an error popup whose retry button calls LoadImage again
		// with the same stored path.
		Action error = () =>
	{
		if (gameObject != null) {
			WaitIcon.Stop ();
			PopupError.Open (m_StageNameBundle, () =>
			{
				LoadImage (m_BundlePath);
			});
			m_StageNameBundle = null;
		}
	};

		// The path is stored before the early returns. IsInitialize checks it, so an empty name
		// makes the page report ready right away; the later returns clear it for that reason.
		m_BundlePath = file_name;
		if (m_BundlePath == null || m_BundlePath == string.Empty) {
			return;
		}

		// Clearing the texture here makes IsInitialize return false until the new texture arrives.
		m_StageName.mainTexture = null;

		// The load only goes ahead when the current event quest has at least one quest containing
		// at least one inner quest. Otherwise the path is cleared so the page counts as ready.
		LitJson.CalreTo.EventQuestContainer container = dataContainer.getCurrentEventQuest ();
		if (container == null) {
			m_BundlePath = string.Empty;
			return;
		}

		if (container.quest == null || container.quest.Length == 0) {
			m_BundlePath = string.Empty;
			return;
		}

		if (container.quest [0].quest == null || container.quest [0].quest.Length == 0) {
			m_BundlePath = string.Empty;
			return;
		}

		// For example, a title_url of "abc" is loaded from "Event/quest/abc".
		string path = "Event/quest/" + m_BundlePath;
		m_StageNameBundle = auto.LoadStart (path, success, error, false);
	}

	private void DestroyLPInfo ()
	{
		for (int i = 0; i < m_LPDecoObjects.Count; i++) {
			Destroy (m_LPDecoObjects [i]);
		}
		m_LPDecoObjects = new List<GameObject> ();
	}

	/// <summary>
	/// If the first quest has no ext_bundle_url array, this returns before DestroyLPInfo runs, so
	/// decorations from an earlier call stay in place.
	/// </summary>
	private void LoadLPInfo ()
	{
		if (m_EventQuestData.quest [0].ext_bundle_url == null) {
			return;
		}

		DestroyLPInfo ();

		for (int i = 0; i < m_DecorationPivot.Count; i++) {
			// The pivot is captured once per loop iteration, so each callback parents its instance
			// to its own pivot. Every pivot is hidden first and only shown after its bundle loads.
			GameObject pivot = m_DecorationPivot [i].gameObject;
			pivot.SetActive (false);
			if (i >= m_EventQuestData.quest [0].ext_bundle_url.Length) {
				continue;
			}

			string bundle_url = m_EventQuestData.quest [0].ext_bundle_url [i];

			if (bundle_url == null) {
				continue;
			}
			if (bundle_url == string.Empty) {
				continue;
			}

			// load is declared before it is assigned so that the error handler can call it again
			// for a retry. Each retry creates a new loader.
			Action<string> load = null;
			load = (url) =>
			{
				AssetBundleObjects tmp = null;
				AssetBundleLoadAuto auto = (AssetBundleLoadAuto)Instantiate (Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

				Action<UnityEngine.Object> success = (asset) =>
				{
					if (this != null && gameObject != null) {
						// The loaded object is instantiated under the pivot at scale one and local
						// origin.
						GameObject e = (GameObject)GameObject.Instantiate (asset);
						e.transform.parent = pivot.transform;
						e.transform.localScale = Vector3.one;
						e.transform.localPosition = Vector3.zero;
						m_LPDecoObjects.Add (e);
						pivot.gameObject.SetActive (true);
					}
				};

				Action error = () =>
			{
				if (gameObject != null) {
					WaitIcon.Stop ();
					PopupError.Open (tmp, () =>
					{
						load.Invoke (url);
					});
				}
			};
				tmp = auto.LoadStart (url, success, error, false);
			};

			load.Invoke (bundle_url);
		}
	}

	/// <summary>
	/// Requires a successful Initialize call. The icon loops start at the current list count, so
	/// calling Begin again never adds extra icons. m_Items needs at least three entries.
	/// </summary>
	public void Begin ()
	{
		WaitIcon.Stop ();
		//m_Prefab map
		{
			for (int i = m_ClearIcon.Count; i < 3; i++) {
				Animator animator = (Animator)Instantiate (m_PrefabClearIcon);
				animator.transform.parent = m_Items [i].transform;
				animator.transform.localScale = Vector3.one;
				animator.transform.localPosition = new Vector3 (-143.0f, 36.0f);
				m_ClearIcon.Add (animator);
			}

			for (int i = m_CompleteIcon.Count; i < 3; i++) {
				Animator animator = (Animator)Instantiate (m_PrefabCompleteIcon);
				animator.transform.parent = m_Items [i].transform;
				animator.transform.localScale = Vector3.one;
				animator.transform.localPosition = new Vector3 (-112.0f, 36.0f);
				m_CompleteIcon.Add (animator);
			}
		}

		// The cursor is created once and starts on the Easy sprite. GameLevelCursorUpdate moves it
		// afterwards.
		if (m_Cursor == null) {
			m_Cursor = (GameObject)Instantiate (m_PrefabCursor);
			m_Cursor.transform.parent = m_LevelPivot;
			m_Cursor.transform.localScale = Vector3.one;
			Vector3 e = m_Sprites["Easy"].transform.localPosition;
			m_Cursor.transform.localPosition = e;
		}

		m_Labels ["QuestName"].text = m_EventQuestData.eventdata.title;
		m_Labels ["QuestInfo"].text = m_EventQuestData.eventdata.summary;

		// The three LP costs come from the first three inner quests of the first quest, one per
		// difficulty, so that quest needs at least three inner quests.
		if (m_EventQuestData.quest [0] != null && m_EventQuestData.quest [0].quest [0] != null) {
			m_LPs ["EasyLPValue"].m_Value = m_EventQuestData.quest [0].quest [0].cost;
			m_LPs ["NormalLPValue"].m_Value = m_EventQuestData.quest [0].quest [1].cost;
			m_LPs ["HardLPValue"].m_Value = m_EventQuestData.quest [0].quest [2].cost;
		}

		//クエストの数だけ初期設定する
		int quest_length = m_EventQuestData.quest.Length;
		// Rows are laid out starting from the highest quest index, with each lower row placed 92
		// units further down. With three quests, row 2 sits at 0, row 1 at -92 and row 0 at -184;
		// with one quest, row 0 sits at 0.
		float y = 0.0f;
		if (m_EventQuestData.quest.Length > 2) {
			m_Items [2].SetActive (true);
			m_Labels ["Quest3Name"].text = m_EventQuestData.quest [2].name;

			if (m_EventQuestData.quest [2].info != null && m_EventQuestData.quest [2].info != string.Empty) {
				m_Labels ["Quest3Info"].enabled = true;
				m_Labels ["Quest3Info"].text = m_EventQuestData.quest [2].info;
			} else {
				m_Labels ["Quest3Info"].enabled = false;
			}

			m_Items [2].transform.localPosition = new Vector3 (0.0f, y, 0.0f);
			y -= 92.0f;
		} else {
			m_Items [2].SetActive (false);
		}

		if (m_EventQuestData.quest.Length > 1) {
			m_Items [1].SetActive (true);
			m_Labels ["Quest2Name"].text = m_EventQuestData.quest [1].name;

			if (m_EventQuestData.quest [1].info != null && m_EventQuestData.quest [1].info != string.Empty) {
				m_Labels ["Quest2Info"].enabled = true;
				m_Labels ["Quest2Info"].text = m_EventQuestData.quest [1].info;
			} else {
				m_Labels ["Quest2Info"].enabled = false;
			}

			m_Items [1].transform.localPosition = new Vector3 (0.0f, y, 0.0f);
			y -= 92.0f;
		} else {
			m_Items [1].SetActive (false);
		}

		if (m_EventQuestData.quest.Length > 0) {
			m_Items [0].SetActive (true);
			m_Labels ["Quest1Name"].text = m_EventQuestData.quest [0].name;

			if (m_EventQuestData.quest [0].info != null && m_EventQuestData.quest [0].info != string.Empty) {
				m_Labels ["Quest1Info"].enabled = true;
				m_Labels ["Quest1Info"].text = m_EventQuestData.quest [0].info;
			} else {
				m_Labels ["Quest1Info"].enabled = false;
			}

			m_Items [0].transform.localPosition = new Vector3 (0.0f, y, 0.0f);
			y -= 92.0f;
		} else {
			m_Items [0].SetActive (false);
		}

		//総割り出し
		int percent = 0;
		{
			int elementsCount = 0;
			// The divisor is fixed at 9 and the division is on integers. For example, 4 set flags
			// give 4 * 100 / 9 = 44, and 9 set flags give 100.
			int elementsTotalCount = 9;

			for (int i = 0; i < m_EventQuestData.quest.Length; i++) {
				for (int j = 0; j < m_EventQuestData.quest [i].disp_clear.Length; j++) {
					if (m_EventQuestData.quest [i].disp_clear [j] == true) {
						elementsCount++;
					}
				}
			}

			percent = elementsCount * 100 / elementsTotalCount;
		}

		m_Labels ["Prise"].text = m_EventQuestData.eventdata.reward;
		m_Labels ["Percent"].text = percent.ToString () + "%";
		//エリア属性の設定
		{
			m_AreaElement.spriteName = MyPageData.GetAreaElementIconName (m_EventQuestData.eventdata.element);
		}
		//クリアしているかどうか
		for (int i = 0; i < quest_length; i++) {
			LitJson.CalreTo.QuestDataContainer bigQuest = m_EventQuestData.quest [i];

			for (int j = 0; j < bigQuest.disp_clear.Length; j++) {
				// For example, i = 1 and j = 2 give the key "Q2L3". A sprite with that name must
				// exist.
				string key = "Q" + (i + 1).ToString () + "L" + (j + 1).ToString ();
				if (bigQuest.disp_clear [j] == true) {
					m_Sprites [key].gameObject.SetActive (true);
				} else {
					m_Sprites [key].gameObject.SetActive (false);
				}
			}
		}

		//イベントNoの設定
		int storyNo = (dataContainer.EventQuestSelectId + Index) % dataContainer.Storylist.Length;
		m_Sprites ["StageNo"].spriteName = "tx_q_event_stage" + (storyNo + 1).ToString ();
		m_Sprites ["StageNo"].MakePixelPerfect ();
		//Map
		UpdateMissionState ();

		//ゲームレベルの設定
		SetGameLevel ();

		// Assigning the handlers replaces any earlier ones, so calling Begin again does not stack
		// them. Handlers 0 to 2 refresh both the icons and the cursor, because the clear state
		// depends on the selected level.
		m_Click [0].m_Action = () =>
		{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			m_SelectGameLevel = 0;
			UpdateMissionState ();
			GameLevelCursorUpdate ();
		};

		m_Click [1].m_Action = () =>
		{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			m_SelectGameLevel = 1;
			UpdateMissionState ();
			GameLevelCursorUpdate ();
		};

		m_Click [2].m_Action = () =>
		{
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			m_SelectGameLevel = 2;
			UpdateMissionState ();
			GameLevelCursorUpdate ();
		};

		m_Click [3].m_Action = () =>
		{
			ClickMission (m_EventQuestData, 0);
		};

		m_Click [4].m_Action = () =>
		{
			ClickMission (m_EventQuestData, 1);
		};

		m_Click [5].m_Action = () =>
		{
			ClickMission (m_EventQuestData, 2);
		};

		// Decoration loading starts last, after the text and icons have been set.
		LoadLPInfo ();
	}

	/// <summary>
	/// Finds the Storylist entry with a matching questlist_event_id. If none matches,
	/// EventQuestSelectId keeps its previous value. The chosen quest and rank are stored before
	/// getCurrentEventQuestRank resolves the entry whose cost is checked.
	/// </summary>
	void ClickMission (LitJson.CalreTo.EventQuestContainer event_quest_data, int quest_id)
	{
		CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);

		for (int i = 0; i < dataContainer.Storylist.Length; i++) {
			int listid = dataContainer.Storylist [i].eventdata.questlist_event_id;
			int eventid = event_quest_data.eventdata.questlist_event_id;

			if (listid == eventid) {
				dataContainer.EventQuestSelectId = i;
				break;
			}
		}

		dataContainer.EventQuestDataSelectId = quest_id;
		dataContainer.EventQuestRankSelectId = m_SelectGameLevel;
		dataContainer.CurrentEventQuest = dataContainer.Storylist [dataContainer.EventQuestSelectId];

		LitJson.CalreTo.DbResQuest quest = dataContainer.getCurrentEventQuestRank ();

		// A cost equal to the current hp is enough to proceed.
		if (quest.cost <= dataContainer.UserBase.hp) {
			if (m_ChangeSelectFriend != null) {
				m_ChangeSelectFriend ();
			}
		} else {
			OpenLPRestWindow ();
		}
	}

	/// <summary>
	/// Shows a confirmation first. Yes leads to check_Juel: with jewels it calls the RestHp
	/// request, and without jewels it offers the shop.
	/// </summary>
	void OpenLPRestWindow ()
	{
		Action get_my_page = () =>
		{
			MyPageConnectAPI.GetMyPage.Request ((GetMyPageResponse getMyPageRes) =>
			{
				WaitIcon.Stop ();
			});
		};

		Action rest_hp = null;
		// rest_hp is assigned after its declaration so that PopupError.GetHandler(rest_hp) can
		// retry the same request.
		rest_hp = () =>
		{
			WaitIcon.Go (0.8f);
			// The request is registered as a task on dataContainer.Cm, and the response handler
			// calls finish on it.
			dataContainer.Cm.setTask (dataContainer.Con.RestHp ((RestHpResponse restHpRes) =>
			{
				Debug.Log ("RestHp Complete.\n");
				dataContainer.Cm.finish ();
				WaitIcon.Stop ();

				// A Rescode of 0 means success. Pressing OK then requests my-page data, and the
				// wait icon stops when that response arrives.
				if (restHpRes.Rescode == 0) {
					PopupMessage.Builder builder = new PopupMessage.Builder ();
					builder.setText ("LPが全回復しました。").
						addButton (PopupButton.typeOk, (PopupMessage x) =>
					{
						x.close ();
						get_my_page ();
					}).open ();
				} else {
					PopupError.GetHandler ();
				}
					
			}, PopupError.GetHandler (rest_hp), () => {}, (float progress) => WaitIcon.Progress(progress)));
		};

		Action change_shop = () =>
		{
			if (m_ChangeShop != null) {
				m_ChangeShop ();
			}
			// Stores the current level, which SetGameLevel reads on the next Begin.
			dataContainer.EventQuestRankSelectId = m_SelectGameLevel;
		};

		Action check_Juel = () =>
		{
			if (dataContainer.UserBase.juel > 0) {
				rest_hp.Invoke ();
			} else {
				String msg = "ジュエルが不足しています。" + "\n" + "ショップでジュエルを購入しますか？";
				PopupMessage.Builder builder = new PopupMessage.Builder ();
				builder.setText (msg).
											addButton(PopupButton.typeOk, (PopupMessage x) => {
					x.close();
					change_shop.Invoke();
				}).open();
			}
		};

		Action action = () =>
		{
			String msg = "LPが不足しています。" + "\n" + "ジュエル1個を消費して" + "\n" + "LPを回復しますか？";
			PopupMessage.Builder builder = new PopupMessage.Builder ();
			builder.setText (msg).
				addButton (PopupButton.typeYes, (PopupMessage x) =>
			{
				x.close ();
				check_Juel.Invoke ();
			}).
				addButton (PopupButton.typeNo, (PopupMessage x) =>
			{
				x.close ();
			}).open ();
		};

		action ();
	}
		

	/// <summary>
	/// An out-of-range stored rank, such as -1 or 3, is reset to 0 before it is used.
	/// </summary>
	private void SetGameLevel ()
	{
		if (dataContainer.EventQuestRankSelectId < 0 || dataContainer.EventQuestRankSelectId >= 3) {
			dataContainer.EventQuestRankSelectId = 0;
		}

		m_SelectGameLevel = dataContainer.EventQuestRankSelectId;

		UpdateMissionState ();
		GameLevelCursorUpdate ();
	}

	private void GameLevelCursorUpdate ()
	{
		string[] txLevelInfo = new string[]{ "Easy", "Normal", "Hard" };
		Vector3 cursorPos = m_Sprites [txLevelInfo [m_SelectGameLevel]].transform.localPosition;
		// The cursor sits 1 unit right of and 2 units below the selected level sprite.
		m_Cursor.transform.localPosition = new Vector3 (cursorPos.x + 1.0f, cursorPos.y - 2.0f, cursorPos.z);
	}

	/// <summary>
	/// For each quest all three icons are hidden first, then at most one is shown, with priority
	/// complete, then clear for the selected level, then new. The icon lists must have an entry for
	/// every quest index.
	/// </summary>
	private void UpdateMissionState ()
	{
		//今が何章かを抜き出して画像に入れていく
		int quest_length = m_EventQuestData.quest.Length;

		for (int i = 0, ie = quest_length; i < ie; i++) {
			bool isNew = m_EventQuestData.quest [i].disp_new;
			bool isClear = false;
			bool isComplete = false;

			if (m_EventQuestData.quest [i].disp_clear [m_SelectGameLevel] == true) {
				isClear = true;
			}

			// isComplete becomes true only when the quest has at least one inner quest and its
			// isClear() returns true.
			for (int j = 0; j < m_EventQuestData.quest [i].quest.Length; j++) {
				if (m_EventQuestData.quest [i].isClear () == true) {
					isComplete = true;
				}
			}

			m_CompleteIcon [i].gameObject.SetActive (false);
			m_ClearIcon [i].gameObject.SetActive (false);
			m_NewIcon [i].gameObject.SetActive (false);

			if (isComplete == true) {
				//Complete
				m_CompleteIcon [i].gameObject.SetActive (true);
				m_CompleteIcon [i].Play ("quest_complete");
			} else if (isClear) {
				//ClearIcon
				m_ClearIcon [i].gameObject.SetActive (true);
				m_ClearIcon [i].Play ("ani_quest_clear");
			} else if (isNew) {
				//NewIcon
				m_NewIcon [i].gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Assigns the atlas to each listed sprite that exists. Names missing from m_Sprites are
	/// skipped.
	/// </summary>
	public void SetAtlas (UIAtlas atlas)
	{
		string[] txNames = new string[]{ "Easy", "Normal", "Hard",
			"Info", "Quest1", "Quest2", "Quest3", "StageNo"
		};

		for (int i = 0; i < txNames.Length; i++) {
			if (m_Sprites.ContainsKey(txNames[i]) == false) {
				continue;
			}

			m_Sprites [txNames [i]].atlas = atlas;
		}
	}
}
