/*
 * Shows and edits the current guild's settings screen. Initialize fetches the guild record into
 * dataContainer.ClanBase and sets the flag that IsInitializeEnd polls. Begin then fills the name,
 * policy, approval and schedule displays from that record and installs click handlers on m_Clicks.
 * The caller's job_id in the member list decides whether those handlers edit or only view. Each
 * edit sends a server request, retried through PopupError, before updating ClanBase and the
 * labels. End hides the object, and Prev navigates back only while no popup is open.
 */
using UnityEngine;
using System.Collections.Generic;
using CalreTo.SummonRoad;

public class GuildMenuSetting : MenuBaseSingleton<GuildMenuSetting> {

	/// <summary>
	/// Set true only when the GetClanBase response arrives; IsInitializeEnd reports it, so the menu
	/// waits for ClanBase to be loaded before Begin reads it.
	/// </summary>
	private bool m_IsGetClanBase;

	/// <summary>
	/// Inspector lists are used by position: Begin and the Change methods index m_Sprites 0–1,
	/// m_ButtonCol 0–3, m_Clicks 0–6 and m_Labels 0–2, so the serialized lists need at least that
	/// many entries in that order; m_Icons may have any length, one per schedule slot.
	/// </summary>
	[SerializeField] private List<UISprite> m_Sprites = new List<UISprite>();
	[SerializeField] private List<OnClickCallAction> m_Clicks = new List<OnClickCallAction>();
	[SerializeField] private List<ButtonCollider> m_ButtonCol = new List<ButtonCollider>();
	[SerializeField] private List<UILabel> m_Labels = new List<UILabel>();
	[SerializeField] private List<UISprite> m_Icons = new List<UISprite>();

	/// <summary>
	/// Size of the read-only text popups; InputWindowHeight also sets the 300-character limit of
	/// the editable profile and memo inputs.
	/// </summary>
	private const int InputWindowWidth = 750;
	private const int InputWindowHeight = 300;

