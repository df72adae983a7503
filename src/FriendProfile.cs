/*
 * Shows another user's profile and the friend, favorite, block, guild, message and unit actions
 * that can be taken on it. Initialize requests the profile for m_UserID and copies the response
 * into the shared dataContainer, and IsInitializeEnd and IsInitializeCancel report how that
 * request ended. Begin then reads dataContainer to fill the labels, leader card, rank and emblem,
 * and binds one action to each m_Click slot. Actions that change a relation write the new flag
 * back into dataContainer and call ButtonLabelUpdate, which recomputes both the enabled states and
 * the captions from those flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson;
using CalreTo.SummonRoad;
using MyPage;

public class FriendProfile : MenuBaseSingleton<FriendProfile>
{
	[SerializeField] private LeaderCardImage m_LeaderCardImage;
	[SerializeField] private AtlasNumber m_Rank;
	/// <summary>
	/// Begin fills indices 0 to 3 with name, clan name, last-seen text and display id, so the list
	/// needs at least four entries.
	/// </summary>
	[SerializeField] private List<UILabel> m_Label = new List<UILabel>();
	[SerializeField] private UILabel m_LabelHitokoto;
	/// <summary>
	/// Captions for the friend, favorite, block and guild buttons, indexed 0 to 3 by
	/// ButtonLabelUpdate.
	/// </summary>
	[SerializeField] private List<UILabel> m_ButtonLabel = new List<UILabel>();
	/// <summary>
	/// Begin assigns slots 0 to 6, so seven entries are required.
	/// </summary>
	[SerializeField] private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
	/// <summary>
	/// Enabled-state switches indexed 0 to 4 by ButtonGray0utUpdate.
	/// </summary>
	[SerializeField] private List<ButtonCollider> m_ButtonCol = new List<ButtonCollider>();
	
	/// <summary>
	/// Set from outside; Begin passes it to the status bar's return button and Prev invokes it
	/// directly.
	/// </summary>
	public System.Action m_ReturnAct;
	
	/// <summary>
	/// Held so the next Begin can destroy the previous emblem icon before loading a new one, which
	/// keeps icons from stacking on repeated opens.
	/// </summary>
	private GameObject m_EmblemObj;
	
	/// <summary>
	/// The value -1 makes Initialize return at once without any request, so neither completion flag
	/// is set.
	/// </summary>
	public long m_UserID = -1L;
	/// <summary>
	/// Becomes true on Rescode 0, or on Rescode 201 only after the popup's OK is tapped.
	/// </summary>
	private bool m_IsGetProfile = false;
	private bool m_IsCancelInitilize = false;
	/// <summary>
	/// Set to 1 in the Rescode 201 path; ButtonGray0utUpdate then disables every button even when
	/// dataContainer.IsBlocked is 0.
	/// </summary>
	private int m_IsIBlocked = 0;
	
	public static FriendProfile GetInstance()
	{
		return MenuBaseSingleton<FriendProfile>.GetInstance("Prefabs/MyPage/Other/FriendProfileMenu");
	}
	
	public override MenuManagerBase Manager {
		get{ return OtherMenu.GetInstance();}
	}
	
	/// <summary>
	/// The menu starts hidden and is shown by Begin.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// All three state flags are reset first so that a second open does not report the previous
	/// request's outcome.
	/// </summary>
	public override void Initialize()
	{
		if(m_UserID == -1L)
			return;
		
		m_IsGetProfile = false;
		m_IsCancelInitilize = false;
		m_IsIBlocked = 0;
		
		// The delegate is declared before it is assigned so that it can hand itself to
		// PopupError.GetHandler, which lets the error popup rerun the same request.
		Action get_profile = null; get_profile = delegate()
		{
			WaitIcon.Go(0.0f);
			dataContainer.Cm.setTask(dataContainer.Con.GetProfile(m_UserID,(GetProfileResponse GetProfileRes)=>{
				Debug.Log("GetProfile Complete.\n");
				
				// The task is finished and the wait icon stopped before the result is inspected,
				// so every branch below runs with the connection released.
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				
				if(GetProfileRes.Rescode == 0)
				{
					m_IsGetProfile = true;
					// Only the first element of the Profile and Clan arrays is used.
					dataContainer.Profile = GetProfileRes.Profile[0];
					dataContainer.ProfileClan = GetProfileRes.Clan[0];
					dataContainer.IsBlocked = GetProfileRes.IsBlocked;
					dataContainer.IsFavorite = GetProfileRes.IsFavorite;
					dataContainer.IsFriend = GetProfileRes.IsFriend;
					dataContainer.IsFriendRequested = GetProfileRes.IsFriendRequested;
					
					m_LabelHitokoto.text = dataContainer.Profile.profile;
				}
				else//ブロック中で開けなかった
				{
					// In this branch dataContainer is filled only when OK is tapped, so
					// IsInitializeEnd stays false while the popup is open.
					if(GetProfileRes.Rescode == 201)
					{
						string infoText;
						infoText = "ブロックされています。";
						
						System.Action ok_click = ()=>
						{
							m_IsGetProfile = true;
							m_IsIBlocked = 1;
							dataContainer.Profile = GetProfileRes.Profile[0];
							dataContainer.ProfileClan = GetProfileRes.Clan[0];
							dataContainer.IsBlocked = GetProfileRes.IsBlocked;
							dataContainer.IsFavorite = GetProfileRes.IsFavorite;
							dataContainer.IsFriend = GetProfileRes.IsFriend;
							dataContainer.IsFriendRequested = GetProfileRes.IsFriendRequested;
							
							m_LabelHitokoto.text = dataContainer.Profile.profile;
						};
						new PopupMessage.Builder()
							.setText( infoText )
							.addButton(PopupButton.typeOk, 
								(PopupMessage x)=>
								{
									ok_click();
									x.close();
								}
							)
							.open();
					}
					//サバエラー
					else
					{
						// Any code other than 0 or 201 sets the cancel flag and leaves
						// dataContainer untouched.
						m_IsCancelInitilize = true;
						string errorText;
						errorText = "エラーが発生しました。";
						new PopupMessage.Builder()
							.setText( errorText )
							.addButton(PopupButton.typeOk, null)
							.open();
					}
				}
			},PopupError.GetHandler(get_profile),()=>{},WaitIcon.Progress));
		};
		
		get_profile();
		
		//結果が返ってくるまでの間の仮のセット.
		m_LabelHitokoto.text = string.Empty;
	}
	
	public override bool IsInitializeEnd()
	{
		return m_IsGetProfile;
	}
	
	public override void InitializeCancel()
	{
		
	}
	
	public override bool IsInitializeCancel()
	{
		return m_IsCancelInitilize;
	}
	
	/// <summary>
	/// A null Profile makes Begin return before the menu is activated.
	/// </summary>
	public override void Begin()
	{
		if(dataContainer.Profile == null)
			return;
		
		gameObject.SetActive(true);
		
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Profile);
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(m_ReturnAct);
		
		m_LeaderCardImage.Reload( Global.GetMImageUrl(dataContainer.Profile.leader_card_id) );
		
		m_Label[0].text = dataContainer.Profile.name;
		
		// Throughout this class a clan_id of -1 is handled as the no-clan case; here it selects
		// the fallback label.
		if(dataContainer.Profile.clan_id != -1L)
			m_Label[1].text = dataContainer.Profile.clan_name;
		else
			m_Label[1].text = "未所属";
		
		m_Label[2].text = SummonUtil.GetLastTime(dataContainer.Profile.time_ago);
		m_Label[3].text = dataContainer.Profile.disp_id.ToString();
		
		m_Rank.m_Value = dataContainer.Profile.rank;
		
		// Called before the click actions are bound; it depends only on dataContainer and the
		// block flag, not on those bindings.
		ButtonLabelUpdate();
		
		if(m_EmblemObj != null)
			Destroy(m_EmblemObj);
		
		Action emblemAct = delegate() {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("UserEmblemMenuID", dataContainer.Profile.user_id);
		};
		// The tap callback opens the emblem screen for this profile's user_id.
		m_EmblemObj = UserAward.Load(dataContainer.Profile.user_emblem_id, transform, 5, false, emblemAct);
		m_EmblemObj.transform.localPosition = new Vector3(-383f, 233f, 0f);
		m_EmblemObj.name = "EmblemIcon";
		
		//メッセージ.
		m_Click[0].m_Action = ()=>{ CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			string[] SenderIds = new string[1]
				{
					dataContainer.Profile.user_id.ToString()
				};
			new PopupSendMessage.Builder().setSenderId( SenderIds ).open();
		};
		
		//ギルド詳細情報.
		m_Click[1].m_Action = ()=>{
			// With no clan, the tap plays the cancel sound and no window opens.
			if(dataContainer.Profile.clan_id == -1L)
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				return;
			}
			
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			Action guildMemberAct = ()=>{ CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// If the profile's clan is the viewer's own clan, the viewer's member menu opens
				// with no argument; otherwise the other-clan menu opens with the clan id.
				if(dataContainer.ProfileClan.clan_id == dataContainer.UserBase.clan_id)
				{
					MyPageTransControl.Instance.Trans("GuildMemberMenu", null);
				}
				else
					MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID", dataContainer.Profile.clan_id);
			};
			
			Action guildMasterAct = ()=>{ CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// If the viewer is the clan leader, their own profile opens instead of this menu.
				if(dataContainer.ProfileClan.leader_user_id == dataContainer.UserBase.user_id)
				{
					MyPageTransControl.Instance.Trans("MyProfileMenu", null);
				}
				else
					MyPageTransControl.Instance.Trans("OtherProfileMenuID", dataContainer.ProfileClan.leader_user_id);
			};
			
			Action emblemAct = ()=>{ CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if(dataContainer.ProfileClan.clan_id != -1L)
					MyPageTransControl.Instance.Trans("GuildEmblemMenuID" ,dataContainer.ProfileClan.clan_id);
			};
			
			GuildDetailInfoWindow.Open(dataContainer.ProfileClan, guildMemberAct, guildMasterAct, emblemAct);
		};
		
		//フレンド申請.
		m_Click[2].m_Action = ()=>{ CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// A pending request is checked before friendship, so while IsFriendRequested is 1 the
			// release popup never opens.
			if(dataContainer.IsFriendRequested == 1)
			{
				new PopupMessage.Builder()
					.setText("すでにフレンド申請中です。")
					.open();
			}
			else if( dataContainer.IsFriend == 1 )
			{
				new PopupFriendsRelease.Builder()
					.setUserId(dataContainer.Profile.user_id)
					.setName(dataContainer.Profile.name)
					.setSuccess(()=>{ButtonLabelUpdate();} )
					.open();
			}
			else
			{
				new PopupMessage.Builder()
					.setText("[ff0000]"+ dataContainer.Profile.name + "[000000]さん\nへフレンド申請を送りますか？")
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, 
					(PopupMessage x)=>{
						// delayClose is used instead of close, so the confirm popup closes with a
						// delay while the request starts.
						x.delayClose();
						
						Action func = null; func = delegate(){
							WaitIcon.Go(0.8f);
							// Like get_profile, func passes itself to the error handler so a retry
							// resends the same single-id request.
							dataContainer.Cm.setTask(dataContainer.Con.FriendRequest(new string[1]{dataContainer.Profile.user_id.ToString()},(FriendRequestResponse res)=>{
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								
								Debug.Log("FriendRequest Complete.\n");
								Debug.Log("friendRequestRes.Rescode : " + res.Rescode);
								
								PopupMessage.Builder builder = new PopupMessage.Builder();
								
								if( res.Rescode == 0)
								{
									// Only Rescode 0 changes state; every other code only chooses
									// the popup text, with unlisted codes falling to a generic
									// message.
									dataContainer.IsFriendRequested = 1;
									builder.title = "完了";
									builder.text = "[ff0000]" + dataContainer.Profile.name + "[000000]さん\nへフレンド申請を送りました。";
								}
								else
								{
									builder.title = "確認";
									if( res.Rescode == 3)
									{
										builder.text = "フレンド申請に失敗しました。\nフレンド数が上限に達しています。";
									}
									else if( res.Rescode == 4)
									{
										builder.text = "フレンド申請に失敗しました。\n相手のフレンド数が上限に達しています。";
									}
									else if( res.Rescode == 6)
									{
										builder.text = "フレンド申請に失敗しました。\n申請したユーザーにブロックされています。";
									}
									else if( res.Rescode == 7)
									{
										builder.text = "フレンド申請に失敗しました。\n申請数が上限に達しています。";
									}
									else if( res.Rescode == 8)
									{
										builder.text = "フレンド申請に失敗しました。\nすでにフレンドになっています。";
									}
									else if( res.Rescode == 9)
									{
										builder.text = "フレンド申請に失敗しました。\n相手の申請保留数が上限に達しています。";
									}
									else if( res.Rescode == 10)
									{
										builder.text = "フレンド申請に失敗しました。\n既にフレンド申請済みです。";
									}
									else if( res.Rescode == 11)
									{
										builder.text = "フレンド申請に失敗しました。\n相手はブロック中のユーザーです。";
									}
									else
									{
										builder.text = "例外が発生しました。";
									}
								}
								
								// The buttons are refreshed only when the result popup is closed,
								// not when the response arrives.
								builder.addButton(PopupButton.typeClose,
								(PopupMessage x2)=>
								          {
									x2.close();
									
									ButtonLabelUpdate();
								})
								.open();
							},PopupError.GetHandler(func),()=>{},WaitIcon.Progress));
						};
						
						func();
					})
					.open();
			}
			
		};
		
		//ギルド勧誘.
		m_Click[3].m_Action = ()=>{
			if(dataContainer.Profile.clan_id != -1L)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				new PopupGuildJoin.Builder()
					.setIsApplication(true)
					.setName(dataContainer.Profile.clan_name)
					.setClanId(dataContainer.Profile.clan_id)
					.open();
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					// With no clan on the profile, the solicitation popup is given the viewer's
					// own clan name.
					new PopupGuildSolicitation.Builder()
						.setUserId(dataContainer.Profile.user_id)
						.setName(dataContainer.UserBase.clan_name)
						.open();
			}
		};
		
		//お気に入り.
		m_Click[4].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if( dataContainer.IsFavorite == 1 )
			{
				new PopupFavoriteUserRelease.Builder()
					.setUserId(dataContainer.Profile.user_id)
					.setName(dataContainer.Profile.name)
					.setSuccess(()=>{ButtonLabelUpdate();} )
					.open();
			}
			else
			{
				new PopupMessage.Builder()
					.setText("[ff0000]"+ dataContainer.Profile.name + "[000000]さん\nをお気に入り登録しますか？")
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, 
					(PopupMessage x)=>{
						x.delayClose();
						
						Action func = null; func = delegate(){
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(dataContainer.Con.AddFavoriteUser(dataContainer.Profile.user_id,(AddFavoriteUserResponse res)=>{
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								
								Debug.Log("AddFavoriteUser Complete.\n");
								
								if(res.Rescode == 0)
								{
									// On success the favorite flag is set and
									// dataContainer.UserList and FriendListCapacity are
									// overwritten from the response.
									dataContainer.IsFavorite = 1;
									dataContainer.UserList = res.UserList.ToArray();
									dataContainer.FriendListCapacity = 100;
									
									ButtonLabelUpdate();
									
									new PopupMessage.Builder()
										.setTitle("完了")
										.setText("[ff0000]" + dataContainer.Profile.name + "[000000]さん\nをお気に入り登録しました。")
										.addButton(PopupButton.typeClose,null)
										.open();
								}
								else if(res.Rescode == 2)
								{
									new PopupMessage.Builder()
										.setText("上限に達しているため登録できません。")
										.open();
								}
							},PopupError.GetHandler(func),()=>{},WaitIcon.Progress));
						};
						
						func();
					})
					.open();
			}
			
		};
		
		//ブロック.
		m_Click[5].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The block flag decides between opening the release popup and asking to block.
			if( dataContainer.IsBlocked == 1 )
			{
				new PopupBlockUserRelease.Builder()
					.setUserId(dataContainer.Profile.user_id)
					.setName(dataContainer.Profile.name)
					.setSuccess(()=>{ButtonLabelUpdate();} )
					.open();
			}
			else
			{
				new PopupMessage.Builder()
					.setText("[ff0000]"+ dataContainer.Profile.name + "[000000]さん\nをブロック登録しますか？")
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, 
					(PopupMessage x)=>{
						x.delayClose();
						
						Action func = null; func = delegate(){
							WaitIcon.Go(0.8f);
							dataContainer.Cm.setTask(dataContainer.Con.AddBlacklistUser(dataContainer.Profile.user_id,(AddBlacklistUserResponse res)=>{
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								
								Debug.Log("AddFavoriteUser Complete.\n");
								
								if(res.Rescode == 0)
								{
									// As with favorites, success replaces UserList and
									// FriendListCapacity; the other codes only show a popup.
									dataContainer.IsBlocked = 1;
									dataContainer.UserList = res.UserList.ToArray();
									dataContainer.FriendListCapacity = 100;
									
									ButtonLabelUpdate();
									
									new PopupMessage.Builder()
										.setTitle("完了")
										.setText("[ff0000]" + dataContainer.Profile.name + "[000000]さん\nをブロック登録しました。")
										.addButton(PopupButton.typeClose,null)
										.open();
								}
								//フレンドのため解除
								else if(res.Rescode == 3)
								{
									new PopupMessage.Builder()
										.setText("[000000]フレンドのためブロックできません。")
										.open();
								}
								//上限エラー
								else if(res.Rescode == 2)
								{
									new PopupMessage.Builder()
										.setText("[000000]上限に達しているため登録できません。")
										.open();
								}
							},PopupError.GetHandler(func),()=>{},WaitIcon.Progress));
						};
						
						func();
					})
					.open();
			}
			
		};
		
		m_Click[6].m_Action = ()=>{ CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The back callback passed to the unit status screen simply calls Back.
			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(0, dataContainer.Profile.user_id, ()=>{MyPageTransControl.Instance.Back();},null));
		};
	}
	
	/// <summary>
	/// Either block flag disables all five buttons; otherwise the guild buttons depend on both
	/// users' clans.
	/// </summary>
	private void ButtonGray0utUpdate()
	{
		if(dataContainer.IsBlocked == 1 || m_IsIBlocked == 1)
		{
			//フレンド申請.
			m_ButtonCol[0].Set(false);
			//お気に入り.
			m_ButtonCol[1].Set(false);
			//ブロック中のユーザに対して解除や解除はできない
			m_ButtonCol[2].Set(false);
			//ギルド勧誘.
			m_ButtonCol[3].Set(false);
			//ブロック中のユーザに対しては、ギルド申請は打てない
			m_ButtonCol[4].Set(false);
		}
		else
		{
			//フレンド申請.
			m_ButtonCol[0].Set(true);
			//お気に入り.
			m_ButtonCol[1].Set(true);
			//ブロック.
			m_ButtonCol[2].Set(true);
			// These two are set to true here and then immediately overridden by the clan checks
			// below.
			m_ButtonCol[3].Set(true);
			m_ButtonCol[4].Set(true);
			
			//ギルド勧誘.
			if(dataContainer.Profile.clan_id != -1L)
			{
				m_ButtonCol[3].Set(true);
			}
			else
			{
				m_ButtonCol[3].Set(false);
			}
			
			//ギルド申請.
			if(dataContainer.Profile.clan_id != -1L && dataContainer.UserBase.clan_id == -1L)
			{
				// Example: profile clan 12 and viewer clan -1 enable this button.
				m_ButtonCol[4].Set(true);
			}
			else if(dataContainer.Profile.clan_id == -1L && dataContainer.UserBase.clan_id != -1L && dataContainer.UserBase.is_clan_master != 0)
			{
				// Example: profile clan -1 and viewer clan 5 enable it only when is_clan_master is
				// nonzero; when is_clan_master is 0 it falls through to disabled.
				m_ButtonCol[4].Set(true);
			}
			else
			{
				m_ButtonCol[4].Set(false);
			}
		}

		
	}
	
	//ボタンのテキストを更新
	private void ButtonLabelUpdate()
	{
		// Enabled states are recomputed on every caption update so the two never drift apart.
		ButtonGray0utUpdate();
		
		if(dataContainer.IsFriend == 1)
			m_ButtonLabel[0].text = "フレンド解除";
		else
			m_ButtonLabel[0].text = "フレンド申請";
		
		if(dataContainer.IsFavorite == 1)
			m_ButtonLabel[1].text = "お気に入り解除";
		else
			m_ButtonLabel[1].text = "お気に入り登録";
		
		if(dataContainer.IsBlocked == 1)
			m_ButtonLabel[2].text = "ブロック解除";
		else
			m_ButtonLabel[2].text = "ブロック登録";
		
		// Example: profile clan -1 and viewer clan 5 give the first caption, while profile clan 12
		// and viewer clan -1 give the second. When both users have a clan, or neither does, the
		// first caption is used.
		if(dataContainer.Profile.clan_id == -1L && dataContainer.UserBase.clan_id != -1L)
			m_ButtonLabel[3].text = "ギルド勧誘";
		else if(dataContainer.Profile.clan_id != -1L && dataContainer.UserBase.clan_id == -1L)
			m_ButtonLabel[3].text = "ギルド申請";
		else
			m_ButtonLabel[3].text = "ギルド勧誘";
	}
	
	public override bool IsBeginEnd()
	{
		return true;
	}
	
	public override void Terminate()
	{
		
	}
	
	public override bool IsTerminateEnd()
	{
		return true;
	}
	
	public override void End()
	{
		gameObject.SetActive(false);
	}
	
	private bool PopupCheck()
	{
		if(PopupBase.PopupBaseTotal() > 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Back is handled only when no popup is open; returning false leaves the back press to the
	/// open popup.
	/// </summary>
	public override bool Prev()
	{
		if( !PopupCheck() )
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			m_ReturnAct();
			return true;
		}
	
		return false;
	}
}
