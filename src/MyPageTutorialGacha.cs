/*
 * Runs the summon screen tutorial on the same kind of overlay set as the chat tutorial, but its
 * path branches on which gacha types are present. Each Check method tests dataContainer.LotoDatas
 * for certain type numbers and either shows the matching explanation or falls through to the next
 * check, so missing kinds are skipped. Steps that change menus use SetWaitCall instead of SetClick
 * and store their next step until Forward runs it. Tab highlights take their place and size from
 * the live tab layout through GetTabRect, and the last tap calls TutorialFinalize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class MyPageTutorialGacha : MyPageTutorialSuper
{
	//----------------------------------------
	// Editor
	//----------------------------------------
	[SerializeField]
	private System.Collections.Generic.List<GameObject>	m_Prefab = new System.Collections.Generic.List<GameObject>();

	//----------------------------------------
	// Work
	//----------------------------------------
	private UISprite					m_BackGround;
	private UITexture					m_CutMask;
	private UISprite					m_NaviChara;
	private UILabel						m_Mes;
	private OnClickCallAction			m_Click;
	private GameObject					m_Arrow;
	private System.Action				m_TutorialFinalize;
	private System.Action				m_WaitCall;				// 呼び出し待ち
	private int							beginner_tyep;

	/// <summary>
	/// Builds the overlays from m_Prefab by index 0 to 4: background, mask, navigator with a child
	/// UILabel, click target, arrow; the list needs at least five entries. The label color is set
	/// to white, and every message below wraps its text in NGUI color tags, [000000] ... [-].
	/// </summary>
	public override void Initilaize( System.Action finalize , System.Action cancel )
	{
		m_TutorialFinalize = finalize;

		GameObject backGround = ( GameObject )GameObject.Instantiate( m_Prefab[ 0 ] , this.transform.position , Quaternion.identity );
		backGround.transform.SetParent( this.transform , false );
		m_BackGround = backGround.GetComponent<UISprite>();

		GameObject cutMask = ( GameObject )GameObject.Instantiate( m_Prefab[ 1 ] , this.transform.position , Quaternion.identity );
		cutMask.transform.SetParent( this.transform , false );
		m_CutMask = cutMask.GetComponent<UITexture>();

		GameObject navi = ( GameObject )GameObject.Instantiate( m_Prefab[ 2 ] , this.transform.position , Quaternion.identity );
		navi.transform.SetParent( this.transform , false );
		m_NaviChara = navi.GetComponent<UISprite>();
		m_Mes = navi.GetComponentInChildren<UILabel>();
		m_Mes.color = Color.white;

		GameObject click = ( GameObject )GameObject.Instantiate( m_Prefab[ 3 ] , this.transform.position , Quaternion.identity );
		click.transform.SetParent( this.transform , false );
		m_Click = click.GetComponent<OnClickCallAction>();

		//------
		m_Arrow		= ( GameObject )GameObject.Instantiate( m_Prefab[ 4 ] , this.transform.position , Quaternion.identity );
		m_Arrow.transform.SetParent( this.transform , false );

		GuideGachaTop1();
	}

	// 召喚説明トップ１
	private void GuideGachaTop1()
	{
		m_Mes.text =   "[000000]ここは新しくユニットを召喚するところだよ！\n"
					 + "召喚には色々な種類があるから説明していくよ！[-]";
		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_NaviChara.gameObject.SetActive( true );
		m_Click.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( false );
		m_NaviChara.spriteName = "tx_tuto_navichara3";
		m_NaviChara.MakePixelPerfect();
		m_NaviChara.transform.localPosition	= new Vector3( 328.0f , -164.0f , -10.0f );
		SetClick( CheckRare );
	}

	private void CheckRare()
	{
		// Without a type 3 entry in LotoDatas the rare step is skipped and CheckEvent runs within
		// the same tap. Every Check method chains this way, so one tap can pass over several
		// missing kinds.
		if( dataContainer.LotoDatas.Exists( x => x.type == 3 ) == false )
		{
			CheckEvent();
		}
		else
		{
			GuideGachaRare1();
		}
	}

	// 召喚説明１
	private void GuideGachaRare1()
	{
		m_Mes.text =   "[000000]" + "まずはレア召喚！" + "ジュエルを消費して" + "召喚するよ！\n"
					 + "★3以上のユニットが必ず出現するからね！\n"
					 + "ジュエルの消費数がお得な10連召喚がおすすめ！[-]";
		m_BackGround.gameObject.SetActive( true );
		m_CutMask.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( true );
	
		Rect rect;
		// The mask takes the tab's x and width from GetTabRect, with a fixed height of 92; the
		// arrow sits 58 units below it at y 168.
		GetTabRect( 3 , out rect );
		m_CutMask.transform.localPosition = new Vector3( rect.x , 226.0f , -1.0f );
		m_CutMask.width	= ( int )rect.width;	m_CutMask.height	= 92;
		m_Arrow.transform.localPosition		= new Vector3( rect.x , 168.0f , -20.0f );
		m_Arrow.transform.localRotation	= new Quaternion( 0.0f , 0.0f , 180.0f , 0.0f );
		SetClick( CheckEvent );
	}
	
	// 期間限定ガチャがあるかチェックする　なければ次へ
	private void CheckEvent()
	{
		// Types 5, 11 and 13 in LotoDatas count as limited-time entries here; the step that
		// follows looks them up in GachaList instead.
		if( dataContainer.LotoDatas.Exists( x => x.type == 5 || x.type == 11 || x.type == 13 ) == false )
		{
			CheckNormal();
		}
		else
		{
			GuildGachaEvent1();
		}
	}

	// 期間限定ガチャ
	private void GuildGachaEvent1()
	{
		m_Mes.text =   "[000000]期間限定のレア召喚だよ。\n"
					 + "定期的に内容が変わるから、こまめにチェックしてね！[-]";
		// Picks the tab type by priority: a GachaList entry of type 5 or 6 gives 5, otherwise 11
		// or 12 gives 11, otherwise 13 or 14 gives 13. If none match, gacha_type stays -1 and is
		// passed to GetTabRect as is. This step sets no width, so the mask keeps its previous
		// size.
		int gacha_id	= -1;
		int gacha_type	= -1;

		// ガチャIDチェック
		if( isEventGacha( out gacha_id ) == true ) 			{ gacha_type = 5; }
		else if( isKillerGacha( out gacha_id ) == true ) 	{ gacha_type = 11; }
		else if( isScratchGacha( out gacha_id ) == true ) 	{ gacha_type = 13; }

		Rect rect;
		GetTabRect( gacha_type , out rect );
		m_CutMask.transform.localPosition = new Vector3( rect.x , 226.0f , -1.0f );
		m_Arrow.transform.localPosition		= new Vector3( rect.x , 168.0f , -20.0f );
		SetClick( CheckNormal );
	}

	// フレンド召喚があるかチェックする　なければ次へ
	private void CheckNormal()
	{
		if( dataContainer.LotoDatas.Exists( x => x.type == 1 ) == false )
		{
			CheckTrade();
		}
		else
		{
			GuildGachaEvent2();
		}
	}

	// フレンド召喚
	private void GuildGachaEvent2()
	{
		// Switches to the friend summon menu and stores GuideGachaFriend1 for Forward instead of
		// the click target, so the explanation appears only after Forward is called.
		MyPageTransControl.Instance.Trans( "FriendLotoMenu" );
		SetWaitCall( GuideGachaFriend1 );
	}
	
	// フレンド召喚説明１
	private void GuideGachaFriend1()
	{
		m_Mes.text =   "[000000]" + "フレンド召喚はFPを消費して召喚をするの。[-]";
					 
		Rect rect;
		GetTabRect( 1 , out rect );
		m_CutMask.transform.localPosition = new Vector3( rect.x , 226.0f , -1.0f );
		m_Arrow.transform.localPosition		= new Vector3( rect.x , 168.0f , -20.0f );
		SetClick( GuideGachaFriend2 );
	}
	
	// フレンド召喚説明２
	private void GuideGachaFriend2()
	{
		m_Mes.text =   "[000000]" + "FPはクエストパートナーのお礼や、\n"
					 + "トロフィー報酬などからゲットできるよ！[-]";
		// Leaves the tab row for a fixed 383 by 108 box. The arrow goes 83 units above it at y
		// 106, and its rotation is reset from the value used on the tab steps.
		m_CutMask.transform.localPosition = new Vector3( 280.0f , 23.0f , -1.0f );
		m_CutMask.width	= 383;	m_CutMask.height	= 108;
		m_Arrow.transform.localPosition		= new Vector3( 280.0f , 106.0f , -20.0f );
		m_Arrow.transform.localRotation	= new Quaternion( 0.0f , 0.0f , 0.0f , 0.0f );
		SetClick( GuideGachaFriend3 );
	}
	
	// フレンド召喚説明３
	private void GuideGachaFriend3()
	{
		m_Mes.text =   "[000000]" + "こっちはFPをたくさん消費するけど、\n"
					 + "レアなユニットと出会えるチャンスがアップするよ！[-]";
		m_CutMask.transform.localPosition = new Vector3( 280.0f , -82.0f , -1.0f );
		m_Arrow.transform.localPosition		= new Vector3( 280.0f , 4.0f , -20.0f );
		// Moves the navigator up to y 170 while the lower box at y -82 is highlighted;
		// GuideGachaTrade1 returns it to y -164.
		m_NaviChara.transform.localPosition	= new Vector3( 328.0f , 170.0f , -10.0f );
		SetClick( CheckTrade );
	}
	
	// 交換所があるかチェックする　なければ次へ
	private void CheckTrade()
	{
		if( dataContainer.LotoDatas.Exists( x => x.type == 7 ) == false )
		{
			CheckBeginner();
		}
		else
		{
			GuideGachaFriend4();
		}
	}
	
	// チケット交換所説明前
	private void GuideGachaFriend4()
	{
		MyPageTransControl.Instance.Trans( "TradeMenu" );
		SetWaitCall( GuideGachaTrade1 );
	}
	
	// チケット交換所説明１
	private void GuideGachaTrade1()
	{
		m_Mes.text =   "[000000]" + "チケット交換所について説明するね。\n"
					 + "毎日開催されるギルバト報酬のチケットを使って、\n"
					 + "貴重なアイテムと交換できるよ！[-]";
		Rect rect;
		GetTabRect( 7 , out rect );
		m_CutMask.transform.localPosition = new Vector3( rect.x , 226.0f , -1.0f );
		// Restores the tab-row mask height of 92, the arrow rotation for tabs and the navigator
		// position, which the friend steps change.
		m_CutMask.width	= ( int )rect.width;	m_CutMask.height	= 92;
		m_Arrow.transform.localPosition		= new Vector3( rect.x , 168.0f , -20.0f );
		m_Arrow.transform.localRotation	= new Quaternion( 0.0f , 0.0f , 180.0f , 0.0f );
		m_NaviChara.transform.localPosition	= new Vector3( 328.0f , -164.0f , -10.0f );

		SetClick( CheckBeginner );
	}
	
	// ビギナーガチャがあるかチェックする　なければ最後の挨拶
	private void CheckBeginner()
	{
		// Types 20, 21, 32 and 33 are the beginner kinds; isBeginnerGacha tests the same four
		// numbers in GachaList.
		if( dataContainer.LotoDatas.Exists( x => x.type == 20 || 
												x.type == 21 || 
												x.type == 32 || 
												x.type == 33 ) == false )
		{
			GuideGachaLast1();
		}
		else
		{
			GuideGachaTrade3();
		}
	}

	// ビギナーガチャをGet
	private bool isBeginnerGacha( out LitJson.CalreTo.GachaListContainer container )
	{
		// Returns the first GachaList entry of a beginner type, or false with a null container
		// when the list is missing or has no such entry.
		container	= null;

		if( dataContainer.GachaList == null ) { return false; }

		container = Array.Find( dataContainer.GachaList , x => x.gacha_type == 20 ||
															   x.gacha_type == 21 ||
															   x.gacha_type == 32 ||
															   x.gacha_type == 33 ) ;

		if( container == null ) { return false; }

		return true;
	}

	// ビギナーガチャ前
	private void GuideGachaTrade3()
	{
		LitJson.CalreTo.GachaListContainer container;
		if( this.isBeginnerGacha( out container ) == true )
		{
			beginner_tyep = container.gacha_type;

			// Types 20 and 21 open their menu through LimitLotoMenuID, and 32 and 33 through
			// BeginnerSULotoMenuID, both with the entry's gacha_id. beginner_tyep keeps the type
			// so GuideGachaBeginner1 can choose the tab after Forward.
			if( beginner_tyep == 20 ||
				beginner_tyep == 21 )
			{
				MyPageTransControl.Instance.Trans( "LimitLotoMenuID" , container.gacha_id );
			}
			else
			{
				MyPageTransControl.Instance.Trans( "BeginnerSULotoMenuID" , container.gacha_id );
			}
			SetWaitCall( GuideGachaBeginner1 );
		}
		else
		{
			// This branch runs when LotoDatas had a beginner type but GachaList did not; the
			// tutorial still waits for Forward, on the rare summon menu, and then shows the
			// closing step.
			MyPageTransControl.Instance.Trans( "RareLotoMenu" );
			SetWaitCall( GuideGachaLast1 );
		}

	}
	
	// ビギナーガチャ説明
	private void GuideGachaBeginner1()
	{
		m_Mes.text =   "[000000]" + "最後に……。" + "[FF0088]今から期間限定で、[-]\n"
					 + "とってもお得なステップアップ召喚が行えるよ！\n"
					 + "[FF0088]最終ステップで必ず★5ユニットがGETできるよ！[-][-]";

		Rect rect;
		if( beginner_tyep == 20 ||
			beginner_tyep == 21 )
		{
			// Types 20 and 21 share the tab found for 20, and 32 and 33 share the tab for 32; a
			// type 21 gacha, for example, is highlighted through the LotoDatas entry of type 20.
			GetTabRect( 20 , out rect );
		}
		else
		{
			GetTabRect( 32 , out rect );
		}
		m_CutMask.transform.localPosition = new Vector3( rect.x , 226.0f , -1.0f );
		m_CutMask.width	= ( int )rect.width;	m_CutMask.height	= 92;
		m_Arrow.transform.localPosition		= new Vector3( rect.x , 168.0f , -20.0f );
		m_Arrow.transform.localRotation	= new Quaternion( 0.0f , 0.0f , 180.0f , 0.0f );
		SetClick( GuideGachaLast1 );
	}
	
	// 最後の挨拶
	private void GuideGachaLast1()
	{
		m_Mes.text =   "[000000]" + "召喚の説明はこれで終わり！\n"
					 + "いろんなユニットを召喚して、ゲームをもっともっと" + '\n' + "楽しんでね！[-]";
		 
		SetClick( TutorialFinalize );
	}
	
	// ページ送りボタンの変更
	private void SetClick( System.Action page )
	{
		// Clears any pending wait so a later Forward call cannot rerun an older step.
		m_Click.m_Action = page;
		m_WaitCall	= null;
	}

	private void SetWaitCall( System.Action page )
	{
		// Clears the click action and stores the step for Forward instead; SetClick reverses both.
		m_Click.m_Action = null;
		m_WaitCall	= page;
	}

	public override void Forward()
	{
		// Runs the stored step only when one is pending. Every step reached this way calls
		// SetClick, which clears m_WaitCall, so repeated Forward calls do not repeat it.
		if( m_WaitCall != null )
		{
			m_WaitCall();
		}
	}

	// 終了時の後始末
	private void TutorialFinalize()
	{
		if( m_TutorialFinalize != null ) { m_TutorialFinalize(); }

		GameObject.Destroy( m_BackGround.gameObject );
		GameObject.Destroy( m_CutMask.gameObject );
		GameObject.Destroy( m_NaviChara.gameObject );
		GameObject.Destroy( m_Click.gameObject );
		GameObject.Destroy( m_Arrow.gameObject );
	}
	
	// 期間限定ガチャか
	private bool isEventGacha( out int gacha_id )
	{
		// Each of the three lookups returns the first GachaList entry of its two types with that
		// entry's gacha_id, or -1 and false when the list is null or nothing matches.
		if( dataContainer.GachaList == null ) { gacha_id = -1; return false; }

		LitJson.CalreTo.GachaListContainer container;
		container = Array.Find( dataContainer.GachaList , x => x.gacha_type == 5 ||
															   x.gacha_type == 6 ) ;

		if( container == null ) { gacha_id = -1; return false; }

		gacha_id = container.gacha_id;
		return true;
	}

	// キラーガチャか
	private bool isKillerGacha( out int gacha_id )
	{
		if( dataContainer.GachaList == null ) { gacha_id = -1; return false; }

		LitJson.CalreTo.GachaListContainer container;
		container = Array.Find( dataContainer.GachaList , x => x.gacha_type == 11 ||
															   x.gacha_type == 12 ) ;

		if( container == null ) { gacha_id = -1; return false; }

		gacha_id = container.gacha_id;
		return true;
	}

	// スクラッチガチャか
	private bool isScratchGacha( out int gacha_id )
	{
		if( dataContainer.GachaList == null ) { gacha_id = -1; return false; }

		LitJson.CalreTo.GachaListContainer container;
		container = Array.Find( dataContainer.GachaList , x => x.gacha_type == 13 ||
															   x.gacha_type == 14 ) ;

		if( container == null ) { gacha_id = -1; return false; }

		gacha_id = container.gacha_id;
		return true;
	}

	// ガチャタイプから領域を返す
	private bool GetTabRect( int gacha_type , out Rect rect )
	{
		rect = new Rect();

		// On every false return rect stays the zero Rect, so a caller that ignores the result
		// places the mask at x 0 with width 0.
		if( dataContainer.LotoDatas == null ) { return false; }

		// ガチャの情報を取得
		LotoMenuDataContainers.LotoData	container	= dataContainer.LotoDatas.Find( x => x.type == gacha_type );

		if( container == null ) { return false; }

		// Looks up the tab in LotoMenu's current top parts by both the LotoDatas entry's type and
		// its id.
		var	top_parts = LotoMenu.GetInstance().GetTopParts();
		return top_parts.GetTabRect( container.type , container.id , out rect );
	}
}
