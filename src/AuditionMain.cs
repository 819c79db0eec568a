/*
 * Runs the audition selection screen as a step machine: screens are lists, then difficulty, then
 * guest card, then ready-confirm, and it can leave for the home, deck, dress or battle scenes.
 * Awake caches the sibling UI components and hands each this controller. Start picks the first
 * step, either from a handoff left by the deck, room or shop scene or from the requested tab and
 * which lists have entries. Input handlers call RequestStep, which closes the current screen and
 * records requestStep; Update then calls UpdateStep, which copies it into nowStep and builds that
 * screen. On a successful start request, the selected audition is handed to the battle handoff and
 * the deck and dress indices are saved.
 */
using UnityEngine;
using System.Collections.Generic;


using Brinotor;

/// <summary>
/// These attributes make Unity add each listed component to this GameObject, so every GetComponent
/// call in Awake finds one.
/// </summary>
[RequireComponent(typeof (AuditionUiStep4))]
[RequireComponent(typeof (AuditionUiStep3BattleList))]
[RequireComponent(typeof (AuditionUiStep3))]
[RequireComponent(typeof (AuditionUiStep2))]
[RequireComponent(typeof (AuditionProgress))]
[RequireComponent(typeof (AuditionGameObject))]
[RequireComponent(typeof (AuditionUiGuestList))]
public class AuditionMain : MonoBehaviour
{

    /// <summary>
    /// Values 1–4 are the list tabs, 5–6 the difficulty screens, 7 guest card choice and 8
    /// ready-confirm. Values 9–12 leave this scene. Both nowStep and requestStep hold these.
    /// </summary>
    public enum AuditionStep
    {
        None			= 0, // _NONE
        Step2Normal		= 1, // _NORMALLIST
        Step2Event		= 2, // _EVENTSLIST
        Step2Tutprial	= 3, // _TUTORIALTLIST
        Step2Battle		= 4, // _BATTLELIST

        Step3Normal	    = 5, // _SINGLEDIFF
        Step3Battle	    = 6, // _BATTLEDIFF

        GuestList	    = 7, // _GUESTLIST

        Step4           = 8, // _READYCONFIRM
        SceneChangeHome    = 9, //_BackHogehoge→StepTop へ遷移
        SceneChangeDeck    = 10, //_Deck へ遷移
        SceneChangeDress   = 11, //_Dress へ遷移
        SceneChangeBattle  = 12 //_BattleStart→バトルシーンへ遷移(AppMain)
    }

    /// <summary>
    /// The list tab that is open, kept apart from AuditionStep because later steps still need it.
    /// SetAuditionList and the Back handling read it after the list screen has closed.
    /// </summary>
    public enum AuditionStep02
    {
        None = 0,
        NormalList,
        EventList,
        TutorialList,
        BattleList
    }

    [HideInInspector]
    public AuditionGameObject aGameObj { get; private set; }
    [HideInInspector]
    public AuditionProgress aProgress { get; private set; }
    [HideInInspector]
    public AuditionUiStep2 aUiStep2 { get; private set; }
    [HideInInspector]
    public AuditionUiStep3 aUiStep3N { get; private set; }
    [HideInInspector]
    public AuditionUiStep3BattleList aUiStep3B { get; private set; }
    [HideInInspector]
    public AuditionUiStep4 aUiStep4 { get; private set; }
    [HideInInspector]
    public AuditionUiGuestList aUiGuestList { get; private set; }

    /// <summary>
    /// nowStep is the screen currently built; requestStep is the target set by RequestStep. They
    /// differ only until the next UpdateStep, and the tab click handlers refuse input while they
    /// do.
    /// </summary>
    public AuditionStep nowStep = AuditionStep.None;
    public AuditionStep requestStep = AuditionStep.None;
    /// <summary>
    /// Being static, the tab outlives this component. A later entry into the scene that names no
    /// tab reopens the previous one.
    /// </summary>
    private static AuditionStep02 step2Param = AuditionStep02.None;

