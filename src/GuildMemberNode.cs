/*
 * Fills one row of the guild member list from a server member record: a face icon, the text
 * labels, and up to three action buttons whose handlers depend on the viewer's job and the
 * member's job. Changing a job and removing a member both go through confirmation popups and then
 * a request queued with dataContainer.Cm.setTask. On success, the cached member list is replaced
 * and the reload callback is called. Awake must run before Set, because Set reads label entries
 * from the dictionary Awake builds.
 */
using UnityEngine;
using System.Collections.Generic;


public class GuildMemberNode : MonoBehaviour {
    public const string PrefabPath = "Prefabs/MyPage/Guild/GuildMemberNode";

    /// <summary>
    /// Child labels are collected in Awake, and Set reads them by fixed keys such as "Name". A key
    /// missing from the prefab would throw when indexed.
    /// </summary>
    Dictionary<string, UILabel> m_Labels;

    /// <summary>
    /// A value of 0 shows m_View1, and any other value shows m_View2. Set reapplies the current
    /// value on every call.
    /// </summary>
    public int ViewMode = 0;

    FaceIcon m_FaceIcon = null;

    [SerializeField]
    UISprite m_DoSubMaster;

    [SerializeField]
    List<OnClickCallAction> m_Click = new List<OnClickCallAction>();

    [SerializeField]
    List<ButtonCollider> m_Button = new List<ButtonCollider>();

    [SerializeField]
    LitJson.CalreTo.ClanMemberContainer m_MemberData;

    void Awake()
    {
        m_Labels = MyPageUtility.ListupComponent<UILabel>( gameObject );
    }

    /// <summary>
    /// Called after a job change is confirmed, or after a successful removal, so the owner can
    /// rebuild the list.
    /// </summary>
    System.Action m_Reload;

    [SerializeField]
    Transform m_View1;
    [SerializeField]
    Transform m_View2;

