/*
 * Static lookup tables that map integer codes for rarity, element, job, content type, item ID and
 * artifact kind, plus a sort-label enum, to texture names, together with artifact quality labels.
 * Each table is a readonly Dictionary field, so the reference is fixed but the entries can still
 * be changed at runtime. Reading a key that is absent through the indexer throws
 * KeyNotFoundException, and several tables have gaps, so TryGetValue is the safe way to read them.
 * The entries are structs, so a lookup hands back a copy of the struct.
 * UnitListSortCollection_LabelTextureName reverses the sort table, going from a texture name back
 * to its enum key.
 */
using UnityEngine;
using System.Collections.Generic;

/* 
 *  ゲーム内で固定的に設定される値
 * */

public static class GameConst {
	// レアリティ別枠絵の設定
	public struct RarityCollection
	{
		/// <summary>
		/// Texture name for the card back frame at one rarity.
		/// </summary>
		public string CardBackFrameTextureName;
		
		//コンストラクタ
		public RarityCollection( string cardName ) {
			CardBackFrameTextureName = cardName;
		}
	};
	/// <summary>
	/// Keys run from 0 to 5 with no gaps; any other rarity value throws when read through the
	/// indexer.
	/// </summary>
	public static readonly Dictionary<int, RarityCollection> RarityCollectionDictionary = new Dictionary<int, RarityCollection> {
		{0, new RarityCollection( "tx_c_card_l_bg_n" )}, //N
		{1, new RarityCollection( "tx_c_card_l_bg_r" )}, //R
		{2, new RarityCollection( "tx_c_card_l_bg_hr" )}, //HR
		{3, new RarityCollection( "tx_c_card_l_bg_sr" )}, //SR
		{4, new RarityCollection( "tx_c_card_l_bg_ssr" )}, //SSR 
		{5, new RarityCollection( "tx_c_card_l_bg_l" )}, //LR
	};
	
	// 属性別枠絵の設定
	public struct ElementCollection
	{
		/// <summary>
		/// Texture names for four differently framed views of one element: icon, face top, card top
		/// and the gacha detail frame.
		/// </summary>
		public string IconFrameTextureName;
		public string FaceTopFrameTextureName;
		public string CardTopFrameTextureName;
		public string GachaDetailFrameTextureName;
		
		//コンストラクタ
		public ElementCollection( string iconName,string faceName,string cardName,string gachaName ) {
			IconFrameTextureName = iconName;
			FaceTopFrameTextureName = faceName;
			CardTopFrameTextureName = cardName;
			GachaDetailFrameTextureName = gachaName;
		}
	};
	/// <summary>
	/// Key 5 has string.Empty for both the card top and the gacha detail names, so callers that
	/// load those two fields for element 5 get an empty name.
	/// </summary>
	public static readonly Dictionary<int, ElementCollection> ElementCollectionDictionary = new Dictionary<int, ElementCollection> {
		{0, new ElementCollection( "tx_c_card_job_rb" , "tx_c_card_s_r" , "tx_c_card_l_r", "tx_gacha_info_red_frame" )}, //赤属性
		{1, new ElementCollection( "tx_c_card_job_bl" , "tx_c_card_s_b" , "tx_c_card_l_b", "tx_gacha_info_blue_frame" )}, //青属性
		{2, new ElementCollection( "tx_c_card_job_gr" , "tx_c_card_s_g" , "tx_c_card_l_g", "tx_gacha_info_green_frame" )}, //緑属性
		{3, new ElementCollection( "tx_c_card_job_ye" , "tx_c_card_s_y" , "tx_c_card_l_y", "tx_gacha_info_yellow_frame" )}, //黄属性
		{4, new ElementCollection( "tx_c_card_job_pu" , "tx_c_card_s_p" , "tx_c_card_l_p", "tx_gacha_info_purple_frame" )}, //紫属性
		{5, new ElementCollection( "tx_c_card_job_no" , "tx_c_card_s_no" , string.Empty, string.Empty )} //無属性
	};

	// 職業別種別アイコン
	public struct ArmyCollection
	{
		/// <summary>
		/// Job icon texture name, one per job key.
		/// </summary>
		public string IconTextureName;

		//コンストラクタ
		public ArmyCollection(string iconName)
		{
			IconTextureName = iconName;
		}
	};
	/// <summary>
	/// Keys 3 and 6 map to the same texture name, "tx_c_job_icon_kihei", so those two jobs share an
	/// icon.
	/// </summary>
	public static readonly Dictionary<int, ArmyCollection> ArmyCollectionDictionary = new Dictionary<int, ArmyCollection> {
		{0, new ArmyCollection( "tx_c_job_icon_soldier" )},
		{1, new ArmyCollection( "tx_c_job_icon_yarihei" )},
		{2, new ArmyCollection( "tx_c_job_icon_yumihei" )},
		{3, new ArmyCollection( "tx_c_job_icon_kihei" )},
		{4, new ArmyCollection( "tx_c_job_icon_mahoutukai" )},
		{5, new ArmyCollection( "tx_c_job_icon_berserker" )},
		{6, new ArmyCollection( "tx_c_job_icon_kihei" )},
		{7, new ArmyCollection( "tx_c_job_icon_boss" )}
	};

