/*
 * Shows one card with its badge slots: the face icon, the name, final HP/ATK/DEF and five badge
 * frames. Awake indexes child widgets by name, and Set fills them. For each slot the card can
 * equip, Set shows the equipped badge and wires a click that stores the card id and slot index in
 * MyPageData's static selection fields before calling the caller's badge callback. Slots beyond
 * the usable count get another frame sprite and no action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;

public class BadgeUserNode : MonoBehaviour {

	private FaceIcon m_FaceIcon;

	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, OnClickCallAction> m_Click;

	/// <summary>
	/// Holds the card from the latest Set; the face and slot closures read it when tapped.
	/// </summary>
	public UserDetailCardContainer m_CardData;

	private void Awake() {
		this.m_Labels  = MyPageUtility.ListupComponent<UILabel  >(this.gameObject, false);
		this.m_Sprites = MyPageUtility.ListupComponent<UISprite >(this.gameObject, false);
		this.m_Click   = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
	}

	public static BadgeUserNode GetInstance(Transform parent) {
		BadgeUserNode prefab = Resources.Load<BadgeUserNode>("Prefabs/MyPage/Other/BadgeUserNode");
		BadgeUserNode newObj = Instantiate<BadgeUserNode>(prefab, Vector3.zero, Quaternion.identity);
		if(parent != null) newObj.transform.SetParent(parent, false);
		return newObj;
	}

	public void Set(UserDetailCardContainer card_data, Action<long> face_click = null, Action<long> badge_click = null) {
		this.m_CardData = card_data;

		// 表情アイコン.
		if(this.m_FaceIcon == null) {
			this.m_FaceIcon = FaceIcon.GetInstance(this.transform);
			// Created once and reused by later Set calls, at a fixed local offset.
			this.m_FaceIcon.transform.localPosition = new Vector3(-321.0f, -2.0f, 0.0f);
		}
		this.m_FaceIcon.Set(card_data);
		// Without face_click, whatever Click the icon already had is left in place.
		if(face_click != null) this.m_FaceIcon.Click = () => face_click(this.m_CardData.user_card_id);

		this.m_Labels["NameValue"].text  = card_data.card_name;
		this.m_Labels["HPValue"].text    = card_data.last_hp.ToString();
		this.m_Labels["AtkValue"].text   = card_data.last_atk.ToString();
		this.m_Labels["DefValue"].text   = card_data.last_def.ToString();

		// Usable slot count derived from rarity and awake. Slot i is usable when i is below it, so
		// a result of 3 enables slots 0, 1 and 2.
		int rarity = MyPageData.GetEquipBadgeNum(card_data.rarity, card_data.awake);
		// Same order as the frame and image names; each entry picks the icon variant for its
		// position.
		int[] rarityList = { card_data.badge_pos0_rarity, card_data.badge_pos1_rarity, card_data.badge_pos2_rarity, card_data.badge_pos3_rarity, card_data.badge_pos4_rarity };

		string[] frameImageList = { "Badge1Frame", "Badge2Frame", "Badge3Frame", "Badge4Frame", "Badge5Frame" };
		string[] badgeImageList = { "Badge1Image", "Badge2Image", "Badge3Image", "Badge4Image", "Badge5Image" };

		

		// Fixed at five to match the three five-entry arrays.
		for(int i = 0; i < 5; ++i) {
			UISprite            frameObj      = this.m_Sprites[frameImageList[i]];
			UISprite            badgeObj      = this.m_Sprites[badgeImageList[i]];
            // Looked up by the frame name, so each frame object carries both the sprite and the
            // click handler.
            OnClickCallAction   clickObj      = this.m_Click[  frameImageList[i]];
			int badgeId;
			string badgeImageName;

			if(i < rarity) {
				frameObj.spriteName = "tx_m_badge_btn_f1";
				badgeId = dataContainer.GetEquipBadgeID(card_data, i);
				// -1 marks a usable but empty slot: the image is hidden, yet the slot still gets
				// its click.
				if(badgeId != -1) {
                    badgeObj.enabled = true;
					badgeImageName = MyPageData.GetBadgeIconName(badgeId, rarityList[i]);
					badgeObj.spriteName = badgeImageName;
					badgeObj.MakePixelPerfect();
				}else{
                    badgeObj.enabled = false;
				}

				// Copies i so each closure keeps its own slot index instead of sharing the loop
				// variable.
				int index = i;
			
				clickObj.m_Action = () => {
					MyPageData.m_SelectBadgeEquipCardId = this.m_CardData.user_card_id;
					MyPageData.m_SelectBadgeIndex       = index;
					if(badge_click != null) badge_click(this.m_CardData.user_card_id);
				};
				
				this.SetButtonAnim(clickObj, true);
			}else{
				clickObj.m_Action = null;
				badgeObj.enabled = false;
				frameObj.spriteName = "tx_m_badge_btn_f2";
				this.SetButtonAnim(clickObj, false);
			}
		}
    }
    
    private void SetButtonAnim(OnClickCallAction click, bool amim_on)
	{
		// When amim_on is true, adds a UIButtonScale if the frame has none and applies hover,
		// press and duration values from MyPageData. When it is false, the component is not
		// touched.
		UIButtonScale button = click.gameObject.GetComponent<UIButtonScale>();
		if(amim_on) {
			if(button == null) { button = click.gameObject.AddComponent<UIButtonScale>(); }
			if(button != null) {
				button.enabled  = true;
				button.hover    = MyPageData.m_ScaleHover;
				button.pressed  = MyPageData.m_ScalePressedReduction_S_2;
				button.duration = MyPageData.m_ScaleDuration;
			}
		}
	}
}
