/*
 * Fills one home-screen message row from a message record: a sender face icon created once and
 * then reused, the title, a relative time, type sprites, a new badge and, when asked, a lock or
 * unlock icon. Set also wires the row's click targets. Tapping either lock icon opens a yes/no
 * popup, and yes sends a status change to the server through dataContainer. Only a zero Rescode
 * shows the completion popup, and closing that popup flips the icons locally and asks HomeMenuPost
 * to refresh. Set can run again on the same row, and anything it does not touch keeps its earlier
 * value.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HomeMessageNode : MonoBehaviour
{
	[SerializeField]
	private UISprite m_TypeIcon;

	[SerializeField]
	private UISprite m_TypeStrIcon;

	[SerializeField]
	private UILabel m_Message;

	[SerializeField]
	private UILabel m_Date;

	[SerializeField]
	private Transform m_Pivot;

	[SerializeField]
	private OnClickCallAction m_ClickMessage;

	[SerializeField]
	private UISprite m_NewIcon;

    [SerializeField]
    private UISprite m_LockIcon;
    [SerializeField]
    private UISprite m_UnlockIcon;
    /// <summary>
    /// Created on the first Set and kept afterwards, so later calls only update its content.
    /// </summary>
    private FaceIcon m_FaceIcon;

	/// <summary>
	/// Click targets under this row, keyed by name. Set reads the "UnLockIcon" and "LockIcon"
	/// entries, and the dictionary indexer throws if either key is missing.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;

    public void Set(LitJson.CalreTo.MessageContainer mes_data, Action click_mes, Action click_face, bool lockHide = false)
	{
        // Creating the icon only when it is null keeps repeated Set calls from stacking extra face
        // icons under m_Pivot.
        if (m_FaceIcon == null)
        {
            this.m_FaceIcon = UnityEngine.Object.Instantiate(Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon")) as FaceIcon;
            this.m_FaceIcon.transform.parent = this.m_Pivot;
            this.m_FaceIcon.transform.localScale = Vector3.one;
            this.m_FaceIcon.transform.localPosition = new Vector3(-348f, 0f, 0f);
            this.m_FaceIcon.m_Depth = 2;
        }
        // Rebuilt on every call, so the click actions assigned below replace the ones from earlier
        // calls.
        this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(base.gameObject, true);

        // Declared as null before it is assigned so the delegate body can refer to itself.
        // PopupError.GetHandler is evaluated when the request runs, and by then the variable holds
        // this delegate, so a retry sends the same lock request again.
        Action request_update_message_lock = null;
        string mid = mes_data.message_id + "";
        // Status 1 is sent to protect the message; the unlock request below sends 0 instead.
        int status = 1;
        request_update_message_lock = delegate ()
        {
            WaitIcon.Go(0.8f);

            dataContainer.Cm.setTask(dataContainer.Con.SetMessageStatus(mid, status + "", delegate (CalreTo.SummonRoad.SetMessageStatusResponse res)
            {
                WaitIcon.Stop();
                dataContainer.Cm.finish();
                Debug.Log("Update message Lock Complete.\n");
                Debug.Log("Rescode\t : " + res.Rescode);
                // A nonzero Rescode leaves the icons as they are and shows nothing beyond the log
                // lines.
                if (res.Rescode == 0) 
                {
                    new PopupMessage.Builder().setTitle("完了").
                        setText("[000000]メッセージを保護しました。").
                        addButton(PopupButton.typeClose, delegate (PopupMessage x2) 
                        {
                            x2.close();
                            // Flips the icons from their current visibility, not from the response
                            // data.
                            this.UpdateLockIcon();
                            HomeMenuPost.GetInstance().RenewState(true);
                        }).open();
                }
            }, PopupError.GetHandler(request_update_message_lock), null, null));
        };

        Action request_update_message_unlock = null;
        request_update_message_unlock = delegate ()
        {
            WaitIcon.Go(0.8f);

            dataContainer.Cm.setTask(dataContainer.Con.SetMessageStatus(mid, 0 + "", delegate (CalreTo.SummonRoad.SetMessageStatusResponse res)
            {
                WaitIcon.Stop();
                dataContainer.Cm.finish();
                Debug.Log("Update message Lock Complete.\n");
                Debug.Log("Rescode\t : " + res.Rescode);
                if (res.Rescode == 0)
                {
                    new PopupMessage.Builder().setTitle("完了").
                        setText("[000000]メッセージの保護を解除しました。").
                        addButton(PopupButton.typeClose, delegate (PopupMessage x2)
                        {
                            x2.close();
                            this.UpdateLockIcon();
                            HomeMenuPost.GetInstance().RenewState(true);
                        }).open();
                }
            }, PopupError.GetHandler(request_update_message_unlock), null, null));
        };

        // The unlock icon is visible while the message is unprotected, so tapping it offers
        // protection; the lock icon's handler offers the reverse.
        this.m_Clicks["UnLockIcon"].m_Action = delegate
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            Debug.Log("unlock" + mes_data.message_id);
            new PopupMessage.Builder().setText("[000000]メッセージを保護しますか？").
                addButton(PopupButton.typeNo, delegate (PopupMessage x) {
                    x.delayClose();
                    Debug.Log("no");
                }).
                addButton(PopupButton.typeYes, delegate (PopupMessage x) {
                    x.delayClose();
                    Debug.Log("yes");
                    request_update_message_lock();
                }).open();
        };
        this.m_Clicks["LockIcon"].m_Action = delegate
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            Debug.Log("lock" + mes_data.message_id);
            new PopupMessage.Builder().setText("[000000]メッセージの保護を解除しますか？").
                addButton(PopupButton.typeNo, delegate (PopupMessage x) {
                    x.delayClose();
                    Debug.Log("no");
                }).
                addButton(PopupButton.typeYes, delegate (PopupMessage x) {
                    x.delayClose();
                    Debug.Log("yes");
                    request_update_message_unlock();
                }).open();
        };

        this.m_FaceIcon.Set(mes_data.leader_card_id, mes_data.elementType, mes_data.army_type);
		this.m_Message.text = mes_data.title;
		this.m_Date.text = SummonUtil.GetLastTime(mes_data.time_ago);
		// A message_type other than 0 or 1 keeps the sprite names left by an earlier Set on this
		// row.
		if (mes_data.message_type == 0)
		{
			this.m_TypeIcon.spriteName = "tx_t_friend_icon_message";
			this.m_TypeStrIcon.spriteName = "tx_t_friend_bar_message";
		}
		else if (mes_data.message_type == 1)
		{
			this.m_TypeIcon.spriteName = "tx_t_friend_icon_friend";
			this.m_TypeStrIcon.spriteName = "tx_t_friend_bar_friend";
		}
		this.m_TypeIcon.MakePixelPerfect();
		this.m_TypeStrIcon.MakePixelPerfect();
		this.m_ClickMessage.m_Action = click_mes;
		this.m_FaceIcon.Click = click_face;
		if (mes_data.is_new == 0)
		{
			this.m_NewIcon.gameObject.SetActive(false);
		}
		else
		{
			this.m_NewIcon.gameObject.SetActive(true);
		}
        // When lockHide is true, statuses 1 and 5 show the lock icon and every other status shows
        // the unlock icon; when it is false, both icons are hidden.
        if (lockHide == true)
        {
            if (mes_data.status == 1)
            {
                this.m_LockIcon.gameObject.SetActive(true);
                this.m_UnlockIcon.gameObject.SetActive(false);
            }
            else if (mes_data.status == 5)
            {
                this.m_LockIcon.gameObject.SetActive(true);
                this.m_UnlockIcon.gameObject.SetActive(false);
            }
            else 
            {
                this.m_LockIcon.gameObject.SetActive(false);
                this.m_UnlockIcon.gameObject.SetActive(true);
            }
        }
        else
        {
            this.m_LockIcon.gameObject.SetActive(false);
            this.m_UnlockIcon.gameObject.SetActive(false);
        }
	}

	public void SetNewIcon(bool flag)
	{
		this.m_NewIcon.gameObject.SetActive(flag);
	}

    /// <summary>
    /// Swaps which icon is visible: if the lock icon is active and enabled, the unlock icon
    /// replaces it; otherwise the lock icon is shown.
    /// </summary>
    private void UpdateLockIcon() 
    {
        if (this.m_LockIcon.isActiveAndEnabled == true)
        {
            this.m_LockIcon.gameObject.SetActive(false);
            this.m_UnlockIcon.gameObject.SetActive(true);
        }
        else
        {
            this.m_LockIcon.gameObject.SetActive(true);
            this.m_UnlockIcon.gameObject.SetActive(false);
        }
    }
}
