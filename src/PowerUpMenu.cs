/*
 * Power-up screen for the card UserCardId. Initialize loads the card, sets a target level one
 * above its current level, and binds the plus, minus and power-up taps and long presses. These
 * move the target and redraw the labels, buttons and gauge. UpdateLabel recomputes the cost from
 * the experience table and the money held, and UpdateButton enables controls from those values, so
 * UpdateLabel must run first. Confine sends the power-up request, replaces the cached money, cards
 * and decks on success, and opens a result window during which Back is blocked.
 */
using UnityEngine;

using LitJson.CalreTo;
using CalreTo;
using System;
using System.Collections.Generic;

public class PowerUpMenu : MenuBaseSingleton<PowerUpMenu>
{
	/// <summary>
	/// Full gauge width, used whenever the target level is above the current one.
	/// </summary>
	private const int GaugeWidth = 344;

	/// <summary>
	/// Values index m_Labels, so the label list must be ordered like this enum.
	/// </summary>
	private enum Label
	{
		HandUni,
		NextLevelUni,
		UpLevelDiff,
		NextLevel,
		CurrentLevel,
		CardName,
		LevelGauge,
		NextHp,
		NextAtk,
		NextDef,
		CurrentHp,
		CurrentAtk,
		CurrentDef,
		NextExp,
	}

	/// <summary>
	/// Values index m_Actions, m_Colliders and m_LongPress. Only the two step entries are used with
	/// m_LongPress.
	/// </summary>
	private enum ButtonType
	{
		PlusOne_Long,
		MinusOne_Long,
		PowerUp,
	}

	/// <summary>
	/// Values index m_Sprites, so the sprite list must be ordered like this enum.
	/// </summary>
	private enum Sprite
	{
		Element,
		Gauge,
	}

	[SerializeField]
	private List<UILabel> m_Labels = new List<UILabel>();
	[SerializeField]
	private List<OnClickCallAction> m_Actions = new List<OnClickCallAction>();
	[SerializeField]
	private List<ButtonCollider> m_Colliders = new List<ButtonCollider>();
	[SerializeField]
	private List<UISprite> m_Sprites = new List<UISprite>();

	[SerializeField]
	private LeaderCardImage m_LeaderCard = null;


	[SerializeField]
	private List<OnLongPress> m_LongPress;

	public long UserCardId;
	public System.Action ReturnAction;

	/// <summary>
	/// Target level. It runs from the card's level plus one up to max_level, and equals the card's
	/// level only when the card is already at max.
	/// </summary>
	int m_Level;
	/// <summary>
	/// m_NextLevelUni is the cost of reaching the current target and m_HandUni is the money held.
	/// Only UpdateLabel refreshes them.
	/// </summary>
	int m_NextLevelUni;
	int m_HandUni;
	int m_NextHp;
	int m_NextAtk;
	int m_NextDef;
	int m_PrevHp;
	int m_PrevAtk;
	int m_PrevDef;

	UserDetailCardContainer m_CardData;

	/// <summary>
	/// true while the result window from Confine is open. Prev refuses to go back during that time.
	/// </summary>
	bool m_pow_anim = false;
    /// <summary>
    /// Set to true when the result window opens and to false when it closes.
    /// </summary>
    public bool mission_tutorial_flg = true;

	public static PowerUpMenu GetInstance()
	{
		return MenuBaseSingleton<PowerUpMenu>.GetInstance("Prefabs/MyPage/Party/PowerUpMenu");
	}

	public override MenuManagerBase Manager
	{
		get { return PartyMenu.GetInstance(); }
	}

