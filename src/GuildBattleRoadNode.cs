/*
 * Places a single road sprite between two points on the guild battle map. The sprite is stretched
 * to the distance between the points, rotated to face from the first point to the second, and set
 * to one of three sprites according to the side.
 */
using UnityEngine;

public class GuildBattleRoadNode : MonoBehaviour {
	const string PrefabPath = "Prefabs/MyPage/Guild/GuildBattleRoadNode";
	const string WhiteRoad = "tx_c_g_map_bar_wm_wh";
	const string BlueRoad = "tx_c_g_map_bar_wm_bl";
	const string RedRoad = "tx_c_g_map_bar_wm_rd";

	public enum Type{
		Non,
		Ally,
		Enemy
	}

	[SerializeField]
	UISprite m_RoadImage;

	/// <summary>
	/// When a parent is given, the node is reparented and its local position and scale are reset.
	/// Without one, the instance stays at the scene root.
	/// </summary>
	public static GuildBattleRoadNode GetInstance( Transform parent=null ){
		GuildBattleRoadNode prefab = Resources.Load<GuildBattleRoadNode>( PrefabPath );
		GuildBattleRoadNode node = Object.Instantiate( prefab ) as GuildBattleRoadNode;
		if( parent!=null ) {
			node.transform.parent			= parent;
			node.transform.localPosition	= Vector3.zero;
			node.transform.localScale		= Vector3.one;
		}
		return node;
	}

	/// <summary>
	/// The z components are dropped, so only the x/y plane matters.
	/// </summary>
	public void Set( Type type, Vector3 p1, Vector3 p2 ){
		Vector2 vp1 = new Vector2( p1.x, p1.y );
		Vector2 vp2 = new Vector2( p2.x, p2.y );
		Set( type, vp1, vp2 );
	}
	public void Set( Type type, Vector2 p1, Vector2 p2 ){
		// For example, p1=(0,0) and p2=(30,40) give width 50, an angle of about 53.13°, and a
		// position of (15,20). The width is truncated by the int cast.
		Vector2 vec			= p2-p1;
		m_RoadImage.width	= (int)vec.magnitude;

		float rZ = Mathf.Atan2( vec.y, vec.x );
		transform.localRotation	= Quaternion.Euler( 0f, 0f, rZ*Mathf.Rad2Deg );

		Vector2 p12 = p2+p1;
		transform.localPosition = p12/2.0f;

		if(type==Type.Non) {
			m_RoadImage.spriteName = WhiteRoad;
		} else if(type==Type.Ally) {
			m_RoadImage.spriteName = BlueRoad;
		} else {
			m_RoadImage.spriteName = RedRoad;
		}
	}
}
