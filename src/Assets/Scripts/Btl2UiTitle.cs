/*
 * Drives a battle-screen title animator by writing its trigger, integer and bool parameters, after
 * first filling in the labels that the animation shows. Awake attaches the AnimatorPlayController
 * that every other member uses, so no method may run before Awake. StartTitle is the shared path
 * for all titles: StartSkill, JudgeStart and JudgeClear fill their labels and then call it.
 * StartTitle adjusts the requested kind for the active battle mode, starts the animation, and
 * plays a matching sound effect. Update applies SetSpeed each frame, and IsActive reports whether
 * the animator has left its "Wait"-tagged state.
 */
using UnityEngine;

public class Btl2UiTitle : MonoBehaviour {
    const string TITLE_TRG = "TitleGeneral_trg";
    const string TITLE_INT = "TitleKind_int";
    const string ENEMY_BOOL = "Enemy_bool";

    const string CHAIN_TRG = "Chain_trg";

    const string SERIF_BOOL = "Serif_bool";

    const string ORDERSKIP_TRG = "OrderSkip_trg";

    const string SKILLSKIP_TRG = "SkillSkip_trg";

    /// <summary>
    /// StartTitle writes (int)param into the animator's integer parameter, so these numbers must
    /// keep matching the animator. Implicit members count up from the previous value: SecondRound
    /// is 12, Loser is 102, Failure is 104, PerformanceFailure is 111, MissionFailure is 153 and
    /// OrderClear is 402.
    /// </summary>
    public enum KindParam{
        AuditionStart = 1,
        UserTurn,
        EnemyTurn,

        FirstRound = 11,
        SecondRound,
        FinalRound = 19,

        PerformanceStart = 21,

        Winner = 101,
        Loser,
        Clear,
        Failure,

        PerformanceClear = 110,
        PerformanceFailure,

        MissionStart = 151,
        MissionClear,
        MissionFailure,

        TutorialStart = 161,

        LeagueStart = 171,

        BattleStart = 181,

        CardNormal = 201,
        Burst = 301,

        OrderStart = 401,
        OrderClear,

    };

    public GameObject uiRootObject;

