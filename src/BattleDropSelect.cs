/*
 * Shows a drop icon and its count. The icon is a badge or an item sprite chosen by rarity letter,
 * and the count appears only for multiples.
 */
using UnityEngine;

public class BattleDropSelect : MonoBehaviour
{
    public ScoreManager mScoreManager;
    public UISprite mUiSprite;

    string sDropBadgeBaseName = "tx_c_badge_";
    string sDropItemBaseName = "tx_c_item_"; 
    
    /// <summary>
    /// nRar must be 0 to 3 to index this list. For example, a badge with nRar 1 gives the sprite
    /// "tx_c_badge_r".
    /// </summary>
    string[] sRarList = new string[] { "n", "r", "s", "l" };
    
    public void SetSpriteData(
        bool bBadge,
        int nRar)
    {
        if(bBadge)
        {
            mUiSprite.spriteName = sDropBadgeBaseName + sRarList[ nRar ];
        }
        else
        {
            mUiSprite.spriteName = sDropItemBaseName + sRarList[ nRar ];
        }
        mUiSprite.MakePixelPerfect();
    }
    
    public void SetVal(
        int nVal)
    {
        mScoreManager.SetScore( nVal );
        
        // A count of 1 or less hides the number, so only stacks of two or more show it.
        if( nVal > 1 )
        {
            mScoreManager.gameObject.SetActive( true );
        }
        else
        {
            mScoreManager.gameObject.SetActive( false );
        }
    }
    
    public void SetActive(
        bool bSet)
    {
      this.gameObject.SetActive( bSet );
    }
}
