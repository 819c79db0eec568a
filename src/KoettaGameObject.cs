/*
 * Drives the chat screen's visible state. It switches the root animator between the group list and
 * a chat room, and shows the reply area as waiting, choosing, typing or hidden. It also animates
 * four pixel characters while the next post is pending. KoettaMain calls Init once, then the
 * ChangeStep and EndStep methods, while the room UI calls the reply-mode methods and receives
 * selections and typed text back. The MailOpen animator bool is the shared open flag for the reply
 * panel: the talk button toggles it, mode changes close it with a sound, and selections are
 * ignored unless it is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Brinotor;
using KotodamaEnum;

public class KoettaGameObject : MonoBehaviour
{
    private enum DispMode : int
    {
        Top,         //コエッタ一取り図。
        TalkWait,    //ふきだし待機中
        TalkChoice,  //ふきだし選択肢中
        TalkInput,   //ふきだし入力中
        TalkNone,    //ふきだし非表示
    }

    //UIテキスト定義ベースID
    private const int BASE_TEXT_ID = 0;

    /// <summary>
    /// Parameter names on the root animator. Step_int is set to 1 for the list and 2 for a room,
    /// Room_int carries the group id, MailOpen_bool is the reply panel flag, and End_bool is set
    /// when the scene ends.
    /// </summary>
    private const string STEP_INT_NAME = "Step_int";
    private const string END_BOOL_NAME = "End_bool";
    private const string MAIL_OPEN_BOOL = "MailOpen_bool";
    private const string ROOM_INT_NAME = "Room_int";//ROOMのグループID

    //DotCharaアニメーション定義
    public const int DOTCHARA_ANIM_ID_BASE = 10;

    /// <summary>
    /// Values written to each character's Play_int. DOTCHARA_ANIM_ID_BASE doubles in
    /// DotCharaCoroutine as the threshold of 10 for the return animation.
    /// </summary>
    public const int DOTCHARA_ANIM_ID_RETURN = 30;
    public const int DOTCHARA_ANIM_ID_READING = 31;
    public const int DOTCHARA_ANIM_ID_WAIT1 = 103;
    public const int DOTCHARA_ANIM_ID_WAIT2 = 102;
    public const int DOTCHARA_ANIM_ID_WAIT3 = 101;

    /// <summary>
    /// httpSend is true while the read-update request from EndStep2 is pending, which makes
    /// IsActive report busy.
    /// </summary>
    bool isInit = false;
    bool httpSend = false;
    DispMode dispMode = DispMode.Top;
    KoettaMain koettaMain = null;
    private int KoettaTextId(int ex_id) { return BASE_TEXT_ID + ex_id; }

    private KoettaProgress kProgress
    {
        get
        {
            return this.koettaMain.kProgress;
        }
    }

    private KoettaUiStep2 kUiStep2
    {
        get
        {
            return this.koettaMain.kUiStep2;
        }
    }

    public GameObject uiRootObject = null;
    [HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl = null;
    
    public UIButton backBtn = null;
    public UIButton homeBtn = null;
    public UIButton helpBtn = null;

    public GameObject talkObj = null;
    public GameObject waitObj = null;

    public UIButton talkBtn = null;
    public GameObject talkChoiceObj = null;
    public GameObject talkInputObj = null;

    public UIButton selectBtn1 = null;
    public UIButton selectBtn2 = null;
    public UIButton selectBtn3 = null;

    public UiLabelTextId helpLabel = null;
    public UiLabelTextId talkWaitLabel = null;
    public UiLabelTextId userTalkLabel = null;
    public UiLabelTextId selectBtnLabel1 = null;
    public UiLabelTextId selectBtnLabel2 = null;
    public UiLabelTextId selectBtnLabel3 = null;

    public UIInput talkInput = null;
    public UIButton inputSendBtn = null;

    public ScrollViewItemControll topScrollView = null;

    public SystemWindowController systemWindowCtrl = null;
    public RewardWindowController2 rewardWindowCtrl2 = null;

    public AnimatorPlayController dotCharaAnim01 = null;//ガイコ
    public AnimatorPlayController dotCharaAnim02 = null;//オグマ
    public AnimatorPlayController dotCharaAnim03 = null;//ハル雄
    public AnimatorPlayController dotCharaAnim04 = null;//ナギ

    public KotodamaBG kotodamaBG = null;
    public KotodamaWebViewer webViewer = null;

    /// <summary>
    /// Reports busy while the root animation, system window, list scroll, room UI or a pending
    /// request is active. KoettaMain skips step changes and list selections while this is true.
    /// Checks run in order, and only the first busy one is logged.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (this.uiRootAnimCtrl.IsActive)
            {
                Debug.Log("uiRootAnimCtrl.IsActive");
                return true;
            }

            if (this.systemWindowCtrl.IsActive)
            {
                Debug.Log("ststemWindowCtrl.IsActive");
                return true;
            }

            if (this.topScrollView.IsActive)
            {
                Debug.Log("topScrollView.IsActive");
                return true;
            }

            if (this.kUiStep2.IsActive)
            {
                Debug.Log("kUiStep2.IsActive");
                return true;
            }

            if (this.httpSend)
            {
                Debug.Log("httpSend");
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Runs once per component; later calls return immediately. The animator controller is added to
    /// the root object here, so members that use uiRootAnimCtrl depend on Init having run first.
    /// Back, home and help are wired to KoettaMain, and talk, the three options and send are wired
    /// to local handlers.
    /// </summary>
    public void Init(KoettaMain k_main)
    {
        if (this.isInit) { return; }
        this.isInit = true;

        this.koettaMain = k_main;

        this.uiRootAnimCtrl = this.uiRootObject.AddComponent<AnimatorPlayController>();

        EventDelegate.Add(this.backBtn.onClick, new EventDelegate.Callback(this.koettaMain.BackClick));

        if (this.homeBtn != null)
        {
            EventDelegate.Add(this.homeBtn.onClick, new EventDelegate.Callback(this.koettaMain.EndClick));
        }

        if (this.helpBtn != null)
        {
            EventDelegate.Add(this.helpBtn.onClick, new EventDelegate.Callback(this.koettaMain.HelpClick));
        }

        if (this.talkBtn != null)
        {
            EventDelegate.Add(this.talkBtn.onClick, new EventDelegate.Callback(this.TalkOnClick));
        }

        if (this.talkBtn != null)
        {
            EventDelegate.Add(this.selectBtn1.onClick, new EventDelegate.Callback(this.Select1Click));
        }

        if (this.talkBtn != null)
        {
            EventDelegate.Add(this.selectBtn2.onClick, new EventDelegate.Callback(this.Select2Click));
        }

        if (this.talkBtn != null)
        {
            EventDelegate.Add(this.selectBtn3.onClick, new EventDelegate.Callback(this.Select3Click));
        }

        if (this.talkBtn != null)
        {
            EventDelegate.Add(this.inputSendBtn.onClick, new EventDelegate.Callback(this.InputOnClick));
        }

        // Starts with the end flag cleared, so only EndScene sets it.
        this.uiRootAnimCtrl.SetBool(END_BOOL_NAME, false);
    }

    void OnDestroy()
    {
        Debug.Log("Destroy");
    }

    private void Start()
    {
    }
    
    // Update is called once per frame
    private void Update()
    {
        // The wait countdown is checked every frame, so the label switches as soon as the next
        // post time passes.
        this.TalkButtonWaitUpdate();

        if (this.dispMode == DispMode.TalkInput)
        {

            // The send button is enabled only while the typed text is non-empty.
            this.inputSendBtn.isEnabled = (this.talkInput.label.text.CompareTo(string.Empty) != 0);
        }
    }

    public void EndScene()
    {
        this.uiRootAnimCtrl.SetBool(END_BOOL_NAME, true);
    }

    /// <summary>
    /// Shows the group list: room 0, idle characters and Step_int 1. It then creates one scroll
    /// item per group and gives each its group id before the items animate in. ItemList is read
    /// with the group list's indices, so CreateScrollViewItem must yield at least list_count items.
    /// </summary>
    public void ChangeStep1()
    {
        dispMode = DispMode.Top;
        kotodamaBG.PlaceBGSetting(GameSceneStep.KoettaTop);

        this.uiRootAnimCtrl.SetIntegerNoCheck(ROOM_INT_NAME, 0);//ルームグループ0
        this.SetDotCharaAnimationTop();

        this.uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 1);

        //ガイコ一覧を生成
        List<u_KoettaGroup> list = KoettaProgress.GroupList();
        int list_count = list.Count;

        this.topScrollView.CreateScrollViewItem(list_count, koettaMain.Step1SelectDelegate);

        //初期化をする
        List<GameObject> group_list = this.topScrollView.ItemList;

        for (int i = 0; i < list_count; i++)
        {
            GameObject go = group_list[i];
            KoettaTopComponent comp = go.GetComponent<KoettaTopComponent>();
            comp.Init(this.koettaMain, list[i].groupId);
        }

        this.topScrollView.ItemIn();
    }

    public void EndStep1()
    {
        this.topScrollView.ItemOut();
    }

    /// <summary>
    /// Opens a room. The background step value is 1500 plus the group id, so group 3 gives 1503.
    /// Room_int is written at once, Step_int 2 follows 0.1 seconds later through wfs, and the room
    /// UI builds immediately.
    /// </summary>
    public void ChangeStep2(u_KoettaGroup ukg)
    {
        dispMode = DispMode.TalkNone;

        kotodamaBG.PlaceBGSetting((GameSceneStep)(1500 + ukg.groupId));

        this.uiRootAnimCtrl.SetIntegerNoCheck(ROOM_INT_NAME, ukg.groupId);
        StartCoroutine(wfs());//wait_for_second
        this.kUiStep2.ChangStep2(ukg.groupId);
    }

    /// <summary>
    /// Sets Step_int to 2 after a 0.1-second delay, by which time ChangeStep2 has already written
    /// Room_int.
    /// </summary>
    private IEnumerator wfs()
    {
        yield return new WaitForSeconds(0.1f);
        this.uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 2);
    }

    /// <summary>
    /// Sends the read update for the open group. httpSend keeps IsActive busy until
    /// onFinishEndStep2 runs, so KoettaMain cannot apply the next step before the room closes.
    /// </summary>
    public void EndStep2()
    {
        this.httpSend = true;
        this.kProgress.GroupReadUpdate(this.kUiStep2.ukGroup, onFinishEndStep2);
    }

    /// <summary>
    /// Handles the read-update reply; a reward window opens only for a successful reply. The reply
    /// panel is closed and the room UI ended even when recvData is null or failed. The callback
    /// always returns 1.
    /// </summary>
    private int onFinishEndStep2(HttpRecvData_koetta_Look recvData)
    {
        this.httpSend = false;

        if (recvData != null)
        {
            if ((int)recvData.r == (int)KotodamaEnum.Global.IsSuccess.Sccess)
            {
                this.RewardWindowOpenCheck(recvData);
            }
        }
        if (this.uiRootAnimCtrl.GetBool(MAIL_OPEN_BOOL))
        {
            this.uiRootAnimCtrl.SetBool(MAIL_OPEN_BOOL, false);
            KotodamaSound.PlaySE(this.kProgress.TalkClose);
        }

        this.kUiStep2.EndStep2();
        return 1;
    }

    /// <summary>
    /// Does nothing when the reply carries no prize list; otherwise it opens the reward window with
    /// the list and an empty close action.
    /// </summary>
    public void RewardWindowOpenCheck(HttpRecvData_koetta_Look recvData)
    {
        if (recvData.showPrizeCommon == null)
        {
            return;
        }
        this.rewardWindowCtrl2.Open();
        this.rewardWindowCtrl2.SetPrizeList(recvData.showPrizeCommon, this.systemWindowCtrl, ()=>{});
    }

    /// <summary>
    /// Shows the waiting banner and stores the next post time, which TalkButtonWaitUpdate watches
    /// every frame.
    /// </summary>
    public void TalkButtonWait(int next_timestamp)
    {
        dispMode = DispMode.TalkWait;

        talkObj.SetActive(false);
        waitObj.SetActive(true);

        this.talkWaitLabel.SetTextNo(3);//次の投稿まで????:??
        HelpLabelDisp(3);

        this.nextDropTime = next_timestamp;

        if (this.uiRootAnimCtrl.GetBool(MAIL_OPEN_BOOL))
        {
            this.uiRootAnimCtrl.SetBool(MAIL_OPEN_BOOL, false);
            KotodamaSound.PlaySE(this.kProgress.TalkClose);
        }
    }
    /// <summary>
    /// A nextDropTime of 0 means no wait is pending. Once nowTime passes the stored time, the
    /// banner and help text switch to text 4. The time is then reset to 0, so this runs once per
    /// wait.
    /// </summary>
    private void TalkButtonWaitUpdate()
    {
        if (nextDropTime == 0)
        {
            return;
        }
            
        if (this.nextDropTime < KotodamaDataManager.nowTime)
        {
            this.nextDropTime = 0;
            this.talkWaitLabel.SetTextNo(4);//ただいま投稿中
            HelpLabelDisp(4);

            if (this.uiRootAnimCtrl.GetBool(MAIL_OPEN_BOOL))
            {
                this.uiRootAnimCtrl.SetBool(MAIL_OPEN_BOOL, false);
                KotodamaSound.PlaySE(this.kProgress.TalkClose);
            }
        }
    }

    /// <summary>
    /// Fills the three option buttons from gpo's option strings; a missing option leaves an empty
    /// label.
    /// </summary>
    public void TalkChoiceMode(GroupPostObjInfo gpo)
    {
        this.dispMode = DispMode.TalkChoice;

        this.talkObj.SetActive(true);
        this.waitObj.SetActive(false);
        this.talkChoiceObj.SetActive(true);
        this.talkInputObj.SetActive(false);

        this.userTalkLabel.SetTextNo(2);//返事をする
        HelpLabelDisp(2);

        this.selectBtnLabel1.SetLabelText(gpo.Choice1);
        this.selectBtnLabel2.SetLabelText(gpo.Choice2);
        this.selectBtnLabel3.SetLabelText(gpo.Choice3);

        if (this.uiRootAnimCtrl.GetBool(MAIL_OPEN_BOOL))
        {
            this.uiRootAnimCtrl.SetBool(MAIL_OPEN_BOOL, false);
            KotodamaSound.PlaySE(this.kProgress.TalkClose);
        }
    }

    /// <summary>
    /// Clears the typed text and disables send until Update sees input.
    /// </summary>
    public void TalkInputMode()
    {
        this.dispMode = DispMode.TalkInput;

        this.talkObj.SetActive(true);
        this.waitObj.SetActive(false);
        this.talkChoiceObj.SetActive(false);
        this.talkInputObj.SetActive(true);

        this.talkInput.label.text = string.Empty;

        this.inputSendBtn.isEnabled = false;

        this.userTalkLabel.SetTextNo(1);//返事をする
        HelpLabelDisp(1);

    }

    /// <summary>
    /// Hides every reply element and shows help text 5, which the inline comment labels history
    /// mode.
    /// </summary>
    public void TalkNoneMode()
    {
        this.dispMode = DispMode.TalkNone;
        
        this.talkObj.SetActive(false);
        this.waitObj.SetActive(false);
        this.talkChoiceObj.SetActive(false);
        this.talkInputObj.SetActive(false);

        HelpLabelDisp(5);//履歴モード
    }

    /// <summary>
    /// Hides the help label when the text for that number is one character or shorter.
    /// </summary>
    private void HelpLabelDisp(int text_no)
    {
        helpLabel.SetTextNo(text_no);
        helpLabel.gameObject.SetActive(helpLabel.GetTextString().Length > 1);
    }

    /// <summary>
    /// Toggles the reply panel flag and plays the open or close sound to match.
    /// </summary>
    private void TalkOnClick()
    {
        if (this.uiRootAnimCtrl.GetBool(MAIL_OPEN_BOOL))
        {
            this.uiRootAnimCtrl.SetBool(MAIL_OPEN_BOOL, false);
            KotodamaSound.PlaySE(this.kProgress.TalkClose);
        }
        else
        {
            this.uiRootAnimCtrl.SetBool(MAIL_OPEN_BOOL, true);
            KotodamaSound.PlaySE(this.kProgress.TalkOpen);
        }
    }

    private void Select1Click() { this.SelectClick(1); }
    private void Select2Click() { this.SelectClick(2); }
    private void Select3Click() { this.SelectClick(3); }

    /// <summary>
    /// Choices count only while the panel is open. The flag is cleared before the room UI handles
    /// the selection, so further clicks are ignored until the panel reopens.
    /// </summary>
    private void SelectClick(int select_no)
    {
        if (!this.uiRootAnimCtrl.GetBool(MAIL_OPEN_BOOL))
        {
            return;
        }
        this.uiRootAnimCtrl.SetBool(MAIL_OPEN_BOOL, false);

        kUiStep2.SelectMessage(select_no);
    }

    private string talkInputText
    {
        get
        {
            return talkInput.label.text;
        }
    }

    /// <summary>
    /// Sends the typed text to the room UI under the same open-panel rule as the choice buttons.
    /// </summary>
    private void InputOnClick()
    {
        if (!this.uiRootAnimCtrl.GetBool(MAIL_OPEN_BOOL))
        {
            return;
        }
        this.uiRootAnimCtrl.SetBool(MAIL_OPEN_BOOL, false);
        kUiStep2.PostMessage(this.talkInputText);
    }

    /// <summary>
    /// Puts all four characters back on the base animation.
    /// </summary>
    public void SetDotCharaAnimationTop()
    {
        this.DotCharaAnim(this.dotCharaAnim01, DOTCHARA_ANIM_ID_BASE);
        this.DotCharaAnim(this.dotCharaAnim02, DOTCHARA_ANIM_ID_BASE);
        this.DotCharaAnim(this.dotCharaAnim03, DOTCHARA_ANIM_ID_BASE);
        this.DotCharaAnim(this.dotCharaAnim04, DOTCHARA_ANIM_ID_BASE);
    }

    /// <summary>
    /// Stops any running countdown before replacing nextPostObj, which the coroutine reads. Group
    /// 98 returns after the stop without changing the characters. With no next post, or when the
    /// next post is a user entry without a recorded choice, the characters return to base. The
    /// coroutine is started by name so that StopCoroutine with the same name can stop it.
    /// </summary>
    public void SetDotCharaAnimationTalk(GroupPostObjInfo next_post)
    {
        if (this.IsDotCharaCoroutineActive)
        {
            StopCoroutine("DotCharaCoroutine");
            this.IsDotCharaCoroutineActive = false;
        }

        this.nextPostObj = next_post;

        if (this.kUiStep2.ukGroup.groupId == 98)
        {
            return;
        }
        if ((this.nextPostObj == null)||
            (this.nextPostObj.gpoType == GroupPostObjInfo.GPOType.UserNotChoice))
        {
            this.SetDotCharaAnimationTop();
            return;
        }

        StartCoroutine("DotCharaCoroutine");
    }


    private int nextDropTime = 0;

    GroupPostObjInfo nextPostObj = null;

    private bool IsDotCharaCoroutineActive = false;

    /// <summary>
    /// Picks the animator for the next post's character id 1 to 4, defaulting to the first.
    /// wait_time starts at the post time minus nowTime, so a post already due skips the loop and
    /// changes nothing.
    /// </summary>
    private IEnumerator DotCharaCoroutine()
    {
        this.IsDotCharaCoroutineActive = true;

        int anim_id = DOTCHARA_ANIM_ID_WAIT3;
        int old_id=-1;

        int wait_time = this.nextPostObj.TimeStamp - KotodamaDataManager.nowTime;
        m_KoettaPost mkp = this.nextPostObj.mkPost;
        
        bool effect_trg = false;
        if (mkp != null)
        {
            if (mkp.getRelashipExp > 0)
            {
                effect_trg = true;
            }
        }

        AnimatorPlayController a_ctrl = this.dotCharaAnim01;

        switch (this.nextPostObj.mkPost.charaId)
        {
            case 1:
                a_ctrl = this.dotCharaAnim01;
                break;
            case 2:
                a_ctrl = this.dotCharaAnim02;
                break;
            case 3:
                a_ctrl = this.dotCharaAnim03;
                break;
            case 4:
                a_ctrl = this.dotCharaAnim04;
                break;
        }
        
        // Each pass lowers the count by one and waits a second. It then maps the remaining count
        // to an animation: under 10 gives RETURN, under 60 READING, under 300 WAIT1, under 1800
        // WAIT2, and anything higher WAIT3. For a post 400 ahead, the first pass sees 399 and
        // plays WAIT2 (102). Like_trg fires on every pass under 10 when the post grants
        // relationship experience.
        while (wait_time > 0)
        {
            wait_time--;

            if (wait_time < DOTCHARA_ANIM_ID_BASE)
            {
                anim_id = DOTCHARA_ANIM_ID_RETURN;

                if (effect_trg)
                {
                    a_ctrl.SetTriggerNoCheck("Like_trg");
                }
            }
            else if (wait_time < 60)
            {
                anim_id = DOTCHARA_ANIM_ID_READING;
            }
            else if (wait_time < 300)
            {
                anim_id = DOTCHARA_ANIM_ID_WAIT1;
            }
            else if (wait_time < 1800)
            {
                anim_id = DOTCHARA_ANIM_ID_WAIT2;
            }
            else
            {
                anim_id = DOTCHARA_ANIM_ID_WAIT3;
            }


            // The Play trigger is sent only when the animation id changes, not every second.
            if (old_id != anim_id)
            {
                old_id = anim_id;
                DotCharaAnim(a_ctrl, anim_id);
            }

            yield return new WaitForSeconds(1.0f);
        }

        this.IsDotCharaCoroutineActive = false;
    }

    /// <summary>
    /// Writes the id to Play_int before firing Play_trg, so the trigger sees the new id.
    /// </summary>
    private void DotCharaAnim(AnimatorPlayController a_ctrl,int anim_id)
    {
        a_ctrl.SetIntegerNoCheck("Play_int", anim_id);
        a_ctrl.SetTriggerNoCheck("Play_trg");
    }

}
