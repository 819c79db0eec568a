/*
 * A deck sort window that holds one sort mode and one order and hands both to the caller when OK
 * is pressed. The eight sort buttons act as a radio group: each handler ignores its flag and
 * stores its mode, then SortButtonUpdate marks only the matching button active. The order toggle
 * maps on to Asc and off to Desc. A caller gets the result only after registering through
 * SetOkAction; with no action set, OK does nothing.
 */
using System;
using UnityEngine;


public class CardSortDeckWindow : WindowController
{
	public UIButton OkBtn;

	public UIButtonOnOff AscOrDesc;

	public UIButtonOnOff sortProgramOnOff;
	public UIButtonOnOff sortGetTimeOnOff;
	public UIButtonOnOff sortLevelOnOff;
	public UIButtonOnOff sortPowerOnOff;
	public UIButtonOnOff sortAttrOnOff;
	public UIButtonOnOff sortCostOnOff;
	public UIButtonOnOff sortRarityOnOff;
	public UIButtonOnOff sortTypeOnOff;

	public CardSortFilterSetting.SortMode			sortMode;	
	public CardSortFilterSetting.SortOrder			sortOrder;	

	Action<CardSortFilterSetting.SortMode, CardSortFilterSetting.SortOrder> SortOkAction;
	

	void Awake()
	{
		InitWindowController();

		// コールバック設定
		EventDelegate.Add(OkBtn.onClick, OkOnClickDelegate );

		// The order toggle is wired before the sort buttons. The call below then passes sortOrder
		// through the same handler, so any value other than Asc ends up as Desc.
		AscOrDesc.SetAction( SortOrderOnOffAction, true );

		sortProgramOnOff.SetAction( sortProgramOnOffAction );
		sortGetTimeOnOff.SetAction( sortGetTimeOnOffAction );
		sortLevelOnOff.SetAction( sortLevelOnOffAction );
		sortPowerOnOff.SetAction( sortPowerOnOffAction );
		sortAttrOnOff.SetAction( sortAttrOnOffAction );
		sortCostOnOff.SetAction( sortCostOnOffAction );
		sortRarityOnOff.SetAction( sortRarityOnOffAction );
		sortTypeOnOff.SetAction( sortTypeOnOffAction );

		SortOrderOnOffAction( ( sortOrder == CardSortFilterSetting.SortOrder.Asc ) );

		// Syncs the buttons with the inspector-set sortMode, so only the matching button shows
		// active when the window opens.
		SortButtonUpdate();
	}



	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateWindowController();
	}


	public void SetOkAction( Action<CardSortFilterSetting.SortMode, CardSortFilterSetting.SortOrder> action )
	{
		SortOkAction = action;
	}

	private void OkOnClickDelegate()
	{
		if ( SortOkAction != null )
		{
			// Only reports the current pair; the window does not close or reset here, so pressing
			// OK again sends the same values.
			SortOkAction( sortMode, sortOrder );
		}
	}

	private void SortButtonUpdate()
	{
		sortProgramOnOff.ChangeActive( ( sortMode == CardSortFilterSetting.SortMode.Program ) );
		sortGetTimeOnOff.ChangeActive( ( sortMode == CardSortFilterSetting.SortMode.GetTime ) );
		sortLevelOnOff.ChangeActive( ( sortMode == CardSortFilterSetting.SortMode.Level ) );
		sortPowerOnOff.ChangeActive( ( sortMode == CardSortFilterSetting.SortMode.Power ) );
		sortAttrOnOff.ChangeActive( ( sortMode == CardSortFilterSetting.SortMode.Attr ) );
		sortCostOnOff.ChangeActive( ( sortMode == CardSortFilterSetting.SortMode.Cost ) );
		sortRarityOnOff.ChangeActive( ( sortMode == CardSortFilterSetting.SortMode.Rarity ) );
		sortTypeOnOff.ChangeActive( ( sortMode == CardSortFilterSetting.SortMode.Type ) );
	}
	/// <summary>
	/// The flag is ignored, so pressing an already active button keeps its mode selected instead of
	/// clearing the sort mode.
	/// </summary>
	private void sortProgramOnOffAction( bool flag )
	{
		sortMode = CardSortFilterSetting.SortMode.Program;
		SortButtonUpdate();
	}
	private void sortGetTimeOnOffAction( bool flag )
	{
		sortMode = CardSortFilterSetting.SortMode.GetTime;
		SortButtonUpdate();
	}
	private void sortLevelOnOffAction( bool flag )
	{
		sortMode = CardSortFilterSetting.SortMode.Level;
		SortButtonUpdate();
	}
	private void sortPowerOnOffAction( bool flag )
	{
		sortMode = CardSortFilterSetting.SortMode.Power;
		SortButtonUpdate();
	}
	private void sortAttrOnOffAction( bool flag )
	{
		sortMode = CardSortFilterSetting.SortMode.Attr;
		SortButtonUpdate();
	}
	private void sortCostOnOffAction( bool flag )
	{
		sortMode = CardSortFilterSetting.SortMode.Cost;
		SortButtonUpdate();
	}
	private void sortRarityOnOffAction( bool flag )
	{
		sortMode = CardSortFilterSetting.SortMode.Rarity;
		SortButtonUpdate();
	}
	private void sortTypeOnOffAction( bool flag )
	{
		sortMode = CardSortFilterSetting.SortMode.Type;
		SortButtonUpdate();
	}

	private void SortOrderOnOffAction( bool flag )
	{
		if ( flag == true )
		{
			sortOrder = CardSortFilterSetting.SortOrder.Asc;
		}
		else
		{
			sortOrder = CardSortFilterSetting.SortOrder.Desc;
		}
	}
}
