/*
 * Drives the step-3 list for battle auditions. It works like the normal step-3 list but has no
 * logo, no outline button and no tutorial tagging. The band label may be left unassigned. Each
 * item is filled from its audition, and a tap reports its index, which SelectListItem maps back to
 * the audition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AuditionUiStep3BattleList : MonoBehaviour {
	bool isInit = false;
	AuditionMain auditionMain;
	public UiLabelTextId step3ObiLabel;
	public ScrollViewItemControll step3ScrollView;
	public GameObject normalPointObj;
	public GameObject eventPointObj;
	public GameObject eventPointIconYard;
	public UiLabelTextId eventPointNumLabel;

	List<m_Audition>	auditionList;

	public bool IsActive
	{
		get
		{
			return step3ScrollView.IsActive;
		}
	}

	public void Init(AuditionMain a_main)
	{
		if (isInit) {
			return;
		}
		isInit = true;
		// Unlike the normal step-3 list, Init subscribes no buttons here.
		auditionMain = a_main;
	}
	
	public void SetStep3Infomation(List<m_Audition> audition_list)
	{
		m_Audition currentAudition = audition_list[0];
		// Unity treats an unassigned or destroyed label as false here, so this panel can omit the
		// band text.
		if ( step3ObiLabel )
		{
			step3ObiLabel.SetTextId(currentAudition.textId);
		}
		// pointKind 9 uses the plain point display; any other kind gets its icon and pointVol
		// count.
		if (currentAudition.pointKind == 9) {
			normalPointObj.SetActive (true);
			eventPointObj.SetActive(false);
		} else {
			normalPointObj.SetActive (false);
			eventPointObj.SetActive(true);
			KotodamaIconKind.IconSet(eventPointIconYard, KotodamaIconKind.IconName (currentAudition.pointKind, 0, currentAudition.pointVol ));
			eventPointNumLabel.LabelReplaceP1ReWrite(currentAudition.pointVol);
		}
		
		auditionList = audition_list;
		
		//オーディション情報リストToScrollView
		step3ScrollView.CreateScrollViewItemAction(auditionList.Count, SelectListItem);
		List<GameObject> itemList = step3ScrollView.ItemList;
		for (int i = 0; i < itemList.Count; i++) {
			GameObject b_obj = itemList[i];
			AuditionUiStep3Item itemObj = itemList[i].GetComponent<AuditionUiStep3Item>();
			m_Audition refer_m = auditionList[i];
			itemObj.SetDifficultButton(refer_m, auditionMain.aGameObj.AuditionInfomationOpen);
		}
		
		step3ScrollView.ItemIn();
	}
	
	public void EndStep3()
	{
		step3ScrollView.ItemOut();
	}
	
	/// <summary>
	/// The tapped index maps back to the list stored by SetStep3Infomation, so that list must not
	/// change while the items are shown.
	/// </summary>
	private void SelectListItem(int sel_no)
	{
		m_Audition select_audition;
		select_audition = auditionList [sel_no];
		auditionMain.Step3BattleAuditionSelect (select_audition);
	}
}
