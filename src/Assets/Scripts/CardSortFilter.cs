/*
 * A sort-and-filter panel bound to a CardSortFilterSetting that is stored per filename through
 * KotodamaFileManager's encrypted read and write. ChangeCardSortFilterSetting loads the setting or
 * falls back to defaults, binds every toggle to it with its stored state and raises IsChange.
 * Update consumes that flag once and refreshes the sort toggles. Filter and sort toggles pass
 * their flag straight to the setting, which holds the actual rules. The setting is written only
 * when a caller invokes SaveCardSortFilterSetting.
 */
using UnityEngine;
using System;

public class CardSortFilter : WindowController
{
	/// <summary>
	/// Inserted between the path prefix and csfFileName, so for the filename "abc" the file key is
	/// KotodamaFilePath.CARD_SORT_FILTER + "5abc". Changing it makes loads and saves use different
	/// files.
	/// </summary>
	private const string CSF_VER	= "5";

	public UIButton ClearBtn;

	public UIButtonOnOff FilterOrSort;
	public UIButtonOnOff AscOrDesc;

	public UIButtonOnOff filterAttrRedOnOff;
	public UIButtonOnOff filterAttrGreenOnOff;
	public UIButtonOnOff filterAttrBlueOnOff;
	public UIButtonOnOff filterType01OnOff;
	public UIButtonOnOff filterType02OnOff;
	public UIButtonOnOff filterType03OnOff;
	public UIButtonOnOff filterType04OnOff;
	public UIButtonOnOff filterType05OnOff;
	public UIButtonOnOff filterType06OnOff;
	public UIButtonOnOff filterType07OnOff;
	public UIButtonOnOff filterType08OnOff;
	public UIButtonOnOff filterChara01OnOff;
	public UIButtonOnOff filterChara02OnOff;
	public UIButtonOnOff filterChara03OnOff;

	public UIButtonOnOff sortProgramOnOff;
	public UIButtonOnOff sortGetTimeOnOff;
	public UIButtonOnOff sortLevelOnOff;
	public UIButtonOnOff sortPowerOnOff;
	public UIButtonOnOff sortAttrOnOff;
	public UIButtonOnOff sortCostOnOff;
	public UIButtonOnOff sortRarityOnOff;

	/// <summary>
	/// Starts as a default setting so Update can read IsChange before any file is loaded;
	/// ChangeCardSortFilterSetting replaces the whole object.
	/// </summary>
	public CardSortFilterSetting csfSetting = new CardSortFilterSetting( CardSortFilterSetting.InitMode.SORT_BY_DEFAULT );
	/// <summary>
	/// Empty means there is no backing file: saves are skipped and ChangeCardSortFilterSetting
	/// keeps the current csfSetting instead of reading one.
	/// </summary>
	public string csfFileName = string.Empty;


	public void SaveCardSortFilterSetting()
	{
		// Writes the whole setting object without checking whether anything changed.
		if ( csfFileName.CompareTo( string.Empty ) == 0 ) return;

		Debug.Log("save csfSetting !!"+csfFileName);
		KotodamaFileManager.writeEncFile( csfSetting, "data", KotodamaFilePath.CARD_SORT_FILTER + CSF_VER + csfFileName );
	}


	public void ChangeCardSortFilterSetting( string filename )
	{
		// The name is stored before the read, so a later save targets this file even when the read
		// yields null and defaults are used.
		csfFileName = filename;

		if ( csfFileName.CompareTo( string.Empty ) != 0 )
		{
			csfSetting = KotodamaFileManager.readEncFile< CardSortFilterSetting >( "data", KotodamaFilePath.CARD_SORT_FILTER + CSF_VER + csfFileName );
		}

		// A null read result falls back to default sorting, so InitCSF always gets an object to
		// bind.
		if ( csfSetting == null )
		{
			Debug.Log("csfSetting == null"+csfFileName);
			csfSetting = new CardSortFilterSetting( CardSortFilterSetting.InitMode.SORT_BY_DEFAULT );
		}

		// Must run after csfSetting is replaced, because the toggles' initial states are read from
		// it.
		InitCSF();

		// Defers the sort-toggle refresh to the next Update, which calls UpdateWindow with
		// FilterOrSort's current state.
		csfSetting.IsChange = true;
	}


	/// <summary>
	/// Nothing here raises IsChange, so any refresh depends on the setting itself.
	/// </summary>
	public void ChangeExtraFilter( CardSortFilterSetting.ExtraFilterMode mode )
	{
		csfSetting.ChangeExtraFilter( mode );
	}


