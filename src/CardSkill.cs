/*
 * Adds to the skill master wrapper the checks a battle uses to decide whether a card skill
 * applies, and the strings shown for it. Each predicate compares one master field against the
 * cards, scores or burst flags passed in, and values not handled by a switch fall through to a
 * permissive default. The icon helpers fold each Down effect into its Boost icon slot and pick
 * Down again from the sign of a total, while the text helpers fetch master text and fill in its
 * placeholders.
 */
using UnityEngine;
using Brinotor;

/*
 * カードスキルクラス
 * 効果の適用はバトル側(Btl2LogRally)で行い、ここでは条件の判定と表示文字列を扱う
 */
public class CardSkill : CardSkillBase
{
    // 効果種類の説明文(5110 + 効果種類4桁、ステートアイコンの説明文と共通)
    const int EFT_TYPE_TEXT_ID = 51100000;
    const string STATE_ICON_NAME = "StateIcon";

    public CardSkill(int skill_id)
        : base(skill_id)
    {
    }

    // 点数差の条件
    public bool IsExtraRoundSub
    {
        get
        {
            return trgExtra == TgtExtra.RoundSub;
        }
    }

    // バースト中の条件
    public bool IsExtraBurstCheck
    {
        get
        {
            return trgExtra == TgtExtra.Burst;
        }
    }

    // 場のカード変更(trgExtraは変更内容になる)
    public bool IsFieldCardChange
    {
        get
        {
            return eftType == EftType.FieldCardChange;
        }
    }

    // 無条件で発動
    public bool SkillTrgCheckNone()
    {
        return trgRange == TgtRange.None;
    }

    // 効果の対象プレイヤー(両方ならOther)
    public Btl2Player CheckTarget(Btl2Player card_player)
    {
        switch (eftUser)
        {
            case TgtUser.Enemy:
                // Enemy swaps sides: Player1 gives Player2, and any other card_player, including
                // Other, gives Player1. Both gives Other; My and unmatched values keep
                // card_player.
                return (card_player == Btl2Player.Player1) ? Btl2Player.Player2 : Btl2Player.Player1;
            case TgtUser.Both:
                return Btl2Player.Other;
        }
        return card_player;
    }

    // 条件を数えるラリーのプレイヤーか
    public bool SkillPlayUserCheckTrg(Btl2Player card_player, Btl2Player rally_player)
    {
        switch (trgUser)
        {
            case TgtUser.My:
                return card_player == rally_player;
            case TgtUser.Enemy:
                return card_player != rally_player;
        }
        // Both, and any value outside the enum, counts rallies from either player.
        return true;
    }

    // カードが特殊条件(trgExtra)に合っているか
    public bool SkillPlayCardCheck(Card cd)
    {
        switch (trgExtra)
        {
            case TgtExtra.Attr:
                return (int)cd.Attr == trgExtraParam;
            case TgtExtra.Type:
                return (int)cd.Ctype == trgExtraParam;
            case TgtExtra.Cost:
                return cd.Cost == trgExtraParam;
            case TgtExtra.Programs:
                return cd.PgTextId == trgExtraParam;
            case TgtExtra.CardTotalScore:
                // Card score is an at-least check, unlike the equality checks above: param 800
                // accepts scores of 800 and up. Chain, RoundSub, Burst and None all pass here;
                // RoundSub and Burst are judged by the two methods below.
                return cd.Score >= trgExtraParam;
        }
        return true;
    }

    // 相手との点数差がtrgExtraParam以上負けていれば有効
    public bool SkillPlayCardChecRoundSub(int own_score, int rival_score)
    {
        // The difference is rival minus own, so being behind makes it positive: own 300, rival
        // 500, param 150 gives 200, which passes; a tie passes only when param is 0 or less.
        return (rival_score - own_score) >= trgExtraParam;
    }

    // 条件の対象者がバースト中なら有効
    public bool SkillPlayCardCheckBurstMode(bool own_burst, bool rival_burst)
    {
        switch (trgUser)
        {
            case TgtUser.My:
                return own_burst;
            case TgtUser.Enemy:
                return rival_burst;
        }
        // Both, or any other value, is satisfied when either side is bursting.
        return own_burst || rival_burst;
    }

