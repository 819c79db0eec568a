using System;
using UnityEngine;

/// <summary>
/// Confirm-only window: OK runs the registered callback, and nothing happens if none was set.
/// </summary>
public class CardSortRefineWindow : WindowController
{
	public UIButton OkBtn;

	Action SortOkAction;

	void Awake()
	{
		InitWindowController();

		// コールバック設定
		EventDelegate.Add(OkBtn.onClick, OkOnClickDelegate );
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


	/// <summary>
	/// Replaces any earlier callback. Passing null makes OK do nothing.
	/// </summary>
	public void SetOkAction( Action action )
	{
		SortOkAction = action;
	}

	private void OkOnClickDelegate()
	{
		if ( SortOkAction != null )
		{
			SortOkAction();
		}
	}
}
