/*
 * Shows the two battle scores and one slot for each drop type that has at least one drop, and
 * refreshes whenever the menu is enabled.
 */
using Battle;
using UnityEngine;

public class MenuDraw : MonoBehaviour
{

    public BattleManager_Script		mBattleManager;

	public UILabel		mYuniLabel;

	public UILabel		mGjLabel;

	public BattleDropSelect[] mDropSelect;

	public void CheckUpdate()
	{
		mYuniLabel.text = mBattleManager.GetYuniScoreManager().GetScore().ToString();
		mGjLabel.text = mBattleManager.GetGjScoreManager().GetScore().ToString();

		// Every slot is hidden first, so a drop type whose count has fallen to zero does not stay
		// visible.
		for( int i = 0; i < mDropSelect.Length; i++ )
		{
			mDropSelect[i].SetActive(false);
		}

		for( int i = 0; i < mDropSelect.Length; i++ )
		{
			// Slot i shows the drop data at index i, so mDropSelect must have one entry per drop
			// index.
			if( mBattleManager.GetDropNum(i) > 0 )
			{
				mDropSelect[i].SetSpriteData( mBattleManager.GetDropBadgeFlag(i), mBattleManager.GetDropRarity(i) );
				mDropSelect[i].SetVal( mBattleManager.GetDropNum(i) );
				mDropSelect[i].SetActive(true);
			}
		}
	}

	private void OnEnable()
	{
		CheckUpdate();
	}
}
