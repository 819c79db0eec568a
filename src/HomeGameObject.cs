/*
 * Runs the home screen's UI on top of HomeMain. Awake wires every menu button to a HomeMain
 * handler, builds the background and character model, and fills the character-change popup. Start
 * requests home data through HomeHttpAccessor and sets the banner text and the new-mark badges.
 * Each frame, Update runs idle character reactions, a throttled work-icon refresh, the clock that
 * appears after the screen sits untouched, and the timed koetta popup. The uiRootAnimCtrl
 * component is added in Awake and shared with HomeMain, which uses it to play the end animation
 * and to read IsActive as its busy gate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brinotor;

public class HomeGameObject : MonoBehaviour
{
    private const string VISIBLE_BOOL = "visible_bool";
    private const int HELP_TEXT_ID = 50551001;

    private const int TEXT_ID_NEED_NEXT_WAIT = 52003023;
    private const int TEXT_ID_NEED_READ_OK = 52003024;

    private const int ClockWaitTime = 30;
    public UILabel clockDate;
    public UILabel clockTime;

    public WindowController koettaPopWindow;
    public UIButton koettaPopJumpBtn;
    public UiLabelTextId koettaPopLabel1;
    public UiLabelTextId koettaPopLabel2;
    public UISprite koettaPopIconSpr;

    public int koettaPopCloseTime = 5;
    private int koettaPopWindowCloseWait;

    /// <summary>
    /// The clock hour last seen by HmsCheck. It starts at -1, which no hour (0 to 23) can equal, so
    /// the first check returns true.
    /// </summary>
    private int HmsReactionCheckHour = -1;

    private HomeMain homeMain;
    private HomeBanner homeBanner;

    //move目的
    public GameObject uiRootObject;
    [HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl;

    /// <summary>
    /// HomeMain returns early from Update, EndHome and OpenOtherMenu while this is true. It is true
    /// while the root animator is playing, or when Fadecontroller reports IsWaitCheck as false.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (uiRootAnimCtrl.IsActive)
            {
                return true;
            }
            if (Fadecontroller.instance.IsWaitCheck == false)
            {
                return true;
            }
            return false;
        }
    }

    //button
    public UIButton storyButton;
    public UIButton auditionButton;
    public UIButton leagueButton;
    public UIButton workButton;
    public UIButton roomButton;
    public UIButton cardButton;
    public UIButton gachaButton;
    public UIButton shopButton;
    public UIButton reportButton;
    public UIButton friendButton;
    public UIButton otherButton;
    public UIButton hintButton;
    public UIButton koettaButton;
    public GameObject koettaNewObj;
    private int koettaNewTime;
    public HomeOtherObject otherObject;

    public WindowController otherWindowCtrl;

    public GameObject reportNewObj;
    public GameObject reportCountObj;
    public UiLabelTextId reportCount;
    public GameObject friendNewObj;
    public GameObject friendCountObj;
    public static bool IsFriendNew { get; private set; }
    public UiLabelTextId friendCount;

    public UiLabelTextId auditionStamina;
    public UiLabelTextId auditionRecoverTime;


    //3d
    public CardModelView cdModelView;
    public KotodamaBG brinotorBG;

    public UiLabelScroll helpBar;

    /// <summary> ストーリー進行状態 </summary>
    public StoryProgress sProgress;
    /// <summary> オーディション進行状態 </summary>
    public AuditionProgress aProgress;
    /// <summary> オシゴト進行状態 </summary>
    public WorkProgress wProgress;
    /// <summary> ストーリーの new マーク </summary>
    public GameObject storyNewObj;
    /// <summary> オーディジョンの new マーク </summary>
    public GameObject auditionNewObj;
    /// <summary> オシゴトの new マーク </summary>
    public GameObject workNewObj;
    /// <summary> オシゴトの（クリアしてて報酬受け取りがある） </summary>
    public GameObject workClearObj;
    /// <summary> メニューの new マーク </summary>
    public GameObject menuNewObj;

    /// <summary>システムウインドウコントローラ</summary>
    public SystemWindowController systemWindowCtrl;

    public CreateCharacterProgress cCharacterProgress;

    /// <summary>
    /// Countdown in seconds for WorkStateIconUpdate. It starts at 0, so the first call does real
    /// work.
    /// </summary>
    private float wait_f_sec = 0.0f;

    /// <summary>
    /// Group number of the koetta post shown by the last popup. KoettaButtonClick passes it on, and
    /// it stays 0 until a popup has opened.
    /// </summary>
    private int dispGroupNo;

    void Awake()
    {
        homeMain = GetComponent<HomeMain>();
        homeBanner = GetComponent<HomeBanner>();

        // The controller is added at runtime rather than assigned, which is why it is hidden in
        // the inspector. It must exist before any Update, because IsActive and HomeMain.EndHome
        // dereference it.
        uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();
        EventDelegate.Add(storyButton.onClick, homeMain.StoryButtonClick);
        EventDelegate.Add(auditionButton.onClick, homeMain.AuditionButtonClick);
        EventDelegate.Add(leagueButton.onClick, homeMain.LeagueButtonClick);
        EventDelegate.Add(workButton.onClick, homeMain.WorkButtonClick);
        EventDelegate.Add(roomButton.onClick, homeMain.RoomButtonClick);
        EventDelegate.Add(cardButton.onClick, homeMain.CardButtonClick);
        EventDelegate.Add(shopButton.onClick, homeMain.ShopButtonClick);
        EventDelegate.Add(gachaButton.onClick, homeMain.GachaButtonClick);
        EventDelegate.Add(reportButton.onClick, homeMain.ReportButtonClick);
        EventDelegate.Add(friendButton.onClick, homeMain.FriendButtonClick);
        EventDelegate.Add(otherButton.onClick, homeMain.OtherButtonClick);
        EventDelegate.Add(koettaButton.onClick, homeMain.KoettaButtonClick);

        // The marker starts hidden and is shown only when koetta is active and KoettaProgress
        // reports unread posts.
        koettaNewObj.SetActive(false);
        if (KoettaProgress.IsKoettaActive() == false)
        {
            Debug.Log("KoettaProgress.IsKoettaActive==false");
            // Hides the button's parent, which removes the whole button container rather than only
            // the button.
            koettaButton.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            // A nowTime timestamp at which SetKoettaPopupCheck opens the popup. The value 0 means
            // nothing is pending.
            koettaNewTime = KoettaProgress.NewPostTime;
            koettaNewObj.SetActive(KoettaProgress.NoReadPostFlag);
        }

        HintButtonSet();
        SetCharactor();

        CharaChangeInit();

        // The popup's jump button goes through the local KoettaButtonClick, so the displayed group
        // is recorded before HomeMain changes scene.
        EventDelegate.Add(koettaPopJumpBtn.onClick, KoettaButtonClick);
    }

    void OnDestroy()
    {
        Debug.Log("Destroy");
    }

    void Start()
    {
        //view チュートリアル
        if (!TutorialSystem.LoginBonusCheck)
        {
            // TutorialInit hides the league button and the report and friend badges. No home
            // request is made on this path.
            TutorialInit();
        }
        else
        {
            // The callback can run right away with a NotCommunicated reply when the request is
            // throttled. It can also run after a server round trip. The reply object is not
            // inspected, and SetReportFriend reads the stored u_HomeParameter in either case.
            HomeHttpAccessor.home_Regular((recvData)=>
            {
                //view 未読の通報を確認する → レポート（プレゼント）
                //view 未読のフレンド申請を確認する → フレンド
                SetReportFriend();
                return 0;
            });
        }

        //バナー
        if (homeBanner.GetBannerTextStringList().Count > 0)
        {
            // Server banner strings take precedence. The fixed HELP_TEXT_ID text is the fallback
            // when the list is empty.
            helpBar.SetTextList(homeBanner.GetBannerTextStringList());
        }
        else
        {
            helpBar.SetText(HELP_TEXT_ID);
        }

        // ButtonSetting runs after TutorialInit, so when general settings exist, leagueEnable
        // decides the league button's final visibility.
        ButtonSetting();

        //キャラストーリーNEW確認
        storyNewObj.SetActive(sProgress.IsNewStory());
        //オーディションNEW確認
        auditionNewObj.SetActive(aProgress.IsNewAudition());
        //オシゴトNEW確認 or クリア確認
        WorkStateIconUpdate();
        //MENUのアイコン設定
        if (IsNewManagement() || IsFriendNew)
        {
            menuNewObj.SetActive(true);
        }
        else
        {
            menuNewObj.SetActive(false);
        }
    }

    //オシゴトのNEWやクリアのアイコンの確認
    void WorkStateIconUpdate()
    {
        // WorkStateIconUpdate is called from Start and from every Update, but after the first call
        // its real check runs only every 5 seconds. At 60 fps that is roughly every 300 frames.
        if (wait_f_sec > 0.0f)
        {
            wait_f_sec -= Time.deltaTime;
            return;
        }
        wait_f_sec = 5.0f;
        //クリアしてるものがある?
        if (WorkCalc.IsClearWork())
        {
            workClearObj.SetActive(true);
            workNewObj.SetActive(false);
            return;
        }
        workClearObj.SetActive(false);
        //New?
        workNewObj.SetActive(wProgress.IsNewWork());
    }

    void Update()
    {
        HomeReaction();
        WorkStateIconUpdate();

        ClockMode();

        SetKoettaPopupCheck();
    }

    void SetKoettaPopupCheck()
    {
        // An open popup closes automatically once koettaPopCloseTime units of nowTime have passed
        // since it opened, and the new marker reappears.
        if (koettaPopWindow.windowState == WindowController.WindowState.Open && koettaPopWindowCloseWait < KotodamaDataManager.nowTime)
        {
            koettaPopWindow.Close();
            koettaNewObj.SetActive(true);
        }

        // Nothing is due yet when koettaNewTime is 0 or still in the future.
        if (koettaNewTime == 0 || koettaNewTime > KotodamaDataManager.nowTime)
        {
            return;
        }

        koettaPopWindow.Open();
        koettaPopWindowCloseWait = KotodamaDataManager.nowTime + koettaPopCloseTime;
        koettaNewObj.SetActive(false);
        // Setting ClockTime to 0 makes the next ClockMode take its reset path, so the clock hides
        // while the popup shows.
        ClockWaitTimeReset();

        koettaNewTime = KoettaProgress.NewPostTime;
        // The group number is captured before NewPostRemove runs, and it is kept for the jump
        // button.
        dispGroupNo = KoettaProgress.NewPostGroupNo;
        KoettaProgress.NewPostRemove();


        m_KoettaGroup m_group = KoettaProgress.GetMstKoettaGroup(dispGroupNo);
        // When no master group exists, the popup stays open with the icon and label it already
        // had.
        if(m_group == null)
        {
            return;
        }

        KoettaProgress.IconSet(koettaPopIconSpr, m_group.iconId);
        koettaPopLabel1.SetTextId(m_group.textId);
    }

    void KoettaButtonClick()
    {
        // Records the group so the koetta scene can open at the post that was shown.
        KoettaProgress.SetSceneChange2Group(dispGroupNo);
        homeMain.KoettaButtonClick();
    }

    void TutorialInit()
    {
        leagueButton.gameObject.SetActive(false);
        reportNewObj.SetActive(false);
        reportCountObj.SetActive(false);
        friendNewObj.SetActive(false);
        friendCountObj.SetActive(false);
    }

    void ButtonSetting()
    {
        m_GeneralSetting general = KotodamaDataManager.m_general;
        if (general == null)
        {
            // Without general settings, the league button keeps whatever state it already had.
            return;
        }
        // Only a leagueEnable value of exactly 1 shows the button. Any other value hides it.
        if (1 == general.leagueEnable)
        {   
            leagueButton.gameObject.SetActive(true);
        }
        else
        {
            leagueButton.gameObject.SetActive(false);
        }
    }

    void SetReportFriend()
    {
        // Only the first u_HomeParameter record is read.
        u_HomeParameter uHomeParam = KotodamaDataManager.getUser<u_HomeParameter>().FirstOrDefault();

        SetReportNum(uHomeParam.reportNum, uHomeParam.presentNum, uHomeParam.reportNew);
        SetFriendNum(uHomeParam.friendOfferNum, uHomeParam.friendOfferNew);
    }

    /// <summary>
    /// The badge counts reports and presents together; for example, 2 reports and 3 presents show
    /// 5. The new mark appears only when the total is above zero and _isNew is set. The return
    /// value is always 0.
    /// </summary>
    int SetReportNum(int _reportNum, int _presentNum, bool _isNew)
    {
        int total = 0;
        total = _reportNum + _presentNum;
        if (0 < total)
        {
            if (_isNew)
            {
                reportNewObj.SetActive(true);
            }
            else
            {
                reportNewObj.SetActive(false);
            }
            reportCountObj.SetActive(true);
            reportCount.LabelReplaceP1ReWrite(total);
        }
        else
        {
            reportNewObj.SetActive(false);
            reportCountObj.SetActive(false);
        }
        return 0;
    }

    int SetFriendNum(int _friendOfferNum, bool _isNew)
    {
        // Stored statically so Start can read it. This method can turn menuNewObj on but never
        // turns it off.
        IsFriendNew = _isNew;

        if (IsFriendNew == true)
        {
            menuNewObj.SetActive(true);
        }
        return 0;
    }

    /// <summary>
    /// Returns false when the user owns character ids 1, 2 and 3. Otherwise it returns true only if
    /// the user holds at least one of the item with id 131003010.
    /// </summary>
    public static bool IsNewManagement()
    {
        if (IsCharactor(1)
            && IsCharactor(2)
            && IsCharactor(3))
        {
            //全員所持してたらいらない
            return false;
        }

        List<u_Item> uItemList = KotodamaDataManager.getUser<u_Item>();
        u_Item find = uItemList.Where(p => p.itemId == 131003010).FirstOrDefault();

        if (find != null && find.num > 0)
        {
            return true;
        }

        return false;
    }

    public static bool IsCharactor(int no)
    {
        //絞込：全キャラクタデータ
        List<u_Chara> uCharaList = KotodamaDataManager.getUser<u_Chara>();
        if (uCharaList.Any(p => p.charaId == no))
        {
            return true;
        }
        return false;
    }

    #region 40xタッチや放置の反応
    private int HelpTextId(int ex_id)
    {
        // For example, ex_id 3 gives 50551004.
        return HELP_TEXT_ID + ex_id;
    }

    /// <summary>
    /// reactionWait adds Random.Range(0, r_IntervalRand) to this base. The integer overload
    /// excludes its maximum, so 20 and 20 give 20 to 39 seconds. The Range attribute only limits
    /// the inspector field.
    /// </summary>
    public int r_IntervalBase = 20;

    [Range(1, 360)]
    public int r_IntervalRand = 20;

    /// <summary>
    /// Place numbers passed to brinotorBG.GetRoomBg. They select the room reaction for idle time
    /// (401) and for an hour change (402).
    /// </summary>
    public int r_IntervalPlaceNo = 401;
    public int r_IntervalTimerNo = 402;

    private float reactionWait
    {
        get
        {
            return r_IntervalBase + UnityEngine.Random.Range(0, r_IntervalRand);
        }
    }
    /// <summary>
    /// Static, so the last first reaction survives leaving and re-entering home. Returning with the
    /// same background does not replay it, and the tutorial resets it to 0.
    /// </summary>
    static int FirstReaction = 0;
    private float reactionTimer = 0.0f;
    private void TouchReaction(int touch_pos)
    {
        Debug.Log("touch!" + touch_pos);
    }
    /// <summary>
    /// The background uses place 400 normally, or 10000 plus the tutorial step (step 3 gives
    /// 10003). The nested callbacks run in order: background ready, fade out, load the character,
    /// then fade in. Touch reactions and the first reaction start only after the fade-in completes.
    /// </summary>
    private void SetCharactor()
    {
        int seiyu_no = KotodamaCommon.NowCharaNo;
        Debug.Log("seiyu_no=" + KotodamaCommon.NowCharaNo);

        int place_no = 400;

        if (TutorialSystem.TutorialFlag)
        {
            place_no = 10000 + TutorialSystem.TutorialStep;
            FirstReaction = 0;
        }

        // Starting with a full interval keeps an idle reaction from firing on the first frame.
        reactionTimer = reactionWait;

        brinotorBG.PlaceBGSetting(place_no, () =>
        {
            brinotorBG.FadeOutNoWait();

            cdModelView.EnterCharacter(seiyu_no);
            cdModelView.LoadFinishOneAction(() =>
            {
                brinotorBG.FadeIn(() =>
                {
                    cdModelView.TouchReactionModeOn(TouchReaction);
                    if (brinotorBG.Now_mRoomBg != null)
                    {
                        StartCoroutine(FirstReactionWait());
                    }
                });
            });
        });
    }

    /// <summary>
    /// Outside the tutorial, this waits half a second after the fade-in and then plays the room
    /// background's reaction, unless it matches the last one played. Tutorial first reactions are
    /// handled in HomeReaction instead.
    /// </summary>
    IEnumerator FirstReactionWait()
    {
        if (TutorialSystem.TutorialFlag)
        {
            //view チュートリアルの場合、呼び出ししない
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            if (FirstReaction != brinotorBG.Now_mRoomBg.reactionId)
            {
                FirstReaction = brinotorBG.Now_mRoomBg.reactionId;
                cdModelView.ReactionSet(brinotorBG.Now_mRoomBg.reactionId);
            }
        }
    }

    private void HomeReaction()
    {
        // During the tutorial, the room reaction plays once, while no tutorial window is open and
        // a background exists. Idle reactions are skipped.
        if (TutorialSystem.TutorialFlag)
        {
            if (FirstReaction == 0
                && !TutorialSystem.IsWindowOpen
                && brinotorBG.Now_mRoomBg != null
                && FirstReaction != brinotorBG.Now_mRoomBg.reactionId)
            {
                FirstReaction = brinotorBG.Now_mRoomBg.reactionId;
                cdModelView.ReactionSet(brinotorBG.Now_mRoomBg.reactionId);
            }
            return;
        }

        // Any touch restarts the idle interval, so reactions play only after the player stops
        // touching the screen.
        if (Controller.instance.TouchDown == true)
        {
            reactionTimer = reactionWait;
        }
        if (reactionTimer > 0.0f)
        {
            reactionTimer -= Time.deltaTime;
            return;
        }

        reactionTimer = reactionWait;
        // HmsCheck returns true at most once per clock hour. If no room entry exists for the
        // hour-change place, control falls through to the idle place reaction.
        if (HmsCheck() == true)  //時間のリアクション
        {
            m_RoomBg mroombg = brinotorBG.GetRoomBg(r_IntervalTimerNo);
            if (mroombg != null)
            {
                cdModelView.ReactionSet(mroombg.reactionId);
                return;
            }
        }
        {
            m_RoomBg mroombg = brinotorBG.GetRoomBg(r_IntervalPlaceNo);
            if (mroombg != null)
            {
                cdModelView.AddCount401();
                cdModelView.ReactionSet(mroombg.reactionId);
            }
        }
    }

    /// <summary>
    /// Maps each released character's display name to its id. CharaChangeInit fills it, and
    /// popLiseEvent2 reads it.
    /// </summary>
    private Dictionary<string, int> nameDict = new Dictionary<string, int>();

    /// <summary>
    /// The first call returns true, and later calls return true only when the hour differs from the
    /// one last recorded.
    /// </summary>
    private bool HmsCheck()
    {
        int now = KotodamaCommon.NowDateTime().Hour;

        if (HmsReactionCheckHour != now)
        {
            HmsReactionCheckHour = now;
            return true;
        }
        return false;
    }
    #endregion

    #region hintButton

    private void HintButtonSet()
    {
        //チュートリアル中はボタンを非表示
        if (TutorialSystem.TutorialFlag)
        {
            hintButton.gameObject.SetActive(false);
            return;
        }

        EventDelegate.Add(hintButton.onClick, HintButtonClick);
    }

    private void HintButtonClick()
    {
        // No unread story means the plain wait message is shown. An unread story gets its own
        // title and button text (entries 1 and 3 of its text id) and a body from StoryCalc.
        // Otherwise, the read-ok template has @param1@ replaced with the story's entry 1 and
        // @param2@ with entry partNo + 1 (partNo 2 gives entry 3).
        m_Story progressStory = StoryCalc.GetMainSubNotReadStory();

        //キャラクタストーリーを全部見ているか？

        if (progressStory == null)
        {
            systemWindowCtrl.SystemWindowOpen(TEXT_ID_NEED_NEXT_WAIT);
            return;
        }

        if (StoryCalc.CheckStoryRead(progressStory.id) == false)
        {
            int wid = StoryCalc.CheckStoryReadTextId(progressStory);
            string wtitle = SingletonMonoBehaviour<AllCsvList>.instance.GetText(wid, 1);
            string wtext = StoryCalc.CheckStoryReadText(progressStory);
            string wsubmit = SingletonMonoBehaviour<AllCsvList>.instance.GetText(wid, 3);
            systemWindowCtrl.SystemWindowOpen(wtitle, wtext, wsubmit);
            return;
        }

        int id = TEXT_ID_NEED_READ_OK;
        string title = SingletonMonoBehaviour<AllCsvList>.instance.GetText(id, 1);
        string text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(id, 2);
        string submit = SingletonMonoBehaviour<AllCsvList>.instance.GetText(id, 3);

        text = text.Replace("@param1@", SingletonMonoBehaviour<AllCsvList>.instance.GetText(progressStory.textId, 1));
        text = text.Replace("@param2@", SingletonMonoBehaviour<AllCsvList>.instance.GetText(progressStory.textId, progressStory.partNo + 1));

        systemWindowCtrl.SystemWindowOpen(title, text, submit);
    }

    #endregion

    #region キャラ制服変更処理

    public GameObject charaChangeObj;
    public UIPopupList charaChangePopList;

    void CharaChangeInit()
    {
        // Character ids 1 to 3 are checked. Dictionary.Add throws if two released characters share
        // the same display name.
        for (int wid = 1; wid <= 3; ++wid)
        {
            if (cCharacterProgress.IsCharacterRelease(wid))
            {
                m_Chara wmChara = KotodamaDataManager.getMst<m_Chara>().Where(p => p.id == wid).FirstOrDefault();
                if (wmChara != null)
                {
                    nameDict.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(wmChara.textId, 1), wid);
                }
            }
        }
        // The popup appears only when at least two characters are released. The current seiyu name
        // must match a key for that name to show as selected.
        if (nameDict.Count >= 2)
        {
            EventDelegate.Add(charaChangePopList.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
            EventDelegate.Add(charaChangePopList.onChange, popLiseEvent2);
            charaChangeObj.SetActive(true);
            charaChangePopList.items = nameDict.Keys.ToList();
            charaChangePopList.value = KotodamaCommon.myStatus.GetSeiyu().Name;
            return;
        }

        charaChangeObj.SetActive(false);
    }

    void popLiseEvent()
    {
        // The select sound plays only when the click leaves the list open.
        if (charaChangePopList.isOpen == true)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
        }
    }

    void popLiseEvent2()
    {
        // A name that is not in the dictionary, or one naming the current character, changes
        // nothing.
        if (nameDict.ContainsKey(charaChangePopList.value))
        {
            int charaNo = nameDict[charaChangePopList.value];
            if (charaNo != KotodamaCommon.NowCharaNo)
            {
                Debug.Log("select:" + charaNo);
                KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
                GameMain.instance.ChangeCharactor(charaNo);
            }
        }
    }
    #endregion


    #region 日付
    /// <summary>
    /// ClockTime is -1 before first use and then loads the format strings. A value of 0 forces a
    /// reset without reloading them. Any other value is the nowTime at which idle display starts.
    /// </summary>
    private int ClockTime = -1;
    private string clockDateString = string.Empty;
    private string clockTimeString = string.Empty;

    private bool visible_flag = false;

    void ClockMode()
    {
        int now = KotodamaDataManager.nowTime;

        // A touch, or a ClockTime at or below 0, restarts the wait. For example, a touch at
        // nowTime 1000 sets ClockTime to 1030, and visible_bool turns true once nowTime reaches
        // 1030.
        if (ClockTime <= 0 || Controller.instance.TouchDown == true)

        {
            if (ClockTime == -1) //init
            {
                clockDateString = SingletonMonoBehaviour<AllCsvList>.instance.GetText(55002100, 1);
                clockTimeString = SingletonMonoBehaviour<AllCsvList>.instance.GetText(55002100, 2);
            }

            ClockTime = now + ClockWaitTime;
            visible_flag = false;
            uiRootAnimCtrl.SetBoolNoCheck(VISIBLE_BOOL, visible_flag);
            return;
        }

        if (visible_flag == false && ClockTime <= now)
        {
            visible_flag = true;
            uiRootAnimCtrl.SetBoolNoCheck(VISIBLE_BOOL, visible_flag);
        }

        if (visible_flag == false)
        {
            return;
        }

        // The two strings from the text table serve as DateTime.ToString format patterns, and the
        // labels are rewritten only while visible_flag is true.
        clockDate.text = KotodamaCommon.NowDateTime().ToString(clockDateString);
        clockTime.text = KotodamaCommon.NowDateTime().ToString(clockTimeString);
    }

    void ClockWaitTimeReset()
    {
        // Routes the next ClockMode call into its reset branch.
        ClockTime = 0;
    }

    #endregion
}
