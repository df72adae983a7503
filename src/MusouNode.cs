/*
 * Displays one BP-earning quest node: a frame sprite chosen by the quest's type, a bonus icon,
 * stage, ranking and kill-count labels, and a click action. GetInstantiate clones the prefab,
 * Awake indexes its child sprites and labels, and one of the two Set methods fills them from a
 * MusouQuestContainer. SetDLLL also sizes the frame and collider to the sprite and moves children
 * for types 1 and 2.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;

public class MusouNode : MonoBehaviour {

	//プレハブのパス.
	public const string PrefabPath = "Prefabs/MyPage/Quest/MusouNode";

	//国宝BP獲得可能ノードのプレハブを生成し,返す.
	public static MusouNode GetInstantiate(Transform parent = null) {
		// Returns null when the prefab can't be loaded or the clone isn't a MusouNode, so callers
		// must check the result.
		MusouNode load = Resources.Load<MusouNode>( PrefabPath );
		if( load == null ) {
			return null;
		}

		MusouNode obj = GameObject.Instantiate( load ) as MusouNode;
		if( obj == null ) {
			return null;
		}

		if( parent != null ) {
			//親を持たせる.
			obj.transform.parent = parent;
			//親に合わせた写像にする.
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
		}

		return obj;
	}

	//アトラスのキャッシュ.
	private UIAtlas m_Atlas;

	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, UILabel> m_Labels;
	private OnClickCallAction m_Click;

	/// <summary>
	/// 国宝BP獲得可能ノードのセットですぉ.
	/// </summary>
	/// <param name="atlas">読み込んだアトラス.</param>
	/// <param name="musou_quest">ノードにセットする国宝BP獲得可能ノードの情報.</param>
	/// <param name="click">ノードへのイベント登録.</param>
	public void Set( UIAtlas atlas, MusouQuestContainer musou_quest, System.Action click = null ) {
		// The atlas is cached before the null check, so even a null quest replaces the stored
		// atlas while leaving the display untouched.
		m_Atlas = atlas;

		if( musou_quest == null ) {
			return;
		}

		//スプライト.
		string frame_name = "tx_e_challenge_board" + musou_quest.musou_type;
		// The frame sprite name is the base name with musou_type appended; for example, type 2
		// gives "tx_e_challenge_board2".
		MyPageUtility.SetDictionarySprite( m_Sprites, "Frame", m_Atlas, frame_name );

		//ボーナスアイコンの表示.
		UISprite icon = null;
		if( m_Sprites.TryGetValue( "BonusIcon", out icon ) ) {
			icon.atlas = m_Atlas;
			// Shown only for a positive bonus_num; zero or a negative value hides it.
			icon.enabled = ( 0 < musou_quest.bonus_num );
		}

		string stage = "ステージ" + musou_quest.stage;
		MyPageUtility.SetDictionaryLabel( m_Labels, "StageName", stage );

		//順位.
		string ranking = musou_quest.ranking + "位";
		MyPageUtility.SetDictionaryLabel( m_Labels, "RankingValue", ranking );

		//討伐数.
		string destroy = musou_quest.kill_count + "体";
		// The kill count gets the 体 suffix; afterwards the click action is overwritten, and the
		// default null clears any earlier one.
		MyPageUtility.SetDictionaryLabel( m_Labels, "DefetedValue", destroy );

		//クリック登録.
		m_Click.m_Action = click;
	}

	//国宝BP獲得可能ノードのセットですぉ.
	public void SetDLLL( UIAtlas atlas, MusouQuestContainer musou_quest, System.Action click = null ) {
		m_Atlas = atlas;

		if( musou_quest == null ) {
			return;
		}
		
		//スプライト.
		string frame_name = "tx_e_challenge_board" + musou_quest.musou_type;
		MyPageUtility.SetDictionarySprite( m_Sprites, "Frame", m_Atlas, frame_name );
		// The frame is made pixel-perfect first so its localSize matches the sprite just assigned.
		// The BoxCollider then takes that size, with z set to 0 by the Vector2-to-Vector3
		// conversion, so the clickable area follows the frame.
		transform.FindChild("Frame").gameObject.GetComponent<UISprite>().MakePixelPerfect();
		gameObject.GetComponent<BoxCollider>().size = transform.FindChild("Frame").gameObject.GetComponent<UISprite>().localSize;
		
		//ボーナスアイコンの表示.
		UISprite icon = null;
		if( m_Sprites.TryGetValue( "BonusIcon", out icon ) ) {
			icon.atlas = m_Atlas;
			icon.enabled = ( 0 < musou_quest.bonus_num );
		}

		// Only types 1 and 2 move children, and positions are never reset, so a node reused after
		// a type-1 call keeps the moved layout for other types.
		if(musou_quest.musou_type == 1) {
			//リソース画像が縦長→
			transform.FindChild("Frame/BonusIcon").localPosition = new Vector3(149, 70, 0);
			transform.FindChild("Frame/StageName").localPosition = new Vector3(130, -95, 0);
			transform.FindChild("Frame/RankingValue").localPosition = new Vector3(-85, -60, 0);
			transform.FindChild("Frame/DefetedValue").localPosition = new Vector3(-85, -84, 0);
		} else if(musou_quest.musou_type == 2) {
			//リソース画像が横長→
			transform.FindChild("Frame/BonusIcon").localPosition = new Vector3(149, 34, 0);
		}

		string stage = "ステージ" + musou_quest.stage;
		MyPageUtility.SetDictionaryLabel( m_Labels, "StageName", stage );
		
		//順位.
		string ranking = musou_quest.ranking + "位";
		MyPageUtility.SetDictionaryLabel( m_Labels, "RankingValue", ranking );
		
		//討伐数.
		string destroy = musou_quest.kill_count + "体";
		MyPageUtility.SetDictionaryLabel( m_Labels, "DefetedValue", destroy );
		
		//クリック登録.
		m_Click.m_Action = click;
	}

	/// <summary>
	/// Must run before either Set method, since both use m_Sprites, m_Labels and m_Click, which are
	/// filled only here.
	/// </summary>
	void Awake() {
		m_Sprites = MyPageUtility.ListupComponent<UISprite>( gameObject );
		m_Labels = MyPageUtility.ListupComponent<UILabel>( gameObject );
		m_Click = GetComponent<OnClickCallAction>();
	}
}
