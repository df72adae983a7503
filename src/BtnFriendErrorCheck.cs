using Battle;
using UnityEngine;

/// <summary>
/// OK button of the window that tells how a friend request after the battle went. The Set*
/// methods write the message and open the window; a tap (or escape) closes it and leaves the
/// battle as FriendSelect's end state does.
/// </summary>
public class BtnFriendErrorCheck : MonoBehaviour
{
	public BattleManager_Script	mBattleManager;
	public UILabel				mMessageLabel;

	private bool				mEndFlag;

	//フレンド申請可能状態
	public void SetNoError()
	{
		Open( "フレンド申請を送りました" );
	}

	//フレンド申請不可能状態(自分のフレンドが満杯)
	public void SetMyFriendMax()
	{
		Open( "フレンド数が上限に達しているため\n申請できませんでした" );
	}

	//フレンド申請不可能状態(友達のフレンドが満杯)
	public void SetOpponentFriendMax()
	{
		Open( "相手のフレンド数が上限に達しているため\n申請できませんでした" );
	}

	//フレンド申請不可能状態(友達の申請リストが満杯)
	public void SetOpponentListMax()
	{
		Open( "相手のフレンド申請数が上限に達しているため\n申請できませんでした" );
	}

	private void Open( string strMessage )
	{
		mEndFlag = false;
		mMessageLabel.text = strMessage;
		mBattleManager.mFriendErrorCheckObj.SetActive( true );
	}

	// タップしたことが通知される
	void OnClick()
	{
		OnEscapePress();
	}

	public void OnEscapePress()
	{
		// Only the first tap leaves, so the scene is not loaded twice.
		if( mEndFlag == false )
		{
			mEndFlag = true;
			mBattleManager.GetAudioManager().PlaySe( Common.SE_ARMY_SELECT_1_INDEX );

			//バトルシーン終了
			Object.Destroy( mBattleManager.mBattleRoot.gameObject );
			Resources.UnloadUnusedAssets();
			if (BattleData.StoryEndFlag == false) {
				BattleData.StoryStartFlag = false;
				BattleData.NextSceneName = "MyPage";
				Application.LoadLevel("BattleEndScene");
			} else {
				BattleData.NextSceneName = "Story";
				Application.LoadLevel("BattleEndScene");
			}
		}
	}
}
