/*
 * Fills one guild-battle member row from a GvgMapAttackContainer: the name and card stats go into
 * labels, a face icon is created on first use, and allies also get a help button. Pressing help
 * checks the user's LP, asks for confirmation, sends the answer request and shows a popup with the
 * result. A successful answer is recorded through dataContainer, so later Set calls for the same
 * chat_id show the answered state.
 */
using UnityEngine;
using LitJson.CalreTo;
using CalreTo.SummonRoad;
using System.Collections.Generic;


public class GVGMemberNode : MonoBehaviour
{

	[SerializeField]
	private FaceIcon m_Prefab;

	private FaceIcon m_FaceIcon;

	[SerializeField]
	private UISprite m_HelpButtonImage;

	[SerializeField]
	private ButtonCollider m_HelpButtonCollider;
	[SerializeField]
	private OnClickCallAction m_HelpButton;

	[SerializeField]
	private List<UILabel> m_Labels = new List<UILabel> ();

	public void Set(GvgMapAttackContainer data, bool ally = false)
	{
		// The face icon is created only on the first Set call and reused afterwards. It is
		// parented under this node and placed 218 units to the left.
		if( m_FaceIcon == null )
		{
			m_FaceIcon = (FaceIcon)Object.Instantiate( m_Prefab );
			m_FaceIcon.transform.parent = transform;
			m_FaceIcon.transform.localScale = Vector3.one;
			m_FaceIcon.transform.localPosition = new Vector3( -218.0f, 0.0f, 0.0f );
			m_FaceIcon.m_Depth = 3;
		}

		if( ally )
		{
			m_HelpButton.m_Action = delegate()
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

				//LP判定.
				if( dataContainer.UserBase.hp < 1f )
				{
					PopupMessage.Builder lp_builder = new PopupMessage.Builder ();
					lp_builder.setText("LPが不足しているので救援する事ができません。\n救援にはLPが1必要です。")
					.addButton(PopupButton.typeOk, x =>
					{
						x.close();
					}).open();
					return;
				}

				// yes_act is declared before it is assigned so that the lambda can reference
				// itself. PopupError.GetHandler receives it as the retry action.
				System.Action yes_act = null;
				yes_act = delegate()
				{
					//wait on.
					WaitIcon.Go( 0.8f );
					dataContainer.Cm.setTask( dataContainer.Con.AnswerForGvgSupport( data.chat_id,
						(res) =>
						{
							dataContainer.Cm.finish();
							//wait off.
							WaitIcon.Stop();
							
							Debug.Log("AnswerForGvgSupport Complete.\n");
							
							string msg = string.Empty;
							// Codes 610, 611 and RESCODE_0601 disable the help button. Code 0
							// records the answer, marks the row and replaces the user base with
							// the first entry of res.UserBase. Any other code only shows a failure
							// message and leaves the button usable.
							switch( res.Rescode )
							{
							case 610:
								msg = "すでに救援を送っています。";
								m_HelpButtonCollider.Set( false );
								break;
							case 611:
								msg = "すでにバトルは終了しています。";
								m_HelpButtonCollider.Set( false );
								break;
							case 0:
								dataContainer.SetHelpAnswered( data.chat_id );
								SetAnswered();

								// GetMoney is checked before GetTicket. When both are -1, the
								// plain success message is shown.
								if( res.GetMoney != -1 )
								{
									msg = "救援を送りました。\n救援報酬としてユニとポイントを獲得しました。";
								}
								else if( res.GetTicket != -1 )
								{
									msg = "救援を送りました。\n救援報酬としてチケットとポイントを獲得しました。";
								}
								else
								{
									msg = "救援を送りました。";
								}
								//deta update.
								dataContainer.SetUserBase( res.UserBase[0] );
								break;
							case StatusCodeConstants.RESCODE_0601:
								msg = "ギルドバトル開始時に\nギルドに所属していなかったため\n救援を送ることができません。";
								m_HelpButtonCollider.Set( false );
								break;
							default:
								msg = "通信に失敗しました。";
								break;
							}
							
							PopupMessage.Builder win_builder = new PopupMessage.Builder ();
							win_builder.setText(msg)
								.addButton(PopupButton.typeOk, x =>
								{
									x.close();
								}).open();

						} ,
						PopupError.GetHandler( yes_act )
					));
				};	//end System.Action yes_act.

				PopupMessage.Builder builder = new PopupMessage.Builder ();
				builder.setText("[FF0000]LP[-][000000]を[-][FF0000]1[-][000000]消費して[-]\n[FF0000]" + data.name + "[-][000000]さんに救援を送りますか？[-]")
				.addButton(PopupButton.typeNo, x =>
				{
					x.close();
				}).addButton(PopupButton.typeYes, x =>
				{
					x.close();
					yes_act();
				}).open();

			};

			m_HelpButton.gameObject.SetActive( true );
		}
		else
		{
			// Non-allies get an empty action instead of null, and the button is hidden.
			m_HelpButton.m_Action = delegate()
			{
			};

			m_HelpButton.gameObject.SetActive( false );
		}


		// Labels 0 to 4 hold the name, hp, atk, def and level. Label 5 is the answered marker
		// toggled below and in SetAnswered, so the list needs at least six entries.
		m_Labels[ 0 ].text = data.name;
		m_Labels[ 1 ].text = data.card_hp.ToString();
		m_Labels[ 2 ].text = data.card_atk.ToString();
		m_Labels[ 3 ].text = data.card_def.ToString();
		m_Labels[ 4 ].text = data.card_level.ToString();

		if( dataContainer.IsHelpAnswered( data.chat_id ) )
		{
			SetAnswered();
		}
		else
		{
			m_Labels[ 5 ].gameObject.SetActive( false );
			m_HelpButtonCollider.Set( true );
		}


		//顔アイコン.
		m_FaceIcon.Set( data.leader_card_id, data.elementType, data.army_type );
	}

	/// <summary>
	/// Shows the answered marker and disables the help collider. It runs both on Set, for an
	/// already answered chat_id, and right after a successful answer.
	/// </summary>
	private void SetAnswered()
	{
		m_Labels[ 5 ].gameObject.SetActive( true );
		m_HelpButtonCollider.Set( false );
	}

}
