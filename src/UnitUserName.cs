/*==========================================================================*/
/**
 * \file    UnitUserName.cs
 * \brief   ユニットの名前描画(Smartフォン版)
 * \date    Ver.1.15 2013/6/18
 * \date    Ver.1.20 2013/7/22 
 * \date    Ver.1.51 2013/8/08
 */
/*==========================================================================*/
using UnityEngine;

/**
 * \~english
 * \brief	UnitUserName class
 * \~japanese
 * \brief	UnitUserNameクラス
 */
public class UnitUserName : MonoBehaviour
{
	/**
	 * \enum	eUNIT_USER_TYPE
	 * \~english
	 * \brief	ユーザーのタイプ
	 * \par		Type of user.
	 * \~japanese
	 * \brief	ユーザーのタイプ
	 */
	public enum eUNIT_USER_TYPE
	{
		eTYPE_FRIEND,	///< フレンド	/ Friends
		eTYPE_GUILD,	///< ギルド	/ Assosiation
		eTYPE_ENEMY,	///< 敵		/ Enemy

		eTYPE_NUM,		///< 要素数	/ Number of element
	}

	[SerializeField] public GameObject mPartnerObj;	///< パートナーオブジェクト		/ The partner object
	[SerializeField] public UILabel mTimeLabel;		///< ギルド・敵のタイムラベル	/ The time label of Assosiation ・ Enemy
	[SerializeField] public UILabel mUserNameLabel;	///< ユーザー名ラベル			/ The user name label

	private Camera					mMainCamera;		///< メインカメラ	/ The main camera
	private Camera					mUICamera;			///< UIのカメラ		/ The camera of UI
	private Transform				tPanelMain;			///< メインパネル	/ The main panel transform
	private eUNIT_USER_TYPE			mUserType;			///< ユーザーのタイプ	/ Type of user
	private Vector3					mPosition;			///< 表示位置			/ The position

	/**
	 * \~english
	 * \brief	Fontの設定
	 * \param	cFont	Font
	 * \~japanese
	 * \brief	Fontの設定
	 * \param	cFont	Font
	 */
	public void SetFont( Font cFont )
	{
		mTimeLabel.trueTypeFont = cFont;
		mUserNameLabel.trueTypeFont = cFont;
	}

	/**
	 * \~english
	 * \brief	表示設定
	 * \param	set	Enabled
	 * \~japanese
	 * \brief	表示設定
	 * \param	set	有効無効
	 */
	public void SetActive( bool set )
	{
		// The stored position is restored only while the object is inactive, so a hidden label
		// reappears where SetPosition last put it.
		if( !this.gameObject.activeSelf )
		{
			this.transform.localPosition = mPosition;
		}
		gameObject.SetActive( set );
	}

	/**
	 * \~english
	 * \brief	表示位置の設定
	 * \param	pos_x		X-coordinate
	 * \param	pos_y		Y-coordinate
	 * \~japanese
	 * \brief	表示位置の設定
	 * \param	pos_x		X座標
	 * \param	pos_y		Y座標
	 */
	public void SetPosition(
		float pos_x,
		float pos_y )
	{
		// Offsets are relative to the main panel, so the panel's local position is added before
		// projecting.
		mPosition.x = pos_x + tPanelMain.localPosition.x;
		mPosition.y = pos_y + tPanelMain.localPosition.y;

		// Projects through the main camera, then remaps the viewport into that camera's rect so a
		// letterboxed or split viewport lines up with the UI camera.
		Vector3 pos = mMainCamera.WorldToViewportPoint( mPosition );
		pos.x *= mMainCamera.rect.width;
		pos.x += mMainCamera.rect.x;
		pos.y *= mMainCamera.rect.height;
		pos.y += mMainCamera.rect.y;
		pos = mUICamera.ViewportToWorldPoint( pos );

		// Flattened to z 0 so the label sits on the UI plane regardless of projected depth.
		pos.z = 0f;

		// When the camera rect starts at the left or bottom edge, the result is rescaled by
		// 1/width or 1/height; a width of 0.5 doubles x.
		if( mMainCamera.rect.x < 0.01f )
		{
			float multiple = 1f / mMainCamera.rect.width;
			pos.x *= multiple;
		}
		if( mMainCamera.rect.y < 0.01f )
		{
			float multiple = 1f / mMainCamera.rect.height;
			pos.y *= multiple;
		}

		mPosition = pos;
		transform.position	= mPosition;
	}

	/**
	 * \~english
	 * \brief	名前の設定
	 * \param	eType	UserType
	 * \param	sName	Name
	 * \param	sSubName	subName
	 * \~japanese
	 * \brief	名前の設定
	 * \param	eType	ユーザーのタイプ
	 * \param	sName	名前
	 */
	public void SetName(
		eUNIT_USER_TYPE eType,
		string sName,
		string sSubName = "")
	{
		// The type is kept so SetActiveTime knows whether the time label shows a countdown.
		mUserType = eType;
		switch( mUserType )
		{
			case eUNIT_USER_TYPE.eTYPE_FRIEND:
				mUserNameLabel.text = string.Empty;
				mUserNameLabel.gameObject.SetActive( false );
				mTimeLabel.gameObject.SetActive( false );
				mPartnerObj.SetActive( true );
				break;
			case eUNIT_USER_TYPE.eTYPE_GUILD:
				// NGUI colour markup: the guild name is tinted yellow and "[-]" ends the tint.
				mUserNameLabel.text = "[FFFF44]" + sName + "[-]";
				mUserNameLabel.gameObject.SetActive( true );
				mTimeLabel.gameObject.SetActive( true );
				mPartnerObj.SetActive( false );
				break;
			case eUNIT_USER_TYPE.eTYPE_ENEMY:
				mUserNameLabel.text = sName;
				mUserNameLabel.gameObject.SetActive( true );
				// For enemies the time label shows the sub name instead of a time.
				mTimeLabel.text = sSubName;
				mTimeLabel.gameObject.SetActive( true );
				mPartnerObj.SetActive( false );
				break;
		}
	}

	/**
	 * \~english
	 * \brief	表示時間の設定
	 * \par		1. Only the GUILD can be used.
	 * \~japanese
	 * \brief	表示時間の設定
	 * \par		1. ギルドのみ使用可能です。
	 */
	public void SetActiveTime( float fTime )
	{
		if( mUserType == eUNIT_USER_TYPE.eTYPE_GUILD )
		{
			// Truncates toward zero, so 9.9 shows as 9.
			int nTime = (int)fTime;
			mTimeLabel.text = nTime.ToString();
		}
		else
		{
			// Non-guild types get an empty time, which also clears an enemy's sub name.
			mTimeLabel.text = string.Empty;
		}
	}

	/**
	 * \~english
	 * \brief	初期化
	 * \~japanese
	 * \brief	初期化
	 */
	public void FirstInit( Camera cMain, Camera cUI, Transform cTrans )
	{
		mPosition = new Vector3();
		mUserType = eUNIT_USER_TYPE.eTYPE_FRIEND;
		mMainCamera = cMain;
		mUICamera	= cUI;
		tPanelMain	= cTrans;
		// Starts hidden; SetActive(true) shows it after a position is set.
		gameObject.SetActive( false );
	}

	/**
	* \~english
	* \brief	FixedUpdate method.
	* \~japanese
	* \brief	FixedUpdateメソッド 
	*/
	private void FixedUpdate()
	{
		// Re-applied every physics step so the label holds its screen position even if something
		// else moves it.
		transform.position = mPosition;
	}

}
