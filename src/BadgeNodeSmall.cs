/*
 * Fills a small badge row from a badge record. The first call creates a face icon under
 * m_ScalePivot, and later calls reuse that same instance. Each call looks up the owning card and
 * badge records in dataContainer, shows the badge's name, power, rarity and icon, and binds the
 * click action.
 */
using UnityEngine;
using LitJson.CalreTo;
using System;

/// <summary>
/// バッヂノード
/// </summary>
public class BadgeNodeSmall : MonoBehaviour {

	// フェイスアイコンの管理用
	private FaceIcon m_FaceIcon = null;
	[SerializeField] private Transform m_ScalePivot;

	/*
	 * 表示用
	 */

	// バッヂの名前
	[SerializeField] private UILabel	m_BadgeName;
	// 能力値
	[SerializeField] private UILabel	m_Magic;
	// レア度
	[SerializeField] private UILabel	m_Quarity;
	// アイコン
	[SerializeField] private UISprite	m_BadgeIcon;

	// クリックコールバック用
	[SerializeField] private OnClickCallAction m_Click;

	/// <summary>
	/// バッヂの表示
	/// </summary>
	public void Set(UserBadgeContainer badge, Action click = null) {
		// フェイスアイコン作成
		if(m_FaceIcon == null)
		{
			// This block runs only while m_FaceIcon is null, so each node keeps one icon across
			// all Set calls; scale and position are set once here.
			m_FaceIcon = GameObject.Instantiate(Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon")) as FaceIcon;
			m_FaceIcon.transform.parent = m_ScalePivot;
			m_FaceIcon.transform.localScale = Vector3.one;
			m_FaceIcon.transform.localPosition = new Vector3(146, -2, 0);
		}

		// カード情報の設定
		UserDetailCardContainer usercard = dataContainer.getUserCardContainer(badge.user_card_id);
		// If no card exists for badge.user_card_id, the icon is set from the fixed arguments -1,
		// 0, 0 instead of from card data.
		if (usercard == null) {
			m_FaceIcon.Set(-1, 0, 0);
		} else {
			m_FaceIcon.Set(usercard);
		}

		// Only the name comes from the record looked up by user_badge_id; power, rarity and icon
		// come from the badge passed in.
		UserBadgeContainer user_badge = dataContainer.getUserBadge(badge.user_badge_id);
		m_BadgeName.text = user_badge.badge_name;

		m_Magic.text = badge.power.ToString();
		m_Quarity.text = MyPageData.GetBadgeRarityName(badge.rarity);

		m_BadgeIcon.spriteName = MyPageData.GetBadgeIconName(badge.badge_id, (int)badge.rarity);
		m_BadgeIcon.MakePixelPerfect();

		// This replaces any earlier action, and the default null argument clears it.
		m_Click.m_Action = click;
	}
}
