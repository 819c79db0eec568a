/*
 * Static helpers that turn an audition master record into the values the audition screens and
 * result handling need. These are the opposing NPC id, the linked user progress and prize rows,
 * and display texts built from text table ids with @param1@/@param2@ placeholders. They also give
 * per-rank target values, prize ids and clear checks. Most lookups are linear LINQ scans over
 * KotodamaDataManager master or user tables that keep the first match. The rank helpers all switch
 * on the same RankType/RankLevel pair, and QuestClearCheck tests the A, B and C challenge
 * conditions in that order to grade a finished play.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Brinotor;

public class AuditionCalc 
{
    // ----------------------------------------------------------------------------
    public static int mAuditionNpcId(m_Audition ma)
    {
        // Except for showCate 5, a user progress row carrying a nonzero npcId takes priority over
        // the NPC list master.
        if (ma.showCate != 5)
        {
            var ua = mAudition2uAudition(ma);
            if (ua != null && ua.npcId != 0)
            {
                return ua.npcId;
            }
        }

        int c_id = KotodamaCommon.NowCharaNo;
        int npc_list_no = ma.npcListNo;
        Debug.Log("c_id=" + c_id + "/npc_list_no=" + npc_list_no + "/count=" + KotodamaDataManager.getMst<m_NpcList>().Count);
        // The NPC list row must match the list number and the current character, and have a
        // nonzero useFirstTime; the first such row in table order is used.
        var mNpc = KotodamaDataManager.getMst<m_NpcList>().Where(p => p.no == npc_list_no && p.charaId == c_id && p.useFirstTime != 0).FirstOrDefault();
        if (mNpc != null)
        {
            return mNpc.npcId;
        }

        Debug.LogError("敵NPCIDが正しく取得されませんでした");
        // When nothing matched, an error is logged and the id of the first character master row is
        // returned, so this path expects that table to have at least one row.
        var tmp = KotodamaDataManager.getMst<m_Chara>().FirstOrDefault();
        return tmp.id;
    }

    /// <summary>
    /// Returns null when no master row has this id.
    /// </summary>
    public static m_Audition mAudition2Id(int id)
    {
        return KotodamaDataManager.getMst<m_Audition>().Where(p => p.id == id).FirstOrDefault();
    }
    public static m_Audition uAudition2mAudition(u_Audition ua)
    {
        if (ua == null) return null;
        // Null in gives null out; otherwise this is the first master row whose id equals the user
        // row's auditionId, or null.
        return KotodamaDataManager.getMst<m_Audition>().Where(p => p.id == ua.auditionId).FirstOrDefault();
    }
    public static u_Audition mAudition2uAudition(m_Audition ma)
    {
        if (ma == null) return null;
        // Null in gives null out, and null also comes back when the user has no progress row for
        // this audition yet.
        return KotodamaDataManager.getUser<u_Audition>().Where(p => p.auditionId == ma.id).FirstOrDefault();
    }
    public static m_AuditionPrize mAuditionPrize(m_Audition ma)
    {
        if (ma == null) return null;
        int chara_no = KotodamaDataManager.u_chara.charaId;
		// Prize rows with charaId 0 apply to every character; the first row matching either 0 or
		// the current character wins, so table order decides between a shared row and a
		// character-specific one.
		return KotodamaDataManager.getMst<m_AuditionPrize>().Where(p => p.auditionId == ma.id && (p.charaId==0 || p.charaId==chara_no)).FirstOrDefault();
    }
    // ----------------------------------------------------------------------------
    
    public static string JudgeKindText(m_Audition ma)
    {
        // The text id is the base plus judgeKind, so judgeKind 2 reads text 54003102; judgePrm is
        // then written into @param1@.
        string str = SingletonMonoBehaviour<AllCsvList>.instance.GetText(54003100 + ma.judgeKind, 1);
        return str.Replace("@param1@", ma.judgePrm.ToString());
    }
    public static int DifficultyTextId(m_Audition ma)
    {
        // The difficulty value is added to the base, so difficulty 3 gives text id 50000043.
        return 50000040 + ma.difficulty;
    }
    public static string DifficultyText(m_Audition ma)
    {
        int text_id = AuditionCalc.DifficultyTextId(ma);
        return SingletonMonoBehaviour<AllCsvList>.instance.GetText(text_id, 1);
    }

    public static string GetChallengeText(AuditionRankComponent.RankType r_type, AuditionRankComponent.RankLevel r_level, m_Audition ma)
    {
        int text_id = 0;
        int param1 = 0;
        int param2 = 0;
        string str_param1 = string.Empty;
        string str_param2 = string.Empty;

        // Score and Chain use one fixed text each and take the threshold from GetChallengeParam;
        // param2 stays 0, so any @param2@ in those texts becomes "0".
        if (r_type == AuditionRankComponent.RankType.Score)
        {
            param1 = GetChallengeParam(r_type, r_level, ma);
            text_id = 54004150;
            str_param1 = param1.ToString();
            str_param2 = param2.ToString();
        }
        else if (r_type == AuditionRankComponent.RankType.Chain)
        {
            param1 = GetChallengeParam(r_type, r_level, ma);
            text_id = 54004151;
            str_param1 = param1.ToString();
            str_param2 = param2.ToString();
        }
        else if (r_type == AuditionRankComponent.RankType.Quest)
        {
            // Quest reads the kind and both parameters of the requested level's challenge;
            // RankLevel.None leaves kind 0, which selects text 54004200 with both params "0".
            int kind = 0;
            switch (r_level)
            {
                case AuditionRankComponent.RankLevel.C:
                    kind = ma.challCKind;
                    param1 = ma.challCPrm1;
                    param2 = ma.challCPrm2;
                    break;
                case AuditionRankComponent.RankLevel.B:
                    kind = ma.challBKind;
                    param1 = ma.challBPrm1;
                    param2 = ma.challBPrm2;
                    break;
                case AuditionRankComponent.RankLevel.A:
                    kind = ma.challAKind;
                    param1 = ma.challAPrm1;
                    param2 = ma.challAPrm2;
                    break;
                case AuditionRankComponent.RankLevel.S:
                    kind = ma.challSKind;
                    param1 = ma.challSPrm1;
                    param2 = ma.challSPrm2;
                    break;
            }
            // The kind offsets the text id, and kinds 1 and 2 render param1 as a name rather than
            // a number; for example kind 2 selects text 54004202 and passes param1 through
            // Card.GetTypeText.
            text_id = 54004200 + kind;
            if (kind == 1)
            {
                str_param1 = Card.GetAttrText((CardBase.Attribute)param1, 1);
            }
            else if (kind == 2)
            {
                str_param1 = Card.GetTypeText(param1, 1);
            }
            else
            {
                str_param1 = param1.ToString();
            }
            str_param2 = param2.ToString();
        }

        // With RankType.None, text_id is still 0 here and both placeholders are replaced with
        // empty strings.
        string str = SingletonMonoBehaviour<AllCsvList>.instance.GetText(text_id, 1);
        str = str.Replace("@param1@", str_param1);
        return str.Replace("@param2@", str_param2);
    }
    public static int GetPrizeId(AuditionRankComponent.RankType r_type, AuditionRankComponent.RankLevel r_level, m_Audition ma)
    {
        int prize_id = 0;
        // m_ap is null when ma is null or no prize row matches the current character, and every
        // switch case below reads from it, so callers need such a row to exist.
        var m_ap = mAuditionPrize(ma);

        if (r_type == AuditionRankComponent.RankType.Score)
        {
            switch (r_level)
            {
                case AuditionRankComponent.RankLevel.C:
                    prize_id = m_ap.scorePrizeC;
                    break;
                case AuditionRankComponent.RankLevel.B:
                    prize_id = m_ap.scorePrizeB;
                    break;
                case AuditionRankComponent.RankLevel.A:
                    prize_id = m_ap.scorePrizeA;
                    break;
                case AuditionRankComponent.RankLevel.S:
                    prize_id = m_ap.scorePrizeS;
                    break;
            }
        }
        else if (r_type == AuditionRankComponent.RankType.Chain)
        {
            switch (r_level)
            {
                case AuditionRankComponent.RankLevel.C:
                    prize_id = m_ap.chainPrizeC;
                    break;
                case AuditionRankComponent.RankLevel.B:
                    prize_id = m_ap.chainPrizeB;
                    break;
                case AuditionRankComponent.RankLevel.A:
                    prize_id = m_ap.chainPrizeA;
                    break;
                case AuditionRankComponent.RankLevel.S:
                    prize_id = m_ap.chainPrizeS;
                    break;
            }
        }
        else if (r_type == AuditionRankComponent.RankType.Quest)
        {
            switch (r_level)
            {
                case AuditionRankComponent.RankLevel.C:
                    prize_id = m_ap.challPrizeC;
                    break;
                case AuditionRankComponent.RankLevel.B:
                    prize_id = m_ap.challPrizeB;
                    break;
                case AuditionRankComponent.RankLevel.A:
                    prize_id = m_ap.challPrizeA;
                    break;
                case AuditionRankComponent.RankLevel.S:
                    prize_id = m_ap.challPrizeS;
                    break;
            }
        }

        // RankType.None or RankLevel.None leaves the result at 0.
        return prize_id;
    }
    public static int GetChallengeParam(AuditionRankComponent.RankType r_type, AuditionRankComponent.RankLevel r_level, m_Audition ma)
    {
        int param1 = 0;
        if (r_type == AuditionRankComponent.RankType.Score)
        {
            switch (r_level)
            {
                case AuditionRankComponent.RankLevel.C:
                    param1 = ma.scoreC;
                    break;
                case AuditionRankComponent.RankLevel.B:
                    param1 = ma.scoreB;
                    break;
                case AuditionRankComponent.RankLevel.A:
                    param1 = ma.scoreA;
                    break;
                case AuditionRankComponent.RankLevel.S:
                    param1 = ma.scoreS;
                    break;
            }
        }
        else if (r_type == AuditionRankComponent.RankType.Chain)
        {
            switch (r_level)
            {
                case AuditionRankComponent.RankLevel.C:
                    param1 = ma.chainC;
                    break;
                case AuditionRankComponent.RankLevel.B:
                    param1 = ma.chainB;
                    break;
                case AuditionRankComponent.RankLevel.A:
                    param1 = ma.chainA;
                    break;
                case AuditionRankComponent.RankLevel.S:
                    param1 = ma.chainS;
                    break;
            }
        }
        // Quest levels have no numeric threshold here and return 0, as does None; callers treat 0
        // as "show nothing".
        return param1;
    }

    public static bool IsClear(AuditionRankComponent.RankType r_type, AuditionRankComponent.RankLevel r_level, m_Audition ma)
    {
        var ua = mAudition2uAudition(ma);
        if (ua == null) return false;

        // Score and Chain levels C, B, A and S map to 10, 20, 30 and 40 and are compared with the
        // best rank stored for the user. For example, scoreMaxRank 25 clears C and B but not A.
        // RankLevel.None maps to 0, so any stored rank of 0 or more counts as cleared.
        if (r_type == AuditionRankComponent.RankType.Score)
        {
            int rank = 0;
            switch (r_level)
            {
                case AuditionRankComponent.RankLevel.C:
                    rank = 10;
                    break;
                case AuditionRankComponent.RankLevel.B:
                    rank = 20;
                    break;
                case AuditionRankComponent.RankLevel.A:
                    rank = 30;
                    break;
                case AuditionRankComponent.RankLevel.S:
                    rank = 40;
                    break;
            }

            if (ua.scoreMaxRank >= rank)
            {
                return true;
            }
        }
        else if (r_type == AuditionRankComponent.RankType.Chain)
        {
            int rank = 0;
            switch (r_level)
            {
                case AuditionRankComponent.RankLevel.C:
                    rank = 10;
                    break;
                case AuditionRankComponent.RankLevel.B:
                    rank = 20;
                    break;
                case AuditionRankComponent.RankLevel.A:
                    rank = 30;
                    break;
                case AuditionRankComponent.RankLevel.S:
                    rank = 40;
                    break;
            }

            if (ua.chainMaxRank >= rank)
            {
                return true;
            }
        }
        else
        {
            // Any other type, None included, is judged by the per-level cleared flags, where any
            // nonzero value means cleared.
            switch (r_level)
            {
                case AuditionRankComponent.RankLevel.C:
                    if (ua.challCCleared != 0)
                    {
                        return true;
                    }
                    break;
                case AuditionRankComponent.RankLevel.B:
                    if (ua.challBCleared != 0)
                    {
                        return true;
                    }
                    break;
                case AuditionRankComponent.RankLevel.A:
                    if (ua.challACleared != 0)
                    {
                        return true;
                    }
                    break;
                case AuditionRankComponent.RankLevel.S:
                    if (ua.challSCleared != 0)
                    {
                        return true;
                    }
                    break;
            }
        }

        return false;
    }

    public static CharaTypeParam AuditionTypeParam(m_Audition ma)
    {
        // The eight sign fields are passed positionally, so their order must match
        // CharaTypeParam's constructor parameters.
        return new CharaTypeParam(
            ma.happySign,
            ma.angrySign,
            ma.sorrySign,
            ma.funnySign,
            ma.loveSign,
            ma.hateSign,
            ma.desireSign,
            ma.braveSign);
    }

    public static HttpSendData_work_EndMiniGame.Result QuestClearCheck(m_Audition ma, List<Card> card_list, int finish_num, int judge_num, int one_play_max_score, int life_damage_total)
    {
        // The strictest grade is tried first: meeting A gives Perfect even if B and C also hold,
        // and a play meeting only the C condition gives Normal. If none holds the result is
        // Failure.
        if (IsQuestClearCheck(ma.challAKind, ma.challAPrm1, ma.challAPrm2, card_list, finish_num, judge_num, one_play_max_score, life_damage_total))
        {
            return HttpSendData_work_EndMiniGame.Result.Perfect;
        }
        if (IsQuestClearCheck(ma.challBKind, ma.challBPrm1, ma.challBPrm2, card_list, finish_num, judge_num, one_play_max_score, life_damage_total))
        {
            return HttpSendData_work_EndMiniGame.Result.Good;
        }
        if (IsQuestClearCheck(ma.challCKind, ma.challCPrm1, ma.challCPrm2, card_list, finish_num, judge_num, one_play_max_score, life_damage_total))
        {
            return HttpSendData_work_EndMiniGame.Result.Normal;
        }

        return HttpSendData_work_EndMiniGame.Result.Failure;
    }
    static bool IsQuestClearCheck(int kind, int prm1, int prm2, List<Card> card_list, int finish_num, int judge_num, int one_play_max_score, int life_damage_total)
    {
        // Kinds 1 and 2 count played cards whose attribute or type equals prm1 and need at least
        // prm2 of them. For example, prm1 3 and prm2 2 pass with two cards of attribute 3.
        if (kind == 1)
        {
            int cnt = card_list.Where(p => (int)p.Attr == prm1).ToList().Count;
            if (cnt >= prm2) return true;
        }
        else if (kind == 2)
        {
            int cnt = card_list.Where(p => (int)p.Ctype == prm1).ToList().Count;
            if (cnt >= prm2) return true;
        }
        else if (kind == 3)
        {
            // Kind 3 ignores both parameters; any finish count above zero passes.
            if (finish_num > 0) return true;
        }
        else if (kind == 4)
        {
            if (judge_num >= prm2) return true;
        }
        else if (kind == 5)
        {
            if (one_play_max_score >= prm2) return true;
        }
        else if (kind == 6)
        {
            // Kind 6 is an upper bound: total life damage must be at most prm2. Kind 0 and any
            // unlisted kind never pass.
            if (life_damage_total <= prm2) return true;
        }

        return false;
    }

    public static bool IsAuditionUserClear(m_Audition ma)
    {
        // A user row counts as cleared when its clearedTime is nonzero.
        return KotodamaDataManager.getUser<u_Audition>().Any(p => p.auditionId == ma.id && p.clearedTime != 0);
    }
}
