/*
 * Drives a confirmation window that either offers to use a recovery or time-skip item or, when the
 * user lacks enough of it, sends them to the shop. One of four public Open methods records the
 * check type and its context, then OpenItemCheck counts the owned items of a kind, picks ItemPlay
 * or GoShop mode and fills the labels from a text id. The OK button then either validates and
 * sends the matching server request or runs the shop action. Server callbacks close the window,
 * run the caller's item-play action and show a message chosen by check type.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes sure a WindowController exists, because Init reads it with GetComponent and every open and
/// close goes through it.
/// </summary>
[RequireComponent(typeof(WindowController))]
public class ItemCheckWindow : MonoBehaviour
{
	public UIButton okBtn;
	public UiLabelTextId titleLabel;
	public UiLabelTextId infoLabel;
	public UiLabelTextId okLabel;
	public UiLabelTextId cancelLabel;
	public KotodamaItem itemComponent;

	SystemWindowController systemWindow;

	enum CheckItemType
	{
		None = 0,
		AuditionItem,
		VsItem,
		WorkRecoveryItem,
		WorkTimeItem,
	}

	enum CheckMode
	{
		None = 0,
		ItemPlay,
		GoShop,
	}

	CheckItemType checkType = CheckItemType.None;
	CheckMode checkMode = CheckMode.None;

	System.Action toShopAction = null;
	System.Action itemPlayAction = null;

	m_Audition mAudition = null;
	m_Work mWork = null;
	u_Work uWork = null;
	m_Item mItem = null;

	bool isInit = false;

	WindowController windowCtrl;

	/// <summary>
	/// The isInit guard keeps the OK callback from being added twice. Init runs from Awake, so
	/// windowCtrl is only set once Awake has run.
	/// </summary>
	private void Init()
	{
		if(isInit)
		{
			return;
		}

		isInit = true;

		windowCtrl = GetComponent<WindowController>();

		EventDelegate.Add(okBtn.onClick, new EventDelegate.Callback(OkBtnDelegate));
	}

	private void Awake()
	{
		Init();
	}

	public void OpenAuditionItemCheck(SystemWindowController sys_win, m_Audition ma, System.Action to_shop_action = null, System.Action item_play_action = null)
	{
		checkType = CheckItemType.AuditionItem;
		mAudition = ma;
		// The audition check uses the audition's own pointKind as the item kind, while the other
		// three pass fixed kinds 10, 4 and 12.
		OpenItemCheck(sys_win, ma.pointKind, to_shop_action, item_play_action);
	}

	public void OpenVsItemCheck(SystemWindowController sys_win, m_Audition ma, System.Action to_shop_action = null, System.Action item_play_action = null)
	{
		checkType = CheckItemType.VsItem;
		mAudition = ma;
		OpenItemCheck(sys_win, 10, to_shop_action, item_play_action);
	}

	public void OpenWorkRecoveryItemCheck(SystemWindowController sys_win, m_Work mw, System.Action to_shop_action = null, System.Action item_play_action = null)
	{
		checkType = CheckItemType.WorkRecoveryItem;
		mWork = mw;
		OpenItemCheck(sys_win, 4, to_shop_action, item_play_action);
	}

	public void OpenWorkTimeItemCheck(SystemWindowController sys_win, System.Action to_shop_action = null, System.Action item_play_action = null)
	{
		// Cleared here and set to the work in progress inside OpenItemCheck, so an earlier open
		// leaves no stale work behind.
		timeShortUWork = null;
		checkType = CheckItemType.WorkTimeItem;
		OpenItemCheck(sys_win, 12, to_shop_action, item_play_action);
	}

	private void OpenItemCheck(SystemWindowController sys_win, int kind, System.Action to_shop_action = null, System.Action item_play_action = null)
	{
		systemWindow = sys_win;
		toShopAction = to_shop_action;
		itemPlayAction = item_play_action;

		windowCtrl.Open();

		List<m_Item> ml = ItemWork.GetMstItemKindList(kind);
		List<u_Item> ul = ItemWork.GetUserItemKindList(kind);
		bool play_item_flag = false;
		int nowWorkingSkipItemNum = 0;

		if(checkType == CheckItemType.WorkTimeItem)
		{
			timeShortUWork = WorkCalc.NowWorking();

			nowWorkingSkipItemNum = WorkCalc.NowWorkingSkipItemNum();

			// Adds up the owned counts of every item entry. Play is chosen when the total covers
			// the number the current work needs: needing 3 while owning 2+1 gives play, owning
			// only 2 gives shop. A need of 0 with no items owned still gives play.
			int user_skipItemNum = 0;
			foreach(var n in ul)
			{
				user_skipItemNum += n.num;
			}

			if(nowWorkingSkipItemNum <= user_skipItemNum)
			{
				play_item_flag = true;
			}
		}
		else
		{
			// For the other types, play is chosen if any owned entry has num above 0. An empty
			// list leaves play_item_flag false, so the window goes to the shop.
			foreach(var n in ul)
			{
				if(n.num > 0)
				{
					play_item_flag = true;
				}
			}
		}

		// The master list must hold at least one entry, because its first item is what gets used
		// and shown.
		mItem = ml[0];
		itemComponent.InitItemId(ml[0].id);

		if(play_item_flag)
		{
			checkMode = CheckMode.ItemPlay;

			switch(checkType)
			{
			case CheckItemType.AuditionItem:
				// Each type's play text id is one below its shop text id, for example 50300150 and
				// 50300151.
				SetItemCheckTest(50300150);
				break;
			case CheckItemType.VsItem:
				SetItemCheckTest(50300160);
				break;
			case CheckItemType.WorkRecoveryItem:
				SetItemCheckTest(50300140);
				break;
			case CheckItemType.WorkTimeItem:
				SetItemCheckTest(50300170, nowWorkingSkipItemNum);
				break;
			}
		}
		else
		{
			checkMode = CheckMode.GoShop;
			
			switch(checkType)
			{
			case CheckItemType.AuditionItem:
				SetItemCheckTest(50300151);
				break;
			case CheckItemType.VsItem:
				SetItemCheckTest(50300161);
				break;
			case CheckItemType.WorkRecoveryItem:
				SetItemCheckTest(50300141);
				break;
			case CheckItemType.WorkTimeItem:
				SetItemCheckTest(50300171, nowWorkingSkipItemNum);
				break;
			}
		}
	}

	/// <summary>
	/// Title, info, OK and cancel come from sub-indices 1 to 4 of the same text id. Only a positive
	/// count is written into the info label, and only the time item passes one.
	/// </summary>
	private void SetItemCheckTest(int text_id, int tgt_item_num = 0)
	{
		titleLabel.SetText(text_id, 1);
		infoLabel.SetText(text_id, 2);
		okLabel.SetText(text_id, 3);
		cancelLabel.SetText(text_id, 4);

		Debug.Log(infoLabel.GetTextString() + "tgt_item_num=" + tgt_item_num);

		if(tgt_item_num > 0)
		{
			infoLabel.LabelReplaceP1ReWrite(tgt_item_num);
		}
	}

	private void OkBtnDelegate()
	{
		if(checkMode == CheckMode.ItemPlay)
		{
			switch(checkType)
			{
			case CheckItemType.AuditionItem:
			case CheckItemType.VsItem:
				// For audition and vs checks, when CheckIconItem returns true for the audition's
				// point kind and volume, a message is shown and the window closes without sending
				// a request.
				if(KotodamaIconKind.CheckIconItem(mAudition.pointKind, 0, mAudition.pointVol))
				{
					systemWindow.SystemWindowOpen(50300143);
					windowCtrl.Close();
					return;
				}
				KotodamaHttpAccessor.chara_StaminaRecover(mItem.id, OnFinishchara_StaminaRecover);
				break;
			case CheckItemType.WorkRecoveryItem:
				KotodamaHttpAccessor.chara_StaminaRecover(mItem.id, OnFinishchara_StaminaRecover);
				break;
			case CheckItemType.WorkTimeItem:
				// Checks the work captured when the window opened, not a fresh read. If that work
				// has ended, or IsNotCancel is true, a message is shown instead of sending the
				// request.
				if(WorkCalc.GetState(timeShortUWork) == WorkCalc.State.End)
				{
					systemWindow.SystemWindowOpen(50356013);
					windowCtrl.Close();
					return;
				}

				if(WorkCalc.IsNotCancel(timeShortUWork))
				{
					systemWindow.SystemWindowOpen(50356014);
					windowCtrl.Close();
					return;
				}

				KotodamaHttpAccessor.work_TimeShortening(mItem.id, OnFinishwork_TimeShortening);
				break;
			}
		}
		else
		{
			// The caller's shop action runs once and is then cleared, so a second click falls
			// through to loading the shop scene.
			if(toShopAction != null)
			{
				toShopAction();
				toShopAction = null;
			}
			else
			{
				GameMain.instance.CallScene(GameScene.shop);
			}
		}
	}

	/// <summary>
	/// Ignores recvData and finishes through OnFinish whatever the result code is.
	/// </summary>
	int OnFinishchara_StaminaRecover(HttpRecvData_chara_StaminaRecover recvData)
	{
		Debug.Log("OnFinishchara_StaminaRecover");

		OnFinish();

		return 0;
	}

	u_Work timeShortUWork;

	int OnFinishwork_TimeShortening(HttpRecvData_work_TimeShortening recvData)
	{
		// On WorkUpdated the window closes, the item-play action runs and a separate message
		// replaces the type-based one. Every other code goes to OnFinish.
		if(recvData.r == HttpRecvDataBase.RCode.WorkUpdated)
		{
			windowCtrl.Close();

			if(itemPlayAction != null)
			{
				itemPlayAction();
			}

			systemWindow.SystemWindowOpen(50356015);

			return 0;
		}

		Debug.Log("OnFinishwork_TimeShortening");

		OnFinish();

		return 0;
	}

	/// <summary>
	/// The message is chosen by checkType, so checkType None closes the window and runs the action
	/// without showing a message.
	/// </summary>
	void OnFinish ()
	{
		windowCtrl.Close();

		if(itemPlayAction != null)
		{
			itemPlayAction();
		}

		switch(checkType)
		{
		case CheckItemType.AuditionItem:
			systemWindow.SystemWindowOpen(50300152);
			break;
		case CheckItemType.VsItem:
			systemWindow.SystemWindowOpen(50300162);
			break;
		case CheckItemType.WorkRecoveryItem:
			systemWindow.SystemWindowOpen(50300142);
			break;
		case CheckItemType.WorkTimeItem:
			systemWindow.SystemWindowOpen(50300172);
			break;
		}
	}
}
