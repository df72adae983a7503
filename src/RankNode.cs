/*
 * Shows one ranking row: a name, a point text, an optional card face icon and a tappable frame
 * that reports the row's user id. GetInstance clones the prefab, Awake indexes child labels and
 * click handlers by name, and Set fills them in, so one node can be refilled by calling Set again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankNode : MonoBehaviour
{
	public class Param
	{
		public string m_Name;

		public string m_Point;

		public int m_CardId;

		public int m_RankId;

		public int m_UserId;

		public int m_ClanId;

		/// <summary>
		/// Every id starts at -1, and Set treats a card id of -1 as having no face icon.
		/// </summary>
		public Param()
		{
			this.m_Name = string.Empty;
			this.m_Point = string.Empty;
			this.m_CardId = -1;
			this.m_RankId = -1;
			this.m_UserId = -1;
			this.m_ClanId = -1;
		}
	}

	private FaceIcon m_FaceIcon;

	private Dictionary<string, UILabel> m_Labels;

	private Dictionary<string, OnClickCallAction> m_Clicks;

	private RankNode.Param m_Param;

	private void Awake()
	{
		this.m_Labels = MyPageUtility.ListupComponent<UILabel>(base.gameObject, false);
		this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(base.gameObject, false);
	}

	public static RankNode GetInstance(Transform parent)
	{
		RankNode original = Resources.Load<RankNode>("Prefabs/MyPage/Guild/RankNode");
		RankNode rankNode = UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity) as RankNode;
		if (parent != null)
		{
			rankNode.transform.SetParent(parent, false);
		}
		return rankNode;
	}

	public void Set(RankNode.Param param, Action<long> click = null)
	{
		this.m_Param = param;
		this.m_Labels["Name"].text = this.m_Param.m_Name;
		this.m_Labels["Point"].text = this.m_Param.m_Point;
		// The face icon is created on the first Set only and reused afterwards, so repeated calls
		// never stack icons.
		if (this.m_FaceIcon == null)
		{
			this.m_FaceIcon = FaceIcon.GetInstance(base.transform);
			this.m_FaceIcon.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		if (this.m_Param.m_CardId == -1)
		{
			this.m_FaceIcon.gameObject.SetActive(false);
		}
		else
		{
			// A card id with no container found also hides the icon rather than leaving an earlier
			// card visible.
			LitJson.CalreTo.UserDetailCardContainer userCardContainer = dataContainer.getUserCardContainer(this.m_Param.m_CardId);
			if (userCardContainer != null)
			{
				this.m_FaceIcon.gameObject.SetActive(true);
				this.m_FaceIcon.m_Depth = 2;
				this.m_FaceIcon.Set(userCardContainer);
				this.m_FaceIcon.SetCollider(false);
			}
			else
			{
				this.m_FaceIcon.gameObject.SetActive(false);
			}
		}
		this.SetAction(click);
	}

	private void SetAction(Action<long> click)
	{
		// The user id is read from m_Param at tap time, so a later Set retargets this handler;
		// with a null callback a tap does nothing, not even the sound.
		Action action = delegate
		{
			if (click != null)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				click((long)this.m_Param.m_UserId);
			}
		};
		this.m_Clicks["Frame"].m_Action = action;
	}
}
