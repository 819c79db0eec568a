/*
 * Drives an animator-based reward window that shows a batch of rewards one screen at a time.
 * SetPrizeList turns each incoming prize bundle into a queue of display entries through
 * CheckPrize, merges duplicates and multi-step level-ups in CollateWorkPrizeList, then pops the
 * front entry and hands it to the matching sub-panel in OpenReward. Each press of a close button
 * calls Reload, which pops the next entry and raises animator flags. Update waits for the
 * animator's Close-tagged state before swapping the panel, and for the BaseWait-tagged state
 * before running the close callback. Call Open before SetPrizeList, since only Open clears the
 * level-up code list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RewardWindowController2 : AnimatorPlayController {

    /// <summary>
    /// Animator parameter names, addressed by string in every SetBool, SetInteger and GetBool call,
    /// so each must match a parameter in the attached animator controller.
    /// </summary>
    const string OPEN_BOOL = "Open_bool";
    const string REWARD_NUM = "RewardCount_int";
    const string STATUS_BOOL = "Window2_bool";
    const string ITEMKIND_INT = "ItemKind_int";
    const string REROAD_TRG = "Reload_trg";
    const string REROAD_BOOL = "Reload_bool";
    const string CHARA_INT = "Chara_int";
    const string LEVELUP_INT = "LevelUpList_int";
    const string COS_LEVELUP_SKIP_BOOL = "CosLvUpSkip_bool";
    /// <summary>
    /// Sub-panels for the reward kinds. OpenReward picks one by the entry's rewardKind and passes
    /// it that entry's data.
    /// </summary>
    public RewardItem rItem;
    public RewardCard rCard;
    public RewardDress rDress;
    public RewardDressUp rDressUp;
    public RewardCardUp rCardUp;
    public RewardCardBreak rCardBreak;
    public RewardExpUp rExpUp;
    public RewardLevelup rLevelUp;
    public RewardScenario rScenario;
    public RewardType rType;
    public RewardRelaship rRelaship;
    public RewardLeagueClassUp rLeagueClassUp;
    public RewardLeagueRankUp rLeagueRankUp;
    public RewardLeagueRankChange rLeagueRankChange;
    public RewardLeagueRankFix rLeagueRankFix;
    /// <summary>
    /// Close buttons of the sub-panels. Awake wires every one of them to Reload, so pressing any of
    /// them advances the queue instead of closing the window directly.
    /// </summary>
    public UIButton closeItemButton;
    public UIButton closeCardButton;
    public UIButton closeDressButton;
    public UIButton closeDressUpButton;
    public UIButton closeCardUpButton;
    public UIButton closeCardBreakButton;
    public UIButton closeExpUpButton;
    public UIButton closeLevelUpButton;
    public UIButton closeScenarioButton;
    public UIButton closeTypeButton;
    public UIButton closeRelashipButton;
    public UIButton closeLeagueClassUpButton;
    public UIButton closeLeagueRankUpButton;
    public UIButton closeLeagueRankChangeButton;
    public UIButton closeLeagueRankFixButton;
    public KotodamaSound.SeList OpenSE = KotodamaSound.SeList.Select;
    /// <summary>
    /// Played only when Close is called with its flag set, which happens when Reload finds the
    /// queue empty. RewardClose and the empty-prize paths in SetPrizeList close without sound.
    /// </summary>
    public KotodamaSound.SeList CloseSE = KotodamaSound.SeList.Select;

    /// <summary>
    /// IsOpen is true from Open until Close. IssueClose is set by Close, and Update clears it once
    /// the animator reaches the BaseWait-tagged state. While it is set, further Close calls return
    /// at once.
    /// </summary>
    public bool IsOpen {get; private set;}
    public bool IssueClose {get; private set;}

    /// <summary>
    /// Queue of entries still to show. CheckWorkPrizeList always takes from the front, so list
    /// order is display order.
    /// </summary>
    List<WorkShowPrize> workShowPrizeList = new List<WorkShowPrize>();

    SystemWindowController systemWindow;
    /// <summary>
    /// Entry being shown or about to be shown. Reload fills it, and Update passes it to OpenReward
    /// once the Close-tagged state is reached.
    /// </summary>
    WorkShowPrize now_wsprize;
    /// <summary>
    /// Set by SetTrger when an entry is ready and cleared at the end of OpenReward. Update
    /// therefore opens each pending entry only once.
    /// </summary>
    bool setTrgFlg = false;
    /// <summary>
    /// Set by CheckPrize when a bundle carries a dress or card array, even an empty one. Close then
    /// reloads the player's dress set or card deck. Only the next SetPrizeList resets them.
    /// </summary>
    bool dressGetFlg = false;
    bool cardGetFlg = false;
    /// <summary>
    /// Status changes from every bundle in one SetPrizeList call are summed into typeParam and
    /// shown as a single Type entry. StatusDisp records that at least one bundle had a nonzero
    /// change.
    /// </summary>
    bool StatusDisp = false;
    u_Chara typeParam = new u_Chara();
    //ミニゲームリレーションフラグ
    public bool relashipFlg = false;
    /// <summary>
    /// expFlg is set when an experience entry opens. While it is set, Reload finishes the count
    /// instead of advancing, and Update runs the count each frame. countSE_Flg is raised together
    /// with it and cleared on the first counting frame.
    /// </summary>
    public bool expFlg = false;
    public bool countSE_Flg = false;

    /// <summary>
    /// State-tag hashes from Animator.StringToHash. They are passed to TagCheck to tell which phase
    /// of the open/swap/close animation the window is in.
    /// </summary>
    int TagClose = Animator.StringToHash("Close");
    int TagGauge = Animator.StringToHash("Gauge");
    int TagOpen = Animator.StringToHash("Open");
    int TagWait = Animator.StringToHash("Wait");
    int TagBaseWait = Animator.StringToHash("BaseWait");

    /// <summary>
    /// Callback supplied to SetPrizeList. Update invokes it once, after a close reaches the
    /// BaseWait-tagged state.
    /// </summary>
    System.Action windowCloseDelegate;

    /// <summary>
    /// Codes 1 to 6 naming which level-up details to show. CollateWorkPrizeList fills the list, and
    /// OpenReward sends its count to the animator and the list itself to the level-up panel. Only
    /// Open clears it.
    /// </summary>
    List<int> upList = new List<int>();

    /// <summary>
    /// The base controller is initialised first, because every later call here goes through its
    /// animator helpers. Each close button is then hooked to Reload.
    /// </summary>
    void Awake()
    {
        InitAnimatorPlayController();
        EventDelegate.Add(closeItemButton.onClick, Reload);
        EventDelegate.Add(closeCardButton.onClick, Reload);
        EventDelegate.Add(closeDressButton.onClick, Reload);
        EventDelegate.Add(closeDressUpButton.onClick, Reload);
        EventDelegate.Add(closeCardUpButton.onClick, Reload);
        EventDelegate.Add(closeCardBreakButton.onClick, Reload);
        EventDelegate.Add(closeExpUpButton.onClick, Reload);
        EventDelegate.Add(closeLevelUpButton.onClick, Reload);
        EventDelegate.Add(closeScenarioButton.onClick, Reload);
        EventDelegate.Add(closeTypeButton.onClick, Reload);
        EventDelegate.Add(closeRelashipButton.onClick, Reload);
        EventDelegate.Add(closeLeagueClassUpButton.onClick, Reload);
        EventDelegate.Add(closeLeagueRankUpButton.onClick, Reload);
        EventDelegate.Add(closeLeagueRankChangeButton.onClick, Reload);
        EventDelegate.Add(closeLeagueRankFixButton.onClick, Reload);
    }

    /// <summary>
    /// Resets state for a new batch. The dress level-up skip bool goes back to false, so DressUp
    /// entries play no sound in CheckWorkPrizeList unless it is set again.
    /// </summary>
    public void Open() {
        SetBool(OPEN_BOOL, true);
        IsOpen = true;
        IssueClose = false;
        CosLevelupSkipBool(false);
        workShowPrizeList.Clear();
        upList.Clear();
    }

    /// <summary>
    /// The early return makes repeated calls harmless until Update clears IssueClose. The open,
    /// status and reload bools are cleared before the queue is emptied. The sound plays only when
    /// the caller asks for it.
    /// </summary>
    void Close(bool _seFlg)
    {
        if( IssueClose )
            return;

        IssueClose = true;
        SetBool(OPEN_BOOL, false);
        SetBool(STATUS_BOOL, false);
        SetBool(REROAD_BOOL, false);
        CleanUpWork();
        IsOpen = false;
        if (_seFlg == true)
        {
            KotodamaSound.PlaySE(CloseSE);
        }
        if (dressGetFlg == true)
        {
            Brinotor.KotodamaCommon.myStatus.InitDressSet();
        }
        if (cardGetFlg == true)
        {
            Brinotor.KotodamaCommon.myCardDeck.UserSet();
        }
    }

    /// <summary>
    /// Presses are ignored unless the current state is tagged Wait, so clicks during open, swap or
    /// close animations are dropped.
    /// </summary>
    public void Reload()
    {
        if( !TagCheck(TagWait) )
            return;

        // While a relationship gauge or experience count is running, a press only ends that
        // animation and stays on the same entry. Update clears the flag afterwards, and the next
        // press then advances.
        if (relashipFlg == true)
        {
            rRelaship.EndGauge();
            return;
        }
        if (expFlg == true)
        {
            rExpUp.EndExp();
            rExpUp.StopSeLoop();
            KotodamaSound.StopSELoop();
            return;
        }

        // Pops the front entry and plays its sound. A null result means the queue is empty.
        now_wsprize = CheckWorkPrizeList(workShowPrizeList);

        //受け取る物がない場合は閉じる
        if( now_wsprize == null ) {
            Close(true);
        } else {
            // Keeps the window open, turns the status layout off (a Type entry may have turned it
            // on) and raises the reload flags. The panel itself is swapped later in Update, at the
            // Close-tagged state, so the old content stays visible during the transition.
            SetBool(OPEN_BOOL, true);
            SetBool(STATUS_BOOL, false);            
            SetTrger(now_wsprize);
            SetBool(REROAD_TRG, true);
            SetBool(REROAD_BOOL, true);
        }
    }

    /// <summary>
    /// Drops the current and pending entries, so a Reload after this finds nothing. upList and
    /// typeParam are left as they are.
    /// </summary>
    void CleanUpWork()
    {
        now_wsprize = null;
        setTrgFlg = false;
        workShowPrizeList.Clear();
    }

    /// <summary>
    /// Appends a fixed Scenario entry with the End show number. It is shown after whatever is
    /// already queued ahead of it, and it is discarded if the window closes first.
    /// </summary>
    public void AddStoryEnd() {
        WorkShowPrize p = new WorkShowPrize(WorkShowPrize.RewardKind.Scenario, 52003023, WorkShowPrize.ShowNumber.End);
        workShowPrizeList.Add(p);
    }
    //受け取る物がなければnullを返す
    public WorkShowPrize CheckWorkPrizeList(List<WorkShowPrize> _workPrizeList) {
        if( _workPrizeList.Count < 0 )
            return null;

        // Uses only the first element: it copies it, removes the original and returns the copy.
        // The loop never reaches a second iteration, so removing inside the foreach does not
        // disturb the enumeration. An empty list skips the loop and yields null.
        foreach(WorkShowPrize p in _workPrizeList) {
            WorkShowPrize workShowPrize = new WorkShowPrize(p);
            _workPrizeList.Remove(p);
            // Player level-ups play the level-up sound with ducking. DressUp entries play the
            // prize sound only when the skip bool is set. Every other kind plays the prize sound.
            if (workShowPrize.rewardKind == WorkShowPrize.RewardKind.PlayerLevelUp)
            {
                KotodamaSound.PlaySEDucking(KotodamaSound.SeList.LevelUp);
            }else if (workShowPrize.rewardKind == WorkShowPrize.RewardKind.DressUp)
            {
                //衣装レベルアップはスキップ設定がONならSEを鳴らす
                if (GetBool(COS_LEVELUP_SKIP_BOOL))
                {
                    KotodamaSound.PlaySE(KotodamaSound.SeList.PrizeGet);
                }
            }else
            {
                KotodamaSound.PlaySE(KotodamaSound.SeList.PrizeGet);
            }
            return workShowPrize;
        }
        return null;
    }

    /// <summary>
    /// Entry point for a batch. Per-batch flags are reset, and typeParam is replaced so status
    /// totals from an earlier batch do not carry over. The queue is not cleared here; Open or a
    /// previous Close has to have emptied it.
    /// </summary>
    public void SetPrizeList(List<ShowPrize> _prizeList, SystemWindowController syswin = null, System.Action _windowCloseDelegate = null) {
        systemWindow = syswin;
        windowCloseDelegate = _windowCloseDelegate;
        dressGetFlg = false;
        cardGetFlg = false;
        StatusDisp = false;
        typeParam = new u_Chara();

//				受け取る物がない場合は閉じる
        if( _prizeList == null ) {
            Close(false);
            return;
        }

        //aウィンドウの表示準備完了。データをbに送る
        foreach(ShowPrize prize in _prizeList) {
            // Entries are appended bundle by bundle, each in CheckPrize's fixed order.
            workShowPrizeList.AddRange(CheckPrize(prize));
        }

        //ステータスUPを描画するなら、最後に格納する
        if(StatusDisp == true)
        {
            // The status summary is appended after every bundle's entries, so it comes after them
            // in the queue.
            workShowPrizeList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Type, typeParam, WorkShowPrize.ShowNumber.Type));
            Debug.Log(typeParam);
        }

        Debug.Log("受け取り用リスト数 = " + workShowPrizeList.Count + "個");
        //受け取る物がない場合は閉じる
        if( workShowPrizeList.Count <= 0 ) {
            Close(false);
            return;
        }
        //bのデータ受け取りが完了したら整理する
        CollateWorkPrizeList(workShowPrizeList);

        //当てはめたデータが正しいか確認。中身を１つデータだして別関数で参照しやすいようにしている
        workShowPrizeList.OrderByDescending(p => p.showNum);

        // The first entry is opened right away through OpenReward rather than waiting for Update's
        // swap. The flag SetTrger raises is cleared again at the end of OpenReward.
        now_wsprize = CheckWorkPrizeList(workShowPrizeList);
        if( now_wsprize != null ) {
            SetTrger(now_wsprize);
    // bウィンドウを呼び出す
            OpenReward(now_wsprize);
        } else {
            //受け取る物がない場合は閉じる
            Close(false);
            return;
        }

        
    }

    //報酬表示データを並び替える。

    public void CollateWorkPrizeList(List<WorkShowPrize> _workPrizeList) {

        //整理するために、一時的にデータを格納するリストやデータを設定
        List<u_Point> tmp_pointList = new List<u_Point>();
        u_Point tmp_Point = null;
        List<u_Chara> tmp_charaList = new List<u_Chara>();
        u_Chara tmp_Chara = null;
        List<u_Item> tmp_itemList = new List<u_Item>();
        u_Item tmp_Item = null;
        List<u_Serif> tmp_serifList = new List<u_Serif>();
        u_Serif tmp_Serif = null;
        List<u_Dress> tmp_dressList = new List<u_Dress>();
        List<u_Serif> tmp_cardList = new List<u_Serif>();
        // The current player record is treated as post-reward values. The level-up case subtracts
        // each entry's gains from it to recover the values before the rewards.
        u_Chara baseData = KotodamaDataManager.u_chara;

        //レベルアップ分割時に使う変数のデフォルト値（単発の時はこの値が通知される）
        bool expLvUpFlag = false;
        // These flags record whether a surviving base entry has been chosen for experience and for
        // level-up. baseLv and basePoint start at the current values and move down, and friendNum
        // accumulates.
        bool charaLvUpdFlag = false;
        int baseLv = baseData.lv;
        int baseMaxStamina = 0;
        int basePoint = baseData.statusPoint;
        int friendNum = 0;

        // Index of the base entry when a merged group is written back.
        int rankIndex = 0;

        //参照用リストにデータを格納して、重複していたら
        for(int i = _workPrizeList.Count -1; i >= 0; i--) {//一つ数値が落ちて、数字がリストからでてしまうエラー

            // Walks from the end, so removing the current element at index i never shifts entries
            // not yet visited. For each merged group, the entry kept is the last one in list
            // order.
            WorkShowPrize workPrize = _workPrizeList[i];
            WorkShowPrize newWPrize = new WorkShowPrize(workPrize, WorkShowPrize.ShowNumber.PlayerLevelUp);

            switch(workPrize.rewardKind) {
                case WorkShowPrize.RewardKind.PlayerExpUp:
                //報酬の経験値アップ画面を経験値１つにまとめ、報酬画面を閉じるまで数値を残す

                if (expLvUpFlag == false)
                {
                    // The last experience entry in the list becomes the base for all the others.
                    workPrize.baseExpUp = true;
                    expLvUpFlag = true;
                }else
                {
                    // Each earlier experience entry adds its lv and fan into the base's uChara and
                    // is then removed. Example: fan 100 at index 0 and fan 50 at index 2 leave one
                    // entry at index 2 with fan 150.
                    newWPrize = _workPrizeList.Where(p=> {return p.baseExpUp == true;}).FirstOrDefault();
                    rankIndex = _workPrizeList.IndexOf(newWPrize);
                    newWPrize.uChara.lv += workPrize.uChara.lv;
                    newWPrize.uChara.fan += workPrize.uChara.fan;
                    _workPrizeList[rankIndex] = newWPrize;
                    _workPrizeList.Remove(workPrize);     
                }
                break;
            
                case WorkShowPrize.RewardKind.PlayerLevelUp:
                //レベルアップ情報をまとめる。

                UnityEngine.Debug.Log(workPrize.uChara.lv);

                //現在レベル（表示レベルアップ前） = u_charaのレベル - 報酬のレベル
                baseLv = baseLv - workPrize.uChara.lv;

                //表示レベルアップ前のマスタの上限スタミナを出す。新しいスタミナ = 前のスタミナ増加量（新しいデータのスタミナ） - レベルアップ前上限スタミナ
                baseMaxStamina = KotodamaDataManager.getMst<m_CharaLv>().Where(p => {return p.id == baseLv;}).FirstOrDefault().maxStamina;

                //表示レベルアップ前のステータスポイント = 加算された所持ステータスP - 報酬の所持ステータスポイント
                basePoint = basePoint - workPrize.uChara.statusPoint;

                //今回のフレンド数  =  今回の増加数 + 前回の増加数
                friendNum = friendNum + workPrize.friendNum;

                //プレイヤーレベル分割データをまとめているかどうか
                if (charaLvUpdFlag == false)
                {
                    workPrize.baseLv = baseLv;
                    workPrize.baseStamina = baseMaxStamina;
                    workPrize.basePoint = basePoint;
                    workPrize.friendNum = friendNum;
                    workPrize.baseLevelUp = true;
                    _workPrizeList[i] = workPrize;
                    charaLvUpdFlag = true;

                }else
                {
                    //あったら入れ替え終了。余ったのは削除する。
                    newWPrize = _workPrizeList.Where(p=> {return p.baseLevelUp == true;}).FirstOrDefault();
                    rankIndex = _workPrizeList.IndexOf(newWPrize);
                    newWPrize.baseLv = baseLv;
                    newWPrize.baseStamina = baseMaxStamina;
                    newWPrize.basePoint = basePoint;
                    newWPrize.friendNum = friendNum;
                    _workPrizeList[rankIndex] = newWPrize;
                    _workPrizeList.Remove(workPrize);     
                }

                break;

                case WorkShowPrize.RewardKind.DressUp:
                //衣装レベルアップ分割データ

                //もし配列が０以下の時に、参照しようとすると、エラーが起こるので、参照する前に配列が０以上か検知する
                u_Dress dressData = null;
                // Dress level-ups are grouped by dressId. Example: upLv 2 at a higher index and
                // upLv 1 at a lower one for the same dress leave one entry showing upLv 3, because
                // that entry holds dressData, which receives the sum.
                if (tmp_dressList.Count > 0)
                {
                    dressData = tmp_dressList.Where( p => {return p.dressId == workPrize.uDress.dressId;}).FirstOrDefault();
                }

                int num = 0;
                //新しいデータの時は、そのデータを追加、古いデータを増やす
                if (dressData == null)
                {
                    // A fresh u_Dress is built so the accumulation never alters the bundle's own
                    // dress object.
                    dressData = new u_Dress();
                    dressData.dressId = workPrize.uDress.dressId;
                    dressData.lv = workPrize.uDress.lv;
                    dressData.upLv = workPrize.uDress.upLv;
                    tmp_dressList.Add(dressData);
                    //tmp_dressList.Count - 1として、記録用のリストから追加したリストの数値を取得しようとすると、
                    //values out range of array というエラーが起こってしまうので、
                    //記録しようとした、追加したリストのインデックス番号を情報用リストで指定できるようdressListに
                    //入れて、情報用リストのデータで管理する（詳しくは報酬ウィンドウ.csのlistに格納している場所参照）
                    workPrize.uDress = dressData;
                    _workPrizeList[i] = workPrize;
                }else //古いデータ
                {
                    num = tmp_dressList.IndexOf(dressData);
                    dressData.upLv += workPrize.uDress.upLv;
                    tmp_dressList[num] = dressData;
                    _workPrizeList.Remove(workPrize);
                }
                break;

                case WorkShowPrize.RewardKind.CardLevelUp:
                //カードレベルアップ分割データ

                //上と同じ
                u_Serif cardData = null;
                if (tmp_cardList.Count > 0)
                {
                    cardData = tmp_cardList.Where( p => {return p.serifId == workPrize.uSerif.serifId;}).FirstOrDefault();
                }

                num = 0;
                //新しいデータの時は、そのデータを追加、古いデータを増やす
                if (cardData == null)
                {
                    // The card's baseSerif starts at lv minus upLv, the level before this gain.
                    // Earlier entries for the same card subtract their upLv from that same object,
                    // which the kept entry references. Example: lv 7 with upLv 2 gives 5, and an
                    // earlier upLv 1 brings it to 4.
                    cardData = new u_Serif();
                    cardData.serifId = workPrize.uSerif.serifId;
                    cardData.lv = workPrize.uSerif.lv;
                    cardData.lv -= workPrize.uSerif.upLv;
                    tmp_cardList.Add(cardData);
                    num = tmp_cardList.IndexOf(cardData);
                    workPrize.baseSerif = cardData;
                    _workPrizeList[i] = workPrize;
                }else //古いデータ
                {

                    num = tmp_cardList.IndexOf(cardData);
                    cardData.lv -= workPrize.uSerif.upLv;
                    tmp_cardList[num] = cardData;
                    _workPrizeList.Remove(workPrize);
                }

                break;

                case WorkShowPrize.RewardKind.CardLimitBreak:
                // Limit breaks share tmp_cardList with card level-ups, so a card appearing in both
                // kinds is matched by serifId across them.
                cardData = tmp_cardList.Where( p => {return p.serifId == workPrize.uSerif.serifId;}).FirstOrDefault();

                //新しいデータの時は、そのデータを追加、古いデータを増やす
                if (cardData == null)
                {
                    // For the first limit break of a card, the before-level is lv minus upLv. The
                    // entry receives a separate copy of that record as its baseSerif.
                    cardData = new u_Serif();
                    cardData.serifId = workPrize.uSerif.serifId;
                    cardData.lv = workPrize.uSerif.lv;
                    cardData.lv -= workPrize.uSerif.upLv;
                    tmp_cardList.Add(cardData);
                    num = tmp_cardList.IndexOf(cardData);
                    cardData = new u_Serif();
                    cardData.lv = tmp_cardList[num].lv;
                    cardData.serifId = tmp_cardList[num].serifId;
                    workPrize.baseSerif = cardData;
                    _workPrizeList[i] = workPrize;
                }else //古いデータ
                {

                    num = tmp_cardList.IndexOf(cardData);
                    cardData.lv = workPrize.uSerif.upLv;
                    tmp_cardList[num] = cardData;
                    _workPrizeList[cardData.getNum].baseSerif = tmp_cardList[num];
                    _workPrizeList.Remove(workPrize);
                }
                break;

            }
        }


        //一時的に格納した、参照用リストと情報を元に書き換えを行って、配列にかぶった情報が残っていれば、削除する
        for(int i = _workPrizeList.Count -1; i >= 0; i--) {
            // Second pass, keyed by show number. Plain rewards with the same key collapse into the
            // last of them in list order.
            WorkShowPrize workPrize = _workPrizeList[i];
            switch(workPrize.showNum) {

                case WorkShowPrize.ShowNumber.Point:
                    // Points are grouped by kind with vol summed. tmp_Point is the kept entry's
                    // own uPoint, so that entry shows the total. Example: vol 10 and vol 5 of one
                    // kind become a single entry with 15. A chara carried by a Point entry is
                    // likewise merged by charaId with fan summed.
                    if (workPrize.uPoint != null)
                    {

                        tmp_Point = tmp_pointList.Where( p => { return p.kind == workPrize.uPoint.kind;}).FirstOrDefault();
                        if (tmp_Point == null)
                        {
                            tmp_Point = workPrize.uPoint;
                            tmp_pointList.Add(tmp_Point);
                        }else
                        {
                            tmp_Point.vol += workPrize.uPoint.vol;
                            _workPrizeList.Remove(workPrize);
                        }
                    }
                    if (workPrize.uChara != null)
                    {
                        tmp_Chara = tmp_charaList.Where( p => { return p.charaId == workPrize.uChara.charaId;}).FirstOrDefault();
                        if (tmp_Chara == null)
                        {
                            tmp_Chara = workPrize.uChara;
                            tmp_charaList.Add(tmp_Chara);
                        }else
                        {
                            tmp_Chara.fan += workPrize.uChara.fan;
                            _workPrizeList.Remove(workPrize);
                        }
                    }
                break;

                case WorkShowPrize.ShowNumber.Item:
                // Items are grouped by itemId with num summed into the kept entry's own item.
                tmp_Item = tmp_itemList.Where( p => { return p.itemId == workPrize.uItem.itemId;}).FirstOrDefault();
                if (tmp_Item == null)
                {
                    tmp_Item = workPrize.uItem;
                    tmp_itemList.Add(tmp_Item);
                }else
                {
                    tmp_Item.num += workPrize.uItem.num;
                    _workPrizeList.Remove(workPrize);
                }
                break;

                case WorkShowPrize.ShowNumber.Card:
                // Duplicate new-card entries with the same serifId are dropped, with no count
                // kept.
                tmp_Serif = tmp_serifList.Where( p => { return p.serifId == workPrize.uSerif.serifId;}).FirstOrDefault();
                if (tmp_Serif == null)
                {
                    tmp_Serif = workPrize.uSerif;
                    tmp_serifList.Add(tmp_Serif);
                }else
                {
                    _workPrizeList.Remove(workPrize);
                }
                break;

            }
        }

        //プレイヤーレベルアップの画像用数値退避
        WorkShowPrize playerLvUpSaveData = _workPrizeList.Where(p=> {return p.rewardKind ==
        WorkShowPrize.RewardKind.PlayerLevelUp;}).FirstOrDefault();

        //レベルアップしているかどうか確認
        if(playerLvUpSaveData != null)
        {


            //レベルアップ前、レベルあるかどうか
            if(playerLvUpSaveData.uChara.lv > 0)
            {
                // Codes go in a fixed order, each tested on its own: 1 level gained, 2 stamina
                // gained, 3 status points gained, 4 status-type cap raised, 5 relationship cap
                // raised, 6 friend limit raised.
                upList.Add(1); 
            }

            //スタミナ増えているかどうか
            if(playerLvUpSaveData.uChara.stamina > 0)
            {
                upList.Add(2);
            }

            //ステータスポイントあるかどうか
            if(playerLvUpSaveData.uChara.statusPoint > 0)
            {
                upList.Add(3);
            }

            //ステータスタイプが増える可能性のあるレベルアップかどうか確認     レベルアップ段階でのステータスタイプのマックスレベルと、レベルアップ後の
            //ステータスタイプマックスレベルを確認
            int afterLv = KotodamaDataManager.u_chara.lv;
            m_CharaLv charaLvData = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == baseLv).FirstOrDefault();
            int typeBeforeMaxLv = charaLvData.maxStatusTypeVol;
            charaLvData = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == afterLv).FirstOrDefault();
            int typeAfterMaxLv = charaLvData.maxStatusTypeVol;

            //レベルアップするに伴って、ステータスタイプの上限が増えた時のみ、発動。
            if(typeBeforeMaxLv < typeAfterMaxLv)
            {
                upList.Add(4); 
            }

            //レベルアップに伴って、信頼度上限レベルが増えた時
            charaLvData = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == baseLv).FirstOrDefault();
            int RelationBeforeMaxLv = charaLvData.maxRelashipLv;
            charaLvData = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == afterLv).FirstOrDefault();
            int RelationAfterMaxLv = charaLvData.maxRelashipLv;
            if(RelationBeforeMaxLv < RelationAfterMaxLv)
            {
                upList.Add(5); 
            }

            //フレンド上限数が増えてるかどうか
            if(playerLvUpSaveData.friendNum > 0)
            {
                // friendNum here is the sum the first pass stored on the base level-up entry.
                upList.Add(6);
            }
        }
    }


    /// <summary>
    /// Converts one bundle into display entries in a fixed order: cards, items, points, dresses,
    /// player experience, level and relationship, stories, work time, league. As side effects it
    /// sets the card and dress refresh flags, and it folds status changes into typeParam instead of
    /// returning an entry for them.
    /// </summary>
    List<WorkShowPrize> CheckPrize(ShowPrize _prize) {
        List<WorkShowPrize> returnList = new List<WorkShowPrize>();
        //カードの確認
        if(_prize.u_serifArr != null)
        {

        cardGetFlg = true;
            //リストのセット
            for(int i = 0; i < _prize.u_serifArr.Count; i++) {
                    //カードを所持しているかどうか確認
                    if(_prize.u_serifArr[i].isPrize >= 1) {
                        // Cards whose isPrize is 1 or more produce no entry.
                        continue;
                    }
                    //カードを再取得した時の処理 <- ここが、レベルアップ表示もついでに行っている場所
                    if(_prize.u_serifArr[i].isBreak >= 1)
                    {
                        // A card is a limit break if isBreak is set. Otherwise it is a level-up if
                        // upLv is at least 1, and otherwise a new card.
                        returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.CardLimitBreak, _prize.u_serifArr[i], WorkShowPrize.ShowNumber.CardLimitBreak));

                    } 
                    //カードレベルアップ時の処理
                    else if(_prize.u_serifArr[i].upLv >= 1) {
                        returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.CardLevelUp, _prize.u_serifArr[i], WorkShowPrize.ShowNumber.CardLevelUp));
                    }

                    //レベルアップ表示データをWorkShowPrizeクラスに入れて、追加。情報処理で使いたい情報を新しいリストに入れて、
                    //リスト化・・・こうしていかないと更新のタイミングによっては、参照が出来ないため。
                    else {                        
                        returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Card, _prize.u_serifArr[i], WorkShowPrize.ShowNumber.Card));
                    }
            }
        }

        //アイテムやポイントの確認
        if(_prize.u_itemArr != null) {
            for(int i = 0; i < _prize.u_itemArr.Count; i++) {
                // Items and points both become General entries. Their show numbers (Item vs Point)
                // decide how the second collate pass merges them.
                if(_prize.u_itemArr[i].isPrize >= 1) {
                        continue;
                    }
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.General, _prize.u_itemArr[i], WorkShowPrize.ShowNumber.Item));
            }
        }

        //ポイントの確認
        if(_prize.u_pointArr != null) {
            for(int i = 0; i < _prize.u_pointArr.Count; i++) {
                if(_prize.u_pointArr[i].isPrize >= 1) {
                        continue;
                    }
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.General, _prize.u_pointArr[i], WorkShowPrize.ShowNumber.Point));
            }
        }

        //衣装の確認
        if(_prize.u_dressArr != null)
        {

        dressGetFlg = true;
            //リストのセット
            for(int i = 0; i < _prize.u_dressArr.Count; i++) {
                // A dress with upLv above 0 becomes a level-up entry. Anything else is treated as
                // a newly obtained dress.
                if(_prize.u_dressArr[i].upLv > 0) {//衣装レベルアップ時
                    returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.DressUp, _prize.u_dressArr[i], WorkShowPrize.ShowNumber.DressUp));
                }
                else {//新規取得衣装獲得データを代入
                    returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Dress, _prize.u_dressArr[i], WorkShowPrize.ShowNumber.Dress));
                }
            }
        }

        //プレイヤー情報変化確認・・・レベルアップは上記プレイヤー
        if(_prize.u_chara != null) {
            // fan above 0 yields an experience entry. lv above 0 yields a level-up entry, which
            // carries the friend maximum only when u_friend exists with numMax above 0.
            if(_prize.u_chara.fan > 0)//プレイヤー経験値アップ時
            {
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.PlayerExpUp, _prize.u_chara, WorkShowPrize.ShowNumber.PlayerExpUp));
            }
            if (_prize.u_chara.lv > 0)
            {
                if (_prize.u_friend != null)
                {
                    if (_prize.u_friend.numMax > 0)
                    {
                        //フレンド数表示の場合
                        returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.PlayerLevelUp, _prize.u_chara, _prize.u_friend.numMax, WorkShowPrize.ShowNumber.PlayerLevelUp));
                    }
                    else
                    {
                        returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.PlayerLevelUp, _prize.u_chara, WorkShowPrize.ShowNumber.PlayerLevelUp));
                    }
                }
                else
                {
                    returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.PlayerLevelUp, _prize.u_chara, WorkShowPrize.ShowNumber.PlayerLevelUp));
                }
            }


            // A relationship level-up takes precedence. The plain relationship-experience entry is
            // added only when no relationship level was gained.
            if (_prize.u_chara.relashipLv > 0)
            {
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.RelashipLevelUp, _prize.u_chara, WorkShowPrize.ShowNumber.Relaship));
            }else if (_prize.u_chara.relashipExp > 0)
            {
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.RelashipUp, _prize.u_chara, WorkShowPrize.ShowNumber.Relaship));
            }

            //ステータス情報変化確認
            if (CheckStatusPoint(_prize.u_chara) == true)
            {
                // No entry is added here. The change is summed into typeParam and shown once as
                // the Type entry that SetPrizeList appends.
                StatusDisp = true;
                AddStatusPoint(_prize.u_chara);
            }
        }

        //ストーリーの確認
        //各種初見
        if(_prize.newStoryIdArr != null) {
            for(int i = 0; i < _prize.newStoryIdArr.Count; i++) {

                // All three story arrays become Scenario entries that differ only in show number,
                // which OpenReward passes on to the scenario panel.
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Scenario, _prize.newStoryIdArr[i], WorkShowPrize.ShowNumber.Story));
            }
        }
        //オート再生で開放
        if(_prize.newReadableStoryIdArr != null) {
            for(int i = 0; i < _prize.newReadableStoryIdArr.Count; i++) {
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Scenario, _prize.newReadableStoryIdArr[i], WorkShowPrize.ShowNumber.StoryRead));
            }
        }
        //オーディションを開始
        if(_prize.newAutidionIdArr != null) {
            for(int i = 0; i < _prize.newAutidionIdArr.Count; i++) {
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Scenario, _prize.newAutidionIdArr[i], WorkShowPrize.ShowNumber.Audition));

            }
        }

        //仕事時短アイテム使用
        if (_prize.workShortenTime != 0)
        {
            // A work-time entry is also of Scenario kind. OpenReward recognises it by a nonzero
            // uWorkId.
            returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Scenario, _prize.workId, _prize.workShortenTime, WorkShowPrize.ShowNumber.WorkTime));
        }

        //リーグ変動
        if (_prize.rankChange != null)
        {
            //クラス昇格確認
            if(_prize.rankChange.classUpId != 0)
            {
                // Each nonzero id yields its own entry, so one rankChange can produce up to three
                // screens.
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.LeagueClassUp, _prize.rankChange, WorkShowPrize.ShowNumber.LeagueClassUp));
            }
            
            //リーグ昇格確認
            if (_prize.rankChange.rankUpId != 0)
            {
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.LeagueRankUp, _prize.rankChange, WorkShowPrize.ShowNumber.LeagueRankUp));
            }

            //リザルト計算変動
            if (_prize.rankChange.resultRankId != 0)
            {
                returnList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.LeagueRankFix, _prize.rankChange, WorkShowPrize.ShowNumber.LeagueRankFix));
            }
        }

        return returnList;
    }

    //ステータス情報の変化チェック
    public bool CheckStatusPoint(u_Chara _uChara) {
        // Any nonzero value, negative ones included, counts as a change.
        if( _uChara.happy != 0 ||
            _uChara.angry != 0 ||
            _uChara.desire != 0 ||
            _uChara.funny != 0 ||
            _uChara.brave != 0 ||
            _uChara.hate != 0 ||
            _uChara.love != 0 ||
            _uChara.sorry != 0
        )
            return true;

        return false;
    }

    //ステータス変化量を加算する
    public void AddStatusPoint(u_Chara _uChara) {
        // Sums this bundle's changes into the batch total. Example: happy +2 in one bundle and +3
        // in another gives 5 on the single Type entry.
        typeParam.happy += _uChara.happy;
        typeParam.angry += _uChara.angry;
        typeParam.sorry += _uChara.sorry;
        typeParam.funny += _uChara.funny;
        typeParam.love += _uChara.love;
        typeParam.hate += _uChara.hate;
        typeParam.desire += _uChara.desire;
        typeParam.brave += _uChara.brave;
    }


    /// <summary>
    /// A null entry leaves the flag unchanged.
    /// </summary>
    public void SetTrger(WorkShowPrize wsprize) {
        if (wsprize == null) return;

        setTrgFlg = true;
    }


    //参照して、表示
    public void OpenReward(WorkShowPrize wsprize) {
        // The enum value goes to the animator as an integer. RelashipLevelUp is lowered by one, so
        // it drives the animator with the value of the member numbered just below it. CHARA_INT is
        // the player's chara id, except for relationship entries, which use their own chara.
        int rewardKind    = (int)wsprize.rewardKind;
        int charaID = KotodamaDataManager.u_chara.charaId;
        if (wsprize.rewardKind == WorkShowPrize.RewardKind.RelashipLevelUp)      rewardKind--;
        if (wsprize.rewardKind == WorkShowPrize.RewardKind.RelashipUp || wsprize.rewardKind == WorkShowPrize.RewardKind.RelashipLevelUp)
        {charaID = wsprize.uChara.charaId;}
        
        SetInteger(ITEMKIND_INT, rewardKind);
        SetInteger(CHARA_INT, charaID);

        switch(wsprize.rewardKind) {

            // A General entry is passed to the item panel once for its item and once for its
            // point, for whichever of the two it carries.
            case WorkShowPrize.RewardKind.General:
            if(wsprize.uItem != null)
            {
                rItem.SetReward(wsprize.uItem);
            }
            if(wsprize.uPoint != null)
            {
                rItem.SetReward(wsprize.uPoint);
            }
            break;
            case WorkShowPrize.RewardKind.Card:
                rCard.SetReward(wsprize.uSerif);
                break;
            case WorkShowPrize.RewardKind.Dress:
                rDress.SetReward(wsprize.uDress);
                break;
            case WorkShowPrize.RewardKind.DressUp:
                rDressUp.SetReward(wsprize.uDress);
                break;
            case WorkShowPrize.RewardKind.PlayerExpUp:
                // Starts the experience count. From here on Reload and Update treat presses and
                // frames as part of the count.
                expFlg = true;
                countSE_Flg = true;
                rExpUp.SetReward(wsprize.uChara);
                break;
            case WorkShowPrize.RewardKind.PlayerLevelUp:

                // The number of level-up codes selects the animator's level-up layout.
                SetInteger(LEVELUP_INT, upList.Count);
                rLevelUp.SetReward(wsprize.uChara, wsprize.baseLv, wsprize.baseStamina, wsprize.basePoint, wsprize.friendNum, upList);
                break;
            case WorkShowPrize.RewardKind.CardLevelUp:
                rCardUp.SetReward(wsprize.uSerif, wsprize.baseSerif);
                break;
            case WorkShowPrize.RewardKind.CardLimitBreak:
                rCardBreak.SetReward(wsprize.uSerif, wsprize.baseSerif);
                break;

            case WorkShowPrize.RewardKind.Scenario:
                // Story entries and work-time entries are told apart by which field is nonzero.
                // Both are checked independently.
                if (wsprize.uScenario != 0)
                {
                    rScenario.SetReward(wsprize.uScenario, wsprize.showNum);
                }
                if (wsprize.uWorkId != 0)
                {
                    rScenario.SetReward(wsprize.uWorkId, wsprize.uWorkTime, wsprize.showNum);
                }
                break;
            case WorkShowPrize.RewardKind.Type:

                // Switches the animator to the status layout (status on, open off). The next
                // Reload turns the status layout off again.
                SetBool(STATUS_BOOL, true);
                SetBool(OPEN_BOOL, false);
                rType.SetReward(wsprize.uChara);
                break;
            case WorkShowPrize.RewardKind.RelashipUp:
                relashipFlg = true;
                rRelaship.SetReward(wsprize.uChara);
                break;

            case WorkShowPrize.RewardKind.RelashipLevelUp:
                relashipFlg = true;
                rRelaship.SetRewardUp(wsprize.uChara);
                break;

            case WorkShowPrize.RewardKind.LeagueClassUp:
                rLeagueClassUp.SetReward(wsprize.lRankChange);
                break;

            case WorkShowPrize.RewardKind.LeagueRankUp:
                rLeagueRankUp.SetReward(wsprize.lRankChange);
                break;

            // Only the rank-fix panel receives this controller.
            case WorkShowPrize.RewardKind.LeagueRankFix:
                rLeagueRankFix.SetReward(wsprize.lRankChange, this);
                break;
        }

        // Kinds without a case only set the two animator integers. Clearing the flag keeps Update
        // from opening the same entry again.
        setTrgFlg = false;
    }

    void Start() {

    }

    void Update() {
        // The base animator update runs before any tag checks in this frame.
        UpdateAnimatorPlayController();

        if (relashipFlg == true)
        {

            // While the state is tagged Gauge, the relationship gauge advances one step per frame.
            if(TagCheck(TagGauge))
            {
                rRelaship.UpExp();
            }

            // When the panel reports the gauge finished, level-up or normal effects are chosen.
            // The flag is then cleared so the next press advances the queue.
            if (rRelaship.isGauge == true)
            {
                //レベルアップ時はSEをハイテンポに変える
                if (rRelaship.lvUp_Flg == true)
                {
                    SetTrigger("ConfidenceUp_trg");
                    SetBool("LevelUp_bool",true);
                    KotodamaSound.PlaySEDucking(KotodamaSound.SeList.LevelUp);
                }else
                {
                    SetBool("LevelUp_bool",false);
                    KotodamaSound.PlaySE(KotodamaSound.SeList.PrizeGet);
                }

                // Set directly on the animator, not through the base class's bool helper.
                animator.SetBool("UpEnd_trg", true);
                relashipFlg = false;
            }
        }

        if (expFlg == true)
        {
            //経験値処理開始フラグがtrueでも、開いている状態で始める
            if(!TagCheck(TagOpen))
            {
                return;
            }

            //経験値処理中はウィンドウが閉じられない
            if (!TagCheck(TagWait))
            {
                return;
            }

            if(countSE_Flg)
            {
                        
                countSE_Flg = false;
            }

            // The count advances each frame. When the panel reports a level reached, the count is
            // reset, the loops are stopped, the level-up sound plays and Reload moves on without a
            // press; expFlg is cleared first so Reload does not divert to EndExp.
            rExpUp.UpdateExp();

            if (rExpUp.expUp_Flg == true)
            {
                rExpUp.Init();
                expFlg = false;
                rExpUp.StopSeLoop();
                KotodamaSound.StopSELoop();
                KotodamaSound.PlaySEDucking(KotodamaSound.SeList.LevelUp);
                //経験値の有無があり、レベルアップした場合、経験値増加・レベルアップ時に別ウィンドウを挟んで通知（取らなくてはならない仕様/報酬ウィンドウ.cs）
                //それが終わり、再度報酬ウィンドウ.csによんで、レベル情報が０同士（経験値だけ）なら、トリガーを入れない。
                //何かしら他に情報があれば処理される仕様。
                Reload();
            }
            else
            {
                //経験値増加を伴わず、レベルアップした場合、常にダイレクトで通知（取らなくてはならない仕様/報酬ウィンドウ.cs）
                //そのため、通知されるウィンドウの変更操作は行われるため、トリガー値はfalseにしない。
                if (rExpUp.endFlg == true)
                {
                    // The count ended without a level-up. The loops stop and the flag clears, and
                    // the window waits for the next press.
                    rExpUp.StopSeLoop();
                    KotodamaSound.StopSELoop();
                    expFlg = false;
                }
            }
        }

        //トリガー、ReloadButtonを押下し、close状態の時（background消える瞬間）にレイヤー状態の描画入れ替え、表示
        if( setTrgFlg && TagCheck(TagClose) ) {
            // The panel content is swapped while the Close-tagged state hides it, and the reload
            // bool is lowered at the same time.
            SetBool(REROAD_BOOL, false);
            OpenReward(now_wsprize);
        }
        //バックグラウンドアウトの合間に入れないと、前回入れた表示状態の項目が止まる

        // closeState中にフラグが立っていて、かつベースウェイトが入っていたら（ウィンドウが表示されていない時）、閉じる。
        if( IssueClose && TagCheck(TagBaseWait) ) {
            // The flag is cleared before the callback runs, so the callback runs once per close.
            IssueClose = false;
            if(windowCloseDelegate != null) {
                windowCloseDelegate();
            }
        }
    }

    /// <summary>
    /// CheckWorkPrizeList reads this bool back with GetBool to decide whether DressUp entries play
    /// the prize sound. Open resets it to false.
    /// </summary>
    public void CosLevelupSkipBool(bool flag)
    {
        SetBoolNoCheck(COS_LEVELUP_SKIP_BOOL, flag);
    }
    /// <summary>
    /// Closes without a sound. The close callback still runs later through Update's BaseWait check.
    /// </summary>
    public void RewardClose()
    {
        Close(false);
    }
}
