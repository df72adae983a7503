/*
 * Shows a friend request popup built from a Hashtable. A weak reference holds the loaded popup, so
 * Open reuses it while it is alive, and Close closes it and drops the reference. _Open needs a
 * "user_info" entry and fills the face icon, name and rank from it. It then binds optional yes and
 * no actions, each of which closes the popup, and shows it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using LitJson.CalreTo;
using CalreTo;
using CalreTo.SummonRoad;

public class FriendRequestWindow : PopupStackable
{
	/// <summary>
	/// The weak reference does not keep the window alive; once it is collected, Open loads the
	/// prefab again.
	/// </summary>
	private static System.WeakReference m_Instance = new System.WeakReference (null);
	[SerializeField]
	private List<OnClickCallAction> m_Button = null;
	[SerializeField]
	private UILabel m_Title;
	[SerializeField]
	private UILabel m_MainText;
	[SerializeField]
	private UILabel m_NameText;
	[SerializeField]
	private UILabel m_RankText;
	private FaceIcon m_FaceIcon = null;
	
	public static void Open(Hashtable hash = null)
	{
		var ins = m_Instance.Target as FriendRequestWindow;
		if (ins == null) {
			ins = PopupBase.load<FriendRequestWindow>("Prefabs/Frontmost/FriendRequestWindow");
			m_Instance.Target = ins;
		}
		
		ins._Open(hash);
	}
	
	public static void Close()
	{
		var ins = m_Instance.Target as FriendRequestWindow;
		if (ins != null) {
			ins.close ();

			m_Instance.Target = null;
		}
	}
	
	void _Open(Hashtable hash)
	{
		// A null hash or a missing "user_info" key returns with the window still hidden. A key
		// holding null still goes on to bind the buttons and show the window.
		if (hash == null) { return; }
		if(hash.ContainsKey ("user_info"))
		{
			UserProfileContainer userinfo = (UserProfileContainer)hash["user_info"];
			if(userinfo != null)
			{
				// The face icon is created once and reused on later opens.
				if(m_FaceIcon == null)
				{
					m_FaceIcon = (FaceIcon)Instantiate(Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon"));
					m_FaceIcon.transform.parent = m_AppearHandler.transform;
					m_FaceIcon.transform.localScale = Vector3.one;
					m_FaceIcon.transform.localPosition = new Vector3(-140, 40, 0);
				}
				m_FaceIcon.m_Depth = 2;
				m_FaceIcon.Set(userinfo.leader_card_id, userinfo.leader_card_element_type, userinfo.leader_card_army_type);
				m_NameText.text = userinfo.name;
				m_RankText.text = "ランク "+userinfo.rank.ToString();
			}
		}else{
			return;
		}

		// If a key is absent, that button keeps whatever action an earlier open bound.
		if(hash.ContainsKey ("yes_btn_act"))
		{
			System.Action yes_btn = (System.Action)hash["yes_btn_act"];
			m_Button[0].m_Action = () => {
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
				if (yes_btn != null)
				{
					yes_btn();
				}
				this.close();
			};
		}
		
		if(hash.ContainsKey ("no_btn_act"))
		{
			System.Action no_btn = (System.Action)hash["no_btn_act"];
			m_Button[1].m_Action = () => {
				CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
				if (no_btn != null)
				{
					no_btn();
				}
				this.close();
			};
		}

		this.gameObject.SetActive (true);
		appear (null);
	}

	void Awake ()
	{
		this.gameObject.SetActive(false);
	}

	void EscapeKeyAction()
	{
		if (Application.platform != RuntimePlatform.Android &&
			Application.platform != RuntimePlatform.WindowsEditor &&
			Application.platform != RuntimePlatform.OSXEditor) { return; }
		if (WaitIcon.IsMoving()) { return; }
		if (!Input.GetKeyUp(KeyCode.Escape)) { return; }
		// Escape acts like pressing the no button, but only once that button has an action bound.
		if(m_Button[1] != null && m_Button[1].m_Action != null){m_Button[1].m_Action();}
	}
	
	void Update()
	{
		EscapeKeyAction ();
	}
	
	public override void close()
	{
		base.close ();
	}
}
