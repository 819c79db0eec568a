/*
 * Drives the guest selection scroll list. ChangStepGuestList creates one item per assist user,
 * fills item i from assist entry i, tags the first item for the tutorial when the tutorial is on,
 * and animates the list in. EndStepGuestList animates it out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AuditionUiGuestList : MonoBehaviour {
	/// <summary>
	/// Makes Init run only once, so a repeated call does not replace auditionMain.
	/// </summary>
	bool isInit = false;
	AuditionMain auditionMain;
	public ScrollViewItemControll stepGuestListScrollView;

	public bool IsActive
	{
		get
		{
			return stepGuestListScrollView.IsActive;
		}
	}

	public void Init(AuditionMain a_main)
	{
		if (isInit) {
			return;
		}
		isInit = true;
		auditionMain = a_main;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ChangStepGuestList(Action<int> select_int_delegate)
	{
		string pre_obj_name = "AuditionStepGuestList";
		// The item count comes from the assist data, and SetInfomation(i) uses i to index both of
		// that data's lists.
		int gNum = Brinotor.UserStatus.GetAssistMinUserDataSetNum;
		// select_int_delegate is handed straight to the scroll view, which reports the chosen
		// item's index.
		stepGuestListScrollView.CreateScrollViewItemAction(pre_obj_name, gNum, select_int_delegate );
		List<GameObject> itemList = stepGuestListScrollView.ItemList;
		for (int i = 0; i < itemList.Count; i++) {
			if (TutorialSystem.TutorialFlag) {
				TutorialButtonSet t_set = itemList [i].AddComponent<TutorialButtonSet> ();
				if (i == 0) {
					t_set.BtnName = "720_List01";
				}
			}
			AuditionUiGuestCardItem f_g_item = itemList[i].GetComponent<AuditionUiGuestCardItem>();
			f_g_item.SetInfomation(i);
		}
		stepGuestListScrollView.ItemIn();
	}

	public void EndStepGuestList()
	{
		stepGuestListScrollView.ItemOut();
	}
}
