/*
 * Plays a scripted story scene. The script is fetched from the server, and character and
 * background asset bundles are loaded one per frame. The text is then typed onto labels while
 * embedded $-commands place characters, switch backgrounds, play sound and run fades, wipes,
 * shakes and effects. Update drives a load state machine and then a story state machine: commands
 * enter the wait state, and per-frame updaters return it to reading. Each page break saves a scene
 * snapshot that TapBack rewinds to, and LogMsgUpdate dry-runs each page to register its text in
 * the back log. When the closing fade ends, BattleData flags pick the next scene.
 */
using UnityEngine;
using System;
using CalreTo.SummonRoad;
using LitJson.CalreTo;

public class StoryManager : MonoBehaviour
{
	/// <summary>
	/// Top and bottom lines show mDrawMsgTop and mDrawMsgBottom. While a $big font size is in
	/// force, the scale label replaces both and shows only the top buffer.
	/// </summary>
	public UILabel mStoryTextTop;
	public UILabel mStoryTextBottom;
	public UILabel mStoryTextScale;

	public AudioManager mAudioManager;

	/// <summary>
	/// Receives the touch position every frame a touch goes down (TapCheck), including during pages
	/// and waits.
	/// </summary>
	public StoryEffectManager mStoryEffectManager;

	/// <summary>
	/// Shared cover sprite for $fad fades and $chs/$str wipes; its alpha is mFadeAlpha and its
	/// local position is mChangeScreenPos.
	/// </summary>
	public GameObject mChangeScreen;

	/// <summary>
	/// Parent of every loaded character and background, so shaking this one object moves the whole
	/// scene; ShakeEnd and TapBack return it to the origin.
	/// </summary>
	public GameObject mObjectRoot;

	/// <summary>
	/// Shown by $nex while a finished page waits for a tap, and hidden again by TapNext, TapBack
	/// and EndSetting.
	/// </summary>
	public GameObject mEndObject;

	public GameObject mAllEndObject;

	/// <summary>
	/// Closing fade sprite, driven from alpha 0 to 1 by EndUpdate after EndSetting activates it.
	/// </summary>
	public GameObject mEndFadeObject;

	/// <summary>
	/// Back log list root, active only while log mode has time frozen.
	/// </summary>
	public GameObject mListRootObj;

	public GameObject mNameBgObj;

	public BackLogManager mBackLogManager;

	public UILabel mNameLabel;

	private UISprite mChangeScreenSprite;

	private UISprite mEndFadeSprite;

	/// <summary>
	/// One template per loaded character, parented under mObjectRoot and kept inactive; what
	/// appears on screen are copies made by ChrSetting into mChrStDraw.
	/// </summary>
	private StoryChr[] mChrSt;
	/// <summary>
	/// NovelChar id of each template, which the numbers in $chr, $chn, $dch and $sre are matched
	/// against.
	/// </summary>
	private int[] mChrID;
	/// <summary>
	/// Slot (0 left, 1 centre, 2 right) where each template was last placed; SreSetting and
	/// SteSetting read it.
	/// </summary>
	private int[] mChrPosID;
	/// <summary>
	/// Number of templates loaded; during LoadData it is also the index of the entry being loaded.
	/// </summary>
	private int mChrCount;

	/// <summary>
	/// Visible copies, one per screen slot; a slot is null until something is placed there, and a
	/// new placement destroys the old copy.
	/// </summary>
	private StoryChr[] mChrStDraw;
	/// <summary>
	/// Template index each slot's copy was made from, used to map copies back to mChrID and to
	/// backlog entries.
	/// </summary>
	private int[] mChrStDrawIndex;

	/// <summary>
	/// Instantiated backgrounds in load order; all stay inactive except the one BgSetting shows.
	/// </summary>
	private GameObject[] mBgObj;
	private int[] mBgID;
	private int mBgCount;
	/// <summary>
	/// Index into mBgObj of the shown background; -1 until the first $bgi, and saved as such in
	/// snapshots.
	/// </summary>
	private int mDrawBgIndex;

	/// <summary>
	/// Current music ID for snapshots; -1 means no music, and TapBack stops music when it restores
	/// -1.
	/// </summary>
	private int mBgmID;

	public GameObject mUIPanelObj;

	/// <summary>
	/// Target slot for the next $chr/$chn, set by $pos and left unchanged until the next $pos.
	/// </summary>
	private int mNextPosID;

	/// <summary>
	/// Whole script with "$nam" already replaced and "$dca" prepended; read through
	/// mMsgStringCount.
	/// </summary>
	private string mStoryMsg;
	private string mDrawMsgTop;
	private string mDrawMsgBottom;

	/// <summary>
	/// Name and lines collected by the LogMsgUpdate dry run for one page before they are handed to
	/// mBackLogManager.
	/// </summary>
	private string mLogName;
	private string mLogMsgTop;
	private string mLogMsgBottom;
	private bool mLogIndentFlag;

	private GameObject mEffParent;
	private GameObject mEffObject;

	public GameObject mMessageWindow;

	/// <summary>
	/// Two digits taken from $big, parsed with int.Parse on every drawn character; empty means the
	/// normal top and bottom labels are used.
	/// </summary>
	private string mFontSize;

	private bool mBundleErrorFlag;

	/// <summary>
	/// Set by $ind so typing continues on the bottom line; cleared only at the next page or on
	/// rewind.
	/// </summary>
	private bool mIndentFlag;
	/// <summary>
	/// True from $nex until TapNext; while set, MsgUpdate draws nothing and TapBack steps back two
	/// pages instead of one.
	/// </summary>
	private bool mNextFlag;
	private bool mEndFlag;

	/// <summary>
	/// Set when the player taps mid-page; MsgUpdate then reveals the rest of the page in one frame.
	/// </summary>
	private bool mOneReadFlag;
	private bool mLogModeFlag;

	/// <summary>
	/// Template index of the last character placed by ChrSetting or named by $tal; $ste and $rev
	/// act on it, and snapshots store it.
	/// </summary>
	private int mMainChrIndex;

	/// <summary>
	/// Read cursor into mStoryMsg, shared by MsgUpdate, MsgKeyCheck and LogMsgUpdate, which
	/// restores it after scanning.
	/// </summary>
	private int mMsgStringCount;
	/// <summary>
	/// Frames since the last character was drawn; compared with MSG_SPEED.
	/// </summary>
	private int mMsgSpeedCount;

	/// <summary>
	/// Alpha of mChangeScreenSprite. A fade-in walks it from 1 to 0 and a fade-out from 0 to 1.
	/// </summary>
	private float mFadeAlpha;

	private bool mFadeInFlag;
	private bool mFadeOutFlag;

	/// <summary>
	/// Direction and phase of the wipe: Chs marks the slide-in to the centre, and Left/Right give
	/// the direction that ChsUpdate moves the sprite in.
	/// </summary>
	private bool mChangeChsFlag;
	private bool mChangeLeftFlag;
	private bool mChangeRightFlag;

	/// <summary>
	/// Set by $str so the next ChsUpdate slides the cover on past the centre and out the other
	/// side.
	/// </summary>
	private bool mChangeStrFlag;

	private bool mShakeFlag;

	private bool mEffectFlag;

	/// <summary>
	/// Current wipe position; x runs between -CHANGE_SCREEN_POS and +CHANGE_SCREEN_POS.
	/// </summary>
	private Vector3 mChangeScreenPos;

	private float mEndFadeAlpha;

	private eSTORY_STATE mStoryState;

	/// <summary>
	/// One snapshot per page, indexed by page number; entry 0 keeps the Awake defaults and so
	/// rewinds to the very start of the script.
	/// </summary>
	private BackLogData[] mBackLogData;

	/// <summary>
	/// The arrays are indexed by template index; a face ID of -1 means that character was not on
	/// screen when the page began.
	/// </summary>
	private struct BackLogData
	{
		public int mMsgStringNo;
		public int mBgIndex;
		public int mChrIndex;
		public int mBgmID;
		public int[] mVisibleFaceID;
		public int[] mVisibleChrPosID;
		public Vector3[] mVisibleChrPos;
		public bool[] mVisibleChrRightFlag;
	}

	/// <summary>
	/// mBackLogCount is the page being shown; mNextCount is the furthest page reached, so snapshots
	/// are only written on first reaching a page.
	/// </summary>
	private int mBackLogCount;
	private int mNextCount;

	/// <summary>
	/// NovelChar index of the current speaker, or -1 for none; MsgUpdate shows its name while it is
	/// set.
	/// </summary>
	private int mTalkID;
	/// <summary>
	/// While true, $chr only changes the face of copies flagged as talking (ChrRenew) instead of
	/// placing a new copy.
	/// </summary>
	private bool mTalkFlg;

	/// <summary>
	/// Whether this scene plays the pre-battle and/or post-battle story; copied into BattleData
	/// only after the script request succeeds.
	/// </summary>
	private bool mCheckStartFlag;
	private bool mCheckEndFlag;

	/// <summary>
	/// Set once every character or background in the server's load lists has been loaded; both must
	/// be true before the story starts.
	/// </summary>
	private bool mLoadChrFlag;
	private bool mLoadBgFlag;

	/// <summary>
	/// Handle of the bundle currently loading, or null; only one bundle is in flight at a time.
	/// </summary>
	private AssetBundleObjects m_AssetBundleObjects;
	private int mAssetBundleID;
	/// <summary>
	/// True from issuing a bundle load until its asset has been taken and the bundle unloaded.
	/// </summary>
	private bool mBundleLoadFlag;
	/// <summary>
	/// Marks that the bundle in flight is a card image, which needs the hero prefab and crop
	/// parameters rather than a ready StoryChr object.
	/// </summary>
	private bool mHeroBundleFlag;

	/// <summary>
	/// ID lists returned with the script; their lengths set how many characters and backgrounds
	/// LoadData loads.
	/// </summary>
	private int[] mLoadChrDataID;
	private int[] mLoadBgDataID;
	private int[] mLoadBgmDataID;

	private eLOAD_DATA_STATE mDataState;
	private eLOAD_STATE mLoadState;

	/// <summary>
	/// READ types text, WAIT lets a fade, wipe, effect or page break finish, and END runs the
	/// closing fade and scene change.
	/// </summary>
	private enum eSTORY_STATE
	{
		eSTATE_NONE,
		eSTATE_READ,
		eSTATE_WAIT,
		eSTATE_END,
	}

	/// <summary>
	/// NOVEL issues the script request, WAIT holds until its callback, DATA loads bundles, and END
	/// runs the story.
	/// </summary>
	private enum eLOAD_STATE
	{
		eLOAD_NOVEL,
		eLOAD_WAIT,
		eLOAD_DATA,
		eLOAD_END,
	}

	/// <summary>
	/// Characters are loaded first, then backgrounds.
	/// </summary>
	private enum eLOAD_DATA_STATE
	{
		eDATA_CHR,
		eDATA_BG,
		eDATA_BGM,
	}

	/// <summary>
	/// Commands are identified by comparing the hash of the three characters after '$' with these
	/// values; they are computed in the same process, so equal strings give equal hashes.
	/// </summary>
	private int CHAR_ACT_CODE = "chr".GetHashCode();
	private int CHAR_NOT_CODE = "chn".GetHashCode();
	private int BG_CODE = "bgi".GetHashCode();
	private int EFF_CODE = "eff".GetHashCode();
	private int SE_CODE = "sem".GetHashCode();
	private int BGM_CODE = "bgm".GetHashCode();
	private int NOD_CODE = "nod".GetHashCode();
	private int AST_CODE = "ast".GetHashCode();
	private int PUZ_CODE = "puz".GetHashCode();
	private int STE_CODE = "ste".GetHashCode();
	private int POS_CODE = "pos".GetHashCode();
	private int NEXT_CODE = "nex".GetHashCode();
	private int END_CODE = "end".GetHashCode();
	private int DCH_CODE = "dch".GetHashCode();
	private int REP_CODE = "rep".GetHashCode();
	private int COL_CODE = "col".GetHashCode();
	private int ECO_CODE = "eco".GetHashCode();
	private int REV_CODE = "rev".GetHashCode();
	private int FADE_CODE = "fad".GetHashCode();
	private int CHS_CODE = "chs".GetHashCode();
	private int SHK_CODE = "shk".GetHashCode();
	private int SSH_CODE = "ssh".GetHashCode();
	private int LSH_CODE = "lsh".GetHashCode();
	private int STR_CODE = "str".GetHashCode();
	private int DCA_CODE = "dca".GetHashCode();
	private int BGE_CODE = "bge".GetHashCode();
	private int IND_CODE = "ind".GetHashCode();
	private int TAL_CODE = "tal".GetHashCode();
	private int ALA_CODE = "ala".GetHashCode();
	private int ALI_CODE = "ali".GetHashCode();
	private int NAO_CODE = "nao".GetHashCode();
	private int BIG_CODE = "big".GetHashCode();
	private int SRE_CODE = "sre".GetHashCode();
	private int CHECK_END_CODE = "$end".GetHashCode();

