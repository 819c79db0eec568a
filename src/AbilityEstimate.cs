/*
 * Finds the ability generation-rate row for a set of material cards, or for an item, from rate
 * master rows keyed by rarity and a level-sum range. GenerateRate does the work, and Validity only
 * reports whether it finds a row.
 */
using System.Linq;
using System.Collections.Generic;
using Brinotor;

public class AbilityEstimate
{
    public static bool Validity(List<Brinotor.Card> card_list)
    {
        return (GenerateRate(card_list) != null);
    }

    public static m_AbilityGeneRate GenerateRate(List<Brinotor.Card> card_list)
    {
        int mate_num = card_list.Count;

        if (mate_num == 0) return null;

        Brinotor.Card set_card = card_list[0];

        // 先頭カードがレアリティNormalは結果なし
        if (set_card.Rare == Brinotor.CardBase.Rarity.Normal) return null;

        int level_sum = 0;

        // Lv加算
        foreach (var temp in card_list)
        {
            // Every card must share the first card's rarity; one mismatch gives no result at all,
            // even if the level sum would match a row.
            if (set_card.Rare != temp.Rare)
            {
                return null;
            }

            level_sum += temp.Level;
        }

        // レアリティとLv合計から発生率をルックアップ
        var temp_rate = GetGenerateRate((int)set_card.Rare, level_sum);

        if (temp_rate == null) return null;

        // When the rate already reaches 100, the last card may add nothing: e.g. levels 3, 4 and 5
        // sum to 12; if the sum 7 without the last card also rates 100 or more, the whole set is
        // rejected.
        if (temp_rate.rate1 >= 100 && mate_num > 1)
        {
            int loop_total = level_sum - card_list[mate_num - 1].Level;
            var temp_rate2 = GetGenerateRate((int)set_card.Rare, loop_total);

            if (temp_rate2 == null) return null;

            if(temp_rate2.rate1 >= 100)
            {
                return null;
            }
        }

        return temp_rate;
    }

    private static m_AbilityGeneRate GetGenerateRate(int rarerity, int total_level)
    {
        // Ranges are half-open: a row with lvSumFrom 10 and lvSumTo 20 matches sums 10 to 19, and
        // the first matching row wins.
        return KotodamaDataManager.getMst<m_AbilityGeneRate>().Where(p => p.rarity == rarerity && p.lvSumFrom <= total_level && total_level < p.lvSumTo).FirstOrDefault();
    }

    // アイテム効果発生率
    public static m_AbilityGeneRate GetGenerateRate2Item(m_Item mi)
    {
        // Only items of kind1 21 qualify; prm11 then picks the first rate row of that rarity,
        // ignoring level ranges.
        if (mi.kind1 != 21) return null;

        return KotodamaDataManager.getMst<m_AbilityGeneRate>().Where(p => p.rarity == mi.prm11).FirstOrDefault();
    }
}
