/*
 * Lets the player pick up to ten cards of one rarity as material for making an ability on a dress.
 * Each change of selection reprices the job, and the make button is enabled only when a rate
 * exists and the owned crystal covers it. Pressing the button sends one request, and while it is
 * pending both the scene update and further presses are held off. On success the data is refreshed
 * and the staging plays, then AbilityCreateEndAction runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Brinotor;

/// <summary>
/// 能力製作 素材にするカードの選択(レアリティ別)
/// </summary>
public class RoomCardList : SceneChildControll
{
    private const int CHOICE_MAX = 10;  // 素材に選べる枚数

    public CardViewControll cvCtrl;
    public UIButton ChoiceOkBtn;        // 製作
    public UIButton ChoiceClearBtn;     // 選択解除
    public UiLabelTextId crystalLabel;  // 必要なわだま
    public RoomAbilityStaging abilityStaging;

    public KotodamaSound.SeList ChoiceOkSE = KotodamaSound.SeList.FixOk;
    public KotodamaSound.SeList ChoiceAllClearSE = KotodamaSound.SeList.Cancel;

    // 素材のレアリティ
    [HideInInspector]
    public CardBase.Rarity TargetRarity;
    // 能力を付ける衣装
    [HideInInspector]
    public Dress TargetDress;
    // 能力製作が終わった時
    [HideInInspector]
    public Action AbilityCreateEndAction = null;

    /// <summary>
    /// Set when the request is sent and cleared first in the reply callback, whatever the result.
    /// </summary>
    private bool isSendHttp = false;

    void Awake()
    {
        InitSceneChildControll();

        EventDelegate.Add(ChoiceOkBtn.onClick, ChoiceOkDelegate);
        EventDelegate.Add(ChoiceClearBtn.onClick, ChoiceClearDelegate);
    }

    void Update()
    {
        if (isSendHttp)
        {
            return;
        }
        UpdateSceneChild();
    }

    public override void StartSceneChild()
    {
        base.StartSceneChild();

        cvCtrl.FirstCreate();
        cvCtrl.SetOnClickChoiceModeAbility(CHOICE_MAX, ChoiceAction);
        cvCtrl.SetOnPressInfomationMode();
        cvCtrl.BusyMode = CardYard.YardIconBusyMode.All;
        cvCtrl.ChoiceAllClear();

        // 持っているカードのうち対象のレアリティ
        cvCtrl.NonFilterSortList(KotodamaCommon.myCardDeck.MyCardList.Where(p => p.Rare == TargetRarity).ToList());
        cvCtrl.ListUpdate();

        // Runs the handler with an empty list so the labels and buttons start from the
        // no-selection state: cost 0 and a disabled make button.
        ChoiceAction(new List<Card>());

        // チュートリアル監視ステップの開始.
        KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.RoomAbilityCardSelect);
    }

    // 選択が変わった
    private void ChoiceAction(List<Card> choice_card_list)
    {
        m_AbilityGeneRate magr = AbilityEstimate.GenerateRate(choice_card_list);
        int crystal = (magr != null) ? magr.crystal : 0;

        crystalLabel.LabelReplaceP1ReWrite(crystal);
        // E.g. a cost of 30 with 20 owned keeps the button disabled; with no rate it stays
        // disabled whatever is owned.
        ChoiceOkBtn.isEnabled = (magr != null && KotodamaDataManager.crystal >= crystal);
        ChoiceClearBtn.isEnabled = (choice_card_list.Count > 0);
    }

    private void ChoiceClearDelegate()
    {
        cvCtrl.ChoiceAllClear();
        KotodamaSound.PlaySE(ChoiceAllClearSE);
    }

    // 製作
    private void ChoiceOkDelegate()
    {
        if (isSendHttp)
        {
            return;
        }
        KotodamaSound.PlaySE(ChoiceOkSE);

        isSendHttp = true;
        KotodamaHttpAccessor.dress_SetAbility(TargetDress.DressId, CardDeckSet.Card2IdList(cvCtrl.ChoiceCardList), OnFinishdress_SetAbility);
    }

    private int OnFinishdress_SetAbility(HttpRecvData_dress_SetAbility recvData)
    {
        isSendHttp = false;
        if (recvData.r != HttpRecvDataBase.RCode.Succeed)
        {
            // On failure the selection and screen stay as they were, so the player can press
            // again.
            return 1;
        }

        // 素材にしたカード
        List<Card> used_list = cvCtrl.ChoiceCardList;

        KotodamaCommon.myAbility.SetUserAbility();
        KotodamaCommon.myCardDeck.UserSet();
        cvCtrl.ChoiceAllClear();

        EndSceneChild();
        abilityStaging.StartStaging(TargetDress, used_list, StagingEndAction);
        return 0;
    }

    private void StagingEndAction()
    {
        if (AbilityCreateEndAction != null)
        {
            AbilityCreateEndAction();
        }
    }
}
