/*
 * Every frame, tints the button yellow while the linked menu's own GameObject is active, and white
 * otherwise.
 */
using UnityEngine;

public class PartyMenuButtonColor : MonoBehaviour {

	[SerializeField]
	private UISprite m_Button;
	[SerializeField]
	private MenuBase m_Linkage;
	// Update is called once per frame
	void Update () {
		if(m_Linkage.gameObject.activeSelf)
		{
			m_Button.color = Color.yellow;
		}else{
			m_Button.color = Color.white;
		}
	}
}
