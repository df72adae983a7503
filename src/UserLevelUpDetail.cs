/*
 * Shows a rank-up panel with before and after values for rank, HP and friend count, and animates
 * it in every time it is enabled: the character slides in from the right and the window from the
 * left while the panel fades in.
 */
using System.Collections;
using UnityEngine;


/*==========================================================================*/
/**
 * \file    UserLevelUpDetail.cs
 * \brief   ユーザーレベルアップの詳細クラス
 * \date    Ver.1.50 2013/8/01
 */
/*==========================================================================*/

/**
 * \~english
 * \brief	UserLevelUpDetailクラス
 * \par		1. ユーザーレベルアップ詳細クラス。
 * \~japanese
 * \brief	UserLevelUpDetailクラス
 * \par		1. ユーザーレベルアップ詳細クラス。
 */
public class UserLevelUpDetail : MonoBehaviour 
{
	/// <summary>
	/// Duration in seconds shared by both slides and the fade-in.
	/// </summary>
	private	const float		OpenTime		= 0.3f;	///< アニメーション時間

	[SerializeField] public		UILabel mBaseRankLabel;		///< 基本ランクラベル	
	[SerializeField] public		UILabel	mBaseHpLabel;		///< 基本HPラベル		
	[SerializeField] public		UILabel mBaseFriendLabel;	///< 基本フレンドラベル
	[SerializeField] public		UILabel mNewRankLabel;		///< 新しいランクラベル	
	[SerializeField] public		UILabel	mNewHpLabel;		///< 新しいHPラベル		
	[SerializeField] public		UILabel mNewFriendLabel;	///< 新しいフレンドラベル

	[SerializeField] public		GameObject mChr;				///< キャラクター	
	[SerializeField] public		GameObject mWindow;				///< ウインドウ		

	public void SetParam(
		int nBaseRank,
		int nBaseHp,
		int nBaseFriend,
		int nNewRank,
		int nNewHp,
		int nNewFriend )
	{
		mBaseRankLabel.text		= nBaseRank.ToString();
		mBaseHpLabel.text		= nBaseHp.ToString();
		mBaseFriendLabel.text	= nBaseFriend.ToString();
		mNewRankLabel.text		= nNewRank.ToString();
		mNewHpLabel.text		= nNewHp.ToString();
		mNewFriendLabel.text	= nNewFriend.ToString();
	}

	void OnEnable()
	{
		// Both are reset to fixed start positions, so every enable replays the same entrance from
		// the same place.
		mChr.transform.localPosition	= new Vector3( 820.0f, -75.5f, 0.0f );
		mWindow.transform.localPosition	= new Vector3( -850.0f, -48.0f, 0.0f );
		// A zero-duration tween sets the panel's alpha to 0.1 at once, and the final tween fades
		// it to 1 over OpenTime.
		TweenAlpha.Begin( this.gameObject, 0.0f, 0.1f );

		//キャラ
		Hashtable param1 = iTween.Hash(
			"x", 276.0f, "islocal", true, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack
			);
		iTween.MoveTo( mChr, param1 );

		//ウインドウ
		Hashtable param2 = iTween.Hash(
			"x", -178.0f, "islocal", true, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack
			);
		iTween.MoveTo( mWindow, param2 );
		TweenAlpha.Begin( this.gameObject, OpenTime, 1.0f );

	}

}