    /// <summary>
    /// The audition's no, shared by its difficulty entries. UpdateStep passes it to
    /// AuditionIdListDesc to build difficultList.
    /// </summary>
    private int selectAuditionNo = 0;
    /// <summary>
    /// Rows of the open tab. A list item's MagicNumber indexes into this list, so it must stay the
    /// same list that was passed to ChangStep2.
    /// </summary>
    List<m_Audition> auditionList;
    List<m_Audition> difficultList;
    /// <summary>
    /// The entry carried forward to the guest list, ready screen, start request and deck/dress
    /// handoffs.
    /// </summary>
    m_Audition selectAudition;
    int selectGuestIdx;

#region LIFECYCLE

    void Awake()
    {
        // With no user status, the component removes itself and returns before caching or
        // initialising anything.
        if( KotodamaCommon.myStatus == null ){
            //* データ整合チェックエラー遷移の場合
            Destroy( this );
            return;
        }

        AuditionUtil.resetOldAchievementtest();

        aGameObj = GetComponent<AuditionGameObject>();
        aProgress = GetComponent<AuditionProgress>();
        aUiStep2 = GetComponent<AuditionUiStep2>();
        aUiStep3N = GetComponent<AuditionUiStep3>();
        aUiStep3B = GetComponent<AuditionUiStep3BattleList>();
        aUiStep4 = GetComponent<AuditionUiStep4>();
        aUiGuestList = GetComponent<AuditionUiGuestList>();

        // Init runs only after all seven components are cached, so each can reach the others
        // through this controller.
        aGameObj.Init(this);
        aUiStep2.Init(this);
        aUiStep3N.Init(this);
        aUiStep3B.Init(this);
        aUiStep4.Init(this);
        aUiGuestList.Init(this);

    }

    void OnDestroy( )
    {
    }

