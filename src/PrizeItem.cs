/*
 * Shows one reward in a UI slot. InitPrizeId or InitPrizeSet builds a fresh PrizeWork from an ID
 * or a set number, then Init rebuilds the base, sub and symbol icons and fills the name and count
 * labels from it, touching only the parts assigned in the inspector. When a button and a reward
 * window are both assigned, pressing opens the window with the single prize or the whole set,
 * chosen by dispMode. ExtraPrizeName can run after Init to rewrite the name for dress rewards.
 */
using System;
using UnityEngine;
using Brinotor;
using UniLinq;

public class PrizeItem : MonoBehaviour
{
    /// <summary>
    /// Text ID looked up with sub-index 1 or 2 for the name label when the target prize kind is 11,
    /// chosen by the sign of prm2.
    /// </summary>
    const int KIND_PRIZE_TYPE_BASE_ID = 50200031;
    const int REPLACE_DRESS_TEXT = 50365019;


    /// <summary>
    /// Replaced on every InitPrizeId or InitPrizeSet call; Init, PressedDelegate and ExtraPrizeName
    /// read it, so one of those init methods must run first.
    /// </summary>
    public PrizeWork prizeWork;


    // -- アイコンベース
    public GameObject iconBaseObj;


    // -- アイコンサブ
    public GameObject iconSubObj;


    // -- アイコンシンボル
    public GameObject iconSymbolObj;

    // -- 報酬名
    public UILabel prizeTypeLabel;

    // -- 付与数
    public UILabel prizeParamLabel;

    // -- ボタンチェック
    public UiButtonPressed prizeButtonPress;
    public RewardWindowController rewardWindow;


    public Brinotor.CharaTypeParam PrizeTypeParam(){
        return prizeWork.prizeTypeParam();
    }


    public void InitPrizeId(int prize_id)
    {
        // Zero logs an error and returns, leaving the previous prizeWork and icons as they were.
        if (prize_id == 0)
        {
            Debug.LogError("prize_id="+prize_id);
            return;
        }

        Debug.Log("prize_id=" + prize_id);
        prizeWork = new PrizeWork();
        prizeWork.InitPrizeId(prize_id);
        Init();
    }

    public void InitPrizeSet(int prize_sets_no)
    {
        if (prize_sets_no == 0)
        {
            Debug.LogError("prize_sets_no=" + prize_sets_no);
            return;
        }

        Debug.Log("prize_sets_no=" + prize_sets_no);
        prizeWork = new PrizeWork();
        prizeWork.InitPrizeSet(prize_sets_no);
        Init();
    }