	/// <summary>
	/// Plain forms of the command keys; CharActKey is also the prefix of story character bundle
	/// names.
	/// </summary>
	private const string CharActKey = "chr";
	private const string CharNotKey = "chn";
	private const string BgKey = "bgi";
	private const string EffKey = "eff";
	private const string SeKey = "sem";
	private const string BgmKey = "bgm";
	private const string NodKey = "nod";
	private const string AstKey = "ast";
	private const string PuzKey = "puz";
	private const string SteKey = "ste";
	private const string PosKey = "pos";
	private const string NextKey = "nex";
	private const string EndKey = "end";
	private const string DchKey = "dch";
	private const string RepKey = "rep";
	private const string ColKey = "col";
	private const string EcoKey = "eco";
	private const string RevKey = "rev";
	private const string FadeKey = "fad";
	private const string ChsKey = "chs";
	private const string ShkKey = "shk";
	private const string SshKey = "ssh";
	private const string LshKey = "lsh";
	private const string StrKey = "str";
	private const string DcaKey = "dca";
	private const string BgeKey = "bge";
	private const string IndKey = "ind";
	private const string TalKey = "tal";
	private const string AlaKey = "ala";
	private const string AliKey = "ali";
	private const string NaoKey = "nao";
	private const string BigKey = "big";
	private const string SreKey = "sre";
	private const string CheckEndKey = "$end";

	/// <summary>
	/// Typing speed, fade and wipe steps are all counted in frames, so they assume this frame rate,
	/// which Awake sets.
	/// </summary>
	private const int STORY_FPS = 30;

	/// <summary>
	/// Capacity of the page snapshots, and of the per-character arrays in each snapshot.
	/// </summary>
	private const int MSG_LOG_MAX = 100;
	private const int MSG_LOG_CHR_MAX = 100;

	/// <summary>
	/// The left slot sits at x -310, the right slot mirrors it at +310, and the centre is at 0; all
	/// sit at y -350.
	/// </summary>
	private const float CENTER_CHR_X = 0.0f;
	private const float LEFT_CHR_X = -310.0f;
	private const float ONLY_LEFT_CHR_X = -280.0f;
	private const float CHR_Y = -350.0f;

	/// <summary>
	/// Horizontal distance the wipe sprite starts from or ends at.
	/// </summary>
	private const float CHANGE_SCREEN_POS = 1280.0f;

	/// <summary>
	/// A fade takes 1 / 0.05 = 20 frames, about 0.67 s at 30 fps; a wipe moves 120 per frame, so
	/// crossing 1280 takes 11 frames, with the last step clamped.
	/// </summary>
	private const float FADE_ALPHA_SPEED = 0.05f;
	private const float CHANGE_SCREEN_SPEED = 120.0f;

	/// <summary>
	/// Backgrounds are set to z 50 under mObjectRoot, while characters use z 0 to 0.2.
	/// </summary>
	private const float BG_POS_Z = 50.0f;

	/// <summary>
	/// NGUI colour tags appended into the text buffers by $col; EndCol is the tag that closes the
	/// last colour.
	/// </summary>
	private const string RedCol = "[FF0000]";
	private const string BuleCol = "[0000FF]";
	private const string YellowCol = "[FFFF00]";
	private const string GreenCol = "[00FF00]";
	private const string EndCol = "[-]";
	/// <summary>
	/// Fixed argument widths after a three-letter key. For example, "$chr0012" reads character 001
	/// with face 2, "$pos2" targets the right slot, and "$big40" sets font size 40.
	/// </summary>
	private const int KEY_NAME_LEN = 3;
	private const int KEY_NO_FACE_LEN = 1;
	private const int KEY_NO_POS_LEN = 1;
	private const int KEY_NO_LEN = 3;
	private const int KEY_NO_SINGLE = 1;
	private const int KEY_NO_BIG_LEN = 2;
	private const int KEY_NO_CHECK_END_LEN = 4;
	/// <summary>
	/// A character is drawn once mMsgSpeedCount exceeds 1, that is every second frame, which gives
	/// 15 characters per second at 30 fps.
	/// </summary>
	private const int MSG_SPEED = 1;
	private const int DRAW_CHR_C = 1;
	private const int DRAW_CHR_LR = 2;
	/// <summary>
	/// Number of screen slots: 0 left, 1 centre, 2 right.
	/// </summary>
	private const int DRAW_CHR_MAX = 3;
	/// <summary>
	/// Sizes of the template and background arrays.
	/// </summary>
	private const int CHR_MAX = 10;
	private const int BG_MAX = 4;

	/// <summary>
	/// Resets all scene state before the first Update. LoadNovel and LoadData rely on these
	/// defaults: cursor 0, slot 0, no background and no music.
	/// </summary>
	private void Awake()
	{
		// 後始末
		mEndObject.SetActive(false);
		mAllEndObject.SetActive(false);
		mEndFadeObject.SetActive(false);

		// Cached so the fade and wipe code can set colour and sprite without looking them up each
		// frame.
		mChangeScreenSprite = mChangeScreen.GetComponent<UISprite>();
		mEndFadeSprite = mEndFadeObject.GetComponent<UISprite>();

		// キャラ
		mChrSt = new StoryChr[CHR_MAX];
		mChrID = new int[CHR_MAX];
		mChrPosID = new int[CHR_MAX];

		mChrCount = 0;

		// 描画キャラ情報
		mChrStDraw = new StoryChr[DRAW_CHR_MAX];
		mChrStDrawIndex = new int[DRAW_CHR_MAX];

		// 背景
		mBgObj = new GameObject[BG_MAX];
		mBgID = new int[BG_MAX];

		mBgCount = 0;
		// -1 marks that no background is shown yet.
		mDrawBgIndex = -1;

		// BGM
		mBgmID = -1;

		// フェード
		mFadeAlpha = 1.0f;
		mFadeInFlag = false;
		mFadeOutFlag = false;

		// 切り替え
		mChangeChsFlag = false;
		mChangeRightFlag = false;
		mChangeLeftFlag = false;

		// 切り替え
		mChangeStrFlag = false;

		// シェイク
		mShakeFlag = false;

		// 切り替え用
		mChangeScreenPos = new Vector3();

		// エンド用
		mEndFadeAlpha = 0.0f;

		// スタート位置
		mNextPosID = 0;

		// 発言シーケンス
		mLogIndentFlag = false;

		// 読み込みとインデントチェック
		mIndentFlag = false;
		mNextFlag = false;
		mEndFlag = false;

		mOneReadFlag = false;

		// メイン
		mMainChrIndex = 0;

		// メッセージ
		mMsgStringCount = 0;

		// メッセージスピード
		mMsgSpeedCount = 0;

		// 初期化
		mNameLabel.text = string.Empty;
		mDrawMsgTop = string.Empty;
		mDrawMsgBottom = string.Empty;
		mFontSize = string.Empty;

		mNameBgObj.SetActive(false);

		mStoryTextTop.text = mDrawMsgTop;
		mStoryTextBottom.text = mDrawMsgBottom;
		mStoryTextScale.text = string.Empty;

		// フェード
		mFadeAlpha = 1.0f;

		// 切り替え
		mChangeScreenPos.x = 0.0f;
		mChangeScreenPos.y = 0.0f;
		mChangeScreenPos.z = 0.0f;

		mChangeScreen.transform.localPosition = mChangeScreenPos;

		// The cover starts at the origin with full alpha and the first fade sprite.
		mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);
		mChangeScreenSprite.spriteName = "tx_m_story_fadeout1";

		// 終了用
		mEndFadeSprite.color = new Color(1.0f, 1.0f, 1.0f, mEndFadeAlpha);

		// ステート
		mStoryState = eSTORY_STATE.eSTATE_READ;

		// ログ用
		mBackLogCount = 0;
		mNextCount = 0;
		mTalkID = -1;
		mTalkFlg = false;

		// All snapshots are allocated up front, with every face and slot ID at -1, so page 0
		// restores an empty scene.
		mBackLogData = new BackLogData[MSG_LOG_MAX];
		for (int i = 0; i < MSG_LOG_MAX; ++i)
		{
			mBackLogData[i].mMsgStringNo = 0;

			mBackLogData[i].mBgIndex = -1;
			mBackLogData[i].mChrIndex = -1;

			mBackLogData[i].mBgmID = -1;

			mBackLogData[i].mVisibleFaceID = new int[MSG_LOG_CHR_MAX];
			mBackLogData[i].mVisibleChrPosID = new int[MSG_LOG_CHR_MAX];
			mBackLogData[i].mVisibleChrPos = new Vector3[MSG_LOG_CHR_MAX];
			mBackLogData[i].mVisibleChrRightFlag = new bool[MSG_LOG_CHR_MAX];

			for (int j = 0; j < MSG_LOG_CHR_MAX; ++j)
			{
				mBackLogData[i].mVisibleFaceID[j] = -1;
				mBackLogData[i].mVisibleChrPosID[j] = -1;

				mBackLogData[i].mVisibleChrRightFlag[j] = false;
			}
		}

		// Fixes the frame rate that the per-frame counters assume.
		Application.targetFrameRate = STORY_FPS;

		// 読み込み
		mDataState = eLOAD_DATA_STATE.eDATA_CHR;
		mLoadState = eLOAD_STATE.eLOAD_NOVEL;

		mCheckStartFlag = false;
		mCheckEndFlag = false;

		mLoadChrFlag = false;
		mLoadBgFlag = false;

		mBundleLoadFlag = false;
		mHeroBundleFlag = false;

		// ログ
		mLogModeFlag = false;

		// エフェクトペアレント
		mEffParent = new GameObject();
		mEffParent.transform.parent = mUIPanelObj.transform;

		mEffParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		mEffParent.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		// TUTORIAL_DATA
		if (Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.NONE)
		{
			dataContainer.Username = Global.Get_TutorialName();

			// chr_list
			dataContainer.NovelChar = new DbResNovelChar[32];

			// Entry 0 is named "$nam", so GetTalkName and MsgUpdate show dataContainer.Username,
			// which was set to the tutorial name just above.
			dataContainer.NovelChar[0] = new DbResNovelChar();
			dataContainer.NovelChar[0].id = 0;
			dataContainer.NovelChar[0].name = "$nam";
			dataContainer.NovelChar[0].res_id = 0;
			dataContainer.NovelChar[1] = new DbResNovelChar();
			dataContainer.NovelChar[1].id = 1;
			dataContainer.NovelChar[1].name = "ミンティー";
			dataContainer.NovelChar[1].res_id = 1;
			dataContainer.NovelChar[11] = new DbResNovelChar();
			dataContainer.NovelChar[11].id = 11;
			dataContainer.NovelChar[11].name = "街人男";
			dataContainer.NovelChar[11].res_id = 11;
			dataContainer.NovelChar[13] = new DbResNovelChar();
			dataContainer.NovelChar[13].id = 13;
			dataContainer.NovelChar[13].name = "街人女性";
			dataContainer.NovelChar[13].res_id = 13;
			dataContainer.NovelChar[19] = new DbResNovelChar();
			dataContainer.NovelChar[19].id = 19;
			dataContainer.NovelChar[19].name = "魔物";
			dataContainer.NovelChar[19].res_id = 19;
			dataContainer.NovelChar[21] = new DbResNovelChar();
			dataContainer.NovelChar[21].id = 21;
			dataContainer.NovelChar[21].name = "英雄";
			dataContainer.NovelChar[21].res_id = 21;
			dataContainer.NovelChar[31] = new DbResNovelChar();
			dataContainer.NovelChar[31].id = 31;
			dataContainer.NovelChar[31].name = "ココロ";
			dataContainer.NovelChar[31].res_id = 31;
		}

