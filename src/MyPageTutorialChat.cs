/*
 * Runs the chat screen tutorial one step at a time. Initilaize builds five overlay objects from
 * m_Prefab. Each Guide method then rewrites the navigator's message, shows or moves the dimmed
 * background, cut-out mask and arrow, and hands the next step to the click target through
 * SetClick. Some steps also switch the visible menu through MyPageTransControl so the screen
 * matches the text. The chain runs in one fixed order from GuideChatTop1 to GuideLast1, and the
 * last tap calls TutorialFinalize, which reports completion and destroys the overlays.
 */
using UnityEngine;

public class MyPageTutorialChat : MyPageTutorialSuper
{
	//----------------------------------------
	// Editor
	//----------------------------------------
	[SerializeField]
	private ChatMenu		m_ChatMenu;			// ★チャット
	[SerializeField]
	private ChatMenuGuild		m_ChatGuild;		// ★ギルドログ
	[SerializeField]
	private ChatMenuGuildHelp	m_ChatHelp;			// ★救援
	[SerializeField]
	private ChatMenuBattleLog	m_BattleLog;		// ★戦歴
	[SerializeField]
	private ChatMenuRoom		m_RoomChat;			// ★ルーム
	[SerializeField]
	private ChatMenuRoomList	m_RoomList;			// ★ルーム一覧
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

	/// <summary>
	/// Expects m_Prefab to hold at least five entries, used by index: 0 background, 1 cut mask, 2
	/// navigator with a child UILabel, 3 click target, 4 arrow. Each instance is parented to this
	/// object and its scale reset to one, then the first step is shown at once. The cancel argument
	/// is not stored.
	/// </summary>
	public override void Initilaize( System.Action finalize , System.Action cancel )
	{
		m_TutorialFinalize = finalize;

		GameObject backGround = ( GameObject )GameObject.Instantiate( m_Prefab[ 0 ] , this.transform.position , Quaternion.identity );
		backGround.transform.parent	= this.transform;
		backGround.transform.localScale	= Vector3.one;
		m_BackGround = backGround.GetComponent<UISprite>();

		GameObject cutMask = ( GameObject )GameObject.Instantiate( m_Prefab[ 1 ] , this.transform.position , Quaternion.identity );
		cutMask.transform.parent	= this.transform;
		cutMask.transform.localScale	= Vector3.one;
		m_CutMask = cutMask.GetComponent<UITexture>();

		GameObject navi = ( GameObject )GameObject.Instantiate( m_Prefab[ 2 ] , this.transform.position , Quaternion.identity );
		navi.transform.parent	= this.transform;
		navi.transform.localScale	= Vector3.one;
		m_NaviChara = navi.GetComponent<UISprite>();
		m_Mes = navi.GetComponentInChildren<UILabel>();

		GameObject click = ( GameObject )GameObject.Instantiate( m_Prefab[ 3 ] , this.transform.position , Quaternion.identity );
		click.transform.parent	= this.transform;
		click.transform.localScale	= Vector3.one;
		m_Click = click.GetComponent<OnClickCallAction>();

		//------
		m_Arrow		= ( GameObject )GameObject.Instantiate( m_Prefab[ 4 ] , this.transform.position , Quaternion.identity );
		m_Arrow.transform.parent	= this.transform;
		m_Arrow.transform.localScale	= Vector3.one;

		GuideChatTop1();
	}

	// チャット説明１
	private void GuideChatTop1()
	{
		// In the opening step only the navigator and the click target are visible; the background,
		// mask and arrow stay hidden until the tab walkthrough starts.
		m_Mes.text =   "チャットでは他のユーザーさんと情報交換したり\n"
					 + "世間話をしたり、交流の場となっているの。\n"
					 + "それぞれ用途が違うから説明していくね！";
		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_NaviChara.gameObject.SetActive( true );
		m_Click.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( false );
		m_NaviChara.spriteName = "tx_tuto_navichara3";
		m_NaviChara.MakePixelPerfect();
		m_NaviChara.transform.localPosition	= new Vector3( 328.0f , -134.0f , -10.0f );
		SetClick( GuideChatGuild1 );
	}
	
	// ギルドログ１
	private void GuideChatGuild1()
	{
		m_Mes.text =   "ギルドログは、ギルドメンバー同士で雑談したり\n"
					 + "作戦会議をしたりするところなの。\n"
					 + "うまく活用して、ギルドメンバーと親交を深めてね。";
		m_BackGround.gameObject.SetActive( true );
		m_CutMask.gameObject.SetActive( true );
		m_Arrow.gameObject.SetActive( true );
		// In the following steps the mask and arrow walk across the tab row at x -400, -244, -86,
		// 70 and 227, about one mask width (156) apart. The arrow always sits 69 units below the
		// mask (293 to 224) and in front of it on z.
		m_CutMask.transform.localPosition		= new Vector3( -400.0f , 293.0f , -1.0f );
		m_CutMask.width	= 156; m_CutMask.height	= 66;
		m_Arrow.transform.localPosition		= new Vector3( -400.0f , 224.0f , -20.0f );
		m_Arrow.transform.localRotation	= new Quaternion( 0.0f , 0.0f , 180.0f , 0.0f );
		SetClick( GuideChatHelp1 );
	}

