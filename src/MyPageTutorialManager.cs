using UnityEngine;

/// <summary>
/// Runs one in-menu guide at a time. Set makes the guide of a type from its prefab
/// "Prefabs/MyPage/Tutorial/MyPageTutorial" + type over the popup root and starts it; the callback
/// runs when the guide finishes. Forward passes a screen change on to the running guide of that
/// type. IsTutorial is true while a guide is on screen.
/// </summary>
public class MyPageTutorialManager
{
	public enum Type
	{
		Gacha ,			// 召喚
		Party ,			// ユニット
		Quest ,			// クエスト
		Mission ,		// ミッション
		GachaAction ,	// 召喚リアクション
		Guild ,			// ギルド
		Chat ,			// チャット
	};

	private const string PREFAB_PATH = "Prefabs/MyPage/Tutorial/MyPageTutorial";

	private static MyPageTutorialSuper	m_Tutorial;
	private static Type					m_Type;

	public static void Set( Type type , System.Action finish )
	{
		// A new guide replaces one still on screen.
		End();

		MyPageTutorialSuper prefab = Resources.Load<MyPageTutorialSuper>( PREFAB_PATH + type.ToString() );
		GameObject obj = NGUITools.AddChild( Global.objectNGUIRoot , prefab.gameObject );

		MyPageTutorialSuper tutorial = obj.GetComponent<MyPageTutorialSuper>();
		m_Tutorial	= tutorial;
		m_Type		= type;

		tutorial.Initilaize(
			() =>
			{
				// Only the guide still running may end itself.
				if( m_Tutorial == tutorial ) { End(); }
				if( finish != null ) { finish(); }
			},
			() =>
			{
				if( m_Tutorial == tutorial ) { End(); }
			} );

		// The guild top sets its guide once its screen is open, and no screen forwards it.
		if( type == Type.Guild ) { Forward( type ); }
	}

	public static void Forward( Type type )
	{
		if( m_Tutorial == null || m_Type != type ) { return; }

		m_Tutorial.Forward();
	}

	public static bool IsTutorial()
	{
		return m_Tutorial != null;
	}

	private static void End()
	{
		if( m_Tutorial != null )
		{
			GameObject.Destroy( m_Tutorial.gameObject );
		}
		m_Tutorial = null;
	}
}
