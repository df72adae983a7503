/*
 * Shows three rarity rows, each with a star count and a percentage label, plus a scrolling
 * description. The defaults are 5, 4 and 3 stars at 1.5, 10.0 and 88.5 percent. The builder
 * collects the values, and open loads the prefab and hands them to internal_open, which fills the
 * labels and star sprites before appear.
 */
using UnityEngine;
using CalreTo.SummonRoad;
using System.Collections.Generic;
/// <summary>
/// OneButtonのpopup
/// </summary>
public class PopupPercentage : PopupStackable
{
	public class Builder
	{
		public int[] rarity = { 5, 4, 3 };//いくつのスターにするか
		public float[] prob = { 1.5f, 10.0f, 88.5f };//確率
		public string sentence = "確率の説明を載せるよ";//説明文
			
		/// <summary>
		/// Writes into this builder's own default array instead of replacing it.
		/// </summary>
		public Builder SetRarelity(int rarity1, int rarity2, int rarity3)
	    {
			rarity[0] = rarity1;
			rarity[1] = rarity2;
			rarity[2] = rarity3;
		    return this;
	    }
		/// <summary>
		/// The given array replaces the default. internal_open reads indexes 0 to 2, so it needs at
		/// least three entries; the same holds for SetProb's array.
		/// </summary>
		public Builder SetRarelity(int[] rarelity_)
	    {
			rarity = rarelity_;
		    return this;
	    }
	    public Builder SetProb(float prob1, float prob2, float prob3)
	    {
			prob[0] = prob1;
			prob[1] = prob2;
			prob[2] = prob3;
		    return this;
	    }
		public Builder SetProb(float[] prob_)
		{
			prob = prob_;
			return this;
		}
		public Builder SetSentence(string _sentence)
		{
			sentence = _sentence;
			return this;
		}
		/// <summary>
		/// 表示
		/// </summary>
		/// <returns>PopupPercentage</returns>
		public PopupPercentage open() { var popup = load<PopupPercentage>("Prefabs/Frontmost/PopupPercentage"); popup.internal_open(this); return popup; }
	}

	[SerializeField]
	OnClickCallAction m_Close;
	[SerializeField]
	ScrollSentence m_ScrollSentence;

	[SerializeField]
	UILabel m_Label_prob_1;
	[SerializeField]
	UILabel m_Label_prob_2;
	[SerializeField]
	UILabel m_Label_prob_3;
		
		
	Dictionary<string, UISprite> m_Sprites;
    
	private const int StarCount = 6;//レアリティの総数
	private const int RarityCount = 3;//レアリティの総数
	void UpdateLabel()
	{
	}


	void internal_open(Builder builder)
	{
		m_Close.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			close();
		};
        
		//ずっと生成すると重いのでGetComponentでとってくる
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
		for (int i = 0; i < RarityCount; ++i)
		{
			SetStarIcon(builder.rarity[i], i);
		}
		m_Label_prob_1.text = builder.prob[0].ToString() + "%";
		m_Label_prob_2.text = builder.prob[1].ToString() + "%";
		m_Label_prob_3.text = builder.prob[2].ToString() + "%";

		//説明文
		m_ScrollSentence.SetSentenceLabel(builder.sentence);

		appear(null);
	}

	private void SetStarIcon(int rarity, int num)
	{
		for (int i = 0; i < StarCount; ++i)
		{
			// Row num and star i map to names such as Star1_1 to Star1_6 for the first row. With
			// rarity 5, the first five are shown and the sixth is hidden. A name missing from
			// m_Sprites throws from the dictionary indexer.
			string spriteName = "Star" + (num + 1).ToString() + "_" + (i + 1).ToString();
			UISprite sprite = m_Sprites[spriteName];
			if (i < rarity)
			{
				sprite.gameObject.SetActive(true);
			}
			else
			{
				sprite.gameObject.SetActive(false);
			}
		}
	}
}