    void Init()
    {
        // --- アイコンベース
        if(iconBaseObj){
            // Each icon holder is emptied before new icons are added, so repeated Init calls do
            // not stack them.
            iconBaseObj.DestroyChildren(true);


            // --ドレス
            if (prizeWork.KindIconNo == 6)
            {
                // The dress icon is found through prm1; if no dress matches, the generic kind icon
                // is used instead.
                var dr = AllCsvList.instance.GetDress2Id(prizeWork.tgtPrize.prm1);
                if (dr != null)
                {
                    KotodamaIconKind.DressIconSet(iconBaseObj, Brinotor.KotodamaCommon.DressIconFileName(dr.IconId), true);
                }
                else
                {
                    KotodamaIconKind.IconSet(iconBaseObj, prizeWork.KindIconName);
                }
            }
            else
            {
                KotodamaIconKind.IconSet(iconBaseObj, prizeWork.KindIconName);
            }
        }
        // --- アイコンサブ
        if(iconSubObj){
            iconSubObj.DestroyChildren(true);


            // -- サブオブジェクト
            iconSubObj.DestroyChildren(true);
            if (prizeWork.PrizeEtc)
            {
                KotodamaIconKind.IconSet(iconSubObj, Brinotor.KotodamaCommon.IconEtc);
            }
        }
        // --- アイコンシンボル
        if (iconSymbolObj)
        {
            iconSymbolObj.DestroyChildren(true);


            // -- セットだった場合
            if (prizeWork.dispMode == PrizeWork.DispMode.Set)
            {
                if(prizeWork.KindIconNo == 11){
                    iconSymbolObj.DestroyChildren(true);
                    if (prizeWork.PrizeNum > 0)
                    {
                        KotodamaIconKind.IconSet(iconSymbolObj,Brinotor.KotodamaCommon.IconPlus);
                    }
                    else if (prizeWork.PrizeNum < 0)
                    {
                        KotodamaIconKind.IconSet(iconSymbolObj, Brinotor.KotodamaCommon.IconMinus);
                    }
                }
            }
            else{
                if(prizeWork.tgtPrize.kind == 11){
                    iconSymbolObj.DestroyChildren(true);
                    if (prizeWork.tgtPrize.prm2 > 0)
                    {
                        KotodamaIconKind.IconSet(iconSymbolObj,Brinotor.KotodamaCommon.IconPlus);
                    }
                    else if (prizeWork.tgtPrize.prm2 < 0)
                    {
                        KotodamaIconKind.IconSet(iconSymbolObj, Brinotor.KotodamaCommon.IconMinus);
                    }
                }
            }
        }
        // --- 報酬名
        if (prizeTypeLabel)
        {
            // A prm2 above zero uses sub-index 1, and zero or below uses sub-index 2.
            if (prizeWork.tgtPrize.kind == 11)
            {
                if (prizeWork.tgtPrize.prm2 > 0)
                {
                    prizeTypeLabel.text = AllCsvList.instance.GetText(KIND_PRIZE_TYPE_BASE_ID, 1);
                }
                else
                {
                    prizeTypeLabel.text = AllCsvList.instance.GetText(KIND_PRIZE_TYPE_BASE_ID, 2);
                }
            }
            else
            {
                prizeTypeLabel.text = prizeWork.KindText;
            }
        }


        // --- 付与数
        if (prizeParamLabel)
        {
            prizeParamLabel.text = prizeWork.PrizeNumToString;
        }


        // --- 押された時のクロムボタンチェック
        if (prizeButtonPress && rewardWindow)
        {
            // Assigned rather than added, so re-initialising replaces the handler.
            prizeButtonPress.pressedAction = PressedDelegate;
        }


    }
    void PressedDelegate()
    {
        // Opens the window first, then adds either the single prize or the set, passing initParam
        // from the last init.
        rewardWindow.OpenNoStatus();
        if (prizeWork.dispMode == PrizeWork.DispMode.Prize)
        {
            rewardWindow.PrizeItemAdd(prizeWork.initParam);
        }
        else
        {
            rewardWindow.PrizeSetAdd(prizeWork.initParam);
        }
    }


    /*
     * ﾄﾞﾚｽだったら名称を入れ替える
     */
    public void ExtraPrizeName()
    {
        // If the label is unassigned, the reward is not a dress kind, the dress is missing or its
        // character is not found, the label keeps the text Init wrote.
        if(prizeTypeLabel)
        {
            if (prizeWork.KindIconNo == 6)
            {
                var dress = AllCsvList.instance.GetDress2Id(prizeWork.tgtPrize.prm1);
                if (dress != null)
                {
                    var mcs = KotodamaDataManager.getMst<m_Chara>().Where(p => p.id == dress.CharaNo);
                    var mc = mcs.FirstOrDefault();
                    if (mc != null)
                    {
                        var rt1 = AllCsvList.instance.GetText(REPLACE_DRESS_TEXT,1);
                        var rt2 = AllCsvList.instance.GetText(mc.textId, 14);
                        var rt3 = dress.DressName;
                        // For a template like "@param1@: @param2@", character text "A" and dress
                        // name "B" give "A: B".
                        rt1 = rt1.Replace("@param1@", rt2);
                        prizeTypeLabel.text = rt1.Replace("@param2@", rt3);
                    }
                }
            }
        }
    }


    // --- デバッグ用
    public PrizeWork.DispMode debug_dispMode;
    public bool debug_trg = false;
    public int debug_prize = 110000001;
    void Awake()
    {

    }
	
    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Setting debug_trg in the inspector rebuilds once from debug_prize in the mode given by
        // debug_dispMode. The flag is cleared first, so one set gives one rebuild.
        if (debug_trg)
        {
            debug_trg = false;

            // --- ＩＤから作る
            if (debug_dispMode == PrizeWork.DispMode.Prize)
            {
                InitPrizeId(debug_prize);
            }

            // --- セット報酬から作る
            if (debug_dispMode == PrizeWork.DispMode.Set)
            {
                InitPrizeSet(debug_prize);
            }
        }
	}
}
