/*
 * Shows a fixed set of ability slots and fills them from a dress's ability list. On first use it
 * creates one AbilityItem per anchor in abilityYardList.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbilityIconYard : MonoBehaviour 
{
	//--------------------------------------------------------------
	public GameObject AbilityItemPrefab;
	public List<GameObject> abilityYardList = new List<GameObject>();
	List<AbilityItem> abiItemList = new List<AbilityItem>();
	bool isInit = false;
	//--------------------------------------------------------------
	public List<AbilityItem> GetAbilityItemList()
	{
		// Returns the live list, which stays empty until AbilityListDisp has run once.
		return abiItemList;
	}
	//--------------------------------------------------------------
	public void AbilityListDisp(int ability_max, List<DressAbility> drs_ab_list)
	{
		Init();
		
		for( int i=0; i<abiItemList.Count;i++)
		{
			// Slots at or past ability_max are hidden, slots with a matching ability are filled,
			// and the rest show as empty. With 4 slots, ability_max 3 and one ability, slot 0 is
			// filled, slots 1 and 2 are empty and slot 3 is hidden.
			if( ability_max <= i )
			{
				abiItemList[i].DispOff();
			}
			else if(drs_ab_list.Count > i)
			{
				abiItemList[i].SetItem(drs_ab_list[i].mAbility);
			}
			else
			{
				abiItemList[i].NotItem();
			}
		}
	}
	
	//--------------------------------------------------------------
	void Init()
	{
		// Items are instantiated only once per component, and later calls reuse them.
		if( isInit )
		{
			return ;
		}
		else
		{
			isInit = true;
		}

		foreach(GameObject obj in abilityYardList)
		{
			GameObject o = (GameObject)Instantiate(AbilityItemPrefab);
			NguiSupport.SetParent(o, obj.transform);
			abiItemList.Add(o.GetComponent<AbilityItem>());
		}

	}
}
