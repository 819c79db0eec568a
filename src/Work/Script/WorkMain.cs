/*
 * Drives the work screen as a step machine. The steps are Top (the player's scheduled works),
 * Category, WorkSelect, a passing SendHttp step while a server request is pending, and ScencEnd,
 * which loads nextScene. Button and list callbacks call RequestStep, which closes the current
 * step's UI and records requestStep. Update then applies the request through UpdateStep, but only
 * while workGameObject is not active and SendFlag is clear. Each server call sets SendFlag before
 * sending, and its reply callback clears it. The lists each step shows come from WorkProgress and
 * are stored in the step fields before the step changes.
 */
using UnityEngine;
using UniLinq;
using System.Collections.Generic;

[RequireComponent(typeof(WorkGameObject))]
[RequireComponent(typeof(WorkProgress))]
public class WorkMain : MonoBehaviour
{
    private WorkGameObject workGameObject;
    private WorkProgress workProgress;
    /// <summary>
    /// Set before each server request and cleared first thing in its reply callback. While it is
    /// true, Update skips UpdateStep and Step3SelectReciveWork_res refuses to send again.
    /// </summary>
    public bool SendFlag;

    public enum WorkListMode
    {
        None,
        Normal,
        Hard,
        Event,
    }

    public enum WorkStep
    {
        None,
        Top,
        Category,
        WorkSelect,
        SendHttp,
        ScencEnd,
    }
    /// <summary>
    /// nowStep is the step whose UI is shown. requestStep is the pending target, which UpdateStep
    /// copies into nowStep when the two differ.
    /// </summary>
    public WorkStep nowStep;
    public WorkStep requestStep;

    public GameScene nextScene;

    //Step1
    public int selectStep1;
    //Step2
    public List<m_Work> step2WorkCategoryList;
    //Step3
    public List<m_Work> step3WorkList;
    /// <summary>
    /// Holds the work chosen in the WorkSelect list. The accept flow reads it later, after the info
    /// window is confirmed.
    /// </summary>
    private m_Work step3SelectWork;
    //Report
    public u_Work reporyUserWork;

    private void Awake()
    {
        // With no player status the component destroys itself before it caches its sibling
        // components.
        if (Brinotor.KotodamaCommon.myStatus == null)
        {
            Destroy(this);
            return;
        }

        workGameObject = GetComponent<WorkGameObject>();
        workProgress = GetComponent<WorkProgress>();
    }

    private void OnDestroy()
    {
        Debug.Log ("Destroy");
    }

