/*
 * Draws one quest area block: its name, number sprite, frame and at most one status icon, plus an
 * optional bobbing animation. Set picks which container to show, creates the clear and complete
 * icons on first use, and then chooses the icon by priority. WaitMove starts an endless iTween bob
 * on m_Pivot, and StopAnim removes it. Click forwards to the OnClickCallAction, and StateActive
 * shows or hides the whole pivot.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using LitJson.CalreTo;

public class QuestAreaNode : MonoBehaviour {
	
	private const string CompleteAnimation = "quest_complete";
	private const string ClearAnimation = "ani_quest_clear";
	private const string AreaNoSpriteBaseName = "tx_q_quest_quest_stage";

	//エリア名ラベル.
	[SerializeField]
	private UILabel m_AreaName;
	//エリアアイコン(ブロック上半分).
	[SerializeField]
	private UISprite m_AreaNo;
	//新発見アイコン.
	[SerializeField]
	private UISprite m_NewIcon;
	//クリアアイコンアニメーション(プレハブ).
	[SerializeField]
	private Animator m_PrefabClearIcon;
	private Animator m_ClearIcon;
	//完全クリアアイコンアニメーション(プレハブ).
	[SerializeField]
	private Animator m_PrefabCompleteIcon;
	private Animator m_CompleteIcon;
	[SerializeField]
	private GameObject m_Pivot;
	//ボタン.
	[SerializeField]
	private OnClickCallAction m_Button;

	[SerializeField]
	private UISprite m_AreaIconFrame;


	//何か新発見を表示しているかどうか.
	private bool m_IsDispNew;

	/// <summary>
	/// Set by the first quest loop in Set, so it is true when any shown quest has disp_new, even
	/// when a complete or clear icon takes priority and the new icon stays hidden.
	/// </summary>
	public bool IsDispNew { get { return m_IsDispNew; } private set { m_IsDispNew = value; } }

	public System.Action Click { set { m_Button.m_Action = value; } }

	// コードによる状態制御できる.
	public void StateActive( bool flag ) {
		m_Pivot.SetActive( flag );
	} 

	public void Set( QuestAreaContainer area_data, QuestAreaContainer area_data_ex) {

		// The icons are cloned from the prefabs only on the first Set and reused afterwards, so
		// repeated calls don't pile up copies under m_Pivot.
		if( m_ClearIcon == null ) {
			m_ClearIcon = GameObject.Instantiate( m_PrefabClearIcon ) as Animator;
			m_ClearIcon.transform.parent = m_Pivot.transform;
			m_ClearIcon.transform.localScale = Vector3.one;
			m_ClearIcon.transform.localPosition = new Vector3( -88, 28, 0 );
		}
		
		if( m_CompleteIcon == null ) {
			m_CompleteIcon = GameObject.Instantiate( m_PrefabCompleteIcon ) as Animator;
			m_CompleteIcon.transform.parent = m_Pivot.transform;
			m_CompleteIcon.transform.localScale = Vector3.one;
			m_CompleteIcon.transform.localPosition = new Vector3( -59, 28, 0 );
		}		

		QuestAreaContainer data = area_data;
		int isBoss = 0;
		// The ex container replaces the normal one only when area_data is cleared, area_data_ex is
		// non-null and some quest in it has any disp_clear flag set; the boss frame follows the
		// same choice. The break leaves only the inner loop, which doesn't change the result.
		if( area_data.isClear() && area_data_ex != null ) {
			
			for( int i = 0;i < area_data_ex.quest.Length;i++ ) {
				for( int j = 0;j < area_data_ex.quest[i].disp_clear.Length;j++ ) {
					if( area_data_ex.quest[i].disp_clear[j] == true ) {
						data = area_data_ex;
						isBoss = 1;
						break;
					}
				}
			}
		}

		//エリア名.
		m_AreaName.text = data.area.name;
		//エリア配置番.
		m_AreaNo.spriteName = AreaNoSpriteBaseName + data.area.number;


		//クリアアイコン表示.
		if( data.isClear() ) {
			// These settings, and the new icon set just below, are overwritten after the status
			// loop, which hides all three icons and shows at most one; only m_IsDispNew survives
			// from this part.
			m_ClearIcon.gameObject.SetActive( true );
		} else {
			m_ClearIcon.gameObject.SetActive( false );
		}
		
		//新発見アイコンを表示するかどうか.
		m_IsDispNew = false;
		m_NewIcon.gameObject.SetActive( false );
		for( int i = 0;i < data.quest.Length;i++ ) {
			if( data.quest[i].disp_new == true ) {
				m_IsDispNew = true;
				m_NewIcon.gameObject.SetActive( true );
				break;
			}
		}

		if(isBoss == 0)
			m_AreaIconFrame.spriteName = "tx_q_quest_quest_icon";
		else
			m_AreaIconFrame.spriteName = "tx_q_quest_quest_icon_boss";

		bool hasNew = false;
		bool completedClear = false;
		bool[] clearRecord = new bool[3]{ false, false, false };
		bool isAllClear = true;
		
		for( int i = 0; i < data.quest.Length; i++ )
		{			
			if(data.quest[i].disp_new)
				hasNew = true;

			if(data.quest[i].isClear() == false)
				isAllClear = false;

			for( int j = 0; j < data.quest[i].disp_clear.Length; j++ )
			{
				// Only the first three quests fill clearRecord, so an area with fewer than three
				// quests never earns the clear icon; a quest counts when any of its disp_clear
				// flags is set.
				if(data.quest[i].disp_clear[j] && i < clearRecord.Length)
					clearRecord[i] = true;
			}
		}

		if ( clearRecord[0] == true && clearRecord[1] == true && clearRecord[2] == true  )
			completedClear = true;

		m_CompleteIcon.gameObject.SetActive(false);
		m_ClearIcon.gameObject.SetActive(false);
		m_NewIcon.gameObject.SetActive(false);
		
		// The priority is complete, then clear, then new. An empty quest array leaves isAllClear
		// true, so such an area shows the complete icon.
		if(isAllClear) {
			m_CompleteIcon.gameObject.SetActive(true);
			m_CompleteIcon.Play(CompleteAnimation);
			return;
		} else if(completedClear) {
			m_ClearIcon.gameObject.SetActive(true);
			m_ClearIcon.Play(ClearAnimation);
			return;
		} else if(hasNew) {
			m_NewIcon.gameObject.SetActive(true);
			return;
		};
		
	} //public void Set

	public void StopAnim() {

		// Destroying every iTween on the pivot ends the WaitMove loop, and the pivot stays
		// wherever the tween left it.
		iTween[] ProcArr = m_Pivot.GetComponents<iTween>();	

		foreach( iTween e in ProcArr) {
			Destroy( e );
		}

	}

	public void WaitMove() {
		// The pivot is reset to the origin first because the local path starts at zero; each loop
		// then rises 10 units and returns, over 1 second at linear speed.
		m_Pivot.gameObject.transform.localPosition = Vector3.zero;
		float MoveY = 10;
		
		Vector3[] Arr_MovePos = new Vector3[3];
		
		Arr_MovePos[0] = Vector3.zero;
		Arr_MovePos[1] = new Vector3(0,MoveY,0);
		Arr_MovePos[2] = Vector3.zero;

		Hashtable Hash = new Hashtable();
		Hash.Add( "islocal", true );
		Hash.Add( "path", Arr_MovePos );
		Hash.Add( "movetopath", false );
		Hash.Add( "time", 1f );
		Hash.Add( "easetype", iTween.EaseType.linear );
		Hash.Add( "looptype", iTween.LoopType.loop );
		
		iTween.MoveTo( m_Pivot.gameObject, Hash );
	}
}
