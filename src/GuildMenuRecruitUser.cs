/*
 * Shows a scrolling list of clan join applicants with a fixed pool of at most eight reused rows.
 * GetRecruitUserList fetches the applicants into a shared array and a local list, and the menu
 * does not finish initializing until that response arrives. Begin fills the row pool, NodeReset
 * hides every row and sizes the scroll widget to the list, and Update then maps each visible data
 * index to a free row every frame. Accept and Reject ask for confirmation, send the answer and
 * refetch the list on success.
 */
using System;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.SummonRoad;
using UnityEngine;

public class GuildMenuRecruitUser : MenuBaseSingleton<GuildMenuRecruitUser>
{
	private const int ViewNodeNumMax = 8;
    private const int NodeHeight = 146;

    [SerializeField]
	private JoinHopeNode m_Prefab;

    [SerializeField]
	private UIPanel m_Panel;

    [SerializeField]
	private UIWidget m_Widget;

    [SerializeField]
    private GameObject objectOFF;


	/// <summary>
	/// Pooled rows; each index i pairs with m_UseNodeIndex[i].
	/// </summary>
	private List<JoinHopeNode> m_Nodes = new List<JoinHopeNode>();	//  各ノード

    private List<ClanRecruitUserListContainer> m_LocalClanRecruitUserList = new List<ClanRecruitUserListContainer>();

	/// <summary>
	/// Data index shown by each row, or -1 when the row is free; its length must equal
	/// m_Nodes.Count.
	/// </summary>
	private int[] m_UseNodeIndex;	//  ノードに対応付けたデータインデックス情報

	private bool m_IsGetRecruitUserList = false;

    private bool m_PopupWindowOpen = false;


    public static GuildMenuRecruitUser GetInstance()
	{
		return MenuBaseSingleton<GuildMenuRecruitUser>.GetInstance("Prefabs/MyPage/Guild/ClanAnswerToRecruitUserMenu");
	}

	override public MenuManagerBase Manager
	{
		get { return GuildMenu.GetInstance(); }
	}

	protected override void Awake()
	{
		base.Awake();
		// Stays hidden until Begin activates it.
		gameObject.SetActive(false);
	}

	private void GetRecruitUserList()
	{
		// Lowering the flag first makes IsInitializeEnd wait for this response.
		m_IsGetRecruitUserList = false;
		m_LocalClanRecruitUserList.Clear();

		// Declared before assignment so the lambda can pass itself to PopupError.GetHandler.
		Action recruit_user = null;

		recruit_user = () => 
		{
			WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.GetRecruitUserList(
                getRecruitUserListRes =>
				{
					Debug.Log("GetRecruitUserList Complete.\n");

                    if (getRecruitUserListRes.UserList != null) 
					{
                        // Kept in the shared container, and also copied into the local list that
                        // the rows index.
                        dataContainer.ClanRecruitUserList = getRecruitUserListRes.UserList.ToArray();
                        m_LocalClanRecruitUserList.AddRange(dataContainer.ClanRecruitUserList);
					}

					// Before Begin has built the rows, m_UseNodeIndex is null, so the reset is
					// skipped and Begin does it instead.
					if (m_UseNodeIndex != null && m_UseNodeIndex.Length == m_Nodes.Count)
					{
						NodeReset();
					}

                    dataContainer.Cm.finish();
					WaitIcon.Stop();
					// Raised last, after the list and rows are updated.
					m_IsGetRecruitUserList = true;
				},
                PopupError.GetHandler(recruit_user),
                () => { },
                WaitIcon.Progress
                ));
		};

