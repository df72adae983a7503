// The start's scene table: what Unity's build settings and scene files would hold. No scene file exists, so each
// scene is its root objects, made with the classes that the code names as that scene's roots (notes/jobs.md §1.2).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Start
{
	public static class SceneTable
	{
		// The start's common objects, kept through every scene (DontDestroyOnLoad); a debug scene played first holds them itself.
		static readonly string[] StartCommon = { "CommonUIRoot:CommonUIRoot",
				"CommonUIRoot/FadeManager:FadeManager,UI2DSprite", "CommonUIRoot/LoadingIcon:LoadingIcon",
				"CommonUIRoot/FrontmostCamera:FrontmostCamera,Camera", "CommonUIRoot/CommonAudio:CommonAudio,AudioManager",
				"CommonUIRoot/XUIManager:XUIManager", "CommonUIRoot/ResourceRetention_Font:ResourceRetention_Font",
				"CommonUIRoot/XUIManager/XUILocalResources:", "CommonUIRoot/XUIManager/XUILocalResources/font:",
				"CommonUIRoot/XUIManager/XUILocalResources/animator:", "AssetBundleManager:AssetBundleManager" };

		static string[] Concat(params string[][] parts) { return parts.SelectMany(p => p).ToArray(); }

		// Each scene: its name, then its objects as "[-]Parent/Name[#Tag]:Component,Component" ("-": made inactive), and its
		// wiring as "Path>field=Path" (the field of a component on the first object gets the second object, or its component
		// of the field's type; a path the scene does not make names an object kept from the scene before; "Path>field=Path.Method":
		// an event list field gets that method of the second object's script; "Path>field=Path,Path": an array field; "Path>field=3": a number or a text, or an array field's length, its entries empty; "Path>field=80 80 1": a vector; "Path>field=Name": a field of an asset type (a material ...) gets a blank asset of that name; a prefab's own name is its root). Index 0 is StartUp.
		static readonly string[][] Scenes =
		{
			Concat(new[] { "StartUp", "StartUp:StartUp", "-NCMBManager:", "-NCMBSettings:" }, StartCommon,
				new[] { "NativeGameService:NativeGameService", "NativePluginBilling:NativePluginBilling" }),
			new[] { "Title", "TitleRoot:TitleRoot,ServerConnect", "TitleRoot/TitleBG:OnEventSendMessage", "TitleRoot/TitleBG>MyReceiver=TitleRoot",
				"TitleRoot/MyButtonsObject:", "TitleRoot/MyButtonsObject/IDConnectButton:OnEventSendMessage",
				"TitleRoot/MyButtonsObject/IDConnectButton>MyReceiver=TitleRoot", "TitleRoot/MyButtonsObject/AgreementButton:OnEventSendMessage", "AgreementButton>MyReceiver=TitleRoot",
				"TitleRoot/MyButtonsObject/ContactUsButton:OnEventSendMessage", "ContactUsButton>MyReceiver=TitleRoot", "TitleRoot/MyButtonsObject/CacheClearButton:OnEventSendMessage", "CacheClearButton>MyReceiver=TitleRoot",
				"TitleRoot/MyGameServiceButtonObject:", "TitleRoot/MyGameServiceButtonObject/GameServiceButton:OnEventSendMessage", "GameServiceButton>MyReceiver=TitleRoot" },
			new[] { "Maintenance", "MaintenanceRoot:MaintenanceRoot", "MaintenanceRoot/ContactButton:OnEventSendMessage", "ContactButton>MyReceiver=MaintenanceRoot", "MaintenanceRoot/ExitButton:OnEventSendMessage", "ExitButton>MyReceiver=MaintenanceRoot" },
			new[] { "DataCheck", "DataCheckRoot:DataCheckRoot" },
			new[] { "Tutorial", "TutorialRoot:TutorialRoot" },
			new[] { "Tutorial_Agreement", "TutorialAgreement:TutorialAgreement", "TutorialAgreement/MyConsentWindowObject:", "TutorialAgreement/MyConsentWindowObject/ConsentYes:OnEventSendMessage",
				"ConsentYes>MyReceiver=TutorialAgreement", "TutorialAgreement/MyConsentWindowObject/ConsentNo:OnEventSendMessage", "ConsentNo>MyReceiver=TutorialAgreement", "TutorialAgreement/MyConsentWindowObject/Agreement:OnEventSendMessage", "Agreement>MyReceiver=TutorialAgreement",
				"TutorialAgreement/MyConfirmationCameraObject:", "TutorialAgreement/MyConfirmationCameraObject/MyConfirmationWindowObject:",
				"TutorialAgreement/MyConfirmationCameraObject/MyConfirmationWindowObject/ConfirmationYes:OnEventSendMessage", "ConfirmationYes>MyReceiver=TutorialAgreement",
				"TutorialAgreement/MyConfirmationCameraObject/MyConfirmationWindowObject/ConfirmationNo:OnEventSendMessage", "ConfirmationNo>MyReceiver=TutorialAgreement" },
			new[] { "FirstDownload", "FirstDownloadRoot:FirstDownloadRoot", "LoadingAtlas:AssetBundleLoadAtlas" },
			new[] { "Prologue", "PrologueRoot:PrologueRoot" },
			new[] { "Story", "StoryManager:StoryManager", "StoryManager/mListRootObj:", "StoryManager/mListRootObj/mBackLogManager:BackLogManager", "StoryManager/StoryTapButton:StoryTapButton",
				"StoryManager/BtnLog:BtnLog,BoxCollider", "StoryManager/mListRootObj/BtnClose:BtnClose,BoxCollider", "StoryManager/StorySkipButton:StorySkipButton,BoxCollider", "StoryManager/StoryBackButton:StoryBackButton,BoxCollider",
				"-StoryManager/mListRootObj/mBackLogManager/mLogMsg0:LogMessage", "-StoryManager/mListRootObj/mBackLogManager/mLogMsg1:LogMessage", "-StoryManager/mListRootObj/mBackLogManager/mLogMsg2:LogMessage", "-StoryManager/mListRootObj/mBackLogManager/mLogMsg3:LogMessage", "-StoryManager/mListRootObj/mBackLogManager/mLogMsg4:LogMessage", "-StoryManager/mListRootObj/mBackLogManager/mLogMsg5:LogMessage",
				"mBackLogManager>mLogMsg=mLogMsg0,mLogMsg1,mLogMsg2,mLogMsg3,mLogMsg4,mLogMsg5" },
			new[] { "BattleLoad", "BattleLoadAsync:BattleLoadAsync" },
			new[] { "Battle", "BattleController:BattleController", "BattleManager#BattleManager:Battle.BattleManager_Script,EffectManager_Script,PointItemManager,XMLEditor",
				"BattleManager>mBattleRoot=BattleRoot",
				"-BattleManager/SkillMenuSelect:SkillMenuSelect", "BattleManager/SkillBack:SkillBack", "BattleManager/SkillFront:SkillBack", "TouchManager:TouchManager", "TouchManager>mSkillMenuObj=SkillMenuSelect", "BattleManager/Button_Menu:BtnMenu,BoxCollider", "BattleManager/Button_Quick:QuickButton,BoxCollider", "BattleManager/Button_Auto:AutoButton,BoxCollider", "BattleManager/Button_Lv:LevelUpButton,BoxCollider",
				"-BattleManager/mTileMap:TileMap", "BattleManager/Card0:PlayerCard,BoxCollider", "BattleManager/Card1:PlayerCard,BoxCollider", "BattleManager/Card2:PlayerCard,BoxCollider", "BattleManager/Card3:PlayerCard,BoxCollider", "BattleManager/Card4:PlayerCard,BoxCollider",
				"BattleManager/mUiCameraObj:Camera", "mUiCameraObj>m_Orthographic=True", "mUiCameraObj>m_OrthographicSize=568", "mUiCameraObj>m_NearClipPlane=-10", "mUiCameraObj>m_Depth=10", "-BattleManager/mUnitLevelUpObj:UnitLevelUp", "-BattleManager/mResultMenuObj:ResultMenu", "BattleManager/mAudioManager:AudioManager", "BattleManager/mSkillAudioManager:AudioManager", "BattleManager/mAtkSeAudioManager:AudioManager", "BattleManager>mAudioManager=mAudioManager", "BattleManager>mSkillAudioManager=mSkillAudioManager", "BattleManager>mAtkSeAudioManager=mAtkSeAudioManager", "mAudioManager>mSeClip=39", "mSkillAudioManager>mSeClip=39", "mAtkSeAudioManager>mSeClip=39", "-BattleManager/mContinueSelectObj:ContinueMenu", "BattleManager/mContinueSelectObj/BtnYes:ContinueSelect,BoxCollider", "BattleManager/mContinueSelectObj/BtnNo:ContinueSelect,BoxCollider", "mContinueSelectObj>mBtnYes=BtnYes", "mContinueSelectObj>mBtnNo=BtnNo",
				"BattleManager/mContinueSelectObj/mDropSelect0:BattleDropSelect", "BattleManager/mContinueSelectObj/mDropSelect1:BattleDropSelect", "BattleManager/mContinueSelectObj/mDropSelect2:BattleDropSelect", "BattleManager/mContinueSelectObj/mDropSelect3:BattleDropSelect", "BattleManager/mContinueSelectObj/mDropSelect4:BattleDropSelect", "BattleManager/mContinueSelectObj/mDropSelect5:BattleDropSelect", "BattleManager/mContinueSelectObj/mDropSelect6:BattleDropSelect", "BattleManager/mContinueSelectObj/mDropSelect7:BattleDropSelect", "BattleManager/mContinueSelectObj/mDropSelect8:BattleDropSelect", "BattleManager/mContinueSelectObj/mDropSelect9:BattleDropSelect", "mContinueSelectObj>mDropSelect=mDropSelect0,mDropSelect1,mDropSelect2,mDropSelect3,mDropSelect4,mDropSelect5,mDropSelect6,mDropSelect7,mDropSelect8,mDropSelect9",
				"-BattleManager/mMenuSelectObj:", "BattleManager/mMenuSelectObj/BtnRetire:UIButtonActivate,BoxCollider", "-BattleManager/mLastSelectObj:LastSelectMenu", "BattleManager/mLastSelectObj/BtnYes:BtnLastSelect,BoxCollider", "BattleManager/mLastSelectObj/BtnNo:BtnLastSelect,BoxCollider",
				"BtnRetire>target=mLastSelectObj", "mLastSelectObj>mBtnYes=BattleManager/mLastSelectObj/BtnYes", "mLastSelectObj>mBtnNo=BattleManager/mLastSelectObj/BtnNo",
				"Card1>mCardID=1", "Card2>mCardID=2", "Card3>mCardID=3", "Card4>mCardID=4", "BattleManager>mPlayerCard=Card0,Card1,Card2,Card3,Card4" },	// the UI camera as NGUI's: orthographic, a unit a screen pixel, drawn over the rest
			new[] { "BattleEndScene", "BattleEndScene:BattleEndScene" },
			new[] { "Tutorial_NameEntry", "TutorialNameEntry:TutorialNameEntry", "TutorialNameEntry/MyNameEntryInput:UIInput", "MyNameEntryInput>onSubmit=TutorialNameEntry.OnChange_Input",
				"TutorialNameEntry/Random:OnEventSendMessage", "Random>MyReceiver=TutorialNameEntry", "TutorialNameEntry/MyConnectButtonObject_False:",
				"TutorialNameEntry/MyConnectButtonObject_True:", "TutorialNameEntry/MyConnectButtonObject_True/Enter:OnEventSendMessage", "Enter>MyReceiver=TutorialNameEntry" },
			new[] { "Tutorial_Login", "TutorialLogin:TutorialLogin,ServerConnect" },
			new[] { "MyPage", "MenuRoot:MenuRoot", "MainMenu:MainMenu", "MainMenu/WorldCamera:Camera", "MainMenu/WorldCamera/QuestWorldMap:QuestWorldMap", "MainMenu/CardList:CardList", "MainMenu/PartyManager:PartyMenu", "MainMenu/PartyManager>m_CardList=MainMenu/CardList", "MainMenu/CardList/PartyMod:OnClickCallAction",
				"MainMenu/CardList/Evolution:OnClickCallAction,UISprite,ButtonCollider", "MainMenu/CardList/PowerUp:OnClickCallAction,UISprite,ButtonCollider", "MainMenu/CardList/Sale:OnClickCallAction,UISprite",
				"MainMenu/CardList/SortFrame:OnClickCallAction", "MainMenu/CardList/Summary:OnClickCallAction,UISprite,ButtonCollider", "MainMenu/CardList/Summary2:OnClickCallAction", "MainMenu/CardList/RejectPartyCard:OnClickCallAction", "MainMenu/CardList/ChangeViewButton:OnClickCallAction", "MainMenu/CardList/SaleConfine:OnClickCallAction,UISprite,ButtonCollider", "MainMenu/CardList/Background:UISprite", "MainMenu/CardList/SortTypeImage:UISprite", "MainMenu/CardList/IsFiltering:UISprite", "MainMenu/CardList/InfoText:UILabel", "MainMenu/CardList/TargetCount:UILabel", "MainMenu/CardList/TotalPrise:UILabel", "MainMenu/CardList/Money:UILabel",
				"MainMenu/MyUserList:UserList", "MainMenu/MyUserList/m_Panel:UIPanel,UIScrollView", "-MainMenu/MyUserList/m_Prefab:UserListNode", "MainMenu/MyUserList/m_Prefab/NameValue:UILabel", "MainMenu/MyUserList/m_Prefab/LVValue:UILabel", "MainMenu/MyUserList/m_Prefab/HPValue:UILabel", "MainMenu/MyUserList/m_Prefab/AtkValue:UILabel", "MainMenu/MyUserList/m_Prefab/DefValue:UILabel", "MainMenu/MyUserList/m_Prefab/RankValue:UILabel", "MainMenu/MyUserList/m_Prefab/DayTimeValue:UILabel", "MainMenu/MyUserList/m_Prefab/Release:OnClickCallAction", "MainMenu/MyUserList/m_Prefab/OK:OnClickCallAction", "MainMenu/MyUserList/m_Prefab/NO:OnClickCallAction", "MainMenu/MyUserList/m_Prefab/Cancel:OnClickCallAction",
				"MenuStatusBar:MenuStatusBar", "MenuStatusBar/m_MoneyJuelBar:", "MenuStatusBar/m_MoneyJuelBar/BarCoin:BarCoinUpdate", "MenuStatusBar/m_MoneyJuelBar/BarCoin/m_CoinValue:UILabel",
				"MenuStatusBar/m_MoneyJuelBar/BarJuel:BarJuelUpdate", "MenuStatusBar/m_MoneyJuelBar/BarJuel/m_JuelValue:UILabel", "BarCoin>m_CoinValue=m_CoinValue", "BarJuel>m_JuelValue=m_JuelValue",
				"MenuFrame:MenuFrame", "MainMenu/Footer:", "MainMenu/Footer/HomeButton:OnEventSendMessage", "HomeButton>MyReceiver=MainMenu", "MainMenu/Footer/QuestButton:OnEventSendMessage", "QuestButton>MyReceiver=MainMenu", "MainMenu/Footer/GuildButton:OnEventSendMessage", "GuildButton>MyReceiver=MainMenu", "MainMenu/Footer/PartyButton:OnEventSendMessage", "PartyButton>MyReceiver=MainMenu", "MainMenu/Footer/LotoButton:OnEventSendMessage", "LotoButton>MyReceiver=MainMenu", "MainMenu/Footer/MenuButton:OnEventSendMessage", "MenuButton>MyReceiver=MainMenu", "MainMenu/Footer/ChatButton:OnEventSendMessage", "ChatButton>MyReceiver=MainMenu",
				"BackGroundManager:BackGroundManager", "BackGroundCamera_0:", "UICamera_60:", "UICamera_70:", "PopupRoot:", "MyPageMainMenuPrefab:", "MyPageMainMenuPrefab/Depth_50:", "MyPageMainMenuPrefab/Depth_50/Title:UISprite", "FrontmostScreen_55:", "-FrontmostScreen_55/TopNews:TopNews", "GachaEffectWindow:GachaEffectWindow", "GachaEffectWindow/m_Plane:OnClickCallAction", "GachaEffectWindow/m_SkipButton:OnClickCallAction", "GachaEffectWindow>m_Plane=GachaEffectWindow/m_Plane", "GachaEffectWindow>m_SkipButton=GachaEffectWindow/m_SkipButton",
				"EvolutionWindow:EvolutionWindow", "EvolutionWindow/m_Plane:OnClickCallAction", "EvolutionWindow>m_Plane=EvolutionWindow/m_Plane" },	// the evolution's window (its animation, then a tap on it)
			new[] { "FullDownload", "FullDownloadRoot:FullDownloadRoot", "FullDownloadRoot/BackButton:OnEventSendMessage", "BackButton>MyReceiver=FullDownloadRoot" },
			// the debug scenes, which a developer plays in the editor (GAME_SCENE): the API test signs in by itself (account 7) and steps the
			// connection, so the data editor and the story
			// select are beside it; the story select also holds the start's common objects, which the Story scene uses
			new[] { "ApiTestScene", "ApiTestScene:ApiTestScene", "CommonUIRoot:CommonUIRoot", "CommonUIRoot/LoadingIcon:LoadingIcon", "CommonUIRoot/XUIManager:XUIManager", "CommonUIRoot/XUIManager/XUILocalResources:", "CommonUIRoot/XUIManager/XUILocalResources/font:", "CommonUIRoot/XUIManager/XUILocalResources/animator:" },
			new[] { "DebugEditData", "ApiTestScene:ApiTestScene", "DebugEditData:DebugEditData", "CommonUIRoot:CommonUIRoot", "CommonUIRoot/LoadingIcon:LoadingIcon", "CommonUIRoot/XUIManager:XUIManager", "CommonUIRoot/XUIManager/XUILocalResources:", "CommonUIRoot/XUIManager/XUILocalResources/font:", "CommonUIRoot/XUIManager/XUILocalResources/animator:" },
			Concat(new[] { "DebugStorySelect", "ApiTestScene:ApiTestScene", "DebugStorySelect:DebugStorySelect" }, StartCommon),
			// the skill viewer: its buttons put a unit and its skill's effect on the panel under the skill camera, play the skill, show its range
			new[] { "DebugSkillView", "SkillCamera:Camera,SkillAnimeCamera,AudioManager", "PanelObj:", "SkillView:DebugSkillView,BoxCollider", "SkillPlay:DebugSkillPlay,BoxCollider",
				"SkillRange:DebugSkillRange,BoxCollider", "SphereObj:", "LineObj:", "SkillCamera>mPanelTrans=PanelObj", "SkillRange>Panel=PanelObj",
				"SkillView>UnitID=177", "SkillView>SkillID=1", "SkillRange>RangeWid=300", "SkillRange>RangeHei=300" },
		};

		// What a prefab held that the code looks up by name: the prefab's name (or the name of the field that refers to it; a list's
		// entry: the list's name and index, after its owner's name and a "/" where another list's entry has the same name), then its objects, written as in a scene.
		static readonly string[][] Prefabs =
		{
			new[] { "MyPageTutorialGacha", "MyPageTutorialGacha:MyPageTutorialGacha" }, new[] { "MyPageTutorialChat", "MyPageTutorialChat:MyPageTutorialChat" },	// the in-menu guides (MyPageTutorialManager)
			new[] { "GuildEmblemEffectWindow", "EffectText:UILabel", "CloseButton:OnClickCallAction" }, new[] { "UserEmblemEffectWindow", "EffectText:UILabel", "CloseButton:OnClickCallAction" },	// the emblems' effect windows
			new[] { "RaidVersus", "MyRaidTPManager:RaidTPManager", "MyRaidTPManager/TPButton:OnEventSendMessage", "TPButton>MyReceiver=MyRaidTPManager", "MyRaidBossObject:", "MyRaidBossObject/RaidBossButton:OnEventSendMessage", "RaidBossButton>MyReceiver=RaidVersus" },	// the player's boss, shown with its button while it is there
			new[] { "RaidQuestFailed", "MyHelpObject:", "MyHelpObject/HelpAllButton:BoxCollider,OnEventSendMessage", "MyHelpObject/HelpAllButton/MyHelpAllONSprite:", "MyHelpObject/HelpGuildButton:UISprite,BoxCollider,OnEventSendMessage", "MyHelpObject/HelpGuildButton/MyHelpGuildONSprite:", "MyOKObject:", "MyOKObject/Button_OK:BoxCollider,OnEventSendMessage", "MyYESObject:", "MyYESObject/Button_Yes:BoxCollider,OnEventSendMessage", "MyNOObject:", "MyNOObject/Button_No:BoxCollider,OnEventSendMessage", "RaidQuestFailed:RaidQuestFailed",
				"HelpAllButton>MyReceiver=RaidQuestFailed", "HelpGuildButton>MyReceiver=RaidQuestFailed", "Button_OK>MyReceiver=RaidQuestFailed", "Button_Yes>MyReceiver=RaidQuestFailed", "Button_No>MyReceiver=RaidQuestFailed", "RaidQuestFailed>MyHelpGuildCollider=HelpGuildButton", "RaidQuestFailed>MyHelpGuildFrameSprite=HelpGuildButton" },	// a lost raid fight's result: OK, or the help request (to all or to the guild, the guild's button off without one) and yes / no
			new[] { "RaidQuestSuccess", "Button_OK:BoxCollider,OnEventSendMessage", "Button_OK>MyReceiver=RaidQuestSuccess" },	// a finished raid boss's result
			new[] { "RaidPrologueClearPopup", "Button_OK:BoxCollider,OnEventSendMessage", "Button_OK>MyReceiver=RaidPrologueClearPopup", "Button_WEB:BoxCollider,OnEventSendMessage", "Button_WEB>MyReceiver=RaidPrologueClearPopup" },	// the raid prologue's clear reward
			new[] { "RaidPrologue", "MyInArea:", "MyInArea/BannerButton:BoxCollider,OnEventSendMessage", "BannerButton>MyReceiver=RaidPrologue", "MyInArea/DetailButton:BoxCollider,OnEventSendMessage", "DetailButton>MyReceiver=RaidPrologue", "MyInArea/RewardButton:BoxCollider,OnEventSendMessage", "RewardButton>MyReceiver=RaidPrologue",
				"MyInArea/MyRaidTransObject:", "MyInArea/MyRaidTransObject/RaidTransButton:BoxCollider,OnEventSendMessage", "RaidTransButton>MyReceiver=RaidPrologue" },	// the raid prologue's screen: its banner, detail and reward pages, and the way to the raid once cleared
			new[] { "RaidBossPop", "MyInAreaPopMovie:", "MyInAreaPopMovie/PopMovie:BoxCollider,OnEventSendMessage", "PopMovie>MyReceiver=RaidBossPop" },	// the raid boss's arrival movie, a tap on it goes on to the raid
			new[] { "Raid_btnStartNormal", "Raid_btnStartNormal:OnClickCallAction", "RaidNormalLP:UILabel" }, new[] { "Raid_btnStartHard", "Raid_btnStartHard:OnClickCallAction", "RaidHardLP:UILabel" },	// the raid confirmation's start buttons and their costs
			new[] { "SelectEventMenu", "EventBanner:" },	// where the event list's page (XUI EventBanner.xml) puts its banners
			new[] { "SettingMenu", "m_Sliders0:UISlider", "m_Sliders0/Bar:UISprite", "m_Sliders0>foregroundWidget=m_Sliders0/Bar", "m_Sliders1:UISlider", "m_Sliders1/Bar:UISprite", "m_Sliders1>foregroundWidget=m_Sliders1/Bar", "m_Sliders2:UISlider", "m_Sliders2/Bar:UISprite", "m_Sliders2>foregroundWidget=m_Sliders2/Bar" },	// the BGM, SE and voice sliders, each along its bar
			new[] { "ProfileMenu", "MyAchievementsObject:", "MyAchievementsObject/AchievementsButton:BoxCollider,OnEventSendMessage", "AchievementsButton>MyReceiver=ProfileMenu" },
			new[] { "UnitArousalWindows", "YesButton:OnEventSendMessage", "YesButton>MyReceiver=UnitArousalWindows", "NoButton:OnEventSendMessage", "NoButton>MyReceiver=UnitArousalWindows" },
			new[] { "PopupNameChange", "m_InputText:UIInput", "PopupNameChange:PopupNameChange", "m_InputText>onSubmit=PopupNameChange.onChange" },
			new[] { "OtherTopMenu", "Badge:OnClickCallAction", "Setting:OnClickCallAction", "Profile:OnClickCallAction", "Friend:OnClickCallAction", "CardList:OnClickCallAction", "SerialCode:OnClickCallAction", "FullDownload:OnClickCallAction", "Item:OnClickCallAction", "HowToPlay:OnClickCallAction", "Rule:OnClickCallAction", "ReTutorial:OnClickCallAction", "Story:OnClickCallAction" },
			new[] { "Unit0177", "AnimCamera:", "EnemyTrans:" }, new[] { "Unit0416", "AnimCamera:", "EnemyTrans:" }, new[] { "Unit0272", "AnimCamera:", "EnemyTrans:" }, new[] { "Unit0124", "AnimCamera:", "EnemyTrans:" }, new[] { "Unit0361", "AnimCamera:", "EnemyTrans:" },	// the tutorial battle's five heroes: the points their skill animation moves (the camera, the targets)
			new[] { "TutorialMixPanel", "mP3Button0:TutorialButton,BoxCollider", "-mP3Button1:TutorialButton,BoxCollider", "-mP3Button2:TutorialButton,BoxCollider", "-mP3Button3:TutorialButton,BoxCollider", "-mSkipBtn:TutoSkipButton,BoxCollider", "mP3Arrow0:", "-mP3Arrow1:", "-mP3Arrow2:", "-mP3Arrow3:", "mP9UnitTapS:", "mP9UnitTapS/mBoxTapS:BoxCollider", "mP9UnitTapE:", "mP9UnitTapE/mBoxTapE:BoxCollider", "mP13UnitTapS:", "mP13UnitTapS/mBoxTap13S:BoxCollider", "mP13UnitTapE:", "mP13UnitTapE/mBoxTap13E:BoxCollider", "mBoxTapS>m_Size=80 80 1", "mBoxTapE>m_Size=80 80 1", "mBoxTap13S>m_Size=80 80 1", "mBoxTap13E>m_Size=80 80 1", "TutorialMixPanel:BattleTutorialMix", "TutorialMixPanel>mP3ButtonObj=mP3Button0,mP3Button1,mP3Button2,mP3Button3", "TutorialMixPanel>mP3Button=mP3Button0,mP3Button1,mP3Button2,mP3Button3", "TutorialMixPanel>mP3ArrowObj=mP3Arrow0,mP3Arrow1,mP3Arrow2,mP3Arrow3", "mP3Button0>mBoxCollider=mP3Button0", "mP3Button1>mBoxCollider=mP3Button1", "mP3Button2>mBoxCollider=mP3Button2", "mP3Button3>mBoxCollider=mP3Button3" },	// the tutorial battle's buttons over the four card icons, shown one by one; the drags' start and end boxes on their marks, 80 px wide (a finger's touch, not one pixel)
			new[] { "LotoStepUpPrefab", "MyStepUpBGLoad:AssetBundleLoadObject", "MyStepUpMaterLoad:AssetBundleLoadObject", "MyMaterMaxLoad:AssetBundleLoadObject", "Stage1Step0:AssetBundleLoadObject", "Stage1Step1:AssetBundleLoadObject", "Stage1Step2:AssetBundleLoadObject", "Stage1Step3:AssetBundleLoadObject", "Stage1Step4:AssetBundleLoadObject", "Stage2Step0:AssetBundleLoadObject", "Stage2Step1:AssetBundleLoadObject", "Stage2Step2:AssetBundleLoadObject", "Stage2Step3:AssetBundleLoadObject", "Stage2Step4:AssetBundleLoadObject", "LotoStepUpPrefab:LotoStepUpPrefab", "LotoStepUpPrefab>MyStage1StepOnLoads=Stage1Step0,Stage1Step1,Stage1Step2,Stage1Step3,Stage1Step4", "LotoStepUpPrefab>MyStage2StepOnLoads=Stage2Step0,Stage2Step1,Stage2Step2,Stage2Step3,Stage2Step4", "LotoStepUpPrefab>MyMaterSliderValue=3", "StepUp1Button:OnEventSendMessage", "StepUp1Button>MyReceiver=LotoStepUpPrefab", "StepUp10Button:OnEventSendMessage", "StepUp10Button>MyReceiver=LotoStepUpPrefab",
				"Stage1Step0>MyPath=LotoImage/StepUp/stage1_step1", "Stage1Step1>MyPath=LotoImage/StepUp/stage1_step2", "Stage1Step2>MyPath=LotoImage/StepUp/stage1_step3", "Stage1Step3>MyPath=LotoImage/StepUp/stage1_step4", "Stage1Step4>MyPath=LotoImage/StepUp/stage1_step5",
				"Stage2Step0>MyPath=LotoImage/StepUp/stage2_step1", "Stage2Step1>MyPath=LotoImage/StepUp/stage2_step2", "Stage2Step2>MyPath=LotoImage/StepUp/stage2_step3", "Stage2Step3>MyPath=LotoImage/StepUp/stage2_step4", "Stage2Step4>MyPath=LotoImage/StepUp/stage2_step5" },	// the art of each stage's steps (the step shown loads its own)
			new[] { "LotoBeginnerSUPrefab", "MyStepUpBGLoad:AssetBundleLoadObject", "Stage1Step0:AssetBundleLoadObject", "Stage1Step1:AssetBundleLoadObject", "Stage1Step2:AssetBundleLoadObject", "Stage1Step3:AssetBundleLoadObject", "Stage1Step4:AssetBundleLoadObject", "LotoBeginnerSUPrefab:LotoBeginnerSUPrefab", "LotoBeginnerSUPrefab>MyStage1StepOnLoads=Stage1Step0,Stage1Step1,Stage1Step2,Stage1Step3,Stage1Step4", "BeginnerSU10Button:OnEventSendMessage", "BeginnerSU10Button>MyReceiver=LotoBeginnerSUPrefab", "UnitListButton:OnEventSendMessage", "UnitListButton>MyReceiver=LotoBeginnerSUPrefab", "HelpWebViewButton:OnEventSendMessage", "HelpWebViewButton>MyReceiver=LotoBeginnerSUPrefab" },
			new[] { "LotoElementPrefab", "MyElementBGLoad:AssetBundleLoadObject", "MyCursorLoad:AssetBundleLoadObject", "Unit0:AssetBundleLoadUITexture", "Unit1:AssetBundleLoadUITexture", "Unit2:AssetBundleLoadUITexture", "Unit3:AssetBundleLoadUITexture", "Unit4:AssetBundleLoadUITexture", "LotoElementPrefab:LotoElementPrefab", "LotoElementPrefab>MyElementUnitLoader=Unit0,Unit1,Unit2,Unit3,Unit4", "Element1Button:OnEventSendMessage", "Element1Button>MyReceiver=LotoElementPrefab", "Element10Button:OnEventSendMessage", "Element10Button>MyReceiver=LotoElementPrefab",
				"RedElementButton:OnEventSendMessage", "RedElementButton>MyReceiver=LotoElementPrefab", "BlueElementButton:OnEventSendMessage", "BlueElementButton>MyReceiver=LotoElementPrefab", "GreenElementButton:OnEventSendMessage", "GreenElementButton>MyReceiver=LotoElementPrefab",
				"YellowElementButton:OnEventSendMessage", "YellowElementButton>MyReceiver=LotoElementPrefab", "PurpleElementButton:OnEventSendMessage", "PurpleElementButton>MyReceiver=LotoElementPrefab", "UnitListButton:OnEventSendMessage", "UnitListButton>MyReceiver=LotoElementPrefab", "HelpWebViewButton:OnEventSendMessage", "HelpWebViewButton>MyReceiver=LotoElementPrefab" },
			new[] { "EvolutionWindow/m_PrefabAnimManager", "EvolutionWindow/m_PrefabAnimManager:EvoAnimManager", "EvolutionWindow/m_PrefabAnimManager>m_Mtch1=Material", "EvolutionWindow/m_PrefabAnimManager>m_Mtch2=Material" },	// the evolution's animation and the materials it shows the new card with
			new[] { "EvolutionMemberMenu", "m_EvoButton:OnClickCallAction,ButtonCollider,BoxCollider", "EvolutionMemberMenu:EvolutionMember", "EvolutionMemberMenu>m_EvoButtonCol=m_EvoButton" },	// the evolve button: its tap and its collider, switched off while the card falls short
			new[] { "ListData1/ListData3", "ListData1/ListData3:UnitDamage", "ListData1/ListData3>mSpriteImage=70" },	// the battle data list's (BCData's ListData1) damage numbers: ten digits in each of seven looks
			new[] { "MyNameEntryConfirmationPopupPrefab", "MyPupupWindow:", "MyPupupWindow/Button_Yes:BoxCollider,OnEventSendMessage", "MyPupupWindow/Button_No:BoxCollider,OnEventSendMessage", "MyPupupWindow/MyTitleLabel:UILabel", "MyPupupWindow/MyNameLabel:UILabel", "MyTitleLabel>mText={0}", "MyNameLabel>mText={0}", "MyNameEntryConfirmationPopupPrefab:NameEntryConfirmationPopup", "Button_Yes>MyReceiver=MyNameEntryConfirmationPopupPrefab", "Button_No>MyReceiver=MyNameEntryConfirmationPopupPrefab" },
			new[] { "PopupIdConnect", "m_InputId:UIInput", "m_InputPass:UIInput", "PopupIdConnect:PopupIdConnect", "m_InputId>onSubmit=PopupIdConnect.onChange", "m_InputPass>onSubmit=PopupIdConnect.onChange" },
			new[] { "LotoAnimMenu", "LotoAnimMenu:GachaSceneManager", "-m_Prefab:GachaScene,Animator,Animation", "m_Prefab/cameraCtrl:Animation", "m_Prefab/jewelModel:Animator", "m_Prefab/multiGoldEffect:Animator", "m_Prefab/multiRainbowEffect:Animator", "m_Prefab/multiGoldBreakWEffect:Animator", "m_Prefab/multiGoldBreakREffect:Animator", "m_Prefab/multiGoldREffect:Animator" },
			new[] { "Round1Quest", "ArrowLeft:OnClickCallAction", "ArrowRight:OnClickCallAction", "DetailButton:OnClickCallAction", "RewardButton:OnClickCallAction", "StartButton:OnClickCallAction" },
			new[] { "GuildEmblemIcon", "SelectFlame:UISprite", "SetFrame:UISprite" },
			new[] { "BadgePowerUpWindow", "m_PrefabEffect:BadgeAnimManager,Animator", "BadgePowerUpWindow>m_PrefabEffect=m_PrefabEffect", "PlusButton:OnLongPress", "MinusButton:OnLongPress" },
			new[] { "QuestStartRound1", "SkillViewButton:OnClickCallAction", "StartButton:OnClickCallAction", "StartButton/StartButtonImage:UISprite" },
			new[] { "Story_btnStartLv1", "Story_btnStartLv1:OnClickCallAction", "LabelLPLv1:UILabel" },
			new[] { "Story_btnStartLv2", "Story_btnStartLv2:OnClickCallAction", "LabelLPLv2:UILabel" },
			new[] { "Story_btnStartLv3", "Story_btnStartLv3:OnClickCallAction", "LabelLPLv3:UILabel" },
			new[] { "MedalNode", "MainFrame:UISprite", "MedalValue:UILabel", "Summon1:OnClickCallAction,UISprite", "Summon10:OnClickCallAction,UISprite" },
			new[] { "SelectPartyMenu", "m_Panel:UIPanel,UIScrollView", "m_Panel/m_Center:UICenterOnChild", "SelectPartyMenu>m_Panel=m_Panel", "SelectPartyMenu>m_Center=m_Panel/m_Center" },
			new[] { "QuestStartStory", "PartyScroll:UIPanel,UIScrollView", "PartyScroll/PartyCenter:UICenterOnChild", "ScrollButton:ScrollButton", "LeftArrow:OnClickCallAction", "RightArrow:OnClickCallAction", "PartyMenuButton:OnClickCallAction", "SkillViewButton:OnClickCallAction" },
			new[] { "QuestStartMiniStory", "PartyScroll:UIPanel,UIScrollView", "PartyScroll/PartyCenter:UICenterOnChild", "ScrollButton:ScrollButton", "LeftArrow:OnClickCallAction", "RightArrow:OnClickCallAction", "PartyMenuButton:OnClickCallAction", "SkillViewButton:OnClickCallAction", "MiniStory_btnStart:OnClickCallAction" },
			new[] { "MiniStoryQuest", "InfoButton:OnClickCallAction,UISprite", "LotoLink:OnClickCallAction", "ArrowLeft:OnClickCallAction", "ArrowRight:OnClickCallAction" },
			new[] { "GuildEmblemMenu", "LeftArrowButton:OnClickCallAction", "RightArrowButton:OnClickCallAction", "EmblemTitle:UILabel", "EmblemText:UILabel", "EmblemHint:UILabel", "NonEmblem1:UISprite", "EffectButton:OnClickCallAction", "NormalButton:OnClickCallAction,ButtonCollider", "NormalButton/NormalImage:UISprite", "NormalButton/NormalValue:AtlasNumber", "EventButton:OnClickCallAction,ButtonCollider", "EventButton/EventImage:UISprite", "EventButton/EventValue:AtlasNumber", "UserButton:OnClickCallAction", "OkButton:OnClickCallAction,ButtonCollider", "OkButton/OkButtonFrame:UISprite", "OkButton/OkImage:UISprite" },
			new[] { "UnitParamMenu", "LeftArrow:OnClickCallAction,ButtonCollider", "RightArrow:OnClickCallAction,ButtonCollider", "BadgeSlotButton:OnClickCallAction,ButtonCollider,UISprite", "HeroQuestButton:OnClickCallAction,ButtonCollider", "PowerUpButton:OnClickCallAction,ButtonCollider", "ServantButton:OnClickCallAction,ButtonCollider", "SupportButton:OnClickCallAction,ButtonCollider", "VoiceButton:OnClickCallAction,ButtonCollider", "LockButton:OnClickCallAction,UISprite", "ZoomButton:OnClickCallAction", "AspValue:UILabel", "AtkValue:UILabel", "CostValue:UILabel", "CriValue:UILabel", "DefValue:UILabel", "EXAspValue:UILabel", "EXAtkValue:UILabel", "EXCriValue:UILabel", "EXDefValue:UILabel", "EXHPValue:UILabel", "EXSPBonusValue:UILabel", "EvoValue:UILabel", "HPValue:UILabel", "Illustrator:UILabel", "LeaderSkillInfo:UILabel", "LeaderSkillName:UILabel", "NameLabel:UILabel", "NextLevel:UILabel", "NickName:UILabel", "SPBonusValue:UILabel", "UnitSkillInfo:UILabel", "UnitSkillName:UILabel", "VoiceActor:UILabel", "ArmyIcon:UISprite", "Attribute:UISprite", "Badge1:UISprite", "Badge2:UISprite", "Badge3:UISprite", "Badge4:UISprite", "Badge5:UISprite", "BadgeFrame1:UISprite", "BadgeFrame2:UISprite", "BadgeFrame3:UISprite", "BadgeFrame4:UISprite", "BadgeFrame5:UISprite", "ExpGauge:UISprite", "ExpGaugeFrame:UISprite", "IllustFrame:UISprite", "Lv:UISprite", "NotClearHeroQuestIcon:UISprite", "Rare1:UISprite", "Rare2:UISprite", "Rare3:UISprite", "Rare4:UISprite", "Rare5:UISprite", "Rare6:UISprite" },
			new[] { "ScratchCardMenu", "BlockCollider:OnClickCallAction", "ItemListButton:OnClickCallAction,UISprite", "ResetCardButton:OnClickCallAction,UISprite", "Banner:UISprite", "ScratchCard:UISprite", "Title:UISprite" },
			new[] { "TradeMedalNode", "TicketNum:UILabel", "ChangeNum:UILabel", "Detail:UILabel", "ButtonImage:UISprite" },
			new[] { "TradeItemNode", "TradeItemNode:UISprite", "LimitFrame:UISprite", "LimitImage:UISprite", "Image:UISprite", "decide:UISprite", "Info:UILabel", "Nsme:UILabel", "Ticket:UILabel", "LimitTime:UILabel" },
			new[] { "ScratchCardNode", "SheetImage:UISprite", "ItemImage:UISprite" },
			new[] { "LoginBonusThanksPopup", "MyPupupWindow:", "MyPupupWindow/Button_OK:BoxCollider,OnEventSendMessage", "Button_OK>MyReceiver=LoginBonusThanksPopup" },
			new[] { "MyLoginBonusPrefab", "MyEndCollider:BoxCollider,OnEventSendMessage", "MyEndCollider>MyReceiver=MyLoginBonusPrefab", "MyEndCollider>MyMessage=EndCollider" },
			new[] { "MyComeBackBonusPrefab", "MyDayItem0:PresentItemFrameBase_v2", "MyDayItem1:PresentItemFrameBase_v2", "MyDayItem2:PresentItemFrameBase_v2", "MyDayItem3:PresentItemFrameBase_v2", "MyDayItem4:PresentItemFrameBase_v2", "MyDayItem5:PresentItemFrameBase_v2", "MyDayItem6:PresentItemFrameBase_v2", "animeDayGet0:Animator", "animeDayGet1:Animator", "animeDayGet2:Animator", "animeDayGet3:Animator", "animeDayGet4:Animator", "animeDayGet5:Animator", "animeDayGet6:Animator", "MyEndCollider:BoxCollider,OnEventSendMessage", "MyComeBackBonusPrefab:ComeBackPrefab", "MyComeBackBonusPrefab>MyDayItem=MyDayItem0,MyDayItem1,MyDayItem2,MyDayItem3,MyDayItem4,MyDayItem5,MyDayItem6", "MyComeBackBonusPrefab>animeDayGet=animeDayGet0,animeDayGet1,animeDayGet2,animeDayGet3,animeDayGet4,animeDayGet5,animeDayGet6", "MyEndCollider>MyReceiver=MyComeBackBonusPrefab", "MyEndCollider>MyMessage=End" },
			new[] { "MyCampaignBonusPrefab", "End:BoxCollider,OnEventSendMessage", "End>MyReceiver=MyCampaignBonusPrefab" },
			new[] { "FriendLotoMenu", "HighSummon1:OnClickCallAction,UISprite", "HighSummon10:OnClickCallAction,UISprite", "LowSummon1:OnClickCallAction,UISprite", "LowSummon10:OnClickCallAction,UISprite" },
			new[] { "EventLotoMenu", "GachaAdPanel:UIPanel", "Summon1:OnClickCallAction,UISprite", "Summon10:OnClickCallAction,UISprite", "LeftArrow:OnClickCallAction", "RightArrow:OnClickCallAction", "ProductList:OnClickCallAction", "ProductListMini:OnClickCallAction", "WebViewButton:OnClickCallAction" },
			new[] { "KillerLotoMenu", "Summon1:OnClickCallAction", "Summon10:OnClickCallAction", "LeftArrow:OnClickCallAction", "RightArrow:OnClickCallAction", "ProductList:OnClickCallAction", "ProductListMini:OnClickCallAction", "WebViewButton:OnClickCallAction" },
			new[] { "ScratchLotoMenu", "InfoButton:OnClickCallAction,UISprite", "ProductListButton:OnClickCallAction,UISprite", "ScratchCardButton:OnClickCallAction,UISprite", "SummonButton:OnClickCallAction,UISprite", "CharaBanner:UISprite", "RightBanner:UISprite", "ScratchCardUnderBanner:UISprite", "ScratchTitle:UISprite" },
			new[] { "LimitLotoMenu", "ProductList:OnClickCallAction", "ProductListMini:OnClickCallAction", "WebViewButton:OnClickCallAction", "Rest1Value:UILabel", "Rest10Value:UILabel", "TimerValue1:UILabel", "TimerValue2:UILabel", "LeftBanner:UISprite", "Summon1:UISprite,OnClickCallAction", "Summon10:UISprite,OnClickCallAction", "Timer1:UISprite", "Timer2:UISprite" },
			new[] { "LotoMenuArmy", "BonusRateButton:OnClickCallAction", "ProductList:OnClickCallAction,BoxCollider", "ProductListMini:OnClickCallAction,BoxCollider", "Summon1:OnClickCallAction,BoxCollider", "Summon10:OnClickCallAction,BoxCollider", "WebViewButton:OnClickCallAction,BoxCollider", "TabArcher:OnClickCallAction", "TabBerserker:OnClickCallAction", "TabFencer:OnClickCallAction", "TabLancer:OnClickCallAction", "TabSorcerer:OnClickCallAction", "TabTrooper:OnClickCallAction", "ArmyTitle:UISprite", "TabArcherImage:UISprite", "TabBerserkerImage:UISprite", "TabFencerImage:UISprite", "TabLancerImage:UISprite", "TabSorcererImage:UISprite", "TabTrooperImage:UISprite", "Frame:UISprite", "Phrase1:UISprite", "Phrase2:UISprite", "Phrase3:UISprite", "BonusRateImage:UISprite", "Summon1Image:UISprite", "Summon10Image:UISprite", "BGPivot:", "FadePanel:UIPanel", "FadePanel/UnitPivot:", "LotoMenuArmy>m_BGPivot=BGPivot", "LotoMenuArmy>m_FadePanel=FadePanel", "LotoMenuArmy>m_UnitPivot=UnitPivot" },
			new[] { "tx_chr_m_1501", "tx_chr_m_1501:UITexture" },
			new[] { "PopupInput", "m_InputText:UIInput", "m_InputText/Label:UILabel", "PopupInput:PopupInput", "m_InputText>label=Label", "m_InputText>onSubmit=PopupInput.onChange" },
			new[] { "BadgeNode", "Frame:OnClickCallAction,UISprite,ButtonCollider", "CardFrame:UISprite", "Shadow:UISprite", "KeyIcon:OnClickCallAction,UISprite", "KeyMessage:UISprite", "BadgeName:UILabel", "BadgeInfo:UILabel", "BadgePower:UILabel", "BadgeRarity:UILabel", "ShadowMessage:UILabel" },
			new[] { "ChatManager", "m_ChatWindow:ChatWindow", "m_Menu0:ChatMenuGuild", "m_Menu1:ChatMenuGuildHelp", "m_Menu2:ChatMenuBattleLog", "m_Menu3:ChatMenuRoom", "m_Menu4:ChatMenuRoomList", "m_Menu5:ChatMenuRoomCreate", "m_Menu3>m_ChatMenuRoomList=m_Menu4", "m_Menu4>m_Room=m_Menu3", "m_Menu4>m_MenuRoomCreate=m_Menu5", "m_Menu5>m_RoomList=m_Menu4", "m_Menu5>m_Room=m_Menu3" },
			new[] { "m_Menu3/m_PrefabCell", "m_Labels1:UILabel", "m_Labels2:UILabel", "m_Labels3:UILabel", "m_Menu3/m_PrefabCell:BasicPost" },	// the chat room's (ChatManager's m_Menu3) row: its name, text and time labels
			new[] { "m_Menu0/m_PrefabCell", "m_Labels1:UILabel", "m_Labels2:UILabel", "m_Labels3:UILabel", "m_Menu0/m_PrefabCell:BasicPost" },	// the guild chat's (m_Menu0) row, the same
			new[] { "m_Menu1/m_PrefabCell", "m_Labels1:UILabel", "m_Labels2:UILabel", "m_Labels3:UILabel", "m_Menu1/m_PrefabCell:BasicPost" }, new[] { "m_Menu2/m_PrefabCell", "m_Labels1:UILabel", "m_Labels2:UILabel", "m_Labels3:UILabel", "m_Menu2/m_PrefabCell:BasicPost" },	// the guild help's (m_Menu1) and battle log's (m_Menu2) rows, the same
			new[] { "m_Menu4/m_PrefabCell", "m_Icon:UISprite", "m_Labels0:UILabel", "m_Labels1:UILabel", "m_Labels3:UILabel", "m_Click:OnClickCallAction", "m_DeleteButton:OnClickCallAction", "m_Menu4/m_PrefabCell:ChatRoomNode" },	// the room list's (m_Menu4) row: the room's name, text and time, its icon, its tap and the owner's delete button
			new[] { "ArtifactList", "TotalNum:UISprite" },
			new[] { "UnitListForEquip", "TotalNum:UISprite" },
			new[] { "BadgeUserNode", "NameValue:UILabel", "HPValue:UILabel", "AtkValue:UILabel", "DefValue:UILabel", "Badge1Frame:UISprite,OnClickCallAction", "Badge2Frame:UISprite,OnClickCallAction", "Badge3Frame:UISprite,OnClickCallAction", "Badge4Frame:UISprite,OnClickCallAction", "Badge5Frame:UISprite,OnClickCallAction", "Badge1Image:UISprite", "Badge2Image:UISprite", "Badge3Image:UISprite", "Badge4Image:UISprite", "Badge5Image:UISprite" },
			new[] { "ArtifactMenu", "SummaryButton:ButtonCollider,OnClickCallAction,UISprite", "PowerUpButton:ButtonCollider,OnClickCallAction,UISprite", "SaleButton:OnClickCallAction,UISprite", "EjectButton:ButtonCollider,OnClickCallAction,UISprite", "ResetButton:OnClickCallAction", "DoneButton:ButtonCollider,OnClickCallAction,UISprite", "ListSwitchButton:OnClickCallAction", "LimitOpenButton:OnClickCallAction", "ListSwitchImage:UISprite", "AmountValue:UILabel", "PriceValue:UILabel", "WalletValue:UILabel" },
			new[] { "CardBinderMenu", "HasNum:AtlasNumber", "TotalNum:AtlasNumber", "NowPage:AtlasNumber", "TotalPage:AtlasNumber" },
			new[] { "UserEmblemIcon", "SelectFlame:UISprite", "SetFrame:UISprite" },
			new[] { "PostMenu", "m_Prefab:HomeMessageNode", "m_Prefab/m_ClickMessage:OnClickCallAction", "m_Prefab/UnLockIcon:OnClickCallAction", "m_Prefab/LockIcon:OnClickCallAction",
				"SwitchingButton:OnEventSendMessage", "SwitchingButton>MyReceiver=PostMenu", "PagerLArrowButton:OnEventSendMessage", "PagerLArrowButton>MyReceiver=PostMenu", "PagerRArrowButton:OnEventSendMessage", "PagerRArrowButton>MyReceiver=PostMenu" },
			new[] { "UserEmblemMenu", "LeftArrowButton:OnClickCallAction", "RightArrowButton:OnClickCallAction", "EmblemTitle:UILabel", "EmblemText:UILabel", "EmblemHint:UILabel", "NonEmblem1:UISprite", "EffectButton:OnClickCallAction", "NormalButton:OnClickCallAction,ButtonCollider,BoxCollider", "NormalButton/NormalImage:UISprite", "NormalButton/NormalNewFrame:UISprite", "NormalButton/NormalNewFrame/NormalValue:AtlasNumber", "EventButton:OnClickCallAction,ButtonCollider,BoxCollider", "EventButton/EventImage:UISprite", "EventButton/EventNewFrame:UISprite", "EventButton/EventNewFrame/EventValue:AtlasNumber", "GuildButton:OnClickCallAction,ButtonCollider,BoxCollider", "GuildButton/GuildImage:UISprite", "OkButton:OnClickCallAction,ButtonCollider,BoxCollider", "OkButton/OkButtonFrame:UISprite", "OkButton/OkImage:UISprite" },
			new[] { "IDSearchMenu", "m_Input:UIInput", "objectFalse:", "objectTrue:", "objectTrue/m_SearchButton:OnClickCallAction", "IDSearchMenu:OtherMenuFriendIDSearch", "m_Input>onSubmit=IDSearchMenu.OnChange_Input" },
			new[] { "ShopMenu", "Recovery:OnClickCallAction", "Rule:OnClickCallAction" },
			new[] { "HeroQuestNode", "Element:UISprite", "LPFrame:UISprite", "Part2:UISprite", "TypeIcon:UISprite", "Star1:UISprite", "Star2:UISprite", "Star3:UISprite", "Star4:UISprite", "Star5:UISprite", "Star6:UISprite" },
			new[] { "ItemIcon", "ItemFrame:UISprite", "Image:UISprite" },
			new[] { "GuildBattleNode", "Fort:UISprite", "IDFrame:UISprite", "IDIcon:UISprite", "SoloGuageFrame:UISprite", "SoloLeftGuage:UISprite", "SoloRightGuage:UISprite", "TwinButtonGuage:UISprite", "TwinGuageFrame:UISprite", "TwinTopGuage:UISprite" },
			new[] { "StoryQuest", "TotalPointValue:UILabel", "TotalPointUnit:UILabel", "NextPoint:UILabel", "Reward:UILabel", "LotoLink:OnClickCallAction", "InfoButton:UISprite,OnClickCallAction", "RewardButton:UISprite,OnClickCallAction", "BonusAnim:OnClickCallAction", "StateFrame:UISprite", "TotalPointTitle:UISprite", "Title:UISprite" },
			new[] { "StoryQuestNode", "StageNo:UISprite", "ElementIcon:UISprite", "MainFrame:UISprite", "m_QuestNode0:UISprite,OnClickCallAction", "m_QuestNode0/m_QuestNode0Name:UILabel", "m_QuestNode0/m_QuestNode0Info:UILabel", "m_QuestNode0/m_QuestNode0New:UISprite", "m_QuestNode1:UISprite,OnClickCallAction", "m_QuestNode1/m_QuestNode1Name:UILabel", "m_QuestNode1/m_QuestNode1Info:UILabel", "m_QuestNode1/m_QuestNode1New:UISprite", "m_QuestNode2:UISprite,OnClickCallAction", "m_QuestNode2/m_QuestNode2Name:UILabel", "m_QuestNode2/m_QuestNode2Info:UILabel", "m_QuestNode2/m_QuestNode2New:UISprite" },
			new[] { "PresentNode", "ItemTitle:UILabel", "Subject:UILabel", "TimeStamp:UILabel", "LimitValue:UILabel" },
			new[] { "RuleMenu", "ScrollView:UIScrollView", "ScrollView/TermsOfUse:OnClickCallAction", "ScrollView/SpecificTrade:OnClickCallAction", "ScrollView/PersonalInfomation:OnClickCallAction", "ScrollView/FundSettlement:OnClickCallAction", "ScrollView/CopyRight:OnClickCallAction" },
			new[] { "ConfirmationQuestMenu", "PartyScroll:UIPanel,UIScrollView", "PartyScroll/PartyCenter:UICenterOnChild", "QuestStartButton:OnClickCallAction", "PartyMenuButton:OnClickCallAction", "SkillViewButton:OnClickCallAction" },
			new[] { "CardSmall", "NotSelect:UILabel", "Status1Line1Value:UILabel", "Status1Line2:UILabel", "Status1Line2Value:UILabel", "Status1Line3:UILabel", "Status1Line3Value:UILabel", "Status1Line4:UILabel", "Status1Line4Value:UILabel", "Status2Line1Value:UILabel", "Status2Line2Value:UILabel", "Status2Line3Value:UILabel", "Status2Line4Value:UILabel", "BlackCurtain:UISprite", "EmptyFrame:UISprite", "EvoFrame:UISprite", "EvoIcon1:UISprite", "EvoIcon2:UISprite", "EvoIcon3:UISprite", "EvoIcon4:UISprite", "Frame:UISprite", "Job:UISprite", "LeaderIcon:UISprite", "LockIcon:UISprite", "PartnerIcon:UISprite", "PartyIcon:UISprite", "RaidKillerUnit:UISprite", "Reject:UISprite", "ServantIcon:UISprite", "StatusFrame:UISprite", "StoryKillerUnit:UISprite", "SupportIcon:UISprite", "TypeIcon:UISprite", "ZoomButton:UISprite", "Star1:UISprite", "Star2:UISprite", "Star3:UISprite", "Star4:UISprite", "Star5:UISprite", "Star6:UISprite" },
			new[] { "GuildSoloTopMenu", "MyPageLoadParent:AssetBundleLoadObject", "MakeButton:OnClickCallAction", "SearchButton:OnClickCallAction", "WaitScoutButton:OnClickCallAction", "ScoutClanListButton:OnClickCallAction" },
			new[] { "GuildTopMenu", "BattleButton:OnClickCallAction", "DailyRanking:OnClickCallAction", "FacilityButton:OnClickCallAction", "HowToPlay:OnClickCallAction", "InvitationButton:OnClickCallAction", "JoinButton:OnClickCallAction", "LeaderIcon:OnClickCallAction", "MemberButton:OnClickCallAction", "ScheduleButton:OnClickCallAction", "SettingButton:OnClickCallAction", "AtkLvValue:UILabel", "DefLevelValue:UILabel", "GuildName:UILabel", "GuildRateValue:UILabel", "MasterValue:UILabel", "MemberValue:UILabel", "PlayerHPValue:UILabel", "SPBonusValue:UILabel", "SerifValue:UILabel", "UnitHPLevelValue:UILabel", "WinLoseValue:UILabel" },
			new[] { "GuildMemberNode", "CombatPowerValue:UILabel", "DonationValue:UILabel", "GuildPointValue:UILabel", "GuildRankValue:UILabel", "JobValue:UILabel", "LastLoginValue:UILabel", "Name:UILabel", "TotalGuildPointValue:UILabel", "UserRankValue:UILabel", "WorkingDaysValue:UILabel" },
			new[] { "GuildStateWindow", "m_Frame:UISprite", "m_RankImage:UISprite", "m_CloseButton:OnClickCallAction", "m_GuildMemberButton:OnClickCallAction", "m_LeaderStateButton:OnClickCallAction", "m_ScrollView:UIPanel,UIScrollView", "GuildNameValue:UILabel", "TopNameValue:UILabel", "MemberValue:UILabel", "RateValue:UILabel", "PlayerHP:UILabel", "SPBonusValue:UILabel", "HPValue:UILabel", "AtkValue:UILabel", "DefValue:UILabel", "WinLoseValue:UILabel", "m_ScrollView/MessageValue:UILabel" },	// a guild's detail window (GuildDetailInfoWindow): its labels, its close, member and leader buttons
			new[] { "OtherGuildMemberNode", "Name:UILabel", "JobValue:UILabel", "UserRankValue:UILabel", "CombatPowerValue:UILabel", "LastLoginValue:UILabel" },	// a row of another guild's member list (its detail window's member button)
			new[] { "ScheduleMenu", "BaseMarkA:UISprite", "BaseMarkB:UISprite", "BaseMarkC:UISprite", "BaseMarkD:UISprite", "BaseMarkE:UISprite", "BaseMarkF:UISprite", "BaseMarkG:UISprite", "BaseMarkH:UISprite", "BaseMarkI:UISprite", "BattleButton:OnClickCallAction", "Round1Button:OnClickCallAction", "Round2Button:OnClickCallAction", "Round3Button:OnClickCallAction", "Round1Curtain:OnClickCallAction,UISprite", "Round2Curtain:OnClickCallAction,UISprite", "Round3Curtain:OnClickCallAction,UISprite", "Info:UILabel", "LeftGuildName:UILabel", "RightGuildName:UILabel", "Round1Name:UILabel", "Round1Time:UILabel", "Round2Name:UILabel", "Round2Time:UILabel", "Round3Name:UILabel", "Round3Time:UILabel", "LPoint:AtlasNumber", "RPoint:AtlasNumber", "LFlag:UISprite", "RFlag:UISprite" },
			new[] { "LotoManager", "MyLotoTopPartsPrefab:LotoMenuTopParts", "MyLotoTopPartsPrefab/Grid:UIGrid", "-MyLotoTopPartsPrefab/MyLotoTopButtonPrefab:OnClickCallAction,UISprite" },
			new[] { "PanelMissions", "PanelBase:UISprite", "LeftBottomBtn:UISprite,OnClickCallAction", "complete_touch_block:OnClickCallAction", "FadeItems:UIPanel", "FadeItems/RightTopSTR:UISprite", "FadeItems/LeftTopSTR:UISprite", "FadeItems/LeftBottomSTR:UISprite", "FadeItems/LeftTopSecondSTR:UISprite", "FadeItems/LeftBottomSecondSTR:UISprite", "FadeItems/BlockBox:UISprite", "FadeItems/BlockChain:UISprite", "FadeItems/Clear_String:UISprite", "FadeItems/FirstMissionBtn:UISprite,OnClickCallAction", "FadeItems/SecondMissionBtn:UISprite,OnClickCallAction", "FadeItems/Panels:", "FadeItems/Panels/1:", "FadeItems/Panels/1/mission1_1:UISprite,OnClickCallAction", "FadeItems/Panels/1/mission1_2:UISprite,OnClickCallAction", "FadeItems/Panels/1/mission1_3:UISprite,OnClickCallAction", "FadeItems/Panels/1/mission1_4:UISprite,OnClickCallAction", "FadeItems/Panels/1/mission1_5:UISprite,OnClickCallAction", "FadeItems/Panels/1/mission1_6:UISprite,OnClickCallAction", "FadeItems/Panels/1/mission1_7:UISprite,OnClickCallAction", "FadeItems/Panels/1/mission1_8:UISprite,OnClickCallAction", "FadeItems/Panels/1/mission1_9:UISprite,OnClickCallAction", "FadeItems/Panels/2:", "FadeItems/Panels/2/mission2_1:UISprite,OnClickCallAction", "FadeItems/Panels/2/mission2_2:UISprite,OnClickCallAction", "FadeItems/Panels/2/mission2_3:UISprite,OnClickCallAction", "FadeItems/Panels/2/mission2_4:UISprite,OnClickCallAction", "FadeItems/Panels/2/mission2_5:UISprite,OnClickCallAction", "FadeItems/Panels/2/mission2_6:UISprite,OnClickCallAction", "FadeItems/Panels/2/mission2_7:UISprite,OnClickCallAction", "FadeItems/Panels/2/mission2_8:UISprite,OnClickCallAction", "FadeItems/Panels/2/mission2_9:UISprite,OnClickCallAction", "RewardMessageBox:TweenScale", "RewardMessageBox/Background:UISprite", "RewardMessageBox/RewardMessageTitle:UISprite", "RewardMessageBox/Label_L:UILabel", "RewardMessageBox/Label_R:UILabel", "MissionBonusPopup:", "MissionBonusPopup/Layer:", "MissionBonusPopup/Layer/Window:TweenScale", "MissionBonusPopup/Layer/Window/plate_title:UISprite", "MissionBonusPopup/Layer/Window/InFrame:", "MissionBonusPopup/Layer/Window/InFrame/ItemFrameBase:PresentItemFrameBase", "MissionBonusPopup/Layer/Window/InFrame/ItemName:UILabel", "MissionBonusPopup/Layer/Window/Message:UILabel", "MissionBonusPopup/Layer/Window/Button_OK:OnClickCallAction" },
			new[] { "SelectMusouMissionMenu", "TotalRankValue:AtlasNumber", "RankUnit:UISprite", "DefeatedValue:UILabel", "DefeatedUnit:UILabel", "InfoValue:UILabel", "EventBanner:UISprite", "GuildBanner:OnClickCallAction", "GuildBanner/GuildBannerImage:UISprite", "InfoButton:OnClickCallAction", "RewardListButton:OnClickCallAction", "RankingButton:OnClickCallAction", "pivot:", "pivot/EventPeriod:UISprite", "pivot/EventPeriod/periodStr:UILabel", "pivot/Challenge2_tokkou:", "m_ItemFrame:", "m_ItemFrame/ItemFrame:UISprite", "m_ItemFrame/Image1:UISprite", "m_ItemFrame/Image2:UISprite", "m_ItemFrame/Badge:UISprite" },
			new[] { "MusouBPButton", "MusouBPButton:OnClickCallAction", "BPIcon0:UISprite", "BPIcon1:UISprite", "BPIcon2:UISprite", "BPIcon3:UISprite", "BPIcon4:UISprite", "BPIcon5:UISprite", "BPInfoFrame:UISprite", "BPInfoFrame/BPLabel:UILabel", "BPFreeRest:UISprite", "NextFreeFrame:UISprite", "NextFreeFrame/NextFreeRestTime:UILabel" },
			new[] { "MusouNode", "Frame:UISprite", "Frame/BonusIcon:UISprite", "Frame/StageName:UILabel", "Frame/RankingValue:UILabel", "Frame/DefetedValue:UILabel" },
			new[] { "BattleBg0", "a0:SpriteRenderer", "a1:SpriteRenderer", "a2:SpriteRenderer", "b0:SpriteRenderer", "b1:SpriteRenderer", "b2:SpriteRenderer" },
			new[] { "SelectMissionMenu", "m_PagePrefab:QuestMissionPage", "m_PagePrefab/QuestName:UILabel", "m_PagePrefab/QuestInfo:UILabel", "m_PagePrefab/Percent:UILabel", "m_PagePrefab/Prise:UILabel", "m_PagePrefab/Quest1Name:UILabel", "m_PagePrefab/Quest1Info:UILabel", "m_PagePrefab/Quest2Name:UILabel", "m_PagePrefab/Quest2Info:UILabel", "m_PagePrefab/Quest3Name:UILabel", "m_PagePrefab/Quest3Info:UILabel", "m_PagePrefab/Quest1:UISprite,OnClickCallAction", "m_PagePrefab/Quest2:UISprite,OnClickCallAction", "m_PagePrefab/Quest3:UISprite,OnClickCallAction", "m_PagePrefab/Easy:UISprite,OnClickCallAction", "m_PagePrefab/Normal:UISprite,OnClickCallAction", "m_PagePrefab/Hard:UISprite,OnClickCallAction", "m_PagePrefab/ModeSwitch:UISprite,OnClickCallAction", "m_PagePrefab/StageNo:UISprite", "m_PagePrefab/Q1L1:UISprite", "m_PagePrefab/Q1L2:UISprite", "m_PagePrefab/Q1L3:UISprite", "m_PagePrefab/Q2L1:UISprite", "m_PagePrefab/Q2L2:UISprite", "m_PagePrefab/Q2L3:UISprite", "m_PagePrefab/Q3L1:UISprite", "m_PagePrefab/Q3L2:UISprite", "m_PagePrefab/Q3L3:UISprite", "m_PagePrefab/EasyLPCost:AtlasNumber", "m_PagePrefab/NormalLPCost:AtlasNumber", "m_PagePrefab/HardLPCost:AtlasNumber" },
			new[] { "WebViewPopup", "MyPupupWindow:UIWidget", "MyPupupWindow/MyTitleLabel:UILabel", "MyTitleLabel>mText={0}", "MyPupupWindow/MyWebViewWidget:UIWidget", "MyPupupWindow/MyTopButton:", "Collider:", "MyPupupWindow/Button_Close:BoxCollider,OnEventSendMessage", "Button_Close>MyReceiver=WebViewPopup" },
			new[] { "RareLotoMenu", "WebViewButton:OnClickCallAction", "Summon1:OnClickCallAction", "Summon10:OnClickCallAction", "LeftArrow:OnClickCallAction", "RightArrow:OnClickCallAction", "ProductList:OnClickCallAction", "ProductListMini:OnClickCallAction" },
			new[] { "TopMenu", "MypageLbanner:", "MypageSbanner:", "ExpGauge:UISprite", "HPGauge:UISprite", "APGauge:UISprite", "HPLabel:UILabel", "HPTime:UILabel", "APLabel:UILabel", "UserName:UILabel", "Clan:UILabel", "Rank:AtlasNumber", "Icon_Friend:OnClickCallAction", "Icon_Friend/FriendNumFrame:UISprite", "Icon_Friend/FriendNumFrame/FriendValue:AtlasNumber", "Icon_Present:OnClickCallAction", "Icon_Present/PresentNumFrame:UISprite", "Icon_Present/PresentNumFrame/PresentValue:AtlasNumber", "Icon_Trophy:OnClickCallAction", "Icon_Trophy/TrophyNumFrame:UISprite", "Icon_Trophy/TrophyNumFrame/TrophyValue:AtlasNumber", "Icon_Notice:OnClickCallAction", "Icon_Notice/NoticeNumFrame:UISprite", "Icon_Notice/NoticeNumFrame/NoticeValue:AtlasNumber", "PartyButton:OnClickCallAction", "LotoTimerButton:OnClickCallAction", "LotoTimerButton/LotoTimerValue:UILabel", "EmblemButton:OnClickCallAction" },
			new[] { "QuestSupporterNode", "NameValue:UILabel", "LVValue:UILabel", "HPTitle:UILabel", "HPValue:UILabel", "AtkTitle:UILabel", "AtkValue:UILabel", "DefTitle:UILabel", "DefValue:UILabel", "RankValue:UILabel", "DayTimeValue:UILabel", "SkillName:UILabel", "Info:UILabel", "Frame:UISprite", "LastLogin:UISprite", "DayTime:UISprite", "KillerUnit:UISprite", "StoryKillerUnit:UISprite", "FriendPoint:UISprite" },
		};

		// What the battle's animation clips hold besides their curves (the clips are art that is not here): each entry its
		// Base Layer states, then "loop" for a looping clip, and its events as "normalizedTime:Function". A unit's attack
		// hits on its event A; every clip says its end (OnAnimeEnd), which a looping one says each cycle; a skill's attack
		// moves the target, hits and shows its finish (SkillProductionManager waits for them in that order).
		static readonly string[][] Clips =
		{
			new[] { "MultiEffect", "0.5:playMagicEffect" },	// a ten draw's card: its magic circle (GachaScene waits for its end)
			new[] { "Wait_R,Wait_L,Wait_RU,Wait_LU,SkillWait_R,SkillWait_L,SkillWait_RU,SkillWait_LU,General_Wait,Boss_Wait", "loop", "1:OnAnimeEnd" },
			new[] { "Walk_R,Walk_L,Walk_RU,Walk_LU,General_Walk,Boss_Walk", "loop", "1:OnAnimeEnd" },
			new[] { "Atk_R,Atk_L,Atk_RU,Atk_LU,BossSkillAtkA,BossSkillAtkB,BossSkillAtkC,Boss_Atk1,Boss_Atk2,Boss_Skill0,Boss_Skill1,Boss_Skill2,Boss_Skill3,Boss_Skill4,Boss_Skill5", "0.5:OnEventA", "1:OnAnimeEnd" },
			new[] { "Damage1_R,Damage1_L,Damage1_RU,Damage1_LU,Damage2_R,Damage2_L,Damage2_RU,Damage2_LU,Boss_Damage,Boss_Charge", "1:OnAnimeEnd" },
			new[] { "General_Damage,General_Down,General_AniUp,General_Heal,General_Summon,General_Win", "1:OnAnimeEnd" },
			new[] { "SkillAtk_R,SkillAtk_L,SkillAtk_RU,SkillAtk_LU", "0.2:OnEventEnemyTrans", "0.4:OnEventDamage", "0.5:OnEventA", "0.5:OnEventHitEffect", "0.6:OnEventHit", "0.9:OnEventFinish", "1:OnAnimeEnd" },
		};

		public static void Register()
		{
			Animator.ClearClips();
			foreach (string[] clip in Clips)
				foreach (string state in clip[0].Split(','))
					for (int k = 1; k < clip.Length; k++)
					{
						if (clip[k] == "loop") { Animator.SetClip(state, true); continue; }
						string[] ev = clip[k].Split(':');
						Animator.AddClipEvent(state, float.Parse(ev[0], System.Globalization.CultureInfo.InvariantCulture), ev[1]);
					}
			for (int i = 0; i < Scenes.Length; i++)
			{
				string[] scene = Scenes[i];
				EngineHost.RegisterScene(i, scene[0], () => Build(scene, null));
			}
			foreach (string[] prefab in Prefabs)
				EngineHost.RegisterPrefab(prefab[0], root => Build(prefab, root));
		}

		// An array field's objects ("Path>field=Path,Path,..."), or their components of the element type.
		static Array Many(Type type, string[] paths, Dictionary<string, GameObject> objects)
		{
			Array a = Array.CreateInstance(type, paths.Length);
			for (int k = 0; k < paths.Length; k++) a.SetValue(type == typeof(GameObject) ? objects[paths[k]] : (object)objects[paths[k]].GetComponent(type), k);
			return a;
		}

		static void Build(string[] scene, GameObject root)
		{
			var made = new List<Component>();
			var objects = new Dictionary<string, GameObject>();
			if (root != null) objects[scene[0]] = root;	// a prefab's own name names its root (a wiring's target)
			for (int i = 1; i < scene.Length; i++)
			{
				if (scene[i].Contains('>'))
				{
					string[] wire = scene[i].Split('>', '=', '.');
					GameObject target = objects.TryGetValue(wire[2], out GameObject own) ? own : GameObject.Find(wire[2]);
					foreach (Component c in objects[wire[0]].GetComponents<Component>())
					{
						FieldInfo f = c.GetType().GetField(wire[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						if (f != null && f.FieldType == typeof(List<EventDelegate>)) ((List<EventDelegate>)f.GetValue(c)).Add(new EventDelegate(target.GetComponent<MonoBehaviour>(), wire[3]));
						else if (f != null && f.FieldType.IsArray && int.TryParse(wire[2], out int length)) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), length));
						else if (f != null && f.FieldType.IsArray) f.SetValue(c, Many(f.FieldType.GetElementType(), scene[i].Substring(scene[i].IndexOf('=') + 1).Split(','), objects));
						else if (f != null && (f.FieldType.IsPrimitive || f.FieldType == typeof(string))) f.SetValue(c, Convert.ChangeType(wire[2], f.FieldType));
						else if (f != null && f.FieldType == typeof(Vector3)) { float[] v = Array.ConvertAll(wire[2].Split(' '), float.Parse); f.SetValue(c, new Vector3(v[0], v[1], v[2])); }
						else if (f != null && f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c, EngineHost.MakePlaceholder(f.FieldType, wire[2]));
						else if (f != null) f.SetValue(c, f.FieldType == typeof(GameObject) ? target : (object)target.GetComponent(f.FieldType));
					}
					continue;
				}
				string[] parts = scene[i].Split(':');
				bool inactive = parts[0].StartsWith("-");
				string[] tagged = parts[0].TrimStart('-').Split('#');
				string path = tagged[0];
				int slash = path.LastIndexOf('/');
				var go = root != null && path == scene[0] ? root : new GameObject(path.Substring(slash + 1));	// the prefab's own name: its root
				if (slash >= 0 && go != root) go.transform.SetParent(objects[path.Substring(0, slash)].transform);
				else if (root != null && go != root) go.transform.SetParent(root.transform);
				if (tagged.Length > 1) go.tag = tagged[1];
				if (inactive) go.SetActive(false);
				objects[path] = go;
				objects.TryAdd(go.name, go);
				foreach (string typeName in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
				{
					Type type = Type.GetType(typeName + ", Game") ?? Type.GetType(typeName + ", Stubs") ?? Type.GetType("UnityEngine." + typeName + ", Stubs");
					if (type == null) { Debug.LogError("scene " + scene[0] + ": class " + typeName + " is not built"); continue; }
					made.Add(go.AddComponent(type));
				}
			}
			// What the scene file would have wired: a null field that names another root object, or the type of another root component.
			foreach (Component c in made)
				for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.GetValue(c) != null) continue;
						if (f.FieldType == typeof(GameObject) && objects.TryGetValue(f.Name, out GameObject named)) f.SetValue(c, named);
						else foreach (Component other in made)
							if (other != c && f.FieldType.IsInstanceOfType(other)) { f.SetValue(c, other); break; }
					}
		}
	}
}
