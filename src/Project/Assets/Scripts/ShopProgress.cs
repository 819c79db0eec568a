/*
 * Static queries over the shop master data. They filter lineups by category and by the current
 * time window, and filter box gacha entries by time and by serial code ownership. New markers come
 * from user records, and purchase limits are checked against u_ShopBuyNum counts. ShopCategory
 * values are cast to and from shopCateId and m_BoxGacha.cate, and ShopLineupTextReplaceCheck fills
 * a label from a lineup's text columns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

//--
//shop progress
//--

public class ShopProgress : MonoBehaviour {

	/// <summary>
	/// The numeric values must match shopCateId and cate in the data. For lineups, Top (0) selects
	/// every category above 0.
	/// </summary>
	public enum ShopCategory {
		Top,			//0
		sCoin,			//1
		sCrystal,		//2
		sEvent,			//3
		oldDress,		//4
		sBoxEvent,		//5
		sBoxDress,		//6
	}

	public static ShopCategory GetCategory(m_ShopLineup _mShopLineup)
	{
		return (ShopCategory)_mShopLineup.shopCateId;
	}

	//SALE
	public static List<m_ShopLineup> GetLineup2ShopAll()
	{
		// Category 0 rows never appear here, and CheckNowTime keeps only rows inside their from/to
		// window.
		return KotodamaDataManager.getMst<m_ShopLineup>().Where(p=>p.shopCateId>0 && KotodamaDataManager.CheckNowTime(p.fromTime,p.toTime)).ToList();
	}
	
	//SALE
	public static List<m_ShopLineup> GetLineup2ShopCategory(ShopCategory shop_cate)
	{
		if(shop_cate == ShopCategory.Top){
			return GetLineup2ShopAll();
		}
		return GetLineup2ShopCategory((int)shop_cate);
	}
	
	//SALE
	public static List<m_ShopLineup> GetLineup2ShopCategory(int shop_cate)
	{
		return KotodamaDataManager.getMst<m_ShopLineup>().Where(p=>p.shopCateId==shop_cate && KotodamaDataManager.CheckNowTime(p.fromTime,p.toTime) ).ToList();

	}

	//NEW (u_Shop not looked)
	public static List<int> ShopNewLineupList()
	{
		// A lineup counts as new unless a u_Shop row for it exists with isNew false; a row with
		// isNew true, or no row at all, still counts as new.
		return GetLineup2ShopAll().Where(p=>!KotodamaDataManager.getUser<u_Shop>().Any(u=>u.shopLineupId==p.id && !u.isNew)).Select(p=>p.id).ToList();
	}


	public static bool IsLimit(m_ShopLineup _mShop)
	{
		// Returns true when any of the three caps is nonzero.
		bool flg = true;
		if( _mShop.maxInLifetime == 0 &&
		    _mShop.maxInMonth == 0 &&
		    _mShop.maxInDay == 0 ) flg = false;
		
		return flg;
	}
	
	//SALE
	public static bool IsSoldOut(m_ShopLineup _mShop)
	{
		// Only the first nonzero cap is checked, in the order lifetime, month, day, against the
		// u_ShopBuyNum row with the matching term. Month and day caps apply only when
		// u_Shop.latestTime falls in the same month or day as nowTime. For example, maxInDay 1
		// with num 1 and a last purchase yesterday gives false.
		const int TERM_TODAY = 20;
		const int TERM_MONTH = 40;
		const int TERM_FOEVER = 99;
		
		bool flg = false;
		u_ShopBuyNum ubn = KotodamaDataManager.getUser<u_ShopBuyNum>().Where(p=>p.shopLineupId == _mShop.id).FirstOrDefault();
		u_Shop us = KotodamaDataManager.getUser<u_Shop>().Where(p=>p.shopLineupId == _mShop.id).FirstOrDefault();
		
		DateTime now_time = CommonUtil.ut2dt(KotodamaDataManager.nowTime);
		// With no u_Shop row, this stays at DateTime's default in year 1, so month and day caps
		// never report sold out.
		DateTime last_time = new DateTime();
		if(us!=null) last_time = CommonUtil.ut2dt(us.latestTime);
		
		if(_mShop.maxInLifetime != 0){
			ubn = KotodamaDataManager.getUser<u_ShopBuyNum>().Where(p=>p.shopLineupId == _mShop.id && p.term == TERM_FOEVER).FirstOrDefault();
			if(ubn!=null){
				if(_mShop.maxInLifetime - ubn.num <= 0) flg = true;
			}
		}else if(_mShop.maxInMonth != 0){
			ubn = KotodamaDataManager.getUser<u_ShopBuyNum>().Where(p=>p.shopLineupId == _mShop.id && p.term == TERM_MONTH).FirstOrDefault();
			if(ubn!=null){
				if(now_time.Year == last_time.Year && now_time.Month == last_time.Month){
					if(_mShop.maxInMonth - ubn.num <= 0) flg = true;
				}
			}
		}else if(_mShop.maxInDay != 0){
			ubn = KotodamaDataManager.getUser<u_ShopBuyNum>().Where(p=>p.shopLineupId == _mShop.id && p.term == TERM_TODAY).FirstOrDefault();
			if(ubn!=null){
				if(now_time.Year == last_time.Year && now_time.Month == last_time.Month && now_time.Day == last_time.Day){
					if(_mShop.maxInDay - ubn.num <= 0) flg = true;
				}
			}
		}
		
		return flg;
	}


	static bool boxGachaCheck(m_BoxGacha mbg)
	{
		// An entry with a serialCateId needs a u_SerialCode of that category; after that, only the
		// start/end window decides.
		if(mbg.serialCateId!=0 && !KotodamaDataManager.getUser<u_SerialCode>().Any(p=>p.serialCateId==mbg.serialCateId)) return false;
		return KotodamaDataManager.CheckNowTime(mbg.startTime,mbg.endTime);
	}

	public static List<m_BoxGacha> GetLineup2BoxAll()
	{
		// Entries with cate 0 are left out, and the highest priority comes first.
		return KotodamaDataManager.getMst<m_BoxGacha>().Where(p=>p.cate>0 && boxGachaCheck(p)).OrderByDescending(p=>p.priority).ToList();
	}

	public static List<m_BoxGacha> GetLineup2BoxCategory(ShopCategory shop_cate)
	{
		return KotodamaDataManager.getMst<m_BoxGacha>().Where(p=>p.cate==(int)shop_cate && boxGachaCheck(p)).OrderByDescending(p=>p.priority).ToList();
	}

	//NEW (no u_BoxGacha yet)
	public static List<int> BoxNewLineupList()
	{
		// A box entry counts as new while its UboxGacha is null.
		return GetLineup2BoxAll().Where(p=>p.UboxGacha==null).Select(p=>p.id).ToList();
	}

	public static void ShopLineupTextReplaceCheck(UiLabelTextId lbl,m_ShopLineup msl){
		lbl.SetTextId(msl.textId);
		// At resourceKind 200 or above, text columns 4 and 5 hold numbers. Column 4 is a text id
		// whose column 1 replaces the first placeholder. Column 5 is an offset added to 17000000,
		// so "3" reads column 14 of text 17000003 for the second placeholder. A column that does
		// not parse as an int leaves its placeholder untouched.
		if(msl.resourceKind >= 200){
			string param1 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(msl.textId,4);
			int param1_num;
			if(int.TryParse(param1,out param1_num)){
				lbl.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(param1_num,1));
			}
			string param2 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(msl.textId,5);
			if(int.TryParse(param2,out param1_num)){
				lbl.LabelReplaceP2(SingletonMonoBehaviour<AllCsvList>.instance.GetText(17000000 + param1_num,14));
			}
		}
	}
}
