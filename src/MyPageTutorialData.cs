/*
 * Keeps the completion flags of the tutorials as one bit mask, bit n for TutorialType value n.
 * Load reads the mask from the PlayerPrefs key MyPageTutorial, and each Set writes it back and
 * saves.
 */
using UnityEngine;

public class MyPageTutorialData
{
	// チュートリアルのタイプ
	public enum TutorialType
	{
		GuildTop	= 0 ,	// ギルドトップ
		PartyTop ,			// ユニットトップ
		GachaTop ,			// 召喚トップ
		ChatTop	 ,			// チャットトップ
		GachaAction ,		// 召喚リアクション
		Quest ,				// クエスト
		Mission ,			// ミッション
	};

	//------------------------------------------------------
	// PlayerPrefs
	//------------------------------------------------------
	private static int m_MyPageTutorialClearFlag = 0;

	// タイトル画面に戻った際に呼ぶもの
	public static void InitMenuTutorial()
	{
		// Writes 0 to the stored key only; the in-memory mask keeps its value until Load runs
		// again.
		PlayerPrefs.SetInt( "MyPageTutorial" , 0 );

        PlayerPrefs.Save();
	}

	public static void Load()
	{
		if( PlayerPrefs.HasKey( "MyPageTutorial" ) )
		{
			 m_MyPageTutorialClearFlag	= PlayerPrefs.GetInt( "MyPageTutorial" );
		}
		else
		{
			// With no saved key, marks the listed tutorials as cleared; Mission is not among them.
			AllTutorialClear();
		}
	}

	public static void Delete()
	{
		m_MyPageTutorialClearFlag = 0;
		PlayerPrefs.DeleteKey( "MyPageTutorial" );
	}

	public static void AllTutorialClear()
	{
		Set( TutorialType.GuildTop ,	true );
		Set( TutorialType.PartyTop ,	true );
		Set( TutorialType.GachaTop ,	true );
		Set( TutorialType.ChatTop ,		true );
		Set( TutorialType.GachaAction , true );
		Set( TutorialType.Quest ,		true );
	}

	public static void Set( TutorialType type , bool is_clear = true )
	{
		int id	= ( int )type;
		// For example ChatTop is 3, so flg is 8. Clearing XORs flg with int.MaxValue, which gives
		// a mask with every low bit set except bit 3, and the AND then drops that bit.
		int flg	= 1 << id;

		if( is_clear == true )	{ m_MyPageTutorialClearFlag	|=   flg; }
		else					{ flg							^=  int.MaxValue;
									m_MyPageTutorialClearFlag	&=	flg; }

		PlayerPrefs.SetInt( "MyPageTutorial" , m_MyPageTutorialClearFlag ) ;
        PlayerPrefs.Save();
	}

	// trueならクリア済み
	public static bool Get( TutorialType type )
	{
		// PartyTop always reports cleared, whatever its bit holds.
		int id	= ( int )type;
		int flg	= 1 << id;

		// チュートリアル消す
		if( type == TutorialType.PartyTop ) { return true; }

		if( ( m_MyPageTutorialClearFlag & flg ) == 0 ) { return false; }

		return true;
	}
}
