/*
 * Renders one badge row in a list. After GetInstance instantiates the prefab, Awake indexes its
 * child sprites, labels and click handlers by object name, and Set fills them from a
 * UserBadgeContainer and a Param describing the list's mode. Set decides whether the row can be
 * acted on; when a mode forbids the action, it shows a shadow with the reason and replaces the row
 * click with a no-op. The key icon toggles protection through a confirmation popup and a server
 * call, then updates the local protect flag and the lock sprites. Awake must run before Set,
 * because Set reads the name-keyed dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;

public class BadgeNode : MonoBehaviour {

	[SerializeField]
	private ItemIconBase_v2 MyBadge;

	private FaceIcon m_FaceIcon;

	/// <summary>
	/// Name-keyed lookups filled in Awake and indexed with fixed child names such as Frame,
	/// CardFrame and KeyIcon; a name absent from the prefab throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, OnClickCallAction> m_Clicks;

	/// <summary>
	/// Per-row options supplied by the owning list: the mode flags decide which reasons can disable
	/// the row, and m_UserBadgeId is the value passed to the row click callback.
	/// </summary>
	public class Param {
		public bool m_RemoveMode;
		public bool m_PowerUpMode;
		public bool m_SaleMode;
		public long m_UserBadgeId;
        /// <summary>
        /// Not set by the constructor, so it defaults to false; Set passes it to SetSaleReserve to
        /// choose the frame sprite.
        /// </summary>
        public bool m_IsSaleReserve;
		public Param() {
			this.m_RemoveMode  = false;
			this.m_PowerUpMode = false;
			this.m_SaleMode    = false;
			// -1 stands for no id given; SetAction passes the value unchanged to the click
			// callback.
			this.m_UserBadgeId = -1;
		}
	}
	private Param m_Param;
	private UserBadgeContainer m_BadgeData;

	private void Awake() {
		this.m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
		this.m_Labels  = MyPageUtility.ListupComponent<UILabel>(this.gameObject, false);
		this.m_Clicks  = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
	}

	/// <summary>
	/// SetParent with worldPositionStays false keeps the prefab's local layout under the new
	/// parent; a null parent leaves the row at the scene root.
	/// </summary>
	public static BadgeNode GetInstance(Transform parent) {
		BadgeNode prefab     = Resources.Load<BadgeNode>("Prefabs/MyPage/Other/BadgeNode");
		BadgeNode newObj     = Instantiate(prefab, Vector3.zero, Quaternion.identity) as BadgeNode;
		if(parent != null) newObj.transform.SetParent(parent, false);
		return newObj;
	}

	/// <summary>
	/// Can be called again on a reused row: the face icon is created only once, and every visible
	/// state is reassigned on each call.
	/// </summary>
	public void Set(UserBadgeContainer badge, Param param, Action<long> click = null) {
		this.m_BadgeData = badge;
		this.m_Param     = param;

		this.MyBadge.Set(this.m_BadgeData);

		this.m_Labels["BadgeName"].text   = this.m_BadgeData.badge_name;
		this.m_Labels["BadgeInfo"].text   = this.m_BadgeData.badge_text;
		this.m_Labels["BadgePower"].text  = this.m_BadgeData.power.ToString();
		this.m_Labels["BadgeRarity"].text = MyPageData.GetBadgeRarityName(this.m_BadgeData.rarity);

        this.SetSaleReserve(this.m_Param.m_IsSaleReserve);

        this.UpdateLockIcon();

		// 装備中のカード表示
		if(this.m_FaceIcon == null) {
			// Parented under Frame and placed where CardFrame sits, so an equipped card's face
			// takes the place of the empty-slot frame.
			this.m_FaceIcon = FaceIcon.GetInstance(this.m_Sprites["Frame"].transform);
			this.m_FaceIcon.transform.localPosition = this.m_Sprites["CardFrame"].transform.localPosition;
		}

		// A user_card_id of -1 means the badge is not equipped, so the empty card frame shows and
		// the face icon is hidden.
		if(this.m_BadgeData.user_card_id == -1) {
			this.m_Sprites["CardFrame"].gameObject.SetActive(true);
			this.m_FaceIcon.gameObject.SetActive(false);
		}else{
			this.m_Sprites["CardFrame"].gameObject.SetActive(false);

			// If dataContainer has no such card, both the card frame and the face icon stay
			// hidden.
			UserDetailCardContainer equipCard = dataContainer.getUserCardContainer(this.m_BadgeData.user_card_id);
			if(equipCard != null) {
				this.m_FaceIcon.gameObject.SetActive(true);
				this.m_FaceIcon.m_Depth = 2;
				this.m_FaceIcon.Set(equipCard);
				this.m_FaceIcon.SetCollider(false);
			}else{
				this.m_FaceIcon.gameObject.SetActive(false);
			}
		}

		// 保護切替
		if(this.m_Param.m_SaleMode) {
			// In sale mode the key icon gets an empty action, so protection cannot be toggled
			// there.
			this.m_Clicks["KeyIcon"].m_Action = () => {
			};
		}else{
			// The lambda reads protect at tap time, so it follows updates made by BadgeLock.
			// protect 0 plays the tap sound and asks to lock; any other value plays cancel and
			// asks to unlock.
			this.m_Clicks["KeyIcon"].m_Action = () => {
				if(this.m_BadgeData.protect == 0) {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				}else{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				}

				this.BadgeLock(this.m_BadgeData.protect == 0);
			};
		}

		// The checks run in order and a later match overwrites an earlier one. For example, with
		// power-up and remove modes both set, an unequipped rarity-5 badge shows the remove
		// message. An empty message means the row is actionable.
		string shadowMessage = string.Empty;

		// 強化不可
		if(this.m_Param.m_PowerUpMode && this.m_BadgeData.rarity >= 5) {
			shadowMessage = "MAXのため強化できません。";
		}

		// 売却不可
		if(this.m_Param.m_SaleMode) {
			// In sale mode, being equipped takes precedence over being protected.
			if(this.m_BadgeData.user_card_id != -1)      { shadowMessage = "装備中のため売却できません。"; }
			else if(this.m_BadgeData.protect == 1)       { shadowMessage = "保護中のため売却できません。"; }
		}

		// 解除不可
		if(this.m_Param.m_RemoveMode && this.m_BadgeData.user_card_id == -1) {
			shadowMessage = "装備されていません。";
		}

		ButtonCollider buttonCollider = this.m_Sprites["Frame"].gameObject.GetComponent<ButtonCollider>();
		
		// アクション可能
		if(string.IsNullOrEmpty(shadowMessage)) {
			this.m_Sprites["Shadow"].gameObject.SetActive(false);
			buttonCollider.Set(true);
			this.SetAction(click);
		// アクション不可
		}else{
			this.m_Sprites["Shadow"].gameObject.SetActive(true);
 			buttonCollider.Set(false);
			this.m_Labels["ShadowMessage"].text = shadowMessage;
			// A no-op rather than null still replaces the Frame action, so a callback from an
			// earlier Set cannot fire on a disabled row.
			this.SetAction((long id) => { });
		}
	}

    public void SetSaleReserve(bool is_reserve)
    {
        // Set applies this from Param; callers can call it again to change only the reserve frame.
        this.m_Sprites["Frame"].spriteName = is_reserve ? "tx_c_frame4" : "tx_c_frame3";
    }

	private void BadgeLock(bool is_lock) {
		// Declared before it is assigned so that PopupError.GetHandler receives this same request
		// delegate.
		Action func = null;
		func = () => {
			WaitIcon.Go();
			// Sends 1 to lock or 0 to unlock for this user_badge_id. On success, the wait icon and
			// the task are finished before local state changes.
			dataContainer.Cm.setTask(dataContainer.Con.UpdateBadgeLock(is_lock ? 1 : 0, m_BadgeData.user_badge_id, (CalreTo.SummonRoad.UpdateBadgeLockResponse res) => {
				WaitIcon.Stop();
				dataContainer.Cm.finish();
				Debug.Log("UpdateBadgeLock Complete.\n");
				
				// クライアント側で更新
				this.m_BadgeData.protect = is_lock ? 1 : 0;
				this.UpdateLockIcon();

				PopupMessage.Builder completeBuilder = new PopupMessage.Builder();
				completeBuilder.setTitle("完了").setText("[ff0000]" + this.m_BadgeData.badge_name + (is_lock ? "\n[000000]を保護しました。" : "\n[000000]の保護を解除しました。")).addButton(PopupButton.typeClose).open();
			}, PopupError.GetHandler(func), () => {
				// 終了時に必ず呼ばれます
			}, WaitIcon.Progress));
		};
		
		PopupMessage.Builder builder = new PopupMessage.Builder();
		builder.setText("[ff0000]" + this.m_BadgeData.badge_name + (is_lock ? "\n[000000]を保護しますか？" : "\n[000000]の保護を解除しますか？")).addButton(PopupButton.typeNo).addButton(PopupButton.typeYes, delegate(PopupMessage thisPopup) {
			// Yes closes the popup with delayClose and starts the request; No only closes.
			thisPopup.delayClose();
			func();
		}).open();
	}
	
	private void UpdateLockIcon() {
		// protect is treated as a flag: any nonzero value shows the locked sprites.
		this.m_Sprites["KeyIcon"].spriteName   = (this.m_BadgeData.protect != 0) ? "tx_c_lock" : "tx_c_unlock";
		this.m_Sprites["KeyMessage"].spriteName = ((this.m_BadgeData.protect != 0) ? "tx_m_badge_block" : "tx_m_badge_block_no");
		// Resizes the message sprite to match its newly assigned image.
		this.m_Sprites["KeyMessage"].MakePixelPerfect();
	}

	private void SetAction(Action<long> click) {
		// The tap sound plays only when a callback exists. The id comes from m_Param when the tap
		// happens, not when SetAction is called.
		Action action = () => {
			if(click != null) {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				click(m_Param.m_UserBadgeId);
			}
		};
		this.m_Clicks["Frame"].m_Action = action;
	}
}
