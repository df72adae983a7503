using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Point result of an event quest: the points of the last battle with their bonuses, the total,
/// and the points left to the next reward. OK closes the window and runs the callback, which
/// opens the rewards won.
/// </summary>
public class StoryQuestResultWindow : PopupStackable
{
	/// <summary>
	/// Points of the last battle; m_LastGetPoint already includes the three bonuses.
	/// </summary>
	public class Param
	{
		public int m_Bonus2;			// 2倍ボーナス
		public int m_Bonus3;			// 3倍ボーナス
		public int m_BonusKiller;		// 特効ユニットボーナス
		public int m_LastGetPoint;		// 今回の獲得ポイント
		public int m_TotalGetPoint;		// 累計ポイント
		public int m_NextPoint;			// 次の報酬のポイント
		public bool m_CompleteNow;		// 今回で全報酬達成
		public string m_NextReward;		// 次の報酬名
	}

	[SerializeField] private	OnClickCallAction	m_OKButton;

	private Dictionary<string, UILabel>		m_Labels;

	public static void Open( Param param, UIAtlas atlas, System.Action complete = null )
	{
		PopupBase.load<StoryQuestResultWindow>( "Prefabs/Frontmost/StoryQuestResultWindow" )._Open( param, atlas, complete );
	}

	private void _Open( Param param, UIAtlas atlas, System.Action complete )
	{
		if( m_Labels == null )
		{
			m_Labels = MyPageUtility.ListupComponent<UILabel>( gameObject, true );
		}

		// The event's atlas holds the point and bonus sprites of this window.
		if( atlas != null )
		{
			foreach( UISprite sprite in GetComponentsInChildren<UISprite>( true ) )
			{
				sprite.atlas = atlas;
			}
		}

		SetLabel( "GetPoint",		param.m_LastGetPoint.ToString() + "pt" );
		SetLabel( "Bonus2",			param.m_Bonus2.ToString() + "pt" );
		SetLabel( "Bonus3",			param.m_Bonus3.ToString() + "pt" );
		SetLabel( "BonusKiller",	param.m_BonusKiller.ToString() + "pt" );
		SetLabel( "TotalPoint",		param.m_TotalGetPoint.ToString() + "pt" );

		if( param.m_CompleteNow || string.IsNullOrEmpty( param.m_NextReward ) )
		{
			// 全報酬達成
			SetLabel( "NextPoint",	string.Empty );
			SetLabel( "NextReward",	"全ての報酬を獲得しました！" );
		}
		else
		{
			// Never below zero, so a total past the next reward reads 0pt.
			SetLabel( "NextPoint",	Math.Max( param.m_NextPoint - param.m_TotalGetPoint, 0 ).ToString() + "pt" );
			SetLabel( "NextReward",	param.m_NextReward );
		}

		//	OKボタン
		m_OKButton.m_Action = () =>
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// The window closes before complete runs, so the reward popups stack on their own.
			close();
			if( complete != null )
			{
				complete();
			}
		};

		appear();
		this.gameObject.SetActive( true );
	}

	private void SetLabel( string name, string text )
	{
		UILabel label;
		if( m_Labels.TryGetValue( name, out label ) )
		{
			label.text = text;
		}
	}

	private void EscapeKeyAction()
	{
		// The Escape key is only handled on Android and in the Windows editor.
		if (Application.platform != RuntimePlatform.Android
		    && Application.platform != RuntimePlatform.WindowsEditor )
		{
			return;
		}

		if (WaitIcon.IsMoving())
		{
			return;
		}

		if( Input.GetKeyUp( KeyCode.Escape ) == false )
		{
			return;
		}

		//	ボタン処理呼び出し
		if (m_OKButton != null
		    && m_OKButton.m_Action != null)
		{
			m_OKButton.m_Action();
		}
	}

	private void Awake()
	{
		this.gameObject.SetActive( false );
	}

	private void Update()
	{
		EscapeKeyAction();
	}
}