    // Use this for initialization
    void Start ()
    {
        //---------------------------------------------------
        //  場面起動の初期化処理

        m_Audition aud = null;

        //入力からの遷移
        if( SingletonMonoBehaviour<GameMain>.instance.toCard.FromAudition ){
            // Returning from the deck scene restores the audition chosen before leaving. Clear
            // drops the flag so a later entry is not treated as a return.
            aud = SingletonMonoBehaviour<GameMain>.instance.toCard.mAudition;
            //入力ステップフラグをクリア
            SingletonMonoBehaviour<GameMain>.instance.toCard.Clear();
            // _READYCONFIRM
            requestStep = AuditionStep.Step4;
        }
        // Same return path from the room scene. It also lands on ready-confirm.
        if( SingletonMonoBehaviour<GameMain>.instance.toRoom.FromAudition ){
            aud = SingletonMonoBehaviour<GameMain>.instance.toRoom.mAudition;
            //入力ステップフラグをクリア
            SingletonMonoBehaviour<GameMain>.instance.toRoom.Clear();
            // _READYCONFIRM
            requestStep = AuditionStep.Step4;
        }
        // The shop return goes to a difficulty screen rather than ready-confirm. If several flags
        // were set, this last check decides both aud and requestStep.
        if(SingletonMonoBehaviour<GameMain>.instance.toShop.FromAudition) {
            aud = SingletonMonoBehaviour<GameMain>.instance.toShop.mAudition;
            //入力ステップフラグをクリア
            SingletonMonoBehaviour<GameMain>.instance.toShop.Clear();
            // showCate 7 is the same value that is mapped to BattleList below.
            if(aud.showCate == 7) {
                // _BATTLEDIFF
                requestStep = AuditionStep.Step3Battle;
            }
            else {
                // _SINGLEDIFF
                requestStep = AuditionStep.Step3Normal;
            }
        }

        // A return skips the earlier screens, so the tab, list, difficulty list and selection are
        // rebuilt here, and Back from the landing step has data. A showCate other than 1, 3 or 7
        // keeps the static tab from before.
        if( aud != null ){
            if( aud.showCate == 1 ){
                step2Param = AuditionStep02.NormalList; // _NORMALLIST
            }
            else if(aud.showCate == 3) {
                step2Param = AuditionStep02.EventList; // _EVENTSLIST
            }
            else if(aud.showCate == 7) {
                // _BATTLELIST
                step2Param = AuditionStep02.BattleList;
            }
            //lock前に画面情報を作るよ。
            selectAuditionNo = aud.no;
            SetAuditionList();
            difficultList = aProgress.AuditionDifficultListDesc( aud.no );
            selectAudition = aud;
            Debug.Log( "AuditionStep"+requestStep );

        }else{

            //title切り替えはprogress側で要処理
            if (SingletonMonoBehaviour<GameMain>.instance.changeSceneStep == GameSceneStep.Audition2TopEvent) {
                step2Param = AuditionStep02.EventList;
            }
            else if (SingletonMonoBehaviour<GameMain>.instance.changeSceneStep == GameSceneStep.Audition2TopNormal) {
                step2Param = AuditionStep02.NormalList;
            }
            else if(SingletonMonoBehaviour<GameMain>.instance.changeSceneStep == GameSceneStep.Audition2TopBattle) {
                step2Param = AuditionStep02.BattleList;
            }
            else if(SingletonMonoBehaviour<GameMain>.instance.changeSceneStep == GameSceneStep.Audition2TopTutorial) {
                step2Param = AuditionStep02.TutorialList;
            }
            // With no tab at all, the first non-empty list in the order event, normal, battle is
            // used, and tutorial is the last fallback.
            if( step2Param == AuditionStep02.None ){
                if( aProgress.SingleEventList().Count > 0 ){
                    step2Param = AuditionStep02.EventList;
                }else if( aProgress.SingleList().Count > 0 ){
                    step2Param = AuditionStep02.NormalList;
                }else if(aProgress.BattleList().Count > 0) {
                    step2Param = AuditionStep02.BattleList;
                }else{
                    step2Param = AuditionStep02.TutorialList;
                }
            }
            //画面情報を作る
            if( step2Param == AuditionStep02.EventList && aProgress.SingleEventList().Count > 0 ){
                requestStep = AuditionStep.Step2Event;	// _EVENTSLIST
            }else if( (step2Param == AuditionStep02.NormalList || step2Param == AuditionStep02.EventList) && aProgress.SingleList().Count > 0 ){
                step2Param = AuditionStep02.NormalList;
                requestStep = AuditionStep.Step2Normal;	// _NORMALLIST
            }
            else if((step2Param == AuditionStep02.BattleList ||
                     step2Param == AuditionStep02.EventList ||
                     step2Param == AuditionStep02.NormalList) &&
                    aProgress.BattleList().Count > 0) {
                step2Param = AuditionStep02.BattleList;
                requestStep = AuditionStep.Step2Battle;	// _BATTLELIST
            }
            else{
                step2Param = AuditionStep02.TutorialList;
                requestStep = AuditionStep.Step2Tutprial;	// _TUTORIALTLIST
            }

            // While a tutorial runs, an active tutorial button for either key forces its tab over
            // the choice above.
            if( TutorialSystem.TutorialFlag ){
                if( TutorialSystem.ButtonControl( "700_List01" ) != null ){
                    step2Param = AuditionStep02.NormalList;
                    requestStep = AuditionStep.Step2Normal;	// _NORMALLIST
                }else if( TutorialSystem.ButtonControl( "701_List01" ) != null ){
                    step2Param = AuditionStep02.TutorialList;
                    requestStep = AuditionStep.Step2Tutprial;	// _TUTORIALTLIST
                }
            }

            // Sets aGameObj's tab mode now. The list itself is built by UpdateStep on the first
            // Update, because nowStep is still None.
            switch(requestStep){
            case AuditionStep.Step2Normal:
                aGameObj.Step2NormalMode();
                break;
            case AuditionStep.Step2Event:
                aGameObj.Step2EventMode();
                break;
            case AuditionStep.Step2Battle:
                aGameObj.Step2BattleMode();
                break;
            case AuditionStep.Step2Tutprial:
                aGameObj.Step2TutorialMode();
                break;
            }

            //lock前に画面情報を作るよ。
            SetAuditionList();

            KotodamaSound.PlayVoice( KotodamaSound.VoiceList.Scene013 );
        }

        KotodamaSound.PlayBGM( KotodamaSound.BgmList.BGM0004 );
    }