	protected override void Awake()
	{
		base.Awake();

		// 初期状態は非表示
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		// 強化対象のカード情報を取得
		m_CardData = dataContainer.getUserCardContainer(UserCardId);

		// カードデータよりUI更新
		// カード情報チェック
		if (m_CardData == null || m_CardData.card_id == -1)
		{
			// Without a valid card, only the leader image is hidden. No handlers are bound and no
			// labels are drawn.
			m_LeaderCard.gameObject.SetActive(false);
			return;
		}
		else
		{
			m_LeaderCard.gameObject.SetActive(true);
		}

		// カード情報を更新
		m_LeaderCard.Reload(Global.GetMImageUrl(m_CardData.card_id));

		int army_type = m_CardData.army_type;
		int rarity = m_CardData.rarity;
		m_Labels[(int)Label.CardName].text = m_CardData.card_name;

		// カードレベルラベル
		m_Labels[(int)Label.LevelGauge].text = m_CardData.name_f;

		// 処理速度重視のため、初期値も設定
		m_Level = m_CardData.level;
		// The target starts one level above the current level, the smallest level-up allowed,
		// unless the card is already at max level.
		if (m_Level < m_CardData.max_level)
		{
			m_Level++;	// 次のレベルになる
		}

		// 各ボタンタップ
		m_Actions[(int)ButtonType.PlusOne_Long].m_Action = () => {

			// Plus only steps while the current target is affordable, so the target can go one
			// level past what the money covers. Example: with 1000 held and 800 needed for 221,
			// plus moves the target to 222 costing 1500. After that, plus and power-up are both
			// refused and minus is enabled.
			if (m_Level < m_CardData.max_level && m_HandUni >= m_NextLevelUni)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_Level++;

				// 表示更新
				UpdateLabel();
				UpdateButton();
				UpdateSprite();
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};

		// Repeat action of the long press. It follows the same rule as a tap but plays no sound
		// when refused.
		m_LongPress[(int)ButtonType.PlusOne_Long].reAction = () => {
			if (m_Level < m_CardData.max_level && m_HandUni >= m_NextLevelUni)
			{
			    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			    m_Level++;
            
			    // 表示更新
			    UpdateLabel();
                UpdateButton();
                UpdateSprite();
			}
		};

		m_Actions[(int)ButtonType.MinusOne_Long].m_Action = () => {
			// Minus stops at one level above the card's level, the smallest power-up.
			if (m_Level > m_CardData.level + 1)	// 強化するのでレベル+1が最小
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_Level--;

				// 表示更新
				UpdateLabel();
				UpdateButton();
				UpdateSprite();
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};

		m_LongPress[(int)ButtonType.MinusOne_Long].reAction = () => {

			if (m_Level > m_CardData.level + 1)	// 強化するのでレベル+1が最小
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_Level--;

				// 表示更新
				UpdateLabel();
				UpdateButton();
				UpdateSprite();
			}
		};