    /// <summary>
    /// my_job is the viewer's job and member_data.job_id is the member's job. The values 0, 1 and 2
    /// pick which buttons are enabled and what each does. The branches below treat 0 as a regular
    /// member.
    /// </summary>
    public void Set(int my_job, LitJson.CalreTo.ClanMemberContainer member_data, System.Action click, System.Action reload)
    {
        // The face icon is created only on the first call. Later calls reuse it and only update
        // its contents.
        if (m_FaceIcon == null) {
            m_FaceIcon = FaceIcon.GetInstance(transform);
            m_FaceIcon.transform.localScale = Vector3.one * 1.3f;
            m_FaceIcon.transform.localPosition = new Vector3(-365f, 3f, 0f);
        }

        m_FaceIcon.Set(member_data.leader_card_id, member_data.elementType, member_data.army_type);
        m_FaceIcon.m_Depth = 3;

        m_Reload = reload;

        m_Labels["Name"].text = member_data.name;
        m_Labels["JobValue"].text = MyPageData.GetClanJobName(member_data.job_id);
        m_Labels["UserRankValue"].text = member_data.rank.ToString();
        m_Labels["CombatPowerValue"].text = member_data.total_battle_param.ToString();
        m_Labels["GuildRankValue"].text = member_data.cont_order.ToString();
        m_Labels["GuildPointValue"].text = member_data.cont_point.ToString();
        m_Labels["LastLoginValue"].text = SummonUtil.GetLastTime(member_data.time_ago);
        m_Labels["WorkingDaysValue"].text = member_data.joined_date.ToString()+ "日";
        m_Labels["DonationValue"].text = member_data.total_equip_point.ToString();
        m_Labels["TotalGuildPointValue"].text = member_data.total_clan_point.ToString();

        ChangeView(ViewMode);
        // By default the three click handlers only play the tap sound. The role checks below
        // overwrite them where an action is allowed.
        m_Click[0].m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        };
        m_Click[1].m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        };
        m_Click[2].m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        };
        // Asks for confirmation and then sends the job change. func starts as null so that the
        // lambda assigned to it can pass itself to PopupError.GetHandler, which lets an error
        // retry the same request.
        var change_job = new System.Action<int>((int job) => {
            // 確認ボタンを押してとぶ
            var builder = new PopupMessage.Builder();
            builder.setText("[ff0000]" + member_data.name + "[000000]を\n[ff0000]" + MyPageData.GetClanJobName(job) + "[000000]に\n任命しますか？")
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes, (PopupMessage ret) => {
                    System.Action func = null;
                    // Uses delayClose rather than close, so the confirmation popup is not closed
                    // immediately while the request runs.
                    ret.delayClose();
                    func = () => {
                        WaitIcon.Go();
                        // メンバーの役職を変える処理
                        dataContainer.Cm.setTask(
                            dataContainer.Con.UpdateClanMemberJob(member_data.user_id.ToString(), job,
                                (CalreTo.SummonRoad.UpdateClanMemberJobResponse res) => {
                                    WaitIcon.Stop();
                                    dataContainer.Cm.finish();
                                    Debug.Log("UpdateClanMemberJob Complete.\n");
                                    // On a nonzero result code only the failure popup is shown.
                                    // The cached list is left alone and no reload happens.
                                    if (res.Rescode != 0) {
                                        new PopupMessage.Builder()
                                            .setText("通信に失敗しました。")
                                            .addButton(PopupButton.typeOk, null)
                                            .open();
                                        return;
                                    }
                                    // The cache is replaced only when the response carries a list.
                                    // The success popup appears either way.
                                    if (res.MemberList != null) {
                                        dataContainer.SetClanMemberList(res.MemberList.ToArray());
                                    }

                                    var builder2 = new PopupMessage.Builder();
                                    builder2.setTitle("完了").setText("[ff0000]" + MyPageData.GetClanJobName(job) + "[000000]に\n任命しました。")
                                        .addButton(PopupButton.typeClose, (ret2) => {
                                            ret2.close();
                                            // The reload runs only when the completion popup is
                                            // closed. Unlike RemoveMember, there is no null check
                                            // here.
                                            m_Reload();
                                        })
                                        .open();
                                },
                                PopupError.GetHandler(func),
                                () => {
                                },
                                WaitIcon.Progress
                            )
                        );
                    };
                    func();
                })
                .open();
        });

        // All buttons start disabled, so any job combination not matched below leaves the row with
        // no actions.
        SetButtonEnable(false, false, false);

        // 権限関係で表示を変える
        if (my_job == 1) {
            // 応援幹部だったら
            if (member_data.job_id == 0) {
                // 一般メンバーだったら
                SetButtonEnable(false, false, true);
                m_MemberData = member_data;
                m_Click[2].m_Action = RemoveMemberSequence;
            }
        }
        else if (my_job == 2) {
            // ギルドマスターだったら
            if (member_data.job_id == 0) {
                // 一般メンバーだったら
                SetButtonEnable(true, true, true);
                m_Click[0].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    change_job(2);
                };
                m_Click[1].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    change_job(1);
                };
                m_MemberData = member_data;
                m_Click[2].m_Action = RemoveMemberSequence;
            }
            else if (member_data.job_id == 1) {
                SetButtonEnable(true, true, true);
                m_Click[0].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    change_job(2);
                };
                m_Click[1].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    change_job(0);
                };
                m_MemberData = member_data;
                m_Click[2].m_Action = RemoveMemberSequence;
            }
        }

        // サブマスターだったら
        if (member_data.job_id == 1) {
            m_DoSubMaster.spriteName = "tx_g_member_btn_dismissal";
        }
        else {
            m_DoSubMaster.spriteName = "tx_g_member_btn_appoin";
        }

        // The caller's click action is attached to the face icon, not to the row.
        m_FaceIcon.Click = click;
    }

    /// <summary>
    /// Each logical button drives two ButtonCollider entries: indices 0/3, 1/4 and 2/5. The
    /// serialized list must therefore hold at least six entries.
    /// </summary>
    void SetButtonEnable(bool master_button, bool sub_button, bool remove_button)
    {
        m_Button[0].Set(master_button);
        m_Button[3].Set(master_button);
        m_Button[1].Set(sub_button);
        m_Button[4].Set(sub_button);
        m_Button[2].Set(remove_button);
        m_Button[5].Set(remove_button);
    }

    /// <summary>
    /// Removal needs two Yes answers in a row before the request is sent.
    /// </summary>
    void RemoveMemberSequence()
    {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        RemoveMemberCheckWindow1();
    }

    void RemoveMemberCheckWindow1()
    {
        string text = m_MemberData.name + "をギルドから除名しますか？";

        var builder = new PopupMessage.Builder();
        builder.setText(text)
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes,
                (PopupMessage x) => {
                    // The next step starts before this popup closes. Choosing No in either window
                    // ends the flow without a request.
                    RemoveMemberCheckWindow2();
                    x.close();
                }
            )
            .open();
    }

    void RemoveMemberCheckWindow2()
    {
        string text = "本当によろしいですか？";

        var builder = new PopupMessage.Builder();
        builder.setText(text)
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes,
                (PopupMessage x) => {
                    RemoveMember();
                    x.close();
                }
            )
            .open();
    }

    /// <summary>
    /// remove_type is always sent as 1. On a connection error, the handler from
    /// PopupError.GetHandler can call RemoveMember again with the same stored member.
    /// </summary>
    void RemoveMember()
    {
        WaitIcon.Go();
        dataContainer.Cm.setTask(
            dataContainer.Con.RemoveClanMember(
                member_data_id	: m_MemberData.user_id.ToString(),
                remove_type		: 1,
                onComplete		: (CalreTo.SummonRoad.RemoveClanMemberResponse removeClanMemberRes) => {
                    Debug.Log("RemoveClanMember Complete.\n");
                    dataContainer.Cm.finish();
                    WaitIcon.Stop();
                    // The generic failure text stays for any nonzero code other than 530, 531 and
                    // 541. Each of those three shows its own message.
                    string ret_text = "通信に失敗しました。";
                    if(removeClanMemberRes.Rescode == 0) {
                        if(removeClanMemberRes.MemberList!=null) {
                            dataContainer.SetClanMemberList(removeClanMemberRes.MemberList.ToArray());
                        }
                        ret_text = m_MemberData.name + "を除名しました。";
                        // The reload runs only on success, and before the result popup opens.
                        if (m_Reload != null) {
                            m_Reload();
                        }
                    } else if(removeClanMemberRes.Rescode == 530) {
                        ret_text = "ギルドバトル開催中は脱退させる事ができません。";
                    } else if (removeClanMemberRes.Rescode == 531) {
                        ret_text = "ギルドバトルイベント開催中は脱退させる事ができません。";
                    } else if (removeClanMemberRes.Rescode == 541) {
                        ret_text = "討伐イベント開催中は脱退させることができません。";					
					}

					var builder = new PopupMessage.Builder();
					builder.setText( ret_text )
						.addButton( PopupButton.typeOk, null )
						.open();
				},
				onError			:PopupError.GetHandler( RemoveMember ),
				onCancel		:()  => {
				},
				progress		:WaitIcon.Progress
			) );
	}

	/// <summary>
	/// Stores the mode so that a later Set call reapplies it.
	/// </summary>
	public void ChangeView(int view_mode)
	{
		ViewMode = view_mode;

		m_View1.gameObject.SetActive(ViewMode==0);
		m_View2.gameObject.SetActive(ViewMode!=0);
	}
}
