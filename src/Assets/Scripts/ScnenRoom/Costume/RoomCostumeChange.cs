/*
 * Runs the room's costume-change screen, where the player edits a working copy of the current
 * dress set in two steps and then keeps or discards it. Step 1 is a scroll list of dress
 * categories; choosing one rebuilds step 2, a list of three fixed entries followed by the owned
 * dresses of that category, optionally sorted by a type chosen in the popup. Each edit builds a
 * candidate set from DressSetWork and passes it to CostumeChangeAction, which copies it into
 * DressSetWork, recomputes DressSetFinish and redresses the model behind a background fade. Awake
 * must run before StartSceneChild, which fills the working sets; Update stays idle until the
 * categories exist. Two busy flags make every input handler return early while a change animation
 * or a server save is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Room衣装変更コンポーネント
/// </summary>
public class RoomCostumeChange : SceneChildControll
{
    /// <summary>
    /// Offset added by RoomTextId; for example RoomTextId(4002) gives 50574002.
    /// </summary>
    private const int BASE_TEXT_ID = 50570000;   // 衣装作成CSV
    /// <summary>
    /// Sentinel for NowSelectStep2Idx; each use of that index as a list position is guarded against
    /// this value first.
    /// </summary>
    private const int NOT_DRESS_SELECT_IDX = -1; // 衣装を選択してない

    // 作業用衣装の拡張フラグ
    private const int SELECT_DRESS_EXTRA_FINISH = 0; // 完成系衣装を作業用衣装するフラグ
    private const int SELECT_DRESS_EXTRA_DROP = 1;   // ドロップ系衣装を作業用衣装するフラグ
    private const int SELECT_DRESS_EXTRA_PARAM = 2;  // パラメーター系衣装を作業用衣装にするフラグ
    /// <summary>
    /// Count of fixed leading entries, so owned dresses start at this index; DressSelectDelegate
    /// ignores lower indices and DressDropAction never marks them busy.
    /// </summary>
    private const int SELECT_DRESS_EXTRA_NUM = 3;    // キャラが持ってる衣装のindex値

    // アニメーターパラメーター
    private const string STEP_INT = "Step_int";      // ステップの状態
    /// <summary>
    /// Read back with GetBool in DressInfomationUpdate, so it doubles as the open state of the
    /// detail window.
    /// </summary>
    private const string WINDOW_BOOL = "Window_bool";    // 衣装詳細の状態

    // サウンド
    public KotodamaSound.SeList SelectSE = KotodamaSound.SeList.Select;
    public KotodamaSound.SeList DropSE = KotodamaSound.SeList.Ok;
    public KotodamaSound.SeList SaveLoadSE = KotodamaSound.SeList.FixOk;
    public KotodamaSound.SeList BackSE = KotodamaSound.SeList.Select;

    /// <summary>
    /// Sceneのステップ
    /// </summary>
    private enum SceneStep
    {
        None = 0,       //何もしない
        Category,       //衣装属性の選択
        Dress,          //着せ替え
    }

    /// <summary>
    /// 終了時のアクション
    /// </summary>
    [HideInInspector]
    public Action endSceneAction;

    /// <summary>
    /// 現在のステップ
    /// </summary>
    SceneStep NowSceneStep = SceneStep.None;

    /// <summary>
    /// 選択文字列
    /// </summary>
    List<string> popListString = new List<string>();
    /// <summary>
    /// Order here is the step 1 item order; a category item's index selects CategoryList[index].
    /// </summary>
    List<Brinotor.DressBase.DressCategory> CategoryList = new List<Brinotor.DressBase.DressCategory>();
    /// <summary>
    /// Parallel to categoryDressList: iconList02[i] displays categoryDressList[i], and both are
    /// cleared and refilled together in CategorySelectDelegate.
    /// </summary>
    List<RoomComponentIcon> iconList02 = new List<RoomComponentIcon>();
    List<Brinotor.Dress> categoryDressList = new List<Brinotor.Dress>();  //カテゴリーの衣装リスト

    public CardModelView cdModelView; //カードのモデルビュー

    /// <summary>
    /// 背景
    /// </summary>
    public KotodamaBG kotodamaBG; // 世界

    /// <summary>
    /// Viewに持たせたかったけど叶わなかったから慣れない方法で衣装項目全般
    /// </summary>
    public RoomDressInfomation dressInfomation;
    /// <summary>
    /// Category whose dresses step 2 currently lists; the popup handler uses it to rebuild the same
    /// list.
    /// </summary>
    Brinotor.DressBase.DressCategory SelectCategory;
    /// <summary>
    /// Step 2 index whose detail window is open, or NOT_DRESS_SELECT_IDX.
    /// </summary>
    int NowSelectStep2Idx = NOT_DRESS_SELECT_IDX;
    /// <summary>
    /// Set once by InitCategory so the step 1 items are created only on the first start.
    /// </summary>
    private bool isInitCategory = false;
    /// <summary>
    /// True from CostumeChangeAction until its fade-out callback runs.
    /// </summary>
    private bool isCotumeChange = false;    // 衣装着替え送信中
    /// <summary>
    /// True from a SaveServer call until its callback clears it.
    /// </summary>
    private bool isSendHttp = false;    // Http送信中

    /// <summary>
    /// コスチューム保存ウィンドウ
    /// </summary>
    public WindowController dressSetWindowCtrl;
    public RoomDressSetWindow dressSetWindow;



    /// <summary>
    /// システムウィンドウ
    /// </summary>
    public SystemWindowController systemWindowCtrl;

    /// <summary>
    /// 衣装の確認作業の全データ
    /// </summary>
    Brinotor.DressSet DressSetWork = new Brinotor.DressSet(Brinotor.Classification.User);
    /// <summary>
    /// Rebuilt by SetFinishDressSet after each change to DressSetWork.
    /// </summary>
    Brinotor.DressSet DressSetFinish = new Brinotor.DressSet(Brinotor.Classification.User);// DressSetWork衣装の完成値を持つ制服状態のデータ
    /// <summary>
    /// Rebuilt on each StartSceneChild from the seiyu's InitDressSetId.
    /// </summary>
    Brinotor.DressSet DressSetSeiyuInit = new Brinotor.DressSet(Brinotor.Classification.User);// 制服状態のデータ

    // ボタン類
    public UIButton DressListBtn;    // 衣装リスト(コスチューム変更)
    public UIButton SaveBtn;         // 確定＋戻る
    public UIButton NotSaveBtn;      // 【カテゴリ選択】確定しないで戻る/【衣装選択】確定も取り消すも未実装

    public UIButton BackCategoryBtn; // カテゴリ選択に戻る

    // スクロールビュー
    public ScrollViewItemControll Step1ScrView;
    public ScrollViewItemControll Step2ScrView;

    // テキスト
    public UiLabelScroll scrollLabel;

    // ソート
    public UIPopupList typeSortPopUp;

    // 言語ID(何故か基本値が入ってたので)
    int RoomTextId(int ex_id) { return BASE_TEXT_ID + ex_id; }


    // 現在のセットデータ
    Brinotor.DressSet DressSetNow
    {
        get
        {
            // Returns the live NowDressSet object, so after SaveDressExit copies into it this
            // property reflects the saved values.
            return Brinotor.KotodamaCommon.myDressSetList.NowDressSet;
        }
    }

    // 選ばれたカテゴリで現在装着衣装
    Brinotor.Dress EquipCategoryDress
    {
        get
        {
            // Passed to the detail window as the working dress to compare the selected entry
            // against.
            return DressSetWork.GetDress(this.SelectCategory);
        }
    }

    //介入できるか
    bool IsActiveRoomCostumeChange
    {
        get
        {
            // True means busy; every handler that reads this returns early when it is true.
            if( isCotumeChange || isSendHttp  )
            {
                return true;
            }

            return false;
        }
    }


    void Awake()
    {
        InitSceneChildControll();

        // Six categories are always listed, then Ear and Mouth when present, then the two body and
        // hand accessory categories.
        CategoryList.Add(Brinotor.DressBase.DressCategory.Hair);
        CategoryList.Add(Brinotor.DressBase.DressCategory.Body);
        CategoryList.Add(Brinotor.DressBase.DressCategory.Hand);
        CategoryList.Add(Brinotor.DressBase.DressCategory.Shoes);
        CategoryList.Add(Brinotor.DressBase.DressCategory.AccessoriesHead);
        CategoryList.Add(Brinotor.DressBase.DressCategory.AccessoriesFace);

        // Ear and Mouth are added only when the dress master holds at least one dress of that
        // category, so CategoryList has 8, 9 or 10 entries.
        if (KotodamaDataManager.getMst<m_Dress>().Any(p => p.cate == (int)Brinotor.DressBase.DressCategory.AccessoriesEar))
        {
            CategoryList.Add(Brinotor.DressBase.DressCategory.AccessoriesEar);
        }

        if (KotodamaDataManager.getMst<m_Dress>().Any(p => p.cate == (int)Brinotor.DressBase.DressCategory.AccessoriesMouth))
        {
            CategoryList.Add(Brinotor.DressBase.DressCategory.AccessoriesMouth);
        }

        CategoryList.Add(Brinotor.DressBase.DressCategory.AccessoriesBody);
        CategoryList.Add(Brinotor.DressBase.DressCategory.AccessoriesHand);

        // Handlers are attached once here; StartSceneChild can run repeatedly without adding
        // duplicates.
        EventDelegate.Add(DressListBtn.onClick, DressListDelegate);      // 衣装リスト(コスチューム変更)
        EventDelegate.Add(SaveBtn.onClick, SaveDelegate);                // 確定＋戻る
        EventDelegate.Add(NotSaveBtn.onClick, NotSaveDelegate);          // 【カテゴリ選択】確定しないで戻る/【衣装選択】確定も取り消すも未実装
        EventDelegate.Add(BackCategoryBtn.onClick, BackCategoryDelegate);// カテゴリ選択に戻る
        dressInfomation.AbilityCreateDelAction = AbilityCreateDelAction;// アビリティ解除したイベント発動

        //選択肢追加
        popListString.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(57004200,1));
        popListString.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(57004201,1));
        popListString.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(57004202,1));
        popListString.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(57004203,1));
        popListString.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(57004204,1));
        popListString.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(57004205,1));
        popListString.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(57004206,1));
        popListString.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(57004207,1));
        popListString.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(57004208,1));
        typeSortPopUp.items = popListString;

        // Clicking the popup only plays a sound; picking a value goes through onChange.
        EventDelegate.Add(typeSortPopUp.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
        EventDelegate.Add(typeSortPopUp.onChange, popLiseEvent2);

    }
    void popLiseEvent()
    {
        KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
    }
    void popLiseEvent2()
    {
        // Re-sorts only while the popup is open, so a value change made while it is closed does
        // not rebuild the list.
        if (typeSortPopUp.isOpen == true)
        { 
            // Rebuilds step 2 for the current category by its index, which re-runs the busy check,
            // the empty check and the sort.
            this.CategorySelectDelegate(CategoryList.IndexOf(this.SelectCategory));
            KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
        }


    }

    /// <summary>
    /// カテゴリー作成
    /// </summary>
    void InitCategory()
    {
        if( isInitCategory )
        {
            return;
        }
        isInitCategory = true;

        // One item per category; the callback receives the item index, which maps to CategoryList.
        Step1ScrView.CreateScrollViewItemAction("RoomCostumeChange_Step1", CategoryList.Count, CategorySelectDelegate);

        // アイコンその他、親固有
        List<GameObject> list = Step1ScrView.ItemList;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject item = list[i];
            RoomComponentIcon item_icon = item.GetComponent<RoomComponentIcon>();
            // The icon text id is the category value plus an offset, and the badge shows how many
            // dresses the player owns in it.
            item_icon.SetIcon( (int)CategoryList[i] + 50030000, Brinotor.KotodamaCommon.DressCategoryIconFileName((int)CategoryList[i]));
            int count = Brinotor.KotodamaCommon.myDressSetList.MyDressCategoryList(CategoryList[i]).Count;
            item_icon.NumIconSetting(count, true);
            // The empty marker matches the Error sound path in CategorySelectDelegate for
            // categories with no owned dresses.
            item_icon.BusyIconYard.SetActive(count == 0 ? true : false);
        }

    }


    void Update()
    {
        // Nothing, not even UpdateSceneChild, runs before the first StartSceneChild.
        if( isInitCategory == false )
        {
            return;
        }

        if (IsActiveRoomCostumeChange)
        {
            return;
        }

        // Runs only when initialized and no change or save is pending.
        UpdateSceneChild();

        if( kotodamaBG.IsActive )
        {
            return;
        }


    }


    /// <summary>
    /// 開始したとき
    /// </summary>
    public override void StartSceneChild()
    {
        // InitCategory follows the base call and is a no-op after the first start.
        base.StartSceneChild();

        InitCategory();

        Step1ScrView.ItemIn();

        // 選択可能なカテゴリーリスト
        NowSceneStep = SceneStep.Category;

        // Each start discards earlier unsaved work by recopying the live set.
        DressSetWork.DressSetCopy(DressSetNow); // 作業用(完成形の確認でもする)
        DressSetSeiyuInit = new Brinotor.DressSet(Brinotor.Classification.User, Brinotor.KotodamaCommon.myStatus.GetSeiyu().InitDressSetId);
        // 制服状態のデータ
        SetFinishDressSet();
    }

    /// <summary>
    /// 完成形を作成
    /// </summary>
    void SetFinishDressSet()
    {
        // The card is chosen from DressSetWork for the current character number.
        Brinotor.Card viewCard = DressSetWork.FinishCard(Brinotor.KotodamaCommon.NowCharaNo);
        DressSetFinish = null;

        if (viewCard != null)
        {
            DressSetFinish = new Brinotor.DressSet(Brinotor.Classification.User);
            // The completed set starts from the live saved set, not the working set, and then
            // takes the card's dress set list on top.
            DressSetFinish.DressSetCopy(DressSetNow);   //完成形にカードが衣装固定してる、もしくはデフォルト制服だったら
            DressSetFinish.FinishDressSetList(viewCard.DressSetId);
        }
        else
        {
            // With no card the set is empty, and CategorySelectDelegate replaces a null dress from
            // it with Dress(0).
            DressSetFinish = new Brinotor.DressSet(Brinotor.Classification.User);
        }
    }



    /// <summary>
    /// カテゴリーの選択
    /// </summary>
    /// <param name="select_no"></param>
    void CategorySelectDelegate(int select_no)
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }

        // 選択数が0の場合は、無意味なので無効化する
        if (Brinotor.KotodamaCommon.myDressSetList.MyDressCategoryList(CategoryList[select_no]).Count == 0)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.Error);
            return;
        }

        // The sound and tutorial step fire only after the empty-category check has passed.
        KotodamaSound.PlaySE(SelectSE);
        Brinotor.KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.RoomDressSelect);

        Debug.Log("categorySelectDelegate:" + select_no);
        SelectCategory = CategoryList[select_no];
        NowSceneStep = SceneStep.Dress;
        // Switches the animator to the dress step before the step 2 list is built.
        SetInteger(STEP_INT, 2);
        scrollLabel.SetText(RoomTextId(4002));

        // ここからStep2
        iconList02.Clear();
        // Both parallel lists are emptied so a rebuild never mixes categories.
        categoryDressList.Clear();

        //Finsih
        Brinotor.Dress finish_dress = DressSetFinish.GetDress(SelectCategory);
        // A placeholder built from id 0 stands in when the completed set has nothing in this
        // category.
        if (finish_dress == null)
        {
            finish_dress = new Brinotor.Dress(0);
        }


        // 制服を保持中の衣装エフェクトが乗せれていないからなし
        Brinotor.Dress init_dress = null;
        // Uniform dresses are taken only for categories whose enum value is below AccessoriesHead;
        // the rest get the id 0 placeholder.
        if ( SelectCategory < Brinotor.DressBase.DressCategory.AccessoriesHead  )
        {
            init_dress = DressSetSeiyuInit.GetDress(SelectCategory);
        }

        if (init_dress == null)
        {
            init_dress = new Brinotor.Dress(0);
        }


        // インフォメーションのステップを初期化
        DressInfomationInit();

        // 先頭2つは、固定
        categoryDressList.Add(finish_dress);
        // The three fixed slots hold finish, init and finish again, so with 5 owned dresses the
        // list has 8 entries and owned ones occupy indices 3 to 7.
        categoryDressList.Add(init_dress);
        // 編成中の衣装ボタン
        categoryDressList.Add(finish_dress);

        //PopUpの状況
        Brinotor.CharaType type_sort = Brinotor.CharaType.None;
        // Finds the label equal to the popup value; a later equal label overrides an earlier one,
        // and with no match type_sort stays None.
        int pop_in = 0;
        foreach (string pop_s in popListString)
        {
            if (pop_s.CompareTo(typeSortPopUp.value) == 0)
            {
                type_sort = (Brinotor.CharaType)pop_in;
            }
            pop_in++;
        }

        //ここからPopUpに対応して取得順番決定
        List<Brinotor.Dress> re_drs = Brinotor.KotodamaCommon.myDressSetList.MyDressCategoryList(SelectCategory);
        // Sorts owned dresses by that type's parameter, highest first; OrderByDescending is
        // stable, so ties keep the owned order.
        if (type_sort != Brinotor.CharaType.None)
        {
            re_drs = Brinotor.KotodamaCommon.myDressSetList.MyDressCategoryList(SelectCategory).OrderByDescending(p => p.UserAbilityAndTypeParam.TypeParamGet(type_sort)).ToList();
        }
        //持衣装
        categoryDressList.AddRange(re_drs);


        // The category name is part of the item key, so each category gets its own key.
        Step2ScrView.CreateScrollViewItemAction("RoomCostumeChange_Step2_" + SelectCategory.ToString(), categoryDressList.Count, null);

        // アイコンその他、親固有
        List<GameObject> list = Step2ScrView.ItemList;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject item = list[i];
            RoomComponentIcon item_icon = item.GetComponent<RoomComponentIcon>();
            // Every item, fixed or owned, is wired to both the drop handler and the select
            // handler.
            item_icon.PressedControllOn(96, DressDropAction, DressSelectDelegate);
            // Fixed slots get their own icons whatever dress object sits at that index, and none
            // shows a count.
            if (i == SELECT_DRESS_EXTRA_FINISH)
            {
                item_icon.SetIcon(50030097, Brinotor.KotodamaCommon.DressCategoryIconFileName(97));
                item_icon.NumIconSetting(0, false);
            }
            else if (i == SELECT_DRESS_EXTRA_DROP)
            {
                item_icon.SetIcon(50030098, Brinotor.KotodamaCommon.DressCategoryIconFileName(98));
                item_icon.NumIconSetting(0, false);
            }
            else if (i == SELECT_DRESS_EXTRA_PARAM)
            {
                item_icon.SetIcon(50030099, Brinotor.KotodamaCommon.DressCategoryIconFileName(99));
                item_icon.NumIconSetting(0, false);
            }
            else
            {
                Brinotor.Dress cdr = categoryDressList[i];
                item_icon.SetIcon(0, Brinotor.KotodamaCommon.DressIconFileName(cdr.IconId));
                item_icon.NumIconSetting(0, false);
                // Marks owned dresses already in the working set.
                if (DressSetWork.DressInDressSet(cdr.DressId))
                {
                    // 一部分のカテゴリーは複数のカテゴリーを持つため
                    item_icon.BusyIcon(true);
                }
            }
            // Added in list order, keeping iconList02 aligned with categoryDressList.
            iconList02.Add(item_icon);
        }

        Step2ScrView.ItemIn();
    }


    void DressDropAction(int select_no)
    {
        // The candidate is a copy, so DressSetWork stays unchanged until CostumeChangeAction
        // compares and adopts it.
        Brinotor.DressSet drs_set = new Brinotor.DressSet(Brinotor.Classification.User);
        drs_set.DressSetCopy(DressSetWork);

        // For Body the whole set is replaced by one built from the completed set's body dress;
        // other categories change only the single dress returned for them.
        if (select_no == SELECT_DRESS_EXTRA_PARAM)  //フルモデルチェンジ
        {
            if (SelectCategory == Brinotor.DressBase.DressCategory.Body) //ボディの場合、トータルアビリティが一番高いものを着せる(トータルが同値の場合はドロップ率が低い方)
            {
                Brinotor.DressSet drs_re_set = Brinotor.KotodamaCommon.myDressSetList.MyDressParam2FinishParam(DressSetFinish.GetDress(Brinotor.DressBase.DressCategory.Body));
                drs_set.DressSetCopy(drs_re_set);
            }
            else
            {
                Brinotor.Dress drs = Brinotor.KotodamaCommon.myDressSetList.MyDressParam2FinishParam(SelectCategory, DressSetFinish.GetDress(Brinotor.DressBase.DressCategory.Body));
                drs_set.DressChange(drs.DressId);
            }

        }
        else if (select_no == SELECT_DRESS_EXTRA_FINISH && SelectCategory == Brinotor.DressBase.DressCategory.Body) //フルモデルチェンジ
        {
            // The finish slot replaces the whole set only for Body; in other categories index 0
            // falls to the branch below and wears categoryDressList[0], the category's finish
            // dress.
            Debug.Log("DressDropAction:" + select_no + "/フルモデルチェンジ");
            drs_set.DressSetCopy(DressSetFinish);
        }
        else
        {
            Brinotor.Dress cdr = categoryDressList[select_no];
            Debug.Log("DressDropAction:" + select_no + "/name=" + cdr.DressName + "/SelectCategory" + SelectCategory);
            // An id of 0 removes this category's dress instead of changing it.
            if (cdr.DressId == 0)
            {
                drs_set.DressDrop(SelectCategory);
            }
            else
            {
                drs_set.DressChange(cdr.DressId);
            }
        }

        // 作業用データに対して減らしたりして区別がつくように
        if (!DressSetWork.CompareTo(drs_set))
        {
            // 装備品をもう一度照らし合わせる
            Brinotor.Dress drs = drs_set.GetDress(SelectCategory);

            // Runs only when the candidate differs; owned entries matching the candidate's dress
            // in this category show busy if the candidate contains it, and every other icon is
            // cleared.
            for (int i = 0; i < iconList02.Count; i++)
            {
                Brinotor.Dress cdr = categoryDressList[i];
                RoomComponentIcon item_icon = iconList02[i];
                if (i >= SELECT_DRESS_EXTRA_NUM && drs != null && cdr.DressId == drs.DressId) //SELECT_DRESS_EXTRA_NUM=3
                {
                    // 一部のカテゴリーは複数のカテゴリーを持つため
                    item_icon.BusyIcon(drs_set.DressInDressSet(drs.DressId));
                }
                else
                {
                    item_icon.BusyIcon(false);
                }
            }
        }
        // The sound plays even when nothing changed; CostumeChangeAction then returns false and
        // does nothing.
        KotodamaSound.PlaySE(DropSE);
        CostumeChangeAction(drs_set);
    }

    void DressSelectDelegate(int select_no)
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }

        // Logs before the range check, so fixed slots are logged too.
        Debug.Log("DressSelectDelegate:" + select_no + "/name=" + categoryDressList[select_no].DressName + "/filename=" + categoryDressList[select_no].ModelFileName());
        // Fixed slots have no detail window; they act only through the drop handler.
        if (select_no < SELECT_DRESS_EXTRA_NUM)  //SELECT_DRESS_EXTRA_NUM=3
        {
            return;
        }

        // Tapping the entry already shown closes the window; any other entry moves the selection
        // there.
        if (NowSelectStep2Idx != select_no)
        {
            DressInfomationOpen(select_no);
            DressInfomationUpdate();
        }
        else
        {
            DressInfomationClose();
        }
        KotodamaSound.PlaySE(SelectSE);
    }

    /// <summary>
    /// 衣装インフォメーションの項目表示を初期化
    /// </summary>
    void DressInfomationInit()
    {
        // Resets without deselecting an icon, because the icons are recreated in
        // CategorySelectDelegate.
        NowSelectStep2Idx = NOT_DRESS_SELECT_IDX;
        SetBool(WINDOW_BOOL, false);
    }

    /// <summary>
    /// 衣装変更ボタンを押して、詳細情報オープン前に実施
    /// </summary>
    /// <param name="select_no"></param>
    void DressInfomationOpen(int select_no)
    {
        // ウィンドウ非表示
        if (NowSelectStep2Idx != NOT_DRESS_SELECT_IDX)
        {
            // Unmarks the previous entry before marking the new one.
            iconList02[NowSelectStep2Idx].SelectIcon(false);
        }
        NowSelectStep2Idx = select_no;
        iconList02[NowSelectStep2Idx].SelectIcon(true);
        SetBool(WINDOW_BOOL, true);
    }

    /// <summary>
    /// インフォメーションクローズ
    /// </summary>
    void DressInfomationClose()
    {
        // ウィンドウ表示
        if (NowSelectStep2Idx != NOT_DRESS_SELECT_IDX)
        {
            iconList02[NowSelectStep2Idx].SelectIcon(false);
            NowSelectStep2Idx = NOT_DRESS_SELECT_IDX;
        }
        SetBool(WINDOW_BOOL, false);
    }

    //詳細情報更新
    void DressInfomationUpdate()
    {
        // Skips the refresh when the window is closed, which happens when CostumeChangeAction
        // calls this after a change.
        if (NowSelectStep2Idx != NOT_DRESS_SELECT_IDX && GetBool(WINDOW_BOOL))
        {
            dressInfomation.UpdateInfomation(categoryDressList[NowSelectStep2Idx], EquipCategoryDress , DressSetWork);
        }
    }

    /// <summary>
    /// 確定して戻る
    /// </summary>
    void SaveDelegate()
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }
            
        SaveDressExit();

    }

    /// <summary>
    /// 確定しないで戻る
    /// </summary>
    void NotSaveDelegate()
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }
        //現在の衣装と比較
        if (DressSetNow.CompareTo(DressSetWork))
        {
            // Leaves without a prompt when nothing was changed; otherwise a confirmation window
            // asks first.
            BackScene();
        }
        else
        {
            systemWindowCtrl.SystemWindowOpen(50357000, NotSaveBackSceneAction);
        }
    }

    void NotSaveBackSceneAction(int sel)
    {
        // 0 keeps the screen open with the edits intact.
        if (sel == 0)  //いいえ＝０
        {
            return;
        }

        // Puts the model back to the saved set without a reaction; BackScene runs at once while
        // the fade is still in progress.
        CostumeChangeAction(DressSetNow , false );
        BackScene();

    }

    //戻る
    void BackScene()
    {
        // Both scroll lists are dismissed whichever step was showing.
        Step1ScrView.ItemOut();
        Step2ScrView.ItemOut();
        NowSceneStep = SceneStep.None;
        SetInteger(STEP_INT, 1);

        if (endSceneAction != null)
        {
            endSceneAction();
        }
    }

    /// <summary>
    /// カテゴリ選択に戻る
    /// </summary>
    void BackCategoryDelegate()
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }

        // Acts only during the dress step; in the category step this button does nothing.
        if (NowSceneStep == SceneStep.Dress)
        {
            Step2ScrView.ItemOut();
            NowSceneStep = SceneStep.Category;
            SetInteger(STEP_INT, 1);
            scrollLabel.SetText(RoomTextId(4001));
            DressInfomationClose();
            KotodamaSound.PlaySE(BackSE);
        }

    }

    /// <summary>
    /// コスチューム変更ボタンを押す
    /// </summary>
    void DressListDelegate()
    {
        if (IsActiveRoomCostumeChange)
        {
            return;
        }
        // 初期化
        dressSetWindow.Init();
        // 詳細セットアクションの呼び出し(詳細は呼び出す側で依存するので、必要な処理を呼び出す)
        dressSetWindow.LoadAction = CostumeLoadAction;
        // The window calls back into this component for loading and saving slots.
        dressSetWindow.SaveAction = CostumeSaveAction;
        // Opened after the callbacks are assigned, so the window has them when it opens.
        dressSetWindowCtrl.Open();
    }

    /// <summary>
    /// アビリティを外したメソッド
    /// </summary>
    void AbilityCreateDelAction()
    {
        // Expects an open detail window, since it indexes both lists with NowSelectStep2Idx.
        Brinotor.Dress drs = categoryDressList[NowSelectStep2Idx];
        RoomComponentIcon item_icon = iconList02[NowSelectStep2Idx];
        // The badge shows the ability count that remains for the dress after removal.
        item_icon.NumIconSetting(Brinotor.KotodamaCommon.myAbility.GetDressAbility(drs).Count, true);
    }

    /// <summary>
    /// 衣装の着替え
    /// </summary>
    /// <param name="drs_set"></param>
    bool CostumeChangeAction(Brinotor.DressSet drs_set , bool reaction_flag = true)
    {
        // Returns false with no fade or reaction when the candidate equals the working set, and
        // CostumeLoadAction passes that result back.
        if (DressSetWork.CompareTo(drs_set))
        {
            return false;
        }

        // リアクションの取得
        int reactino_id = DressSetWork.SubReactionId(drs_set);

        //リアクション再生無しだったら
        if (!reaction_flag)
        {
            // Zero is used for no reaction, as when edits are discarded.
            reactino_id = 0;
        }
        // Set before the fade so input is blocked at once.
        isCotumeChange = true;
        // The copy comes before SetFinishDressSet because the completed set is derived from the
        // new working set.
        DressSetWork.DressSetCopy(drs_set);
        SetFinishDressSet();
        kotodamaBG.FadeOut(delegate ()
        {
            // Runs only after fade-out, so the swap happens behind the faded background.
            cdModelView.SetDressChange(DressSetWork);
            // 詳細情報の更新(ウィンドウが開いてたら)
            DressInfomationUpdate();
            // Reaction and fade-in wait until the new model has loaded.
            cdModelView.LoadFinishOneAction(() =>
            {
                // リアクりションの呼び出し
                cdModelView.ReactionSet(reactino_id);
                kotodamaBG.FadeIn();
            });

            // Cleared once the fade-out callback has requested the load, so input resumes before
            // the model finishes loading.
            isCotumeChange = false;
        });

        Debug.Log("CostumeChangeAction");
        return true;
    }

    /// <summary>
    /// コスチュームロードウィンドエアクション
    /// </summary>
    /// <param name="select_idx"></param>
    bool CostumeLoadAction(int select_idx)
    {
        Debug.Log("CostumeLoadAction" + select_idx);
        // The chosen slot's set becomes the working set through the same change path as a single
        // dress.
        KotodamaSound.PlaySE(SaveLoadSE);
        // ロードしたコスチュームに変更
        return CostumeChangeAction(Brinotor.KotodamaCommon.myDressSetList.SelDressSet(select_idx));
    }

    /// <summary>
    /// コスチュームセーブウィンドエアクション
    /// </summary>
    /// <param name="select_idx"></param>
    bool CostumeSaveAction(int select_idx)
    {
        Debug.Log("CostumeSaveAction" + select_idx);
        KotodamaSound.PlaySE(SaveLoadSE);

        // セーブして、サーバーに送信
        Brinotor.KotodamaCommon.myDressSetList.SelDressSet(select_idx).DressSetCopy(DressSetWork);
        // The slot is overwritten locally before sending, and true is returned before the server
        // answers; input stays blocked until OnFinish_ChangeDress runs.
        isSendHttp = true;
        Brinotor.KotodamaCommon.myDressSetList.SaveServer(select_idx, OnFinish_ChangeDress);

        Debug.Log("CostumeSaveAction True");
        return true;
    }

    /// <summary>
    /// 衣装作成が終了した際に呼ばれるコールバック
    /// </summary>
    /// <param name="recvData"></param>
    /// <returns></returns>
    private int OnFinish_ChangeDress(HttpRecvData_dress_ChangeDress recvData)
    {
        // Only the busy flag is cleared; the received data is not read.
        isSendHttp = false;
        Debug.Log("衣装作成送信終了:OnFinishdress_ChangeDress");

        return 0;
    }


    /// <summary>
    /// 選択した衣装のセーブ
    /// </summary>
    void SaveDressExit()
    {
        // 同じであれば save はしない
        if (DressSetNow.CompareTo(DressSetWork))
        {
            // No server call when nothing changed.
            BackScene();
        }
        else
        {
            // Copies into the live set and saves slot 0, then waits for the callback before
            // leaving.
            Brinotor.KotodamaCommon.myDressSetList.NowDressSet.DressSetCopy(DressSetWork);
            isSendHttp = true;
            Brinotor.KotodamaCommon.myDressSetList.SaveServer(0, OnFinish_ChangeDressExit);
        }
    }

    /// <summary>
    /// 衣装作成が終了した際に呼ばれるコールバック
    /// </summary>
    /// <param name="recvData"></param>
    /// <returns></returns>
    private int OnFinish_ChangeDressExit(HttpRecvData_dress_ChangeDress recvData)
    {
        // Clears the busy flag, leaves the screen, then plays the reaction for the kept dress.
        isSendHttp = false;
        Debug.Log("衣装作成送信終了 OnFinish_ChangeDressExit");
        BackScene();
        cdModelView.DressFixReactionSet();  //衣装固定のリアクション
        return 0;
    }
}
