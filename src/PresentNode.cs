/*
 * Builds one present-list row from a prefab and fills its labels, item frame and receive button
 * from a present record. Labels are looked up by name in dictionaries that Awake fills, so Set
 * relies on Awake having run, which Unity does when an active object is instantiated. The receive
 * deadline is shown as days and hours, hours and minutes, or minutes alone, and turns red when
 * less than a day remains.
 */
using System;
using UnityEngine;

public class PresentNode : MonoBehaviour
{
	[SerializeField]
	private PresentItemFrameBase_v2 MyPresentItem;

	[SerializeField]
	private OnClickCallAction m_GetButton;

	private ItemIcon m_ItemIcon;

	private System.Collections.Generic.Dictionary<string, UISprite> m_Sprites;

	private System.Collections.Generic.Dictionary<string, UILabel> m_Labels;

	public static PresentNode GetInstance(Transform parent = null)
	{
		PresentNode original = Resources.Load<PresentNode>("Prefabs/MyPage/Home/PresentNode");
		PresentNode presentNode = UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity) as PresentNode;
		if (parent != null)
		{
			// With worldPositionStays false, the prefab keeps its local position, rotation and
			// scale under the new parent.
			presentNode.transform.SetParent(parent, false);
		}
		return presentNode;
	}

	public void Set(LitJson.CalreTo.PresentContainer param, System.Action click)
	{
		this.m_Labels["ItemTitle"].text = param.name;
		this.m_Labels["Subject"].text = param.message_text;
		// time_ago is scaled by 1000 before formatting, so 60 becomes 60000.
		long second = param.time_ago * 1000L;
		this.m_Labels["TimeStamp"].text = SummonUtil.GetLastTime(second);
		// contents_type 2 has no deadline, so the label shows the no-limit text in the normal
		// colours.
		if (param.contents_type == 2)
		{
			this.m_Labels["LimitValue"].effectColor = new UnityEngine.Color32(103, 82, 55, 255);
			this.m_Labels["LimitValue"].color = Color.white;
			this.m_Labels["LimitValue"].text = "なし";
		}
		else
		{
			this.SetLimitLabel(param.limit_time);
		}
		this.MyPresentItem.Set(param);
		this.m_GetButton.m_Action = click;
	}

	private void SetLimitLabel(long second)
	{
		// The seconds are cast to int, so the value must fit in that range. For example, 90061
		// seconds is 1 day, 1 hour and 1 minute and shows days and hours; 3700 shows 1 hour and 1
		// minute; 59 shows 0 minutes.
		TimeSpan timeSpan = new TimeSpan(0,0,(int)second);
		string text = "受取期限：あと";
		if (timeSpan.Days > 0)
		{
			text = text + timeSpan.Days.ToString() + "日";
			text = text + timeSpan.Hours.ToString() + "時間";
		}
		else if (timeSpan.Hours > 0)
		{
			text = text + timeSpan.Hours.ToString() + "時間";
			text = text + timeSpan.Minutes.ToString() + "分";
		}
		else
		{
			text = text + timeSpan.Minutes.ToString() + "分";
		}
		this.m_Labels["LimitValue"].text = text;
		// Anything under a full day gets red text with a yellow outline.
		if (timeSpan.Days == 0)
		{
			this.m_Labels["LimitValue"].effectColor = new UnityEngine.Color32(255, 240, 0, 255);
			this.m_Labels["LimitValue"].color = new UnityEngine.Color32(255, 0, 0, 255);
		}
		else
		{
			this.m_Labels["LimitValue"].effectColor = new UnityEngine.Color32(103, 82, 55, 255);
			this.m_Labels["LimitValue"].color = Color.white;
		}
	}

	private void Awake()
	{
		this.m_Sprites = MyPageUtility.ListupComponent<UISprite>(base.gameObject, true);
		this.m_Labels = MyPageUtility.ListupComponent<UILabel>(base.gameObject, true);
	}
}
