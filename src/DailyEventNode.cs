/*
 * Shows the daily quest screen: it fetches daily quest data from the server, fills in three quest
 * costs, places decoration prefabs under pivots, and lets the player pick one of three levels with
 * a cursor. Initialize starts everything, and the click handlers only exist once its response has
 * arrived. Confirming compares the chosen quest's cost with the user's hp, then either runs the
 * confirm callback or opens a rest window that leads to the shop. Two images are requested by
 * asset-bundle name, and Update polls each load every frame until a texture can be copied in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo;

public class DailyEventNode : MonoBehaviour {

	/// <summary>
	/// One entry per level, indexed 0 to 2; each receives the matching quest's cost.
	/// </summary>
	[SerializeField] private List<AtlasNumber> m_LP = new List<AtlasNumber>();
	[SerializeField] private GameObject m_PrefabCursor;
	/// <summary>
	/// Paired by index with the decoration URLs; if the counts differ, CreateLPDeco spawns nothing
	/// at all.
	/// </summary>
	[SerializeField] private List<Transform> m_LPDecoPivots = new List<Transform>();
	/// <summary>
	/// Entries 0 to 2 are the level buttons and their transforms double as cursor targets; entry 3
	/// is the confirm button.
	/// </summary>
	[SerializeField] private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();

	/// <summary>
	/// Created only on the first response, so calling Initialize again reuses the same cursor.
	/// </summary>
	private GameObject m_Cursor;
	[SerializeField] private UITexture m_EventImage;
	[SerializeField] private UITexture m_TitleImage;
	/// <summary>
	/// Tracks spawned decorations so the next response can destroy them before spawning new ones.
	/// </summary>
	private List<GameObject> m_LpDeco;
	/// <summary>
	/// Load handle from assetBundleManager, passed to Unload once the event image asset has been
	/// taken.
	/// </summary>
	int event_load_no = Global.LoadInitialValue;
	/// <summary>
	/// Null means no event image load is pending; ImageUpdate polls this and also sets it to null
	/// after an error.
	/// </summary>
	private AssetBundleObjects m_EventImageAssetBundle;
	int title_load_no = Global.LoadInitialValue;
	private AssetBundleObjects m_TitleImageAssetBundle;
	/// <summary>
	/// Level index 0 to 2, used for both quest_data.quest and m_Click.
	/// </summary>
	private int m_SelectGameLevel;
	Action m_ConfineAction = null;							// [menu] 決定.
	Action m_ChangeShop = null;						// [menu] ショップへの導線.


	/// <summary>
	/// get_daily_top is declared as null first so the lambda can pass itself to
	/// PopupError.GetHandler, which lets an error retry the same request. Both callbacks are stored
	/// only inside the response.
	/// </summary>
	public void Initialize(Action confine_action, Action change_shop){
		Action get_daily_top = null;
		get_daily_top = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask( dataContainer.Con.GetDailyQuestTop((res) =>{
				// Takes the first entry of QuestList and its first quest; the code below expects
				// its quest list to hold at least three levels.
				LitJson.CalreTo.QuestDataContainer quest_data = res.QuestList.ToArray()[0].quest[0];
				m_ConfineAction = confine_action;
				m_ChangeShop = change_shop;

				if(m_Cursor == null){
					m_Cursor = (GameObject)Instantiate( m_PrefabCursor );	//生成
					m_Cursor.transform.parent = transform;					//生成したものを子供にする
					m_Cursor.transform.localScale = Vector3.one;			//スケールを等倍に
					m_Cursor.transform.localPosition = Vector3.zero;		//ローカル座標を0に
				}
				m_LP[0].m_Value = quest_data.quest[0].cost;
				m_LP[1].m_Value = quest_data.quest[1].cost;
				m_LP[2].m_Value = quest_data.quest[2].cost;
				// Clearing before creating keeps repeated responses from stacking decorations.
				DestroyLPDeco();
				CreateLPDeco( quest_data.ext_bundle_url, m_LPDecoPivots.ToArray());

				// Restores the level stored in dataContainer, so reopening shows the last choice;
				// the cursor is placed after this.
				m_SelectGameLevel = dataContainer.EventQuestRankSelectId;
				UpdateCursolPos();

				// The level buttons only move the cursor; nothing is chosen until button 3.
				m_Click[ 0 ].m_Action = () => { 
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					m_SelectGameLevel = 0;
					UpdateCursolPos();
				};
				m_Click[ 1 ].m_Action = () => { 
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					m_SelectGameLevel = 1;
					UpdateCursolPos();
				};
				m_Click[ 2 ].m_Action = () => { 
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					m_SelectGameLevel = 2;
					UpdateCursolPos();
				};
				m_Click[ 3 ].m_Action = () => { 
					// Reads m_SelectGameLevel when tapped, so the last level selected is used.
					var mission_data = quest_data.quest[m_SelectGameLevel];
					GoSelectSupporter(mission_data);
				};

				LoadEventImage();
				LoadTitleImage();
			}, PopupError.GetHandler(get_daily_top) ) );
		};
		get_daily_top();
	}

	/// <summary>
	/// Clears the texture first so ImageUpdate's "already set" check lets the new image through;
	/// the bundle name is built from the current event quest's banner_url.
	/// </summary>
	private void LoadEventImage(){
		//画像鯉を消す
		m_EventImage.mainTexture = null;
		
		//次に使う画像をロードもとのファイルはクエスト名のついたサーバー
		string quest_id = dataContainer.getCurrentEventQuest().quest[0].quest[0].banner_url;
		string asset_bundle_dir  = "Event/Image/";
		string asset_bundle_name = "tx_q_image_week" + quest_id;
		
		event_load_no = Global.assetBundleManager.Load( asset_bundle_dir + asset_bundle_name , null , false , false);
		m_EventImageAssetBundle = Global.assetBundleManager.Get(event_load_no);

	}
	
	/// <summary>
	/// Same steps as LoadEventImage, but for the title texture and its own handle.
	/// </summary>
	private void LoadTitleImage(){
		//画像鯉を消す
		m_TitleImage.mainTexture = null;
		
		//次に使う画像をロードもとのファイルはクエスト名のついたサーバー
		string quest_id = dataContainer.getCurrentEventQuest().quest[0].quest[0].banner_url;
		string asset_bundle_dir  = "Event/Title/";
		string asset_bundle_name = "tx_q_title_week" + quest_id;
		
		title_load_no = Global.assetBundleManager.Load( asset_bundle_dir + asset_bundle_name , null , false , false);
		m_TitleImageAssetBundle = Global.assetBundleManager.Get(title_load_no);
		
	}

	//初期化が終わっているかどうか
	public bool IsInitializeEnd(){
		return true;
	}
	
	//クエストを選択した時の動作
	private void GoSelectSupporter(LitJson.CalreTo.DbResQuest mission_data){
		// Example: cost 10 with hp 12 stores the selection ids and runs the confirm action; cost
		// 15 with hp 12 opens RestWindow, whose callback stores only the rank id and then switches
		// to the shop.
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		//クエストを選択してロードか回復薬か
		if(mission_data.cost <= (int)dataContainer.UserBase.hp){
			dataContainer.EventQuestDataSelectId = 0;
			dataContainer.EventQuestRankSelectId = m_SelectGameLevel;
			if(m_ConfineAction != null){
				m_ConfineAction();
			}
		}else{
			RestWindow window = new RestWindow();
			window.Open(() => {
				dataContainer.EventQuestRankSelectId = m_SelectGameLevel;
				if(m_ChangeShop != null){
					m_ChangeShop();
				}
			});
		}
	}

	//---------------------------------
	// SelectedLevelからカーソルの位置設定(内部のみ)
	//---------------------------------
	private void UpdateCursolPos(){
		// Copies the button's localPosition into the cursor, which was parented to this transform.
		m_Cursor.transform.localPosition = m_Click[m_SelectGameLevel].transform.localPosition;
	}

	void Awake() 
	{
		// Created here so that DestroyLPDeco can iterate safely during the first response.
		m_LpDeco = new List<GameObject>();
	}

	/// <summary>
	/// Polled from Update; it returns early while a texture is already set, no load is pending, or
	/// loading is still running. On error it clears the reference so the popup opens once, and the
	/// popup's retry starts a fresh load.
	/// </summary>
	private void ImageUpdate(){
		//すでに画像がセットされているならスルー
		if(m_EventImage.mainTexture != null) return;
		//ロード中ならスルーする(鯉が格納をしたか)
		if(m_EventImageAssetBundle == null) return;
		if(m_EventImageAssetBundle.isError == true) {
			PopupError.Open( m_EventImageAssetBundle, () => {
				LoadEventImage();
			});
			m_EventImageAssetBundle = null;
			return;
		}
		if(m_EventImageAssetBundle.isDone == false) return;

		//assetを取得して展開
		GameObject effect_root = (GameObject) m_EventImageAssetBundle.Object[0].asset;
		
		Global.assetBundleManager.Unload( event_load_no );
		
		// Tries UITexture, then UISprite, then SpriteRenderer; if none of these is found the
		// texture stays null, so the same checks run again next frame.
		UITexture tex = effect_root.GetComponent<UITexture>();
		if(tex != null){
			m_EventImage.mainTexture = tex.mainTexture;
		}else{
			UISprite sprite = effect_root.GetComponent<UISprite>();

			if(sprite != null){
				m_EventImage.mainTexture = sprite.mainTexture;
			}else{
				SpriteRenderer sprite2 = effect_root.GetComponent<SpriteRenderer>();
				if(sprite2 != null){
					m_EventImage.mainTexture = sprite2.sprite.texture;
				}else{
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Mirrors ImageUpdate for the title texture and its own handle.
	/// </summary>
	private void TitleUpdate(){
		//すでに画像がセットされているならスルー
		if(m_TitleImage.mainTexture != null) return;
		//ロード中ならスルーする(鯉が格納をしたか)
		if(m_TitleImageAssetBundle == null) return;
		if(m_TitleImageAssetBundle.isError == true) {
			PopupError.Open( m_TitleImageAssetBundle, () => {
				LoadTitleImage();
			});
			m_TitleImageAssetBundle = null;
			return;
		}
		if(m_TitleImageAssetBundle.isDone == false) return;
		
		//assetを取得して展開
		GameObject effect_root = (GameObject) m_TitleImageAssetBundle.Object[0].asset;
		
		Global.assetBundleManager.Unload( title_load_no );
		
		UITexture tex = effect_root.GetComponent<UITexture>();
		if(tex != null){
			m_TitleImage.mainTexture = tex.mainTexture;
		}else{
			UISprite sprite = effect_root.GetComponent<UISprite>();
			
			if(sprite != null){
				m_TitleImage.mainTexture = sprite.mainTexture;
			}else{
				SpriteRenderer sprite2 = effect_root.GetComponent<SpriteRenderer>();
				if(sprite2 != null){
					m_TitleImage.mainTexture = sprite2.sprite.texture;
				}else{
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// URL i is loaded under pivot i; a null or empty URL or a null pivot skips only that slot.
	/// </summary>
	private void CreateLPDeco(string[] deco_urls , Transform[] pivots){
		if(deco_urls == null) return;
		if(pivots == null) return;
		if(deco_urls.Length != pivots.Length) return;

		// Declared as null first so the error retry can call load again with the same URL and
		// pivot.
		Action< string, Transform > load = null;
		load = ( url, pivot ) => {
			// Assigned only when LoadStart returns; the error lambda reads AB at call time.
			AssetBundleObjects AB = null;
			AssetBundleLoadAuto asset_load = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
			Action<UnityEngine.Object> asset_set = (asset) =>{
				// Guards against the callback arriving after this component has been destroyed.
				if( this != null && gameObject != null ) {
					GameObject effect_root = (GameObject)Instantiate( asset );
					effect_root.transform.parent = pivot;
					effect_root.transform.localScale = Vector3.one;
					effect_root.transform.localPosition = Vector3.zero;
					
					m_LpDeco.Add( effect_root );
				}
			};
			Action load_error = () => {
				if( gameObject != null ) {
					// Stops the wait icon before the error popup; retrying creates a new loader
					// instance.
					WaitIcon.Stop();
					PopupError.Open( AB, () => {
						load( url, pivot );
					});
				}
			};
			AB = asset_load.LoadStart( url, asset_set ,load_error, false );
		};

		for(int i = 0; i < deco_urls.Length;i++){
			if(deco_urls[i] == null) continue;
			if(deco_urls[i] == string.Empty) continue;
			if(pivots[i] == null) continue;

			load(deco_urls[i], pivots[i]);
		}
	}


	/// <summary>
	/// Destroys every spawned decoration and then replaces the list.
	/// </summary>
	private void DestroyLPDeco(){
		for(int i = 0; i < m_LpDeco.Count;i++){
			Destroy(m_LpDeco[i]);
		}
		m_LpDeco = new List<GameObject>();
	}

	/// <summary>
	/// Polls both image loads every frame.
	/// </summary>
	void Update()
	{
		ImageUpdate();
		TitleUpdate();
	}
}
