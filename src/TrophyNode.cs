/*
 * Fills one trophy row from a trophy record with title, progress numbers, reward text, a progress
 * gauge, a complete mark and a frame style. The tap action is enabled only when the reward can be
 * claimed.
 */
using UnityEngine;
using System;

public class TrophyNode : MonoBehaviour
{
	[SerializeField]
	UILabel MyTitleLabel;
	[SerializeField]
	UILabel MyInfoLabel;
	[SerializeField]
	AtlasNumber MyNowAtlasNumber;
	[SerializeField]
	AtlasNumber MyMaxAtlasNumber;
	[SerializeField]
	UISprite MyGaugeSprite;
	[SerializeField]
	UISprite MyCompleteSprite;
	[SerializeField]
	UISprite MyFrameSprite;
	[SerializeField]
	Transform m_NumPivot;

	[SerializeField]
	OnClickCallAction		m_Click;

	/// <summary>
	/// Progress is capped at norm for the gauge. Value 30 of norm 60 gives a rate of 0.5 and a
	/// width of 332, raised to minWidth if smaller. A value of 0 hides the gauge.
	/// </summary>
	public void Set(LitJson.CalreTo.UserTrophyContainer trophy, Action click)
	{
		gameObject.SetActive(true);
		MyTitleLabel.text = trophy.name;
		MyNowAtlasNumber.m_Value = trophy.value;
		MyMaxAtlasNumber.m_Value = trophy.norm;
		MyPresentItem.Set(trophy);

		MyInfoLabel.text = "報酬：" + trophy.reward_name + "x" + trophy.amount.ToString();

		int nowValue = trophy.value;
		if (nowValue > trophy.norm)
		{
			nowValue = trophy.norm;
		}
		if (nowValue == 0)
		{
			MyGaugeSprite.gameObject.SetActive(false);
		}
		else
		{
			MyGaugeSprite.gameObject.SetActive(true);
			float rate = (float)nowValue / (float)trophy.norm;
			int width = (int)(665f * rate);
			if(width < MyGaugeSprite.minWidth)
			{
				width = MyGaugeSprite.minWidth;
			}
			MyGaugeSprite.width = width;
		}

		ButtonCollider bt = m_Click.gameObject.GetComponent<ButtonCollider>();
		// Claimable means the reward is not yet received and progress has reached norm. Only then
		// does a tap run click.
		if (trophy.is_get_reward == 0 && nowValue >= trophy.norm)
		{
			m_Click.m_Action = click;
			if (bt != null)
			{
				bt.Set(true);
			}
		}
		else
		{
			m_Click.m_Action = null;
			if (bt != null)
			{
				bt.Set(false);
			}
		}

		// A received or reached trophy shows the complete mark instead of the numbers.
		if (trophy.is_get_reward == 1 || nowValue >= trophy.norm)
		{
			m_NumPivot.gameObject.SetActive(false);
			MyCompleteSprite.gameObject.SetActive(true);
			if (bt != null)
			{
				bt.Set(true);
			}
		}
		else
		{
			m_NumPivot.gameObject.SetActive(true);
			MyCompleteSprite.gameObject.SetActive(false);
		}

		// An is_special value of 1 selects the alternate frame sprite.
		if (trophy.is_special == 1)
		{
			MyFrameSprite.spriteName = "tx_c_m_sendframe2";
		}
		else
		{
			MyFrameSprite.spriteName = "tx_c_m_sendframe1";
		}
	}

	[SerializeField]
	PresentItemFrameBase_v2 MyPresentItem;
}
