/*
 * Fills one facility entry from a ClanEquipContainer and installs a tap action. It sets the level,
 * bonus value, experience still needed and crystal sprite, centres the bonus row, and switches the
 * level label at lv_max. The tap action either refuses at max level or opens GuildFacilityWindow
 * with act.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using CalreTo;

public class FacilityNode : MonoBehaviour
{
	public void Set(LitJson.CalreTo.ClanEquipContainer property, System.Action<int> act)
	{
		// レベル表記
		m_AtlasNumber[0].m_Value = property.lv;

		// 数値
		if (property.equip_id == 0 || property.equip_id == 1)	// 装備ＩＤ：強さアップ
		{
			// Equip IDs 0 and 1 show the value truncated to int on m_AtlasNumber[1]. Other IDs use
			// m_AtlasNumberf, and the same split decides width and placement below.
			m_AtlasNumber[1].m_Value = (int)property.value;
		}
		else
		{
			m_AtlasNumberf.m_Value = property.value;
		}

		// 必要経験値
		m_AtlasNumber[2].m_Value = property.next_exp - property.exp;


		// 文字列の配置解決
		int length = 0;

		// 数値
		if (property.equip_id == 0 || property.equip_id == 1)   // 装備ＩＤ：強さアップ
		{
			length += m_AtlasNumber[1].Width;
		}
		else
		{
			length += m_AtlasNumberf.Width;
		}

		// 固有名詞
		length += m_ParamName.width;

		// 記号
		length += m_Plus.width;

		// 記号
		if(m_Percent != null)
		{
			length += m_Percent.width;
		}

		// The row of name, plus, number and optional percent is centred on x 0 at y 23. Example:
		// widths 60, 10, 30 and 12 give length 112 and start -56, which places the pieces at -56,
		// 4, 14 and 44.
		float pos = -(length / 2);

		// 固有名詞
		m_ParamName.transform.localPosition = new Vector3(pos, 23f, 0f);
		pos += m_ParamName.width;

		// 加算記号
		m_Plus.transform.localPosition = new Vector3(pos, 23f, 0f);
		pos += m_Plus.width;

		// 数値
		if (property.equip_id == 0 || property.equip_id == 1)   // 装備ＩＤ：強さアップ
		{
			m_AtlasNumber[1].transform.localPosition = new Vector3(pos, 23f, 0f);
			pos += m_AtlasNumber[1].Width;
		}
		else
		{
			m_AtlasNumberf.transform.localPosition = new Vector3(pos, 23f, 0f);
			pos += m_AtlasNumberf.Width;
		}

		// 記号
		if (m_Percent != null)
		{
			m_Percent.transform.localPosition = new Vector3(pos, 23f, 0f);
		}

		// 結晶
		m_CrystalImage.spriteName = MyPageData.GetCrystalSpriteName(property.equip_id, property.image_id);
		m_CrystalImage.MakePixelPerfect();
		
		if (property.lv >= property.lv_max)
		{
			m_LvMes.spriteName = "tx_g_invest_label1";
			m_AtlasNumber[2].gameObject.SetActive(false);
		}
		else
		{
			m_LvMes.spriteName = "tx_g_invest_label0";
			m_AtlasNumber[2].gameObject.SetActive(true);
		}

		m_LvMes.MakePixelPerfect();

		// クリックアクション登録
		m_Click.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// Each Set replaces m_Action, so a tap checks the property and act from the latest
			// call. At max level only an OK message appears.
			if (property.lv >= property.lv_max)
			{
				string text = "レベルが最大のため、\nこれ以上の供給はできません。";

				new PopupMessage.Builder()
					.setText(text)
					.addButton(PopupButton.typeOk, null)
					.open();
			}
			else
			{
				GuildFacilityWindow.Open(act);
			}
		};
	}

	[SerializeField]
	private AtlasNumberf m_AtlasNumberf;

	[SerializeField]
	private OnClickCallAction m_Click;

	[SerializeField]
	private List<AtlasNumber> m_AtlasNumber = new List<AtlasNumber>();

	[SerializeField]
	private UISprite m_CrystalImage;

	[SerializeField]
	private UISprite m_ParamName;

	[SerializeField]
	private UISprite m_Plus;

	/// <summary>+の後の数値のアスキー文字表記</summary>
	[SerializeField]
	private UISprite m_Percent;

	[SerializeField]
	private UISprite m_LvMes;
}
