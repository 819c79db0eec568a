/*
 * UI element for one rank slot (score, chain or quest at level C to S) of an audition. It shows
 * the target value and prize, animates the cleared state, and forwards clicks. Init must run
 * before DispState: it recreates the prize view under the label's parent, stores the slot's
 * identity, reads its clear state and fills in the label. DispState only raises a flag, and the
 * animator change is applied on the next Update.
 */
using UnityEngine;
using Brinotor;

public class AuditionRankComponent : MonoBehaviour
{
    public delegate void OnClickDelegate(AuditionRankComponent.RankType r_type, AuditionRankComponent.RankLevel r_level, m_Audition audition_data);
    public enum RankType
    {
        None,
        Score,
        Chain,
        Quest,
    }
    public enum RankLevel
    {
        None,
        C,
        B,
        A,
        S,
    }
    const string PLAY_TRIGGER = "Play_trg";
    const string CLEAR_BOOL = "Clear_bool";

    AnimatorPlayController animCtrl;
    UILabel uiLabel;
    AuditionRankComponent.OnClickDelegate onClickDelegate;

    RankType rankType;
    RankLevel rankLevel;
    m_Audition mAudition;
    bool animatorTrg = false;

    GameObject prizeObj = null;
    PrizeItem prizeItem = null;
    bool IsClear;
    public bool IsNewPrize;

    /// <summary>
    /// 配置情報の設定
    /// </summary>
    public void Init(RankType r_type, RankLevel r_level, m_Audition ma, AuditionRankComponent.OnClickDelegate on_click_delegate, GameObject prize_prefab)
    {
        // A repeated Init destroys the previous prize object; the animator controller is added
        // only on the first Init, when no prize object exists yet.
        if ((bool)prizeObj)
        {
            GameObject.Destroy(prizeObj);
            prizeObj = null;
        }
        else
        {
            animCtrl = gameObject.AddComponent<AnimatorPlayController>();
        }

        uiLabel = transform.FindChild("Item/Label").GetComponent<UILabel>();

        prizeObj = GameObject.Instantiate(prize_prefab) as GameObject;
        NguiSupport.SetParent(prizeObj, uiLabel.transform.parent);
        prizeItem = prizeObj.GetComponent<PrizeItem>();

        rankType = r_type;
        rankLevel = r_level;
        mAudition = ma;
        onClickDelegate = on_click_delegate;

        IsClear = AuditionCalc.IsClear(rankType, rankLevel, mAudition);
        SetPrizeTarget();
    }

    void Awake()
    {
    }

    void Update()
    {
        // The flag is cleared first, so each DispState call applies the display state once.
        if (animatorTrg)
        {
            animatorTrg = false;
            DispStateUpdate();
        }
    }

    // イベント送出処理
    void OnClick()
    {
        if (onClickDelegate != null)
        {
            onClickDelegate(rankType, rankLevel, mAudition);
        }
    }

    /// <summary>
    /// 表示状態を切り替える.
    /// </summary>
    public void DispState()
    {
        animatorTrg = true;
    }

    void DispStateUpdate()
    {
        // A cleared slot hides its prize. A newly earned prize fires the play trigger and a sound,
        // and an already known clear only sets the clear flag.
        if (IsClear)
        {
            prizeObj.SetActive(false);
            if (IsNewPrize)
            {
                animCtrl.SetTrigger(PLAY_TRIGGER);
                KotodamaSound.PlaySE(KotodamaSound.SeList.BtlPlayGood);
            }
            else
            {
                animCtrl.SetBool(CLEAR_BOOL, true);
            }
        }
        else
        {
            animCtrl.SetBool(PLAY_TRIGGER, false);
            animCtrl.SetBool(CLEAR_BOOL, false);
        }
    }

    void SetPrizeTarget()
    {
        prizeObj.SetActive(true);

        int get_param1 = AuditionCalc.GetChallengeParam(rankType, rankLevel, mAudition);

        // ゼロの場合は表示しない
        if (get_param1 > 0)
        {
            uiLabel.text = get_param1.ToString();
        }
        else
        {
            uiLabel.text = string.Empty;
        }
        prizeItem.InitPrizeSet(AuditionCalc.GetPrizeId(rankType, rankLevel, mAudition));
    }
}
