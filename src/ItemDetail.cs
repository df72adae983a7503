/// <summary>
/// ItemDetail.cs
/// アイテム表示クラス
/// </summary>
using System.Collections;
using UnityEngine;

public class ItemDetail : MonoBehaviour
{
	public	UILabel	mNameLabel;
	public	UILabel	mParamLabel;
	public	UISprite mItem;
	
	/// <summary>
	/// nRarity indexes this list directly, so only 0 to 3 are valid.
	/// </summary>
	private string[] sRarList = {"1", "2", "3", "4"};
	private	string[] sBadgeAttList = {"atk", "hp", "quick", "crt", "def"};
	private	string[] sItemAttList = {"_rd", "_bl", "_gr", "_ye", "_pu"};

	public	GameObject	mWindow;

	// 0.3秒かけてオープン
	private const float	OpenTime = 0.3f;

	//==============================================================
	// パラメータをセットする
	//==============================================================
	public void SetParam(bool	bBadge,
						 int	nType,
						 int	nRarity,
						 string	name,
						 string	param)
	{
		mNameLabel.text = name;
		mParamLabel.text = param;
		if (bBadge)
		{
			// For example, nType 1 and nRarity 2 give "tx_c_badge_hp3", while the item branch with
			// nType 0 and nRarity 0 gives "tx_c_item_rvo1_rd".
			mItem.spriteName = "tx_c_badge_" + sBadgeAttList[nType] + sRarList[nRarity];
		}
		else
		{
			mItem.spriteName = "tx_c_item_rvo" + sRarList[nRarity] + sItemAttList[nType];
		}
		// Resizes the sprite to its native pixel size after the name swap.
		mItem.MakePixelPerfect();
	}

	//==============================================================
	// enableされたら呼ばれる
	//==============================================================
	private void OnEnable()
	{
		// Every enable first snaps the window to scale 0.2 and alpha 0.1, using a zero-length
		// tween, then over OpenTime it scales up to 1 with a back ease and fades to full alpha.
		mWindow.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		TweenAlpha.Begin(mWindow.gameObject, 0.0f, 0.1f);
		Hashtable hash = iTween.Hash("scale", Vector3.one, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack);
		iTween.ScaleTo(mWindow.gameObject, hash);
		TweenAlpha.Begin(mWindow.gameObject, OpenTime, 1.0f);
	}
}
