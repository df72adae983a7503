/*
 * Shows an item icon and its count. The sprite name joins mBaseName, a rarity digit and a colour
 * suffix, chosen either directly or from one packed index.
 */
using UnityEngine;

public class BattleItemSelect : MonoBehaviour
{
    public string mBaseName;
    public ScoreManager mScoreManager;
    public UISprite mUiSprite;

    /// <summary>
    /// Rarity must be 0 to 2 and attribute 0 to 4, or the lookups go out of range.
    /// </summary>
    string[] sRarList = new string[] { "1", "2", "3" };
    string[] sAttList = new string[] { "_rd", "_bl", "_gr", "_ye", "_pu" };

    public void SetSpriteData(
        int nRar,
        int nAtt)
    {
        mUiSprite.spriteName = mBaseName + sRarList[ nRar ] + sAttList[ nAtt ];
        mUiSprite.MakePixelPerfect();
    }

    /// <summary>
    /// The packed index holds 5 attributes per rarity, so valid values are 0 to 14. For example, 7
    /// gives rarity 1 and attribute 2, which builds mBaseName + "2_gr".
    /// </summary>
    public void SetSpriteData(
        int nIndex)
    {
        int nRar = nIndex / 5;
        int nAtt = nIndex % 5;

        Debug.Log("=================================");
        Debug.Log("ITEM");
        Debug.Log("R" + nRar);
        Debug.Log("T" + nAtt);
        Debug.Log("=================================");

        mUiSprite.spriteName = mBaseName + sRarList[ nRar ] + sAttList[ nAtt ];
        mUiSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Only forwards the count. Unlike the drop icon, the counter's visibility is never toggled
    /// here.
    /// </summary>
    public void SetVal(
        int nVal)
    {
        mScoreManager.SetScore( nVal );
    }

    public void SetActive(
        bool bSet)
    {
        this.gameObject.SetActive( bSet );
    }
}