	// 増やせるコンテンツの枠絵の設定
	public struct ContentsCollection
	{
		/// <summary>
		/// Icon texture name for a content type.
		/// </summary>
		public string IconTextureName;
		
		//コンストラクタ
		public ContentsCollection( string iconName ) {
			IconTextureName = iconName;
		}
	};
	/// <summary>
	/// Keys 2, 3 and 4 are absent, so the indexer throws for them; keys 7, 8 and 9 all share
	/// "tx_t_present_icon".
	/// </summary>
	public static readonly Dictionary<int, ContentsCollection> ContentsCollectionDictionary = new Dictionary<int, ContentsCollection> {
		{0, new ContentsCollection( "tx_t_login_icon_uni" )} //ユニット
		,{1, new ContentsCollection( "tx_t_login_icon_orb" )} //オーブ
		,{5, new ContentsCollection( "tx_t_login_icon_jw" )} //ジュエル
		,{6, new ContentsCollection( "tx_t_login_icon_medal" )} //メダル
		,{7, new ContentsCollection( "tx_t_present_icon" )} //経験値
		,{8, new ContentsCollection( "tx_t_present_icon" )} //ゴールド
		,{9, new ContentsCollection( "tx_t_present_icon" )} //アイテム
		,{10, new ContentsCollection( "tx_t_login_icon_friend" )} //フレンドポイント

	};
	
	// アイテム画像設定
	public struct ItemCollection
	{
		/// <summary>
		/// Item icon texture name.
		/// </summary>
		public string IconTextureName;
		
		//コンストラクタ
		public ItemCollection( string iconName ) {
			IconTextureName = iconName;
		}
	};
	/// <summary>
	/// Item IDs form separate runs: 1–20, 101–103, 201–213 and 300. Each name is "tx_i_item" plus
	/// the ID padded to three digits, so 7 gives "tx_i_item007". IDs between the runs, such as 50,
	/// have no entry.
	/// </summary>
	public static readonly Dictionary<int, ItemCollection> ItemCollectionDictionary = new Dictionary<int, ItemCollection> {
		{1, new ItemCollection( "tx_i_item001" )}
		,{2, new ItemCollection( "tx_i_item002" )}
		,{3, new ItemCollection( "tx_i_item003" )}
		,{4, new ItemCollection( "tx_i_item004" )}
		,{5, new ItemCollection( "tx_i_item005" )}
		,{6, new ItemCollection( "tx_i_item006" )}
		,{7, new ItemCollection( "tx_i_item007" )}
		,{8, new ItemCollection( "tx_i_item008" )}
		,{9, new ItemCollection( "tx_i_item009" )}
		,{10, new ItemCollection( "tx_i_item010" )}
		,{11, new ItemCollection( "tx_i_item011" )}
		,{12, new ItemCollection( "tx_i_item012" )}
		,{13, new ItemCollection( "tx_i_item013" )}
		,{14, new ItemCollection( "tx_i_item014" )}
		,{15, new ItemCollection( "tx_i_item015" )}
		,{16, new ItemCollection( "tx_i_item016" )}
		,{17, new ItemCollection( "tx_i_item017" )}
		,{18, new ItemCollection( "tx_i_item018" )}
		,{19, new ItemCollection( "tx_i_item019" )}
		,{20, new ItemCollection( "tx_i_item020" )}
		,{101, new ItemCollection( "tx_i_item101" )}
		,{102, new ItemCollection( "tx_i_item102" )}
		,{103, new ItemCollection( "tx_i_item103" )}
		,{201, new ItemCollection( "tx_i_item201" )}
		,{202, new ItemCollection( "tx_i_item202" )}
		,{203, new ItemCollection( "tx_i_item203" )}
		,{204, new ItemCollection( "tx_i_item204" )}
		,{205, new ItemCollection( "tx_i_item205" )}
		,{206, new ItemCollection( "tx_i_item206" )}
		,{207, new ItemCollection( "tx_i_item207" )}
		,{208, new ItemCollection( "tx_i_item208" )}
		,{209, new ItemCollection( "tx_i_item209" )}
		,{210, new ItemCollection( "tx_i_item210" )}
		,{211, new ItemCollection( "tx_i_item211" )}
		,{212, new ItemCollection( "tx_i_item212" )}
		,{213, new ItemCollection( "tx_i_item213" )}
		,{300, new ItemCollection( "tx_i_item300" )}
	};




	// お守りレア度数ボーダー値
	public static readonly string[] ArtifactQualityLabel = {
		"並","並","並","良","特良","極良"
	};
	
	// お守り種別アイコン
	public struct ArtifactCollection
	{
		/// <summary>
		/// Four texture names per artifact kind, read by index 0 to 3. Struct copies share this one
		/// array reference, so changing an element through any copy changes the table entry.
		/// </summary>
		public string[] IconTextureNames;
		
