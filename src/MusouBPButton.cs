/*
 * Shows a BP counter on the quest screen: five BP icons plus an extra icon, a countdown to the
 * next BP, and either a free-recovery badge or a countdown to the next free recovery. Awake
 * collects the child sprites, labels and click handlers into name-keyed dictionaries and creates
 * the MusouBPManager that holds the data. Set hands that manager the container and a time, and
 * Update then calls UpdateView every frame, which asks the manager for fresh values and redraws.
 * Icons that turn on are animated one after another with iTween, and m_BPUpdateAction runs after
 * each BP redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;

//=////////////////////////////////////////////////////
/// <summary>
/// BPボタン.
/// </summary>
public class MusouBPButton : MonoBehaviour {

	//プレハブパス.
	public const string PrefabPath = "Prefabs/MyPage/Quest/MusouBPButton";

	/// <summary>
	/// These are indexed directly, as in m_Sprites["BPInfoFrame"], so a missing key throws
	/// KeyNotFoundException; only the icon lookups use TryGetValue.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, UILabel> m_Labels;

	//表示情報.
	private MusouInfoContainer m_NowParam;
	/// <summary>
	/// Reads straight through to the manager, so it reflects whatever SetParam last stored;
	/// assigning to it has no effect.
	/// </summary>
	public MusouInfoContainer Param { get { return m_BPManager.Param; } private set {} }
	//BP管理用.
	private MusouBPManager m_BPManager;

	/// <summary>
	/// Invoked at the end of every UpdateBP, and Update reaches UpdateBP each frame, so this fires
	/// once per frame.
	/// </summary>
	public System.Action  m_BPUpdateAction;

	//==================================================
	// PUBLIC.
	//==================================================
	/// <summary>
	/// インスタンス作成.
	/// </summary>
    /// <param name="parent"></param>
	public static MusouBPButton GetInstance( Transform parent = null ) {
		// Loads the prefab from Resources and clones it; with a parent, the clone is re-parented
		// and its local position and scale are reset so it sits at the parent's origin at unit
		// size.
		MusouBPButton prefab = Resources.Load<MusouBPButton>( PrefabPath );
        MusouBPButton instance = GameObject.Instantiate( prefab ) as MusouBPButton;
        if( parent != null ) {
            instance.transform.parent = parent;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
        }

        return instance;
	}

	/// <summary>
	/// スプライト設定.
	/// </summary>
	public void Set(MusouInfoContainer info_param, UIAtlas atlas, float last_get_time) {
		// Needs the manager created in Awake; Instantiate runs Awake on an active prefab, so
		// calling Set right after GetInstance works.
		m_BPManager.SetParam( info_param, last_get_time );
		//スプライト設定.
       SetAtlas( atlas );
    }
	/// <summary>
	/// These layout helpers only move existing child sprites; visibility is still decided every
	/// frame by UpdateBP and UpdateFreeRest.
	/// </summary>
	public void BPFreeRestPosScale(Vector3 pos, Vector3 scale){
		m_Sprites["BPFreeRest"].transform.localPosition = pos;
		m_Sprites["BPFreeRest"].transform.localScale = scale;
	}
	
	public void NextFreeFramePosScale(Vector3 pos){
		m_Sprites["NextFreeFrame"].transform.localPosition = pos;
	}
	
	public void InfoFramePos(Vector3 pos){
		m_Sprites["BPInfoFrame"].transform.localPosition = pos;
	}

	/// <summary>
	/// アトラスの設定.
	/// </summary>
	public void SetAtlas( UIAtlas atlas ) {
		// A null atlas is ignored, and sprites that already have an atlas keep it, so only
		// children left without one receive this atlas.
		if( atlas == null ) { return; }

		foreach( UISprite item in m_Sprites.Values ) {
			if( item.atlas != null ) { continue; }
			item.atlas = atlas;
		}
	}

	/// <summary>
	/// クリックイベントの設定しちゃうよ.
	/// </summary>
	public void SetClick(System.Action click){
		// A null click leaves any earlier action in place; the handler is looked up under this
		// GameObject's own name, and if nothing is stored under that key nothing is assigned.
		if( click == null ) { return; }

		OnClickCallAction action = null;
        if( m_Clicks.TryGetValue( this.gameObject.name, out action ) ) {
            action.m_Action = click;
        }
	}

	/// <summary>
	/// 表示更新.
	/// </summary>
	public void UpdateView( bool update_check = true ) {
		//マスタデータ取れているかのチェック.
		bool success = m_BPManager.UpdateMusouInfo( out m_NowParam, update_check );
		// The early return happens only when update_check is false and the manager reports
		// failure; with update_check true, which Update always passes, both redraws run even when
		// success is false.
		if( success == false && update_check == false ){
			return;
		}

		//BP表示の更新.
		UpdateBP();
		//無料回復データはm_BPManagerから取ってくる.
		UpdateFreeRest();
	}

	/// <summary>
	/// BP表示更新.
	/// </summary>
	private void UpdateBP(){
		//残りBP数.
		long rest_bp = 0;

		// The countdown shows only below max_bp. It is hidden at max and shown again once bp
		// drops below it.
		if(m_BPManager.Param.bp != m_BPManager.Param.max_bp){
			rest_bp = m_BPManager.GetBPRestTime();
			m_Labels["BPLabel"].text = GetLimitStr( rest_bp );
			m_Sprites["BPInfoFrame"].enabled = true;
			m_Labels["BPLabel"].enabled = true;
		}else{
			//BP最大なので非表示.
			m_Sprites["BPInfoFrame"].enabled = false;
			m_Labels["BPLabel"].enabled = false;
		}

		// delay grows by kDelay for each icon that starts animating in this call, so icons turning
		// on together punch in sequence: if bp rises from 2 to 4, BPIcon2 starts at 0 s and
		// BPIcon3 at 0.2 s, and BPIcon5 continues the same sequence.
		float delay = 0.0f;
		for( int i = 0;i < 5;i++ ){
			string bp_icon_name = "BPIcon"+ i.ToString();
			UISprite icon = null;
			if( m_Sprites.TryGetValue( bp_icon_name, out icon ) == false ){
				continue;
			}

			//BPの数が見た目と同じならスルー.
			if( i < m_BPManager.Param.bp ){
				//違ったらそのアイコンを切り替える.
				if( icon.spriteName != "tx_e_challenge_bp_on" ){
					//PunchAnim中にアイコン変更が呼ばれたらダメ.
					iTween iTween_Comp = icon.GetComponent<iTween>();
					// Because the sprite stays off during the tween's delay, the next frame would
					// see it unchanged again; skipping icons that already carry an enabled iTween
					// stops a second punch from stacking on the same icon.
					if( iTween_Comp == null || iTween_Comp.enabled == false ){
						//1つずつ動かす.
						PunchAnim( icon.gameObject, delay );
						delay += kDelay;
					}
				}
			}else{
				//Param.bpの方が減ったので...
				icon.spriteName = "tx_e_challenge_bp_off";
			}
		}

		//BP_MAXアイコンが表示されるか.
		UISprite icon_max = null;
		// BPIcon5 appears only when bp equals 6 exactly, and BPIconActive enables it when its
		// tween starts; for any other bp it is hidden immediately.
		if( m_Sprites.TryGetValue( "BPIcon5", out icon_max ) ) {
			if( m_BPManager.Param.bp == 6 ){
				//移行前に非表示だったら遷移後に表示.
				if( icon_max.enabled == false ){
					iTween iTween_Comp = icon_max.GetComponent<iTween>();
					if( iTween_Comp == null || iTween_Comp.enabled == false ){
						PunchAnim( icon_max.gameObject, delay );
						delay += kDelay;
					}
				}
			}else{
				icon_max.enabled = false;
			}
		}

		if( m_BPUpdateAction != null ) {
			m_BPUpdateAction();
		}
	}

	//アイコンアクティブにする.
	private void BPIconActive( string obj_name ) {
		UISprite icon = null;
		if( m_Sprites.TryGetValue( obj_name, out icon ) == false ) {
			return;
		}

		if( "BPIcon5" == obj_name ) {
			icon.enabled = true;
		} else {
			icon.spriteName = "tx_e_challenge_bp_on";
		}
	}


	private const float kDelay = 0.2f;
	//iTweenで拡縮.
	private void PunchAnim( GameObject obj, float delay ) {
		// Punches the scale by 1.2 for 0.4 s after delay seconds; onstart targets this component's
		// GameObject, not obj, which is why obj's name is passed as the parameter.
		Hashtable hash = new Hashtable();
		hash.Add( "amount", Vector3.one * 1.2f );
		hash.Add( "time", 0.4f );
		hash.Add( "delay", delay );
		hash.Add( "onstart", "BPIconActive" );//iTweenのカラクリでアニメーションが始まる頃にアクティブにしとく.
		hash.Add( "onstarttarget", gameObject );
		hash.Add( "onstartparams", obj.name );

		iTween.PunchScale( obj, hash );
	}

	/// <summary>
	/// 無料回復表示.
	/// </summary>
	private void UpdateFreeRest(){
		//無料回復あるかないかで表示/非表示.
		if( m_BPManager.Param.num_free_rest > 0 ){
			// With at least one free recovery in stock, the badge shows and the countdown frame
			// and label hide; at zero or below, the countdown shows and its text is refreshed.
			m_Sprites["BPFreeRest"].enabled = true;
			m_Sprites["NextFreeFrame"].enabled = false;
			m_Labels["NextFreeRestTime"].enabled = false;
		}else{
			//次の無料回復時間の表示するほうを直す.
			m_Sprites["BPFreeRest"].enabled = false;
			m_Sprites["NextFreeFrame"].enabled = true;
			m_Labels["NextFreeRestTime"].enabled = true;
			//次の無料回復時間の表示更新.
			UpdateNextFreeRestTime();
		}
	}

	/// <summary>
	/// 次の無料回復表示.
	/// </summary>
	private void UpdateNextFreeRestTime(){
		long rest_time = m_BPManager.GetFreeRestTime();
		m_Labels["NextFreeRestTime"].text = "次の無料回復まで" + GetLimitStr( rest_time );
	}

	/// <summary>
	/// 残り時間の文字列取得.
	/// </summary>
	/// <returns>残り時間の文字列.</returns>
	/// <param name="second">残り時間の秒数</param>
	private string GetLimitStr( long second ) {
		//秒数から時間を算出.
		System.TimeSpan ts = new System.TimeSpan( 0, 0, (int)second );
		//日付、時間その他の文字列を繋げる文字列.
		string build_str = string.Empty;
	
		// Only the two largest units are shown, chosen by the first non-zero field: 90061 s gives
		// "1日1時間", 3725 s gives "1時間2分" and 45 s gives "45秒". A negative count falls through to
		// the last branch and prints negative seconds.
		if( ts.Days > 0 ) {
			//〇日 時間.
			build_str += ts.Days.ToString() + "日";
			build_str += ts.Hours.ToString() + "時間";
		} else if( ts.Hours > 0 ) {
			//〇時間 分.
			build_str += ts.Hours.ToString() + "時間";
			build_str += ts.Minutes.ToString() + "分";
		} else if( ts.Minutes > 0 ) {
			//〇分 秒.
			build_str += ts.Minutes.ToString() + "分";
			build_str += ts.Seconds.ToString() + "秒";
		} else {
			//〇秒.
			build_str += ts.Seconds.ToString() + "秒";
		}

		return build_str;
	}

	/// <summary>
	/// 起きてからすぐ.
	/// </summary>
	private void Awake() {
		// Builds the lookup tables and the manager; Set, SetClick and every redraw depend on them.
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>( gameObject );
        m_Sprites = MyPageUtility.ListupComponent<UISprite>( gameObject );
        m_Labels = MyPageUtility.ListupComponent<UILabel>( gameObject );
		
		m_BPManager = new MusouBPManager();
    }

	/// <summary>
	/// 毎フレーム.
	/// </summary>
    private void Update() {
		// Redraws every frame with update_check true, so the countdown labels advance as the
		// manager's remaining times fall.
		UpdateView( true );
    }
}
