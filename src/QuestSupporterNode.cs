/*
 * Fills one supporter row of the quest supporter list from server data and a Param bundle. Awake
 * indexes the node's child labels and sprites by string key, and GetInstance creates a node from
 * its prefab before the caller invokes Set for a row. Set runs CommonInit for the face icon and
 * base stats, then picks friend or non-friend styling from Param.m_Type and wires the row tap to
 * Param.m_NodeClick. It ends with SetAddParams, which overwrites stat labels with bonus-adjusted
 * values and spawns up/down arrows. ActiveViewParam and ActiveViewSkill switch between the two
 * sub-views.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// サポーターノード
/// </summary>
public class QuestSupporterNode : MonoBehaviour
{
	/// <summary>
	/// Created by the first CommonInit under m_Frame and reused by every later Set.
	/// </summary>
	FaceIcon m_FaceIcon = null;

	/// <summary>
	/// Filled in Awake; every key used below must exist among the children, or the dictionary
	/// indexer throws KeyNotFoundException.
	/// </summary>
	Dictionary<string, UILabel> m_Labels;
	Dictionary<string, UISprite> m_Sprites;

	[SerializeField]
	Transform m_ViewParam = null;
	[SerializeField]
	Transform m_ViewSkill = null;

	[SerializeField]
	OnClickCallAction m_Collider;

	[SerializeField]
	Transform m_Frame;

	/// <summary>
	/// Arrow effects created by the last SetAddParams, one slot per stat; destroyed and replaced on
	/// each call so repeated Set calls do not stack arrows.
	/// </summary>
	GameObject[] m_UpDownIcon = null;

	GameObject m_NPCBanner;

	/// <summary>
	/// パラメーターパーツを有効にします。
	/// </summary>
	public void ActiveViewParam()
	{
		m_ViewParam.gameObject.SetActive( true );
		m_ViewSkill.gameObject.SetActive( false );
	}

	/// <summary>
	/// スキルパーツを有効にします。
	/// </summary>
	public void ActiveViewSkill()
	{
		m_ViewParam.gameObject.SetActive( false );
		m_ViewSkill.gameObject.SetActive( true );
	}

	/// <summary>
	/// 初期化。
	/// </summary>
	/// <param name="support_data"></param>
	/// <param name="param"></param>
	public void Set( LitJson.CalreTo.SupportUserListContainer support_data, Param param )
	{
		CommonInit( support_data , param.m_FaceClick );

		// Any nonzero m_Type counts as a friend-type supporter; the value also picks the banner
		// prefab, e.g. m_Type 2 loads Quest/Supporter/SupporterPickUp2.
		bool isFriend = param.m_Type != 0;	// フレンドかどうか

		m_Sprites[ "Frame" ].spriteName = (isFriend == false ? "tx_c_frame3" : "tx_c_frame3_2");

		Color MyCOlor		= Color.white;
		Color FriendColor	= new Color32( 255 , 240 , 0      , 255 );

		m_Labels[ "NameValue" ].color = (isFriend == false ? MyCOlor : FriendColor);

		// Once a banner exists it is only toggled, so a reused node switching to a non-friend row
		// hides it rather than destroying it.
		if( m_NPCBanner != null )
		{
			m_NPCBanner.SetActive( isFriend );
		}
		else
		if( isFriend == true )
		{
			string path = "Quest/Supporter/SupporterPickUp" + param.m_Type;

			LoadBanner( path );
			
		}

		m_Sprites[ "LastLogin" ].gameObject.SetActive( isFriend == false );
		m_Sprites[ "DayTime"   ].gameObject.SetActive( isFriend == false );

		// Skill text keys off the server's is_friend flag, which is separate from Param.m_Type;
		// only is_friend == 1 shows the leader skill.
		if( support_data.is_friend == 1 )
		{
			m_Labels[ "SkillName" ].text	= support_data.leader_skill_name;
			m_Labels[ "Info"      ].text	= support_data.leader_skill_summary;
		}
		else
		{
			m_Labels[ "SkillName" ].text	= string.Empty;
			m_Labels[ "Info"      ].text	= "フレンド以外はパートナースキルが有効になりません。";
		}

		m_Sprites[ "KillerUnit"      ].gameObject.SetActive( param.m_IsRaidKiller  );
		m_Sprites[ "StoryKillerUnit" ].gameObject.SetActive( false );

		// 押したら選択できるように
		m_Collider.m_Action = delegate()
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

			if( param.m_NodeClick != null )
			{
				param.m_NodeClick();
			}
		};

		m_Sprites["FriendPoint"].gameObject.SetActive(true);

		if(support_data.is_friend == 1)
		{
			m_Sprites["FriendPoint"].spriteName = "tx_q_friend_point1";
		}
		else
		{
			m_Sprites["FriendPoint"].spriteName = "tx_q_friend_point2";
		}

		// Must run after CommonInit: CommonInit writes card_hp/atk/def into the stat labels, and
		// SetAddParams overwrites a label with last_* plus bonus only when that bonus is nonzero.
		SetAddParams( support_data.last_hp , support_data.last_atk , support_data.last_def, 
						param.m_BonusHp , param.m_BonusAtk , param.m_BonusDef );
	}

	/// <summary>
	/// サポーターノードを生成する。
	/// </summary>
	/// <returns></returns>
	/// <param name="parent">ペアレント.</param>
	public static QuestSupporterNode GetInstance( Transform parent = null )
	{
		string path = "Prefabs/MyPage/Quest/QuestSupporterNode";
		QuestSupporterNode prefab = Resources.Load<QuestSupporterNode>( path );

		// Instantiated at the origin; SetParent with worldPositionStays false then keeps that zero
		// as the local position under parent.
		QuestSupporterNode instance = GameObject.Instantiate( prefab, Vector3.zero, Quaternion.identity ) as QuestSupporterNode;

		if( parent != null )
			instance.transform.SetParent( parent, false );
		return instance;
	}

	/// <summary>
	/// 構築時に一度だけ呼ばれる。
	/// </summary>
	void Awake()
	{
		m_Labels  = MyPageUtility.ListupComponent<UILabel>( gameObject , false );
		m_Sprites = MyPageUtility.ListupComponent<UISprite>( gameObject , false );
	}

	/// <summary>
	/// データ共通部分初期化。
	/// </summary>
	void CommonInit( LitJson.CalreTo.UserListContainer user_data , System.Action face_click )
	{
		if( m_FaceIcon == null )
		{
			m_FaceIcon = FaceIcon.GetInstance( m_Frame );

		}
		m_FaceIcon.gameObject.transform.localScale	   = Vector3.one * 1.1f;
		m_FaceIcon.gameObject.transform.localPosition  = new Vector3(-349 , 0 ,0);

		m_FaceIcon.Click	= face_click;
		m_FaceIcon.Set(user_data.leader_card_id, user_data.elementType, user_data.army_type);

		m_Labels[ "NameValue"    ].text = user_data.name;
		m_Labels[ "LVValue"      ].text = user_data.card_level.ToString();
		m_Labels[ "HPValue"      ].text = user_data.card_hp.ToString();
		m_Labels[ "AtkValue"     ].text = user_data.card_atk.ToString();
		m_Labels[ "DefValue"     ].text = user_data.card_def.ToString();
		m_Labels[ "RankValue"    ].text = user_data.rank.ToString();
		m_Labels[ "DayTimeValue" ].text = SetLastLoginTime( user_data.time_ago );
	}

	/// <summary>
	/// パラメーターの差を表示
	/// </summary>
	void SetAddParams( int base_hp, int base_atk, int base_def, int bonus_hp, int bonus_atk, int bonus_def )
	{
		UILabel[] param_labels  = new UILabel[]{m_Labels["HPValue"], m_Labels["AtkValue"], m_Labels["DefValue"]};
		UILabel[] title_labels  = new UILabel[]{m_Labels["HPTitle"], m_Labels["AtkTitle"], m_Labels["DefTitle"]};
		int[] base_params = new int[] { base_hp, base_atk, base_def };
		int[] bonus_params = new int[] { bonus_hp, bonus_atk, bonus_def };

		for(int i=0; i < param_labels.Length; i++)
		{
			// Red marks a positive bonus, blue a negative one, white none; both title and value
			// labels get the color, which also resets colors left from a previous row.
			if(bonus_params[i] > 0)
			{
				Color add_color = new Color32(255, 80, 80, 255);
				title_labels[i].color = add_color;
				param_labels[i].color = add_color;
			}
			else if(bonus_params[i] < 0)
			{
				Color down_color = new Color32(0, 192, 255, 255);
				title_labels[i].color = down_color;
				param_labels[i].color = down_color;
			}
			else
			{
				Color normal_color = Color.white;
				title_labels[i].color = normal_color;
				param_labels[i].color = normal_color;
			}

			if(bonus_params[i] == 0)
			{
				continue;
			}

			// Example: last_hp 1000 with bonus_hp 50 shows 1050 in red; with bonus 0 the label
			// keeps the card_hp text set by CommonInit.
			int value = base_params[i] + bonus_params[i];
			param_labels[i].text = value.ToString();
		}

		if(m_UpDownIcon != null)
		{
			foreach(var go in m_UpDownIcon)
			{
				if(go == null)
				{
					continue;
				}
				GameObject.Destroy(go);
			}
		}
		m_UpDownIcon = new GameObject[param_labels.Length];

		for(int i=0; i < m_UpDownIcon.Length; i++)
		{
			if(bonus_params[i] == 0)
			{
				continue;
			}

			string res_name = (bonus_params[i] <= 0) ? "Guild_StatesDown_icon" : "Guild_StatesUp_icon";
			var res = Resources.Load("OnRom/Effect/Guild/GvG_battle/" + res_name);

			m_UpDownIcon[i] = GameObject.Instantiate(res,
			                                         new Vector3(28.0f, 0.0f, 0.0f), 
			                                         Quaternion.identity) as GameObject;
			// worldPositionStays false turns the (28, 0, 0) spawn position into a local offset
			// from the title label.
			m_UpDownIcon[i].transform.SetParent(title_labels[i].transform, false);
		}
	}
	
	/// <summary>
	/// NPC用の背景を読み込んで表示。
	/// </summary>
	void LoadBanner( string path )
	{
		// ローカル変数! アセットが解放されないとAssetBundleが使われたままになる.
		AssetBundleObjects asset_bundle_objects = null;
		AssetBundleLoadAuto ab_node		= AssetBundleLoadAuto.GetInstance();
		System.Action<UnityEngine.Object>	on_load	= delegate(UnityEngine.Object asset)
		{
			// The node may be destroyed before the load completes; Unity's overloaded null check
			// on this and gameObject avoids instantiating onto a dead object.
			if( this != null && gameObject != null )
			{
				m_NPCBanner	= Instantiate( asset , new Vector3(174, -15, 0) , Quaternion.identity ) as GameObject;

				if( m_NPCBanner != null )
				{
					// Parented under the parameter view, so the banner is hidden whenever
					// ActiveViewSkill is used.
					m_NPCBanner.transform.SetParent( m_ViewParam , false );
				}
			}

			asset_bundle_objects = null;
		};

		System.Action	error_load	= delegate()
		{
			asset_bundle_objects = null;
		};

		asset_bundle_objects = ab_node.LoadStart( path , on_load , error_load );
	}

	string SetLastLoginTime( long last_time_mill_second )
	{
		// The input is milliseconds, and one millisecond is 10,000 TimeSpan ticks; the sign is
		// dropped first so negative offsets read the same as positive ones.
		last_time_mill_second = System.Math.Abs( last_time_mill_second );
		long tick = last_time_mill_second*10000;
		System.TimeSpan tSpan = new System.TimeSpan( tick );

		string str = "約";
		// Only the largest nonzero unit is shown, and days are capped at 99. Example: 5,400,000 ms
		// is 1 h 30 min, giving 約1時間前; under a minute gives 約0分前.
		if ( tSpan.Days>0 )
		{
			if ( tSpan.Days>99 ){ str += "99"; }
			else{ str += tSpan.Days.ToString(); }
			str += "日";
		}
		else if ( tSpan.Hours>0 )
		{
			str += tSpan.Hours.ToString();
			str += "時間";
		}
		else if ( tSpan.Minutes>0 )
		{
			str += tSpan.Minutes.ToString();
			str += "分";	
		}
		else
		{
			str += "0";
			str += "分";
		}

		str += "前";
		return str;
	}

	// 設定用クラス
	/// <summary>
	/// パラメーター
	/// </summary>
	public class Param
	{
		/// <summary>
		/// Invoked when the row is tapped; may be left null, and the tap sound still plays.
		/// </summary>
		public System.Action m_NodeClick	    = null;
		public System.Action m_FaceClick		= null;
		public bool          m_IsRaidKiller		= false;
		public bool          m_IsStoryKiller	= false;

		// フレンド+-ここから
		// 何も見つからなかった場合=0代入
		public int m_BonusHp	= 0;
		public int m_BonusAtk	= 0;
		public int m_BonusDef	= 0;
		// ---ここまで

		public int m_Type		= 0;	// 0だとフレンドじゃないので、1～3でフレンド種類を渡す
	}

}