	// ギルド救援１
	private void GuideChatHelp1()
	{
		m_Mes.text =   "ギルドバトル中にギルドメンバーがピンチ！\n"
					 + "そんなときは、ここから「救援」を送ってあげてね。";
		m_CutMask.transform.localPosition		= new Vector3( -244.0f , 293.0f , -1.0f );
		m_Arrow.transform.localPosition		= new Vector3( -244.0f , 224.0f , -20.0f );
		// Switches to the guild help menu so the highlighted tab matches the screen being
		// described; the next two Trans calls follow the same pattern.
		MyPageTransControl.Instance.Trans( "GuildHelpChatMenu" );
		SetClick( GuideChatHelp2 );
	}
	
	// ギルド救援２
	private void GuideChatHelp2()
	{
		// Inserts the player's name from dataContainer.UserBase into the message; this step keeps
		// the mask and arrow where the previous step left them.
		m_Mes.text =   "「救援」ボタンを押すと" + dataContainer.UserBase.name +"の\n"
					 + "救援者に設定しているユニットが他の\n"
					 + "ギルドメンバーのバトルに参戦するよ！";
		SetClick( GuideBattleLog1 );
	}

	// ギルド戦歴
	private void GuideBattleLog1()
	{
		m_Mes.text =   "ギルド戦歴には、ギルドバトルの様々な情報が流れるの。\n"
					 + "ここをチェックして他のギルドメンバーの\n"
					 + "動きを掴んで効率よくギルドバトルを戦おう！";
		m_CutMask.transform.localPosition		= new Vector3( -86.0f , 293.0f , -1.0f );
		m_Arrow.transform.localPosition		= new Vector3( -86.0f , 224.0f , -20.0f );
		MyPageTransControl.Instance.Trans( "GuildBattleLogMenu" );
		SetClick( GuideRoomChat1 );
	}
	
	// ルームログ１
	private void GuideRoomChat1()
	{
		m_Mes.text =   "ゲームの驚き情報がほしい、最近ハマっている趣味の\n"
					 + "話がしたいなんてときにはルームログを使ってね！";
		m_CutMask.transform.localPosition		= new Vector3( 70.0f , 293.0f , -1.0f );
		m_Arrow.transform.localPosition		= new Vector3( 70.0f , 224.0f , -20.0f );
		MyPageTransControl.Instance.Trans( "ChatRoomMenu" );
		SetClick( GuideRoomChat2 );
	}
	
	// ルームログ２
	private void GuideRoomChat2()
	{
		m_Mes.text =   "所属しているルームでいろんなユーザーさんと\n"
					 + "交流できるの。";
		SetClick( GuideRoomSetting1 );
	}

	// ルーム設定１
	private void GuideRoomSetting1()
	{
		m_Mes.text =   "ルーム一覧には、みんなが作ったルームが表示されてるの。";
		m_CutMask.transform.localPosition		= new Vector3( 227.0f , 293.0f , -1.0f );
		m_Arrow.transform.localPosition		= new Vector3( 227.0f , 224.0f , -20.0f );
		MyPageTransControl.Instance.Trans( "ChatRoomListMenu" );
		SetClick( GuideRoomSetting2 );
	}
	
	// ルーム設定２
	private void GuideRoomSetting2()
	{
		m_Mes.text =   "ここからルームを検索できるよ！";
		// Moves from the tab row to a second row at y 214 and widens the mask to 757 by 80 to
		// cover the search area; the next step narrows it to 143 for the create button.
		m_CutMask.transform.localPosition		= new Vector3( -73.0f , 214.0f , -1.0f );
		m_CutMask.width	= 757; m_CutMask.height	= 80;
		m_Arrow.transform.localPosition		= new Vector3( -73.0f , 140.0f , -20.0f );
		SetClick( GuideRoomSetting3 );
	}

	// ルーム設定３
	private void GuideRoomSetting3()
	{
		m_Mes.text =   "自分でルームを作成したい場合はここからね！";
		m_CutMask.transform.localPosition		= new Vector3( 378.0f , 214.0f , -1.0f );
		m_CutMask.width	= 143; m_CutMask.height	= 80;
		m_Arrow.transform.localPosition		= new Vector3( 378.0f , 140.0f , -20.0f );
		SetClick( GuideLast1 );
	}

	// 最後の挨拶
	private void GuideLast1()
	{
		m_Mes.text =   "チャットをうまく活用すれば、ゲームの楽しさ\n"
					 + "2倍！3倍！\n"
					 + "マナーを守って新たな出会いを存分に楽しんでね！";
		// Hides the highlight overlays again so only the navigator remains for the closing
		// message.
		m_BackGround.gameObject.SetActive( false );
		m_CutMask.gameObject.SetActive( false );
		m_Arrow.gameObject.SetActive( false );
		SetClick( TutorialFinalize );
	}

	// ページ送りボタンの変更
	private void SetClick( System.Action page )
	{
		// Replaces the click target's action, so each tap runs the step stored by the previous
		// one.
		m_Click.m_Action = page;
	}

	// 終了時の後始末
	private void TutorialFinalize()
	{
		// Calls the finalize callback before destroying the five overlay objects. The click target
		// is among them, so no further step can be triggered.
		if( m_TutorialFinalize != null ) { m_TutorialFinalize(); }

		GameObject.Destroy( m_BackGround.gameObject );
		GameObject.Destroy( m_CutMask.gameObject );
		GameObject.Destroy( m_NaviChara.gameObject );
		GameObject.Destroy( m_Click.gameObject );
		GameObject.Destroy( m_Arrow.gameObject );
	}
}
