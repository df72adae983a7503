using UnityEngine;

/// <summary>
/// バトルのピース選択クラス.
/// </summary>
public class BattleBadgeSelect : MonoBehaviour
{
	/// <summary>
	/// スプライト名ベースとなる物.
	/// </summary>
	public string mBaseName;
	
	/// <summary>
	/// スコアマネージャー.
	/// </summary>
	public ScoreManager mScoreManager;
	
	/// <summary>
	/// UIスプライトのオブジェクト.
	/// </summary>
	public UISprite mUiSprite;

	/// <summary>
	/// レア度のリスト.
	/// </summary>
	private string[] sRarList = new string[]{
		"1",""+2,""+3,""+4,
	};
	
	/// <summary>
	/// 属性のリスト.
	/// </summary>
	private string[] sAttList = new string[]{
		"atk", "hp", "quick", "crt", "def",
	};
	
	/// <summary>
	/// スプライトをセットする.
	/// </summary>
	/// <param name='nRar'>
	/// レア.
	/// </param>
	/// <param name='nAtt'>
	/// 属性.
	/// </param>
	public void SetSpriteData( int nRar, int nAtt )
	{
		// Name is base + stat + rarity; nRar must be 0 to 3 and nAtt 0 to 4 or the lookup throws.
		mUiSprite.spriteName = mBaseName + sAttList[nAtt] + sRarList[nRar];
		mUiSprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// スプライトをセットする.
	/// </summary>
	/// <param name='nIndex'>
	/// インデックス.
	/// </param>
	public void SetSpriteData( int nIndex )
	{
		// Packed index: rarity = index / 5, stat = index % 5, e.g. 7 gives rarity "2", stat
		// "quick".
		int nRar = nIndex / 5;
		int nAtt = nIndex % 5;
		mUiSprite.spriteName = mBaseName + sAttList[nAtt] + sRarList[nRar];
		mUiSprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// ゲージバーの数値をセットする.
	/// </summary>
	/// <param name='nVal'>
	/// 数値.
	/// </param>
	public void SetVal( int nVal ){
		mScoreManager.SetScore( nVal );
	}
	
	/// <summary>
	/// バトルのピースの表示をセットする.
	/// </summary>
	/// <param name='bSet'>
	/// true:表示 false:非表示.
	/// </param>
	public void SetActive( bool bSet ){
		this.gameObject.SetActive( bSet );
	}
}