    void Update()
    {
        // While aGameObj reports IsActive, requestStep stays pending. It is applied on the first
        // frame the flag is false.
        if( aGameObj.IsActive ) return;

        UpdateStep();
    }

#endregion

    #region BACK_ON_OFF

    /// <summary>
    /// Back maps each step to its previous one. Any list tab goes home. The normal difficulty
    /// screen goes to the event or normal tab it came from. The guest list goes to the normal
    /// difficulty screen for those two tabs and to the battle one otherwise. Ready-confirm goes to
    /// the guest list.
    /// </summary>
    public void BackAuditionClick() //_Back→ステップに応じて前へ戻る
    {
        switch( nowStep ){
        case AuditionStep.Step2Normal:		// _NORMALLIST
        case AuditionStep.Step2Event:       // _EVENTSLIST
        case AuditionStep.Step2Tutprial:	// _TUTORIALTLIST
        case AuditionStep.Step2Battle:		// _BATTLELIST
            //_Back→_TitleTOPへ遷移
            RequestStep( AuditionStep.SceneChangeHome, true );
            break;
        case AuditionStep.Step3Normal:	// _SINGLEDIFF
            // Returning here keeps ResetAuditionMasterUserData from running when RequestStep would
            // ignore the request anyway.
            if(aGameObj.IsActive) return;

            aProgress.ResetAuditionMasterUserData();
            //_Back→_NORMALLIST/_EVENTSLISTへ遷移
            if(step2Param == AuditionStep02.EventList) {
                RequestStep(AuditionStep.Step2Event, true);
            }
            else {
                RequestStep(AuditionStep.Step2Normal, true);
            }
            break;
        case AuditionStep.Step3Battle:	// _BATTLEDIFF
            //_Back→_BATTLELISTへ遷移
            RequestStep(AuditionStep.Step2Battle, true);
            break;
        case AuditionStep.GuestList:	// _GUESTLIST
            //_Back→_SINGLEDIFF/_BATTLEDIFFへ遷移
            if(step2Param == AuditionStep02.NormalList || step2Param == AuditionStep02.EventList) {
                RequestStep(AuditionStep.Step3Normal, true);
            }
            else {
                RequestStep(AuditionStep.Step3Battle, true);
            }
            break;
        case AuditionStep.Step4:		// _READYCONFIRM
            //_Back→_GUESTLISTへ遷移
            RequestStep( AuditionStep.GuestList, true );
            break;
        }
    }

    public void EndAuditionClick()
    {
        //終了→_TitleTOPへ遷移
        RequestStep( AuditionStep.SceneChangeHome, true );
    }

#endregion

#region STEP_MANAGE

    /// <summary>
    /// Maps step2Param to its list. None or TutorialList both give the tutorial list.
    /// </summary>
    void SetAuditionList() {
        if(step2Param == AuditionStep02.NormalList) {
            auditionList = aProgress.SingleList();
        }
        else if(step2Param == AuditionStep02.EventList) {
            auditionList = aProgress.SingleEventList();
        }
        else if(step2Param == AuditionStep02.BattleList) {
            auditionList = aProgress.BattleList();
        }
        else {
            auditionList = aProgress.TutorialList();
        }
    }

    //「ライブ楽曲リスト選択」画面
    // (nowStep == AuditionStep.Step2x) && aProgressから受け取り

