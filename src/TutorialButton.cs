using UnityEngine;

public class TutorialButton : MonoBehaviour
{
	public Camera mUiCamera;     //!< 当たり判定用処理用カメラ。
	public BoxCollider mBoxCollider;     //!< ボタンのコライダー。
	
	private Ray mBoxRay;         //!< コライダーに当たるレイ。
	
	private bool mPush;          //!< プッシュ。
	private bool mPressed;       //!< プレス。
	private bool mNonPush;       //!< ボタンのプッシュ無し。

	/// <summary>
	/// ボタンに指を付けた時に処理を行う。
	/// </summary>
	/// <param name="pressed">If set to <c>true</c> ボタンが押された。</param>
	private void OnPress(bool pressed)
	{
		Debug.Log("tap");
		mPressed = pressed;
		
		// ボタン指離しが行われた場合。
		if (!pressed)
		{
			// ボタンが押された。
			if (CheckOnButton() == true)
			{
				mPush = true;
			}
			// ボタンの当たり判定が外れている。
			else
			{
				mNonPush = true;
			}
		}
	}
	
	/// <summary>
	/// ボタンを触ったかを調べたのち処理を行う。
	/// </summary>
	/// <returns>押したかのフラグを返す。</returns>
	private bool CheckOnButton()
	{
		// プレスされた地点に対してray。
		Vector3 pushPos;
        // Touch index 0 is used, so only the first touch is tested.
        pushPos = new Vector3(BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0.0f);
		mBoxRay = mUiCamera.ScreenPointToRay(pushPos);
		
        RaycastHit pRaycastHit;
		// 当たり判定に触れたら処理。
		if (mBoxCollider.Raycast(mBoxRay, out pRaycastHit, Mathf.Infinity))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ボタンが押されたかのフラグを取得する直に押されたフラグを返す。
	/// </summary>
	/// <returns>押したかのフラグを返す。</returns>
	public bool IsPush()
	{
		return mPush;
	}
	
	/// <summary>
	/// ボタンの長押しフラグを取得する。
	/// </summary>
	/// <returns>ボタンが押されているフラグを返す。</returns>
	public bool IsPressed()
	{
		return mPressed;
	}
	
	/// <summary>
	/// ボタンの当たり判定の記録を行った後にそのフラグを返す。
	/// </summary>
	/// <returns>当たり判定の記録して返す。</returns>
	public bool IsNonPush()
	{
		bool rtn = mNonPush;
		mNonPush = false;
		
		return rtn;
	}

	/// <summary>
	/// チュートリアルボタンのフラグを初期化する。
	/// </summary>
	public void ReSet()
	{
		mPush = false;
		mPressed = false;
		mNonPush = false;
	}
}
