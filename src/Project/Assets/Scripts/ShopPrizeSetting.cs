/*
 * Resolves a shop lineup row to its prize and to the player's standing with that prize, using
 * KotodamaDataManager master and user tables. A lineup leads to m_PrizeSet rows by prizeSetId, and
 * the first of those leads to one m_Prize by prizeId. Prize kinds 5 and 6 are then matched by prm1
 * against the user's u_Serif and u_Dress rows, while other kinds are counted with
 * KotodamaIconKind.IconNum. The results give a volume, a text column number and displayed counts.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;


public class ShopPrizeSetting
{
	/// <summary>
	/// Starts from resourceVol. When shopPriceReviNo is set, it adds the addVol of the last
	/// lv-sorted m_ShopPriceReviDress row whose lv does not exceed the prize level. For example,
	/// rows (lv 0, +0), (lv 3, +50) and (lv 5, +100) with level 4 give resourceVol+50. If no row is
	/// at or below the level, nothing is added.
	/// </summary>
	public static int GetPrizeVol(m_ShopLineup _mShopLineup)
	{
		if( _mShopLineup == null ) return 0;
		int vol = _mShopLineup.resourceVol;
		
		if(_mShopLineup.shopPriceReviNo > 0){
			
			//chrelv get
			int ch_reliable = GetPrizeLevel(_mShopLineup);
			List<m_ShopPriceReviDress> redVolList = KotodamaDataManager.getMst<m_ShopPriceReviDress>().Where(p=>p.no==_mShopLineup.shopPriceReviNo).OrderBy(p=>p.lv).ToList();
			int red_volume = 0;
			foreach(m_ShopPriceReviDress mspvd in redVolList){
				if(mspvd.lv > ch_reliable) break;
				red_volume = mspvd.addVol;
			}
			
			vol += red_volume;
		}
		return vol;
	}

	public static int GetPrizeLevel(m_ShopLineup _mShopLineup)
	{
		// Returns the user's lv for the set's first prize when that prize is kind 5 or 6 and
		// owned, and 0 otherwise, so 0 covers both level zero and not owned.
		if( _mShopLineup == null ) return 0;

		int vol = 0;

		List<m_PrizeSet> mPrizeSet = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(p=>p.no==_mShopLineup.prizeSetId);
		if(mPrizeSet != null && mPrizeSet.Count>0){
			m_Prize mP = KotodamaDataManager.getMst<m_Prize>().Where(p=>p.id==mPrizeSet[0].prizeId).FirstOrDefault();
			if(mP == null) return 0;
			if(mP.kind == 5){
				u_Serif us = KotodamaDataManager.getUser<u_Serif>().Where(p=>p.serifId==mP.prm1).FirstOrDefault();
				if(us!=null) vol = us.lv;
			}
			if(mP.kind == 6){
				u_Dress ud = KotodamaDataManager.getUser<u_Dress>().Where(p=>p.dressId==mP.prm1).FirstOrDefault();
				if(ud!=null) vol = ud.lv;
			}
		}

		return vol;
	}

	//itemID get by mPrizeSet -> mPrize
	public static m_Prize GetLineup2Prize(m_ShopLineup _mShopLineup)
	{
		// Only the first m_PrizeSet row is used. The result is null when the lineup, the set row
		// or the prize is missing.
		if( _mShopLineup == null ) return null;
		m_PrizeSet mps = KotodamaDataManager.getMst<m_PrizeSet>().Where(p=>p.no==_mShopLineup.prizeSetId).FirstOrDefault();
		if(mps==null) return null;
		return KotodamaDataManager.getMst<m_Prize>().Where(p=>p.id==mps.prizeId).FirstOrDefault();
	}

	//text id
	public static int ItemTextNo(m_ShopLineup _mShopLineup)
	{
		// Maps the prize kind to a text column: 4 for kind 5, 3 for kind 6, and 2 for every other
		// case, including when no prize is found.
		m_Prize mP = GetLineup2Prize(_mShopLineup);
		if(mP==null) return 2;
		if(mP.kind==5){
			return 4;
		}else if(mP.kind==6){
			return 3;
		}else{
			return 2;
		}
	}
	
	public static string ItemNumString(m_ShopLineup _mShopLineup)
	{
		if( _mShopLineup == null ) return string.Empty;
		List<m_PrizeSet> mps_list = KotodamaDataManager.getMst<m_PrizeSet>().Where(p=>p.no==_mShopLineup.prizeSetId).ToList();
		
		// Only a set holding exactly one prize gets a string; sets with zero or several entries
		// yield empty.
		if(mps_list.Count==0 || mps_list.Count>1 ) return string.Empty;
		
		m_Prize mP = KotodamaDataManager.getMst<m_Prize>().Where(p=>p.id==mps_list[0].prizeId).FirstOrDefault();
		
		if(mP==null) return string.Empty;
		
		return ItemNumString(mP);
	}

	public static string ItemNumString(m_Prize mP)
	{
		// For kind 6, lv 0 shows as "1" and higher levels get a plus sign, so lv 2 gives "+2".
		// Kinds 5 and 6 without a user row return a fixed string, and other kinds return the
		// IconNum count. mP must not be null.
		if(mP.kind == 5){
			u_Serif us = KotodamaDataManager.getUser<u_Serif>().Where(p=>p.serifId==mP.prm1).FirstOrDefault();
			if(us!=null) return us.lv.ToString();
			return "未所持";
		}else if(mP.kind == 6){
			u_Dress ud = KotodamaDataManager.getUser<u_Dress>().Where(p=>p.dressId==mP.prm1).FirstOrDefault();
			if(ud!=null) {
				if(ud.lv==0) return "1";
				return "+" + ud.lv.ToString();
			}
			return "未所持";
		}else{
			int num = KotodamaIconKind.IconNum(mP.kind,mP.prm1);
			return num.ToString();
		}
	}
	
	public static int ItemNum(m_ShopLineup _mShopLineup)
	{
		// Returns -1 when there is no lineup, set row, prize or usable count, and -2 when the set
		// holds more than one prize.
		if( _mShopLineup == null ) return -1;
		List<m_PrizeSet> mps_list = KotodamaDataManager.getMst<m_PrizeSet>().Where(p=>p.no==_mShopLineup.prizeSetId).ToList();
		
		if(mps_list.Count==0 )return -1;
		if(mps_list.Count>1 ) return -2;
		
		m_Prize mP = KotodamaDataManager.getMst<m_Prize>().Where(p=>p.id==mps_list[0].prizeId).FirstOrDefault();
		if(mP==null) return -1;
		
		return ItemNum(mP);
	}
	
	public static int ItemNum(m_Prize mP)
	{
		// An owned kind 5 or 6 at lv 0 returns 0. For other kinds, a count of 0 or less falls
		// through to -1, as does a missing user row.
		if(mP.kind == 5){
			u_Serif us = KotodamaDataManager.getUser<u_Serif>().Where(p=>p.serifId==mP.prm1).FirstOrDefault();
			if(us!=null) return us.lv;
		}else if(mP.kind == 6){
			u_Dress ud = KotodamaDataManager.getUser<u_Dress>().Where(p=>p.dressId==mP.prm1).FirstOrDefault();
			if(ud!=null) return ud.lv;
		}else{
			int num = KotodamaIconKind.IconNum(mP.kind,mP.prm1);
			if(num>0) return num;
		}

		
		return -1;
	}
}
