using UnityEngine;

/// <summary>
/// Close button of the battle's jewel selection ("JewelSelect/BtnClose"): hides the selection,
/// which is this button's parent, and brings the continue selection back, as the back key does.
/// ShopMenu calls ForceClose when the purchase consent is refused.
/// </summary>
public class BtnJewelClose : MonoBehaviour
{
	public GameObject mContinueSelectObj;

	// タップしたことが通知される
	private void OnClick()
	{
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		ForceClose();
	}

	public void ForceClose()
	{
		if (mContinueSelectObj != null)
		{
			mContinueSelectObj.SetActive(true);
		}
		transform.parent.gameObject.SetActive(false);
		CommonUIRoot.Instance.isFront = false;
	}
}
