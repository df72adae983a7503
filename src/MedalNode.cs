/*
 * Builds name-keyed maps of child sprites, labels and click handlers in Awake, so Set works only
 * after Awake has run. Set moves every child sprite onto the given atlas, sets the frame sprite
 * and medal count, and wires the one-pull and ten-pull buttons. Each button switches to its "_ng"
 * sprite when the medal count is below its cost.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MedalNode : MonoBehaviour {
	public const string PrefabPath = "Prefabs/MyPage/Loto/MedalNode";

	Dictionary<string, UISprite> m_Sprites;
	Dictionary<string, UILabel> m_Labels;
	Dictionary<string, OnClickCallAction> m_Clicks;

	void Awake() {
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
	}

	public void Set(string frame_name, int medal_value=0, UIAtlas medal_atlas=null	//フレーム画像の修正
									, Action summon1=null, Action summon10=null	//ボタンがおされたときのアクション
									, int cost1=0, int cost10=0	//ボタンを押せるかどうか
								) {
		
		// Every child sprite gets the atlas, including the button sprites, and the null default
		// passes null to each of them.
		foreach (UISprite sp in m_Sprites.Values) {
			sp.atlas = medal_atlas;
		}

		if (m_Sprites.ContainsKey("MainFrame")) {
			m_Sprites["MainFrame"].spriteName = frame_name;
		}
		if (m_Labels.ContainsKey("MedalValue")) {
			m_Labels["MedalValue"].text = medal_value.ToString();
		}
		if (m_Clicks.ContainsKey("Summon1")) {
			m_Clicks["Summon1"].m_Action = summon1;
		}
		if (m_Clicks.ContainsKey("Summon10")) {
			m_Clicks["Summon10"].m_Action = summon10;
		}
		// These lookups expect sprites named Summon1 and Summon10. For example, 5 medals with
		// costs 1 and 10 leave Summon1 normal and switch Summon10 to its ng sprite.
		if (medal_value < cost1) {
			m_Sprites["Summon1"].spriteName = "tx_g_gacya_btn_medal01_ng";
		} else {
			m_Sprites["Summon1"].spriteName = "tx_g_gacya_btn_medal01";
		}
		if (medal_value < cost10) {
			m_Sprites["Summon10"].spriteName = "tx_g_gacya_btn_medal02_ng";
		} else {
			m_Sprites["Summon10"].spriteName = "tx_g_gacya_btn_medal02";
		}
	}
}
