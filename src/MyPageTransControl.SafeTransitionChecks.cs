/*
 * Static handlers that rebuild a menu screen from entries in a `TRANS_LOG` linked list. Most
 * screens have three handlers: a `FuncIf` predicate that reads a log node, a `FuncSetter` that
 * sets up singleton menus and then opens a manager, and an empty `FuncFin`. Each setter writes
 * state first: the first lottery tab and list index, the army page, the return callbacks,
 * list-reset flags or the profile user ID. Only after that does it call `MainMenu.OpenManager` or
 * `OpenMenu`, so the opened menu sees the values. Screens with an "Index" variant take a boxed int
 * from the stored object, and the plain variants pass -1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class MyPageTransControl
{
	/// <summary>
	/// Decides from a log node and the controller's last transition code. The lottery animation and
	/// result list codes are rejected first, even when `LastTransCode` is "LotoUnitStatusParam".
	/// Example: node "ChatMenu", last code "X", LotoMenu object active gives true; the same case
	/// with the object inactive gives false.
	/// </summary>
	private static bool Normal_MyPageSetSafeTransition_CheckDraw(LinkedListNode<TRANS_LOG> node)
	{
		if (node.Value.MyTransCode == "LotoAnimMenu" ||
			node.Value.MyTransCode == "LotoResultListMenu")
		{
			return false;
		}

		// For any node code other than the two rejected above, this last-code match alone returns
		// true, whatever the node is.
		if (Instance.LastTransCode == "LotoUnitStatusParam")
		{
			return true;
		}

		// The chat and guild log codes count only while the lottery menu's GameObject is active,
		// so a chat visited from outside the lottery screens yields false.
		switch (node.Value.MyTransCode)
		{
		case "ChatMenu":
		case "GuildChatMenu":
		case "GuildHelpChatMenu":
		case "GuildBattleLogMenu":
		case "ChatRoomMenu":
		case "ChatRoomListMenu":
		case "ChatRoomCreateMenu":
			// `activeSelf` reads the object's own active flag only, not whether its parents are
			// active in the hierarchy.
			if (MenuBaseManagerSingleton<LotoMenu>.hasInstance.gameObject.activeSelf)
			{
				return true;
			}
			break;
		}

		return false;
	}
	/// <summary>
	/// `obj` is optional. When it is non-null it must be a `UNIT_STATUS_INFO`, and the cast fails
	/// for any other type. Its fields are written into the `UnitStatusParam` singleton before the
	/// lottery menu is told to open that screen, so the screen shows the stored unit.
	/// </summary>
	private static void Normal_MyPageSetSafeTransition_FuncSetter(object obj,bool trans)
	{
		if (obj != null)	//各宝箱メニューを見ていたものとするため情報を入れる
		{
			UNIT_STATUS_INFO st_obj = (UNIT_STATUS_INFO)obj;
			// Type, index and result go in through `SetParam`, and the dummy-user value is
			// assigned directly on the next line.
			UnitStatusParam.GetInstance().SetParam(st_obj.MyType, st_obj.MyIndex, st_obj.MyRet);
			UnitStatusParam.GetInstance().m_DummyUser = st_obj.MyDummy;
		}
		// With a null `obj`, `UnitStatusParam` opens with whatever parameters it already holds.
		LotoMenu.GetInstance().SetOpenMenu(UnitStatusParam.GetInstance(), true);		//リザルトから来たので、リザルトへ戻る
		// This handler opens LotoMenu through `OpenMenu`, while every other setter here uses
		// `OpenManager`.
		MainMenu.GetInstance().OpenMenu( LotoMenu.GetInstance() );
	}

	private static void Normal_MyPageSetSafeTransition_CheckWill(object in_stack_Info)
	{
	}

	/// <summary>
	/// Runs only the chat-group test from `CheckDraw`, without the lottery-code rejection or the
	/// `LastTransCode` shortcut. Example: "GuildChatMenu" with LotoMenu active gives true;
	/// "ChatRoomMenu" with it inactive gives false, as does any other code.
	/// </summary>
	private static bool Normal_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> node)
	{
		switch (node.Value.MyTransCode)
		{
		case "ChatMenu":
		case "GuildChatMenu":
		case "GuildHelpChatMenu":
		case "GuildBattleLogMenu":
		case "ChatRoomMenu":
		case "ChatRoomListMenu":
		case "ChatRoomCreateMenu":
			if (MenuBaseManagerSingleton<LotoMenu>.hasInstance.gameObject.activeSelf)
			{
				return true;
			}
			break;
		}

		return false;
	}

	//初心者宝箱を開いていた場合に戻る
	private static void Beginner_Treasure_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		//初心者宝箱を開く
		LotoMenu.SetFirstMenu(LotoMenu.Type.BEGINNER_SU, -1);

		// `SetFirstMenu` runs before `OpenManager` so the first tab is set when the manager opens.
		// The plain handlers pass -1 as the index, and the Index handlers pass the stored value.
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	/// <summary>
	/// Every `FuncFin` in this group has an empty body, so nothing runs after the restore for these
	/// screens.
	/// </summary>
	private static void Beginner_Treasure_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
		//その時は何もしない。
	}
	private static bool Beginner_Treasure_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		//初心者宝箱を開ける時は何時でも
		return true;
	}
	/// <summary>
	/// `in_stack_Info` must be a boxed int. Unboxing null or another type throws. Example: a stored
	/// 3 gives `SetFirstMenu(BEGINNER_SU, 3)`.
	/// </summary>
	private static void Beginner_TreasureIndex_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		//初心者宝箱を開く
		LotoMenu.SetFirstMenu(LotoMenu.Type.BEGINNER_SU, (int)in_stack_Info);

		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void Beginner_TreasureIndex_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
		//その時は何もしない。
	}
	private static bool Beginner_TreasureIndex_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		//初心者宝箱を開ける時は何時でも
		return true;
	}

	//期間限定宝箱を開いていた場合に戻る
	private static void LimitedTreasure_MyPageSetSafeTransition_CheckWill_FuncSetter(object obj, bool trans)
	{
		// Same pattern for the LIMIT tab, with index -1.
		LotoMenu.SetFirstMenu(LotoMenu.Type.LIMIT, -1);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void LimitedTreasure_MyPageSetSafeTransition_CheckWill_FuncFin(object obj)
	{
	}
	private static bool LimitedTreasure_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> obj)
	{
		return true;
	}

	private static void LimitedTreasureIndex_MyPageSetSafeTransition_CheckWill_FuncSetter(object obj, bool trans)
	{
		// Unboxes the stored object as int, exactly like the beginner Index variant.
		LotoMenu.SetFirstMenu(LotoMenu.Type.LIMIT, (int)obj);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void LimitedTreasureIndex_MyPageSetSafeTransition_CheckWill_FuncFin(object obj)
	{
	}
	private static bool LimitedTreasureIndex_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> obj)
	{
		return true;
	}
	//交換ポイント宝箱を開いていた場合に戻る
	private static void TreasureFriend_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// FRIEND tab, index -1.
		LotoMenu.SetFirstMenu(LotoMenu.Type.FRIEND, -1);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureFriend_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureFriend_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	private static void TreasureFriendIndex_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// FRIEND tab with the stored int index.
		LotoMenu.SetFirstMenu(LotoMenu.Type.FRIEND, (int)in_stack_Info);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureFriendIndex_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureFriendIndex_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}

	private static void Rarelamp_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// RARE tab, index -1.
		LotoMenu.SetFirstMenu(LotoMenu.Type.RARE, -1);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void Rarelamp_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool Rarelamp_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	private static void RarelampIndex_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// RARE tab with the stored int index.
		LotoMenu.SetFirstMenu(LotoMenu.Type.RARE, (int)in_stack_Info);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void RarelampIndex_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool RarelampIndex_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//メダル専用宝箱を開いていた場合に戻る
	private static void TreasureMedal_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// MEDAL tab, index -1. MEDAL has no Index variant here, so a stored index is never applied
		// for it.
		LotoMenu.SetFirstMenu(LotoMenu.Type.MEDAL, -1);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureMedal_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureMedal_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//イベント宝箱を開いていた場合に戻る
	private static void TreasureEvent_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// EVENT tab, index -1.
		LotoMenu.SetFirstMenu(LotoMenu.Type.EVENT, -1);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureEvent_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureEvent_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	private static void TreasureEventIndex_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// EVENT tab with the stored int index.
		LotoMenu.SetFirstMenu(LotoMenu.Type.EVENT, (int)in_stack_Info);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureEventIndex_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureEventIndex_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//入替宝箱を開いていた場合に戻る
	private static void TreasureHunter_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// KILLER tab, index -1.
		LotoMenu.SetFirstMenu(LotoMenu.Type.KILLER, -1);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureHunter_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureHunter_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	private static void TreasureHunterIndex_MyPageSetSafeTransition_CheckWill_FuncSetter( object in_stack_Info, bool trans )
	{
		// KILLER tab with the stored int index.
		LotoMenu.SetFirstMenu( LotoMenu.Type.KILLER , (int)in_stack_Info );
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureHunterIndex_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureHunterIndex_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//軍団宝箱を開いていた場合に戻る
	private static void TreasureLeagi_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_obj, bool trans)
	{
		// ARMY tab, index -1. The stored object is ignored.
		LotoMenu.SetFirstMenu(LotoMenu.Type.ARMY, -1);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureLeagi_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureLeagi_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	private static void TreasureLeagiIndex_MyPageSetSafeTransition_CheckWill_FuncSetter( object in_stack_Info, bool trans )
	{
		// ARMY tab with the stored int index.
		LotoMenu.SetFirstMenu( LotoMenu.Type.ARMY , ( int )in_stack_Info );
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureLeagiIndex_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureLeagiIndex_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}

	/// <summary>
	/// The stored object is optional. When present it must be a `LOTO_ARMY_INFO`, whose `MyID`
	/// picks the army instance and `MyType` holds the page that was open.
	/// </summary>
	private static void Leagi_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		//軍団データを戻さねば
		if( in_stack_Info != null )	{
			LOTO_ARMY_INFO st_obj = (LOTO_ARMY_INFO)in_stack_Info;
			int menu_id = st_obj.MyID;
			int pageno = st_obj.MyType;	//軍団の開いていたページ

			// Example: `MyID` 2 and `MyType` 1 set `StartArmyType` to 1 on `GetInstance(2)`. The
			// menu passed to `SetOpenMenu` below comes from the parameterless `GetInstance()`.
			LotoMenuArmy.GetInstance( menu_id ).StartArmyType = pageno;
		}

		// With null info, the army menu opens with whatever `StartArmyType` it already held.
		LotoMenu.GetInstance().SetOpenMenu(LotoMenuArmy.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void Leagi_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool Leagi_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}

	//属性宝箱を開いていた場合に戻る
	private static void TreasureElement_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// ELEMENT tab, index -1.
		LotoMenu.SetFirstMenu(LotoMenu.Type.ELEMENT, -1);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureElement_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureElement_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	private static void TreasureElementIndex_MyPageSetSafeTransition_CheckWill_FuncSetter( object in_stack_Info, bool trans )
	{
		// ELEMENT tab with the stored int index.
		LotoMenu.SetFirstMenu(LotoMenu.Type.ELEMENT, (int)in_stack_Info);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureElementIndex_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureElementIndex_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}

	//スクラッチ宝箱を開いていた場合に戻る
	private static void TreasureScratch_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// SCRATCH tab, index -1.
		LotoMenu.SetFirstMenu(LotoMenu.Type.SCRATCH, -1);

		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureScratch_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureScratch_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	private static void TreasureScratchIndex_MyPageSetSafeTransition_CheckWill_FuncSetter( object in_stack_Info, bool trans)
	{
		// SCRATCH tab with the stored int index.
		LotoMenu.SetFirstMenu(LotoMenu.Type.SCRATCH, (int)in_stack_Info);

		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureScratchIndex_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureScratchIndex_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}

	//宝箱メニューを開いていた場合に戻る
	private static void LotoTop_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// No `SetFirstMenu` call here, so LotoMenu opens with whatever first-menu setting it
		// already holds.
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void LotoTop_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool LotoTop_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}

	//スクラッチカードを開いていた場合に戻る
	private static void ScratchCard_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// The scratch card screen is opened under OtherMenu, not LotoMenu, so this follows the
		// OtherMenu pattern: choose the sub-menu, then open the manager.
		OtherMenu.GetInstance().SetOpenMenu(ScratchCardMenu.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void ScratchCard_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool ScratchCard_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}

	//ステップアップ宝箱を開いていた場合に戻る
	private static void TreasureStepUp_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// STEPUP tab, index -1.
		LotoMenu.SetFirstMenu(LotoMenu.Type.STEPUP, -1);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureStepUp_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureStepUp_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	private static void TreasureStepUpIndex_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// STEPUP tab with the stored int index.
		LotoMenu.SetFirstMenu(LotoMenu.Type.STEPUP, (int)in_stack_Info);
		MainMenu.GetInstance().OpenManager(LotoMenu.GetInstance());
	}
	private static void TreasureStepUpIndex_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool TreasureStepUpIndex_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}

	//[その他]
	private static void OtherTop_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Every OtherMenu restore follows this order: first name the sub-menu with
		// `SetOpenMenu(..., true)`, then open OtherMenu through `MainMenu`.
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuTop.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherTop_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherTop_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> アイテム
	private static void OtherItem_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// The list-position reset flag is set before the item screen opens, so the list starts
		// from its reset position, not a kept scroll.
		OtherMenuItem.GetInstance().IsListPositonReset = true;
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuItem.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherItem_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherItem_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> アーティファクト
	private static void Artifact_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// The delegate reads `MyPageTransControl.Instance` when it is invoked, not when it is
		// assigned. Leaving the artifact screen therefore calls `Back()` on whatever controller
		// instance exists then.
		ArtifactMenu.GetInstance().ReturnAction = new Action(delegate
			{
				MyPageTransControl.Instance.Back();//自分
			}
		);
		OtherMenu.GetInstance().SetOpenMenu(ArtifactMenu.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void Artifact_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool Artifact_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> ルール
	private static void OtherRule_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Rule screen takes its return callback through a method, not a field, but the callback is
		// the same `Back()` call.
		OtherMenuRule.GetInstance().SetReturnAct(new Action(delegate
			{
				MyPageTransControl.Instance.Back();//自分
			}
		));
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuRule.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherRule_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherRule_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> カードリスト
	private static void OtherCardList_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuCardList.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherCardList_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherCardList_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> ダウンロード
	private static void OtherDownload_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuDownload.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherDownload_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherDownload_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> 遊び方
	private static void OtherHowToPlay_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuHowToPlay.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherHowToPlay_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherHowToPlay_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> プロフィール
	private static void OtherProfile_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Profile return goes through the same `Back()` callback, assigned to the `m_ReturnAct`
		// field.
		OtherMenuProfile.GetInstance().m_ReturnAct = new Action(delegate
			{
				MyPageTransControl.Instance.Back();//自分
			}
		);
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfile.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherProfile_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherProfile_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> プロフィール -> ブロックリスト
	private static void OtherProfileBlockList_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Block list gets the `Back()` callback and a list reset before it opens.
		OtherMenuProfileBlockList.GetInstance().ReturnAction = new Action(delegate
			{
				MyPageTransControl.Instance.Back();//自分
			}
		);
		// Set before `OpenManager` so the reset applies to this opening.
		OtherMenuProfileBlockList.GetInstance().ResetListPosition = true;
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfileBlockList.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherProfileBlockList_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherProfileBlockList_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> プロフィール -> お気に入りリスト
	private static void OtherProfileFavList_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Favourites list mirrors the block-list setup: `Back()` callback, list reset, then open.
		OtherMenuProfileFavList.GetInstance().ReturnAction = new Action(delegate
			{
				MyPageTransControl.Instance.Back();//自分
			}
		);
		OtherMenuProfileFavList.GetInstance().ResetListPosition = true;
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuProfileFavList.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherProfileFavList_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherProfileFavList_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//フレンドのプロフィール
	private static void FriendProfile_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Friend profile gets the `Back()` callback and the user ID before opening.
		FriendProfile.GetInstance().m_ReturnAct = new Action(delegate
			{
				MyPageTransControl.Instance.Back();//自分
			}
		);
		// `in_stack_Info` must be a boxed long. A boxed int or null throws when unboxed.
		FriendProfile.GetInstance().m_UserID = (long)in_stack_Info;
		OtherMenu.GetInstance().SetOpenMenu(FriendProfile.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void FriendProfile_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	/// <summary>
	/// Rejects a node whose previous node has the same code and the same user ID, so two
	/// consecutive log entries for one profile restore it once. Example: IDs 100 and 100 give
	/// false; 100 and 200 give true; a different previous code gives true.
	/// </summary>
	private static bool FriendProfile_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> node)
	{
		//直前と同じユーザーのプロフィールなら戻さない
		if (node.Previous.Value.MyTransCode == node.Value.MyTransCode)
		{
			// Both log objects are unboxed as long, so each must hold a boxed long for this
			// comparison.
			if ((long)node.Previous.Value.MyTransObject == (long)node.Value.MyTransObject)
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Does not set `IsStartMode`, so the story menu opens in whatever mode it last held. The two
	/// handlers below set the mode first.
	/// </summary>
	private static void OtherStory_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherStory_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherStory_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//ストーリー
	private static void OtherMainStory_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Main story mode is assigned before `OpenManager` so the story menu starts there.
		OtherMenuStory.GetInstance().IsStartMode = OtherMenuStory.ViewMode.MainStory;
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherMainStory_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherMainStory_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//イベント
	private static void OtherEventStory_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Event story mode, assigned before opening for the same reason.
		OtherMenuStory.GetInstance().IsStartMode = OtherMenuStory.ViewMode.EventStory;
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuStory.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherEventStory_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherEventStory_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> シリアルコード
	private static void OtherSerialCode_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Serial code screen uses the plain OtherMenu pattern with no extra setup.
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuSerialCode.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherSerialCode_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherSerialCode_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//その他->設定
	private static void OtherSetting_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Settings screen, plain OtherMenu pattern.
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuSetting.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherSetting_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherSetting_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> フレンド
	private static void OtherFriend_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// Friend list, plain OtherMenu pattern.
		OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriend.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherFriend_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherFriend_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		return true;
	}
	//[その他] -> フレンド -> フレンド申請の同意メニュー
	private static void OtherFriendConsent_MyPageSetSafeTransition_CheckWill_FuncSetter(object in_stack_Info, bool trans)
	{
		// The friend-request consent screen gets the `Back()` callback before it opens, like the
		// profile screens.
		OtherMenuFriendConsent.GetInstance().m_ReturnAct = new Action(delegate
			{
				MyPageTransControl.Instance.Back();//自分
			}
		);

		OtherMenu.GetInstance().SetOpenMenu(OtherMenuFriendConsent.GetInstance(), true);
		MainMenu.GetInstance().OpenManager(OtherMenu.GetInstance());
	}
	private static void OtherFriendConsent_MyPageSetSafeTransition_CheckWill_FuncFin(object in_obj)
	{
	}
	private static bool OtherFriendConsent_MyPageSetSafeTransition_CheckWill_FuncIf(LinkedListNode<TRANS_LOG> in_obj)
	{
		// Always true: any consent-screen log entry is restored.
		return true;
	}
}
