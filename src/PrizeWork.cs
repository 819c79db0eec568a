/*
 * Holds display data for a reward given either as one prize id or as a prize set number, looking
 * entries up in the master tables. Both init methods refill pList and point tgtPrize at its first
 * entry. The display properties read tgtPrize, while set mode also sums counts over pList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Brinotor;
using System.Linq;

/// <summary>
/// 報酬(m_Prize)または報酬セット(m_PrizeSet)の表示用の情報
/// </summary>
public class PrizeWork
{
    const int KIND_TYPE = (int)KotodamaSetting.ResourceKind.Type;    // 属性

    public enum DispMode
    {
        Prize,      // 報酬IDから
        Set,        // 報酬セットから
    }

    public DispMode dispMode = DispMode.Prize;

    // -- 初期化に使った値(報酬ID or 報酬セットNo)
    public int initParam;

    // -- 表示する報酬(セットの時は先頭)
    public m_Prize tgtPrize;

    // -- 報酬リスト
    public List<m_Prize> pList = new List<m_Prize>();


    public void InitPrizeId(int prize_id)
    {
        dispMode = DispMode.Prize;
        initParam = prize_id;
        // An unknown id leaves tgtPrize null, and that null is still added to pList.
        tgtPrize = GetMasterPrize(prize_id);
        pList.Clear();
        pList.Add(tgtPrize);
    }

    public void InitPrizeSet(int prize_sets_no)
    {
        dispMode = DispMode.Set;
        initParam = prize_sets_no;
        pList.Clear();
        foreach (int prize_id in GetPrizeSetIdList(prize_sets_no))
        {
            pList.Add(GetMasterPrize(prize_id));
        }
        // An empty or unknown set leaves pList empty and tgtPrize null.
        tgtPrize = pList.FirstOrDefault();
    }

    // -- 種類(アイコン番号)
    public int KindIconNo
    {
        get { return tgtPrize.kind; }
    }

    // -- アイコン名
    public string KindIconName
    {
        get { return KotodamaIconKind.IconName(tgtPrize.kind, tgtPrize.prm1, tgtPrize.prm2); }
    }

    // -- 報酬名
    public string KindText
    {
        get { return KotodamaIconKind.Text(tgtPrize.kind, tgtPrize.prm1, tgtPrize.prm2); }
    }

    // -- 付与数(セットの時は同じ種類の合計)
    public int PrizeNum
    {
        get
        {
            if (dispMode == DispMode.Set)
            {
                // Sums prm2 over the entries of the first entry's kind: kinds 3, 3, 7 with prm2
                // 10, 5, 2 give 15.
                return pList.Where(p => p.kind == tgtPrize.kind).Sum(p => p.prm2);
            }
            return tgtPrize.prm2;
        }
    }

    // -- 付与数の表示(属性は＋－をアイコンで出すので数だけ)
    public string PrizeNumToString
    {
        get
        {
            if (tgtPrize.kind == KIND_TYPE)
            {
                // A type change of -30 is shown as 30.
                return Mathf.Abs(PrizeNum).ToString();
            }
            return PrizeNum.ToString();
        }
    }

    // -- 他にも報酬がある(セット)
    public bool PrizeEtc
    {
        get { return dispMode == DispMode.Set && pList.Count > 1; }
    }

    // -- 属性の増減
    public CharaTypeParam prizeTypeParam()
    {
        CharaTypeParam type_param = new CharaTypeParam();
        foreach (m_Prize mp in pList)
        {
            if (mp.kind == KIND_TYPE)
            {
                // Every type entry adds prm2 to the type given by prm1; in prize mode pList holds
                // just the one prize.
                type_param.TypeParamAdd((CharaType)mp.prm1, mp.prm2);
            }
        }
        return type_param;
    }


    // -- 報酬セットNoから報酬IDのリスト
    public static List<int> GetPrizeSetIdList(int prize_set_no)
    {
        // Ids come in master-table order and duplicates are kept.
        return KotodamaDataManager.getMst<m_PrizeSet>().Where(p => p.no == prize_set_no).Select(p => p.prizeId).ToList();
    }

    // -- 報酬IDから報酬マスタ
    public static m_Prize GetMasterPrize(int prize_id)
    {
        return KotodamaDataManager.getMst<m_Prize>().Where(p => p.id == prize_id).FirstOrDefault();
    }
}