		// The power-up button does no checks of its own. Confine refuses zero cost or no level
		// gain.
		m_Actions[(int)ButtonType.PowerUp].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Confine();
		};
		UpdateLabel();
		UpdateButton();
		UpdateSprite();
	}

	public override bool IsInitializeEnd()
	{
		return true;
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		m_pow_anim = false;

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.PowerUp);
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(() => { if (ReturnAction != null) { ReturnAction(); } });
        
		// マイページチュートリアルが終了していない場合は金策メニューに進む
		bool tuto_flag = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.PartyTop);
        // Until the PartyTop tutorial flag is set, each Begin moves the party tutorial forward.
        if(!tuto_flag)
        {
            // ミッションチェック(金策メニュー表示)
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Party);
        }
	}

	/// <summary>
	/// 必要経験値を取得する
	/// 220-225レベル上げの場合→220-224までの必要な経験値を合算する
	/// </summary>
	/// <returns>必要経験値</returns>
	int GetNeedMoney()
	{
		int money = 0;

		// Cost is the table total at index m_Level-1 minus the card's exp. Example: target 225,
		// ExpTbl[224].total of 5000 and exp of 3200 give 1800. The cost is 0 when the target is
		// not above the current level or lies past the table.
		if (m_Level - 1 < dataContainer.ExpTbl.Length && m_Level > m_CardData.level)
		{
			money = dataContainer.ExpTbl[m_Level - 1].total - m_CardData.exp;
		}
		return money;
	}

	void Confine()
	{
		// 雛形としてのカード強化
		Debug.Log("CompositionCard Start.\n");

		// 増強計算前のカードの情報
		int money = GetNeedMoney();

		// Nothing is sent when there is no cost or no level gain.
		if (money <= 0)
		{
			return;
		}

		int before_level = m_CardData.level;
		int after_level = m_Level;

		//強化前と後を比べて処理を変えます
		if (after_level <= before_level)
		{
			return;
		}
		else
		{
			Action composition_card = null;
			// Assigned after declaration so it can pass itself to PopupError.GetHandler as the
			// retry action.
			composition_card = () =>
			{
				WaitIcon.Go(0.8f);

				dataContainer.Cm.setTask(
                    dataContainer.Con.CompositionCardEx(
                        UserCardId.ToString(),
                        money.ToString(),
                        before_level,
                        after_level,
                        (compositionCardExRes) =>
                        {
                            Debug.Log("CompositionCard Complete. \n");
                            WaitIcon.Stop();

						    // On success, the money, card list and deck list caches are replaced
						    // and the card is reloaded before the result window opens.
						    if (compositionCardExRes.Rescode == 0)
						    {
							    dataContainer.UserBase.money = compositionCardExRes.Money;
							    dataContainer.UserCardList = compositionCardExRes.UserCardList.ToArray();
							    dataContainer.UserDeckList = compositionCardExRes.UserDeckList.ToArray();
							    dataContainer.UpdateUserDeck(dataContainer.UserDeckList);

							    m_CardData = dataContainer.getUserCardContainer(UserCardId);

							    // 強化した結果のレベル表示を更新する
							    if(m_CardData != null)
							    {
									m_pow_anim = true;
                                    mission_tutorial_flg = true;
									PowerUpWindow.Open(m_CardData.card_id, () => {
                                        m_pow_anim = false;
                                        mission_tutorial_flg = false;
                                        // After the window closes, the target moves one level
                                        // further if it is below max. The labels, buttons and
                                        // gauge are then redrawn from the reloaded card.
                                        if (m_Level < m_CardData.max_level)
                                        {
                                            m_Level++;
                                        }
                                        UpdateLabel();
                                        UpdateButton();
                                        UpdateSprite();
										m_LeaderCard.gameObject.SetActive(true);
                                    }
									);
							    }
						    }
						    else
						    {
							    // Failures show the result code in a popup. The caches and m_Level
							    // are left as they were.
							    string err_text = "Error Code " + compositionCardExRes.Rescode.ToString() + "：強化に失敗しました。";
							    PopupMessage.Builder builder = new PopupMessage.Builder();
							    builder
								    .setText(err_text)
								    .addButton(PopupButton.typeOk, null)
								    .open();
						    }
						    // finish is reached on both branches, after the window or popup has
						    // been opened.
						    dataContainer.Cm.finish();
						},
                        PopupError.GetHandler(composition_card),
                        () => { },
                        new System.Action<float>(WaitIcon.Progress)
                    )
                );
			};

			composition_card();
		}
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

	private void UpdateButton()
	{
		// Plus needs the current target to be affordable and below max. Minus needs the target
		// above level plus one. Power-up needs a level gain that is affordable.
		if (m_HandUni < m_NextLevelUni)
		{
			m_Colliders[(int)ButtonType.PlusOne_Long].Set(false);
		}
		else if (m_Level < m_CardData.max_level)
		{
			m_Colliders[(int)ButtonType.PlusOne_Long].Set(true);
		}
		else
		{
			m_Colliders[(int)ButtonType.PlusOne_Long].Set(false);
		}
		
		if (m_Level > m_CardData.level + 1)
		{
			m_Colliders[(int)ButtonType.MinusOne_Long].Set(true);
		}
		else
		{
			m_Colliders[(int)ButtonType.MinusOne_Long].Set(false);
		}

		if (m_Level <= m_CardData.level)
		{
			m_Colliders[(int)ButtonType.PowerUp].Set(false);
		}
		else
		{
			if (m_HandUni < m_NextLevelUni)
			{
				m_Colliders[(int)ButtonType.PowerUp].Set(false);
			}
			else
			{
				m_Colliders[(int)ButtonType.PowerUp].Set(true);
			}
		}
	}

	private void UpdateLabel()
	{
		// Returns before recomputing anything when the table has fewer than 100 rows, so the cost,
		// money and labels keep their previous values.
		if (dataContainer.ExpTbl == null || dataContainer.ExpTbl.Length < 100)
		{
			return;
		}

        // 元のカードのステータス計算を行う
        Dictionary<string, int> prev_status = MyPageData.GetAdjustCardParam(m_CardData.level, m_CardData);
        prev_status.TryGetValue("hp", out m_PrevHp);
        prev_status.TryGetValue("attack", out m_PrevAtk);
        prev_status.TryGetValue("defence", out m_PrevDef);

        // 強化後のステータス計算を行う
        Dictionary<string, int> next_status = MyPageData.GetAdjustCardParam(m_Level, m_CardData);
        next_status.TryGetValue("hp", out m_NextHp);
        next_status.TryGetValue("attack", out m_NextAtk);
        next_status.TryGetValue("defence", out m_NextDef);

		m_NextLevelUni = GetNeedMoney();
		m_HandUni = dataContainer.UserBase.money;
		m_Labels[(int)Label.HandUni].text = m_HandUni.ToString();
		m_Labels[(int)Label.NextLevelUni].text = m_NextLevelUni.ToString();
		// The cost is drawn red when it exceeds the money held, and in the fixed Color32
		// otherwise.
		if (m_NextLevelUni > m_HandUni)
		{
			m_Labels[(int)Label.NextLevelUni].color = Color.red;
		}
		else
		{
			m_Labels[(int)Label.NextLevelUni].color = new Color32(96, 232, 173, 255);
		}
		
		// 現在のレベルと強化後のレベルの差異
		int lv_diff = m_Level - m_CardData.level;
		m_Labels[(int)Label.UpLevelDiff].text = lv_diff.ToString();

		// 次のレベル
		m_Labels[(int)Label.NextLevel].text = m_Level.ToString();

		// 現在のレベル
		m_Labels[(int)Label.CurrentLevel].text = m_CardData.level.ToString();

		// カードパラメータ
		m_Labels[(int)Label.NextHp].text = m_NextHp.ToString();
		m_Labels[(int)Label.NextAtk].text = m_NextAtk.ToString();
		m_Labels[(int)Label.NextDef].text = m_NextDef.ToString();
		m_Labels[(int)Label.CurrentHp].text = m_PrevHp.ToString();
		m_Labels[(int)Label.CurrentAtk].text = m_PrevAtk.ToString();
		m_Labels[(int)Label.CurrentDef].text = m_PrevDef.ToString();

		// 次のレベルまで
		int next_exp = 0;
		// Shown only for a target strictly between the current level and max_level. The value is
		// the step between the table totals at m_Level and m_Level-1.
		if (m_Level > m_CardData.level && m_Level > 0 && m_Level < m_CardData.max_level)
		{
			next_exp = dataContainer.ExpTbl[m_Level].total - dataContainer.ExpTbl[m_Level - 1].total;
			m_Labels[(int)Label.NextExp].gameObject.SetActive(true);
			m_Labels[(int)Label.NextExp].text = "次のレベルまで " + next_exp.ToString();
		}
		else
		{
			m_Labels[(int)Label.NextExp].gameObject.SetActive(false);
		}
	}

	private void UpdateSprite()
	{
		// The element icon is refreshed on every redraw, although it depends only on the card.
		m_Sprites[(int)Sprite.Element].spriteName = MyPageData.GetElementMissionIconName(m_CardData.elementType);

		// ゲージ幅調整
		if (m_Level - 1 < dataContainer.ExpTbl.Length && m_CardData.level - 1 < dataContainer.ExpTbl.Length)
		{
			int current_diff = dataContainer.ExpTbl[m_Level - 1].total - dataContainer.ExpTbl[m_CardData.level - 1].total;
			if (m_Level == m_CardData.level)
			{
				if (current_diff > 0)
				{
					// The width is exp divided by current_diff, times GaugeWidth. The gauge is
					// hidden when that width is below the sprite's minWidth or when current_diff
					// is not positive.
					float bar_gage = (float)m_CardData.exp / (float)current_diff * GaugeWidth;

					if (bar_gage < m_Sprites[(int)Sprite.Gauge].minWidth)
					{
						m_Sprites[(int)Sprite.Gauge].gameObject.SetActive(false);
					}
					else
					{
						m_Sprites[(int)Sprite.Gauge].gameObject.SetActive(true);
						m_Sprites[(int)Sprite.Gauge].width = (int)bar_gage;
					}
				}
				else
				{
					m_Sprites[(int)Sprite.Gauge].gameObject.SetActive(false);
				}
			}
			else
			{
				m_Sprites[(int)Sprite.Gauge].gameObject.SetActive(true);
				m_Sprites[(int)Sprite.Gauge].width = GaugeWidth;
			}


		}
	}

	public override bool Prev()
	{
		// Back is refused while the result window is open. Otherwise the cancel sound plays and
		// ReturnAction runs.
		if (!m_pow_anim)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			ReturnAction();
			return true;
		}
		return false;
	}

    /// <summary>
    /// Public form of the plus tap, with the same affordability and max checks.
    /// </summary>
    public void plusOne()
    {
        if (m_Level < m_CardData.max_level && m_HandUni >= m_NextLevelUni)
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_Level++;

            // 表示更新
            UpdateLabel();
            UpdateButton();
            UpdateSprite();
        }
        else
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        }
    }

    /// <summary>
    /// Public form of the power-up tap, which goes through the same Confine checks.
    /// </summary>
    public void GoLevelUp()
    {
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        Confine();
    }
}
