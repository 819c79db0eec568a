/*
 * Drives the step-2 screen. Init subscribes four groups of buttons to AuditionMain's handlers for
 * normal, event, tutorial and battle lists. It disables each group whose matching progress list is
 * empty. ChangStep2 builds one scroll item per audition and fills each with its difficulties, its
 * NEW flag and its end time, then animates the list in.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AuditionUiStep2 : MonoBehaviour {
	/// <summary>
	/// Guards Init so the click handlers are not added a second time on a repeat call.
	/// </summary>
	bool isInit = false;

	AuditionMain auditionMain;
	public ScrollViewItemControll step2ScrollView;

	public List<UIButton> step2NormalButtonList;
	public List<UIButton> step2EventButtonListList;
	public List<UIButton> step2TutorialButtonListList;
	public List<UIButton> step2BattleButtonListList;

	public bool IsActive
	{
		get
		{
			return step2ScrollView.IsActive;
		}
	}

	public void Init(AuditionMain a_main)
	{
		if (isInit) {
			return;
		}
		isInit = true;
		auditionMain = a_main;
		foreach (UIButton uiButton in step2NormalButtonList) {
			EventDelegate.Add(uiButton.onClick, auditionMain.Step2NormalClick );
			// Buttons stay subscribed even when they are disabled; an empty list only makes them
			// unclickable.
			if( auditionMain.aProgress.SingleList().Count == 0 )
			{
				uiButton.isEnabled = false;
			}
		}

		foreach (UIButton uiButton in step2EventButtonListList) {
			EventDelegate.Add(uiButton.onClick, auditionMain.Step2EventClick );
			if( auditionMain.aProgress.SingleEventList().Count == 0 )
			{
				uiButton.isEnabled = false;
			}
		}

		foreach (UIButton uiButton in step2TutorialButtonListList) {
			EventDelegate.Add(uiButton.onClick, auditionMain.Step2TutorialClick );
			if( auditionMain.aProgress.TutorialList().Count == 0 )
			{
				uiButton.isEnabled = false;
			}
		}

		foreach (UIButton uiButton in step2BattleButtonListList) {
			EventDelegate.Add(uiButton.onClick, auditionMain.Step2BattleClick );
			if( auditionMain.aProgress.BattleList().Count == 0 )
			{
				uiButton.isEnabled = false;
			}
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (! isInit) {
			return;
		}
	}
	
	/// <summary>
	/// audition_list must not be empty: its first entry selects the category list that every row's
	/// difficulties are drawn from.
	/// </summary>
	public void ChangStep2(List<m_Audition> audition_list, Func<GameObject, bool> stepDelegate)
	{
		string pre_obj_name = "AuditionStep2";
		List<m_Audition> el_list = auditionMain.aProgress.auditionCategoryList (audition_list[0]);

		// stepDelegate is handed to the scroll view for item selection; this method only fills the
		// items it creates.
		step2ScrollView.CreateScrollViewItem(pre_obj_name, audition_list.Count, stepDelegate);
		List<GameObject> itemList = step2ScrollView.ItemList;
		for (int i = 0; i < audition_list.Count; i++) {
			m_Audition m_id = audition_list[i];
			GameObject item_obj = itemList[i];
			AuditionUiStep2Component audiIt = item_obj.GetComponent<AuditionUiStep2Component>();
			if (TutorialSystem.TutorialFlag) {
				TutorialButtonSet t_set = itemList [i].AddComponent<TutorialButtonSet> ();
				if (i == 0) {
					// Only the first row gets a tutorial name, and only for these two showCate
					// values; other rows get an unnamed TutorialButtonSet.
					if (m_id.showCate == 1) {
						t_set.BtnName = "700_List01";
					} else if (m_id.showCate == 5) {
						t_set.BtnName = "701_List01";
					}
				}
			}

			//当該作品の難易度の数だけ回す
			List<m_Audition> difficultList = auditionMain.aProgress.AuditionDifficultListDesc(el_list, m_id.no);

			//一つでもトップ層があったらNEWを表示
			bool isNew = auditionMain.aProgress.NoPlayAuditionCheck( difficultList );

			//そのリスト、またはイベント自体の終了時間
			int endTime = AuditionUtil.getEndTime(m_id);
			audiIt.SetComponent(m_id, difficultList, isNew, endTime );
		}
		step2ScrollView.ItemIn();
	}
	
	public void EndStep2()
	{
		step2ScrollView.ItemOut();
	}
}