		// エラーフラグ
		mBundleErrorFlag = false;
	}

	/// <summary>
	/// Picks the script to play from BattleData, the quest info or the tutorial phase, then
	/// requests it. A success moves loading to eLOAD_DATA; a failure shows the error window.
	/// </summary>
	private void LoadNovel()
	{
		string novel_id;
		if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NONE)
		{
			string storyid = null;
			string prevstoryid = null;
			string afterstoryid = null;

			// Story-only mode replays a list of quests, and StoryLoadIndex walks StoryPrevList and
			// StoryAfterList in step.
			if (BattleData.StoryOnlyFlag)
			{
				if (BattleData.StoryLoadMax > 0)
				{
					prevstoryid = BattleData.StoryPrevList[BattleData.StoryLoadIndex];
					afterstoryid = BattleData.StoryAfterList[BattleData.StoryLoadIndex];

					// "0.0" means no story. Entries where both the before and after stories are
					// "0.0" are skipped, and the battle flags are cleared.
					if (prevstoryid.CompareTo("0.0") == 0 && afterstoryid.CompareTo("0.0") == 0)
					{
						BattleData.StoryStartFlag = false;
						BattleData.StoryEndFlag = false;

						while (true)
						{
							BattleData.StoryLoadIndex++;

							// Running past the end of the list ends story-only mode and returns to
							// MyPage without loading anything.
							if (BattleData.StoryLoadIndex >= BattleData.StoryLoadMax)
							{
								BattleData.StoryOnlyFlag = false;
								BattleData.StoryLoadIndex = 0;
								Application.LoadLevel("MyPage");
								return;
							}

							prevstoryid = BattleData.StoryPrevList[BattleData.StoryLoadIndex];
							afterstoryid = BattleData.StoryAfterList[BattleData.StoryLoadIndex];

							if (prevstoryid.CompareTo("0.0") != 0 || afterstoryid.CompareTo("0.0") != 0)
							{
								break;
							}
						}
					}
				}
				else
				{
					// Story-only mode with an empty list falls back to the current quest's
					// stories.
					prevstoryid = dataContainer.QuestInfo.novel_prev;
					afterstoryid = dataContainer.QuestInfo.novel_after;
				}
			}
			else
			{
				prevstoryid = dataContainer.QuestInfo.novel_prev;
				afterstoryid = dataContainer.QuestInfo.novel_after;
			}

			mCheckStartFlag = BattleData.StoryStartFlag;
			mCheckEndFlag = BattleData.StoryEndFlag;

			// バトル終了後はチェックしない
			if (!BattleData.StoryStartFlag)
			{
				if (prevstoryid.CompareTo("0.0") != 0)
				{
					mCheckStartFlag = true;
					storyid = prevstoryid;
				}
				else
				{
					mCheckStartFlag = false;
				}

				if (afterstoryid.CompareTo("0.0") != 0)
				{
					mCheckEndFlag = true;

					if (!mCheckStartFlag)
					{
						storyid = afterstoryid;
					}
				}
				else
				{
					mCheckEndFlag = false;
				}

				// Neither story exists, so the scene is left at once.
				if (!mCheckStartFlag && !mCheckEndFlag)
				{
					BattleData.StoryStartFlag = false;
					BattleData.StoryEndFlag = false;
					BattleData.StoryLoadIndex = 0;
					Application.LoadLevel("MyPage");
					return;
				}
			}
			else
			{
				// After the battle, only the after story is played.
				mCheckStartFlag = false;
				mCheckEndFlag = true;

				storyid = afterstoryid;
			}

			novel_id = storyid;
		}
		else
		{
			// Tutorial scripts are fixed per phase, and any other phase value falls back to the
			// first one.
			BattleData.StoryOnlyFlag = true;
			mCheckStartFlag = true;
			mCheckEndFlag = false;

			switch (Global.Get_TutorialPhase())
			{
				case Global.TUTORIAL_STATE.STORY1:
					novel_id = "000000a";
					break;
				case Global.TUTORIAL_STATE.STORY2:
					novel_id = "000000b";
					break;
				case Global.TUTORIAL_STATE.STORY3:
					novel_id = "000000c";
					break;
				case Global.TUTORIAL_STATE.STORY4:
					novel_id = "000000d";
					break;
				default:
					novel_id = "000000a";
					break;
			}
		}

		// The request runs through dataContainer.Cm, which Update pumps every frame while
		// dataContainer.Connecting is true.
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.GetNovel(novel_id,
				getnovelRes => {
					if (getnovelRes.Rescode == 0)
				{
					// The BattleData flags are only committed here, so a retry through PopupError
					// recomputes the choice from unchanged flags.
					BattleData.StoryStartFlag = mCheckStartFlag;
					BattleData.StoryEndFlag = mCheckEndFlag;

					dataContainer.Noveldata = getnovelRes.Noveldata;

					// The ID lists are copied into arrays whose lengths bound the loops in
					// LoadData.
					mLoadChrDataID = new int[getnovelRes.Loadimglist.Count];
					for (int i = 0; i < getnovelRes.Loadimglist.Count; ++i)
					{
						mLoadChrDataID[i] = getnovelRes.Loadimglist[i];
					}

					mLoadBgDataID = new int[getnovelRes.Loadbgilist.Count];
					for (int i = 0; i < getnovelRes.Loadbgilist.Count; ++i)
					{
						mLoadBgDataID[i] = getnovelRes.Loadbgilist[i];
					}

					mLoadBgmDataID = new int[getnovelRes.Loadbgmlist.Count];
					for (int i = 0; i < getnovelRes.Loadbgmlist.Count; ++i)
					{
						mLoadBgmDataID[i] = getnovelRes.Loadbgmlist[i];
					}

					// 名前の置き換え
					string str = dataContainer.Noveldata;
					// Every "$nam" in the script becomes the player's name before typing, so the
					// typed text never holds the placeholder.
					string str2 = str.Replace("$nam", dataContainer.Username);

					// Prepending "$dca" makes the script start with a command; its check in
					// MsgKeyCheck skips the clear-all when the script itself begins with "$end".
					mStoryMsg = "$dca";
					mStoryMsg += str2;
					
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					
					// Setting the state here, inside the callback, is what lets Update start
					// loading bundles on the next frame.
					mLoadState = eLOAD_STATE.eLOAD_DATA;
				}
				else {
						CreateErrorStoryWindow(null);
					}
				},
			PopupError.GetHandler(LoadNovel),   // retry
			() =>
			{
				return;
			},   // decorate
			WaitIcon.Progress   // progress act
			)
		);
	}

	/// <summary>
	/// Called every frame in eLOAD_DATA and moves at most one bundle forward per call: it issues a
	/// load, or consumes a finished one and advances mChrCount or mBgCount. When both lists are
	/// done it applies audio volumes and starts the story.
	/// </summary>
	private void LoadData()
	{
		Vector3 mScale = new Vector3(1.0f, 1.0f, 1.0f);

		// After an error, nothing runs until the retry callback BundleParamReset clears the flag.
		if (!mBundleErrorFlag)
		{
			if (m_AssetBundleObjects != null && m_AssetBundleObjects.isError)
			{
				mBundleErrorFlag = true;

				CreateErrorBattleBundleWindow(BundleParamReset);

				return;
			}

			switch (mDataState)
			{
				case eLOAD_DATA_STATE.eDATA_CHR:
					if (!mLoadChrFlag)
					{
						// A new load is issued only when no bundle is in flight; the same index is
						// reused until the finished bundle has been consumed.
						if (!mBundleLoadFlag && mChrCount < mLoadChrDataID.Length)
						{
							mHeroBundleFlag = false;

							// カード以外
							if (dataContainer.NovelChar[mLoadChrDataID[mChrCount]].res_id > -1)
							{
								string url = Global.GetStoryChrImageUrl(dataContainer.NovelChar[mLoadChrDataID[mChrCount]].res_id);
								string[] assetBundleList = new string[] { CharActKey + dataContainer.NovelChar[mLoadChrDataID[mChrCount]].res_id.ToString("D3") };
								mAssetBundleID = Global.assetBundleManager.Load(url, assetBundleList, false, false);
								m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
								mBundleLoadFlag = true;
							}
							// カード
							else if (dataContainer.NovelChar[mLoadChrDataID[mChrCount]].cardno > -1)
							{
								string url = Global.GetMImageUrl(dataContainer.NovelChar[mLoadChrDataID[mChrCount]].cardno);
								string[] assetBundleList = new string[] { "tx_chr_m_" + dataContainer.NovelChar[mLoadChrDataID[mChrCount]].cardno.ToString("D4") };
								mAssetBundleID = Global.assetBundleManager.Load(url, assetBundleList, false, false);
								m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
								mBundleLoadFlag = true;
								mHeroBundleFlag = true;
							}
							// ダミーチャー
							else
							{
								// With neither ID set, the "chrDummy" asset is requested from the
								// res_id URL.
								string url = Global.GetStoryChrImageUrl(dataContainer.NovelChar[mLoadChrDataID[mChrCount]].res_id);
								string[] assetBundleList = new string[] { "chrDummy" };
								mAssetBundleID = Global.assetBundleManager.Load(url, assetBundleList, false, false);
								m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
								mBundleLoadFlag = true;
							}
						}
						else if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone)
						{
							// カード以外
							if (!mHeroBundleFlag)
							{
								// The bundle asset object itself is reparented and used as the
								// template; it is not instantiated.
								GameObject obj3 = (GameObject)m_AssetBundleObjects.Object[0].asset;
								obj3.transform.parent = mObjectRoot.transform;

								obj3.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
								obj3.transform.localScale = mScale;

								mChrSt[mChrCount] = obj3.GetComponent<StoryChr>();
								mChrID[mChrCount] = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].id;
								mChrPosID[mChrCount] = 0;

								mChrSt[mChrCount].SetStoryManager(this);
								// Templates start inactive; characters appear only through copies
								// placed by ChrSetting.
								mChrSt[mChrCount].SetActive(-1);

								// 後始末
								m_AssetBundleObjects = null;
								// Each bundle is unloaded as soon as its asset has been taken,
								// before the next one is requested.
								Global.assetBundleManager.Unload(mAssetBundleID);
								mAssetBundleID = -1;
								mBundleLoadFlag = false;

								mChrCount++;
								Global.assetBundleManager.Release();
							}
							// カード
							else
							{
								// A card bundle supplies only a UITexture. The hero_chr prefab
								// from Resources is instantiated as the template and given that
								// texture plus the body and clip parameters from NovelChar.
								GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
								UITexture mUITexture = obj.GetComponent<UITexture>();

								sStoryTexParam mStoryTexParam = new sStoryTexParam();
								mStoryTexParam.mBodyPx = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mBodyPx;
								mStoryTexParam.mBodyPy = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mBodyPy;

								mStoryTexParam.mBodySx = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mBodySx;
								mStoryTexParam.mBodySy = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mBodySy;

								mStoryTexParam.mClipOx = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mClipOx;
								mStoryTexParam.mClipOy = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mClipOy;

								mStoryTexParam.mClipSx = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mClipSx;
								mStoryTexParam.mClipSy = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].mClipSy;

								GameObject obj1 = (GameObject)Resources.Load("OnRom/Story/hero_chr");
								GameObject obj2 = (GameObject)Instantiate(obj1, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
								obj2.transform.parent = mObjectRoot.transform;

								obj2.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
								obj2.transform.localScale = mScale;

								mChrSt[mChrCount] = obj2.GetComponent<StoryChr>();
								mChrID[mChrCount] = dataContainer.NovelChar[mLoadChrDataID[mChrCount]].id;
								mChrPosID[mChrCount] = 0;

								mChrSt[mChrCount].SetStoryManager(this);

								mChrSt[mChrCount].SetTexParam(mUITexture, mStoryTexParam);
								mChrSt[mChrCount].SetActive(-1);

								// 後始末
								m_AssetBundleObjects = null;
								Global.assetBundleManager.Unload(mAssetBundleID);
								mAssetBundleID = -1;
								mBundleLoadFlag = false;

								mChrCount++;
								Global.assetBundleManager.Release();
							}
						}

						// Also true at once for an empty list (0 == 0), so a script with no
						// characters goes straight to backgrounds.
						if (mChrCount == mLoadChrDataID.Length)
						{
							mDataState = eLOAD_DATA_STATE.eDATA_BG;
							mLoadChrFlag = true;
						}
					}
					break;
				case eLOAD_DATA_STATE.eDATA_BG:
					if (!mLoadBgFlag)
					{
						if (!mBundleLoadFlag && mBgCount < mLoadBgDataID.Length)
						{
							string url = Global.GetStoryBgImageUrl(mLoadBgDataID[mBgCount]);
							string[] assetBundleList = new string[] { "bg" + mLoadBgDataID[mBgCount].ToString("D2") };
							mAssetBundleID = Global.assetBundleManager.Load(url, assetBundleList, false, false);
							m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
							mBundleLoadFlag = true;
						}
						else if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone)
						{
							GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
							// Backgrounds are instantiated from the bundle asset, unlike story
							// characters.
							mBgObj[mBgCount] = (GameObject)Instantiate(obj, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
							// Reparenting keeps the world transform and so changes localScale; the
							// scale is saved first and put back so the background keeps its own
							// scale.
							Vector3 mRBgScale = mBgObj[mBgCount].transform.localScale;
							mBgObj[mBgCount].transform.parent = mObjectRoot.transform;

							mBgObj[mBgCount].transform.localPosition = new Vector3(0.0f, 0.0f, BG_POS_Z);
							mBgObj[mBgCount].transform.localScale = mRBgScale;
							// Backgrounds stay hidden until a $bgi command shows one.
							mBgObj[mBgCount].SetActive(false);

							mBgID[mBgCount] = mLoadBgDataID[mBgCount];

							// 後始末
							m_AssetBundleObjects = null;
							Global.assetBundleManager.Unload(mAssetBundleID);
							mAssetBundleID = -1;
							mBundleLoadFlag = false;

							mBgCount++;
							Global.assetBundleManager.Release();
						}

						if (mBgCount == mLoadBgDataID.Length)
						{
							mLoadBgFlag = true;
						}
					}
					break;
			}

			// Both lists are finished, so loading ends.
			if (mLoadChrFlag && mLoadBgFlag)
			{
				// バトルで行ったことへの処理
				mAudioManager.SetVoiceVolume(MyPageData.m_VoiceVolume);
				mAudioManager.SetBgmVolume(MyPageData.m_BGMVolume);
				mAudioManager.SetSeVolume(MyPageData.m_SEVolume);

				CommonAudio.SetVoiceVolume(MyPageData.m_VoiceVolume);
				CommonAudio.SetBGMVoluem(MyPageData.m_BGMVolume);
				CommonAudio.SetSeVolume(MyPageData.m_SEVolume);

				// The first page is registered in the back log straight away; after that, TapNext
				// registers each following page.
				mLoadState = eLOAD_STATE.eLOAD_END;

				// 最初の処理をしておく
				LogMsgUpdate();
			}
		}
	}

	/// <summary>
	/// Per frame: the Escape/back key closes the back log, the network task is pumped, and then the
	/// load stage or story stage runs. In the END story state it also picks the next scene once the
	/// closing fade finishes.
	/// </summary>
	private void Update()
	{
		// The back key only closes the log; it does nothing while the log is closed.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				// バックログ表示中にキーをタップされたら
				if (mLogModeFlag)
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

					SetLogMode(false);
				}
			}
		}

		// The network manager only advances while something calls its update, which is done here
		// every frame.
		if (dataContainer.Connecting)
		{
			if (dataContainer.Cm.update())
			{
			}
		}

		switch (mLoadState)
		{
			case eLOAD_STATE.eLOAD_NOVEL:

				// ロードターゲットステートにしておく
				mLoadState = eLOAD_STATE.eLOAD_WAIT;
				// The state was switched to WAIT just before this call, so the request is issued
				// once; the callback moves the state on.
				LoadNovel();

				break;

			case eLOAD_STATE.eLOAD_DATA:

				LoadData();

				break;

			case eLOAD_STATE.eLOAD_END:

				// ログ表示中は何もしない
				if (!mLogModeFlag)
				{
					// Tap particles are spawned in every story state while the log is closed.
					TapCheck();

					switch (mStoryState)
					{
						case eSTORY_STATE.eSTATE_READ:
							MsgUpdate();
							break;

						case eSTORY_STATE.eSTATE_WAIT:
							WaitUpdate();
							break;

						case eSTORY_STATE.eSTATE_END:
							// Nothing happens until EndUpdate reports the closing fade complete,
							// and each branch then loads another scene.
							if (EndUpdate())
							{
								// Outside story-only mode, a story flagged as the start goes on to
								// BattleLoad, and any other goes back to MyPage.
								if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NONE)
								{
									if (!BattleData.StoryOnlyFlag)
									{
										if (BattleData.StoryStartFlag)
										{
											Application.LoadLevel("BattleLoad");
										}
										else
										{
											BattleData.StoryEndFlag = false;
											Application.LoadLevel("MyPage");
										}
									}
									else
									{
										// Story-only mode walks the quest list. If a before story
										// also has an after story, the Story scene reloads and
										// LoadNovel then plays the after story, because
										// StoryStartFlag is still true.
										if (BattleData.StoryStartFlag)
										{
											if (!BattleData.StoryEndFlag)
											{
												// Example: with StoryLoadMax 3 and index 2, the
												// index becomes 3, which equals the maximum, so the
												// mode ends and MyPage loads.
												if (BattleData.StoryLoadMax > 0)
												{
													BattleData.StoryLoadIndex++;

													if (BattleData.StoryLoadIndex == BattleData.StoryLoadMax)
													{
														BattleData.StoryLoadIndex = 0;
														BattleData.StoryOnlyFlag = false;
														BattleData.StoryStartFlag = false;
														Application.LoadLevel("MyPage");
													}
													else
													{
														BattleData.StoryStartFlag = false;
														BattleData.StoryEndFlag = false;
														Application.LoadLevel("Story");
													}
												}
												else
												{
													BattleData.StoryLoadIndex = 0;
													BattleData.StoryLoadMax = 0;
													BattleData.StoryOnlyFlag = false;
													BattleData.StoryStartFlag = false;
													Application.LoadLevel("MyPage");
												}
											}
											else
											{
												Application.LoadLevel("Story");
											}
										}
										else
										{
											if (BattleData.StoryLoadMax > 0)
											{
												BattleData.StoryLoadIndex++;

												if (BattleData.StoryLoadIndex == BattleData.StoryLoadMax)
												{
													BattleData.StoryLoadIndex = 0;
													BattleData.StoryOnlyFlag = false;
													BattleData.StoryEndFlag = false;
													Application.LoadLevel("MyPage");
												}
												else
												{
													BattleData.StoryStartFlag = false;
													BattleData.StoryEndFlag = false;
													Application.LoadLevel("Story");
												}
											}
											else
											{
												BattleData.StoryLoadIndex = 0;
												BattleData.StoryLoadMax = 0;
												BattleData.StoryOnlyFlag = false;
												BattleData.StoryEndFlag = false;
												Application.LoadLevel("MyPage");
											}
										}
									}
								}
								else
								{
									// Tutorial: the local character table is dropped, the phase's
									// END state is saved, and the Tutorial scene loads; unknown
									// phases save the first END state.
									BattleData.StoryOnlyFlag = false;
									BattleData.StoryStartFlag = false;

									// あとしまつ
									dataContainer.NovelChar = null;

									switch (Global.Get_TutorialPhase())
									{
										case Global.TUTORIAL_STATE.STORY1:
										default:
											Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY1_END);
											Application.LoadLevel("Tutorial");
											break;
										case Global.TUTORIAL_STATE.STORY2:
											Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY2_END);
											Application.LoadLevel("Tutorial");
											break;
										case Global.TUTORIAL_STATE.STORY3:
											Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY3_END);
											Application.LoadLevel("Tutorial");
											break;
										case Global.TUTORIAL_STATE.STORY4:
											Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY4_END);
											Application.LoadLevel("Tutorial");
											break;
									}
								}
							}
							break;
					}
				}

				break;
		}
	}

	/// <summary>
	/// Clears the name and all three text labels on screen; the text buffers themselves are left as
	/// they are.
	/// </summary>
	private void MsgClear()
	{
		// メッセージと名前初期化
		mNameLabel.text = string.Empty;
		mNameBgObj.SetActive(false);

		mStoryTextTop.text = string.Empty;
		mStoryTextBottom.text = string.Empty;
		mStoryTextScale.text = string.Empty;
	}

	/// <summary>
	/// Types the script while in READ. At normal speed one character is drawn every second frame
	/// after any commands at the cursor run. With mOneReadFlag set, a loop reveals the rest of the
	/// page in one frame, stopping at a page break, the end, or a command that leaves READ.
	/// </summary>
	private void MsgUpdate()
	{
		if (!mOneReadFlag)
		{
			if (mTalkID != -1)
			{
				// The speaker's name is refreshed every frame while a speaker is set, so a later
				// $tal changes it.
				mNameLabel.text = dataContainer.NovelChar[mTalkID].name;

				// The placeholder is only replaced when the whole name is exactly "$nam".
				if (mNameLabel.text.CompareTo("$nam") == 0)
				{
					mNameLabel.text = mNameLabel.text.Replace("$nam", dataContainer.Username);
				}

				mNameBgObj.SetActive(true);
			}

			mMsgSpeedCount++;

			if (mMsgSpeedCount > MSG_SPEED)
			{
				// Commands at the cursor run before drawing. If one switches to WAIT or ends the
				// page, the character is not drawn this frame.
				MsgKeyCheck();

				if (mStoryState == eSTORY_STATE.eSTATE_READ && !mNextFlag && !mEndFlag)
				{
					if (mTalkID == -1)
					{
						mNameLabel.text = string.Empty;
						mNameBgObj.SetActive(false);
					}

					// The cursor never passes the script length here, so reaching the end only
					// stops drawing.
					if (mMsgStringCount < mStoryMsg.Length)
					{
						if (!mIndentFlag)
						{
							mDrawMsgTop += mStoryMsg.ToCharArray()[mMsgStringCount];
						}
						else
						{
							mDrawMsgBottom += mStoryMsg.ToCharArray()[mMsgStringCount];
						}
						// With a $big size set, the top buffer moves to the scale label and the
						// other labels are blanked.
						if (mFontSize == string.Empty)
						{
							mStoryTextTop.text = mDrawMsgTop;
							mStoryTextBottom.text = mDrawMsgBottom;
							mStoryTextScale.text = string.Empty;
						}
						else
						{
							mStoryTextTop.text = string.Empty;
							mStoryTextBottom.text = string.Empty;
							mStoryTextScale.text = mDrawMsgTop;
							mStoryTextScale.fontSize = int.Parse(mFontSize);
						}

						mMsgStringCount++;
						mMsgSpeedCount = 0;
					}
				}
			}
		}
		else
		{
			// Each pass runs commands and then draws one character, so commands such as colours
			// and faces still take effect when a tap reveals the whole page.
			while (true)
			{
				MsgKeyCheck();

				if (mStoryState == eSTORY_STATE.eSTATE_READ)
				{
					// The flag is dropped here, so the next page types at normal speed.
					if (mNextFlag || mEndFlag)
					{
						mOneReadFlag = false;
						break;
					}

					if (mTalkID == -1)
					{
						mNameLabel.text = string.Empty;
						mNameBgObj.SetActive(false);
					}

					if (mMsgStringCount < mStoryMsg.Length)
					{
						if (!mIndentFlag)
						{
							mDrawMsgTop += mStoryMsg.ToCharArray()[mMsgStringCount];
						}
						else
						{
							mDrawMsgBottom += mStoryMsg.ToCharArray()[mMsgStringCount];
						}

						if (mFontSize == string.Empty)
						{
							mStoryTextTop.text = mDrawMsgTop;
							mStoryTextBottom.text = mDrawMsgBottom;
							mStoryTextScale.text = string.Empty;
						}
						else
						{
							mStoryTextTop.text = string.Empty;
							mStoryTextBottom.text = string.Empty;
							mStoryTextScale.text = mDrawMsgTop;
							mStoryTextScale.fontSize = int.Parse(mFontSize);
						}

						mMsgStringCount++;
						mMsgSpeedCount = 0;
					}
				}
				else
				{
					// A command switched to WAIT, so the loop stops; WaitUpdate clears
					// mOneReadFlag, and typing resumes at normal speed after the wait.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Dry-runs the page ahead of the cursor without executing commands: MsgKeyCheck(false) only
	/// records the $ind line switch and the $tal/$nao speaker name, and reports true at $nex or
	/// $end. The text gathered up to there goes to the back log, and the cursor is restored.
	/// </summary>
	private void LogMsgUpdate()
	{
		// The cursor is saved because the scan below shares mMsgStringCount with normal typing.
		int mMsgStringCountMem = mMsgStringCount;

		mLogName = string.Empty;
		mLogMsgTop = string.Empty;
		mLogMsgBottom = string.Empty;
		mLogIndentFlag = false;

		while (true)
		{
			// In the dry run, commands that pause the story ($eff, $fad, $chs and others) do not
			// stop the scan, so the whole page is collected in one call.
			bool mNEFlag = MsgKeyCheck(false);

			if (!mNEFlag)
			{
				if (mMsgStringCount < mStoryMsg.Length)
				{
					if (!mLogIndentFlag)
					{
						mLogMsgTop += mStoryMsg.ToCharArray()[mMsgStringCount];
					}
					else
					{
						mLogMsgBottom += mStoryMsg.ToCharArray()[mMsgStringCount];
					}

					mMsgStringCount++;
				}
			}
			else
			{
				// バックログ登録
				mBackLogManager.SetLogData(mLogName, mLogMsgTop, mLogMsgBottom);

				// Putting the cursor back leaves typing to start from the page's first command.
				mMsgStringCount = mMsgStringCountMem;
				return;
			}
		}
	}

	/// <summary>
	/// Runs in WAIT and finishes whichever transition is active: an effect first, then a fade, then
	/// a wipe. A page break waits only for TapNext, because none of these flags are set.
	/// </summary>
	private void WaitUpdate()
	{
		// OneReadFlagをOFFにしておく
		mOneReadFlag = false;

		// 画面エフェクト表示中
		if (mEffectFlag)
		{
			// The effect ends when animator layer 0 has played its current state to the end
			// (normalized time 1).
			if (mEffObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
			{
				EffectEnd();
			}
		}
		// 切り替え表示中
		else if (mFadeInFlag || mFadeOutFlag)
		{
			FadeUpdate();
		}
		// 切り替え表示中
		else if (mChangeLeftFlag || mChangeRightFlag)
		{
			ChsUpdate();
		}
	}

	/// <summary>
	/// Raises the closing fade by 0.05 per frame and returns true once it reaches full alpha, 20
	/// frames after EndSetting; the music is stopped at that point.
	/// </summary>
	private bool EndUpdate()
	{
		bool mRetFlag = false;

		mEndFadeAlpha += FADE_ALPHA_SPEED;

		if (mEndFadeAlpha >= 1.0f)
		{
			mEndFadeAlpha = 1.0f;

			// BGM止める
			mAudioManager.StopBgm();

			mRetFlag = true;
		}

		mEndFadeSprite.color = new Color(1.0f, 1.0f, 1.0f, mEndFadeAlpha);

		return mRetFlag;
	}

	/// <summary>
	/// Steps the cover alpha by 0.05 per frame and returns to READ when it reaches 0 (fade-in) or 1
	/// (fade-out); the alpha is clamped to the end value first.
	/// </summary>
	private void FadeUpdate()
	{
		if (mFadeInFlag)
		{
			mFadeAlpha -= FADE_ALPHA_SPEED;

			if (mFadeAlpha <= 0.0f)
			{
				mFadeInFlag = false;
				mFadeOutFlag = false;
				mFadeAlpha = 0.0f;

				mStoryState = eSTORY_STATE.eSTATE_READ;
			}
		}
		else if (mFadeOutFlag)
		{
			mFadeAlpha += FADE_ALPHA_SPEED;

			if (mFadeAlpha >= 1.0f)
			{
				mFadeInFlag = false;
				mFadeOutFlag = false;
				mFadeAlpha = 1.0f;

				mStoryState = eSTORY_STATE.eSTATE_READ;
			}
		}

		mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);
	}

	/// <summary>
	/// Moves the wipe sprite 120 per frame. Without $str it slides in from ±1280 to the centre;
	/// after $str it continues from the centre out to the opposite side and clears all wipe flags.
	/// </summary>
	private void ChsUpdate()
	{
		if (mChangeLeftFlag)
		{
			if (!mChangeStrFlag)
			{
				if (mChangeChsFlag)
				{
					// Example: starting at 1280, x runs 1160, 1040 and so on down to -40 on the
					// 11th frame, which is clamped to 0.
					mChangeScreenPos.x -= CHANGE_SCREEN_SPEED;

					if (mChangeScreenPos.x <= 0.0f)
					{
						mChangeChsFlag = false;

						mChangeScreenPos.x = 0.0f;

						mStoryState = eSTORY_STATE.eSTATE_READ;
					}
				}
			}
			else
			{
				// The slide-out keeps the direction left by the earlier $chs, because the
				// direction flags are only cleared when it finishes.
				mChangeScreenPos.x -= CHANGE_SCREEN_SPEED;

				if (mChangeScreenPos.x <= -CHANGE_SCREEN_POS)
				{
					mChangeLeftFlag = false;
					mChangeRightFlag = false;
					mChangeStrFlag = false;

					mChangeScreenPos.x = -CHANGE_SCREEN_POS;

					mStoryState = eSTORY_STATE.eSTATE_READ;
				}
			}
		}
		else if (mChangeRightFlag)
		{
			if (!mChangeStrFlag)
			{
				mChangeScreenPos.x += CHANGE_SCREEN_SPEED;

				if (mChangeScreenPos.x >= 0.0f)
				{
					mChangeChsFlag = false;

					mChangeScreenPos.x = 0.0f;

					mStoryState = eSTORY_STATE.eSTATE_READ;
				}
			}
			else
			{
				mChangeScreenPos.x += CHANGE_SCREEN_SPEED;

				if (mChangeScreenPos.x >= CHANGE_SCREEN_POS)
				{
					mChangeLeftFlag = false;
					mChangeRightFlag = false;
					mChangeStrFlag = false;

					mChangeScreenPos.x = CHANGE_SCREEN_POS;

					mStoryState = eSTORY_STATE.eSTATE_READ;
				}
			}
		}

		mChangeScreen.transform.localPosition = mChangeScreenPos;
	}

	/// <summary>
	/// Runs every consecutive "$key" command at the cursor and stops at the first ordinary
	/// character. With bRead true the commands act on the scene; with false (LogMsgUpdate) they are
	/// only skipped over, except $ind, $tal and $nao. Returns true only in a dry run that reached
	/// $nex or $end.
	/// </summary>
	private bool MsgKeyCheck(bool bRead = true)
	{
		bool mRet = false;

		while (true)
		{
			// キー判定
			if (mStoryMsg.ToCharArray()[mMsgStringCount] == '$')
			{
				// The cursor skips the '$' and then the three key letters, so on each branch it
				// stands at the first argument digit.
				mMsgStringCount++;

				string mStrKey;
				mStrKey = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NAME_LEN);	// キー呼出し
				mMsgStringCount += KEY_NAME_LEN;

				// Unknown keys match no branch, so only their four characters are consumed and the
				// loop goes on.
				int mKeyStr = mStrKey.GetHashCode();

				if (mKeyStr == CHAR_ACT_CODE)
				{
					// キャラ番号呼出し
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_LEN);
					mMsgStringCount += KEY_NO_LEN;

					// 表情取得
					string mStrFaceNo;
					mStrFaceNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_FACE_LEN);
					mMsgStringCount += KEY_NO_FACE_LEN;

					if (bRead)
					{
						// Without a $tal speaker, $chr places a copy in the slot chosen by $pos;
						// with one, it changes the face of the talking copies.
						if (!mTalkFlg)
						{
							ChrSetting(int.Parse(mStrNo), int.Parse(mStrFaceNo), true);
						}
						else
						{
							ChrRenew(int.Parse(mStrNo), int.Parse(mStrFaceNo), true);
						}
					}
				}
				else if (mKeyStr == CHAR_NOT_CODE)
				{
					// キャラ番号呼出し
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_LEN);
					mMsgStringCount += KEY_NO_LEN;

					// 表情取得
					string mStrFaceNo;
					mStrFaceNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_FACE_LEN);
					mMsgStringCount += KEY_NO_FACE_LEN;

					if (bRead)
					{
						ChrSetting(int.Parse(mStrNo), int.Parse(mStrFaceNo), false);
					}
				}
				else if (mKeyStr == BG_CODE)
				{
					// 背景番号呼出し
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_LEN);
					mMsgStringCount += KEY_NO_LEN;

					if (bRead)
					{
						BgSetting(int.Parse(mStrNo));
					}
				}
				else if (mKeyStr == EFF_CODE)
				{
					// エフェクト番号呼出し
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_LEN);
					mMsgStringCount += KEY_NO_LEN;

					if (bRead)
					{
						EffectSetting(int.Parse(mStrNo));
						// Commands that start a transition end the scan right away, so later
						// commands wait until the story returns to READ.
						break;
					}
				}
				else if (mKeyStr == SE_CODE)
				{
					// サウンド番号呼出し
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_LEN);
					mMsgStringCount += KEY_NO_LEN;

					if (bRead)
					{
						SeSetting(int.Parse(mStrNo));
					}
				}
				else if (mKeyStr == BGM_CODE)
				{
					// サウンド番号呼出し
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_LEN);
					mMsgStringCount += KEY_NO_LEN;

					if (bRead)
					{
						BgmSetting(int.Parse(mStrNo));
					}
				}
				else if (mKeyStr == NOD_CODE)
				{
					if (bRead)
					{
						NodSetting();
					}
				}
				else if (mKeyStr == AST_CODE)
				{
					if (bRead)
					{
						AstSetting();
					}
				}
				else if (mKeyStr == PUZ_CODE)
				{
					if (bRead)
					{
						PuzSetting();
					}
				}
				else if (mKeyStr == STE_CODE)
				{
					if (bRead)
					{
						SteSetting();
					}
				}
				else if (mKeyStr == POS_CODE)
				{
					// 表示位置番号呼出し
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_POS_LEN);
					// $pos has a single-digit argument (0 to 2 for the three slots).
					mMsgStringCount++;

					if (bRead)
					{
						PosSetting(int.Parse(mStrNo));
					}
				}
				else if (mKeyStr == NEXT_CODE)
				{
					if (bRead)
					{
						NextSetting();
					}
					else
					{
						mRet = true;
					}

					// The page break always ends the scan, and the cursor is left just after
					// "$nex", where the next page begins.
					break;
				}
				else if (mKeyStr == END_CODE)
				{
					if (bRead)
					{
						EndSetting();
					}
					else
					{
						mRet = true;
					}

					break;
				}
				else if (mKeyStr == DCH_CODE)
				{
					// 表示位置番号呼出し
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_LEN);
					mMsgStringCount += KEY_NO_LEN;

					if (bRead)
					{
						DchSetting(int.Parse(mStrNo));
					}
				}
				else if (mKeyStr == REP_CODE)
				{
					if (bRead)
					{
						RepSetting();
					}
				}
				else if (mKeyStr == COL_CODE)
				{
					// 色指定
					string mStrColNo;
					mStrColNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_SINGLE);
					mMsgStringCount++;

					if (bRead)
					{
						ColSetting(int.Parse(mStrColNo));
					}
				}
				else if (mKeyStr == ECO_CODE)
				{
					if (bRead)
					{
						EcoSetting();
					}
				}
				else if (mKeyStr == REV_CODE)
				{
					// 向き指定
					string mStrRevNo;
					mStrRevNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_SINGLE);
					mMsgStringCount++;

					if (bRead)
					{
						RevSetting(int.Parse(mStrRevNo));
					}
				}
				else if (mKeyStr == FADE_CODE)
				{
					string mStrFadeNo;
					mStrFadeNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_SINGLE);
					mMsgStringCount++;

					if (bRead)
					{
						FadeSetting(int.Parse(mStrFadeNo));
						break;
					}
				}
				else if (mKeyStr == CHS_CODE)
				{
					string mStrChsNo;
					mStrChsNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_SINGLE);
					mMsgStringCount++;

					if (bRead)
					{
						ChsSetting(int.Parse(mStrChsNo));
						break;
					}
				}
				else if (mKeyStr == SHK_CODE)
				{
					string mStrShkNo;
					mStrShkNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_SINGLE);
					mMsgStringCount++;

					if (bRead)
					{
						ShkSetting(int.Parse(mStrShkNo), 1.0f);
					}
				}
				else if (mKeyStr == SSH_CODE)
				{
					string mStrShkNo;
					mStrShkNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_SINGLE);
					mMsgStringCount++;

					if (bRead)
					{
						ShkSetting(int.Parse(mStrShkNo), 0.5f);
						break;
					}
				}
				else if (mKeyStr == LSH_CODE)
				{
					string mStrShkNo;
					mStrShkNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_SINGLE);
					mMsgStringCount++;

					if (bRead)
					{
						ShkSetting(int.Parse(mStrShkNo), 2.0f);
						break;
					}
				}
				else if (mKeyStr == STR_CODE)
				{
					if (bRead)
					{
						StrSetting();
						break;
					}
				}
				else if (mKeyStr == DCA_CODE)
				{
					if (bRead)
					{
						string mInputKey;
						// Peeks at the next four characters without moving the cursor. Only "$end"
						// directly after "$dca" skips the clear-all; for example, a script of just
						// "$end" leaves the scene untouched.
						mInputKey = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_CHECK_END_LEN);

						int mEndKey = mInputKey.GetHashCode();

						if (mEndKey != CHECK_END_CODE)
						{
							DcaSetting();
						}
					}
				}
				else if (mKeyStr == BGE_CODE)
				{
					if (bRead)
					{
						BgeSetting();
					}
				}
				else if (mKeyStr == IND_CODE)
				{
					// Normal reading switches the typed line, while the dry run switches the line
					// the log text is collected into.
					if (bRead)
					{
						mIndentFlag = true;
					}
					else
					{
						mLogIndentFlag = true;
					}
				}
				else if (mKeyStr == TAL_CODE)
				{
					// キャラ番号呼出し
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_LEN);
					mMsgStringCount += KEY_NO_LEN;

					if (bRead)
					{
						TalSetting(int.Parse(mStrNo));
					}
					else
					{
						// The dry run only records the speaker's name for the log entry.
						mLogName = GetTalkName(int.Parse(mStrNo));
					}
				}
				else if (mKeyStr == ALA_CODE)
				{
					if (bRead)
					{
						AlaSetting();
					}
				}
				else if (mKeyStr == ALI_CODE)
				{
					if (bRead)
					{
						AliSetting();
					}
				}
				else if (mKeyStr == NAO_CODE)
				{
					// キャラ番号呼出し
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_LEN);
					mMsgStringCount += KEY_NO_LEN;

					if (bRead)
					{
						NaoSetting(int.Parse(mStrNo));
					}
					else
					{
						mLogName = GetTalkName(int.Parse(mStrNo));
					}
				}
				else if (mKeyStr == BIG_CODE)
				{
					// サイズ取得
					string mStrSizeNo;
					mStrSizeNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_BIG_LEN);
					mMsgStringCount += KEY_NO_BIG_LEN;

					if (bRead)
					{
						// The size is kept as text and parsed when drawing; TapNext and TapBack
						// clear it.
						mFontSize = mStrSizeNo;
					}
				}
				else if (mKeyStr == SRE_CODE)
				{
					// キャラ番号取得
					string mStrNo;
					mStrNo = mStoryMsg.ToString().Substring(mMsgStringCount, KEY_NO_SINGLE);
					mMsgStringCount += KEY_NO_SINGLE;

					if (bRead)
					{
						SreSetting(int.Parse(mStrNo));
					}
				}
			}
			else
			{
				// The first non-command character ends the scan; the caller draws it.
				break;
			}
		}

		return mRet;
	}

	/// <summary>
	/// Places a fresh copy of the template whose mChrID equals nID into slot mNextPosID, with face
	/// nFaceID and talk flag bTalk, replacing any copy already there. If no template matches,
	/// mIndex stays 0 and the first template is copied.
	/// </summary>
	private void ChrSetting(int nID, int nFaceID, bool bTalk)
	{
		int mDispChr = 0;
		int mIndex = 0;
		int[] ActiveIndex = new int[DRAW_CHR_MAX];

		// The matching template becomes the main character and takes the current slot; ActiveIndex
		// also records other active templates.
		for (int i = 0; i < mChrCount; ++i)
		{
			// 描画するキャラ情報を記録
			if (mChrID[i] == nID)
			{
				mChrPosID[i] = mNextPosID;

				ActiveIndex[mDispChr] = i;
				mIndex = i;

				mMainChrIndex = i;

				mDispChr++;
			}
			// アクティブであれば記録だけする
			else if (mChrSt[i].IsActive())
			{
				ActiveIndex[mDispChr] = i;
				mDispChr++;
			}
		}

		// Any earlier copy in the target slot is destroyed, so each slot holds at most one
		// character.
		if (mChrStDraw[mNextPosID] != null)
		{
			Destroy(mChrStDraw[mNextPosID].gameObject);
		}

		// The copy is made from the template and given the same parent, so it shakes with
		// mObjectRoot.
		mChrStDraw[mNextPosID] = (StoryChr)Instantiate(mChrSt[mIndex]);
		mChrStDrawIndex[mNextPosID] = mIndex;
		mChrStDraw[mNextPosID].SetStoryManager(this);
		mChrStDraw[mNextPosID].transform.parent = mChrSt[mIndex].transform.parent;

		// 加工用UIのみ継承
		if (mChrSt[mIndex].IsHero())
		{
			mChrStDraw[mNextPosID].SetTexParam(mChrSt[mIndex].GetUITexture(), mChrSt[mIndex].GetTexParam());
		}

		mChrStDraw[mNextPosID].SetActive(nFaceID);
		mChrStDraw[mNextPosID].SetTalk(bTalk);

		// Slot placement: 0 is left at x -310 facing normally; 1 is centre at x 0 with z 0.2; 2 is
		// right at x +310 with z 0.1 and flipped.
		if (mNextPosID == 0)
		{
			for (int i = 0; i < mDispChr; ++i)
			{
				if (ActiveIndex[i] == mIndex)
				{
					mChrPosID[ActiveIndex[i]] = mNextPosID;

					mChrStDraw[mNextPosID].SetPos(LEFT_CHR_X, CHR_Y, 0.0f);
					mChrStDraw[mNextPosID].SetReversal(false);
				}
			}
		}
		else if (mNextPosID == 1)
		{
			for (int i = 0; i < mDispChr; ++i)
			{
				if (ActiveIndex[i] == mIndex)
				{
					mChrPosID[ActiveIndex[i]] = mNextPosID;

					mChrStDraw[mNextPosID].SetPos(CENTER_CHR_X, CHR_Y, 0.2f);
					mChrStDraw[mNextPosID].SetReversal(false);
				}
			}
		}
		else if(mNextPosID == 2)
		{
			for (int i = 0; i < mDispChr; ++i)
			{
				if (ActiveIndex[i] == mIndex)
				{
					mChrPosID[ActiveIndex[i]] = mNextPosID;

					mChrStDraw[mNextPosID].SetPos(-LEFT_CHR_X, CHR_Y, 0.1f);
					mChrStDraw[mNextPosID].SetReversal(true);
				}
			}
		}
	}

	/// <summary>
	/// While a $tal speaker is set, applies the new face to every drawn copy flagged as talking;
	/// empty slots are skipped.
	/// </summary>
	private void ChrRenew(int nID, int nFaceID, bool bTalk)
	{
		for (int i = 0; i < DRAW_CHR_MAX; ++i)
		{
			if (mChrStDraw[i] == null)
			{
				continue;
			}

			if (mChrStDraw[i].IsTalk())
			{
				mChrStDraw[i].SetActive(nFaceID);
			}
		}
	}

	/// <summary>
	/// Shows the background whose ID matches and hides all the others. With no match, every
	/// background is hidden and mDrawBgIndex keeps its old value.
	/// </summary>
	private void BgSetting(int nID)
	{
		for (int i = 0; i < mBgCount; ++i)
		{
			if (mBgID[i] == nID)
			{
				mDrawBgIndex = i;
				mBgObj[i].SetActive(true);
			}
			else
			{
				mBgObj[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Instantiates effect prefab "eff_" plus two digits from Resources (for example, 3 gives
	/// "eff_03") under mEffParent and waits for its animation. WaitUpdate then calls EffectEnd.
	/// </summary>
	private void EffectSetting(int nID)
	{
		string mEffFile = "eff_" + nID.ToString("00");

		mEffObject = (GameObject)Resources.Load("OnRom/Story/Eff/" + mEffFile);
		mEffObject = (GameObject)Instantiate(mEffObject, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
		mEffObject.transform.parent = mEffParent.transform;

		mEffObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		switch (nID)
		{
			// Effects 0 and 1 are centred on the screen, and effect 1 also clears the text and
			// hides the message window until EffectEnd.
			case 0:
				mEffObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

				mStoryState = eSTORY_STATE.eSTATE_WAIT;
				mEffectFlag = true;
				break;

			case 1:
				mEffObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

				mStoryState = eSTORY_STATE.eSTATE_WAIT;
				mEffectFlag = true;
				MsgClear();
				mMessageWindow.SetActive(false);
				break;
			// Other effects are moved to the x of a talking copy, the last one found if several
			// talk, and stay at 0 when nobody talks.
			default:
				for (int i = 0; i < DRAW_CHR_MAX; i++)
				{
					if (mChrStDraw[i] == null)
					{
						continue;
					}

					if (mChrStDraw[i].IsTalk())
					{
						// 中央寄せ
						mEffObject.transform.localPosition = new Vector3(mChrStDraw[i].transform.localPosition.x, 0.0f, 0.0f);
					}
				}

				mStoryState = eSTORY_STATE.eSTATE_WAIT;
				mEffectFlag = true;
				break;
		}
	}

	/// <summary>
	/// Only the message window and state are restored; the effect object stays in the scene until
	/// DcaSetting destroys it.
	/// </summary>
	private void EffectEnd()
	{
		mStoryState = eSTORY_STATE.eSTATE_READ;
		mEffectFlag = false;

		mMessageWindow.SetActive(true);
	}

	private void SeSetting(int nID)
	{
		mAudioManager.PlaySe(nID);
	}

	/// <summary>
	/// The ID is stored so the next snapshot can restore this track on rewind.
	/// </summary>
	private void BgmSetting(int nID)
	{
		mBgmID = nID;

		mAudioManager.PlayBgm(nID);
		mAudioManager.SetLoopBgm(true);
	}

	/// <summary>
	/// Nod, Ast and Puz are applied only to drawn copies flagged as talking.
	/// </summary>
	private void NodSetting()
	{
		for (int i = 0; i < DRAW_CHR_MAX; ++i)
		{
			if (mChrStDraw[i] == null)
			{
				continue;
			}

			if (mChrStDraw[i].IsTalk())
			{
				mChrStDraw[i].Nod();
			}
		}
	}

	private void AstSetting()
	{
		for (int i = 0; i < DRAW_CHR_MAX; ++i)
		{
			if (mChrStDraw[i] == null)
			{
				continue;
			}

			if (mChrStDraw[i].IsTalk())
			{
				mChrStDraw[i].Ast();
			}
		}
	}

	private void PuzSetting()
	{
		for (int i = 0; i < DRAW_CHR_MAX; ++i)
		{
			if (mChrStDraw[i] == null)
			{
				continue;
			}

			if (mChrStDraw[i].IsTalk())
			{
				mChrStDraw[i].Puz();
			}
		}
	}

	/// <summary>
	/// Calls Ste on the main character: true when it stands in the left slot, false in the right,
	/// and nothing for the centre.
	/// </summary>
	private void SteSetting()
	{
		if (mChrPosID[mMainChrIndex] == 0)
		{
			mChrSt[mMainChrIndex].Ste(true);
		}
		else if (mChrPosID[mMainChrIndex] == 2)
		{
			mChrSt[mMainChrIndex].Ste(false);
		}
	}

	private void PosSetting(int nID)
	{
		mNextPosID = nID;
	}

	/// <summary>
	/// Ends a page: clears the speaker, shows the wait marker and enters WAIT until TapNext.
	/// Snapshots are written only on first reaching a page; after a rewind the count just advances.
	/// For example, count 0 and next 2 give 1, then 2, and only the following break writes snapshot
	/// 3.
	/// </summary>
	private void NextSetting()
	{
		mTalkID = -1;
		mTalkFlg = false;

		mNextFlag = true;
		mEndObject.SetActive(true);

		mStoryState = eSTORY_STATE.eSTATE_WAIT;

		if (mBackLogCount == mNextCount)
		{
			mBackLogCount++;
			mNextCount++;

			// Pages from MSG_LOG_MAX onward are not saved; TapBack clamps to the last slot.
			if (mBackLogCount < MSG_LOG_MAX)
			{
				SaveStoryLogData(mBackLogCount);
			}
		}
		else
		{
			mBackLogCount++;
		}
	}

	/// <summary>
	/// Starts the closing sequence: fades the music out unless a fade is already running, shows the
	/// closing sprite at alpha 0 and enters END. TapSkip reaches the same state from anywhere in
	/// the story.
	/// </summary>
	private void EndSetting()
	{
		if (!mAudioManager.IsFadeBgm())
		{
			mAudioManager.StopFadeBgm();
		}

		mEndFadeAlpha = 0.0f;
		mEndFadeSprite.color = new Color(1.0f, 1.0f, 1.0f, mEndFadeAlpha);
		mEndFadeObject.SetActive(true);

		mEndFlag = true;

		mEndObject.SetActive(false);
		mAllEndObject.SetActive(true);

		mStoryState = eSTORY_STATE.eSTATE_END;
	}

	/// <summary>
	/// Hides the template with this ID and every drawn copy made from it, then stops at the first
	/// match.
	/// </summary>
	private void DchSetting(int nID)
	{
		for (int i = 0; i < mChrCount; ++i)
		{
			if (mChrID[i] == nID)
			{
				mChrSt[i].SetActive(-1);

				// The character on stage is its drawn copy.
				for (int j = 0; j < DRAW_CHR_MAX; ++j)
				{
					if (mChrStDraw[j] != null && mChrStDrawIndex[j] == i)
					{
						mChrStDraw[j].SetActive(-1);
					}
				}

				// The speaker is cleared when the hidden character's ID equals the res_id of the
				// current speaker's NovelChar entry.
				if (mTalkID != -1 && mChrID[i] == dataContainer.NovelChar[mTalkID].res_id)
				{
					mTalkID = -1;
					mTalkFlg = false;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Hides every template and copy, clears the speaker and destroys the latest effect object.
	/// Copies are only hidden here; the next placement in a slot destroys them.
	/// </summary>
	private void DcaSetting()
	{
		for (int i = 0; i < mChrCount; ++i)
		{
			mChrSt[i].SetActive(-1);
		}

		for (int i = 0; i < DRAW_CHR_MAX; i++)
		{
			if (mChrStDraw[i] != null)
			{
				mChrStDraw[i].SetActive(-1);
			}
		}

		mTalkID = -1;
		mTalkFlg = false;

		// Only the most recent effect is tracked, so only that one is destroyed.
		if (mEffObject != null)
		{
			Destroy(mEffObject);
		}
	}

	private void RepSetting()
	{
		int mDispChr = 0;
		int[] ActiveIndex = new int[DRAW_CHR_MAX];

		for (int i = 0; i < mChrCount; ++i)
		{
			// アクティブであれば記録だけする
			if (mChrSt[i].IsActive())
			{
				ActiveIndex[mDispChr] = i;
				mDispChr++;
			}
		}
	}

	/// <summary>
	/// Appends the colour tag to whichever line is being typed, so the following characters take
	/// that colour until $eco. IDs outside 0 to 3 add nothing.
	/// </summary>
	private void ColSetting(int nID)
	{
		if (nID == 0)
		{
			if (!mIndentFlag)
			{
				mDrawMsgTop += RedCol;
			}
			else
			{
				mDrawMsgBottom += RedCol;
			}
		}
		else if(nID == 1)
		{
			if (!mIndentFlag)
			{
				mDrawMsgTop += BuleCol;
			}
			else
			{
				mDrawMsgBottom += BuleCol;
			}
		}
		else if (nID == 2)
		{
			if (!mIndentFlag)
			{
				mDrawMsgTop += YellowCol;
			}
			else
			{
				mDrawMsgBottom += YellowCol;
			}
		}
		else if (nID == 3)
		{
			if (!mIndentFlag)
			{
				mDrawMsgTop += GreenCol;
			}
			else
			{
				mDrawMsgBottom += GreenCol;
			}
		}
	}

	private void EcoSetting()
	{
		if (!mIndentFlag)
		{
			mDrawMsgTop += EndCol;
		}
		else
		{
			mDrawMsgBottom += EndCol;
		}
	}

	/// <summary>
	/// Sets the main character's flip: 0 faces normally and any other digit flips it.
	/// </summary>
	private void RevSetting(int nID)
	{
		if(nID == 0)
		{
			mChrSt[mMainChrIndex].SetReversal(false);
		}
		else
		{
			mChrSt[mMainChrIndex].SetReversal(true);
		}
	}

	/// <summary>
	/// Flips the drawn copy in the slot where this character was placed.
	/// </summary>
	private void SreSetting(int nID)
	{
		for (int i = 0; i < mChrCount; ++i)
		{
			if (mChrID[i] == nID)
			{
				// The character's recorded slot is used; if that slot has no copy, nothing
				// changes.
				if (mChrStDraw[mChrPosID[i]] == null)
				{
					break;
				}

				// Toggles the copy's current facing.
				if (mChrStDraw[mChrPosID[i]].GetRightFlag())
				{
					mChrStDraw[mChrPosID[i]].SetReversal(false);
				}
				else
				{
					mChrStDraw[mChrPosID[i]].SetReversal(true);
				}

				break;
			}
		}
	}

	/// <summary>
	/// Starts a cover fade and enters WAIT. Arguments 0 and 2 (and unknown values) fade in from
	/// alpha 1 to 0, while 1 and 3 fade out from 0 to 1. Arguments 2 and 3 use the second fade
	/// sprite.
	/// </summary>
	private void FadeSetting(int nID)
	{
		switch (nID)
		{
			case 0:
			case 2:
				mFadeInFlag = true;
				mFadeOutFlag = false;
				mFadeAlpha = 1.0f;
				break;
			case 1:
			case 3:
				mFadeInFlag = false;
				mFadeOutFlag = true;
				mFadeAlpha = 0.0f;
				break;
			default:
				mFadeInFlag = true;
				mFadeOutFlag = false;
				mFadeAlpha = 1.0f;
				break;
		}

		// The cover is moved back to the origin in case a wipe left it off to one side.
		mChangeScreenPos.x = 0.0f;
		mChangeScreenPos.y = 0.0f;
		mChangeScreenPos.z = 0.0f;
		mChangeScreen.transform.localPosition = mChangeScreenPos;

		mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);

		switch (nID)
		{
			case 2:
			case 3:
				mChangeScreenSprite.spriteName = "tx_m_story_fadeout2";
				break;
			default:
				mChangeScreenSprite.spriteName = "tx_m_story_fadeout1";
				break;
		}

		mStoryState = eSTORY_STATE.eSTATE_WAIT;

		// The text is cleared so the fade runs over an empty message area.
		MsgClear();
	}

	/// <summary>
	/// Starts a wipe and enters WAIT. Argument 0 puts the cover at +1280 to slide left to the
	/// centre, and any other value puts it at -1280 to slide right. ChsUpdate moves it each frame.
	/// </summary>
	private void ChsSetting(int nID)
	{
		if (nID == 0)
		{
			mChangeChsFlag = true;

			mChangeLeftFlag = true;
			mChangeRightFlag = false;

			mChangeScreenPos.x = CHANGE_SCREEN_POS;
			mChangeScreenPos.y = 0.0f;
			mChangeScreenPos.z = 0.0f;
		}
		else
		{
			mChangeChsFlag = true;

			mChangeLeftFlag = false;
			mChangeRightFlag = true;

			mChangeScreenPos.x = -CHANGE_SCREEN_POS;
			mChangeScreenPos.y = 0.0f;
			mChangeScreenPos.z = 0.0f;
		}

		mChangeStrFlag = false;
		mFadeAlpha = 1.0f;

		mChangeScreen.transform.localPosition = mChangeScreenPos;

		mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);
		mChangeScreenSprite.spriteName = "tx_m_story_fadeout1";

		mStoryState = eSTORY_STATE.eSTATE_WAIT;
	}

	/// <summary>
	/// Makes the next ChsUpdate slide the cover from its current place out past the far side, in
	/// the direction of the last $chs, and clears the text while it moves.
	/// </summary>
	private void StrSetting()
	{
		mChangeStrFlag = true;

		MsgClear();

		mStoryState = eSTORY_STATE.eSTATE_WAIT;
	}

	/// <summary>
	/// Shakes mObjectRoot with iTween by 20 units on x (0), y (1) or both (2) for fTime seconds;
	/// iTween calls ShakeEnd on this object when it is done. Other IDs start no shake but still set
	/// the flag.
	/// </summary>
	private void ShkSetting(int nID, float fTime)
	{
		if (nID == 0)
		{
			iTween.ShakePosition(mObjectRoot, iTween.Hash(
				"x", 20,
				"time", fTime,
				"oncomplete", "ShakeEnd",
				"oncompletetarget", gameObject
				));
		}
		else if (nID == 1)
		{
			iTween.ShakePosition(mObjectRoot, iTween.Hash(
				"y", 20,
				"time", fTime,
				"oncomplete", "ShakeEnd",
				"oncompletetarget", gameObject
				));
		}
		else if(nID == 2)
		{
			iTween.ShakePosition(mObjectRoot, iTween.Hash(
				"x", 20,
				"y", 20,
				"time", fTime,
				"oncomplete", "ShakeEnd",
				"oncompletetarget", gameObject
				));
		}

		mShakeFlag = true;
	}

	/// <summary>
	/// Puts the scene root back at the origin and stops its tweens. It is also called from TapNext
	/// so a shake never carries into the next page.
	/// </summary>
	private void ShakeEnd()
	{
		mObjectRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

		iTween.Stop(mObjectRoot);
		mShakeFlag = false;
	}

	/// <summary>
	/// Fades the music out and records that no track is playing.
	/// </summary>
	private void BgeSetting()
	{
		mBgmID = -1;
		
		mAudioManager.StopFadeBgm();
	}

	/// <summary>
	/// Makes nID the speaker and picks as main character the template whose ID equals that entry's
	/// res_id; if several match, the last one wins.
	/// </summary>
	private void TalSetting(int nID)
	{
		mTalkFlg = true;

		mTalkID = nID;

		for (int i = 0; i < mChrCount; ++i)
		{
			if (mChrID[i] == dataContainer.NovelChar[mTalkID].res_id)
			{
				mMainChrIndex = i;
			}
		}
	}

	/// <summary>
	/// Hides every character and centres the one matching the speaker alone, then shows its name.
	/// The characters on stage are the drawn copies: the speaker's stays and moves to the centre.
	/// </summary>
	private void NaoSetting(int nID)
	{
		mTalkFlg = true;
		mTalkID = nID;

		for (int i = 0; i < mChrCount; ++i)
		{
			mChrSt[i].SetActive(-1);

			if (mChrID[i] == dataContainer.NovelChar[mTalkID].res_id)
			{
				mChrSt[i].SetPos(CENTER_CHR_X, CHR_Y, 0.0f);
				mChrSt[i].SetReversal(false);

				// The name is written here directly; MsgUpdate also refreshes it from mTalkID
				// every frame.
				mNameLabel.text = dataContainer.NovelChar[mTalkID].name;
				mNameBgObj.SetActive(true);
			}
		}

		for (int i = 0; i < DRAW_CHR_MAX; ++i)
		{
			if (mChrStDraw[i] == null)
			{
				continue;
			}

			// Drawn copies of the speaker move to the centre facing normally, and all other copies
			// are hidden.
			if (mChrID[mChrStDrawIndex[i]] == dataContainer.NovelChar[mTalkID].res_id)
			{
				mChrStDraw[i].SetPos(CENTER_CHR_X, CHR_Y, 0.0f);
				mChrStDraw[i].SetReversal(false);
			}
			else
			{
				mChrStDraw[i].SetActive(-1);
			}
		}
	}

	/// <summary>
	/// Clears the single speaker and marks every active template as talking ($ala); AliSetting
	/// marks them all as not talking.
	/// </summary>
	private void AlaSetting()
	{
		mTalkID = -1;
		mTalkFlg = false;

		for (int i = 0; i < mChrCount; ++i)
		{
			if (mChrSt[i].IsActive())
			{
				mChrSt[i].SetTalk(true);
			}
		}
	}

	private void AliSetting()
	{
		mTalkID = -1;
		mTalkFlg = false;

		for (int i = 0; i < mChrCount; ++i)
		{
			if (mChrSt[i].IsActive())
			{
				mChrSt[i].SetTalk(false);
			}
		}
	}

	/// <summary>
	/// Tap handler: after a page break it resets the text state, returns to READ and registers the
	/// next page in the log; during typing it reveals the rest of the page. It is ignored once the
	/// story has ended.
	/// </summary>
	public void TapNext()
	{
		if (!mEndFlag)
		{
			mEndObject.SetActive(false);

			// Not called during a wait for a fade, wipe or effect, so a tap there sets
			// mOneReadFlag, which WaitUpdate then clears.
			if (mNextFlag)
			{
				if (mShakeFlag)
				{
					ShakeEnd();
				}

				mIndentFlag = false;

				mDrawMsgTop = string.Empty;
				mDrawMsgBottom = string.Empty;
				mFontSize = string.Empty;

				mMsgSpeedCount = 0;

				mOneReadFlag = false;
				mNextFlag = false;
				mStoryState = eSTORY_STATE.eSTATE_READ;

				// ログバック登録
				LogMsgUpdate();
			}
			else
			{
				// MsgUpdate's one-read loop picks this up on the next frame.
				mOneReadFlag = true;
			}
		}
	}

	/// <summary>
	/// Skips straight to the closing fade and scene change.
	/// </summary>
	public void TapSkip()
	{
		EndSetting();
	}

	/// <summary>
	/// Rewinds to the start of the page before the one on screen, rebuilds the scene from that
	/// page's snapshot and resumes reading there. It is refused during a fade, wipe or effect.
	/// </summary>
	public void TapBack()
	{
		if (mStoryState == eSTORY_STATE.eSTATE_WAIT && !mNextFlag && !mEndFlag)
		{
			return;
		}

		// ログ処理
		if (mNextFlag)
		{
			// After a page break the count already points past the shown page, so going back one
			// page means subtracting two. For example, page 1 finished gives count 2, which
			// becomes 0.
			mBackLogCount -= 2;
		}
		else
		{
			mBackLogCount -= 1;
		}

		// Pages from MSG_LOG_MAX onward have no snapshot, so the last saved one is used.
		if (mBackLogCount >= MSG_LOG_MAX)
		{
			mBackLogCount = MSG_LOG_MAX - 1;
		}

		// Page 0 puts the cover at the origin with full alpha, as Awake leaves it; later pages set
		// it aside at +1280.
		if (mBackLogCount <= 0)
		{
			mBackLogCount = 0;

			// フェード
			mFadeAlpha = 1.0f;

			// 切り替え
			mChangeScreenPos.x = 0.0f;
			mChangeScreenPos.y = 0.0f;
			mChangeScreenPos.z = 0.0f;

			mChangeScreen.transform.localPosition = mChangeScreenPos;
			mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);
		}
		else
		{
			// フェード
			mFadeAlpha = 1.0f;

			// 切り替え
			mChangeScreenPos.x = CHANGE_SCREEN_POS;
			mChangeScreenPos.y = 0.0f;
			mChangeScreenPos.z = 0.0f;

			mChangeScreen.transform.localPosition = mChangeScreenPos;
			mChangeScreenSprite.color = new Color(1.0f, 1.0f, 1.0f, mFadeAlpha);
		}

		// Every copy is hidden before the saved characters are placed again.
		for (int i = 0; i < DRAW_CHR_MAX; i++)
		{
			if (mChrStDraw[i] != null)
			{
				mChrStDraw[i].SetActive(-1);
			}
		}

		for (int i = 0; i < mChrCount; ++i)
		{
			// メッセージと名前初期化
			mNameLabel.text = string.Empty;

			// 初期化
			if (mChrSt[i].IsActive())
			{
				mChrSt[i].SetActive(-1);
			}

			// Restored as a drawn copy in its saved slot, as ChrSetting places it during play.
			if (mBackLogData[mBackLogCount].mVisibleFaceID[i] >= 0)
			{
				mNextPosID = mBackLogData[mBackLogCount].mVisibleChrPosID[i];
				// ChrSetting is reused with the saved slot and face, and the saved main character
				// is flagged as talking; the saved facing is applied afterwards because ChrSetting
				// sets a fixed facing for each slot.
				ChrSetting(mChrID[i], mBackLogData[mBackLogCount].mVisibleFaceID[i], i == mBackLogData[mBackLogCount].mChrIndex);
				mChrStDraw[mNextPosID].SetReversal(mBackLogData[mBackLogCount].mVisibleChrRightFlag[i]);
			}
		}

		for (int i = 0; i < mBgCount; i++)
		{
			mBgObj[i].SetActive(false);
		}

		// A saved index of -1 leaves every background hidden.
		if (mBackLogData[mBackLogCount].mBgIndex >= 0)
		{
			mBgObj[mBackLogData[mBackLogCount].mBgIndex].SetActive(true);
		}

		// シェイク止める
		if (mShakeFlag)
		{
			iTween.Stop(mObjectRoot);
			mShakeFlag = false;
		}

		// The saved music is restarted; -1 stops it.
		mBgmID = mBackLogData[mBackLogCount].mBgmID;

		if (mBgmID == -1)
		{
			mAudioManager.StopBgm();
		}
		else
		{
			mAudioManager.PlayBgm(mBgmID);
		}

		mTalkID = -1;
		mTalkFlg = false;

		// 念のため
		mObjectRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

		// フェードイン
		mFadeInFlag = false;
		mFadeOutFlag = false;

		// 切り替え
		mChangeChsFlag = false;
		mChangeLeftFlag = false;
		mChangeRightFlag = false;

		// 切り替え
		mChangeStrFlag = false;

		// メッセージ
		mMsgStringCount = mBackLogData[mBackLogCount].mMsgStringNo;

		// 背景
		mDrawBgIndex = mBackLogData[mBackLogCount].mBgIndex;

		// メインキャラ
		mMainChrIndex = mBackLogData[mBackLogCount].mChrIndex;

		mEndObject.SetActive(false);

		mIndentFlag = false;

		mDrawMsgTop = string.Empty;
		mDrawMsgBottom = string.Empty;
		mFontSize = string.Empty;

		mStoryTextTop.text = mDrawMsgTop;
		mStoryTextBottom.text = mDrawMsgBottom;
		mStoryTextScale.text = string.Empty;

		mMsgSpeedCount = 0;

		mOneReadFlag = false;
		mNextFlag = false;
		// The cursor now sits at the first command of the restored page, and MsgKeyCheck runs the
		// commands there at once before typing restarts.
		mStoryState = eSTORY_STATE.eSTATE_READ;

		// 必要処理の取得
		MsgKeyCheck();
	}

	/// <summary>
	/// Sends the touch position of a new touch to the effect manager for a tap particle.
	/// </summary>
	private void TapCheck()
	{
		if (BattleInput.GetTouchDown(0))
		{
			mStoryEffectManager.TapParticle(
				BattleInput.GetPositionX(0),
				BattleInput.GetPositionY(0)
				);
		}
	}

	/// <summary>
	/// Stores the scene for page nID: cursor, background, main character, music, and each visible
	/// character's face, slot, position and facing, keyed by template index. Copies are read after
	/// templates, so for a character that has a copy, the copy's data is what ends up saved.
	/// </summary>
	private void SaveStoryLogData(int nID)
	{
		mBackLogData[nID].mMsgStringNo = mMsgStringCount;

		mBackLogData[nID].mBgIndex = mDrawBgIndex;
		mBackLogData[nID].mChrIndex = mMainChrIndex;

		mBackLogData[nID].mBgmID = mBgmID;

		for (int i = 0; i < mChrCount; ++i)
		{
			if (mChrSt[i].IsActive())
			{
				mBackLogData[nID].mVisibleFaceID[i] = mChrSt[i].GetFaceID();
				mBackLogData[nID].mVisibleChrPosID[i] = mChrPosID[i];

				mBackLogData[nID].mVisibleChrPos[i] = mChrSt[i].GetPos();
				mBackLogData[nID].mVisibleChrRightFlag[i] = mChrSt[i].GetRightFlag();
			}
		}

		for (int i = 0; i < DRAW_CHR_MAX; ++i)
		{
			if (mChrStDraw[i] != null && mChrStDraw[i].IsActive())
			{
				int nChrIndex = mChrStDrawIndex[i];
				mBackLogData[nID].mVisibleFaceID[nChrIndex] = mChrStDraw[i].GetFaceID();
				// The slot is the copy's array index, so TapBack places it back into the same
				// slot.
				mBackLogData[nID].mVisibleChrPosID[nChrIndex] = i;

				mBackLogData[nID].mVisibleChrPos[nChrIndex] = mChrStDraw[i].GetPos();
				mBackLogData[nID].mVisibleChrRightFlag[nChrIndex] = mChrStDraw[i].GetRightFlag();
			}
		}
	}

	/// <summary>
	/// Lets other components see whether the player has asked to reveal the whole page.
	/// </summary>
	public bool GetOneReadFlag()
	{
		return mOneReadFlag;
	}

	/// <summary>
	/// True only while the story is typing (READ), false during waits and the ending.
	/// </summary>
	public bool IsReadTime()
	{
		if (mStoryState == eSTORY_STATE.eSTATE_READ)
		{
			return true;
		}

		return false;
	}

	public UILabel GetNameLabel()
	{
		return mNameLabel;
	}

	public void SetNameBg(bool bSet)
	{
		mNameBgObj.SetActive(bSet);
	}

	/// <summary>
	/// Opens or closes the back log. Opening freezes time with timeScale 0 and closing restores 1;
	/// repeated calls with the same value do nothing.
	/// </summary>
	public void SetLogMode(bool bSet)
	{
		if (mLogModeFlag)
		{
			if (!bSet)
			{
				Time.timeScale = 1.0f;
				mListRootObj.SetActive(false);

				mLogModeFlag = false;
			}
		}
		else
		{
			if (bSet)
			{
				Time.timeScale = 0.0f;
				mListRootObj.SetActive(true);

				mLogModeFlag = true;
			}
		}
	}

	/// <summary>
	/// Returns a character's display name, with the player's name in place of an exact "$nam".
	/// </summary>
	private string GetTalkName(int nID)
	{
		string name = dataContainer.NovelChar[nID].name;

		if (name.CompareTo("$nam") == 0)
		{
			name = name.Replace("$nam", dataContainer.Username);
		}

		return name;
	}

	/// <summary>
	/// Retry callback after a bundle error: clears the in-flight state without changing mChrCount
	/// or mBgCount, so LoadData requests the same entry again on its next call.
	/// </summary>
	public void BundleParamReset()
	{
		mBundleErrorFlag = false;
		mBundleLoadFlag = false;
		m_AssetBundleObjects = null;
		mAssetBundleID = -1;
		Global.assetBundleManager.Release();
	}

	/// <summary>
	/// Bundle error prompt with the failure cause. Yes runs retry_act; No opens a second prompt
	/// that clears the network task and every story flag, then loads the Title scene.
	/// </summary>
	private void CreateErrorBattleBundleWindow(Action retry_act, GameObject destroy_obj = null)
	{
		new PopupMessage.Builder()
			.setText("通信に失敗しました。" + Global.getErrorCauseString(m_AssetBundleObjects) + "\nリトライしますか？")
			.addButton(PopupButton.typeNo, (x) =>
			{
				x.delayClose();
				new PopupMessage.Builder()
					.setText("タイトル画面に戻ります。")
					.addButton(PopupButton.typeOk, (x2) =>
					{
						x2.close();
						if (dataContainer.Cm != null)
						{
							dataContainer.Cm.Clear();
						}

						// The BattleData story state is reset so the next visit starts without a
						// pending story.
						BattleData.StoryOnlyFlag = false;
						BattleData.StoryStartFlag = false;
						BattleData.StoryEndFlag = false;
						BattleData.StoryLoadIndex = 0;
						BattleData.StoryLoadMax = 0;

						Application.LoadLevel("Title");
					})
					.open();
			})
			.addButton(PopupButton.typeYes, (x) =>
			{
				x.close();
				retry_act();
			})
			.open();
	}

	/// <summary>
	/// Script request failure: stops the wait icon and offers only an OK button, which leads back
	/// to the Title scene.
	/// </summary>
	public void CreateErrorStoryWindow(GameObject destroy_obj = null)
	{
		WaitIcon.Stop();

		// Destroys the given object if there is one, releases bundles, and resets every story flag
		// in BattleData before loading Title.
		var escape = new Action(() => {
			if (destroy_obj != null)
			{
				Destroy(destroy_obj);
			}
			Global.assetBundleManager.Release();

			BattleData.StoryOnlyFlag = false;
			BattleData.StoryStartFlag = false;
			BattleData.StoryEndFlag = false;
			BattleData.StoryLoadIndex = 0;
			BattleData.StoryLoadMax = 0;

			Application.LoadLevel("Title");
		});
		new PopupMessage.Builder()
			.setText("通信に失敗しました。\nタイトルに戻ります")
			.addButton(PopupButton.typeOk, (x) =>
			{
				x.close();
				escape();
			})
			.open();
	}
}