    public bool Step2SelectDelegate( GameObject obj )
    {
        // Passed to ChangStep2 as the item callback. False means the tap was ignored.
        if( aGameObj.IsActive ) return false;

        if(
           nowStep != AuditionStep.Step2Normal &&
           nowStep != AuditionStep.Step2Event &&
           nowStep != AuditionStep.Step2Tutprial &&
           nowStep != AuditionStep.Step2Battle ) return false;

        // The item index refers to auditionList as it was when ChangStep2 received it.
        int num = obj.GetComponent<ScrollViewItemMove>().MagicNumber;
        selectAuditionNo = auditionList[num].no;

        // A tutorial entry sends the start request directly, skipping difficulty, guest and
        // ready-confirm.
        if( nowStep == AuditionStep.Step2Tutprial){
            selectAudition = auditionList[num];
            if( SendAuditionStart() ) {
            }
        }
        else if(nowStep == AuditionStep.Step2Battle) {
            RequestStep(AuditionStep.Step3Battle, true);
        }
        else {
            RequestStep(AuditionStep.Step3Normal, true);
        }

        // Column 3 of the entry's text parameters may hold a voice number. It plays only when it
        // parses as an integer above 0, so non-numeric or zero text stays silent.
        int textId = auditionList[num].textId;
        string voicestr = SingletonMonoBehaviour<AllCsvList>.instance.GetTextParam(textId, 3);
        int voicenum;
        if(int.TryParse(voicestr, out voicenum)) {
            voicenum = int.Parse(voicestr);
            if(voicenum > 0) {
                voicestr = KotodamaSound.VoiceFilename(voicenum);
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoiceDuckingBGM(voicestr, 100);
                Debug.Log(voicestr);
            }
        }

        return true;

    }

    //「ライブステージ楽曲リスト選択」画面
    // (nowStep == AuditionStep.Step2*)
    public void Step2NormalClick()
    {

        if( aGameObj.IsActive ) return;
        // A pending step change blocks tab switching, so a second click cannot replace the first
        // request before UpdateStep applies it.
        if( requestStep != nowStep ) return;
        if(
           nowStep != AuditionStep.Step2Normal &&
           nowStep != AuditionStep.Step2Event &&
           nowStep != AuditionStep.Step2Tutprial &&
           nowStep != AuditionStep.Step2Battle ) return;

        Debug.Log( "Step2NormalClick" );
        // Clicking the tab already open does nothing. Otherwise the mode is set first, then
        // RequestStep closes the current list, and UpdateStep rebuilds it from the new tab.
        if( step2Param != AuditionStep02.NormalList ) {
            step2Param = AuditionStep02.NormalList;
            aGameObj.Step2NormalMode();
            //_NORMALLIST再呼び出し
            RequestStep( AuditionStep.Step2Normal, true );
        }
    }

    public void Step2EventClick()
    {

        if( aGameObj.IsActive ) return;
        if( requestStep != nowStep ) return;
        if(
           nowStep != AuditionStep.Step2Normal &&
           nowStep != AuditionStep.Step2Event &&
           nowStep != AuditionStep.Step2Tutprial &&
           nowStep != AuditionStep.Step2Battle ) return;

        Debug.Log( "Step2EventClick" );
        // Same pattern as Step2NormalClick, for the event tab.
        if( step2Param != AuditionStep02.EventList ) {
            step2Param = AuditionStep02.EventList;
            aGameObj.Step2EventMode();
            //_EVENTSLISTを呼び出すよ
            RequestStep( AuditionStep.Step2Event, true );
        }
    }

    public void Step2TutorialClick()
    {

        if( aGameObj.IsActive ) return;
        if( requestStep != nowStep ) return;
        if(
           nowStep != AuditionStep.Step2Normal &&
           nowStep != AuditionStep.Step2Event &&
           nowStep != AuditionStep.Step2Tutprial &&
           nowStep != AuditionStep.Step2Battle ) return;

        Debug.Log( "Step2TutorialClick" );
        // Same pattern, for the tutorial tab.
        if( step2Param != AuditionStep02.TutorialList ) {
            step2Param = AuditionStep02.TutorialList;
            aGameObj.Step2TutorialMode();
            //_TUTORIALLISTを呼び出すよ
            RequestStep( AuditionStep.Step2Tutprial, true );
        }
    }

