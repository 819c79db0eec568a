/*
 * Shows the current character's levels, progress gauges, unspent status points, eight type
 * parameters with their bonus, and the abilities of the current dress set. The point button fills
 * and opens RoomStatusWindow, and when that window reports Close, UpdateSceneDisp rebuilds the
 * points, parameters and ability list from the latest status.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

public class RoomStatus : SceneChildControll {
	
	public GameObject pointObj;
	public UiLabelTextId pointLabel;
	public UIButton pointBtn;
	public WindowController pointWindowCtrl;
	public RoomStatusWindow pointWindow;
	public List<UiLabelTextId> paramLabelList;
	public List<UiLabelTextId> addParamLabelList;
	public List<UiLabelTextId> subParamLabelList;
	
	public ScrollViewItemControll abilityScrollView;
	
	public UISprite rankGaugeSprite;
	public UiLabelTextId rankLabel;
	public UISprite relashipGaugeSprite;
	public UiLabelTextId relashipLabel;
	
	public GameObject rankMaxIcon;
	public GameObject relashipMaxIcon;
	

	void Awake ()
	{
		InitSceneChildControll ();
		UpdateSceneDisp();
		EventDelegate.Add (pointBtn.onClick, PointDelegate );
		pointWindowCtrl.WindowStateChange = PointWindowCtrlState;
		
		BaseParamDisp();
		
		PointButtonIsEnableCheck();
	}
	
	/// <summary>
	/// Each gauge fills with current over next value, e.g. 30 of 120 experience gives 0.25; the
	/// relationship gauge is forced full at its maximum level, while the rank gauge always uses the
	/// ratio.
	/// </summary>
	public void BaseParamDisp()
	{
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		
		relashipLabel.LabelReplaceP1ReWrite((int)seiyu.relashipLv);
		rankLabel.LabelReplaceP1ReWrite((int)seiyu.charaLv);
		
		float trp = (float)seiyu.nowRelashipExp / ( float )seiyu.nextRelashipExp;
		float arp = (float)seiyu.nowFan / ( float )seiyu.nextFanNum;
		
		if(seiyu.relashipMaxLv == seiyu.relashipLv)
		{
			relashipGaugeSprite.fillAmount = 1f;
		}
		else
		{
			relashipGaugeSprite.fillAmount = trp;
		}
		
		rankGaugeSprite.fillAmount = arp;
		
		rankMaxIcon.SetActive (seiyu.IsRankLvMax);
		relashipMaxIcon.SetActive (seiyu.IsRelashipLvMax);
		
		Debug.Log("seiyu.nowRelashipExp="+seiyu.nowRelashipExp);
		Debug.Log("seiyu.nextRelashipExp="+seiyu.nextRelashipExp);
		Debug.Log("rel_rate="+trp);
		
	}
	

    // Update is called once per frame
    private void Update()
    {
        UpdateSceneChild();
    }
	
	/// <summary>
	/// Hides the point block and disables the button when no points are left; any nonzero count
	/// shows both.
	/// </summary>
	void PointButtonIsEnableCheck()
	{
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		int point = seiyu.statusPoint;
		pointLabel.LabelReplaceP1ReWrite(point);
		if(point == 0){
			pointObj.SetActive(false);
			pointBtn.isEnabled = false;
		}
		else{
			pointObj.SetActive(true);
			pointBtn.isEnabled = true;
		}
	}
	
	/// <summary>
	/// The bonus is dress plus ability parameters summed into a fresh CharaTypeParam; base values
	/// come straight from the character.
	/// </summary>
	public void UpdateSceneDisp()
	{
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		
		PointButtonIsEnableCheck();
		
		CharaTypeParam btp = seiyu.BaseTypesParam;
		CharaTypeParam atp = new CharaTypeParam();
		atp.TypeParamAdd(seiyu.DressTypesParam);
		atp.TypeParamAdd(seiyu.AbilityTypeParam);
		
		// Type indices run 1 to 8 while the label lists are indexed 0 to 7, so each list needs at
		// least eight entries.
		for( int i = 1; i < 9; i++)
		{
			int j = i-1;
			
			paramLabelList[j].SetLabelText(btp.TypeParamGet(i).ToString());
			
			// A zero bonus hides both labels, a positive one shows text like "+5" in the add
			// label, and a negative one shows its own minus sign, e.g. "-3", in the sub label.
			if(atp.TypeParamGet(i) == 0)
			{
				addParamLabelList[j].gameObject.SetActive(false);
				subParamLabelList[j].gameObject.SetActive(false);
			}
			else if(atp.TypeParamGet(i) > 0)
			{
				addParamLabelList[j].gameObject.SetActive(true);
				subParamLabelList[j].gameObject.SetActive(false);
				addParamLabelList[j].SetLabelText("+"+atp.TypeParamGet(i).ToString());
			}
			else
			{
				addParamLabelList[j].gameObject.SetActive(false);
				subParamLabelList[j].gameObject.SetActive(true);
				subParamLabelList[j].SetLabelText(atp.TypeParamGet(i).ToString());
			}
		}
		
		// The scroll view is rebuilt with one item per ability, and items are filled by matching
		// index.
		List<DressAbility> dressAbilityList = KotodamaCommon.myAbility.GetDressSetAbility(KotodamaCommon.myDressSetList.NowDressSet);
		abilityScrollView.CreateScrollViewItem( dressAbilityList.Count );
		List<GameObject> gameObjectList = abilityScrollView.ItemList;
		
		int idx = 0;
		foreach (GameObject obj in gameObjectList)
		{
			DressAbility da = dressAbilityList[idx];
			AbilityItem ai = obj.GetComponent<AbilityItem>();
			ai.SetItem(da.AbilityId);
			
			idx++;
		}
	}
	
	/// <summary>
	/// Setting runs before Open so the window shows current points and gauges.
	/// </summary>
	void PointDelegate()
	{
		pointWindow.Setting();
		pointWindowCtrl.Open();
	}
	
	/// <summary>
	/// Only the Close state triggers a refresh; other window states are ignored.
	/// </summary>
	void PointWindowCtrlState( WindowController.WindowState state )
	{
		if(state == WindowController.WindowState.Close)
		{
			UpdateSceneDisp();
		}
	}
	
}
