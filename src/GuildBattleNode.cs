/*
 * Draws one fort on the guild battle map from a GvgMapElementContainer. Ownership relative to the
 * player's clan picks the frame, fort sprite and gauge colours, and an owned spot also gets an
 * owner card icon and name that bob in place. Awake must run first: it instantiates four effect
 * animators under the node and collects its child sprites, which Set looks up by fixed keys such
 * as "Fort", "IDFrame" and "SoloLeftGuage". Each Set call keeps the data it received, so the next
 * call with is_popupanim can compare the old and new owners and play a capture, fall or defense
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;


public class GuildBattleNode : MonoBehaviour {
	private const string PrefabPath = "Prefabs/MyPage/Guild/GuildBattleNode";
	private const string AnimRoot = "OnRom/Effect/Guild/GvG_battle/";

	//ここをkeyとして名前検索
	private const string Anim_Neutral = "Fort_neutral";
	private const string Anim_Defense = "Fort_defense";
	private const string Anim_Fall = "Fort_fall";
	private const string Anim_suppression = "Fort_suppression";

	/// <summary>
	/// Full gauge widths in pixels for the single and twin gauge frames.
	/// </summary>
	private const float SoloGaugeWidth = 79;
	private const float TwinGaugeWidth = 103;

	private const string AllyCastle = "tx_c_g_mapcastle_bl";
	private const string EnemyCastle = "tx_c_g_mapcastle_rd";
	private const string AllyTent = "tx_c_g_mapcastle_tent_bl";
	private const string EnemyTent = "tx_c_g_mapcastle_tent_rd";
	private const string AllyShelter = "tx_c_g_mapcastle_tent_bl_s";
	private const string EnemyShelter = "tx_c_g_mapcastle_tent_rd_s";
	private const string NeutralForest = "tx_c_g_mapcastle_forest";

	private const string GaugeColorBlue = "tx_g_top31_gage_sbl";
	private const string GaugeColorRed = "tx_g_top31_gage_srd";

	private const string BaseIDFrameYellow = "tx_g_top31_castlebase_ye";
	private const string BaseIDFrameBlue = "tx_g_top31_castlebase_bl";
	private const string BaseIDFrameRed = "tx_g_top31_castlebase_rd";
	private const string BaseIDHeader = "tx_g_top31_castle_";

	public enum ViewMode {
		Battle,
		Schedule,
	}

	public enum AllyHandSide {
		Left,
		Right,
	}

	/// <summary>
	/// Element ids 1 and 11 are treated as capital spots in Set. Other ids get a lettered ID icon.
	/// </summary>
	private const int LeftCastleElementID = 1;
	private const int RightCastleElementID = 11;

	private enum Type {
		Neutral,
		Ally,
		Enemy,
	}
	
	private Dictionary<string, UISprite> m_Sprites;
	
	private Dictionary<string, Animator> m_Anim;
	
	[SerializeField]
	private OnClickCallAction m_Click;
	[SerializeField]
	private UILabel m_UserName;

	private GvgMapElementContainer m_PrevMapData;

	private FaceIcon m_FaceIcon;

	/// <summary>
	/// Position and scale are reset only when a parent is given. Otherwise the instance keeps the
	/// prefab's transform.
	/// </summary>
	public static GuildBattleNode GetInstance( Transform parent = null ) {
		GuildBattleNode resource = Resources.Load <GuildBattleNode> ( PrefabPath );
		GuildBattleNode node = Object.Instantiate ( resource ) as GuildBattleNode;
		
		if( parent != null ) {
			node.transform.parent = parent;
			node.transform.localPosition = Vector3.zero;
			node.transform.localScale = Vector3.one;
		}
		
		return node;
	}

	/// <summary> ゲージ幅を設定し、０だった場合は非表示に </summary>
	private void SetGuageWidth( UISprite guage, int w ) {
		// A width below the sprite's minWidth hides the sprite, so a zero-width part disappears
		// instead of being drawn at minimum size.
		guage.width = w;

		if( w < guage.minWidth ) {
			guage.gameObject.SetActive( false );
		} else {
			guage.gameObject.SetActive( true );
		}
	}
	
	public void Set( ViewMode mode, AllyHandSide side, GvgMapElementContainer gvd_map, System.Action click = null, bool is_popupanim = false, int attacker_num = 0 ) {
		// A null click also disables the ButtonCollider if one exists. A later non-null click does
		// not re-enable it here.
		m_Click.m_Action = click;
		if( click == null ) {
			ButtonCollider _collider = m_Click.gameObject.GetComponent<ButtonCollider>();

			if( _collider != null )
			{
				_collider.Set(false);
			}
		}
		
		// The spot is Neutral when clan_id is -1, Ally when clan_id equals the player's clan, and
		// Enemy otherwise.
		Type type = Type.Enemy;
		
		if( gvd_map.clan_id == -1 ) {
			type = Type.Neutral;
		} else if( gvd_map.clan_id == dataContainer.ClanTop.clan_id ) {
			type = Type.Ally;
		}

		bool is_capital = false;
		//本陣スポットの場合はLTワンワンは表示しない.
		if( gvd_map.element_id == LeftCastleElementID || gvd_map.element_id == RightCastleElementID ) {
			is_capital = true;
		}

		UISprite id_frame = m_Sprites[ "IDFrame" ];
		UISprite id_icon = m_Sprites[ "IDIcon" ];

		if( is_capital ) {
			id_frame.gameObject.SetActive( false );
		} else {
			id_frame.gameObject.SetActive( true );
			
			if( type == Type.Neutral ) {
				id_frame.spriteName = BaseIDFrameYellow;
			} else if( type == Type.Ally ) {
				id_frame.spriteName = BaseIDFrameBlue;
			} else {
				id_frame.spriteName = BaseIDFrameRed;
			}
			
			// The letter counts up from element id 2. For example, id 2 gives 'a' and id 5 gives
			// 'd', appended to BaseIDHeader.
			char alpha = (char)( 'a' + gvd_map.element_id - 2 ) ;
			id_icon.spriteName = BaseIDHeader + alpha;
		}
		
		UISprite fort_sprite;
		m_Sprites.TryGetValue( "Fort", out fort_sprite );

		// A capital shows a blue castle only for an ally and a red one otherwise, including when
		// it is neutral. A shelter value of 0 picks the tent and 1 picks the shelter; any other
		// value keeps the previous sprite name.
		if( is_capital ) {
			if( type == Type.Ally ) {
				fort_sprite.spriteName = AllyCastle;
			} else {
				fort_sprite.spriteName = EnemyCastle;
			}
		} else if( type == Type.Neutral ) {
			fort_sprite.spriteName = NeutralForest;
		} else if( type == Type.Ally ) {
			if( gvd_map.shelter == 0 ) {
				fort_sprite.spriteName = AllyTent;
			} else if( gvd_map.shelter == 1 ) {
				fort_sprite.spriteName = AllyShelter;
			}
		} else {
			if( gvd_map.shelter == 0 ) {
				fort_sprite.spriteName = EnemyTent;
			} else if( gvd_map.shelter == 1 ) {
				fort_sprite.spriteName = EnemyShelter;
			}
		}

		//Load face card icon.
		if( gvd_map.owner_card_id != -1 )
		{
			if (m_FaceIcon == null)
			{
				m_FaceIcon = FaceIcon.GetInstance(transform);
				m_FaceIcon.transform.localScale = Vector3.one * 0.5f;
			}

			m_FaceIcon.gameObject.SetActive(true);
			m_FaceIcon.Set(gvd_map.owner_card_id, -1, -1);
			m_FaceIcon.m_Depth = 5;

			m_UserName.gameObject.SetActive(true);
			m_UserName.text = gvd_map.owner_user_name;

			WaitMove(m_FaceIcon.gameObject, side);
		}else
		{
			if( m_FaceIcon != null )
			{
				m_FaceIcon.gameObject.SetActive(false);
			}
			m_UserName.gameObject.SetActive( false );
		}

		// Gauges are hidden outside Battle mode and on capital spots.
		if( mode != ViewMode.Battle || is_capital ) {
			m_Sprites[ "SoloGuageFrame" ].gameObject.SetActive( false );
			m_Sprites[ "TwinGuageFrame" ].gameObject.SetActive( false );
		} else {
			if( type == Type.Neutral ) {
				m_Sprites[ "SoloGuageFrame" ].gameObject.SetActive( false );
				m_Sprites[ "TwinGuageFrame" ].gameObject.SetActive( true );
				
				bool is_left = false;
				if( side == AllyHandSide.Left ) {
					is_left = true;
				}
				
				// On a neutral spot the two rates swap when the ally side is Right. Each twin
				// width is 103 minus the rate's share of 103. For example, hp 30 of maxhp 100
				// gives 103 - 30.9, truncated to 72.
				float hp_rate = 0;
				float dp_rate = 0;
				
				if( is_left ) {
					hp_rate = (float)gvd_map.hp / (float)gvd_map.maxhp;
					dp_rate = (float)gvd_map.dp / (float)gvd_map.maxdp;
				} else {
					hp_rate = (float)gvd_map.dp / (float)gvd_map.maxdp;
					dp_rate = (float)gvd_map.hp / (float)gvd_map.maxhp;
				}
				
				//フレームから考えたゲージの間隔
				int top_w = (int)( TwinGaugeWidth - ( hp_rate * TwinGaugeWidth ) );
				SetGuageWidth( m_Sprites[ "TwinTopGuage" ], top_w );

				int button_w = (int)( TwinGaugeWidth - ( dp_rate * TwinGaugeWidth ) );
				SetGuageWidth( m_Sprites[ "TwinButtonGuage" ], button_w );
				
			} else {
				if( type == Type.Ally ) {
					m_Sprites[ "SoloGuageFrame" ].gameObject.SetActive( true );
					m_Sprites[ "TwinGuageFrame" ].gameObject.SetActive( false );
					
					m_Sprites[ "SoloLeftGuage" ].spriteName = GaugeColorBlue;
					m_Sprites[ "SoloRightGuage" ].spriteName = GaugeColorRed;
					
					//生存ゲージはHPを表すため、
					//HPが100％の時、ゲージ幅は最大
					//		50%の時、	ゲージ幅は	最大の半分
					//		0%の時、		ゲージ幅は	最小（設定値とは違うかも）
					
					float hp_rate = (float)gvd_map.hp / (float)gvd_map.maxhp;
					
					// Example: hp 60 of 100 gives a left width of 47 (60% of 79 is 47.4,
					// truncated) and a right width of 79 - 47 = 32.
					int left_w = (int)( hp_rate * SoloGaugeWidth );
					SetGuageWidth( m_Sprites[ "SoloLeftGuage" ], left_w );

					int right_w = (int)SoloGaugeWidth - left_w;
					SetGuageWidth( m_Sprites[ "SoloRightGuage" ], right_w );
										
				} else {
					m_Sprites[ "SoloGuageFrame" ].gameObject.SetActive( true );
					m_Sprites[ "TwinGuageFrame" ].gameObject.SetActive( false );
					
					m_Sprites[ "SoloLeftGuage" ].spriteName = GaugeColorBlue;
					m_Sprites[ "SoloRightGuage" ].spriteName = GaugeColorRed;
					
					float hp_rate = (float)gvd_map.hp / (float)gvd_map.maxhp;
					
					// Enemies get the same two widths as allies, but on the opposite sprites, so
					// the blue and red parts trade places.
					int left_w = (int)( hp_rate * SoloGaugeWidth );
					SetGuageWidth( m_Sprites[ "SoloRightGuage" ], left_w );

					int right_w = (int)SoloGaugeWidth - left_w;
					SetGuageWidth( m_Sprites[ "SoloLeftGuage" ], right_w );
				}
			}
		}
		
		// The neutral-spot animator plays "suppression" in Battle mode when attacker_num is above
		// 0, and "normal" otherwise. The other three effects are hidden and only reactivated by
		// the transition check below.
		if( mode == ViewMode.Battle && attacker_num > 0 ) {
			m_Anim[ Anim_Neutral ].Play( "suppression" );
		} else {
			m_Anim[ Anim_Neutral ].Play( "normal" );
		}
		
		m_Anim[ Anim_Defense ].gameObject.SetActive( false );
		m_Anim[ Anim_Fall ].gameObject.SetActive( false );
		m_Anim[ Anim_suppression ].gameObject.SetActive( false );
		
		// No effect plays on the first call, because m_PrevMapData is still null. Neutral or Enemy
		// becoming Ally plays suppression, and Ally becoming Enemy plays fall. Ally staying Ally
		// plays defense only when hp goes from below maxhp back to maxhp.
		if( is_popupanim && m_PrevMapData != null ) {
			Type prev_type;
			
			if( m_PrevMapData.clan_id == -1 ) {
				prev_type = Type.Neutral;
			} else if( m_PrevMapData.clan_id == dataContainer.ClanTop.clan_id ) {
				prev_type = Type.Ally;
			} else {
				prev_type = Type.Enemy;
			}
			
			
			if( prev_type == Type.Neutral ) {
				if( type == Type.Ally ) {
					m_Anim[ Anim_suppression ].gameObject.SetActive( true );
					m_Anim[ Anim_suppression ].Play( 0 );
				}
			} else if( prev_type == Type.Ally ) {
				if( type == Type.Enemy ) {
					m_Anim[ Anim_Fall ].gameObject.SetActive( true );
					m_Anim[ Anim_Fall ].Play( 0 );
				} else { //中立にはならない
					if( m_PrevMapData.hp != m_PrevMapData.maxhp &&
						gvd_map.hp == gvd_map.maxhp ) {
						m_Anim[ Anim_Defense ].gameObject.SetActive( true );
						m_Anim[ Anim_Defense ].Play( 0 );
					}
				}
			} else {
				if( type == Type.Ally ) {
					m_Anim[ Anim_suppression ].gameObject.SetActive( true );
					m_Anim[ Anim_suppression ].Play( 0 );
				}
			}
		}
		
		// Kept for the next call's transition check.
		m_PrevMapData = gvd_map;
	}
	
	/// <summary>
	/// Returns early when an iTween is already attached, so repeated Set calls don't stack tweens.
	/// Otherwise the object loops from (-64, -20) to 10 units higher and back, once per second.
	/// </summary>
	private void WaitMove( GameObject obj, AllyHandSide side ) {
		if( obj.GetComponent<iTween> () != null ) {
			return;
		}
		
		Vector3 pos = new Vector3( -64, -20, 0 );
		float y = 10;

		Vector3[] path = new Vector3[] {
			pos,
			new Vector3( pos.x, pos.y + y, pos.z ),
			pos
		};

		iTween.MoveTo( obj, iTween.Hash(
			"islocal", true,
			"path", path,
			"movetopath", false,
			"time", 1.0f,
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.loop
			) );
	}

	/// <summary>
	/// Each animator is stored under its resource name, so the Anim_ constants also serve as
	/// dictionary keys. The neutral effect sits 68 units below the node.
	/// </summary>
	private void Awake()
	{
		m_Anim = new Dictionary< string, Animator >();

		System.Action< string, Vector3 > animator_add = delegate( string file, Vector3 pos )
		{
			Animator anim_resource = Resources.Load< Animator >( AnimRoot + file );
			Animator anim = Object.Instantiate( anim_resource ) as Animator;
			anim.transform.parent = transform;
			anim.transform.localPosition = pos;
			anim.transform.localScale = Vector3.one;
			
			m_Anim.Add( file, anim );
		};

		animator_add( Anim_Neutral, new Vector3(0, -68, 0) );
		animator_add( Anim_Defense, Vector3.zero );
		animator_add( Anim_Fall, Vector3.zero );
		animator_add( Anim_suppression, Vector3.zero );

		m_Sprites = MyPageUtility.ListupComponent<UISprite>( gameObject );
	}
	
}