    public void Step2BattleClick()
    {

        if(aGameObj.IsActive) return;
        if(requestStep != nowStep) return;
        if(
           nowStep != AuditionStep.Step2Normal &&
           nowStep != AuditionStep.Step2Event &&
           nowStep != AuditionStep.Step2Tutprial &&
           nowStep != AuditionStep.Step2Battle ) return;

        Debug.Log("Step2BattleClick");
        // Same pattern, for the battle tab.
        if(step2Param != AuditionStep02.BattleList) {
            step2Param = AuditionStep02.BattleList;
            aGameObj.Step2BattleMode();
            //_BATTLELISTを呼び出すよ
            RequestStep(AuditionStep.Step2Battle, true);
        }
    }

    //「ライブ楽曲難易度選択」画面
    // (nowStep == AuditionStep.Step3)
    public void Step3BattleAuditionSelect( m_Audition audition )
    {
        Debug.Log("Step3BattleAuditionClick:nowStep =" + nowStep);
        // Accepted from either difficulty screen. The Step3 difficulty items call this with their
        // entry.
        if(nowStep == AuditionStep.Step3Normal || nowStep == AuditionStep.Step3Battle) {

            //閾値を超えていないと次の画面に行けない
            if(!KotodamaIconKind.CheckIconItem(audition.pointKind, 0, audition.pointVol) ) {
                aGameObj.AuditionItemCheck( audition );
                return ;
            }
            selectAudition = audition;
            RequestStep( AuditionStep.GuestList, true );
        }
    }
    public void Step3Infomation() {
        if(nowStep == AuditionStep.Step3Normal) {
            // Shows the info window for the first entry of difficultList, and only on the normal
            // difficulty screen.
            aGameObj.Step3OpenInfoWindow(difficultList[0]);
        }
    }


    //「ライブ開始前ファンカード選択」画面
    // (nowStep == AuditionStep.GuestList)
    public void GuestListCardSelect( int select_no )
    {
        if( nowStep == AuditionStep.GuestList ){
            // The chosen guest index is stored before ready-confirm is requested. It is stored
            // only when the guest list is the current screen.
            UserStatus.SetFriendCardIdx(select_no);
            RequestStep(AuditionStep.Step4, true);
        }
    }


    //「ライブ開始」画面
    // (nowStep == AuditionStep.Step4)
    public void Step4BattleStart()
    {
        if( nowStep == AuditionStep.Step4 ){
            if( SendAuditionStart() ) {
            }
        }
    }


    /// <summary>
    /// Returns true when the request has been sent, not when it succeeded. The outcome arrives in
    /// OnFinishaudition_start.
    /// </summary>
    bool SendAuditionStart()
    {
        // A selection that AuditionUtil rejects opens system window 50304010 and sends nothing.
        if(!AuditionUtil.isShowable(selectAudition)) {
            aGameObj.ststemWindowCtrl.SystemWindowOpen(50304010);
            return false;
        }

        //POST開始
        Debug.Log("SendAuditionStart:deck_no=" + KotodamaCommon.myCardDeck.NowDeckNo);
       KotodamaHttpAccessor.audition_Start(selectAudition.id, KotodamaCommon.myCardDeck.NowDeckNo, OnFinishaudition_start);
       return true;
    }

