/*
 * Shows a master card's face icon, names, base HP, attack and defense, and rarity stars. The icon
 * is cloned on the first Set and reused afterwards, and the label list needs at least five
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProductNode : MonoBehaviour {

	public const string PrefabPath			= "Prefabs/MyPage/Loto/ProductNode";

	[SerializeField] private FaceIcon  	                m_Prefab		= null;
	private                  FaceIcon						      m_FaceIcon		  = null;
	[SerializeField] private List<UILabel>	            m_Labels		    = new List<UILabel>();
	[SerializeField] private List<UISprite>				      m_Stars			    = new List<UISprite>();

	/// <summary>
	/// ガチャ結果設定
	/// </summary>
	/// <param name="gacha_data">抽選結果情報</param>
	public void Set(LitJson.CalreTo.MasterCardContainer gacha_data) {
		
		// A null card returns early and leaves the previous display as it was.
		if(gacha_data == null) return;

		if(m_FaceIcon == null) {
			m_FaceIcon								 = (FaceIcon)FaceIcon.Instantiate(m_Prefab);
			m_FaceIcon.transform.parent              = transform;
			m_FaceIcon.transform.localScale          = Vector2.one;
			// The face icon is placed at (-350, 0) under this node.
			m_FaceIcon.transform.localPosition       = new Vector3(-350f, 0 , 0);
		}
		m_FaceIcon.Set( gacha_data.card_id, gacha_data.elementType, gacha_data.army_type );
		m_Labels[0].text = gacha_data.name_f;
		m_Labels[1].text = gacha_data.card_name;
		m_Labels[2].text = gacha_data.base_hp.ToString();
		m_Labels[3].text = gacha_data.base_attack.ToString();
		m_Labels[4].text = gacha_data.base_defense.ToString();


		// Star i is shown when i is at most rarity, so rarity 1 lights two stars.
		for(var i = 0; i < m_Stars.Count; i++) {
			if(i < gacha_data.rarity + 1) m_Stars[i].gameObject.SetActive(true);
			else m_Stars[i].gameObject.SetActive(false);
		}
	}
}
