/*
 * Collects guild search conditions and starts a search. The player picks a policy (three choices),
 * an approval setting (two choices) and an optional name. Initialize restores defaults unless
 * m_IsResultReturn says the player came back from the results, then wires the eight buttons. Two
 * of them open GuildSearchResultMenu, one with the chosen conditions and one in random mode.
 * m_ReturnAction decides what the back button does and is restored to a plain Back on End.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//ギルド検索メニュータップ時生成されるメニュー
public class GuildMenuSearchGuild : MenuBaseSingleton<GuildMenuSearchGuild>
{
	#region フィールド
	[SerializeField]
    List<OnClickCallAction> m_ClickActions = new List<OnClickCallAction>();	//ボタン
	[SerializeField]
	UILabel m_NameLabel;	//エディットボックスのラベル
	[SerializeField]
	UIInput m_NameInput;	//エディットボックス
	[SerializeField]
	List<ButtonCollider> m_PolicyButtons = new List<ButtonCollider>();	//方針設定 選択ボタン
	[SerializeField]
	List<ButtonCollider> m_ApprovalButtons = new List<ButtonCollider>();	//承認設定 選択ボタン

	/// <summary>
	/// Mirrors the last id passed to PolicyChange and is sent as the search's policy condition.
	/// </summary>
	int m_Plan; //方針
	int m_AddLimit; //加入制限 [0]誰でも、[1]承認が必要
	
	public Action m_ReturnAction;		// 戻るボタンの動作

	/// <summary>
	/// Set from outside; Initialize clears it after one use, so only the next entry keeps the old
	/// conditions.
	/// </summary>
	public bool m_IsResultReturn;		// 検索結果から戻ったときはtrue、そのときは検索条件を初期化しない
    #endregion

	#region プレハブ生成
	//get prefabs data
	public static GuildMenuSearchGuild GetInstance()
	{
		return MenuBaseSingleton<GuildMenuSearchGuild>.GetInstance("Prefabs/MyPage/Guild/SearchGuildMenu");
	}
	public MenuManagerBase Manager { get { return GuildMenu.GetInstance(); } }
	protected override void Awake()
	{
		base.Awake();
		
		//initialize

		m_ReturnAction = () => 
		{
			//前のメニューに戻る
			MyPageTransControl.Instance.Back();
		};

		//初期状態は非表示
		this.gameObject.SetActive(false);
	}
    #endregion

	//initialize
	public override void Initialize()
	{
		// 検索結果から戻ったときはリセットしない
        if (m_IsResultReturn)
        {
            m_IsResultReturn = false;
        }
        else
        {
			// 方針設定、承認設定の初期値
			PolicyChange(0);
            // Defaults are applied before the buttons are rewired below, so the selection display
            // and m_Plan and m_AddLimit agree.
            ApprovalChange(0);

			// 入力内容をクリア
			m_NameInput.value = string.Empty;
        }

		//ボタンのアクション設定
		m_ClickActions[0].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			PolicyChange(0);
		};
		//ボタンのアクション設定
		m_ClickActions[1].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			PolicyChange(1);
		};
		//ボタンのアクション設定
		m_ClickActions[2].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			PolicyChange(2);
		};
		//ボタンのアクション設定
		m_ClickActions[3].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ApprovalChange(0);
		};
		//ボタンのアクション設定
		m_ClickActions[4].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ApprovalChange(1);
		};
		//ボタンのアクション設定
		m_ClickActions[5].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			PopupNameChange.Builder builder = new PopupNameChange.Builder();
			builder.setTitle("ギルド名")
				.setDesc("検索するギルド名を入力して下さい。")
				.setText(m_NameInput.value)
				.addButton(PopupButton.typeCancel, null)
				.addButton(PopupButton.typeDecide, (x) =>
				{
					x.close();
					m_NameInput.value = x.text;
				})
				.setOnChange((x) =>
				{
					// Decide is enabled only when the typed text differs from the current name, so
					// an unchanged name cannot be confirmed.
					x.setButtonEnabled(PopupButton.typeDecide, x.text != m_NameInput.value);
				})
				.open();
		};
		//ボタンのアクション設定
		m_ClickActions[6].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Buttons 6 and 7 both go to the results menu; 6 passes the chosen name, policy and
			// approval setting, while 7 asks for random mode with empty conditions.
			MyPageTransControl.Instance.Trans("GuildSearchResultMenu",
				new MyPageTransControl.GUILD_SEARCH_INFO(
					GuildMenuSearchResult.Mode.Conditions,
					m_NameInput.value,
					m_Plan,
					m_AddLimit));
		};
		//ボタンのアクション設定
		m_ClickActions[7].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("GuildSearchResultMenu",
				new MyPageTransControl.GUILD_SEARCH_INFO(
					GuildMenuSearchResult.Mode.AtRandom,
					string.Empty,
					0,
					0));
		};
	}

	//このメニューがアクティブになった瞬間
	public override void Begin()
	{
		this.gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.SearchGuild);

		base.Begin();
		// Registered after base.Begin, using whatever m_ReturnAction holds at that moment.
		MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAction);
	}

	//他のメニューに切り替わる瞬間
	public override void End()
	{
		base.End();

        // Restores the default back behaviour, so a return action assigned from outside lasts only
        // for one visit.
        m_ReturnAction = () =>
		{
			//前のメニューに戻る
			MyPageTransControl.Instance.Back();
		};

		this.gameObject.SetActive(false);
	}

	//方針設定の切り替え
	void PolicyChange(int id)
	{
		// m_PolicyButtons holds two groups of three, and entry i and entry i + 3 are toggled
		// together, so the list needs at least six entries. An id outside 0–2 deselects all of
		// them but is still stored in m_Plan.
		for (int i = 0; i < 3; ++i)
		{
			// 選択状態の切り替え
			if (i == id)
			{
				m_PolicyButtons[i].Set(true);
				m_PolicyButtons[i + 3].Set(true);
			}
			else
			{
				m_PolicyButtons[i].Set(false);
				m_PolicyButtons[i + 3].Set(false);
			}
		}
		m_Plan = id;
	}

	//承認設定の切り替え
	void ApprovalChange(int id)
	{
		// Same scheme with two groups of two: entries i and i + 2 switch together, so at least
		// four entries are needed.
		for (int i = 0; i < 2; ++i)
		{
			// 選択状態の切り替え
			if (i == id)
			{
				m_ApprovalButtons[i].Set(true);
				m_ApprovalButtons[i + 2].Set(true);
			}
			else
			{
				m_ApprovalButtons[i].Set(false);
				m_ApprovalButtons[i + 2].Set(false);
			}
		}
		m_AddLimit = id;
	}

	bool PopupCheck()
	{
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 戻るボタンを押したときの処理
	/// </summary>
	public override bool Prev()
	{
		// A popup on screen blocks back navigation, and false is returned.
		if (PopupCheck() == false)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			// A null return action falls back to the previous menu.
			if (m_ReturnAction != null)
			{
				// 設定されている戻る動作を実行
				m_ReturnAction();
			}
			else
			{
				// 前のメニューに戻る
				MyPageTransControl.Instance.Back();
			}
			return true;
		}
		return false;
	}
}