    int OnFinishaudition_start( HttpRecvData_audition_Start recvData )
    {
        Debug.Log( "********** AFTER **********" );

        //Error処理
        if( recvData.r != 0 ){
            aGameObj.ststemWindowCtrl.SystemWindowOpen(50304010);
            RequestStep(AuditionStep.Step4, true);//_READYCONFIRM上に遷移
            return 0;
        }

        // The battle handoff is filled before SceneChangeBattle is requested. UpdateStep has no
        // work for that step; RequestStep stops the BGM and calls EndScene.
        SingletonMonoBehaviour<GameMain>.instance.toBattle.Audition2Battle(selectAudition);
        //画面指定
        RequestStep( AuditionStep.SceneChangeBattle, true );// _BattleStart→バトルシーンへ遷移(AppMain)


        //【ライブ設定復元用】デッキと衣裳のindexを通信終了時点で確定させて記録する。
        SingletonMonoBehaviour<GameMain>.instance.option.AuditionDeckIdx = KotodamaCommon.myCardDeck.NowDeckIdx;
        SingletonMonoBehaviour<GameMain>.instance.option.AuditionDressIdx = KotodamaCommon.myDressSetList.BattleDressIdx;
        SingletonMonoBehaviour<GameMain>.instance.option.SaveFile();	// 確定したら保存しておくのも忘れない。

        return 0;
    }


    //「ライブ開始」画面
    // (nowStep == AuditionStep.Step4)
    public void Step4DeckChange()
    {
        // UpdateStep hands selectAudition to the deck scene. Coming back sets toCard.FromAudition,
        // and Start then lands on ready-confirm.
        if( nowStep == AuditionStep.Step4 ){
            RequestStep( AuditionStep.SceneChangeDeck, true );	// _Deck へ遷移
        }
    }

    public void Step4DressChange()
    {
        // Same round trip through the room scene and toRoom.
        if( nowStep == AuditionStep.Step4 ){
            RequestStep( AuditionStep.SceneChangeDress, true );	// _Dress へ遷移
        }
    }



    /// <summary>
    /// A request made while aGameObj.IsActive is dropped, not queued. Otherwise it closes the
    /// current screen's UI, records the target, stops the BGM for scene-leaving steps and plays a
    /// sound. Every caller in this class passes true for se_flag.
    /// </summary>
    void  RequestStep( AuditionStep change_step, bool se_flag = true )
    {
        if( aGameObj.IsActive ) return;

        // Closes by nowStep, so the old screen is torn down before the target is recorded.
        // Ready-confirm and the scene steps have nothing to close.
        switch( nowStep ){

        case AuditionStep.Step2Normal:	// _NORMALLIST
        case AuditionStep.Step2Event:   // _EVENTSLIST
        case AuditionStep.Step2Tutprial:	// _TUTORIALTLIST
        case AuditionStep.Step2Battle:	// _BATTLELIST
            aGameObj.EndStep2();
            break;
        case AuditionStep.Step3Normal:	// _SINGLEDIFF
            aGameObj.EndStep3Normal();
            break;
        case AuditionStep.Step3Battle:	// _BATTLEDIFF
            aGameObj.EndStep3Battle();
            break;
        case AuditionStep.GuestList:	// _GUESTLIST
            aGameObj.EndStepGuestList();
            break;
        case AuditionStep.Step4:		// _READYCONFIRM
            break;

        case AuditionStep.SceneChangeHome:	// _BackHogehoge→StepTop へ遷移
            break;
        case AuditionStep.SceneChangeBattle:	// _BattleStart→バトルシーンへ遷移
            break;
        }

        requestStep = change_step;

        switch( requestStep ){
        case AuditionStep.SceneChangeDeck:	// _Deck へ遷移
        case AuditionStep.SceneChangeDress:	// _Dress へ遷移
            KotodamaSound.StopBGM();
            break;
        // Home and battle also end the scene UI; the deck and dress steps only stop the music.
        case AuditionStep.SceneChangeHome:	// _BackHogehoge→StepTop へ遷移
        case AuditionStep.SceneChangeBattle:	// _BattleStart→バトルシーンへ遷移
            KotodamaSound.StopBGM();
            aGameObj.EndScene();
            break;
        }

        if( !se_flag ) return;

        // Battle start plays a voice, home plays the FixOk sound, and every other step plays Ok.
        if( requestStep == AuditionStep.SceneChangeBattle ) {
            KotodamaSound.PlayVoice( KotodamaSound.VoiceList.Battle021 );
        }else if( requestStep == AuditionStep.SceneChangeHome ) {
            KotodamaSound.PlaySE( KotodamaSound.SeList.FixOk );
        }else{
            KotodamaSound.PlaySE( KotodamaSound.SeList.Ok );
        }
    }