		//コンストラクタ
		public ArtifactCollection(string[] iconNames)
		{
			IconTextureNames = iconNames;
		}
	};
	/// <summary>
	/// Keys 0 to 4, each holding four names ending in 1 to 4 in that order, so array index i
	/// matches suffix i+1.
	/// </summary>
	public static readonly Dictionary<int, ArtifactCollection> ArtifactCollectionDictionary = new Dictionary<int, ArtifactCollection> {
		{0, new ArtifactCollection( new string[]{"tx_c_badge_atk1","tx_c_badge_atk2","tx_c_badge_atk3","tx_c_badge_atk4"} )},
		{1, new ArtifactCollection( new string[]{"tx_c_badge_hp1" ,"tx_c_badge_hp2" ,"tx_c_badge_hp3" ,"tx_c_badge_hp4"} )},
		{2, new ArtifactCollection( new string[]{"tx_c_badge_quick1" ,"tx_c_badge_quick2" ,"tx_c_badge_quick3" ,"tx_c_badge_quick4"} )},
		{3, new ArtifactCollection( new string[]{"tx_c_badge_crt1" ,"tx_c_badge_crt2" ,"tx_c_badge_crt3" ,"tx_c_badge_crt4"} )},
		{4, new ArtifactCollection( new string[]{"tx_c_badge_def1" ,"tx_c_badge_def2" ,"tx_c_badge_def3" ,"tx_c_badge_def4"} )}
	};

	// ユニットソートの項目
	public struct UnitListSortCollection
	{
		/// <summary>
		/// Texture name of the label shown for one sort order.
		/// </summary>
		public string LabelTextureName;
		
		//コンストラクタ
		public UnitListSortCollection(string labelName)
		{
			LabelTextureName = labelName;
		}
	};
	/// <summary>
	/// Members come in high and low pairs per stat; RARITY_H is the first member, so it is also the
	/// enum's default value of 0.
	/// </summary>
	public enum UNITLIST_SORT_LABEL
	{
		RARITY_H,
		RARITY_L,
		LEVEL_H,
		LEVEL_L,
		HP_H,
		HP_L,
		SP_H,
		SP_L,
		ATK_H,
		ATK_L,
		DEF_H,
		DEF_L,
		CRI_H,
		CRI_L
	};
	/// <summary>
	/// Holds one entry for each of the 14 enum members, and every texture name is different, which
	/// keeps the reverse lookup below unambiguous.
	/// </summary>
	public static readonly Dictionary<UNITLIST_SORT_LABEL, UnitListSortCollection> UnitListSortCollectionDictionary = new Dictionary<UNITLIST_SORT_LABEL, UnitListSortCollection> {
		{UNITLIST_SORT_LABEL.RARITY_H, new UnitListSortCollection( "tx_sort_rarity_high_label" )},
		{UNITLIST_SORT_LABEL.RARITY_L, new UnitListSortCollection( "tx_sort_rarity_low_label" )},
		{UNITLIST_SORT_LABEL.LEVEL_H, new UnitListSortCollection( "tx_sort_level_high_label" )},
		{UNITLIST_SORT_LABEL.LEVEL_L, new UnitListSortCollection( "tx_sort_level_low_label" )},
		{UNITLIST_SORT_LABEL.HP_H, new UnitListSortCollection( "tx_sort_hp_high_label" )},
		{UNITLIST_SORT_LABEL.HP_L, new UnitListSortCollection( "tx_sort_hp_low_label" )},
		{UNITLIST_SORT_LABEL.SP_H, new UnitListSortCollection( "tx_sort_sp_high_label" )},
		{UNITLIST_SORT_LABEL.SP_L, new UnitListSortCollection( "tx_sort_sp_low_label" )},
		{UNITLIST_SORT_LABEL.ATK_H, new UnitListSortCollection( "tx_sort_atk_high_label" )},
		{UNITLIST_SORT_LABEL.ATK_L, new UnitListSortCollection( "tx_sort_atk_low_label" )},
		{UNITLIST_SORT_LABEL.DEF_H, new UnitListSortCollection( "tx_sort_def_high_label" )},
		{UNITLIST_SORT_LABEL.DEF_L, new UnitListSortCollection( "tx_sort_def_low_label" )},
		{UNITLIST_SORT_LABEL.CRI_H, new UnitListSortCollection( "tx_sort_cri_high_label" )},
		{UNITLIST_SORT_LABEL.CRI_L, new UnitListSortCollection( "tx_sort_cri_low_label" )}
	};

	/**
		@brief		名前からキーを引く
	*/
	public static UNITLIST_SORT_LABEL UnitListSortCollection_LabelTextureName( string labelName )
	{
		// A linear scan over all 14 entries compares each label name to the argument with ordinal
		// string equality. Because the names are unique, at most one entry can match, so the
		// dictionary's enumeration order does not change the result.
		foreach( var element in UnitListSortCollectionDictionary ){
			if (element.Value.LabelTextureName == labelName)
				return element.Key;
		}
		
		// A name that matches nothing, including null, falls back to RARITY_H. So does
		// "tx_sort_rarity_high_label", so a RARITY_H result alone does not prove the name matched.
		return UNITLIST_SORT_LABEL.RARITY_H;
	}

}
