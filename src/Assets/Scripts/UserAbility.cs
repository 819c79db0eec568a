/*
 * Builds DressAbility wrappers from the own or the opponent's u_Ability rows and answers per-dress
 * queries on them. SetUserAbility or SetEnemyAbility must run first to fill dressAbilityList.
 * Lookups then filter that list by DressId and sum each match's AbilityParam through AddParam.
 */
using System.Collections.Generic;
using UnityEngine;
using Brinotor;
using UniLinq;

public class UserAbility
{
	public List<DressAbility> dressAbilityList = new List<DressAbility>();

	public UserAbility()
	{
	}

	public void SetUserAbility()
	{
		// Clears the list before refilling, so switching between own and opponent data leaves no
		// mixed entries.
		dressAbilityList.Clear();
		foreach (var uA in KotodamaDataManager.getUser<u_Ability>())
		{
			dressAbilityList.Add(new DressAbility(uA));
		}
	}

	public void SetEnemyAbility()
	{
		dressAbilityList.Clear();
		foreach (var uA in KotodamaDataManager.getEnemy<u_Ability>())
		{
			dressAbilityList.Add(new DressAbility(uA));
		}
	}

	public List<DressAbility> GetDressSetAbility(DressSet drs_set)
	{
		List<DressAbility> ret_list = new List<DressAbility>();
		foreach (var drs in drs_set.GetDressList())
		{
			ret_list.AddRange(GetDressAbility(drs));
		}
		return ret_list;
	}

	public List<DressAbility> GetDressAbility(Dress drs)
    {
		return dressAbilityList.Where(p => p.DressId == drs.DressId).ToList();
    }
	public AbilityParam GetDressParam(Dress drs)
    {
		AbilityParam ret = new AbilityParam();
		foreach (var dA in GetDressAbility(drs))
        {
			ret.AddParam(dA.aParam);
        }
		return ret;
	}
	public AbilityParam GetDressSetParam(DressSet drs_set)
	{
		AbilityParam ret = new AbilityParam();
		foreach (var drs in drs_set.GetDressList())
		{
			ret.AddParam(GetDressParam(drs));
		}
		return ret;
	}

	public bool IsDressAddAbility(Dress drs, m_Ability ma)
    {
        // Group 0 carries no uniqueness rule; otherwise a dress may hold only one ability per
        // uniqueGroupNo.
        if(ma.uniqueGroupNo == 0)
        { 
            return true;
        }
        List<DressAbility> d_abilities = GetDressAbility(drs);
        foreach (var d_a in d_abilities)
        {
            if(d_a.mAbility.uniqueGroupNo == ma.uniqueGroupNo)
            {
                return false;
            }
        } 
        return true;
    }
}

public class DressAbility
{
	public string		TextString;

	public DressAbility(u_Ability ua)
	{
		DressId		= ua.dressId;
		uAbility	= ua;
		aParam		= new AbilityParam();
		mAbility	= Ability.GetMasterAbility(ua.abilityId);
		// For an unknown id the object keeps a null mAbility, an aParam that InitParam never ran
		// on, and a null TextString.
		if(mAbility == null)
		{
			Debug.LogError("マスターデータ<m_Ability>に存在しないIDが指定されました。ID="+ua.abilityId);
			return;
		}
		aParam.InitParam(mAbility);
		TextString	= Ability.GetText(mAbility);
	}

	public int			DeleteCost
	{
		// Read from the general settings on every access.
		get{return KotodamaDataManager.m_general.abilityDelCrystal;}
	}
	public int			DressId		{get;private set;}
	public int			AbilityId	{get{return uAbility.abilityId;}}
	public m_Ability	mAbility	{get;private set;}
	public u_Ability	uAbility	{get;private set;}
	public AbilityParam	aParam		{get;private set;}
}