		recruit_user();
	}

	public override void Initialize()
	{
		GetRecruitUserList();
	}

	override public bool IsInitializeEnd()
	{
		// Initialization is held open until the applicant list has arrived.
		if (m_IsGetRecruitUserList == false) return false;

		return base.IsInitializeEnd();
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Recruit);
        BackGroundManager.SetBG(BackGroundManager.BGType.MYPAGE_GUILD);

		MenuStatusBar.GetInstance().SetReturnBar(() =>
		{
			MyPageTransControl.Instance.Back();
		});

		// Creates only the missing rows, so a second Begin without End reuses the existing eight.
		for(int i=m_Nodes.Count; i<ViewNodeNumMax; i++)
		{
			JoinHopeNode node = Instantiate(m_Prefab) as JoinHopeNode;
			node.transform.parent = m_Panel.transform;
			node.transform.localScale = Vector3.one;
			m_Nodes.Add(node);
		}

		// A fresh array is all zeros, which would mark data index 0 as shown in every slot, so
		// NodeReset must follow to set -1.
		m_UseNodeIndex = new int[m_Nodes.Count];

		NodeReset();
	}

	private void NodeReset()
	{
		for(int i=0; i<m_UseNodeIndex.Length; i++)
		{
			m_Nodes[i].gameObject.SetActive(false);
			m_UseNodeIndex[i] = -1;
		}

		// Example: 3 applicants give a height of 438, and an empty list gives 0.
		m_Widget.height = NodeHeight * m_LocalClanRecruitUserList.Count;

		// With height 438, posY is 219 - 73 = 146 and the widget sits at y = -146.
		float posY = (m_Widget.height / 2) - 73;
		m_Widget.transform.localPosition = new Vector3(0.0f, -posY, 0.0f);
	}

	public override void Terminate()
	{
        // Frees the rows but keeps them and the list, unlike End.
        NodeReset();
	}

	public override void End()
	{
		for(int i=0; i<m_Nodes.Count; i++)
		{
			// The rows are destroyed, so the next Begin instantiates a full set again.
			Destroy(m_Nodes[i].gameObject);
		}
		m_Nodes.Clear();

        m_LocalClanRecruitUserList.Clear();
		gameObject.SetActive(false);
	}

	private int GetFreeNodeIndex()
	{
		for(int i=0; i<m_UseNodeIndex.Length; i++)
		{
			if(m_UseNodeIndex[i] == -1)
			{
				return i;
			}
		}
		return -1;
	}

	private int GetViewTopNodeIndex()
	{
        // An empty list returns -1, and UpdateNodeActive then leaves the rows as NodeReset set
        // them.
        if (m_LocalClanRecruitUserList.Count == 0) return -1;

		// Example: a panel y of 600 gives 308, so the top index is 308 / 146 = 2; negative values
		// clamp to index 0.
		int viewTop = (int)m_Panel.transform.localPosition.y - 292;
		if(viewTop < 0) viewTop = 0;

		int topIndex = viewTop / NodeHeight;
		return topIndex;
	}

	private bool IsViewDataIndex(int data_index)
	{
		for(int i=0; i<m_UseNodeIndex.Length; i++)
		{
			if(m_UseNodeIndex[i] == data_index)
			{
				return true;
			}
		}
		return false;
	}

	private void UpdateNodeActive()
	{
		int topIndex = GetViewTopNodeIndex();
		if(topIndex == -1)
		{
			return;
		}

        int all = m_LocalClanRecruitUserList.Count;
		// The visible span is min(8, count) rows.
		int max = ViewNodeNumMax > all ? all : ViewNodeNumMax;

		for(int i=0; i<m_UseNodeIndex.Length; i++)
		{
			// With top 2 and 20 applicants the rows for 2..9 stay; free slots (-1) also fail this
			// test and are hidden again.
			if(m_UseNodeIndex[i] < topIndex || m_UseNodeIndex[i] > topIndex + max - 1)
			{
				m_UseNodeIndex[i] = -1;
				m_Nodes[i].gameObject.SetActive(false);
			}
		}
		
		// Tries data indexes top..top+7; SetNode ignores those past the end, already shown or
		// without a free row.
		for(int i=0; i<m_UseNodeIndex.Length; i++)
		{
			int index = topIndex + i;
			SetNode(index);
		}
	}

	private void SetNode(int data_index)
	{
		//  リストデータの最大数
        if (data_index >= m_LocalClanRecruitUserList.Count)
		{
			return;
		}
		
		bool view_data = IsViewDataIndex(data_index);
		//  すでに表示中
		if(view_data)
		{
			return;
		}

		int node_index = GetFreeNodeIndex();
		//  空きノードがない
		if(node_index == -1)
		{
			return;
		}

        ClanRecruitUserListContainer container = m_LocalClanRecruitUserList[data_index];

        // Each row's closure captures its own container; tf is the Accept or Reject code sent to
        // the server.
        Action<int> answer = (tf) =>
		{ 
            string str = string.Empty;
			if(tf == (int)ConstValue.Recruit.Accept)
			{
				str  = container.name + "\nの加入申請を承認します。";
			}
			else
			{
				str  = container.name + "\nの加入申請を拒否します。";
			}
			
            Action reqest = null;  
            reqest = () => 
            {
                WaitIcon.Go(0.8f);
            	dataContainer.Cm.setTask(dataContainer.Con.AnswerRecruit(container.user_id.ToString(), tf,
            			answerRecruitRes =>
						{
							Debug.Log("AnswerRecruit Complete.\n");

							Debug.Log("Rescode : " + answerRecruitRes.Rescode + "\n");

            				dataContainer.Cm.finish();
							WaitIcon.Stop();

							if(answerRecruitRes.Rescode == (int)ApiEventResponse.EventResultStatus.Success) 
							{
								// After a successful answer, the applicant is dropped from the
								// local list and NodeReset frees every row, so Update rebuilds the
								// rows from scratch. GetRecruitUserList clears the list again,
								// refills it when its own response arrives and resets the rows to
								// the new size.
								m_LocalClanRecruitUserList.Remove(container);
								GetRecruitUserList();
                                NodeReset();
							}
							else
							{
								// A failed answer leaves the list and rows unchanged.
								PopupError.Open();
							}
						},
                        PopupError.GetHandler(reqest),
                        () => { },
                        WaitIcon.Progress
            	));
            };

			//  同意確認
			PopupMessage.Builder message = new PopupMessage.Builder();
            message.setText(str)
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, (PopupMessage x) => 
				{
					reqest();
					x.close();
				})
				.open();
		};

		Action view = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // Opens the applicant's profile by user id.
            MyPageTransControl.Instance.Trans("OtherProfileMenuID", container.user_id);
		};
		
		m_UseNodeIndex[node_index] = data_index;
		m_Nodes[node_index].gameObject.SetActive(true);
		// Row y is -146 × data index, e.g. index 3 sits at -438.
		m_Nodes[node_index].transform.localPosition = new Vector3(0.0f, -(NodeHeight * data_index), 0.0f);	//  位置
		m_Nodes[node_index].Set(container, () =>
		{
            answer((int)ConstValue.Recruit.Accept);
		}, () =>
		{
            answer((int)ConstValue.Recruit.Reject);
		}, view);
	}

    private void PopupCheck()
    {
        // Refreshes the flag from the live popup count before Prev reads it.
        if (RoughlyCheck_IsAlertWindowOpen() == false)
        {
            m_PopupWindowOpen = false;
        }
        else
        {
            m_PopupWindowOpen = true;
        }
    }


    /// <summary>
    /// ポップアップウィンドウが表示されているか総当たりでチェック
    /// </summary>
    /// <returns>ポップアップウィンドウが開かれていた場合 => true</returns>
    private bool RoughlyCheck_IsAlertWindowOpen()
    {
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }


	/// <summary>
	/// Goes back and reports the input as handled only when no popup is open; otherwise returns
	/// false.
	/// </summary>
	public override bool Prev()
	{
        PopupCheck();
        if (m_PopupWindowOpen == false)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();
            return true;
        }
        
		return false;
	}

	void Update()
	{
        UpdateNodeActive();

        // The empty marker follows the shared array, not the local list.
        if (dataContainer.ClanRecruitUserList == null || dataContainer.ClanRecruitUserList.Length == 0)
        {
            objectOFF.SetActive(true);
        }
        else
        {
            objectOFF.SetActive(false);
        }
	}

}