	public static GuildMenuSetting GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Guild/GuildSettingMenu");
	}

	public override MenuManagerBase Manager
	{
		get
		{
			return GuildMenu.GetInstance();
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// Starts hidden; Begin activates the object.
		gameObject.SetActive(false);
	}


	public override void Initialize ()
	{
		m_IsGetClanBase = false;

		// The delegate is declared as null first so the lambda can refer to itself and pass itself
		// to PopupError.GetHandler as the retry action.
		System.Action get_clan_base = null;
		get_clan_base = () => {
			WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask (dataContainer.Con.GetClanBase (
					(GetClanBaseRes) => {
						// Only the first clan of the response is kept, so the response must hold
						// at least one; indexing an empty array throws.
						dataContainer.ClanBase = GetClanBaseRes.ClanBase.ToArray()[0];
						Debug.Log("GetClanBase Complete.\n");
						dataContainer.Cm.finish();
						WaitIcon.Stop();

						m_IsGetClanBase = true;
					},
					PopupError.GetHandler(get_clan_base),
					() => {return;},
					WaitIcon.Progress
				)
			);
		};
		get_clan_base();
	}

	public override bool IsInitializeEnd ()
	{
		if (!m_IsGetClanBase) {
			return false;
		}
		return true;
	}

	public override void Begin ()
	{
		gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.GuildSetting);

		BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE_GUILD);

		 {
			m_Labels[0].text = dataContainer.ClanBase.name;
			ChangePlan(dataContainer.ClanBase.plan);

			// job_id stays 0 when the member list is null or the current user is not in it, and 0
			// leaves editing disabled.
			int job_id = 0;
			if (dataContainer.ClanMemberList != null) {
				for (int i = 0; i < dataContainer.ClanMemberList.Length; i++) {
					if (dataContainer.UserID == dataContainer.ClanMemberList[i].user_id) {
						job_id = dataContainer.ClanMemberList[i].job_id;
						break;
					}
				}
			}

			// Only job ids 1 and 2 enable editing; any other value gets the alternate sprites,
			// hidden edit colliders and read-only popups. The click closures below capture this
			// value, so it holds until the next Begin reassigns them.
			bool is_mod_permit = false;
			if (job_id == 2 || job_id == 1) {
				is_mod_permit = true;
			}

			if (is_mod_permit) {
				//! ギルド名
				m_Sprites[0].spriteName = "tx_g_setting1_btn_change";

				//! 説明
				//! MEMO
				m_Sprites[1].spriteName = "tx_g_setting1_btn_change";
			}
			else {
				//! ギルド名
				m_Sprites[0].spriteName = "tx_g_setting1_btn_change2";

				//! 説明
				//! MEMO
				m_Sprites[1].spriteName = "tx_g_setting1_btn_change2";
			}

			//! ギルド名
			//! 説明
			//! 方針
			//! MEMO
			if (is_mod_permit) {
				//! ギルド名
				m_ButtonCol[0].gameObject.SetActive(true);

				//! 説明
				//! MEMO
				m_ButtonCol[1].gameObject.SetActive(true);

				//! 方針
				m_ButtonCol[2].gameObject.SetActive(true);

				//! ギルドスケジュール
				m_ButtonCol[3].gameObject.SetActive(true);
			}
			else {
				//! ギルド名
				m_ButtonCol[0].gameObject.SetActive(false);

				//! 説明
				//! MEMO
				m_ButtonCol[1].gameObject.SetActive(false);

				//! 方針
				m_ButtonCol[2].gameObject.SetActive(false);

				//! ギルドスケジュール
				m_ButtonCol[3].gameObject.SetActive(false);
			}

			//! ギルド加入承認
			ChangeAddLimit(dataContainer.ClanBase.add_limit);

			//! ギルドスケジュール
			ChangeSchedule();

			//! ギルド名
			m_Clicks[0].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// The decide button stays enabled only while the typed name differs from the
				// current one and is not blank after trimming, so input of only spaces disables
				// it. A confirmation popup then asks once more before the request is sent.
				PopupNameChange.Builder pn = new PopupNameChange.Builder();
				pn.setTitle("ギルド名変更")
					.setText(dataContainer.ClanBase.name)
					.addButton(PopupButton.typeCancel, null)
					.addButton(PopupButton.typeDecide, (x) => {
					PopupMessage.Builder pm =new PopupMessage.Builder();
					pm.setText("[ff0000]" + x.text + "\n[000000]このギルド名で本当によろしいですか？\n※ギルド名は何回でも変更可能です。")
						.addButton(PopupButton.typeNo, null)
						.addButton(PopupButton.typeYes, (x2) => {
						// Both the input and the confirmation popup are closed before the request,
						// but x.text is still read later when the response arrives.
						x.delayClose();
						x2.delayClose();

						dataContainer.SendMessage = x.text;

						System.Action func = null;
						func = () => {
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask (dataContainer.Con.UpdateClanName (x.text, 
								(UpdateClanNameResponse res) => {
									WaitIcon.Stop();
									dataContainer.Cm.finish();
									Debug.Log("UpdateClanName Complete.\n");

									PopupMessage.Builder msg_pm = new PopupMessage.Builder();
									// Rescode 0 commits the new name to ClanBase and the label;
									// any other code keeps the old name and reports that the text
									// holds a disallowed word.
									if (res.Rescode == 0) {
										dataContainer.ClanBase.name = x.text;
										m_Labels[0].text = x.text;
										msg_pm.setTitle("完了");
										msg_pm.setText("[000000]ギルド名を\n[ff0000]" + x.text + "\n[000000]に変更しました。");
									}
									else {
										msg_pm.setTitle("エラー");
										msg_pm.setText("[000000]不正なワードが含まれています。");
									}
									msg_pm.open();
								}, 
								PopupError.GetHandler(func),
								() => {return;},
								WaitIcon.Progress
								)
							);
						};
						func();
					}).open();
				})
					.setOnChange ((x) => {
					x.setButtonEnabled (PopupButton.typeDecide, (x.text != dataContainer.ClanBase.name && 0 < x.text.Trim().Length));
				}).open();
			};

			//! 説明
			m_Clicks[1].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				if (is_mod_permit) {
					// Editors get an editable input; everyone else gets a read-only view of the
					// same profile.
					PopupInput.Builder pi = new PopupInput.Builder();
					pi.setTitle("説明入力")
						.setText(dataContainer.ClanBase.profile)
						.setCharacterLimit(InputWindowHeight)
						.setOnReturnKey(UIInput.OnReturnKey.NewLine)
						.setFontSize(21)
						.setTextSize(632, 156)
						.addButton (PopupButton.typeCancel, null)
						.addButton (PopupButton.typeDecide, (x) => {
						x.delayClose();

						// The local profile is overwritten before the request is sent. A retry
						// therefore resends the same text, and the change check below compares
						// against the new value even if the request fails.
						dataContainer.ClanBase.profile = x.text;
						System.Action func = null;
						func = () => {
							WaitIcon.Go(0.8f);
								dataContainer.Cm.setTask (dataContainer.Con.UpdateClanProfile (dataContainer.ClanBase.profile, 
									(UpdateClanProfileResponse res) => {
										WaitIcon.Stop();
										dataContainer.Cm.finish();
										Debug.Log("UpdateClanProfile Complete.\n");
										PopupMessage.Builder pm = new PopupMessage.Builder();
										pm.setText("説明を変更しました。").open();
									},
									PopupError.GetHandler(func),
									() => {return;},
									WaitIcon.Progress
								)
							);
						};
						func();
					}).setOnChange ((x) => {
						// Decide is enabled only when the text differs from the stored profile.
						x.setButtonEnabled (PopupButton.typeDecide, (dataContainer.ClanBase.profile != x.text));
					}).open();
				}
				else {
					PopupInputReadonly.Builder pi = new PopupInputReadonly.Builder();
					pi.setTitle("説明")
						.setText(dataContainer.ClanBase.profile)
						.setTextSize(InputWindowWidth, InputWindowHeight)
						.open();
				}
			};

			//! 方針
			m_Clicks[2].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				GuildPolicyWindow.Open(
					(int policy) => {

						// Nothing is sent when the chosen policy equals the current one.
						if (dataContainer.ClanBase.plan != policy) {
							System.Action update_clan_plan = null;
							update_clan_plan = () => {
								// Assigned inside the retry action, so ClanBase.plan changes
								// before the server answers, while ClanTop.plan and the label
								// follow only on success.
								dataContainer.ClanBase.plan = policy;
								
								WaitIcon.Go(0.8f);
								dataContainer.Cm.setTask (dataContainer.Con.UpdateClanPlan (policy, 
									(UpdateClanPlanResponse updateClanPlanRes) => {
										dataContainer.Cm.finish();
										WaitIcon.Stop();
										
										dataContainer.ClanTop.plan = policy;
										ChangePlan(policy); 
										
										PopupMessage.Builder msg = new PopupMessage.Builder();
										msg.setText("ギルド方針を変更しました。").addButton(PopupButton.typeOk, null).open();
									},
									PopupError.GetHandler(update_clan_plan),
									() => {return;},
									WaitIcon.Progress
								)
							);
							};
							update_clan_plan();
						}

					});
			};

			//! ギルドメモ
			m_Clicks[3].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				if (is_mod_permit) {
					PopupInput.Builder pi = new PopupInput.Builder();
					pi.setTitle("ギルドメモ")
						.setText(dataContainer.ClanBase.memo)
						.setCharacterLimit(InputWindowHeight)
						.setOnReturnKey(UIInput.OnReturnKey.NewLine)
						.setTextSize(InputWindowWidth, InputWindowHeight)
						.addButton(PopupButton.typeCancel, null).addButton(PopupButton.typeDecide, (x) => {
						x.delayClose();

						// As with the profile, the memo is stored locally before the request, so a
						// retry resends it unchanged.
						dataContainer.ClanBase.memo = x.text;

						System.Action func = null;
						func = () => {
							WaitIcon.Go(0.8f);
								dataContainer.Cm.setTask (dataContainer.Con.UpdateClanMemo (dataContainer.ClanBase.memo, 
									(UpdateClanMemoResponse res) => {
										WaitIcon.Stop();
										dataContainer.Cm.finish();
										PopupMessage.Builder popup = new PopupMessage.Builder();
										popup.setText("MEMOを変更しました。").open();
									},
									PopupError.GetHandler(func),
									() => {return;},
									WaitIcon.Progress
								)
							);
						};
						func();
					}).setOnChange ((x) => {
						x.setButtonEnabled (PopupButton.typeDecide, dataContainer.ClanBase.memo != x.text);
					}).open();
				}
				else {
					PopupInputReadonly.Builder pi = new PopupInputReadonly.Builder();
					pi.setTitle("ギルドメモ")
						.setText(dataContainer.ClanBase.memo)
						.setTextSize(InputWindowWidth, InputWindowHeight)
						.open();
				}
			};

			//! ギルドスケジュール
			m_Clicks[4].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// Non-editors open the calendar in View mode. The callback re-reads
				// ClanBase.schedule into the icons whenever the window invokes it.
				GuildCalendarWindow.Mode mode = GuildCalendarWindow.Mode.View;
				if (is_mod_permit) {
					mode = GuildCalendarWindow.Mode.Change;
				}

				GuildCalendarWindow.Open(
					() => {
						ChangeSchedule();
					},
					mode
				);
			};

			//! ギルド加入承認
			m_Clicks[5].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// Toggles between 0 and 1, and any nonzero value becomes 0. The flip happens once
				// per tap, outside the retry action, so a retry resends the same value instead of
				// flipping it back.
				if (dataContainer.ClanBase.add_limit == 0) {
					dataContainer.ClanBase.add_limit = 1;
				}
				else {
					dataContainer.ClanBase.add_limit = 0;
				}

				System.Action update_clan_add_limit = null;
				update_clan_add_limit = () => {
					WaitIcon.Go(0.8f);
					dataContainer.Cm.setTask (dataContainer.Con.UpdateClanAddLimit (dataContainer.ClanBase.add_limit, 
						(UpdateClanAddLimitResponse updateClanAddLimitRes) => {
							dataContainer.Cm.finish();
							WaitIcon.Stop();

							ChangeAddLimit(dataContainer.ClanBase.add_limit);

							PopupMessage.Builder msg = new PopupMessage.Builder();
							msg.setText("承認設定を変更しました。").addButton(PopupButton.typeOk, null).open();
						},
						PopupError.GetHandler(update_clan_add_limit),
						() => {return;},
						WaitIcon.Progress
						)
					);
				};
				update_clan_add_limit();
			};

			//! 脱退
			m_Clicks[6].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// remove_yes carries the force flag sent to RemoveClanMember. The first attempt
				// sends 0, and only the rescode 532 confirmation resends with 1.
				System.Action<int> remove_yes = null;
				remove_yes = (int force_flag) => {
					System.Action remove = null;
					remove = () => {
						WaitIcon.Go(0.8f);
						dataContainer.Cm.setTask (dataContainer.Con.RemoveClanMember (dataContainer.UserID.ToString(), force_flag,
							(RemoveClanMemberResponse removeClanMemberRes) => {
								Debug.Log("RemoveClanMember Complete.\n");

								Debug.Log("Rescode = " + removeClanMemberRes.Rescode.ToString());

								dataContainer.Cm.finish();
								WaitIcon.Stop();

								// Rescode 532 returns early with a warning that guild battle
								// rewards are not yet distributed; choosing Yes repeats the
								// request with force flag 1.
								if (removeClanMemberRes.Rescode == 532) {
									string text = "[000000]まだギルバトイベントの報酬が配布されていません。[-]\n[FF0000]報酬が配布される前にギルドの移動を行いますと、[-]\n[FF0000]現ギルドの報酬は配布されません。[-]\n[000000]本当に脱退してもよろしいでしょうか？[-]";
									PopupMessage.Builder popup = new PopupMessage.Builder();
									popup.setText(text).addButton(PopupButton.typeYes, (x) => {
										remove_yes(1);
										x.close();
									}).addButton(PopupButton.typeNo, null).open();

									return;
								}

								// Fallback message for any code other than 0, 530 or 531, and only
								// code 0 sets the ok action.
								string text2 = "通信に失敗しました。";
								System.Action ok = null;

								if (removeClanMemberRes.Rescode == 0) {
									// On success the user's guild fields are cleared locally
									// (clan_id -1, empty name, not master). The cached guild data
									// is dropped and the member list is taken from the response.
									dataContainer.UserBase.clan_id = -1;
									dataContainer.UserBase.clan_name = string.Empty;
									dataContainer.UserBase.is_clan_master = 0;
									dataContainer.ClanBase = null;
									dataContainer.ClanTop = null;

									dataContainer.SetClanMemberList(removeClanMemberRes.MemberList.ToArray());

									text2 = "ギルドから脱退しました。";
									ok = () => {
										// Returns to the guild top only after the user confirms
										// the success message.
										MyPageTransControl.Instance.Trans("GuildTopMenu", null);
									};
								}
								else if (removeClanMemberRes.Rescode == 530) {
									text2 = "ギルドバトル開催中は脱退できません。";
								}
								else if (removeClanMemberRes.Rescode == 531) {
									text2 = "ギルドバトルイベント開催中は脱退できません。";
								}

								PopupMessage.Builder msg_popup = new PopupMessage.Builder();
								msg_popup.setText(text2).addButton(PopupButton.typeOk, (x) => {
									if (ok != null) {
										ok();
									}
									x.close();
								}).open();
							},
							PopupError.GetHandler(remove),
							() => {return;},
							WaitIcon.Progress
							)
						);
					};
					remove();
				};


				PopupMessage.Builder pm = new PopupMessage.Builder();
				pm.setText("脱退します。\n本当によろしいでしょうか？").addButton(PopupButton.typeNo, null).addButton(PopupButton.typeYes, (x) => {
					remove_yes(0);
					x.close();
				}).open();
			};
		}

		// The status bar's return button goes back through MyPageTransControl.
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			MyPageTransControl.Instance.Back();
		});
	}

	public override void End()
	{
		base.End();
		gameObject.SetActive(false);
	}

	private void ChangePlan(int plan)
	{
		// Plans 0–2 map to the three policy labels; any other value leaves the label unchanged.
		switch(plan)
		{
		case 0: m_Labels[1].text = "まったり"; break;
		case 1: m_Labels[1].text = "こつこつ"; break;
		case 2: m_Labels[1].text = "がっつり"; break;
		}
	}

	private void ChangeAddLimit(int add_limit)
	{
		// 0 shows automatic approval; any other value shows manual approval.
		if (add_limit == 0) {
			m_Labels[2].text = "自動承認";
		}
		else {
			m_Labels[2].text = "手動承認";
		}
	}

	private void ChangeSchedule() {
		Debug.Log("ChangeSchedule");

		for (int i = 0; i < m_Icons.Count; i++) {
			// Each icon tests its own 3-bit group of schedule. Icon 0 masks 7 (bits 0–2), icon 1
			// masks 56 (bits 3–5) and icon 2 masks 448. Any set bit in the group shows the ok
			// sprite, so schedule 8 marks only icon 1.
			int check_num = 7 << (i * 3);
			if ((dataContainer.ClanBase.schedule & check_num) != 0) {
				m_Icons[i].spriteName = "tx_g_setting1_calendar_ok";
			}
			else {
				m_Icons[i].spriteName = "tx_g_setting1_calendar_ng";
			}
		}
	}


	private bool PopupCheck()
	{
		// True while at least one popup is open.
		if (0 < PopupBase.PopupBaseTotal())
		{
			return true;
		}

		return false;
	}

	public override bool Prev ()
	{
		// Goes back and returns true only when no popup is open; otherwise it returns false and
		// leaves the input to the popup.
		if (!PopupCheck())
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

			MyPageTransControl.Instance.Back();
			return true;
		}

		return false;
	}
}
