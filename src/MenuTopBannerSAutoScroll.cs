/*
 * Counts how many frames the banner panel stays still, and resets the count whenever the panel's
 * local position changes.
 */
using UnityEngine;

public class MenuTopBannerSAutoScroll : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private UIGrid m_Grid;

	[SerializeField]
	private int m_MoveTime = 3;

	private int m_MoveCount;

	private Vector3 m_PrevPanel;

	private int m_StopCount;

	private void Start()
	{
		// Threshold in frames: for example, a target of 60 fps with m_MoveTime 3 gives 180.
		this.m_MoveCount = Application.targetFrameRate * this.m_MoveTime;
		this.ResetCount();
	}

	private void Update()
	{
		if (this.m_PrevPanel == this.m_Panel.transform.localPosition)
		{
			this.m_StopCount++;
			if (this.m_StopCount <= this.m_MoveCount)
			{
				return;
			}
		}
		else
		{
			this.ResetCount();
		}
	}

	private void ResetCount()
	{
		this.m_PrevPanel = this.m_Panel.transform.localPosition;
		this.m_StopCount = 0;
	}
}