    private void Start()
    {
        m_Work toCategory = null;
        // When the screen is returning from the shop with a work set, it reopens the WorkSelect
        // list for that work's category. The category list is rebuilt too, so Back leads to a
        // filled Category step. toShop is cleared so this happens only once.
        if (SingletonMonoBehaviour<GameMain>.instance.toShop.FromWork)
        {
            toCategory = SingletonMonoBehaviour<GameMain>.instance.toShop.mWork;
            SingletonMonoBehaviour<GameMain>.instance.toShop.Clear();
            requestStep = WorkStep.WorkSelect;
        }

        if (toCategory!=null)
        {
            step2WorkCategoryList = workProgress.WorkCategoryAll();
            step3WorkList = workProgress.WorkCategoryList(toCategory.cate);
            Debug.Log("WorkStep" + requestStep);
        }
        else
        {
            // Without a target category the screen starts at Top and plays the scene voice.
            requestStep = WorkStep.Top;
            KotodamaSound.PlayVoice(KotodamaSound.VoiceList.Scene015);
        }

        KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0002);
    }

	private void Update()
    {
        // Steps change only while no window is open and no request is pending. Requests made in
        // the meantime wait in requestStep.
        if (workGameObject.IsActive || SendFlag)
        {
            return;
        }

        UpdateStep();
    }

    //お仕事終了
    private void EndWork(GameScene next)
    {
        nextScene = next;
        RequestStep(WorkStep.ScencEnd);
    }
    //ホームボタン
    public void HomeButtonClick()
    {
        EndWork(GameScene.home);
    }
    //戻るボタン
    public void BackButtonClick()
    {
        // Back moves one step up. In SendHttp or ScencEnd it does nothing.
        switch (nowStep)
        {
            case WorkStep.Top:
                EndWork(GameScene.home);
                break;
            case WorkStep.Category:
                RequestStep(WorkStep.Top);
                break;
            case WorkStep.WorkSelect:
                RequestStep(WorkStep.Category);
                break;
        }
    }

    //Step1項目選択
    public bool Step1SelectDelegate()
    {
        Debug.Log("Step1SelectDelegate");
        if (nowStep != WorkStep.Top)
        {
            return false;
        }
        if (workGameObject.IsActive)
        {
            return false;
        }
        // The category list is built before the request so that UpdateStep can pass it to
        // ChangStep2.
        step2WorkCategoryList = workProgress.WorkCategoryAll();
        RequestStep(WorkStep.Category);
        return true;
    }

    //Step1確認の場合の受任ボタン
    public bool Step1WorkEndDelegate(u_Work uw)
    {
        Debug.Log("Step1WorkEndDelegate:uw.id=" + uw.id + "/uw.state=" + uw.state);
        if (nowStep != WorkStep.Top)
        {
            return false;
        }
        if (workGameObject.IsActive)
        {
            return false;
        }
        reporyUserWork = uw;
        // A work still marked Working is first ended on the server, and the report opens from the
        // reply. Any other state opens the report for the stored record directly.
        if (uw.state == u_Work.State.Working)
        {
            SendFlag = true;
            // With se_flag false no sound plays. The SendHttp step is applied only once SendFlag
            // is cleared, and UpdateStep then requests Top, so each request finishes back on the
            // Top list.
            RequestStep(WorkStep.SendHttp, false);
            KotodamaHttpAccessor.work_End(reporyUserWork.id, OnFinishwork_End);
        }
        else
        {
            //?ユーザお仕事リポート
            workGameObject.ReportWindowOpen(reporyUserWork);
        }

        return true;
    }
    public void Step1workRewardEnd()
    {
        // A nonzero storyId passes the reported work and the current time to the story scene
        // through toAdv.
        if (reporyUserWork.storyId != 0)
        {
            SingletonMonoBehaviour<GameMain>.instance.toAdv.Work2Adv(
                reporyUserWork,
                KotodamaDataManager.nowTime
                );
        }
    }
    //Step1確認の場合の中止ボタン
    public bool Step1WorkCancelDelegate(u_Work uw)
    {
        Debug.Log("Step1WorkCancelDelegate:uw.id=" + uw.id + "/uw.state=" + uw.state);
        if (nowStep != WorkStep.Top)
        {
            return false;
        }
        if (workGameObject.IsActive)
        {
            return false;
        }
        // The branch order decides the dialog. An ended work, and a running work in its last 10
        // seconds, get notice windows with empty callbacks. A running work outside that window,
        // and every other state, get confirm dialogs that call WorkCancel.
        if(WorkCalc.GetState(uw) == WorkCalc.State.End)
        {
            workGameObject.SystemWindowStep1EndWork((int prm) =>
            {
            }
            );
        }
        else if (WorkCalc.IsNotCancel(uw) == true)
        {
            workGameObject.SystemWindowStep1NotCancelWork((int prm) =>
            {
            }
            );
        }
        else if (WorkCalc.GetState(uw) == WorkCalc.State.Now)
        {
            workGameObject.SystemWindowStep1NowCancel((int prm) =>
            {
                WorkCancel(prm, uw);
            }
            );
        }
        else
        {
            workGameObject.SystemWindowStep1Cancel((int prm) =>
            {
                WorkCancel(prm, uw);
            }
            );
        }
        return true;
    }
    private void WorkCancel(int prm,u_Work uw)
    {
        // Returns without sending when the dialog passes 0. Any other value sends the cancel.
        if (prm == 0)
        {
            return;
        }
        SendFlag = true;
        RequestStep(WorkStep.SendHttp, false);
        KotodamaHttpAccessor.work_Cancel(uw.id, OnFinishwork_Cancel);
    }

    //Step2カテゴリ選択
	public bool Step2SelectDelegate(GameObject obj)
    {
        if (nowStep != WorkStep.Category)
        {
            return false;
        }
        if (workGameObject.IsActive)
        {
            return false;
        }
        // The tapped row's MagicNumber is used as an index into the list the step was built from,
        // so the rows must stay in that list's order.
        int magicNum = obj.GetComponent<ScrollViewItemMove>().MagicNumber;
        m_Work so = step2WorkCategoryList[magicNum];
        step3WorkList = workProgress.WorkCategoryList(so.cate);

        RequestStep(WorkStep.WorkSelect);

        return true;
    }

    //Step3お仕事選択
    public bool Step3SelectDelegate(GameObject obj)
    {
        if (nowStep != WorkStep.WorkSelect)
        {
            return false;
        }
        if (workGameObject.IsActive)
        {
            return false;
        }
        int magicNum = obj.GetComponent<ScrollViewItemMove>().MagicNumber;
        step3SelectWork = step3WorkList[magicNum];
        workGameObject.WorkInfoWindowOpenAcceptJob(step3SelectWork);

        return true;
    }

    //パラメーターの上限が設定されているかのチェック
    private bool PrizeTypeUpLimitCheck(m_Work mw)
    {
        List<int> prizeSetIdList =
            PrizeWork.GetPrizeSetIdList(mw.prizeSetId1);
        bool check_prm = false;
        // The large start value ensures the first matching parameter always replaces it.
        int minimum_tgt_param = 9999999;
        foreach (int prize_id in prizeSetIdList)
        {
            m_Prize mp = PrizeWork.GetMasterPrize(prize_id);
            if (mp.kind == 11)
            {
                if (mp.prm2 > 0)
                {
                    check_prm = true;
                    int tmp_prm = Brinotor.KotodamaCommon.myStatus.GetSeiyu().
                        ExtraTypesParam.
                        TypeParamGet(
                        mp.prm1);
                    if (minimum_tgt_param > tmp_prm)
                    {
                        minimum_tgt_param = tmp_prm;
                    }
                }
            }
        }
        Debug.Log("check_prm=" + check_prm + "/minimum_tgt_param=" + minimum_tgt_param);
        if (check_prm == true)
        {
            m_CharaLv chara_lv = Brinotor.KotodamaCommon.myStatus.GetSeiyu().mCharaLv;
            if (chara_lv != null)
            {
                Debug.Log("mclv.maxStatusTypeVol=" + chara_lv.maxStatusTypeVol);
                if (chara_lv.maxStatusTypeVol <= minimum_tgt_param)
                {
                    return true;
                }
            }
        }
        return false;
    }
    //Step3LimitCheck
    private void Step3LimitCheck(int prm)
    {
        // This is the callback of the limit warning. A nonzero prm retries the accept with the
        // limit check turned off, so the warning is not shown again.
        if (prm == 0)
        {
            return;
        }
        Step3SelectReciveWork_res(false);
    }
    //Step3お仕事受任
    public void Step3SelectReciveWork()
    {
        if (nowStep != WorkStep.WorkSelect)
        {
            return;
        }
        // The first attempt always runs the limit check.
        Step3SelectReciveWork_res(true);
    }
    private void Step3SelectReciveWork_res(bool limit_check)
    {
        if (SendFlag)
        {
            return;
        }
        if (nowStep != WorkStep.WorkSelect)
        {
            return;
        }
        m_Work mw = step3SelectWork;
        // The checks run in order: the limit warning (only on the first pass), the resource cost
        // including the level bonus from Prize2ResouceParam2, then stamina. Any failure opens a
        // window and sends nothing.
        if (limit_check==true && PrizeTypeUpLimitCheck(mw) == true)
        {
            workGameObject.SystemWindowStep3LimitCheck(Step3LimitCheck);
            return;
        }
        // リソース不足チェック
        if (!KotodamaIconKind.CheckIconItem(mw.resourceKind, mw.resourcePrm1, WorkCalc.Prize2ResouceParam2(mw)))
        {
            workGameObject.SystemWindowStep3ErrorResource(mw);
            return;
        }
        // スタミナ不足チェック
        if ( !KotodamaIconKind.CheckStamina(mw.stamina) )
        {
            workGameObject.SystemWindowStep3ErrorLp(mw);
            return;
        }
        workGameObject.WorkInfoWindowClose();
        SendFlag = true;
		RequestStep(WorkStep.SendHttp, false);

        // The tutorial step is checked before the start request is sent.
        TutorialSystem.TutorialStepUpdateCheck(GameScene.oshigoto);
        KotodamaHttpAccessor.work_Start(step3SelectWork.id, OnFinishwork_Start);
    }
    //ミニゲーム開始
    public void ToAudition(u_Work uw)
    {
        m_Work mw = WorkCalc.uWork2mWork(uw);
        Debug.Log("userWork=" + uw.id + " / mw.miniGameKind=" + mw.miniGameKind);
        // Only miniGameKind 1 starts anything. The audition is drawn at random here and captured
        // by the callback, so the reply handler uses that same audition.
        if (mw.miniGameKind == 1)
		{
            SendFlag = true;
            RequestStep(WorkStep.SendHttp, false);
            workGameObject.MenuListWindow.Close();
            m_Audition aud = WorkCalc.GetMiniGameAudition(mw);
            
            KotodamaHttpAccessor.work_StartMiniGame(uw.id,aud.id, (HttpRecvData_work_StartMiniGame recvData) => OnFinishwork_StartMiniGameAudition(recvData, uw, aud));
        }
    }
	//オーディション開始
	private int OnFinishwork_StartMiniGameAudition(HttpRecvData_work_StartMiniGame recvData, u_Work uw, m_Audition aud)
    {
        // SendFlag is cleared before the result codes are checked, so the step machine resumes
        // after errors as well.
        SendFlag = false;

        if (recvData.r == HttpRecvDataBase.RCode.WorkUpdated)
        {
            workGameObject.systemWindow.SystemWindowOpen(50356015);
            return 0;
        }

        if (recvData.r == HttpRecvDataBase.RCode.WorkAlreadyEnd)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.Error);
            Debug.Log("********** 既にお仕事終了時間！ **********");
            return 0;
        }

        if (recvData.r != HttpRecvDataBase.RCode.Success)
        {
            Debug.Log("********** error **********");
            return 0;
        }
        Debug.Log("********** AFTER **********");

        //SEの為ここでBGMをとめる
        KotodamaSound.StopBGM();
        SingletonMonoBehaviour<GameMain>.instance.toMiniGame.MiniGameAudition(uw, aud);
        // The current work deck and dress indexes are saved to the options file before the
        // mini-game scene starts.
        SingletonMonoBehaviour<GameMain>.instance.option.WorkDeckIdx = Brinotor.KotodamaCommon.myCardDeck.WorkDeckIdx;
        SingletonMonoBehaviour<GameMain>.instance.option.WorkDressIdx = Brinotor.KotodamaCommon.myDressSetList.WorkDressIdx;
        SingletonMonoBehaviour<GameMain>.instance.option.SaveFile();
        return 0;
    }
    //アップデート
    private void RequestStep(WorkStep change_step,bool se_flag=true)
    {
        // Ignored while a window is active. Otherwise it ends the UI of the step being left and
        // stores the target. The new step is applied later by UpdateStep.
        if (workGameObject.IsActive)
        {
            return;
        }
        switch (nowStep)
        {
            case WorkStep.Top:
                workGameObject.EndStep1();
                break;
            case WorkStep.Category:
                workGameObject.EndStep2();
                break;
            case WorkStep.WorkSelect:
                workGameObject.EndStep3();
                break;
            case WorkStep.ScencEnd:
                break;
            case WorkStep.SendHttp:
                break;
        }

        requestStep = change_step;
        // With se_flag false it returns before both the sound and EndScene.
        if (!se_flag)
        {
            return;
        }

        if (requestStep == WorkStep.ScencEnd)
        {
            workGameObject.EndScene();
            KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
        }
        else
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
        }
    }
    public void UpdateStep()
    {
        // Acts once per change. After requestStep is copied, later calls do nothing until another
        // request arrives.
        if (requestStep == nowStep)
        {
            return;
        }
        nowStep = requestStep;
        switch (nowStep)
        {
            case WorkStep.Top:
                workGameObject.ChangStep1();
                Brinotor.KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.WorkTop);
                break;
            case WorkStep.Category:
                workGameObject.ChangStep2(step2WorkCategoryList);
                Brinotor.KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.WorkStepCategory);
                break;
            case WorkStep.WorkSelect:
                workGameObject.ChangStep3(step3WorkList);
                Brinotor.KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.WorkStepSelect);
                break;
            case WorkStep.SendHttp:
                // SendHttp never stays. Once Update reaches it after the reply, it requests Top
                // without sound, and the next UpdateStep shows Top.
                RequestStep(WorkStep.Top,false);
                break;
            case WorkStep.ScencEnd:
                KotodamaSound.StopBGM();
                SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
                break;
        }
    }


    private int OnFinishwork_Start(HttpRecvData_work_Start recvData)
    {
        SendFlag = false;
        Debug.Log("OnFinishwork_Start");
        return 0;
    }

    private int OnFinishwork_End(HttpRecvData_work_End recvData)
    {
        SendFlag = false;
        Debug.Log("OnFinishwork_End");
        if(recvData.r == HttpRecvDataBase.RCode.WorkUpdated)
        {
            //お仕事更新タイミングのエラーが起こった場合、
            //システムウィンドウを開いて強制的にホームシーンへ戻す
            workGameObject.systemWindow.SystemWindowOpen(50356015);
            return 0;
        }

        // Otherwise the report opens with the work returned by the server together with the full
        // reply.
        workGameObject.ReportWindowOpen(recvData.u_work, recvData);
        return 0;
    }
    private int OnFinishwork_Cancel(HttpRecvData_work_Cancel recvData)
    {
        SendFlag = false;
        Debug.Log("OnFinishwork_Cancel");
        if (recvData.r == HttpRecvDataBase.RCode.WorkUpdated)
        {
            //お仕事更新タイミングのエラーが起こった場合、
            //システムウィンドウを開いて強制的にホームシーンへ戻す
            workGameObject.systemWindow.SystemWindowOpen(50356015);
            return 0;
        }
        // Success needs no action here, because the pending SendHttp step already returns to Top.
        return 0;
    }
    //お仕事スケジュール上限開放リクエスト
    public void Step1PaymentListOpen()
    {
        Debug.Log("課金枠解放通信！");
        SendFlag = true;
        // RequestStep has no effect while workGameObject.IsActive is true, so the confirmation
        // window is closed first.
        workGameObject.WakuFixCheckClose();
        RequestStep(WorkStep.SendHttp, false);
        KotodamaHttpAccessor.work_UpScheduleLimit(OnFinishwork_UpScheduleLimit);
    }
    private int OnFinishwork_UpScheduleLimit(HttpRecvData_work_UpScheduleLimit recvData)
    {
        // Only clears SendFlag. The pending SendHttp step then returns to Top.
        SendFlag = false;
        return 0;
    }
}