	void Awake()
	{
		// Only the clear button is wired here; the other toggles stay unbound until
		// ChangeCardSortFilterSetting calls InitCSF.
		InitWindowController();

		// コールバック設定
		EventDelegate.Add(ClearBtn.onClick, FilterClearDelegate );
	}



	private void InitCSF()
	{
		// CSF 側で csfSetting = null になってしまう場合があり 
		FilterOrSort.SetAction( UpdateWindow );

		// The order toggle starts on for Asc and off for Desc, the same mapping
		// SortOrderOnOffAction uses.
		if ( csfSetting.GetSortOrder() == CardSortFilterSetting.SortOrder.Asc )
		{
			AscOrDesc.SetAction( SortOrderOnOffAction, true );
		}
		else
		{
			AscOrDesc.SetAction( SortOrderOnOffAction, false );
		}


		// Each filter toggle is bound with its stored state, and pressing it passes the new flag
		// to ChangeFilter.
		filterAttrRedOnOff.SetAction( filterAttrRedOnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.AttrRed) );
		filterAttrGreenOnOff.SetAction( filterAttrGreenOnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.AttrGreen) );
		filterAttrBlueOnOff.SetAction( filterAttrBlueOnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.AttrBlue) );
		filterType01OnOff.SetAction( filterType01OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Type01) );
		filterType02OnOff.SetAction( filterType02OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Type02) );
		filterType03OnOff.SetAction( filterType03OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Type03) );
		filterType04OnOff.SetAction( filterType04OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Type04) );
		filterType05OnOff.SetAction( filterType05OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Type05) );
		filterType06OnOff.SetAction( filterType06OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Type06) );
		filterType07OnOff.SetAction( filterType07OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Type07) );
		filterType08OnOff.SetAction( filterType08OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Type08) );
		filterChara01OnOff.SetAction( filterChara01OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Chara01) );
		filterChara02OnOff.SetAction( filterChara02OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Chara02) );
		filterChara03OnOff.SetAction( filterChara03OnOffAction, csfSetting.IsFilter(CardSortFilterSetting.FilterMode.Chara03) );

		// Sort toggles also start from IsSort; this panel has no Type sort.
		sortProgramOnOff.SetAction( sortProgramOnOffAction, csfSetting.IsSort(CardSortFilterSetting.SortMode.Program) );
		sortGetTimeOnOff.SetAction( sortGetTimeOnOffAction, csfSetting.IsSort(CardSortFilterSetting.SortMode.GetTime) );
		sortLevelOnOff.SetAction( sortLevelOnOffAction, csfSetting.IsSort(CardSortFilterSetting.SortMode.Level) );
		sortPowerOnOff.SetAction( sortPowerOnOffAction, csfSetting.IsSort(CardSortFilterSetting.SortMode.Power) );
		sortAttrOnOff.SetAction( sortAttrOnOffAction, csfSetting.IsSort(CardSortFilterSetting.SortMode.Attr) );
		sortCostOnOff.SetAction( sortCostOnOffAction, csfSetting.IsSort(CardSortFilterSetting.SortMode.Cost) );
		sortRarityOnOff.SetAction( sortRarityOnOffAction, csfSetting.IsSort(CardSortFilterSetting.SortMode.Rarity) );
	}



	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateWindowController();

		// Clearing the flag first makes the refresh run once per raised change rather than every
		// frame.
		if ( csfSetting.IsChange == true )
		{
			csfSetting.IsChange = false;
			UpdateWindow( FilterOrSort.IsOnActive );
		}
	}


	private void UpdateWindow( bool flag )
	{
		Debug.Log("UpdateWindow:"+flag);
		// Refreshes only while FilterOrSort is on; when it is off nothing is redrawn, and the
		// stored setting is left unchanged either way.
		if ( flag == true )
		{
			sortProgramOnOff.ChangeActive( csfSetting.IsSort(CardSortFilterSetting.SortMode.Program) );
			sortGetTimeOnOff.ChangeActive( csfSetting.IsSort(CardSortFilterSetting.SortMode.GetTime) );
			sortLevelOnOff.ChangeActive( csfSetting.IsSort(CardSortFilterSetting.SortMode.Level) );
			sortPowerOnOff.ChangeActive( csfSetting.IsSort(CardSortFilterSetting.SortMode.Power) );
			sortAttrOnOff.ChangeActive( csfSetting.IsSort(CardSortFilterSetting.SortMode.Attr) );
			sortCostOnOff.ChangeActive( csfSetting.IsSort(CardSortFilterSetting.SortMode.Cost) );
			sortRarityOnOff.ChangeActive( csfSetting.IsSort(CardSortFilterSetting.SortMode.Rarity) );
		}
	}


	private void FilterBtnDispOnOff( UIButton tgt_btn, bool flag )
	{
		tgt_btn.transform.FindChild("On").gameObject.SetActive( flag );
		tgt_btn.transform.FindChild("Off").gameObject.SetActive( !flag );
	}

	private void SortBtnDispOnOff( UIButton tgt_btn, bool flag )
	{
		tgt_btn.transform.FindChild("Sprite").gameObject.SetActive( flag );
	}




	/// <summary>
	/// Filter handlers pass the toggle's new flag through unchanged; CardSortFilterSetting decides
	/// how filters combine.
	/// </summary>
	private void filterAttrRedOnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.AttrRed, flag );
	}

	private void filterAttrGreenOnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.AttrGreen, flag );
	}

	private void filterAttrBlueOnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.AttrBlue, flag );
	}

	private void filterType01OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Type01, flag );
	}


	private void filterType02OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Type02, flag );
	}


	private void filterType03OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Type03, flag );
	}


	private void filterType04OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Type04, flag );
	}


	private void filterType05OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Type05, flag );
	}


	private void filterType06OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Type06, flag );
	}


	private void filterType07OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Type07, flag );
	}


	private void filterType08OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Type08, flag );
	}



	private void filterChara01OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Chara01, flag );
	}

	private void filterChara02OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Chara02, flag );
	}

	private void filterChara03OnOffAction( bool flag )
	{
		csfSetting.ChangeFilter( CardSortFilterSetting.FilterMode.Chara03, flag );
	}




	// クリアボタン デリゲート
	private void FilterClearDelegate()
	{
		// Calls SwitchOnActive on each of the fourteen filter toggles; sort toggles and sort order
		// are left as they are.
		filterAttrRedOnOff.SwitchOnActive();
		filterAttrGreenOnOff.SwitchOnActive();
		filterAttrBlueOnOff.SwitchOnActive();
		filterType01OnOff.SwitchOnActive();
		filterType02OnOff.SwitchOnActive();
		filterType03OnOff.SwitchOnActive();
		filterType04OnOff.SwitchOnActive();
		filterType05OnOff.SwitchOnActive();
		filterType06OnOff.SwitchOnActive();
		filterType07OnOff.SwitchOnActive();
		filterType08OnOff.SwitchOnActive();
		filterChara01OnOff.SwitchOnActive();
		filterChara02OnOff.SwitchOnActive();
		filterChara03OnOff.SwitchOnActive();
	}
	




	/// <summary>
	/// Sort handlers pass the flag on, so ChangeSort decides whether turning a toggle off clears or
	/// keeps a sort mode.
	/// </summary>
	private void sortProgramOnOffAction( bool flag )
	{
		csfSetting.ChangeSort( CardSortFilterSetting.SortMode.Program, flag );
	}

	private void sortGetTimeOnOffAction( bool flag )
	{
		csfSetting.ChangeSort( CardSortFilterSetting.SortMode.GetTime, flag );
	}

	private void sortLevelOnOffAction( bool flag )
	{
		csfSetting.ChangeSort( CardSortFilterSetting.SortMode.Level, flag );
	}

	private void sortPowerOnOffAction( bool flag )
	{
		csfSetting.ChangeSort( CardSortFilterSetting.SortMode.Power, flag );
	}

	private void sortAttrOnOffAction( bool flag )
	{
		csfSetting.ChangeSort( CardSortFilterSetting.SortMode.Attr, flag );
	}

	private void sortCostOnOffAction( bool flag )
	{
		csfSetting.ChangeSort( CardSortFilterSetting.SortMode.Cost, flag );
	}

	private void sortRarityOnOffAction( bool flag )
	{
		csfSetting.ChangeSort( CardSortFilterSetting.SortMode.Rarity, flag );
	}

	/// <summary>
	/// On maps to Asc and off to Desc.
	/// </summary>
	private void SortOrderOnOffAction( bool flag )
	{
		if ( flag == true )
		{
			csfSetting.ChangeSortOrder( CardSortFilterSetting.SortOrder.Asc );
		}
		else
		{
			csfSetting.ChangeSortOrder( CardSortFilterSetting.SortOrder.Desc );
		}
	}
}
