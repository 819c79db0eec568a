/// <summary>
/// Drives the gacha screen's view. Awake wires the home, mode-switch and confirm buttons to
/// GachaMain handlers and collects every camera under the UI root, and Update switches those
/// cameras off while CardModelMain reports its scene shown. Lesson lists go through SetScrollView
/// into the event, payment or normal scroll view, and each item gets a GachaItemComponent whose
/// buttons call back into GachaMain; the ChangeStep and EndStep methods move the root Animator
/// between the three lists. A draw starts in StagingPlay, which loads a staging prefab
/// asynchronously. When that staging finishes, StagingEnd shows the reward window if there are
/// prizes, then RewardEnd fills the result cards and offers a re-buy item, and closing the result
/// window hands control back through GachaMain.ResultEnd. recvData and mLessonSend carry the
/// current draw between these steps, so StagingPlay must run before any of the callbacks.
/// </summary>
public class GachaGameObject : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Animator parameter names on the UI root; the step integer takes one of the three STEP_INT
    /// values below, always set together with the matching scroll view's ItemIn.
    /// </summary>
    private const string STEP_INT_NAME = "Step_int";
    private const string END_BOOL_NAME = "End_bool";
    private const string UI_VISIBLE_BOOL = "UIVisible_bool";

    private const int STEP_INT_EVENT = 1;
    private const int STEP_INT_PAYMENT = 2;
    private const int STEP_INT_NORMAL = 3;

    private GachaMain gachaMain;
	private GachaProgress gachaProgress;

    public UnityEngine.GameObject uiRootObject;
    [UnityEngine.HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl;

    public KotodamaWebViewer webViewer;

    public UIButton homeButton;
    public UIButton gachaResultButton;
    public UIButton tradeLawButton;

    public UILabel coinLabel;
    public UILabel moneyLabel;

    public ScrollViewItemControll eventGachaScrollView;
    public ScrollViewItemControll paymentGachaScrollView;
    public ScrollViewItemControll normalGachaScrollView;

    public UIButton event2paymentButton;
    public UIButton event2normalButton;
    public UIButton payment2eventButton;
    public UIButton payment2normalButton;
    public UIButton normal2eventButton;
    public UIButton normal2paymentButton;

    public WindowController playCheckWindowCtrl;
    public UnityEngine.GameObject playCheckIconYard;
    public UiLabelTextId playCheckKindLabel;
    public UiLabelTextId playCheckBeforeLabel;
    public UiLabelTextId playCheckAfterLabel;
    public UiLabelTextId playCheckInfoLabel;
    public UIButton playCheckOkBtn;

    /// <summary>
    /// Parent under which the asynchronously loaded staging prefab is instantiated.
    /// </summary>
    public UnityEngine.GameObject staginegYard;
    public SystemWindowController ststemWindowCtrl;

    public WindowController resultWindowCtrl;
    public UnityEngine.GameObject cardYardPrefab;
    /// <summary>
    /// Slots filled by position with one result card each; RewardEnd indexes it by card number, so
    /// it needs at least as many entries as showPrizeLessonResult.u_serifArr has.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> resultCardYardList = new System.Collections.Generic.List<UnityEngine.GameObject>();
    /// <summary>
    /// Filled in Awake with every Camera and UICamera under the UI root, inactive ones included, so
    /// Update can toggle all of them.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.Camera> cameraList = new System.Collections.Generic.List<UnityEngine.Camera>();
    public System.Collections.Generic.List<UICamera> uiCameraList = new System.Collections.Generic.List<UICamera>();

    public RewardWindowController2 rewardWindowCtrl2;
    public ChargeWindowController chargeWindowCtrl;

    /// <summary>
    /// Holder for the re-buy item; StagingPlay clears its children and RewardEnd adds a fresh
    /// prefab instance.
    /// </summary>
    public UnityEngine.GameObject reBuyButton;
    public UnityEngine.GameObject reBuyPrefabNormal;
    public UnityEngine.GameObject reBuyPrefabRare;

    /// <summary>
    /// Last seen value of CardModelMain.IsSceneDisp; Update compares against it so the cameras are
    /// touched only when it changes.
    /// </summary>
    public bool isCardDetail;

    /// <summary>
    /// True while the root animator, any of the three scroll views or the system window reports
    /// active; the checks run in that order and stop at the first hit.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (uiRootAnimCtrl.IsActive)
            {
                return true;
            }
            if (normalGachaScrollView.IsActive)
            {
                UnityEngine.Debug.Log("normalGachaScrollView.IsActive");
                return true;
            }
            if (paymentGachaScrollView.IsActive)
            {
                UnityEngine.Debug.Log("paymentGachaScrollView.IsActive");
                return true;
            }
            if (eventGachaScrollView.IsActive)
            {
                UnityEngine.Debug.Log("eventGachaScrollView.IsActive");
                return true;
            }
            if (ststemWindowCtrl.IsActive)
            {
                UnityEngine.Debug.Log("ststemWindowCtrl.IsActive");
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The current draw's server reply and its master lesson, set in StagingPlay and read later by
    /// the staging and result callbacks.
    /// </summary>
    private HttpRecvData_lesson_Attend recvData;
    private m_Lesson mLessonSend;

    /// <summary>
    /// Guards RewardEnd so the result window is filled only once per draw; StagingPlay resets it to
    /// false.
    /// </summary>
    bool rewardOpen;

    void Awake()
    {
        this.gachaMain = this.GetComponent<GachaMain>();
		this.gachaProgress = this.GetComponent<GachaProgress>();
        // Added here rather than assigned, so uiRootAnimCtrl exists only after Awake.
        this.uiRootAnimCtrl = this.uiRootObject.AddComponent<AnimatorPlayController>();
        UnityEngine.Debug.Log("Awake");
        // GachaMain must sit on the same GameObject; its handlers receive the clicks for the whole
        // screen.
        EventDelegate.Add(this.homeButton.onClick, new EventDelegate.Callback(this.gachaMain.HomeButtonClick));
        EventDelegate.Add(this.gachaResultButton.onClick, new EventDelegate.Callback(gachaMain.gachaResultButtonClick));
        EventDelegate.Add(this.tradeLawButton.onClick, new EventDelegate.Callback(gachaMain.tradeLawButtonClick));

        EventDelegate.Add(this.event2paymentButton.onClick, this.gachaMain.PaymentGachaMode);
        EventDelegate.Add(this.event2normalButton.onClick, this.gachaMain.NormalGachaMode);
        EventDelegate.Add(this.payment2eventButton.onClick, this.gachaMain.EventGachaMode);
        EventDelegate.Add(this.payment2normalButton.onClick, this.gachaMain.NormalGachaMode);
        EventDelegate.Add(this.normal2eventButton.onClick, this.gachaMain.EventGachaMode);
        EventDelegate.Add(this.normal2paymentButton.onClick, this.gachaMain.PaymentGachaMode);
        EventDelegate.Add(this.playCheckOkBtn.onClick, this.gachaMain.GachaSendStart);

        // Passing true includes inactive children, so cameras hidden at this point are still
        // toggled later.
        foreach (var cam in this.uiRootObject.transform.GetComponentsInChildren<UnityEngine.Camera>(true))
        {
            this.cameraList.Add(cam);
        }
        foreach (var ui_cam in this.uiRootObject.transform.GetComponentsInChildren<UICamera>(true))
        {
            this.uiCameraList.Add(ui_cam);
        }
    }
    void OnDestroy()
    {
        UnityEngine.Debug.Log("Destroy");
    }

    void Start()
    {

    }
    void Update()
    {
        // The early return makes the loops run only on the frame the card-detail state flips; e.g.
        // false to true disables every camera once and leaves them off until it flips back.
        if (this.isCardDetail == CardModelMain.IsSceneDisp)
        {
            return;
        }
        this.isCardDetail = CardModelMain.IsSceneDisp;
        foreach (var cam in this.cameraList)
        {
            cam.enabled = !this.isCardDetail;
        }
        foreach (var ui_cam in this.uiCameraList)
        {
            ui_cam.enabled = !this.isCardDetail;
        }
    }
    public void DispLabel()
    {
        UnityEngine.Debug.Log("DispLabel:" + KotodamaDataManager.coin + "/" + KotodamaDataManager.money);
        this.coinLabel.text = KotodamaDataManager.coin.ToString();
        this.moneyLabel.text = KotodamaDataManager.money.ToString();

        // Sets the UI visibility parameter to false; StagingPlay sets it back to true when a draw
        // begins.
        this.uiRootAnimCtrl.SetBoolNoCheck(UI_VISIBLE_BOOL, false);
    }
    private void SetScrollView(ScrollViewItemControll v_ctrl, System.Collections.Generic.List<m_Lesson> lesson_list)
    {
        // Creates one item per lesson, then pairs items and lessons by position, so item n gets
        // lesson n and index n; the item list is expected to be no longer than the lesson list.
        v_ctrl.CreateScrollViewItem(lesson_list.Count, this.gachaMain.GachaLineUpDelegate);
        System.Collections.Generic.List<UnityEngine.GameObject> item_list = v_ctrl.ItemList;
        int cnt = 0;
        foreach (var s in item_list)
        {
            this.SetGIC(s, lesson_list[cnt], cnt);
            cnt++;
        }
    }
    /// <summary>
    /// Attaches and initialises a GachaItemComponent on a list item and binds its buttons to
    /// GachaMain: button 0 always goes to GachaOnClick, button 1 to GachaOnClick2 only in Double
    /// mode. image_flag false, as used for the re-buy item, skips the gacha image load.
    /// </summary>
    private void SetGIC(UnityEngine.GameObject g_obj, m_Lesson ml, int idx, bool image_flag = true)
    {
        GachaItemComponent gic = g_obj.AddComponent<GachaItemComponent>();
        gic.enableImage = image_flag;
        // These purchase counts let Init decide between one button and two, and how many draws the
        // second button offers.
        var item_buy_num = this.gachaProgress.CheckLessonBuyItem(ml);
        var point_buy_num = this.gachaProgress.CheckLessonBuyPoint(ml);
        gic.Init(ml, item_buy_num, point_buy_num);
        if (gic.btnMode == GachaItemComponent.ButtonMode.Single)
        {
            EventDelegate.Add(gic.uiButton[0].onClick, this.gachaMain.GachaOnClick);
        }
        else
        {
            EventDelegate.Add(gic.uiButton[0].onClick, this.gachaMain.GachaOnClick);
            EventDelegate.Add(gic.uiButton[1].onClick, this.gachaMain.GachaOnClick2);
        }
		
		/// チュートリアルフラグ用仮設定
		if(TutorialSystem.TutorialFlag)
		{
			// In tutorial mode every item's first button gets a TutorialButtonSet, but only the
			// item at index 0 is given a name.
			var temp = gic.uiButton[0].gameObject.AddComponent<TutorialButtonSet>();
			if(idx == 0)
			{
				temp.BtnName = "1001_List01";
			}
		}

        // Each item prefab must contain Panel/LineupBG; the null check covers only a missing
        // UIButton on that child.
        UnityEngine.GameObject uiobj = g_obj.transform.FindChild("Panel/LineupBG").gameObject;
        UIButton uib = uiobj.GetComponent<UIButton>();
        if (uib != null)
        {
            EventDelegate.Add(uib.onClick, this.gachaMain.gachaLineUpButtonClick);
        }
    }
    public void EventSetScrollView(System.Collections.Generic.List<m_Lesson> list)
    {
        this.SetScrollView(this.eventGachaScrollView, list);
    }
    public void PaymentSetScrollView(System.Collections.Generic.List<m_Lesson> list)
    {
        this.SetScrollView(this.paymentGachaScrollView, list);
    }
    public void NormalSetScrollView(System.Collections.Generic.List<m_Lesson> list)
    {
        this.SetScrollView(this.normalGachaScrollView, list);
    }
    /// <summary>
    /// Each ChangeStep sets the step parameter and slides its list in; the matching EndStep only
    /// slides the list out and leaves the step value for the next ChangeStep to replace.
    /// </summary>
    public void ChangeStepEvent()
    {
        this.uiRootAnimCtrl.SetInteger(STEP_INT_NAME, STEP_INT_EVENT);
        this.eventGachaScrollView.ItemIn();
    }
    public void ChangeStepPayment()
    {
        this.uiRootAnimCtrl.SetInteger(STEP_INT_NAME, STEP_INT_PAYMENT);
        this.paymentGachaScrollView.ItemIn();
    }
    public void ChangeStepNormal()
    {
        this.uiRootAnimCtrl.SetInteger(STEP_INT_NAME, STEP_INT_NORMAL);
        this.normalGachaScrollView.ItemIn();
    }
    public void EndStepEvent()
    {
        this.eventGachaScrollView.ItemOut();
    }
    public void EndStepPayment()
    {
        this.paymentGachaScrollView.ItemOut();
    }
    public void EndStepNormal()
    {
        this.normalGachaScrollView.ItemOut();
    }
    /// <summary>
    /// Sets the end flag on the root animator; no method here sets it back.
    /// </summary>
    public void EndScene()
    {
        this.uiRootAnimCtrl.SetBool(END_BOOL_NAME, true);
    }

    /// <summary>
    /// Starts a draw's presentation: clears old result cards, stores the reply, looks up the master
    /// lesson by the reply's lessonId, and requests the staging prefab named after that lesson's
    /// directionId; the flow continues in LoadingFinishDelegateObj.
    /// </summary>
    public void StagingPlay(HttpRecvData_lesson_Attend recv_data)
    {
        this.rewardOpen = false;
        this.uiRootAnimCtrl.SetBoolNoCheck(UI_VISIBLE_BOOL, true);
        foreach (var yard in this.resultCardYardList)
        {
            yard.DestroyChildren(true);
        }
        this.recvData = recv_data;
        this.mLessonSend = GachaProgress.GetMasterLesson(this.recvData.u_lesson.lessonId);
        System.Action<UnityEngine.GameObject, ResourceData> ld = LoadingFinishDelegateObj;
        SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(Brinotor.KotodamaCommon.GachaStagingFileName(this.mLessonSend.directionId), ld, staginegYard, CacheLevel.Normal);
        // Outside the tutorial the previous re-buy item is removed here, before RewardEnd adds a
        // new one.
        if (!TutorialSystem.TutorialFlag)
        {
            this.reBuyButton.DestroyChildren(true);
        }
    }
    /// <summary>
    /// Runs when the staging load completes and does nothing if the asset or the target object is
    /// gone. The prefab must carry GachaStaging, which is started with StagingEnd as its completion
    /// callback; the current sound effect is cancelled once staging begins.
    /// </summary>
    void LoadingFinishDelegateObj(UnityEngine.GameObject target_obj, ResourceData resData)
    {
        if (resData.obj && target_obj)
        {
            var game_obj = Instantiate(resData.obj) as UnityEngine.GameObject;
            game_obj.SetParent(target_obj.transform);
            GachaStaging gs = game_obj.GetComponent<GachaStaging>();
            gs.GachaResultStart(this.recvData, this.StagingEnd);
            KotodamaSound.CancelSE();
        }
    }
    void StagingEnd()
    {
        // Merges the three optional prize arrays in the order common, serif, lesson, skipping any
        // that is null. E.g. 2 common prizes and null others give 2 entries, so the reward window
        // opens and calls RewardEnd when done; with 0 entries RewardEnd runs directly.
        System.Collections.Generic.List<ShowPrize> temp_spl = new System.Collections.Generic.List<ShowPrize>();
        if (this.recvData.showPrizeCommon != null)
        {
            temp_spl.AddRange(this.recvData.showPrizeCommon);
        }
        if (this.recvData.showPrizeSerifPrize != null)
        {
            temp_spl.AddRange(this.recvData.showPrizeSerifPrize);
        }
        if (this.recvData.showPrizeLessonPrize != null)
        {
            temp_spl.AddRange(this.recvData.showPrizeLessonPrize);
        }
        if (temp_spl.Count > 0)
        {
            this.rewardWindowCtrl2.Open();
            this.rewardWindowCtrl2.SetPrizeList(temp_spl, this.ststemWindowCtrl, this.RewardEnd);

        }
        else
        {
            this.RewardEnd();
        }

    }
    /// <summary>
    /// Fills the result window: card i of showPrizeLessonResult.u_serifArr is looked up in the
    /// player's deck and shown in resultCardYardList[i] with new, breakthrough and level-up icons
    /// and a count badge.
    /// </summary>
    void RewardEnd()
    {
        // A later call for the same draw returns here, so the cards are not built twice.
        if (this.rewardOpen)
        {
            UnityEngine.Debug.Log("RewardEnd2買い目");
            return;
        }
        this.rewardOpen = true;
        this.resultWindowCtrl.Open();
        // Clears the slots again before filling, so each slot holds only this draw's card.
        foreach (var yard in this.resultCardYardList)
        {
            yard.DestroyChildren(true);
        }
        for (int ii = 0; ii < this.recvData.showPrizeLessonResult.u_serifArr.Count; ii++)
        {
            u_Serif card_inf = this.recvData.showPrizeLessonResult.u_serifArr[ii];
            Brinotor.Card cd = Brinotor.KotodamaCommon.myCardDeck.GetCard2Id(card_inf.serifId);
            var yard = this.resultCardYardList[ii];
            var cdyard_obj = UnityEngine.GameObject.Instantiate(this.cardYardPrefab);
            UnityEngine.Debug.Log("idx=" + ii + "/" + yard.name + "/" + cdyard_obj.name);
            cdyard_obj.SetParent(yard.transform);
            var cd_yard = cdyard_obj.GetComponent<CardYard>();
            cd_yard.Init(cd, this.CardClickAction, this.CardClickAction, CardYard.YardIconBusyMode.None);
            cd_yard.SetCard(cd);
            cd_yard.YardIconSet(CardYard.YardList.Busy, card_inf.isNew);
            // Any value above zero shows the icon; zero or below hides it.
            cd_yard.YardIconSet(CardYard.YardList.Breakthrough, card_inf.isBreak <= 0 ? false : true);
            cd_yard.YardIconSet(CardYard.YardList.LevelUp, card_inf.upLv <= 0 ? false : true);
            // E.g. getNum 3 shows the badge with 3; 1 or less hides the badge.
            if (card_inf.getNum > 1)
            {
                cd_yard.YardIconChoiceSet(true, card_inf.getNum);
            }
            else
            {
                cd_yard.YardIconChoiceSet(false, 0);
            }
        }
        if (!TutorialSystem.TutorialFlag)
        {
            // The re-buy item appears only while the lesson is inside its start and end time; cate
            // 3 uses the normal prefab, every other value the rare one, and SetGIC is reused with
            // image loading off.
            if (KotodamaDataManager.CheckNowTime(this.mLessonSend.startTime, this.mLessonSend.endTime))
            {
                UnityEngine.GameObject reBuyObj;
                if (this.mLessonSend.cate == 3)
                {
                    reBuyObj = UnityEngine.GameObject.Instantiate(this.reBuyPrefabNormal);
                }
                else
                {
                    reBuyObj = UnityEngine.GameObject.Instantiate(this.reBuyPrefabRare);
                }
                reBuyObj.SetParent(this.reBuyButton.transform);
                this.SetGIC(reBuyObj, this.mLessonSend, 0, false);
            }
        }
        KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.LessonResult);
        // The state handler is attached after opening; when the window reports Close,
        // ResultWindowState passes control to GachaMain.ResultEnd, and other states are ignored.
        this.resultWindowCtrl.WindowStateChange = this.ResultWindowState;
    }
    void ResultWindowState(WindowController.WindowState w_state)
    {
        if (w_state != WindowController.WindowState.Close)
        {
            return;
        }
        this.gachaMain.ResultEnd();
    }
    private void CardClickAction(CardYard cd_yard)
    {
        // Opens the card scene for the clicked result card; CardYard.Init receives this for both
        // of its click callbacks.
        SingletonMonoBehaviour<GameMain>.instance.addCard.AddScene(cd_yard.card.CardId);
    }

    public void SystemWindowOpen(m_Lesson lesson)
    {
        int textId = 53000110;
        string temp = SingletonMonoBehaviour<AllCsvList>.instance.GetText(50100000 + lesson.pointKind, 1);


        if (lesson.pointKind == 1)
        {
            textId = 53000110;
            string cap = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 1);
            string m1 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 2);
            string button1 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 3);
            string button2 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 4);
            m1 = m1.Replace("@param1@", temp);

            this.ststemWindowCtrl.SystemWindowOpen(cap, m1, button1, button2, this.SystemWindowClick);
        }
        else
        {
            textId = 53000111;
            string cap = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 1);
            string m1 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 2);
            string button1 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 3);
            string button2 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 4);
            m1 = m1.Replace("@param1@", temp);

            this.ststemWindowCtrl.SystemWindowOpen(cap, m1, button1, button2, this.SystemWindowClick);
        }
    }
    /// <summary>
    /// Button 1 opens the charge window; every other value is only logged.
    /// </summary>
    private void SystemWindowClick(int param)
    {
        if (param == 1)
        {
            this.chargeWindowCtrl.OpenChargeWindow();
        }
        UnityEngine.Debug.Log("SystemWindowClick:" + param);
    }

    /// <summary>
    /// Same dialog and text set as a non-1 point kind, but the placeholder is filled with the
    /// item's name.
    /// </summary>
    public void SystemWindowOpenItem(m_Lesson lesson)
    {
        string temp = KotodamaIconKind.Text(KotodamaIconKind.IconKind.Item, lesson.itemId, 1);
        int textId = 53000111;
        string cap = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 1);
        string m1 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 2);
        string button1 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 3);
        string button2 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 4);
        m1 = m1.Replace("@param1@", temp);

        this.ststemWindowCtrl.SystemWindowOpen(cap, m1, button1, button2, this.SystemWindowClick);
    }
    /// <summary>
    /// Fills and opens the confirm window with the cost icon, its name, and the balance before and
    /// after paying. buy_num is forced to 1 unless max_flag is set; e.g. 500 points, pointVol 100
    /// and buy_num 3 show 500 and 200. Item payment uses the item count and itemVol instead.
    /// </summary>
    public void GachaFixCheck(m_Lesson m_lesson, bool is_item, int buy_num, bool max_flag)
    {
        this.playCheckWindowCtrl.Open();

        if (!max_flag)
        {
            buy_num = 1;
        }
        int now_num;
        int next_num;
        if (is_item)
        {
            KotodamaIconKind.IconSet(this.playCheckIconYard, KotodamaIconKind.IconName(KotodamaIconKind.IconKind.Item, m_lesson.itemId, 0), true);
            this.playCheckKindLabel.SetLabelText(KotodamaIconKind.Text(KotodamaIconKind.IconKind.Item, m_lesson.itemId, 0));
            now_num = this.gachaProgress.GetLessonItemNum(m_lesson);
            next_num = now_num - (m_lesson.itemVol * buy_num);
        }
        else
        {
            KotodamaIconKind.IconSet(this.playCheckIconYard, KotodamaIconKind.IconName(m_lesson.pointKind, 0, 0), true);
            this.playCheckKindLabel.SetLabelText(KotodamaIconKind.Text(m_lesson.pointKind, 0, 0));
            now_num = this.gachaProgress.GetLessonPoint(m_lesson);
            next_num = now_num - (m_lesson.pointVol * buy_num);
        }
        this.playCheckBeforeLabel.SetLabelText(now_num.ToString());
        this.playCheckAfterLabel.SetLabelText(next_num.ToString());
        // The info label's placeholder is filled with the lesson's own text.
        this.playCheckInfoLabel.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(m_lesson.textId, 1));
    }
    public void GachaFixCheckClose()
    {
        this.playCheckWindowCtrl.Close();
    }
}
