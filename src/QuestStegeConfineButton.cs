/*
 * Holds an inspector-set stage number, quest menu and target menu, with no behaviour.
 */
using UnityEngine;
using LitJson.CalreTo;

public class QuestStegeConfineButton : MonoBehaviour
{
	[SerializeField]
	private int m_StageNo;
	[SerializeField]
	private QuestMenu m_QuestMenu;
	[SerializeField]
	private MenuBase m_Target;
}
