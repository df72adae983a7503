//GVGの定数を集めたやつ
public static class GvgConst
{
	
//背番号
	//1軒目
	public const int POSITION_1ST = 0;
	//2軒目
	public const int POSITION_2ND = 1;
	//3軒目
	public const int POSITION_3RD = 2;
	//4軒目
	public const int POSITION_4TH = 3;
	
//マップアクションステート
	//先頭
	public const int MAPACT_STATE_FIRST = 0;
	//攻め
	public const int MAPACT_STATE_ATTACK = 1;
	//守り
	public const int MAPACT_STATE_DEFENCE = 2;
	
//ステ関連のコンスタント
	
	//先頭行動のAPコスト
	public const int APCOST_FIRST = 10;
	//攻撃のAPコスト
	public const int APCOST_ATTACK = 10;
	//防御のAPコスト
	public const int APCOST_DEFENCE = 20;
	//歓声のAPコスト
	public const int APCOST_CHEER = 20;
	
	//スピリット加算値
	public const int SP_BOOST_VALUE = 100;
	//スピリット最大値
	public const int SP_BOOST_MAX   = 1000;
	
	//歓声を送る時のスコア加算値
	public const int SCORE_CHEER     = 400;
	
	//拠点防衛時のHPへのプラス値
	public const int DEFENSE_HP_BONUS = 1000;

//clientで定義しているエラー定数
	//マップ取得系のBLUE側エラー定数
	//エラー無し
	public const int GET_GVG_MAP_ERROR_NON      = 0;
	//その他のエラー
	public const int GET_GVG_MAP_ERROR          = 1;
	//gvgMapの情報取得失敗
	public const int GET_GVG_MAP_MAPINFO_ERROR  = 2;
	//gvgMapの道1~4の取得失敗
	public const int GET_GVG_MAP_GETROAD_ERROR  = 3;
	
	//マップアクション系のBLUE側エラーコンスタント
	//エラー無し
	public const int ACT_GVG_MAP_ERROR_NON            = 0;
	//その他のエラー
	public const int ACT_GVG_MAP_ERROR                = 1;
	//道が繋がって無い
	public const int ACT_GVG_MAP_ERROR_REROAD         = 2;
	//アクション情報が取得出来ない
	public const int ACT_GVG_MAP_ERROR_ACT_NOTFOUND   = 3;
	//クエスト情報が取得出来ない
	public const int ACT_GVG_MAP_ERROR_QUEST_NOTFOUND = 4;
	//その他のユーザーデータが取得出来ない
	public const int ACT_GVG_MAP_ERROR_USER_NOTFOUND  = 5;
	//APが足りない
	public const int ACT_GVG_MAP_ERROR_AP             = 6;
	
	//取得しているGVGの進捗
	//ステートの定義
	//戦闘可能状態
	public const int GVG_STATE_IN_BATTLE	= 0;
	//エラー
	public const int GVG_STATE_ERROR		= 1;
	//何もしてない
	public const int GVG_STATE_NOTHING		= 2;
	//拠点へ攻めに行ってマッチング中
	public const int GVG_STATE_MATCHING		= 3;
	//拠点が攻め混み中
	public const int GVG_STATE_BEING_ADD	= 4;
	//戦闘終了後の休憩時間
	public const int GVG_STATE_OUT_BATTLE	= 5;
	//参加資格が無い
	public const int GVG_STATE_NO_PLIVILEGE = 6;
	//マッチングに参加していない者
	public const int GVG_STATE_NO_MATCHING = 7;
	
	//侵攻キャンセル
	public const int GVG_ATTACK_ACTION_CANCEL 	= 1;
	
	//gvgマップの裏方アクション時の返却値(拠点の状態)
	public const int GVG_ACT_RES_DONE		= 0;
	/// <summary>
	/// Base state codes after a backend map action run from 0 to 3, and GVG_ACT_RES_DONE above is
	/// 0, so a zero result means done rather than captured.
	/// </summary>
	public const int GVG_ACT_RES_CAPTURED	= 1;
	public const int GVG_ACT_RES_DEFENDED	= 2;
	public const int GVG_ACT_RES_CANCEL     = 3;
	
	//gvgマップの結果
	public const int GVG_RESULT_WIN  = 0;
	/// <summary>
	/// LOSE and the WIN value above match GvgResultContainer.Status. That enum's note counts any
	/// other status as a draw, and DRAW is 2 here.
	/// </summary>
	public const int GVG_RESULT_LOSE = 1;
	public const int GVG_RESULT_DRAW = 2;
	
	//ギルド対戦獲得点数倍率
	public const double GVG_SCORE_BONUS_BRING = 2.0;
	
	//ステータスコードエラーの種類
	public const int GVG_CHEER_ERROR_NO_AP          = 2;		//エールポイント不足
	/// <summary>
	/// Cheer status codes begin at 2. No constant in this group uses 0 or 1, so those values are
	/// left unnamed here.
	/// </summary>
	public const int GVG_CHEER_ERROR_MAX_BOOST_SP   = 3;		// スピリット満タン
	
	/// <summary>
	/// Five day blocks, each with three start and end pairs written as HH:mm text, so the shape is
	/// [5,3,2]. For example TIME_TABLE[0,1,0] is "12:30" and TIME_TABLE[0,1,1] is "15:00". Nothing
	/// here parses the strings, and indexing past day 4, slot 2 or column 1 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static string[,,] TIME_TABLE =
	{
		
		//月
		{
			{ "08:00", "08:30" },
			{ "12:30", "15:00" },
			{ "21:00", "21:30" }
		},
		
		//火
		{
			{ "08:00", "08:30" },
			{ "12:30", "15:00" },
			{ "21:00", "21:30" }
		},
		
		//水
		{
			{ "08:00", "08:30" },
			{ "12:30", "15:00" },
			{ "21:00", "21:30" }
		},
		
		//木
		{
			{ "08:00", "08:30" },
			{ "12:30", "15:00" },
			{ "21:00", "21:30" }
		},
		
		//金
		{
			{ "08:00", "08:30" },
			{ "12:30", "15:00" },
			{ "21:00", "21:30" }
		},
		
	};
}
