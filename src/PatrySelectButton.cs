/*
 * Page indicator: each frame it shows tx_c_page1 while the center-on-child scroll has m_Target
 * centered, and tx_c_page2 otherwise.
 */
using UnityEngine;

public class PatrySelectButton : MonoBehaviour
{
    [SerializeField]
    private UICenterOnChild m_CenterOnChild = null;
    [SerializeField]
    private GameObject m_Target = null;
    [SerializeField]
    private UISprite m_Sprite = null;

    void Update()
    {
        if(m_CenterOnChild.centeredObject == m_Target)
        {
            m_Sprite.spriteName = "tx_c_page1";
        }
        else
        {
            m_Sprite.spriteName = "tx_c_page2";
        }
    }
}