    /// <summary>
    /// Builds a screen once per change. Equal steps return at once, so repeated calls each frame
    /// cost nothing.
    /// </summary>
    public void  UpdateStep()
    {
        if( requestStep == nowStep ) return;
        // nowStep is updated before building, so RequestStep calls made during the build close
        // this new screen.
        nowStep = requestStep;

        switch( nowStep ){

        case AuditionStep.Step2Normal:		// _NORMALLIST
        case AuditionStep.Step2Event:       // _EVENTSLIST
        case AuditionStep.Step2Tutprial:	// _TUTORIALTLIST
        case AuditionStep.Step2Battle:
            //title切り替え
            aGameObj.SetAuditionTitleMain();

            //_NORMALLIST/_EVENTSLIST/_BATTLELISTを用意するよ
            SetAuditionList();
            // The same auditionList goes to ChangStep2, with Step2SelectDelegate, which indexes
            // it.
            aGameObj.ChangStep2( auditionList, Step2SelectDelegate );

            // requestStep equals nowStep here. Each tab opens the tutorial prompt for its own
            // scene step.
            switch(requestStep) {
            case AuditionStep.Step2Normal:	// _NORMALLIST
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.Audition2TopNormal, null);
                break;
            case AuditionStep.Step2Event:		// _EVENTSLIST
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.Audition2TopEvent, null);
                break;
            case AuditionStep.Step2Tutprial:	// _TUTORIALTLIST
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.Audition2TopTutorial, null);
                break;
            case AuditionStep.Step2Battle:		// _BATTLELIST
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.Audition2TopBattle, null);
                break;
            }
            break;

        case AuditionStep.Step3Normal:
            //_SINGLEDIFFを用意するよ

            difficultList = aProgress.AuditionIdListDesc( selectAuditionNo );
            aGameObj.ChangStep3Normal( difficultList );
            KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.AuditionDifficult, null);
            break;

        case AuditionStep.Step3Battle:	// _BATTLEDIFF
            //_BATTLEDIFFを用意するよ
            difficultList = aProgress.AuditionIdListDesc(selectAuditionNo);
            aGameObj.ChangStep3Battle(difficultList);
            KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.AuditionDifficultBattle, null);
            break;

        case AuditionStep.GuestList:		// _GUESTLIST
            //_GUESTLISTを用意するよ
            aUiStep4.SetStep4GuestListLabel( selectAudition );
            aGameObj.ChangStepGuestList(GuestListCardSelect);
            KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.AuditionGuestCard, null);
            break;

        case AuditionStep.Step4:		// _READYCONFIRM
            //_READYCONFIRMを用意するよ
            aGameObj.ChangStep4( selectAudition );
            KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.AuditionReady, null);
            break;

        case AuditionStep.SceneChangeDeck:
            //_DECKTOPへ遷移します
            SingletonMonoBehaviour<GameMain>.instance.toCard.Audition2Card( selectAudition );
            break;
        case AuditionStep.SceneChangeDress:
            //_DRESSTOPへ遷移します
            SingletonMonoBehaviour<GameMain>.instance.toRoom.Audition2Room( selectAudition );
            break;
        // Only the home step calls CallScene here. The deck and dress steps go through their
        // handoff objects, and battle does nothing.
        case AuditionStep.SceneChangeHome:
            //_TITLETOPへ遷移します
            SingletonMonoBehaviour<GameMain>.instance.CallScene( GameScene.home );
            break;
        case AuditionStep.SceneChangeBattle:	// _BattleStart→バトルシーンへ遷移(AppMain)
            break;
        }
    }

#endregion

}