    [HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl;

    public UiLabelTextId serifLabel;

    public UiLabelTextId order01Label;
    public UiLabelTextId order02Label;

    public UiLabelTextId userChainLabel;
    public UiLabelTextId userSkillNameLabel;
    public UiLabelTextId userSkillScoreLabel;

    public UiLabelTextId enemyChainLabel;
    public UiLabelTextId enemySkillNameLabel;
    public UiLabelTextId enemySkillScoreLabel;

    /// <summary>
    /// Hash of the animator state tag "Wait". IsActive is true while the current state lacks this
    /// tag.
    /// </summary>
    int TagWait = Animator.StringToHash("Wait");

    public bool IsActive {
        get {
            return !uiRootAnimCtrl.TagCheck(this.TagWait);
        }
    }

    
    void Awake() {
        uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();
    }

    // Update is called once per frame
    void Update () {
        // A SetSpeed of 0, which is also the field's default, is written back as 1, so an unset
        // speed plays the animation at normal rate.
        if (SetSpeed == 0)
        {
            SetSpeed = 1;
        }

        // Writes the speed only when it has changed from the controller's current value.
        if (uiRootAnimCtrl.speed != SetSpeed){
            uiRootAnimCtrl.speed = SetSpeed;
        }


    }

    /// <summary>
    /// Writes chain_num into the user's or the enemy's chain label, then fires the chain trigger
    /// with the side flag.
    /// </summary>
    public void StartChain(int chain_num, bool is_enemy) {
        if (!is_enemy) {
            userChainLabel.SetLabelText(chain_num.ToString());
        } else {
            enemyChainLabel.SetLabelText(chain_num.ToString());
        }

        uiRootAnimCtrl.SetTrigger(CHAIN_TRG);
        uiRootAnimCtrl.SetBoolNoCheck(ENEMY_BOOL, is_enemy);
    }

    public void StartSkill(string skill_name, string skill_eft, bool is_enemy) {
        // Resets the skill-skip parameter to false before the new skill title starts. SkillSkip
        // later fires the same parameter name as a trigger.
        uiRootAnimCtrl.SetBoolNoCheck(SKILLSKIP_TRG, false);

        if (!is_enemy) {
            userSkillNameLabel.SetLabelText(skill_name);
            userSkillScoreLabel.SetLabelText(skill_eft);
        } else {
            enemySkillNameLabel.SetLabelText(skill_name);
            enemySkillScoreLabel.SetLabelText(skill_eft);
        }

        // Skill titles always use the CardNormal kind, which has no case in StartTitle's sound
        // switch and so plays SeList.None.
        StartTitle(KindParam.CardNormal, is_enemy); 
    }

    public void SkillSkip() {
        uiRootAnimCtrl.SetTriggerNoCheck(SKILLSKIP_TRG);
    }

    /// <summary>
    /// JudgeStart and JudgeClear both fill the two order labels and reset the order-skip parameter.
    /// They differ only in the kind passed to StartTitle.
    /// </summary>
    public void JudgeStart(string text, string text2, bool is_enemy)
    {
        order01Label.SetLabelText(text);
        order02Label.SetLabelText(text2);
        uiRootAnimCtrl.SetBoolNoCheck(ORDERSKIP_TRG, false);

        StartTitle(KindParam.OrderStart, is_enemy);
    }

    public void JudgeClear(string text, string text2, bool is_enemy)
    {
        order01Label.SetLabelText(text);
        order02Label.SetLabelText(text2);
        uiRootAnimCtrl.SetBoolNoCheck(ORDERSKIP_TRG, false);
        StartTitle(KindParam.OrderClear, is_enemy);

    }

    public void JudgeTitleSkip()
    {
        uiRootAnimCtrl.SetTriggerNoCheck(ORDERSKIP_TRG);
    }


    public void StartTitle(KindParam param, bool is_enemy) {
        // The mode flags are tested in this order and only the first true one applies. Battle,
        // league and tutorial modes remap only AuditionStart. Single and Honban modes also remap
        // Clear and Failure. For example, with mAuditionSingle set, Clear becomes MissionClear
        // (152) and then plays BtlWin. If no flag is set, param is used unchanged.
        if (Btl2Main.mAuditionBattleMode) {
            switch (param) {
                case KindParam.AuditionStart:
                    param = KindParam.BattleStart;
                    break;
            }
        }
        else if (Btl2Main.mAuditionLeagueMode) {
            switch (param) {
                case KindParam.AuditionStart:
                    param = KindParam.LeagueStart;
                    break;
            }
        }
        else if (Btl2Main.mAuditionTutorial) {
            switch (param) {
                case KindParam.AuditionStart:
                    param = KindParam.TutorialStart;
                    break;
            }
        }
        else if (Btl2Main.mAuditionSingle) {
            switch (param) {
                case KindParam.Clear:
                    param = KindParam.MissionClear;
                    break;
                case KindParam.Failure:
                    param = KindParam.MissionFailure;
                    break;
                case KindParam.AuditionStart:
                    param = KindParam.MissionStart;
                    break;
            }
        }
        else if (Btl2Main.mAuditionHonbanMode) {
            switch (param) {
                case KindParam.Clear:
                    param = KindParam.PerformanceClear;
                    break;
                case KindParam.Failure:
                    param = KindParam.PerformanceFailure;
                    break;
                case KindParam.AuditionStart:
                    param = KindParam.PerformanceStart;
                    break;
            }
        }
        Debug.Log("StartTitle" + param + "/" + is_enemy);


        // The kind is passed to the animator as an integer alongside the general title trigger,
        // and ENEMY_BOOL tells it which side the title belongs to.
        uiRootAnimCtrl.SetTrigger(TITLE_TRG);
        uiRootAnimCtrl.SetInteger(TITLE_INT, (int)param);
        uiRootAnimCtrl.SetBoolNoCheck(ENEMY_BOOL, is_enemy);

        // Picks the sound from the remapped kind. Kinds without a case, such as CardNormal,
        // OrderStart and OrderClear, keep SeList.None.
        KotodamaSound.SeList se_list = KotodamaSound.SeList.None;
        switch (param)
        {
            case (KindParam.Winner):
            case KindParam.Clear:
            case KindParam.PerformanceClear:
            case KindParam.MissionClear:
                se_list = KotodamaSound.SeList.BtlWin;
                break;
            case KindParam.Loser:
            case KindParam.Failure:
            case KindParam.PerformanceFailure:
            case KindParam.MissionFailure:
                se_list = KotodamaSound.SeList.BtlLost;
                break;
            case KindParam.AuditionStart:
            case KindParam.PerformanceStart:
            case KindParam.MissionStart:
            case KindParam.TutorialStart:
            case KindParam.LeagueStart:
            case KindParam.BattleStart:
                se_list = KotodamaSound.SeList.BtlStart;
                break;
            case KindParam.FirstRound:
            case KindParam.SecondRound:
            case KindParam.FinalRound:
                se_list = KotodamaSound.SeList.BtlAppealStart;
                break;
            case KindParam.UserTurn:
            case KindParam.EnemyTurn:
                se_list = KotodamaSound.SeList.BtlTurnChange;
                break;
            default:
                break;
            // The position of the default label does not matter in a C# switch, so Burst still
            // gets its own sound.
            case KindParam.Burst:
                se_list = KotodamaSound.SeList.BtlBurstMax;
                break;
        }
        KotodamaSound.PlaySE(se_list);
            

    }

    /// <summary>
    /// The serif bool stays true, keeping the line on screen, until EndSerif clears it.
    /// </summary>
    public void StartSerif(string serif) {
        serifLabel.SetLabelText(serif);
        uiRootAnimCtrl.SetBoolNoCheck(SERIF_BOOL, true);
    }

    public void EndSerif() {
        uiRootAnimCtrl.SetBoolNoCheck(SERIF_BOOL, false);
    }


    public float SetSpeed;
}
