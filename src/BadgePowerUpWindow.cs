/*
 * Runs a popup where the player spends composition items to raise a badge's power. Open loads the
 * prefab. _Open resets the counters, places the badge effect under the frame and starts its before
 * clip, then asks the server for the item and its per-use cap. The window is shown only when that
 * reply arrives: UpdateView fills the labels and binds the buttons, and the window appears. The
 * plus and minus handlers keep m_UsedItemNum between zero and the smaller of the cap and the owned
 * count. Confirming sends that count, swaps in the updated badge and plays the level-up effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using CalreTo;
using CalreTo.SummonRoad;

public class BadgePowerUpWindow : PopupStackable
{
	/// <summary>
	/// Index use: 0 badge name, 1 current power, 2 preview power, 3 owned count, 4 chosen count, 5
	/// warning text.
	/// </summary>
	[SerializeField] List<UILabel>			m_Labels = new List<UILabel>();
	[SerializeField] List<UISprite>		 m_Sprites = new List<UISprite>();
	/// <summary>
	/// Index use: 0 confirm, 1 plus tap, 2 minus tap, 3 close.
	/// </summary>
	[SerializeField] List<OnClickCallAction>  m_Click = new List<OnClickCallAction>();
	/// <summary>
	/// Index 0 is enabled while plus can still raise the count, index 1 while minus can still lower
	/// it; see UpdateButtonColl.
	/// </summary>
	[SerializeField] List<ButtonCollider> m_ButtonColl = new List<ButtonCollider>();
	[SerializeField] UISprite m_Frame = null;
	/// <summary>
	/// Only SetWarning enables or disables this, through its touch flag.
	/// </summary>
	[SerializeField] ButtonCollider		  m_Confine = null;
	[SerializeField] BadgeAnimManager	  m_PrefabEffect = null;
	
	private BadgeAnimManager					m_Effect = null;
	private Animator						 m_EffectAnimator = null;
	private UserBadgeContainer			 m_UserBadgeParam = null;
	/// <summary>
	/// The number of items chosen for the next composition. It is reset to 0 on open and after a
	/// successful composition.
	/// </summary>
	private int								 m_UsedItemNum = 0;
	private int								 m_PowerUpItemCount = 0;
	private bool isEffectPlay = false;
	private System.Action m_ConfineAction = null;
	/// <summary>
	/// Filled in Awake and keyed by GameObject name; UpdateView indexes "PlusButton" and
	/// "MinusButton", so both must be present.
	/// </summary>
	Dictionary<string, OnLongPress> m_LongPress = null;

	public static void Open(UserBadgeContainer badge, System.Action confine_act = null)
	{
		PopupBase.load<BadgePowerUpWindow>("Prefabs/Frontmost/BadgePowerUpWindow")._Open(badge, confine_act);
	}
	
	void _Open(UserBadgeContainer badge, System.Action confine_act)
	{
		// A null badge returns at once, and the window stays hidden from Awake.
		if (badge == null) { return; }
		// The effect is created once per window instance and reused on later opens.
		if (m_Effect == null)
		{
			m_Effect = (BadgeAnimManager)Instantiate(m_PrefabEffect);
			m_Effect.transform.parent = m_Frame.transform;
			m_Effect.transform.localPosition = new Vector3(-227, 0, -0.9f);
			m_Effect.transform.localScale = Vector3.one;
		}
		m_UserBadgeParam = badge;
		m_ConfineAction = confine_act;
		m_Effect.gameObject.SetActive(false);
		// The window stays hidden until the server reply; UpdateView activates it again.
		this.gameObject.SetActive(false);
		isEffectPlay = false;
		m_UsedItemNum = 0;
		m_PowerUpItemCount = 0;
		m_Effect.gameObject.SetActive(true);
		m_EffectAnimator = m_Effect.GetComponent<Animator>();
		// Without an Animator this returns before the item request, so the window is never shown.
		if (m_EffectAnimator == null) { return; }
		m_EffectAnimator.Play("ani_badge_before");
		string beforeItemName = MyPageData.GetBadgeIconName(m_UserBadgeParam.badge_id, m_UserBadgeParam.rarity);
		m_Effect.Set(beforeItemName, beforeItemName);
		
		GetPowerUpItemList();

	}

	void GetPowerUpItemList()
	{
		// The lambda refers to itself so the error handler can rerun the same request on retry.
		System.Action badge_composition_item = null;
		badge_composition_item = () => {
			WaitIcon.Go(0.8f); // 通信中くるくる開始
			dataContainer.Cm.setTask(
				dataContainer.Con.GetBadgeCompositionItem (
					m_UserBadgeParam.user_badge_id,
					(GetBadgeCompositionItemResponse GetBadgeCompositionItemRes) => {
						Debug.Log ("GetBadgeCompositionItem Complete.\n");
		
						// Only the first entry of the returned item list is cached and used by the
						// rest of the window.
						dataContainer.BadgeCompositionItem = GetBadgeCompositionItemRes.BadgeItemList [0];
						dataContainer.BadgeCompositionItemMaxNum = GetBadgeCompositionItemRes.MaxNum;
						dataContainer.Cm.finish ();
						WaitIcon.Stop ();

						// Contents are filled before SetScaleUpWindow runs appear, so the window
						// opens already populated.
						UpdateView ();
						SetScaleUpWindow ();
				},
					PopupError.GetHandler (badge_composition_item), // 結果をハンドルしないとタスクが終了しない
					() => {},
					WaitIcon.Progress
				)
			);
		};
		badge_composition_item();
	}
	
	void UpdateView()
	{
		this.gameObject.SetActive(true);
		m_Labels[0].text = m_UserBadgeParam.badge_name;
		m_Labels[1].text = m_UserBadgeParam.power.ToString();
		float powerUp = GetAfterPower();
		m_Labels[2].text = powerUp.ToString();
		m_Labels[3].text = dataContainer.BadgeCompositionItem.count.ToString()+"個所持";
		m_Labels[4].text = m_UsedItemNum.ToString();
		
		SetWarning(m_UserBadgeParam.rarity);

		m_Sprites[0].gameObject.SetActive(false);

		int itemId = dataContainer.BadgeCompositionItem.item_id;
		// The item id is zero-padded to three digits, e.g. id 7 gives "tx_i_item007".
		m_Sprites[2].spriteName = "tx_i_item"+itemId.ToString("D3");
		m_Sprites[2].MakePixelPerfect();
		m_Sprites[2].transform.localScale = Vector3.one * 0.7f;
		
		// Each UpdateView call assigns these handlers again, replacing the previous ones rather
		// than adding to them.
		m_Click[0].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			System.Action composition_badge = null;

			composition_badge = () => {
				WaitIcon.Go(0.8f); // 通信中くるくる開始
				dataContainer.Cm.setTask(
					dataContainer.Con.CompositionBadge (
						m_UserBadgeParam.user_badge_id,
						m_UsedItemNum, 
						(CompositionBadgeResponse CompositionBadgeRes) => {

							// Only rescode 0 refreshes the cached badge, card and item lists; any
							// other code logs and leaves the window as it was.
							if (CompositionBadgeRes.Rescode == 0)
							{	
								dataContainer.UserBadgeList = CompositionBadgeRes.UserBadgeList.ToArray();
								dataContainer.UserCardList = CompositionBadgeRes.UserCardList.ToArray();
								dataContainer.UserItemList = CompositionBadgeRes.UserItemList.ToArray();
								dataContainer.BadgeCompositionItem = CompositionBadgeRes.BadgeItemList[0];
								dataContainer.BadgeCompositionItemMaxNum = CompositionBadgeRes.MaxNum;
								Debug.Log ("CompositionBadge Complete.\n");
								// エフェクト最初の画像の準備
								int beforeRarity = (int)m_UserBadgeParam.rarity;
								// The old rarity was captured before this lookup. If no badge
								// matches, m_UserBadgeParam keeps its old values, and the before
								// and after icons come out the same.
								for (int i=0; i<dataContainer.UserBadgeList.Length; i++)
								{
									if (m_UserBadgeParam.user_badge_id == dataContainer.UserBadgeList[i].user_badge_id)
									{
										m_UserBadgeParam = dataContainer.UserBadgeList[i];
										break;
									}
								}

								int afterRarity = m_UserBadgeParam.rarity;

								string beforeItemName = MyPageData.GetBadgeIconName(m_UserBadgeParam.badge_id, beforeRarity);
								string afterItemName = MyPageData.GetBadgeIconName(m_UserBadgeParam.badge_id, afterRarity); 
								m_Effect.Set(beforeItemName, afterItemName);
								// エフェクトアニメ開始
								m_EffectAnimator.Play("ani_badge_lvup");
								isEffectPlay = true;
								// Cleared before UpdateView so the labels and buttons start from a
								// fresh selection at the new power.
								m_UsedItemNum = 0;
								CommonAudio.PlaySE(CommonAudio.SE.UNIT_LVUP);
								UpdateView();
							}else{
								Debug.Log ("CompositionBadge Error");
							}
							// The task is finished on both branches so the task queue can move on
							// even when the rescode is nonzero.
							dataContainer.Cm.finish ();
							WaitIcon.Stop ();
						},
						PopupError.GetHandler (composition_badge), // 結果をハンドルしないとタスクが終了しない
						() => {},
						WaitIcon.Progress
					)
				);
			};
			composition_badge();
		};

		// Long-press repeats pass true, so holding at a limit does not repeat the cancel sound.
		m_LongPress["PlusButton"].reAction = () =>
		{
			SetPlusButton(true);
		};
		m_Click[1].m_Action = () =>
		{
			SetPlusButton(false);
		};

		m_LongPress["MinusButton"].reAction = () =>
		{
			SetMinusButton(true);
		};
		m_Click[2].m_Action = () =>
		{
			SetMinusButton(false);
		};
		
		m_Click[3].m_Action = () => {
			this.close();
		};

		UpdateButtonColl ();
	}
	
	/// <summary>
	/// The sound is chosen before the count changes. The count is then raised by one and clamped to
	/// the cap and then to the owned count. Example: cap 10, owned 3, count 3 gives 4, which is
	/// clamped back to 3. With a cap of 0, the count always ends at 0.
	/// </summary>
	void SetPlusButton(bool longPress)
	{
		if ((m_UsedItemNum >= dataContainer.BadgeCompositionItemMaxNum) ||
			(dataContainer.BadgeCompositionItemMaxNum == 0) ||
			(m_UsedItemNum >= dataContainer.BadgeCompositionItem.count) ||
			(dataContainer.BadgeCompositionItem.count == 0))
		{
			if (longPress == false)
			{
				CommonAudio.PlaySE (CommonAudio.SE.CANCEL);
			}
		}else{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		}
		m_UsedItemNum = m_UsedItemNum + 1;
		if (m_UsedItemNum >= dataContainer.BadgeCompositionItemMaxNum)
		{
			m_UsedItemNum = dataContainer.BadgeCompositionItemMaxNum;
		}
		if (m_UsedItemNum >= dataContainer.BadgeCompositionItem.count)
		{
			m_UsedItemNum = dataContainer.BadgeCompositionItem.count;
		}
		m_Labels[4].text = m_UsedItemNum.ToString();
		m_Labels[2].text = GetAfterPower().ToString();

		SetWarning(m_UserBadgeParam.rarity);

		UpdateButtonColl ();
	}

	/// <summary>
	/// Lowers the count by one, but never below 0, and forces it to 0 whenever the owned count is 0
	/// or less.
	/// </summary>
	void SetMinusButton(bool longPress)
	{
		if ((m_UsedItemNum <= 0) || (dataContainer.BadgeCompositionItem.count <= 0))
		{
			if (longPress == false)
			{
				CommonAudio.PlaySE (CommonAudio.SE.CANCEL);
			}
		}else{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		}
		m_UsedItemNum = m_UsedItemNum - 1;
		if ((m_UsedItemNum <= 0) || (dataContainer.BadgeCompositionItem.count <= 0))
		{
			m_UsedItemNum = 0;
		}
		m_Labels[4].text = m_UsedItemNum.ToString();
		m_Labels[2].text = GetAfterPower().ToString();

		SetWarning(m_UserBadgeParam.rarity);

		UpdateButtonColl ();
	}

	void SetScaleUpWindow()
	{
		appear (null);
	}

	/// <summary>
	/// These conditions mirror the ones under which the plus and minus handlers play the cancel
	/// sound.
	/// </summary>
	void UpdateButtonColl()
	{
		if ((m_UsedItemNum >= dataContainer.BadgeCompositionItemMaxNum) ||
			(m_UsedItemNum >= dataContainer.BadgeCompositionItem.count)) {
			m_ButtonColl[0].Set (false);
		} else {
			m_ButtonColl[0].Set (true);
		}
				
		if ((m_UsedItemNum <= 0) || (dataContainer.BadgeCompositionItem.count <= 0)) {
			m_ButtonColl[1].Set (false);
		} else {
			m_ButtonColl[1].Set (true);
		}
	}

	/// <summary>
	/// Each item adds 0.5 power, e.g. power 12 with 3 items previews 13.5.
	/// </summary>
	float GetAfterPower()
	{
		return m_UserBadgeParam.power + (0.5f * m_UsedItemNum);
	}

	/// <summary>
	/// Only rarities 2 to 4 can set touch to true. That happens once at least one item is chosen
	/// and enough are owned, including when the cap message shows. Rarity 3, for example, compares
	/// the preview against BADGE_POWER[4]. Rarity 5 shows the maximum message. Other rarities leave
	/// label 5 unchanged and disable m_Confine.
	/// </summary>
	void SetWarning(int rarity)
	{
		float powerUp = GetAfterPower();
		bool touch = false;
		Debug.Log ("rarity: " + rarity.ToString ());
		if (rarity >= 2 && rarity <= 4) {
			if (dataContainer.BadgeCompositionItem.count < m_UsedItemNum) {
				m_Labels [5].text = "素材が不足しています。";
			} else if (m_UsedItemNum < 1) {
				m_Labels [5].text = string.Empty;
			} else if (powerUp >= ServerConst.BADGE_POWER [rarity + 1]) {
				m_Labels [5].text = "この素材ではこれ以上の強化はできません。";
				touch = true;
			} else {
				m_Labels [5].text = string.Empty;
				touch = true;
			}
		} else if (rarity == 5) {
			m_Labels [5].text = "これ以上の強化はできません。";
		}

		m_Confine.Set(touch);
	}

	void Awake ()
	{
		// Long-press components are gathered here, before anything can open the window, because
		// UpdateView needs them.
		m_LongPress = MyPageUtility.ListupComponent<OnLongPress>(this.gameObject, false);

		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Escape closes the window only on Android and in the editors. It is ignored while the wait
	/// icon runs or until the effect's current state has played through once (normalizedTime below
	/// 1).
	/// </summary>
	void EscapeKeyAction()
	{
		if (Application.platform != RuntimePlatform.Android &&
			Application.platform != RuntimePlatform.WindowsEditor &&
			Application.platform != RuntimePlatform.OSXEditor) { return; }
		if (WaitIcon.IsMoving()) { return; }
		if (!Input.GetKeyUp(KeyCode.Escape)) { return; }
		if (m_EffectAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) { return; }
		this.close ();
	}

	void Update()
	{
		EscapeKeyAction ();
	}

	/// <summary>
	/// The callback passed to Open runs first, then the effect object is destroyed before the base
	/// close.
	/// </summary>
	public override void close()
	{
		if (m_ConfineAction != null)
		{
			m_ConfineAction ();
		}
		Destroy(m_Effect.gameObject);
		base.close();
	}
}
