/*
 * Fills one row of a user list with a user's face icon, stats and last-login age, and binds its
 * buttons to actions that depend on which list the row belongs to. GetInstance loads and
 * instantiates the row prefab, and Awake collects its labels and click handlers into string-keyed
 * dictionaries that Set relies on. Set stores the user record, fills the display through
 * CommonInit, hides every button, and then lets SetClickAction show and bind only the buttons the
 * mode uses. Answering or cancelling a friend request asks for confirmation, sends the request
 * through dataContainer behind a wait icon, and shows a result popup whose close runs reset_list.
 * Releasing a friend, favorite or blocked user hands off to a dedicated popup builder that
 * receives reset_list as its success callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UserListNode : MonoBehaviour {
	/// <summary>
	/// Selects which buttons SetClickAction shows. FromRequest shows OK and NO, ToRequest shows
	/// Cancel, and Friend, Favorite and Block each show Release.
	/// </summary>
	public enum Mode{Friend,ToRequest,FromRequest,Favorite,Block}

	/// <summary>
	/// Created on the first CommonInit and reused on later Set calls, so a recycled row never gets
	/// a second icon.
	/// </summary>
	FaceIcon m_FaceIcon = null;
	/// <summary>
	/// Awake fills this, and CommonInit looks up fixed keys such as "NameValue" in it. A missing
	/// key throws KeyNotFoundException.
	/// </summary>
	Dictionary<string,UILabel> m_Labels = null;
	/// <summary>
	/// Holds the row's buttons. Set hides every entry, and SetClickAction enables some of them by
	/// the keys "Release", "OK", "NO" and "Cancel".
	/// </summary>
	Dictionary<string,OnClickCallAction> m_Clicks = null;

	/// <summary>
	/// Parent transform for the face icon; it is assigned in the inspector.
	/// </summary>
	[SerializeField] Transform m_Frame = null;
	/// <summary>
	/// The button lambdas read this field at click time rather than the Set parameter, so they
	/// always act on the record from the latest Set call.
	/// </summary>
	LitJson.CalreTo.UserListContainer m_UserInfo;

	/// <summary>
	/// Instantiating the prefab is what triggers Awake, which must have filled the dictionaries
	/// before Set is called.
	/// </summary>
	public static UserListNode GetInstance(Transform parent = null)
	{
		string path = "Prefabs/MyPage/Quest/UserListNode";
		UserListNode node_prefab = Resources.Load<UserListNode> (path);
		UserListNode node = Instantiate(node_prefab, Vector3.zero, Quaternion.identity) as UserListNode;
		// SetParent with worldPositionStays false keeps the prefab's local layout under the new
		// parent.
		if(parent != null)
		{
			node.transform.SetParent(parent,false);
		}
		return node;
	}


	/// <summary>
	/// The mode defaults to Friend. Both callbacks may be null: reset_list is null-checked before
	/// the result popups call it, and face_click is passed to the icon unchanged.
	/// </summary>
	public void Set(LitJson.CalreTo.UserListContainer user_data,Mode mode = Mode.Friend,System.Action reset_list = null,System.Action face_click = null)
	{
		m_UserInfo = user_data;
		CommonInit(user_data,face_click);
		// Hides every button first, so a row reused with a different mode keeps no button from its
		// earlier mode.
		foreach(var btn in m_Clicks.Values)
		{
			btn.gameObject.SetActive(false);
		}

		SetClickAction (mode,reset_list);
	}

	void SetClickAction(Mode mode , System.Action reset_list)
	{
		switch (mode) 
		{
		case Mode.Friend:
			m_Clicks ["Release"].gameObject.SetActive (true);
			// Unlike the request flows, this does no server call here. PopupFriendsRelease
			// receives the id and name and calls reset_list on success.
			m_Clicks ["Release"].m_Action = () => 
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    PopupFriendsRelease.Builder builder = new PopupFriendsRelease.Builder();
                    builder.setUserId(m_UserInfo.user_id).setName(m_UserInfo.name).setSuccess(reset_list).open();
                };
			break;
		// This is an incoming request, so the row offers both accepting and rejecting it.
		case Mode.FromRequest:
			m_Clicks ["OK"].gameObject.SetActive (true);
			m_Clicks ["NO"].gameObject.SetActive (true);

			m_Clicks ["OK"].m_Action = () => 
			{
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                PopupMessage.Builder msgBuilder = new PopupMessage.Builder();
                // The No button only closes the popup. The Yes handler calls delayClose and then
                // sends the answer.
                msgBuilder.setText("[ff0000]" + m_UserInfo.name + "[000000]さん\nのフレンド申請を承認しますか？").addButton(PopupButton.typeNo).addButton(PopupButton.typeYes, (PopupMessage x) =>
                {
                    x.delayClose();
                    // Declared before it is assigned, so the lambda can pass itself to
                    // PopupError.GetHandler as the error handler.
                    Action func = null;

                    func = new Action(() =>
                    {
                        WaitIcon.Go(0.8f);
                        // The true argument accepts the request. The success callback stops the
                        // wait icon and calls dataContainer.Cm.finish before it builds the result
                        // popup.
                        dataContainer.Cm.setTask(
                            dataContainer.Con.AnswerFriendRequest(m_UserInfo.user_id.ToString(), true,
                                (CalreTo.SummonRoad.AnswerFriendRequestResponse res) =>
                                {
                                    WaitIcon.Stop();
                                    dataContainer.Cm.finish();
                                    Debug.Log("AnswerFriendRequest Complete. Arrow \n");
                                    Debug.Log("answerFriendRequestRes.Rescode : " + res.Rescode);
                                    
                                    PopupMessage.Builder completeMsg = new PopupMessage.Builder();
                                    // Rescode 0 is treated as success. The codes 3, 4, 6, 8 and 11
                                    // each get their own failure text, and any other nonzero code
                                    // gets a generic exception message.
                                    if (res.Rescode == 0)
                                    {
                                        completeMsg.title = "完了";
                                        completeMsg.text = "[ff0000]" + m_UserInfo.name + "[000000]さん\nのフレンド申請を承認しました。";
                                    }else
                                    {
                                        completeMsg.title = "確認";
                                        if (res.Rescode == 3)
                                        {
                                            completeMsg.text = "[ff0000]フレンド承認に失敗しました。\nフレンド数が上限に達しています。";
                                        }
                                        else if (res.Rescode == 4)
                                        {
                                            completeMsg.text = "[ff0000]フレンド承認に失敗しました。\n相手のフレンド数が上限に達しています。";
                                        }
                                        else if (res.Rescode == 6)
                                        {
                                            completeMsg.text = "[ff0000]フレンド承認に失敗しました。\n承認したユーザーにブロックされています。";
                                        }
                                        else if (res.Rescode == 8)
                                        {
                                            completeMsg.text = "[ff0000]フレンド承認に失敗しました。\nすでにフレンドになっています。";
                                        }
                                        else if (res.Rescode == 11)
                                        {
                                            completeMsg.text = "[ff0000]フレンド承認に失敗しました。\n相手はブロック中のユーザーです。";
                                        }
                                        else
                                        {
                                            completeMsg.text = "[ff0000]例外が発生しました。";
                                        }
                                    }
                                    // Whether the answer succeeded or failed, closing this popup
                                    // runs reset_list, so the list is rebuilt either way.
                                    completeMsg.addButton(PopupButton.typeClose, (PopupMessage x2) =>
                                    {
                                        x2.close();
                                        if(reset_list != null)
                                        {
                                            reset_list();
                                        }
                                    }).open();
                                }
                            , PopupError.GetHandler(func), () => { }, WaitIcon.Progress)
                        );
                    });
                    func();
                }).open();
            };
			// Follows the same flow as OK but sends false and always shows the completion text,
			// without looking at Rescode.
			m_Clicks ["NO"].m_Action = () => 
			{
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                PopupMessage.Builder msgBuilder = new PopupMessage.Builder();
                msgBuilder.setText("[ff0000]"+m_UserInfo.name+"[000000]さん\nのフレンド申請を拒否しますか？").addButton(PopupButton.typeNo).addButton(PopupButton.typeYes , (PopupMessage x) => {
					x.delayClose();
					Action func = null;

					func = new Action( () =>
					{
						WaitIcon.Go(0.8f);
						dataContainer.Cm.setTask(
							dataContainer.Con.AnswerFriendRequest(m_UserInfo.user_id.ToString() , false ,
								(CalreTo.SummonRoad.AnswerFriendRequestResponse res) =>
								{
									WaitIcon.Stop();
									dataContainer.Cm.finish();
									Debug.Log("AnswerFriendRequest Complete. Arrow \n");
									Debug.Log("answerFriendRequestRes.Rescode : " + res.Rescode);

									PopupMessage.Builder completeMsg = new PopupMessage.Builder ();
									completeMsg.setTitle ("完了").setText("[ff0000]"+m_UserInfo.name+"[000000]さん\nのフレンド申請を拒否しました。").addButton (PopupButton.typeClose, (PopupMessage x2) => {
										x2.close();
					                    if(reset_list != null)
					                    {
					                        reset_list();
					                    }
									}).open ();
								}
							, PopupError.GetHandler(func), () => { }, WaitIcon.Progress)
						);
					});
					func();
				}).open();
			};
			break;
		// This is a request the user sent, so the only action offered is to withdraw it.
		case Mode.ToRequest:
			m_Clicks ["Cancel"].gameObject.SetActive (true);
			m_Clicks ["Cancel"].m_Action = () => 
			{
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                PopupMessage.Builder msgBuilder = new PopupMessage.Builder();
                msgBuilder.setText("[ff0000]" + m_UserInfo.name + "[000000]さん\nへのフレンド申請を取り下げますか？").addButton(PopupButton.typeNo).addButton(PopupButton.typeYes, (PopupMessage x) =>
                {
                    x.delayClose();
                    Action func = null;

                    func = new Action(() =>
                    {
                        WaitIcon.Go(0.8f);
                        // On success the list is refreshed through reset_list once the completion
                        // popup is closed. Errors go to PopupError's handler, which is built from
                        // func.
                        dataContainer.Cm.setTask(
                            dataContainer.Con.CancelFriendTargetRequest(m_UserInfo.user_id.ToString(),
                                (CalreTo.SummonRoad.CancelFriendTargetRequestResponse res) =>
                                {
                                    WaitIcon.Stop();
                                    dataContainer.Cm.finish();
                                    Debug.Log("CancelFriendTargetRequest Complete. \n");
                                    PopupMessage.Builder completeMsg = new PopupMessage.Builder();
                                    completeMsg.setTitle("完了").setText("[ff0000]" + m_UserInfo.name + "[000000]さん\nへのフレンド申請を取り下げました。").addButton(PopupButton.typeClose, (PopupMessage x2) =>
                                        {
                                            x2.close();
                                            if (reset_list != null)
                                            {
                                                reset_list();
                                            }
                                        }).open();
                                }
                            , PopupError.GetHandler(func), () => { }, WaitIcon.Progress)
                        );
                    });
                    func();
                }).open();
            };
			break;
		// Removes the user from favorites through PopupFavoriteUserRelease, with reset_list as its
		// success callback.
		case Mode.Favorite:
			m_Clicks ["Release"].gameObject.SetActive (true);
			m_Clicks ["Release"].m_Action = () => 
				{
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    PopupFavoriteUserRelease.Builder builder = new PopupFavoriteUserRelease.Builder();
                    builder.setUserId(m_UserInfo.user_id).setName(m_UserInfo.name).setSuccess(reset_list).open();
                };
			break;
		// This branch plays no tap sound before it opens PopupBlockUserRelease.
		case Mode.Block:
			m_Clicks ["Release"].gameObject.SetActive (true);
			m_Clicks ["Release"].m_Action = () => 
				{
                    PopupBlockUserRelease.Builder builder = new PopupBlockUserRelease.Builder();
                    builder.setUserId(m_UserInfo.user_id).setName(m_UserInfo.name).setSuccess(reset_list).open();
				};
			break;
		// Any mode not listed leaves every button hidden, because Set has already deactivated them
		// all.
		default:
			break;
		}
	}


	/// <summary>
	/// The icon's scale, position and click handler are applied again on every call, so reused
	/// icons end up in the same state as new ones.
	/// </summary>
	void CommonInit(LitJson.CalreTo.UserListContainer user_data,System.Action face_click)
	{

		if(m_FaceIcon == null)m_FaceIcon = FaceIcon.GetInstance(m_Frame);

		m_FaceIcon.transform.localScale = Vector3.one * 1.1f;
		m_FaceIcon.transform.localPosition = new Vector3(-349f ,0,0);
		m_FaceIcon.Click = face_click;

		// The icon is drawn from the user's leader card id, element type and army type.
		m_FaceIcon.Set(user_data.leader_card_id , user_data.elementType,user_data.army_type);
		m_Labels ["NameValue"].text = user_data.name;
		m_Labels ["LVValue"].text = user_data.card_level.ToString();
		m_Labels ["HPValue"].text = user_data.card_hp.ToString();
		m_Labels ["AtkValue"].text = user_data.card_atk.ToString();
		m_Labels ["DefValue"].text = user_data.card_def.ToString();
		m_Labels ["RankValue"].text = user_data.rank.ToString();
		// time_ago is read as a count of milliseconds and formatted as an approximate age by
		// SetLastLoginTime.
		m_Labels ["DayTimeValue"].text = SetLastLoginTime(user_data.time_ago);
	}
	/// <summary>
	/// Both dictionaries must exist before Set. Calling Set on a row whose Awake has not run throws
	/// NullReferenceException.
	/// </summary>
	void Awake()
	{
		m_Labels = MyPageUtility.ListupComponent< UILabel >(gameObject,false);
		m_Clicks = MyPageUtility.ListupComponent< OnClickCallAction >(gameObject,false);
	}

    /// <summary>
    /// Returns text that reports only the largest nonzero unit: days, then hours, then minutes. For
    /// example, 90,000,000 ms becomes 1 day and 1 hour, so the result is "約1日前".
    /// </summary>
    private string SetLastLoginTime(long last_time_mill_second)
    {
        // The sign is dropped, so -5,400,000 and 5,400,000 both give "約1時間前".
        last_time_mill_second = Math.Abs(last_time_mill_second);
        // Each millisecond is 10,000 ticks, because a TimeSpan tick is 100 ns. So 5,400,000 ms
        // becomes 54,000,000,000 ticks, which is 90 minutes.
        long lastLoginTimeTicks = last_time_mill_second * 10000;
        System.TimeSpan record = new System.TimeSpan(lastLoginTimeTicks);

        string result = "約";
        // Only the whole-day part counts here. For example, 1 day and 23 hours shows as 1 day.
        if (record.Days > 0)
        {
            // Caps the day count. An age of 150 days shows as "約99日前".
            if (record.Days > 99)
            {
                result += "99";
            }
            else
            {
                result += record.Days.ToString();
            }
            result += "日";
        }
        else if (record.Hours > 0)
        {
            // Reached only when Days is 0, so Hours is between 1 and 23.
            result += record.Hours.ToString();
            result += "時間";
        }
        else if (record.Minutes > 0)
        {
            result += record.Minutes.ToString();
            result += "分";
        }
        else
        {
            // Any age under one minute shows as zero minutes. For example, 30,000 ms gives "約0分前".
            result += "0";
            result += "分";
        }
        // Every branch ends with the same suffix that follows the number and unit.
        result += "前";
        
        return result;
    }
}
