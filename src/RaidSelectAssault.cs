/*
 * Panel offering three assault choices. Initialize points the three click handlers at one callback
 * with fixed values, puts the raid atlas on the listed sprites and creates a RaidVersusSimpleNode
 * under the pivot. Open fills that node with boss data and grows the frame from zero scale. The
 * pivot's contents stay hidden until the tween's completion callback, ObjectView, shows them.
 * Initialize must run before Open, because it sets the click actions and the node.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CalreTo.SummonRoad;

using LitJson.CalreTo;

public class RaidSelectAssault : MonoBehaviour
{
	[SerializeField] private UISprite m_MainFrame;
	[SerializeField] private Transform m_Pivot;

	private RaidVersusSimpleNode m_SimpleNode = null;

	[SerializeField] private List<OnClickCallAction> m_Clicks = new List<OnClickCallAction>();

	/// <summary>RaidBaseアトラス参照データ</summary>
	[SerializeField] private List<UISprite> m_RaidAtlasSprites = new List<UISprite>();

	public void Initialize ( UIAtlas raid_atlas, System.Action<int> click )
	{
		gameObject.SetActive ( false );
		// Button order maps to callback values as first→2, second→0, third→1; m_Clicks needs at
		// least three entries.
		m_Clicks[0].m_Action = () => click( 2 );
		m_Clicks[1].m_Action = () => click( 0 );
		m_Clicks[2].m_Action = () => click( 1 );

		// Also called from Start; the null check inside SetSimpleNode keeps this to a single node.
		SetSimpleNode ();

		//// RaidBaseアトラス変更
		for ( int i = 0; i < m_RaidAtlasSprites.Count; i++ )
		{
			m_RaidAtlasSprites[ i ].atlas = raid_atlas;
			m_RaidAtlasSprites[ i ].MakePixelPerfect ();
		}

		if ( m_SimpleNode != null )
			m_SimpleNode.Initialize ( raid_atlas );
	}

	public void Open ( RaidBossContainer raid_boss )
	{
		gameObject.SetActive ( true );

		m_Pivot.gameObject.SetActive ( false );

		if ( m_SimpleNode != null )
			m_SimpleNode.SetData ( raid_boss );

		// The frame starts collapsed so the 0.3-second tween grows it to full size.
		m_MainFrame.transform.localScale = Vector3.zero;
		Hashtable hs = iTween.Hash("scale"		, Vector3.one,
		                           "time"		, 0.3f,
		                           "easetype"	, iTween.EaseType.easeInOutBack,
		                           "oncomplete"	, "ObjectView",
		                           "oncompletetarget", gameObject );

		iTween.ScaleTo ( m_MainFrame.gameObject, hs );
	}

	/// <summary>
	/// Invoked by name through iTween's oncomplete string on this gameObject, so renaming the
	/// method means changing that string too.
	/// </summary>
	private void ObjectView ()
	{
		m_Pivot.gameObject.SetActive ( true );
	}

	private void SetSimpleNode ()
	{
		if ( m_SimpleNode == null )
		{
			GameObject prefab = Resources.Load<GameObject> ( "Prefabs/MyPage/Raid/RaidVersusSimpleNode" );

			if ( prefab != null )
			{
				GameObject obj = (GameObject)Instantiate ( prefab );

				if ( obj != null )
				{
					m_SimpleNode = obj.GetComponent<RaidVersusSimpleNode> ();
					m_SimpleNode.transform.parent = m_Pivot;
					m_SimpleNode.transform.localScale = Vector3.one;
					// Fixed offset of the node inside the pivot.
					m_SimpleNode.transform.localPosition = new Vector3 ( 2.4F, 8.4F, 0.0F );
				}
			}
		}

		if ( m_SimpleNode == null )
		{
			// Logged when the prefab is missing; callers check m_SimpleNode for null and skip it.
			Debug.LogError ( "Failed: Instantiate 'RaidVersusSimpleNode'" );
		}
	}

	void Awake ()
	{
		// Hidden so the contents appear only after the opening tween completes.
		m_Pivot.gameObject.SetActive ( false );
	}

	void Start ()
	{
		SetSimpleNode ();
	}
}
