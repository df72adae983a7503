/*
 * Runs the main menu as a singleton with a per-frame state machine: INIT and LOAD step ahead,
 * LOAD_WAIT waits for the top-frame asset, then the first page is opened from the last visited
 * page and the machine rests in WAIT, where the Escape key is handled. Menu switches run as
 * coroutines over the MenuManagerBase lifecycle (Initialize, Cleanup or Terminate, End, Begin).
 * Each one holds MENU_OPEN while running and sets WAIT when done. ChangeMenu turns link codes into
 * page names for MyPageTransControl. Every frame HPUpdate projects HP forward from the last server
 * snapshot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// INIT and LOAD each last one frame. Only WAIT lets the back key act and makes isBackAction
	/// true; Update does nothing in MENU_OPEN or SCENE_CHANGE.
	/// </summary>
	private enum STATE{
		INIT,
		LOAD,
		LOAD_WAIT,
		WAIT,
		MENU_OPEN,
		SCENE_CHANGE,
	}

	/// <summary>
	/// Assigned only in Awake, so GetInstance returns null before the first Awake.
	/// </summary>
	private static MainMenu _Instance;

	[SerializeField] private AssetBundleLoadObject MyTopFrameLoader;
	[SerializeField] private MenuRoot MyRoot;
	[SerializeField] private QuestWorldMap MyQuestWorldMap;
	[SerializeField] private CardList MyCardList;
	[SerializeField] private UserList MyUserList;
	/// <summary>
	/// Every manager here is terminated and ended by _NextScene before the next scene loads.
	/// </summary>
	[SerializeField] private List<MenuManagerBase> MyManagerList;

	private STATE MyState ;
	/// <summary>
	/// Set true by HPUpdate once UserBase exists and hp is below max_hp; nothing shown sets it back
	/// to false.
	/// </summary>
	private bool m_HPUpdateFlg ;

	/// <summary>
	/// The manager on screen; it stays null until the first _OpenManager reaches the end of its
	/// Begin phase.
	/// </summary>
	private MenuManagerBase MyNowManager ;
	/// <summary>
	/// Holds the manager being opened; it replaces MyNowManager only after its Begin finishes.
	/// </summary>
	private MenuManagerBase MyNextManager ;
	/// <summary>
	/// Extra managers opened on top of the main one through AddManager; each full or light reopen
	/// of the main manager terminates and clears all of them.
	/// </summary>
	private List<MenuManagerBase> MyAddManagerList=new List<MenuManagerBase>();
	/// <summary>
	/// The running open coroutine, reset to null when it finishes or is cancelled; OpenManager
	/// checks it to see whether a switch is in progress.
	/// </summary>
	private IEnumerator MyManagerOpen ;

	public static MainMenu GetInstance()
	{
		return _Instance;
	}

	public bool isHPUpdate
	{
		get {return m_HPUpdateFlg ;}
	}

	public MenuRoot hasMenuRoot
	{
		get { return MyRoot ;}
	}

	public GameObject hasRoot
	{
		get {return MyRoot.gameObject;}
	}

	public QuestWorldMap hasQuestWorldMap
	{
		get {return MyQuestWorldMap;}
	}

	public CardList hasCardList
	{
		get {return MyCardList;}
	}

	public UserList hasUserList
	{
		get {return MyUserList;}
	}


	public bool isBackAction
	{
		get
		{
			return ( MyState == STATE.WAIT ) ;
		}
	}

	/// <summary>
	/// ハマる可能性のあるコール
	/// </summary>
	/// <param name="code">Code.</param>
	public void PressCall_Click( string code )
	{
		// Each known button plays the tap sound and goes to its page; any other code is ignored
		// silently.
		switch( code )
		{
			case "HomeButton" :
				CommonAudio.PlaySE( CommonAudio.SE.MAIN_MENU_TAP ) ;
				MyPageTransControl.Instance.Trans( "HomeTopMenu" ) ;
				break ;
			case "QuestButton" :
				CommonAudio.PlaySE( CommonAudio.SE.MAIN_MENU_TAP ) ;
				MyPageTransControl.Instance.Trans( "QuestWorldMenu" ) ;
				break ;
			case "GuildButton" :
				CommonAudio.PlaySE( CommonAudio.SE.MAIN_MENU_TAP ) ;
				MyPageTransControl.Instance.Trans( "GuildTopMenu" ) ;
				break ;
			case "PartyButton" :
				CommonAudio.PlaySE( CommonAudio.SE.MAIN_MENU_TAP ) ;
				MyPageTransControl.Instance.Trans( "PartySummaryMenu" ) ;
				break ;
			case "LotoButton" :
				CommonAudio.PlaySE( CommonAudio.SE.MAIN_MENU_TAP ) ;
				MyPageTransControl.Instance.Trans( "LotoMenu" ) ;
				break ;
			case "MenuButton" :
				CommonAudio.PlaySE( CommonAudio.SE.MAIN_MENU_TAP ) ;
				MyPageTransControl.Instance.Trans( "OtherTopMenu" ) ;
				break ;
			case "ChatButton" :
				CommonAudio.PlaySE( CommonAudio.SE.MAIN_MENU_TAP ) ;
				MyPageTransControl.Instance.Trans( "ChatMenu" ) ;
				break ;
		}
	}

	/// <summary>
	/// シーン遷移
	/// </summary>
	/// <param name="name">Name.</param>
	public void ChangeSceneFade( string name)
	{
		// Fades out, terminates every listed manager, then loads the named scene.
		StartCoroutine( _NextScene( name ) );
	}

	/// <summary>
	/// メニュー変更
	/// </summary>
	/// <param name="link">Link.</param>
	public bool ChangeMenu( string link, MenuManagerBase menu_manager=null)
	{
		//メニュールートを表示
		Global.SetActiveCompletion( hasRoot, true );

		//ニュース表示中なら強制終了
		GameObject newsObj = GameObject.Find( "TopNews" );
		// A news panel that is present but inactive in the hierarchy is left alone.
		if ( newsObj != null && newsObj.activeInHierarchy) {
			TopNews.close();
		}

		//部分対応
		switch( link )
		{
			case "Move1"://イベントクエスト
				link = "EventQuestTop";
				break ;
			case "Move3"://交換所へ
				link = "TradeTop";
				break ;
			case "Move4"://ストーリープレイ(巻の指定無し)
				link = "StoryPlayMain";
				break ;
			case "Move5"://ストーリープレイ(巻の指定 イベント )
                link = "StoryPlayEvent";
                break ;
            case "Move6": // Event Viewからレイドクエスト表示(とりあえずは常時出す)
                link = "RaidMain";
                break;
            case "Move7": // シリアルコード申請
                link = "SerialCode";
                break;
            case "Move9":// ヒーロー
                link = "HeroQuestTop";
                break;
            case "Move10":// パーティ編成メニュー
                link = "UnitFormation";
                break;
            case "Move11"://スキルレベルアップ元ユニット選択
                link = "PowerUpUnitSelect";
                break;
            case "Move12":// ギルドトップメニュー
                link = "GuildTop";
                break;
            case "Move13":// ジュエルショップメニュー
                link = "JuelShop";
                break;
            case "Move14":// ワールドクエスト選択メニュー
                link = "QuestWorldTop";
                break;
            case "Move20":// 無双クエストメニュー
                link = "MusouQuestTop";
                break;
		}

		//ガチャ指定
		if ( link.StartsWith( "Move2" ) && !link.StartsWith( "Move21" ) ) {
			link = link.Replace( "Move2", "RareGachaTop" );
		}else if ( link.StartsWith( "Move8" ) ) {
			link = link.Replace( "Move8", "EventGachaTop" );
		}else if ( link.StartsWith( "Move15" ) ) {
			link = link.Replace( "Move15", "LimitGachaTop" );
        }else if (link.StartsWith("Move16"))//デイリー
        {
            link = link.Replace("Move16", "QuestDailyTop");
        }
        else if (link.StartsWith("Move17"))//ストーリー
        {
            link = link.Replace("Move17", "QuestStoryTop");
        }
        else if (link.StartsWith("Move18"))//ドロップ
        {
            link = link.Replace("Move18", "QuestDropTop");
        } else if (link.StartsWith("Move19"))//スクラッチ
        {
            link = link.Replace("Move19", "ScratchGachaTop");
        } else if (link.StartsWith("Move21"))//アーミー
        {
            link = link.Replace("Move21", "ArmyGachaTop");
        }

		// Logs the link after all rewriting, which is the name the checks below see.
		GameData.DebugLog = string.Format( "MainMenu.ChangeMenue : {0}", link );

		// Exact page names go straight to a transition; any other name falls through to the
		// numbered-prefix checks.
		switch( link)
		{
			case "PanelMissionTop"  : 
				MyPageTransControl.Instance.Trans( "PanelMissionsMenu" );
				return true;

			case "EventQuestTop"    : 
                //クエストTOP経由でFLOW TOPへ戻った時はリセット
                MyPageTransControl.Instance.Trans( "EventQuestMenu",true);
				return true;

			case "HeroQuestTop":
                MyPageTransControl.Instance.Trans( "HeroQuestMenu");
                return true;

            case "MiniStoryQuest":
                MyPageTransControl.Instance.Trans("MiniStoryQuestMenu");
                return true;

            case "TradeTop"         : 
				MyPageTransControl.Instance.Trans( "TradeMenu" );
				return true;
			case "StoryPlayMain"    : 
				MyPageTransControl.Instance.Trans( "StoryViewMenu" ) ;
				return true;
			case "StoryPlayEvent"   : 
				MyPageTransControl.Instance.Trans( "EventViewMenu" ) ;
				return true;
			case "RaidPrologue"     :	
				MyPageTransControl.Instance.Trans( "RaidPrologueMenu" );
				return true;
			case "RaidMain"         :
				MyPageTransControl.Instance.Trans( "RaidMainMenu" , false);
				return true;
			case "SerialCode"       :
				MyPageTransControl.Instance.Trans( "SerialCodeMenu" );
				return true;
			case "UnitFormation"    :
				MyPageTransControl.Instance.Trans( "PartyFormationMenu" );
				return true;
			case "PowerUpUnitSelect":
				MyPageTransControl.Instance.Trans( "PartyPowerUpMenu" );
				return true;
            case "GuildTop":
                MyPageTransControl.Instance.Trans("GuildTopMenu");
                return true;
            case "JuelShop":
                MyPageTransControl.Instance.Trans("ShopMenu");
                return true;
            case "QuestWorldTop":
                MyPageTransControl.Instance.Trans("QuestWorldMenu");
                return true;
            case "MusouQuestTop":
                MyPageTransControl.Instance.Trans("MusouQuestMenu");
                return true;
		}

		// The text after the prefix is the id; anything that isn't an integer gives id -1.
		// Example: GachaID12 opens LotoMenuID with LOTO_INFO(0, 12).
		if( link.StartsWith("GachaID" ) ){
			int id;
			if( !int.TryParse( link.Replace( "GachaID", string.Empty ) ,out id ) ) id = -1;
			MyPageTransControl.Instance.Trans( "LotoMenuID", new MyPageTransControl.LOTO_INFO( 0, id ) );
			return true;
		}
		// Each prefix block below follows the same pattern: strip the prefix, parse the rest as an
		// id or use -1, and pass the id to the matching menu.
		if( link.StartsWith("RareGachaTop" ) ){
			int id;
			if( !int.TryParse( link.Replace( "RareGachaTop", string.Empty ) ,out id ) ) id = -1;
			MyPageTransControl.Instance.Trans( "RareLotoMenuID", id );
			return true;
		}
		if( link.StartsWith("EventGachaTop" ) ){
			int id;
			if( !int.TryParse( link.Replace( "EventGachaTop", string.Empty ) ,out id ) ) id = -1;
			MyPageTransControl.Instance.Trans( "EventLotoMenuID", id );
			return true;
		}
		if( link.StartsWith("LimitGachaTop" ) ){
			int id;
			if( !int.TryParse( link.Replace( "LimitGachaTop", string.Empty ) ,out id ) ) id = -1;
			MyPageTransControl.Instance.Trans( "LimitLotoMenuID", id );
			return true;
        }
        if (link.StartsWith("ScratchGachaTop"))
        {
            int id;
            if (!int.TryParse(link.Replace("ScratchGachaTop", string.Empty), out id)) id = -1;
            MyPageTransControl.Instance.Trans("ScratchLotoMenuID", id);
            return true;
        }
        if (link.StartsWith("ArmyGachaTop"))
        {
            int id;
            if (!int.TryParse(link.Replace("ArmyGachaTop", string.Empty), out id)) id = -1;
            MyPageTransControl.Instance.Trans("ArmyLotoMenuID", id);
            return true;
        }
        if ( link.StartsWith("StepUpGachaTop" ) ){
			int id;
			if( !int.TryParse( link.Replace( "StepUpGachaTop", string.Empty ) ,out id ) ) id = -1;
			MyPageTransControl.Instance.Trans( "StepUpLotoMenuID", id );
			return true;
        }
        if (link.StartsWith("ElementGachaTop"))
        {
            int id;
            if (!int.TryParse(link.Replace("ElementGachaTop", string.Empty), out id)) id = -1;
            MyPageTransControl.Instance.Trans("ElementLotoMenuID", id);
            return true;
        }
        //クエスト
        if ( link.StartsWith("QuestDailyTop") ){
            int id;
            if (!int.TryParse(link.Replace("QuestDailyTop", string.Empty), out id)) id = -1;
            MyPageTransControl.Instance.Trans("DailyQuestMenuID", id);
            return true;
		}
		if ( link.StartsWith("QuestStoryTop") ){
			int id;
			if( !int.TryParse( link.Replace( "QuestStoryTop", string.Empty ) ,out id ) ) id = -1;
			dataContainer.LoadXmlCount = 1; // 2014/12/23 立ち絵のロードを抑制するためにフラグ
			MyPageTransControl.Instance.Trans( "StoryQuestMenuID", id );
			return true;
		}
		if ( link.StartsWith("QuestDropTop") ){
			int id;
			if( !int.TryParse( link.Replace( "QuestDropTop", string.Empty ) ,out id ) ) id = -1;
			MyPageTransControl.Instance.Trans( "DropQuestMenuID", id );
			return true;
		}

		// Any other link is used unchanged as a page name; every path returns true.
		MyPageTransControl.Instance.Trans( link ) ;
		return true;
	}

	/// <summary>
	/// メニューマネージャーの切り替え（R前提）
	/// </summary>
	/// <param name="manager">Manager.</param>
	public void OpenManager( MenuManagerBase manager )
	{
		// During a running open, a request for the manager that is already current is ignored. A
		// different manager stops the running coroutine wherever it has reached and starts over
		// with the new one.
		if( MyManagerOpen != null )
		{
			if( MyNowManager != manager )
			{
				StopCoroutine( MyManagerOpen );
				MyManagerOpen = _OpenManager( manager );
				StartCoroutine( MyManagerOpen );
			}
		}
		else
		{
			MyManagerOpen = _OpenManager( manager );
			StartCoroutine( MyManagerOpen );
		}
	}

	/// <summary>
	/// メニューマネージャーの切り替え（R前提）
	/// </summary>
	/// <param name="manager">Manager.</param>
	public void OpenMenu( MenuManagerBase manager )
	{
		// A different manager gets the full switch, and the current one gets the lighter _OpenMenu
		// reload; no running-open check is made here.
		if( MyNowManager != manager)
		{
			MyManagerOpen = _OpenManager( manager );
			StartCoroutine( MyManagerOpen );
		}else
		{
			MyManagerOpen = _OpenMenu( manager );
			StartCoroutine( MyManagerOpen );
		}
	}

	/// <summary>
	/// メニューマネージャー追加
	/// </summary>
	/// <param name="manager">Manager.</param>
	public void AddManager( MenuManagerBase manager )
	{
		StartCoroutine( _AddManager( manager ) );
	}

	/// <summary>
	/// メニューマネージャー除外
	/// </summary>
	/// <param name="manager">Manager.</param>
	public void SubManager( MenuManagerBase manager )
	{
		StartCoroutine( _SubManager( manager ) );
	}

	/// <summary>
	/// メニューマネージャー切り替え
	/// </summary>
	/// <returns>The manager.</returns>
	/// <param name="manager">Manager.</param>
	private IEnumerator _OpenManager( MenuManagerBase manager )
	{
		// Phases run in order: initialize the next manager, then clean up the same manager or
		// terminate and end the old one, then terminate and end the added managers, then begin the
		// next one. Each phase polls its end check once per frame.
		MyState = STATE.MENU_OPEN ;

		MyNextManager = manager ;

		//初期化
		MyNextManager.Initialize();

		//初期化完了待ち
		do
		{
			yield return null ;

			// A cancel rolls back only the next manager and the page transition; the current
			// manager stays current and is never terminated.
			if( MyNextManager.IsInitializeCancel() )
			{
				//次から戻す

				//初期化解除
				MyNextManager.InitializeCancel() ;

				//通信中断及び表示解除
				MyPageTransControl.Instance.TransCanceled();

				MyManagerOpen = null;

				MyState = STATE.WAIT ;
				yield break ;
			}
		}while( !MyNextManager.IsInitializeEnd() ) ;

		//同じマネージャーだったらクリーンアップだけ
		if( ( MyNowManager != null ) && ( MyNowManager == MyNextManager ) )
		{
			//状態解除
			MyNowManager.Cleanup() ;

			//状態解除終了
			while( true )
			{
				yield return null ;

				if( MyNowManager.IsCleanupEnd() )
				{
					break ;
				}
			}

			// When the same manager is reopened it is cleaned up, not terminated, so it is never
			// ended.
			MyNowManager.CleanupEnd() ;
		}

		//現状のマネージャーは終了
		if( ( MyNowManager != null ) && ( MyNowManager != MyNextManager ) )
		{
			//状態解除
			MyNowManager.Terminate() ;

			//状態解除終了
			while( true )
			{
				yield return null ;

				if( MyNowManager.IsTerminateEnd() )
				{
					break ;
				}
			}

			MyNowManager.End() ;
		}
		// All added managers are told to terminate before any is waited on, so they wind down
		// together; each is then awaited and ended in list order.
		foreach( MenuManagerBase add in MyAddManagerList )
		{
			add.Terminate() ;
		}
		foreach( MenuManagerBase add in MyAddManagerList )
		{
			while( ! add.IsTerminateEnd() ) yield return null ;
			add.End() ;
		}
		MyAddManagerList.Clear() ;

		//次のマネージャー始動
		MyNextManager.Begin() ;

		//状態始動終了
		while( true )
		{
			yield return null ;

			if( MyNextManager.IsBeginEnd() )
			{
				break ;
			}
		}

		//現状を変更
		MyNowManager = MyNextManager ;

		//未使用資源開放
		Resources.UnloadUnusedAssets() ;

		//終了
		MyManagerOpen = null;
		MyState = STATE.WAIT ;
	}

	/// <summary>
	/// メニューマネージャー切り替え
	/// </summary>
	/// <returns>The manager.</returns>
	/// <param name="manager">Manager.</param>
	private IEnumerator _OpenMenu( MenuManagerBase manager )
	{
		// Reloads the current manager with MenuInitialize and MenuBegin, and uses Cleanup instead
		// of Terminate. MyNowManager must already be set.
		MyState = STATE.MENU_OPEN ;

		//初期化
		MyNowManager.MenuInitialize();

		//初期化完了待ち
		do
		{
			yield return null ;
			if( MyNowManager.IsInitializeCancel() )
			{
				//次から戻す

				//初期化解除
				MyNowManager.InitializeCancel() ;

				//通信中断及び表示解除
				MyPageTransControl.Instance.TransCanceled();

				MyManagerOpen = null;

				MyState = STATE.WAIT ;
				yield break ;
			}
		}while( !MyNowManager.IsInitializeEnd() ) ;

		//状態解除
		MyNowManager.Cleanup() ;

		//状態解除終了
		while( true )
		{
			yield return null ;

			if( MyNowManager.IsCleanupEnd() )
			{
				break ;
			}
		}
		//後始末
		MyNowManager.CleanupEnd() ;

		// Added managers are torn down just as in a full switch.
		foreach( MenuManagerBase add in MyAddManagerList )
		{
			add.Terminate() ;
		}
		foreach( MenuManagerBase add in MyAddManagerList )
		{
			while( ! add.IsTerminateEnd() ) yield return null ;
			add.End() ;
		}
		MyAddManagerList.Clear() ;

		//次のマネージャー始動
		MyNowManager.MenuBegin() ;

		//状態始動終了
		while( true )
		{
			yield return null ;

			if( MyNowManager.IsBeginEnd() )
			{
				break ;
			}
		}

		//終了
		MyManagerOpen = null;
		MyState = STATE.WAIT ;
	}

	/// <summary>
	/// 最大表示マネージャーを追加
	/// </summary>
	/// <returns>The manager.</returns>
	/// <param name="manager">Manager.</param>
	private IEnumerator _AddManager( MenuManagerBase manager )
	{
		// A manager not yet in the list is initialized, begun and then appended. One already
		// listed is re-initialized, cleaned up and begun again without a second entry. This
		// coroutine does not touch MyManagerOpen.
		MyState = STATE.MENU_OPEN;

		if (!MyAddManagerList.Contains(manager))
        {
            //初期化
            manager.Initialize();

            //初期化完了待ち
            do
            {
                yield return null;

                if (manager.IsInitializeCancel())
                {
                    //次から戻す

                    //初期化解除
                    manager.InitializeCancel();

                    //通信中断及び表示解除
                    MyPageTransControl.Instance.TransCanceled();

                    MyState = STATE.WAIT;
                    yield break;
                }
            } while (!manager.IsInitializeEnd());

            //次のマネージャー始動
            manager.Begin();

            //状態始動終了
            while (true)
            {
                yield return null;

                if (manager.IsBeginEnd())
                {
                    break;
                }
            }

            // Appended only after Begin finishes, so a cancelled or half-opened manager is not in
            // the list and a main switch will not terminate it.
            MyAddManagerList.Add(manager);
        }else
        {
            //初期化
            manager.Initialize();

            //初期化完了待ち
            do
            {
                yield return null;

                if (manager.IsInitializeCancel())
                {
                    //次から戻す

                    //初期化解除
                    manager.InitializeCancel();

                    //通信中断及び表示解除
                    MyPageTransControl.Instance.TransCanceled();

                    MyState = STATE.WAIT;
                    yield break;
                }
            } while (!manager.IsInitializeEnd());

            //状態解除
            manager.Cleanup();

            //状態解除終了
            while (true)
            {
                yield return null;

                if (manager.IsCleanupEnd())
                {
                    break;
                }
            }
            //後始末
            manager.CleanupEnd();

            //次のマネージャー始動
            manager.Begin();

            //状態始動終了
            while (true)
            {
                yield return null;

                if (manager.IsBeginEnd())
                {
                    break;
                }
            }
        }

		MyState = STATE.WAIT ;
	}

	/// <summary>
	/// 最大表示マネージャーを除外
	/// </summary>
	/// <returns>The manager.</returns>
	/// <param name="manager">Manager.</param>
	private IEnumerator _SubManager( MenuManagerBase manager )
	{
		// If the manager isn't listed, nothing yields, so the state goes back to WAIT within the
		// same call.
		MyState = STATE.MENU_OPEN;

		//終了
		if (MyAddManagerList.Contains(manager))
        {
            manager.Terminate();

            //終了待ち
            while (true)
            {
                yield return null;

                if (manager.IsTerminateEnd())
                {
                    break;
                }
            }

            manager.End();
            // Removed only after End, so a main switch during this wait still sees it in the list.
            MyAddManagerList.Remove(manager);
        }

		MyState = STATE.WAIT ;
	}

	/// <summary>
	/// シーン遷移
	/// </summary>
	/// <returns>The scene.</returns>
	/// <param name="name">Name.</param>
	private IEnumerator _NextScene( string name )
	{
		//BGM フェードアウト
		CommonAudio.StopFadeBGM() ;

		//クリックさせない
		WaitIcon.Go( 0.8f ) ;

		//フェードアウト
		FadeManager.Instance.FadeOut( 0.4f ) ;

		// Nothing in this coroutine sets the state back, so the back key stays off until the scene
		// changes.
		MyState = STATE.SCENE_CHANGE ;

		//待つ
		while( true )
		{
			yield return null ;

			if( FadeManager.Instance.isEnd )
			{
				break ;
			}
		}

		//終了
		foreach( MenuManagerBase manager in MyManagerList )
		{
			manager.Terminate() ;
		}

		// Polls each frame until every listed manager reports terminated; with an empty list it
		// exits after one frame.
		while( true )
		{
			yield return null ;

			//終了待ち
			bool loop = false ;
			foreach( MenuManagerBase manager in MyManagerList )
			{
				if( !manager.IsTerminateEnd() )
				{
					loop = true ;
					break ;
				}
			}
			if( !loop ) break ;
		}

		//後始末
		foreach( MenuManagerBase manager in MyManagerList )
		{
			manager.End() ;
		}

		//次のシーンを呼ぶ
		Application.LoadLevel( name ) ;
	}

	/// <summary>
	/// 起動
	/// </summary>
	private void _FirstMenuOpen()
	{
		// Picks the first page from MyPageData.m_LastPage; any value not listed falls to the
		// tutorial-based choice in the default case.
		MyPageTransControl.Instance.Reset();

		//クエストを強制的にロードしNewを消す準備
		dataContainer.IsReloadQuestList = true;

		//チュートリアルスキップ状態に合わせて起動画面と初BGMを設定
		bool gachaSkip 	= MyPageTutorialData.Get( MyPageTutorialData.TutorialType.GachaAction );
		bool questSkip	= MyPageTutorialData.Get( MyPageTutorialData.TutorialType.Quest );

		//ガチャスキップならBGM鳴らす
		if( gachaSkip ) CommonAudio.PlayBGM( CommonAudio.BGM.COMMON_THEME, true ) ;

		//場所を分類する
		switch (MyPageData.m_LastPage)
		{
			case MyPageData.LastPage.Quest:
				MyPageTransControl.Instance.Trans( "QuestRenewMenu" ) ;
				break;

			case MyPageData.LastPage.EventQuest:
				// Event quests return to the menu for their quest type, using the event id that
				// QuestMenu holds; unlisted types go to EventQuestMenu.
				switch (dataContainer.QuestTypeID)
				{
					case dataContainer.QuestType.Story:
						MyPageTransControl.Instance.Trans( "StoryQuestMenuID", QuestMenu.GetInstance().LinkEventID ) ;
						break;
					case dataContainer.QuestType.Drop:
						MyPageTransControl.Instance.Trans( "DropQuestMenuID", QuestMenu.GetInstance().LinkEventID ) ;
						break;
					case dataContainer.QuestType.Daily:
						MyPageTransControl.Instance.Trans( "DailyQuestMenuID", QuestMenu.GetInstance().LinkEventID ) ;
						break;
					case dataContainer.QuestType.RaidPrologue://レイドプロローグに戻る
						MyPageTransControl.Instance.Trans( "RaidPrologueMenu" ) ;
						break;
					case dataContainer.QuestType.MiniStory://ミニストーリーに戻る
						MyPageTransControl.Instance.Trans("MiniStoryQuestMenu");
						break;
					case dataContainer.QuestType.RaidMain:
					case dataContainer.QuestType.GVG:
					case dataContainer.QuestType.Musou:
					case dataContainer.QuestType.Round1:
					default:
						//行き先がない場合
						MyPageTransControl.Instance.Trans("EventQuestMenu");
						break;
				}
				break;

			case MyPageData.LastPage.StoryView:
				MyPageTransControl.Instance.Trans( "StoryMenu" ) ;
				break;

			case MyPageData.LastPage.GuildBattle:
				MyPageTransControl.Instance.Trans( "GuildBattleMenu" ) ;
				break;

			case MyPageData.LastPage.RaidMain:
				MyPageTransControl.Instance.Set( "QuestMissionMenu" ) ;
				MyPageTransControl.Instance.Trans( "RaidMainMenu" , false) ;
				break;

			case MyPageData.LastPage.HeroQuest:
				MyPageTransControl.Instance.Trans("HeroQuestMenu");
				break;
			 case MyPageData.LastPage.MusouQuest:
				MyPageTransControl.Instance.Trans("MusouQuestMenu");
				break;
			case MyPageData.LastPage.Round1Quest:
				MyPageTransControl.Instance.Trans( "Round1Menu" ) ;
				break;
			case MyPageData.LastPage.ReBattleTutorial:
				MyPageTransControl.Instance.Trans("OtherTopMenu");
				break;

			// Example: gachaSkip false opens LotoMenu; gachaSkip true with questSkip false opens
			// QuestWorldMenu; both true opens HomeTopMenu.
			default:
				//行き先がない場合
                if (!gachaSkip)//インストール幕
                {
                    MyPageTransControl.Instance.Trans("LotoMenu");
                }else if( !questSkip )//ガチャインストール後スタート
                {
                    MyPageTransControl.Instance.Trans("QuestWorldMenu");
                } else//ホーム幕
                {
                    MyPageTransControl.Instance.Trans("HomeTopMenu");
                }
				break;

		}
	}

	/// <summary>
	/// HPの更新
	/// </summary>
	private void HPUpdate()
	{
		// Projects HP from the last snapshot as UpdateUserBaseLp plus elapsed ms divided by
		// recovery_time, capped at max_hp; past comp_recovery_time it jumps straight to max_hp.
		// Example: base 10, recovery_time 300000, 450000 ms elapsed gives 11.5.
		if( dataContainer.UserBase == null ) return ;

		//現在値が最大値を超えている時（期待値を確認している時）
		if( dataContainer.UserBase.hp >= dataContainer.UserBase.max_hp ) return ;

		// Elapsed time uses local DateTime.Now against the stored update time.
		TimeSpan time = DateTime.Now - dataContainer.UpdateUserBaseTime;
		if( time.TotalMilliseconds > dataContainer.UserBase.comp_recovery_time ){

			//回復する場合、いつから数えても、次の変化が発生するタイミングを超えてはいないので、発生上限値を入れている
			dataContainer.UserBase.hp = dataContainer.UserBase.max_hp;
		}
		else
		{
			//通信した時点から1milSec毎に変化の予定(時差なし状態のまま)
			dataContainer.UserBase.hp = dataContainer.UpdateUserBaseLp + (float)( time.TotalMilliseconds / dataContainer.UserBase.recovery_time );
	
			//対象外の状態は除く
			if( dataContainer.UserBase.hp > dataContainer.UserBase.max_hp ) dataContainer.UserBase.hp = dataContainer.UserBase.max_hp;//最大値を超えていることも起こり得るので上限値
		}
		m_HPUpdateFlg = true;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		// The lists and references are reset here, before Start and before any coroutine can use
		// them.
		_Instance = this ;
		MyNowManager = null ;
		MyNextManager = null ;
		MyAddManagerList.Clear();
	}

	/// <summary>
	/// 起動
	/// </summary>
	private void Start()
	{
		// Sets up the screen chrome and starts the top-frame load that LOAD_WAIT polls; it also
		// registers this instance as the target for page-transition calls.
		FadeManager.Instance.Wait( true ) ;

		//ステータスバーは非表示

		MenuStatusBar.GetInstance().DisableBar() ;

		//背景
		BackGroundManager.SetBG( (int)BackGroundManager.BGType.MYPAGE ) ;

		//タイトル背景
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Home ) ;

		//トップメニューフレーム
		MyTopFrameLoader.Load( "TopFrame/asset_c_frame0", null ) ;

		//コール受付
		MyPageTransControl.Instance.MyMainMenu = this ;

		//状態
		MyState = STATE.INIT ;
	}

	/// <summary>
	/// 実行
	/// </summary>
	private void Update()
	{
		//HPのupdate
		HPUpdate();

		switch( MyState )
		{
		case STATE.INIT :
			// Because INIT and LOAD each take one Update, LOAD_WAIT is first checked on the third
			// frame.
			MyState = STATE.LOAD ;
			break ;

		case STATE.LOAD :
			MyState = STATE.LOAD_WAIT ;
			break ;

		case STATE.LOAD_WAIT :
			if( MyTopFrameLoader.isEnd ) 
			{

                _FirstMenuOpen();
                MyState = STATE.WAIT;
            }
			break ;

		case STATE.WAIT :
			//戻るキー
			if( Input.GetKeyUp( KeyCode.Escape ) )
			{
				// The back key is ignored while loading, during a tutorial or while any popup is
				// shown; open news is closed first.
				if ( !LoadingIcon.Instance.isActive && !MyPageTutorialManager.IsTutorial()) 
				{//ロード中、チュートリアル中は戻らない
					if( PopupBase.PopupBaseTotal() > 0 ){
						//ポップアップ表示中は何もしない
					} 
					else {

						//ミッションニュースのポップアップの終了
						if (TopNews.isActive) {
							TopNews.close();
						} else {
							bool handled = false;
							// Added managers are offered the key from the most recently added to
							// the first; the first one to return true consumes it, and only then
							// does the main manager get a turn.
							for (int i = MyAddManagerList.Count - 1; i >= 0; i--) {
								if (MyAddManagerList [i].BackAction ()) {
									handled = true;
									break;
								}
							}
							if (!handled && MyNowManager.BackAction()) {
								// This break only leaves the switch, the same as the break below.
								break;
							}
						}
					}
				}
			}
			break ;

		case STATE.MENU_OPEN :
			break ;

		case STATE.SCENE_CHANGE :
			break ;
		}

	}
}