    //----------------------------------------------------------------
    // フィールド効果の表示

    // 表示上の合算率(ボーナス値を持つフィールド効果のみ、ダウンはマスターでマイナス値)
    public int EftDispStateInfoParamRate()
    {
        switch (eftType)
        {
            case EftType.StateAttrBoost:
            case EftType.StateAttrDown:
            case EftType.StateTypeBoost:
            case EftType.StateTypeDown:
            case EftType.StateChainBoost:
            case EftType.StateChainDown:
                // StateAttrReverse, StateExtensionOfTime and every non-field type give 0.
                return 1;
        }
        return 0;
    }

    // ステートアイコン名(アップとダウンは同じ枠に合算する)
    public string StateIcon2Name()
    {
        switch (eftType)
        {
            case EftType.StateAttrDown:
                return StateIconName(EftType.StateAttrBoost);
            case EftType.StateTypeDown:
                return StateIconName(EftType.StateTypeBoost);
            case EftType.StateChainDown:
                return StateIconName(EftType.StateChainBoost);
        }
        return StateIconName(eftType);
    }

    // 合算値がマイナスならダウンのアイコン名
    public string StateIcon2NameParam(string icon_name, int total_param)
    {
        // Zero keeps the Boost icon; total -5 on StateIcon0018 (StateAttrBoost) gives
        // StateIcon0019. Names matching no Boost icon are returned as they are.
        if (total_param >= 0)
        {
            return icon_name;
        }
        if (icon_name == StateIconName(EftType.StateAttrBoost))
        {
            return StateIconName(EftType.StateAttrDown);
        }
        if (icon_name == StateIconName(EftType.StateTypeBoost))
        {
            return StateIconName(EftType.StateTypeDown);
        }
        if (icon_name == StateIconName(EftType.StateChainBoost))
        {
            return StateIconName(EftType.StateChainDown);
        }
        return icon_name;
    }

    static string StateIconName(EftType eft_type)
    {
        // The enum value is padded to four digits: StateChainBoost (22) gives StateIcon0022.
        return STATE_ICON_NAME + string.Format("{0:0000}", (int)eft_type);
    }

    //----------------------------------------------------------------
    // テキスト

    // スキル説明文
    public string SkillText()
    {
        string text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 1);
        return SkillTextReplace(text, eftParam, trgExtra, trgExtraParam);
    }

    // 効果の文字列(発動時の表示)
    public string EftTypeText()
    {
        return SkillEftTypeText((int)eftType, eftParam, trgExtra, trgExtraParam);
    }

    public static string SkillEftTypeText(int eft_type, int eft_param, TgtExtra tgt_extra, int trg_extra_param)
    {
        // The text id is the base plus the raw type value, so 18 gives 51100018; column 1 of that
        // row is used.
        string text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(EFT_TYPE_TEXT_ID + eft_type, 1);
        return SkillTextReplace(text, eft_param, tgt_extra, trg_extra_param);
    }

    // 説明文の@eftParam@、@trgExtraParam@を置き換える
    public static string SkillTextReplace(string text, int eft_param, TgtExtra tgt_extra, int trg_extra_param)
    {
        // Every occurrence of each placeholder is replaced; text without them is returned
        // unchanged.
        text = text.Replace("@eftParam@", eft_param.ToString());
        text = text.Replace("@trgExtraParam@", TgtExtraText(tgt_extra, trg_extra_param));
        return text;
    }

    static string TgtExtraText(TgtExtra tgt_extra, int trg_extra_param)
    {
        switch (tgt_extra)
        {
            case TgtExtra.Attr:
                return Card.GetAttrText(trg_extra_param, 1);
            case TgtExtra.Type:
                return Card.GetTypeText(trg_extra_param, 1);
            case TgtExtra.Programs:
                return SingletonMonoBehaviour<AllCsvList>.instance.GetText(trg_extra_param, 1);
        }
        // Cost, Chain, CardTotalScore, RoundSub and other kinds print the parameter as a plain
        // number.
        return trg_extra_param.ToString();
    }
}
