/*
 * A popup that edits unit filtering and sorting: army and element bit flags, a numeric sort-type
 * code, and an ascending or descending mode. Open keeps a single window alive through a weak
 * reference and loads the prefab only when none exists; _Open shows it, sets every button sprite
 * from the given SortParam, and binds click handlers that change that same SortParam object in
 * place. OK passes that object to the caller's callback, while the close button and back key just
 * close. Awake gathers the click and sprite components into dictionaries keyed by name, and every
 * handler and sprite lookup depends on those names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo;

public class UnitGroupingWindow : PopupStackable {
	/// <summary>
	/// This is a class, so the handlers change the very object passed to Open; the caller's
	/// instance shows each tap whether or not OK is pressed.
	/// </summary>
	public class SortParam {
		public MyPageData.FilterArmy m_Army;
		public MyPageData.FilterElement m_Element;
		public int m_Type;
		public int m_Mode;
	}
	

	//####################################################################
	//# クリックするとExecuteが呼ばれるコンポーネント.
	//####################################################################
	Dictionary<string, OnClickCallAction> m_Clicks = null;
	//####################################################################
	//# クリックすると、スプライトに画像が設定されるコンポーネント.
	//####################################################################
	Dictionary<string, UISprite> m_Sprites = null;
	
	
	
	//####################################################################
	//# 初期化.
	//####################################################################
	static WeakReference m_Instance = new WeakReference(null);
	//[Output] 開く処理.
	// SortParam default_param: UpdatePanelの表示内容.
	// Action<SortParam> ok_button: OKボタンを押したときのアクション.
	//<param>
	// m_Army – 兵種フィルタ.
	// m_Element – 属性フィルタ.
	// m_Type : ソート種別 24: date, 0: rare, 1: level, 11: SP, 10: evo, 9: ASP, 4: HP, 5: ATK, 6: DEF, 7: CRI.
	// m_Mode : ソート基準 0: 昇順, 1: 降順.
	//</param>
	public static UnitGroupingWindow Open(SortParam default_param, Action<SortParam> ok_button)
	{
		// The comparison uses Unity's equality, so a destroyed window also counts as missing and a
		// new prefab is loaded.
		UnitGroupingWindow instance = m_Instance.Target as UnitGroupingWindow;
		if (instance==null) {
			// Loading runs Awake, which builds the dictionaries and hides the object before _Open
			// shows it again.
			instance = load<UnitGroupingWindow>("Prefabs/Frontmost/UnitGroupingWindow");
			// Being a weak reference, this does not keep the window alive on its own.
			m_Instance.Target = instance;
		}
		
		// The returned instance is the same one that is already open when a live window exists.
		return instance._Open(default_param, ok_button);
	}
	
	//[Output] 閉じる処理.
	public static void Close()
	{
		// Clearing Target after close makes the next Open load a fresh prefab; the instance close
		// path leaves Target set.
		UnitGroupingWindow instance = m_Instance.Target as UnitGroupingWindow;
		if (instance!=null) {
			instance.close();
			m_Instance.Target = null;
		}
	}
	
	//[Output] 開く処理.
	UnitGroupingWindow _Open(SortParam default_param, Action<SortParam> ok_button)
	{
		// Must come first because Awake left the object inactive.
		gameObject.SetActive(true);
		appear();

		//####################################################################
		//# ボタン押下.
		//####################################################################

		//########################################
		//# [Event] クローズボタン.
		//########################################
		m_Clicks["CloseButton"].m_Action = delegate(){
			// Closes without calling ok_button, but any toggles already written into default_param
			// remain in it.
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			close();
		};
		
		//########################################
		//# [Event] OKボタン.
		//########################################
		m_Clicks["OKButton"].m_Action = delegate(){
			// Passes the edited object back and does not close the window; the callback decides
			// what happens next.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (ok_button!=null) {
				ok_button(default_param);
			}
		};
		
		//########################################
		//# 兵種フィルタ.
		//########################################
		SetActiveArmy(default_param.m_Army);
		
		//########################################
		//# 属性フィルタ.
		//########################################
		SetActiveElement(default_param.m_Element);
		
		//########################################
		//# ソート項目.
		//########################################
		SetActiveSortType(default_param.m_Type);
		
		//########################################
		//# ソート基準.
		//########################################
		SetActiveSortMode(default_param.m_Mode);
		
		
		
		//####################################################################
		//# タッチ処理.
		//####################################################################
		
		//########################################
		//# [Event] フィルタ.
		//########################################
		SetArmyFilter(default_param);
		// Every Open reassigns each m_Action, so handlers from an earlier Open that captured an
		// older SortParam are replaced.
		SetElementFilter(default_param);
		
		//########################################
		//# [Event] ソート.
		//########################################
		SetSortType(default_param);
		// The sprites were set from default_param above, so the first frame matches the incoming
		// values before any tap.
		SetSortMode(default_param);
		
		// Returned through the static Open to its caller.
		return this;
	}
	
	
	
	//####################################################################
	//# [Event] フィルタ.
	//####################################################################
	
	//########################################
	//# フィルタ適用の兵種をセットする.
	//########################################
	void SetArmyFilter(SortParam start_param)
	{
		//########################################
		//# 剣士.
		//########################################
		m_Clicks["FencerButton"].m_Action = delegate(){
			// Every filter and sort handler plays the tap sound before changing state.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// XOR flips only this flag: with Fencer and Archer set, a tap leaves Archer alone; a
			// second tap restores Fencer.
			start_param.m_Army ^= MyPageData.FilterArmy.Fencer;
			
			// Checked after the toggle, so the sprite shows the new state.
			if ((start_param.m_Army & MyPageData.FilterArmy.Fencer) == MyPageData.FilterArmy.Fencer) {
				m_Sprites["FencerButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["FencerButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
		
		//########################################
		//# 戦士.
		//########################################
		m_Clicks["TrooperButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Each army button flips only its own bit, so any combination, including none, can be
			// reached.
			start_param.m_Army ^= MyPageData.FilterArmy.Trooper; 
			
			if ((start_param.m_Army & MyPageData.FilterArmy.Trooper) == MyPageData.FilterArmy.Trooper) {
				m_Sprites["TrooperButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["TrooperButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
		
		//########################################
		//# 弓兵.
		//########################################
		m_Clicks["ArcherButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The sprite key must match a UISprite found by Awake, or the dictionary lookup throws
			// KeyNotFoundException.
			start_param.m_Army ^= MyPageData.FilterArmy.Archer; 
			
			if ((start_param.m_Army & MyPageData.FilterArmy.Archer) == MyPageData.FilterArmy.Archer) {
				m_Sprites["ArcherButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["ArcherButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
		
		//########################################
		//# 魔術師.
		//########################################
		m_Clicks["SorcererButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Army ^= MyPageData.FilterArmy.Sorcerer; 
			
			if ((start_param.m_Army & MyPageData.FilterArmy.Sorcerer) == MyPageData.FilterArmy.Sorcerer) {
				m_Sprites["SorcererButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["SorcererButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
		
		//########################################
		//# 槍使い.
		//########################################
		m_Clicks["BerserkerButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Army ^= MyPageData.FilterArmy.Berserker; 
			
			if ((start_param.m_Army & MyPageData.FilterArmy.Berserker) == MyPageData.FilterArmy.Berserker) {
				m_Sprites["BerserkerButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["BerserkerButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
		
		//########################################
		//# 騎兵.
		//########################################
		m_Clicks["LancerButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Army ^= MyPageData.FilterArmy.Lancer; 
			
			if ((start_param.m_Army & MyPageData.FilterArmy.Lancer) == MyPageData.FilterArmy.Lancer) {
				m_Sprites["LancerButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["LancerButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
	}
	
	//########################################
	//# 兵種フィルタに適用する兵種をアクティブ化する.
	//########################################
	void SetActiveArmy(MyPageData.FilterArmy army)
	{
		//########################################
		//# 剣士.
		//########################################
		bool fencer = (army & MyPageData.FilterArmy.Fencer) == MyPageData.FilterArmy.Fencer;
		// (army & F) == F holds only when every bit of F is set in army; each button turns on or
		// off independently.
		m_Sprites["FencerButtonImage"].spriteName = fencer==true ? "tx_c_btn_on" : "tx_c_btn_off";

		//########################################
		//# 戦士.
		//########################################
		bool trooper = (army & MyPageData.FilterArmy.Trooper) == MyPageData.FilterArmy.Trooper;
		m_Sprites["TrooperButtonImage"].spriteName = trooper==true ? "tx_c_btn_on" : "tx_c_btn_off";
		
		//########################################
		//# 弓兵.
		//########################################
		bool archer = (army & MyPageData.FilterArmy.Archer) == MyPageData.FilterArmy.Archer;
		m_Sprites["ArcherButtonImage"].spriteName = archer==true ? "tx_c_btn_on" : "tx_c_btn_off";
		
		//########################################
		//# 魔術師.
		//########################################
		bool sorcerer = (army & MyPageData.FilterArmy.Sorcerer) == MyPageData.FilterArmy.Sorcerer;
		m_Sprites["SorcererButtonImage"].spriteName = sorcerer==true ? "tx_c_btn_on" : "tx_c_btn_off";
		
		//########################################
		//# 槍使い.
		//########################################
		bool berserker = (army & MyPageData.FilterArmy.Berserker) == MyPageData.FilterArmy.Berserker;
		m_Sprites["BerserkerButtonImage"].spriteName = berserker==true ? "tx_c_btn_on" : "tx_c_btn_off";
		
		//########################################
		//# 騎兵.
		//########################################
		bool lancer = (army & MyPageData.FilterArmy.Lancer) == MyPageData.FilterArmy.Lancer;
		m_Sprites["LancerButtonImage"].spriteName = lancer==true ? "tx_c_btn_on" : "tx_c_btn_off";
	}
	
	//########################################
	//# フィルタ適用の属性をセットする.
	//########################################
	void SetElementFilter(SortParam start_param)
	{
		//########################################
		//# 火.
		//########################################
		m_Clicks["FireButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Same XOR toggle as the army buttons, but on m_Element.
			start_param.m_Element ^= MyPageData.FilterElement.Fire; 
			
			// Tested after the toggle; example: Fire|Water XOR Fire leaves Water, so the Fire
			// sprite turns off.
			if ((start_param.m_Element & MyPageData.FilterElement.Fire) == MyPageData.FilterElement.Fire) {
				m_Sprites["FireButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["FireButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
		
		//########################################
		//# 風.
		//########################################
		m_Clicks["WindButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Element ^= MyPageData.FilterElement.Wind; 
			
			if ((start_param.m_Element & MyPageData.FilterElement.Wind) == MyPageData.FilterElement.Wind) {
				m_Sprites["WindButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["WindButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
		
		//########################################
		//# 光.
		//########################################
		m_Clicks["LightButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Element ^= MyPageData.FilterElement.Light; 
			
			if ((start_param.m_Element & MyPageData.FilterElement.Light) == MyPageData.FilterElement.Light) {
				m_Sprites["LightButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["LightButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
		
		//########################################
		//# 水.
		//########################################
		m_Clicks["WaterButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Element ^= MyPageData.FilterElement.Water; 
			
			if ((start_param.m_Element & MyPageData.FilterElement.Water) == MyPageData.FilterElement.Water) {
				m_Sprites["WaterButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["WaterButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
		
		//########################################
		//# 闇.
		//########################################
		m_Clicks["DarknessButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Element ^= MyPageData.FilterElement.Darkness; 
			
			if ((start_param.m_Element & MyPageData.FilterElement.Darkness) == MyPageData.FilterElement.Darkness) {
				m_Sprites["DarknessButtonImage"].spriteName = "tx_c_btn_on";
			}
			else {
				m_Sprites["DarknessButtonImage"].spriteName = "tx_c_btn_off";
			}
		};
	}
	
	//########################################
	//# 属性フィルタに適用する属性をアクティブ化する.
	//########################################
	void SetActiveElement(MyPageData.FilterElement element)
	{
		//########################################
		//# 火.
		//########################################
		bool fire = (element & MyPageData.FilterElement.Fire) == MyPageData.FilterElement.Fire;
		// Sets every element sprite on every call, so stale on-states from a previous Open are
		// overwritten.
		m_Sprites["FireButtonImage"].spriteName = fire==true ? "tx_c_btn_on" : "tx_c_btn_off";
		
		//########################################
		//# 風.
		//########################################
		bool wind = (element & MyPageData.FilterElement.Wind) == MyPageData.FilterElement.Wind;
		m_Sprites["WindButtonImage"].spriteName = wind==true ? "tx_c_btn_on" : "tx_c_btn_off";
		
		//########################################
		//# 光.
		//########################################
		bool light = (element & MyPageData.FilterElement.Light) == MyPageData.FilterElement.Light;
		m_Sprites["LightButtonImage"].spriteName = light==true ? "tx_c_btn_on" : "tx_c_btn_off";
		
		//########################################
		//# 水.
		//########################################
		bool water = (element & MyPageData.FilterElement.Water) == MyPageData.FilterElement.Water;
		m_Sprites["WaterButtonImage"].spriteName = water==true ? "tx_c_btn_on" : "tx_c_btn_off";
		
		//########################################
		//# 闇.
		//########################################
		bool darkness = (element & MyPageData.FilterElement.Darkness) == MyPageData.FilterElement.Darkness;
		m_Sprites["DarknessButtonImage"].spriteName = darkness==true ? "tx_c_btn_on" : "tx_c_btn_off";
	}
	
	
	
	//####################################################################
	//# [Event] ソート.
	//####################################################################
	
	//########################################
	//# ソートに適用する項目をアクティブ化する.
	//########################################
	void SetActiveSortType(int type)
	{
		// Parallel arrays: sort_types[i] pairs with sort_sprites[i]; type 7 sits at index 7 and
		// lights CRIButtonImage, while type 5 sits at index 8 and lights ATKButtonImage.
		int[] sort_types = new int[]{
			24, 1, 0, 11, 10, 9, 4, 7, 5, 6
		};
		
		string[] sort_sprites = new string[]{
			"DateButtonImage",
			"LevelButtonImage",
			"RareButtonImage",
			"SPButtonImage",
			"EvoButtonImage",
			"ASPButtonImage",
			"HPButtonImage",
			"CRIButtonImage",
			"ATKButtonImage",
			"DEFButtonImage"
		};

		// Writes every sprite on each call, so at most one is on; a code not in sort_types leaves
		// all off.
		for (int i=0; i<sort_types.Length; ++i) {
			UISprite sprite = m_Sprites[sort_sprites[i]];
			
			if (type==sort_types[i]) {
				sprite.spriteName = "tx_c_btn_on";
			}
			else {
				sprite.spriteName = "tx_c_btn_off";
			}
		}
	}
	
	//########################################
	//# ソート項目.
	//# type ... 24: date, 0: rare, 1: level, 11: SP, 10: evo, 9: ASP, 4: hp, 5: atk, 6: def, 7: cri
	//## UpdatePanel.ModeProgressBar.s_progress_info
	//## UpdatePanel.SetSortList
	//## UpdatePanel.SetActiveSortButton
	//## MyPageData.GetFilterdList.Sort, comparator
	//########################################
	void SetSortType(SortParam start_param)
	{
		//########################################
		//# date.
		//########################################
		m_Clicks["DateButton"].m_Action = delegate(){
			// Each sort button stores its code and refreshes all sort sprites; the stored code
			// must appear in sort_types for a sprite to light up.
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// 24 is the code the existing comments give for date.
			start_param.m_Type = 24;
			SetActiveSortType(start_param.m_Type);
		};
		
		//########################################
		//# level.
		//########################################
		m_Clicks["LevelButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Type = 1;
			SetActiveSortType(start_param.m_Type);
		};
		
		//########################################
		//# rare.
		//########################################
		m_Clicks["RareButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Type = 0;
			SetActiveSortType(start_param.m_Type);
		};
		
		//########################################
		//# SP.
		//########################################
		m_Clicks["SPButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Type = 11;
			SetActiveSortType(start_param.m_Type);
		};
		
		//########################################
		//# evo.
		//########################################
		m_Clicks["EvoButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Type = 10;
			SetActiveSortType(start_param.m_Type);
		};
		
		//########################################
		//# ASP.
		//########################################
		m_Clicks["ASPButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Type = 9;
			SetActiveSortType(start_param.m_Type);
		};
		
		//########################################
		//# HP.
		//########################################
		m_Clicks["HPButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Type = 4;
			SetActiveSortType(start_param.m_Type);
		};
		
		//########################################
		//# 会心値.
		//########################################
		m_Clicks["CRIButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Type = 7;
			SetActiveSortType(start_param.m_Type);
		};
		
		//########################################
		//# ATK.
		//########################################
		m_Clicks["ATKButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Type = 5;
			SetActiveSortType(start_param.m_Type);
		};
		
		//########################################
		//# DEF.
		//########################################
		m_Clicks["DEFButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Type = 6;
			SetActiveSortType(start_param.m_Type);
		};
	}
	
	//########################################
	//# ソート基準をアクティブ化する.
	//########################################
	void SetActiveSortMode(int mode)
	{
		// Mode 0 lights Upper and mode 1 lights Downer; any other value leaves both off.
		m_Sprites["UpperButtonImage"].spriteName = mode==0 ? "tx_c_btn_on" : "tx_c_btn_off";
		m_Sprites["DownerButtonImage"].spriteName = mode==1 ? "tx_c_btn_on" : "tx_c_btn_off";
	}
	
	//########################################
	//# ソート基準.
	//# mode ... 0: asc, 1: desc
	//## UpdatePanel.SetActiveSortButton
	//## MyPageData.GetFilterdList.Sort, comparator
	//########################################
	void SetSortMode(SortParam start_param)
	{
		//########################################
		//# 昇順.
		//########################################
		m_Clicks["UpperButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Writing 0 or 1 keeps mode within the two values SetActiveSortMode shows.
			start_param.m_Mode = 0;
			SetActiveSortMode(start_param.m_Mode);
		};
		
		//########################################
		//# 降順.
		//########################################
		m_Clicks["DownerButton"].m_Action = delegate(){
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			start_param.m_Mode = 1;
			SetActiveSortMode(start_param.m_Mode);
		};
	}
	
	
	
	//####################################################################
	//# Inspectorのコンポーネント参照から、クリックやスプライトのダイレクト参照を作る.
	//####################################################################
	void Awake()
	{
		//####################################################################
		//# ボタン押下で、処理を実行するコンポーネント.
		//####################################################################
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		
		//########################################
		//# スプライト.
		//########################################
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
		
		// Hidden after the lookups are built; it stays inactive until _Open activates it.
		gameObject.SetActive(false);
	}
	
	
	
	//####################################################################
	//# [Event] Androidの戻るキー時の処理.
	//####################################################################
	void EscapeKeyAction()
	{
		// Only Android and the Windows editor respond to the back key.
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor) {
			return;
		}
		
		// The back key is ignored while the wait icon is showing.
		if (WaitIcon.IsMoving()) {
			return;
		}
		
		// Acts on key release, once per press.
		if (!Input.GetKeyUp(KeyCode.Escape)) {
			return;
		}
		
		// Uses the instance close, so m_Instance still holds this window and the next Open reuses
		// it.
		close();
	}
	
	
	
	//####################################################################
	//# [Event] 更新時.
	//####################################################################
	void Update()
	{
		// Polls the back key every frame while the window is active.
		EscapeKeyAction();
	}
	
	
	
	//####################################################################
	//# 戻るアクション.
	//####################################################################
	public override void close()
	{
		// Only forwards to the base class; overriding it gives one place to add behaviour when the
		// window closes.
		base.close();
	}
}
