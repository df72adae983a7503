/*
 * Shows one obtained badge or item on the result screen. SetParam stores the name, text, rarity
 * and element, then turns on only the rarity object whose index equals nRarity and hides the
 * others. It builds that object's two sprite names from the rarity and element tables, and it
 * shows a cross and score only when the count is above one. The getters return the stored values.
 */
using UnityEngine;


//ステータス用アイコン+レア
public class ResGetItem : MonoBehaviour
{
	public GameObject[]			mRarityObj;
	public UISprite[]			mRarityBeforeObj;
	public UISprite[]			mRarityAfterObj;
	public GameObject			mCross;
	public ScoreManager			mScore;

	//バッヂかどうか
	private bool				mBadge;
	//レアリティ
	private int					mRarity;
	//属性
	private int					mElement;


	private string[]			strBadgeNameList = { "tx_c_badge_n", "tx_c_badge_r", "tx_c_badge_s", "tx_c_badge_l" };
	private string[]			strItemNameList = { "tx_c_item_n", "tx_c_item_r", "tx_c_item_s", "tx_c_item_s" };

	/// <summary>
	/// Turns rarity index 0–3 into the suffix "1"–"4".
	/// </summary>
	private string[]			sRarList = { "1", "2", "3", "4" };
	private string[]			sBadgeAttList = { "atk", "hp", "quick", "crt", "def" };
	private string[]			sItemAttList = { "_rd", "_bl", "_gr", "_ye", "_pu" };

	//名前
	private string				mName;
	//テキスト
	private string				mText;

	public bool IsBadge()
	{
		return mBadge;
	}
	public int GetRarity()
	{
		return mRarity;
	}
	public int GetElement()
	{
		return mElement;
	}

	public string GetName()
	{
		return mName;
	}
	public string GetText()
	{
		return mText;
	}

	//リザルト用パラメータ設定
	public void SetParam(bool bBadge, int nRarity, int nElement,int nVal, string name, string text)
	{
		mBadge = bBadge;
		mRarity = nRarity;
		mElement = nElement;
		mName = name;
		mText = text;

		// If nRarity is outside 0 to Length−1, every rarity object is hidden.
		for (int i = 0; i < mRarityObj.Length; i++)
		{
			if (i == nRarity)
			{
				mRarityObj[i].SetActive(true);

				if (bBadge)
				{
					mRarityBeforeObj[i].spriteName = strBadgeNameList[nRarity];
					// For example, badge element 1 at rarity 2 gives "tx_c_badge_hp3".
					mRarityAfterObj[i].spriteName = "tx_c_badge_" + sBadgeAttList[nElement] + sRarList[nRarity];
				}
				else
				{
					mRarityBeforeObj[i].spriteName = strItemNameList[nRarity];
					// For example, item rarity 0 with element 3 gives "tx_c_item_rvo1_ye".
					mRarityAfterObj[i].spriteName = "tx_c_item_rvo" + sRarList[nRarity] + sItemAttList[nElement];
				}

				mRarityBeforeObj[i].MakePixelPerfect();
				mRarityAfterObj[i].MakePixelPerfect();

				// For a count of 1 or less, the cross is hidden and the score is left as it was.
				if (nVal > 1)
				{
					mCross.SetActive(true);
					mScore.SetScore(nVal);
				}
				else
				{
					mCross.SetActive(false);
				}
			}
			else
			{
				mRarityObj[i].SetActive(false);
			}

		}

	}

}
