/*
 * Shared static game state: screen ratio values, user and card experience tables filled in from
 * elsewhere, and helpers that read a card's cumulative experience, a badge equip limit and the
 * count of filled badge slots. DebugLog discards anything written to it and always reads as an
 * empty string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/* 
 *  ゲーム内でランダムに変動する値
 * */
static public class GameData {

	// 画面の端末による比率補正用のデータ
	public static float MyScreenRateH;
	public static Vector2	MyScreenSize;
	
	// ユーザ、カードの経験値テーブルデータ
	public static List<LitJson.CalreTo.DbResUserExpTable> MyUserExpTable = null;
	public static List<LitJson.CalreTo.DbResCardExpTable> MyCardExpTable = null;


	public static String DebugLog
	{
		set
		{
		}
		
		get
		{
			return string.Empty;
		}
	}


	// カードの累計経験値のリストを取得する
	public static int GetCardExp( int lv )
	{
		// Level 1 maps to index 0. Callers must pass lv of 1 or more, because a negative idx
		// passes the Count check and the List indexer throws for it.
		int idx = lv-1;
		if( MyCardExpTable != null && idx < MyCardExpTable.Count )
		{
			return MyCardExpTable[idx].total;
		}

		// Returned when the table is not loaded yet or the level is past the table's end.
		return -1;
	}

	// お守りを指定して装備数を計算
	public static int GetArtifactEquipLimit(short rarity,int awake)
	{
		// Widens the short rarity to int and forwards to the int overload.
		return GetArtifactEquipLimit((int)rarity,awake);
	}

	//お守りを指定して装備数を計算
	public static int GetArtifactEquipLimit( int rarity ,int awake )
	{
		// Rows are awake levels and columns are rarities: Length divided by the row count gives
		// the column count. For example, a 3×6 table gives 18/3 = 6, so rarities 0–5 are valid.
		int equipList = ServerConst.BADGE_EQUIP_MAX_TABLE.GetLength(0);
		int limitRarity = ServerConst.BADGE_EQUIP_MAX_TABLE.Length / equipList;
		
		if( rarity < 0 || rarity >= limitRarity )
		{
			return 0;
		}
		if( awake < 0 )
		{
			return 0;
		}
		
		// An awake value past the last row is clamped to that row; in the 3×6 example, awake 5
		// reads row 2.
		return ServerConst.BADGE_EQUIP_MAX_TABLE[awake < equipList ? awake : equipList-1 ,rarity];
	}

	// コンテナから装備済みお守りをカウント
	public static int GetArtifactEquipValue( LitJson.CalreTo.UserDetailCardContainer container )
	{
		int ret = 0;
		// A slot counts as filled when its id is zero or more and as empty when it is negative; a
		// null container throws NullReferenceException.
		if( container.badge_pos0_id >= 0 ) ret ++;
		if( container.badge_pos1_id >= 0 ) ret ++;
		if( container.badge_pos2_id >= 0 ) ret ++;
		if( container.badge_pos3_id >= 0 ) ret ++;
		if( container.badge_pos4_id >= 0 ) ret ++;
		return ret;
	}
}
