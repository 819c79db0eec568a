/*
 * Fills a fixed list of PrizeItem slots from one reward set. Each entry of the set's prize list
 * goes to the slot with the same index, slots beyond the list are hidden, and the info button
 * opens the reward window for the whole set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Brinotor;
using UniLinq;

public class PrizeItemGroup : MonoBehaviour
{
    public UIButton prizeInfoBtn;
    public RewardWindowController rewardWindow;
    public List<PrizeItem> prizeItemList = new List<PrizeItem>();
    PrizeWork prizeWork = new PrizeWork();

    /// <summary>
    /// Returns how many prizes the set holds, which can be more than the slot count. Zero logs an
    /// error and returns 0 without touching any slot.
    /// </summary>
    public int InitPrizeSet(int prize_sets_no)
    {
        if (prize_sets_no == 0)
        {
            Debug.LogError("prize_sets_no=" + prize_sets_no);
            return 0;
        }

        prizeWork.InitPrizeSet(prize_sets_no);


        for (int i = 0; i < prizeItemList.Count; i++)
        {
            if (i >= prizeWork.pList.Count)
            {
                prizeItemList[i].gameObject.SetActive(false);
            }
            else
            {
                prizeItemList[i].gameObject.SetActive(true);
                prizeItemList[i].InitPrizeId(prizeWork.pList[i].id);
            }
        }

        if(prizeInfoBtn && rewardWindow){
            EventDelegate.Add(prizeInfoBtn.onClick, prizeInfoOpen);
        }


        return prizeWork.pList.Count; 
    }

    public void prizeInfoOpen()
    {
        // Does nothing while the window is already open, so the set is not added twice.
        if (!rewardWindow.IsOpen)
        {
            rewardWindow.OpenNoStatus();
            rewardWindow.PrizeSetAdd(prizeWork.initParam);
        }
    }
}
