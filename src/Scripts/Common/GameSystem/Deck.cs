/*
 * Builds, validates and auto-fills a card deck that is held in a dictionary keyed by card id. A
 * deck is loaded from stored user or enemy rows, or from a master base deck, by finding each
 * listed id in a list of owned cards. Auto-fill strips FinishRare cards, places locked cards
 * first, then picks from a sorted pool until the deck reaches DECK_CARD_MAX. The nested
 * TypeCountDict sets per-attribute and per-type quotas that every auto pick reads and updates.
 * Re-sorting clones the cards, sorts the clones, then clears the deck and re-adds them.
 */
using System.Collections.Generic;
using UniLinq;
using Brinotor;
using UnityEngine;

public class Deck
{
    /// <summary>
    /// Deck number used to find stored deck rows; it is assigned by each loader before it reads
    /// rows.
    /// </summary>
    public int DeckNo;
    /// <summary>
    /// Card id to card; the key is what makes CardAdd refuse a second card with the same id.
    /// </summary>
    private Dictionary<int, Card> CardDict = new Dictionary<int, Card>();

    public Deck()
    {
        DeckNo = 0;
    }

    public static int DECK_CARD_MIN { get { return 15; } }
    /// <summary>
    /// Read from master data on each access, so every capacity check follows the currently loaded
    /// value.
    /// </summary>
    public static int DECK_CARD_MAX { get { return KotodamaDataManager.m_general.deckMaxNum; } }

    public int DeckCardNum { get { return CardDict.Count; } }
    public List<int> CardIds { get { return CardDict.Keys.ToList<int>(); } }
    public List<Card> CardList { get { return CardDict.Values.ToList<Card>(); } }
    /// <summary>
    /// Each copy is a new Card built only from the model character, card id and level, in the
    /// deck's current order.
    /// </summary>
    public List<Card> CardListClone()
    {
        List<Card> ret_list = new List<Card>();
        foreach (Card card in CardList)
        {
            Card tmp_c = new Card(card.ModelCharaNo, card.CardId,card.Level);
            ret_list.Add(tmp_c);
        }

        return ret_list;
    }
    /// <summary>
    /// Returns false and leaves the deck as it was when it is full or already holds this id; the
    /// loaders and auto-fill ignore the result.
    /// </summary>
    public bool CardAdd(Card cd)
    {
        if (DeckCardNum >= DECK_CARD_MAX) return false;
        if (CardDict.ContainsKey(cd.CardId)) return false;

        CardDict.Add(cd.CardId, cd);
        return true;
    }

    public bool CardSub(int card_id)
    {
        if (!CardDict.ContainsKey(card_id)) return false;

        CardDict.Remove(card_id);
        return true;
    }

    public void CardClear()
    {
        CardDict.Clear();
    }


    /// <summary>
    /// Fills the deck from the stored rows for this deck number, or from the seiyu's base deck when
    /// there are none.
    /// </summary>
    private void DeckSetting(List<Card> all_card, int deck_no, Seiyu seiyu, List<u_Deck> ud_list)
    {
        DeckNo = deck_no;
        // Five slots per character: deck 7 gives character (7+4)/5 = 2 and slot (6%5)+1 = 2; deck
        // 5 gives character 1, slot 5.
        int u_deck_chara = (DeckNo + 4) / 5;
        int u_deck_no = ((DeckNo - 1) % 5) + 1;

        // Cleared before loading so that nothing from the previous deck number is kept.
        CardClear();

        // Only rows with a positive serifId count; a deck whose rows are all zero falls back to
        // the base deck.
        if (ud_list.Any(p => p.charaId == u_deck_chara && p.no == u_deck_no && p.serifId > 0))
        {
            IEnumerable<u_Deck> ud_value = ud_list.Where(p => p.charaId == u_deck_chara && p.no == u_deck_no && p.serifId > 0);
            foreach (var ud in ud_value)
            {
                // A row is kept only if the card is in all_card; missing cards are logged and
                // skipped, so the deck can end up smaller than the stored row count.
                Card find_card = all_card.Where(p => p.CardId == ud.serifId).FirstOrDefault();
                if (find_card == null)
                {
                    Debug.LogError("ユーザーデッキの再構築に失敗しました。DeckNo=" + DeckNo + "(" + u_deck_chara + "/" + u_deck_no + ")/該当カードなし" +
                                   "・Card id=" + ud.serifId);
                    continue;
                }
                CardAdd(find_card);

            }
            Debug.Log("ユーザーデッキ構築しました。DeckNo=" + DeckNo + "(" + u_deck_chara + "/" + u_deck_no + ")");
        }
        else
        {
            SeiyuInitDeckSetting(all_card, seiyu);
            Debug.LogWarning("ユーザーデッキが存在せず初期情報で構築しました。DeckNo=" + DeckNo + "(" + u_deck_chara + "/" + u_deck_no + ")");
        }
    }

    public void UserDeckSetting(List<Card> all_card, int deck_no, Seiyu seiyu)
    {
        DeckSetting(all_card, deck_no, seiyu, KotodamaDataManager.getUser<u_Deck>());
    }

    /// <summary>
    /// Same flow as DeckSetting, but enemy rows are matched on no alone, with no character split
    /// and no serifId filter.
    /// </summary>
    public void EnemyDeckSetting(List<Card> all_card, int deck_no, Seiyu seiyu)
    {
        DeckNo = deck_no;
        List<u_Deck> ud_list = KotodamaDataManager.getEnemy<u_Deck>().Where(p => p.no == this.DeckNo).ToList();

        CardClear();

        if (ud_list.Count > 0)
        {
            foreach (var ud in ud_list)
            {
                Card find_card = all_card.Where(p => p.CardId == ud.serifId).FirstOrDefault();
                if (find_card == null)
                {
                    Debug.LogError("エネミーデッキの再構築に失敗しました。/該当カードなし" +
                                   "・Card id=" + ud.serifId);
                    continue;
                }
                CardAdd(find_card);

            }
            Debug.Log("エネミーデッキ構築しました。DeckNo=" + DeckNo);
        }
        else
        {
            SeiyuInitDeckSetting(all_card, seiyu);
            Debug.LogWarning("エネミーデッキが存在せず初期情報で構築しました。DeckNo=" + DeckNo);
        }
    }

    /// <summary>
    /// Loads the master deck whose id is the seiyu's BaseDeckId, falling back to the first master
    /// deck, and adds only the listed cards that are in all_card.
    /// </summary>
    public void SeiyuInitDeckSetting(List<Card> all_card, Seiyu seiyu)
    {

        m_Deck b_deck = KotodamaDataManager.getMst<m_Deck>().Where(p => p.id == seiyu.BaseDeckId).FirstOrDefault();


        string[] inf;
        if (b_deck == null)
        {
            Debug.LogError("致命的エラー・デッキIDが見つかりません！" + seiyu.BaseDeckId);
            b_deck = KotodamaDataManager.getMst<m_Deck>().FirstOrDefault();
            // serifDeck alternates id and level separated by ';', e.g. "101;3;205;1" gives ids 101
            // and 205; ";"[0] is the char ';'.
            inf = b_deck.serifDeck.Split(";"[0]);
        }else{
            inf = b_deck.serifDeck.Split(";"[0]);
        }

        // Runs once per complete id/level pair; a trailing unpaired value is never read.
        for (int i = 0; i < inf.Length / 2; i++)
        {
            if (inf.Length <= i * 2 + 1)
            {
                Debug.LogError("デッキ情報不整合,IdとLvの数が合いません");
                break;
            }
            // Only the id is used here, because the card object comes from all_card with its own
            // level; int.Parse throws on a non-numeric entry.
            int cd_id = int.Parse(inf[i * 2]);
            Card find_card = all_card.Where(p => p.CardId == cd_id).FirstOrDefault();
            if (find_card == null)
            {
                Debug.LogError("ユーザーデッキの初期化に失敗しました。　初期デッキのカードを未所持です。Card id=" + cd_id);
                continue;
            }
            CardAdd(find_card);
        }
    }

    /// <summary>
    /// Unlike SeiyuInitDeckSetting, makes new Card objects from the master list with the listed
    /// level, so ownership is not checked and the deck is not changed.
    /// </summary>
    public static List<Card> mDeckCardList(Seiyu seiyu, int m_deck_id)
    {
        List<Card> ret_card_list = new List<Card>();

        m_Deck b_deck = KotodamaDataManager.getMst<m_Deck>().Where(p => p.id == m_deck_id).FirstOrDefault();
        string[] inf;
        if (b_deck == null)
        {
            Debug.LogError("致命的エラー・デッキIDが見つかりません！" + m_deck_id);
            b_deck = KotodamaDataManager.getMst<m_Deck>().FirstOrDefault();
            inf = b_deck.serifDeck.Split(";"[0]);
        }
        else
        {
            inf = b_deck.serifDeck.Split(";"[0]);
        }

        for (int i = 0; i < inf.Length / 2; i++)
        {
            if (inf.Length <= i * 2 + 1)
            {
                Debug.LogError("デッキ情報不整合,IdとLvの数が合いません");
                break;
            }
            int cd_id = int.Parse(inf[i * 2]);
            // The odd entry of each pair is parsed as the card level.
            Card b_card = new Card(seiyu.ModelCharaId, cd_id,int.Parse(inf[i * 2 + 1]));

            ret_card_list.Add(b_card);
        }

        return ret_card_list;
    }

    /// <summary>
    /// Auto-builds a deck: locked cards first, then quota-driven picks within the cost band, then a
    /// second pass without the band if still short, then the display sort.
    /// </summary>
    public void AutoSettingTypePG(List<Card> all_card, List<int> lock_card_ids,
        DeckDirection deck_direction, CharaType type1, CharaType type2, CharaType type3 , int min_cost, int max_cost ,int pgtext_id)
    {
        //レアで確保しているカードの処理
        all_card = all_card.Where(p => p.Rare != CardBase.Rarity.FinishRare).ToList();
        // Runs after the filtered ToList, so the Remove calls below change only this local copy
        // and not the caller's list.
        CardClear();
        // Locked ids not found in the filtered pool, including FinishRare cards, are logged and
        // left out.
        foreach (var c_id in lock_card_ids)
        {
            Card find_card = all_card.Where(p => p.CardId == c_id).FirstOrDefault();
            if (find_card != null)
            {
                CardAdd(find_card);
                // Taken out of the pool so the fill steps cannot pick it a second time.
                all_card.Remove(find_card);
            }
            else
            {
                Debug.LogError("デッキのリストにないカードが保護されています。card_id=" + c_id);
            }
        }

        //属性/タイプ/コストで自動設定
        AutoSettingType3(all_card, deck_direction, type1,type2, type3, min_cost, max_cost ,pgtext_id);
      
        // The second pass only runs when the first one left slots empty.
        if(DeckCardNum != DECK_CARD_MAX)
        {
            // CardList is a fresh list, so removing from all_card while looping over it is
            // allowed.
            foreach (var cd in CardList)
            {
                if (all_card.Contains(cd))
                {
                    all_card.Remove(cd);
                }
            }

            // Costs 0/0 send AutoSettingType3 to the no-band branch, with quotas rebuilt from the
            // smaller pool and the current deck.
            AutoSettingType3(all_card, deck_direction, type1, type2, type3, 0, 0 , pgtext_id);      // 再実行（なぜか足りないときがある）
        }

        // Puts the result in display order: attribute, then cost, rarity and power descending.
        AutoMakeSortDeck();
    }

    /// <summary>
    /// Chooses the strategy from direction and cost band; DeckDirection.None matches no branch and
    /// adds nothing.
    /// </summary>
    public void AutoSettingType3(List<Card> all_card, DeckDirection deck_direction, CharaType type1, CharaType type2 ,CharaType type3 ,int min_cost, int max_cost, int pgtext_id)
    {
        all_card = all_card.Where(p => p.Rare != CardBase.Rarity.FinishRare).ToList();

        // Balance with a PG text and no band takes its band from the pool, so it goes to the
        // cost-tier path instead of the no-band path.
        if(deck_direction == DeckDirection.Balance 
           && min_cost == 0 && max_cost == 0 && pgtext_id != 0 && all_card.Count > 0)
        {
            Debug.Log("deck_direction == DeckDirection.Balance " +
                      "&& min_cost == 0 && max_cost == 0 && pgtext_id != 0");
            // Lowest and highest pool cost, e.g. costs 2..8 give min 2 and max 8.
            min_cost = all_card.OrderBy(p => p.Cost).FirstOrDefault().Cost;
            max_cost = all_card.OrderByDescending(p => p.Cost).FirstOrDefault().Cost;
        }

        // No band: a single TypeCountDict over the whole pool drives one fill.
        if (min_cost == 0 && max_cost == 0)
        {
            TypeCountDict tcd = new TypeCountDict(all_card ,type1, type2, type3, this);

            if (deck_direction == DeckDirection.Score)
            {
                AutoSettingScoreType3(all_card, tcd, pgtext_id);
            }
            if (deck_direction == DeckDirection.Balance)
            {
                AutoSettingBalanceType3(all_card, tcd, pgtext_id);
            }
        }
        else
        {
            List<List<Card>> cost_list = new List<List<Card>>();
            // Only a maximum given: the band becomes that one cost.
            if(min_cost == 0) {
                min_cost = max_cost;
            }
            // Tier 0 is every card inside the band.
            List<Card> costPut = all_card.Where(p => p.Cost >= min_cost  && p.Cost <= max_cost).ToList();
            cost_list.Add(costPut);
            // Tiers 1..9 widen outward by one cost each: with band 4..5, tier 1 is cost 3 or 6 and
            // tier 2 is cost 2 or 7; empty tiers are skipped.
            for (int i = 1; i < 10; i++)
            {
                var tmpCostPut = all_card.Where(p => p.Cost == min_cost - i || p.Cost == max_cost + i).ToList();
                if (tmpCostPut.Count > 0)
                {
                    cost_list.Add(tmpCostPut);
                }
            }


            // Tiers are tried nearest first and stop at the first one that fills the deck; each
            // gets its own quotas built from that tier and the current deck.
            if (deck_direction == DeckDirection.Score)
            {
                foreach (var c_list in cost_list)
                {
                    TypeCountDict tcd = new TypeCountDict(c_list,type1, type2,type3, this);
                    if (AutoSettingScoreType3(c_list, tcd, pgtext_id))
                    {
                        break;
                    }
                }
            }
            if (deck_direction == DeckDirection.Balance)
            {
                foreach (var c_list in cost_list)
                {
                    TypeCountDict tcd = new TypeCountDict(c_list, type1, type2, type3, this);
                    // For an outer tier every card lies outside min..max, so only the first fill
                    // loop of the method below can place its cards.
                    if (AutoSettingBalanceType3CostSet(c_list, tcd, min_cost, max_cost, pgtext_id))
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the deck from the strongest cards first and returns true only when it is full, false
    /// once the pool runs out.
    /// </summary>
    private bool AutoSettingScoreType3(List<Card> all_card, TypeCountDict tcd, int pgtext_id)
    {
        Debug.Log("AutoSettingScoreType3");
        // Sorted by power descending then by character, so "first match" in the picker means the
        // strongest match.
        CardSortFilterSetting cs = new CardSortFilterSetting(false);
        cs.AddSortMode(CardSortFilterSetting.SortMode.Power, CardSortFilterSetting.SortOrder.Desc);
        cs.AddSortModeChara();

        List<Card> all_card_sort = cs.GetCardList2(CardSortFilterSetting.FilterMode.Terminate, all_card);
        cs.ListClear();

        // Each call removes at least one card (dropped by attribute or picked, with fallback to
        // index 0 on), so the loop always ends.
        do
        {
            if (all_card_sort.Count == 0)
            {
                return false;
            }
            AutoSettingScoreType3_ATTR(ref all_card_sort, tcd, true, pgtext_id);
        }while(DeckCardNum != DECK_CARD_MAX);
        return true;
    }

    /// <summary>
    /// Balanced fill: up to three cost-7+ and three cost-3-or-less cards counting those already
    /// placed, middle costs for the rest, then leftovers.
    /// </summary>
    private bool AutoSettingBalanceType3(List<Card> all_card, TypeCountDict tcd, int pgtext_id)
    {
        //評価値をコストで割った値でもソートしソートする
        Debug.Log("AutoSettingBalance");
        CardSortFilterSetting cs = new CardSortFilterSetting(false);
        cs.AddSortMode(CardSortFilterSetting.SortMode.ScoreCost, CardSortFilterSetting.SortOrder.Desc);
        cs.AddSortModeChara();

        List<Card> all_card_sort = cs.GetCardList2(CardSortFilterSetting.FilterMode.Terminate, all_card);
        cs.ListClear();

        // Split of the value-per-cost-sorted pool; each part keeps the sorted order.
        List<Card> cost_high_list = new List<Card>();
        List<Card> cost_low_list = new List<Card>();
        List<Card> cost_ex_list = new List<Card>();


        foreach (Card cd in all_card_sort)
        {
            // Cost 7 and up is high, 3 and down is low, 4 to 6 is middle; e.g. with one cost-8
            // card already in the deck the high loop runs twice.
            if (cd.Cost >= 7) cost_high_list.Add(cd);
            else if (cd.Cost <= 3) cost_low_list.Add(cd);
            else cost_ex_list.Add(cd);
        }

        //High&Exの実行
        for (int i = 3 - CardList.Where(p => p.Cost >= 7).Count(); i > 0; i--)
        {
            if (cost_high_list.Count == 0) break;
            AutoSettingScoreType3_ATTR(ref cost_high_list, tcd, false, pgtext_id);
        }
        // With fallback off, a call adds nothing when no target-type card is left, but it still
        // uses up one of the loop's turns.
        for (int i = 3 - CardList.Where(p => p.Cost <= 3).Count(); i > 0; i--)
        {
            if (cost_low_list.Count == 0) break;
            AutoSettingScoreType3_ATTR(ref cost_low_list, tcd, false, pgtext_id);

        }
        // E.g. with a maximum of 20 and 6 cards placed, up to 14 turns go to middle costs; the
        // do-while makes at least one try.
        int ex_num = (DECK_CARD_MAX - DeckCardNum);
        do
        {
            if (cost_ex_list.Count == 0) break;
            AutoSettingScoreType3_ATTR(ref cost_ex_list, tcd, false, pgtext_id);
            ex_num--;
        } while (ex_num > 0);


        // High and low leftovers are merged and the fallback is turned on, so any card can fill
        // the remaining slots.
        if (DeckCardNum != DECK_CARD_MAX)
        {
            cost_high_list.AddRange(cost_low_list);
            //当然なのだが,ハイリストとローリストに枚数配分していない
            //オートセッティングを呼んだときに３枚になるはずがない
            //よってこの段階ではまだ3枚にはならない
            do
            {
                if (cost_high_list.Count == 0)
                {
                    return false;
                }
                AutoSettingScoreType3_ATTR(ref cost_high_list, tcd, true, pgtext_id);

            } while (DeckCardNum != DECK_CARD_MAX);
        }

        return true;
    }

    /// <summary>
    /// Spreads picks evenly over each cost in the band after a first pass over the whole band, then
    /// fills any gap with fallback on.
    /// </summary>
    private bool AutoSettingBalanceType3CostSet(List<Card> all_card, TypeCountDict tcd, int min_cost ,int max_cost ,int pgtext_id)
    {
        Debug.Log("AutoSettingBalanceType3CostSet:cost=" + min_cost + "～" + max_cost);


        if (min_cost == 0) {
            min_cost = max_cost;
        }

        // Number of cost steps minus one: band 3..5 gives 2, meaning three distinct costs.
        int cost_num = max_cost - min_cost;



        // Per-cost share of the empty slots, rounded down: 12 empty slots over costs 3..5 gives
        // 12/3 = 4 picks per cost.
        int drop_cost_num = ((DECK_CARD_MAX - DeckCardNum) / (cost_num + 1));
        Debug.Log("drop_cost_num=" + drop_cost_num);

        CardSortFilterSetting cs = new CardSortFilterSetting(false);
        cs.AddSortMode(CardSortFilterSetting.SortMode.ScoreCost, CardSortFilterSetting.SortOrder.Desc);
        cs.AddSortModeChara();

        List<Card> all_card_sort = cs.GetCardList2(CardSortFilterSetting.FilterMode.Terminate, all_card);
        cs.ListClear();

        // One turn per empty slot over the whole sorted band; this can fill the deck before the
        // per-cost loops run.
        int ex_num = (DECK_CARD_MAX - DeckCardNum);
        do
        {
            if (all_card_sort.Count == 0) break;
            if (DeckCardNum == DECK_CARD_MAX) break;
            AutoSettingScoreType3_ATTR(ref all_card_sort, tcd, false, pgtext_id);
            ex_num--;
        } while (ex_num > 0);

        // One bucket per cost in the band, built from what the first pass left; the keys are
        // distinct, so Add cannot collide.
        Dictionary<int, List<Card>> cost_card_dic = new Dictionary<int, List<Card>>();

        
        for (int tgt_cost = min_cost; tgt_cost <= max_cost; tgt_cost++)
        {
            List<Card> cost_card_list = all_card_sort.Where(p => p.Cost == tgt_cost).ToList();
            cost_card_dic.Add(tgt_cost, cost_card_list);
        }

        // Costs are served from lowest to highest, each taking up to its share.
        for (int i = min_cost; i <= max_cost; i++)
        {
            List<Card> cost_card_list = cost_card_dic[i];

            int cr_drop_num = drop_cost_num;
            do
            {
                if (cost_card_list.Count == 0) break;
                if (DeckCardNum == DECK_CARD_MAX) break;
                AutoSettingScoreType3_ATTR(ref cost_card_list, tcd, false, pgtext_id);
                cr_drop_num--;

            } while (cr_drop_num > 0);
        }

        // Buckets still hold every card that was not picked, so joining them gives the full
        // remaining pool.
        if (DeckCardNum != DECK_CARD_MAX)
        {
            Debug.Log("DeckCardNum != Deck.DECK_CARD_MAX");
            //ここまで来ているのならば、ドロップディクショナリには
            //ドロップしたすべてのList<Card>が入っている。よって結合
            List<Card> ret_cost_card_list = new List<Card>();
            for (int i = min_cost; i <= max_cost; i++)
            {
                ret_cost_card_list.AddRange(cost_card_dic[i]);
            }

            do
            {
                if (ret_cost_card_list.Count == 0)
                {
                    return false;
                }
                AutoSettingScoreType3_ATTR(ref ret_cost_card_list, tcd, true, pgtext_id);

            } while (DeckCardNum != DECK_CARD_MAX);
        }

        return true;
    }


        /// <summary>
        /// Picks at most one card from attr_list, after removing cards of full attributes, and
        /// returns true when it made a pick.
        /// </summary>
        private bool AutoSettingScoreType3_ATTR(ref List<Card> attr_list, TypeCountDict tcd, bool type_none_return_zero_index, int pgtext_id)
    {
        if (attr_list.Count > 0)
        {
            //属性トークン処理
            DropCardList(ref attr_list, CardBase.Attribute.Red, tcd);
            DropCardList(ref attr_list, CardBase.Attribute.Green, tcd);
            DropCardList(ref attr_list, CardBase.Attribute.Blue, tcd);
            // With no open type quota and no PG text, the index-0 fallback is forced on so picking
            // can go on.
            if(tcd.GetTargetTypeList().Count == 0 && pgtext_id == 0)
            {
                type_none_return_zero_index = true;
            }

            // PG order: a PG-text card of an open type, else any card of an open type, else the
            // first PG-text card.
            if (pgtext_id != 0)
            {
                List<Card>  pg_card_list = attr_list.Where(p => p.PgTextId == pgtext_id).ToList();
                if(pg_card_list.Count > 0)
                {
                    foreach (var type in tcd.GetTargetTypeList())
                    {
                        if(type != CharaType.None)
                        {
                            foreach (var cd in pg_card_list)
                            {
                                if (cd.Ctype == type)
                                {
                                    AutoSetCardAdd(ref attr_list, cd, tcd);
                                    return true;
                                }
                            }
                        }
                    }
                    // Reached when no PG-text card has an open type; searches the whole list
                    // instead.
                    foreach (var type in tcd.GetTargetTypeList())
                    {
                        if(type != CharaType.None)
                        {
                            foreach (var cd in attr_list)
                            {
                                if (cd.Ctype == type)
                                {
                                    AutoSetCardAdd(ref attr_list, cd, tcd);
                                    return true;
                                }
                            }
                        }
                    }
                    // Only PG-text cards are left that fit no open type; the best-sorted one is
                    // taken anyway.
                    AutoSetCardAdd(ref attr_list, pg_card_list[0], tcd);
                    return true;
                }
            }

            // Types are tried in the order TypeCountDict enumerates them, and the first listed
            // card of that type wins.
            foreach (var type in tcd.GetTargetTypeList())
            {
                if(type != CharaType.None)
                {
                    foreach (var cd in attr_list)
                    {
                        if (cd.Ctype == type)
                        {
                            AutoSetCardAdd(ref attr_list, cd, tcd);
                            return true;
                        }
                    }
                }

            }

            // Only with fallback on does an off-type card get taken; otherwise the call adds
            // nothing and returns false.
            if (attr_list.Count > 0)
            {
                if (type_none_return_zero_index)
                {
                    AutoSetCardAdd(ref attr_list, attr_list[0], tcd);
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Removes every card of an attribute whose quota is full; since the list belongs to the
    /// caller, later calls never see them.
    /// </summary>
    private void DropCardList(ref List<Card> attr_list, CardBase.Attribute attr, TypeCountDict tcd)
    {
        if (tcd.IsAttrLimit(attr))
        {
            Debug.Log("tcd.IsAttrLimit=" + attr);

            List<Card> drop_list = attr_list.Where(p => p.Attr == attr).ToList();
            foreach (var cd in drop_list)
            {
                attr_list.Remove(cd);
            }
        }
    }
    /// <summary>
    /// Removes the card from the pool and counts its type and attribute whether or not CardAdd
    /// accepted it.
    /// </summary>
    private void AutoSetCardAdd(ref List<Card> attr_list, Card cd, TypeCountDict tcd)
    {
        CardAdd(cd);
        attr_list.Remove(cd);
        tcd.SetTargetType(cd.Ctype);
        tcd.SetTargetAttr(cd.Attr);
    }

    /////////////
    //User

    public bool UserDeckCheck()
    {
        Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
        // Same character/slot split as DeckSetting, so this checks the stored rows DeckSetting
        // would load for this DeckNo.
        int u_deck_chara = (DeckNo + 4) / 5;
        int u_deck_no = ((DeckNo - 1) % 5) + 1;
        if (KotodamaDataManager.getUser<u_Deck>().Any(p => p.charaId == u_deck_chara && p.no == u_deck_no && p.serifId > 0))
        {
            IEnumerable<u_Deck> ud_value = KotodamaDataManager.getUser<u_Deck>().Where(p => p.charaId == u_deck_chara && p.no == u_deck_no && p.serifId > 0);
            int i = 0;
            // Stored rows are compared with CardIds by position, so the same cards in another
            // order count as a change.
            foreach (var ud in ud_value)
            {
                // The deck has fewer cards than there are stored rows; only as many positions as
                // there are rows are compared.
                if (CardIds.Count <= i)
                {
                    Debug.LogWarning("UserDeckCheck:ユーザーデッキ更新がありました。枚数が違いますDeckNo=" + DeckNo + "(" + u_deck_chara + "/" + u_deck_no + ")");
                    return false;
                }
                if(ud.serifId != CardIds[i])
                {
                    Debug.LogWarning("UserDeckCheck:ユーザーデッキ更新がありました。カードが違いますDeckNo=" + DeckNo + "(" + u_deck_chara + "/" + u_deck_no + ")");
                    return false;
                }
                i++;
            }
            return true;
        }else{
            Debug.LogWarning("UserDeckCheck:ユーザーデッキがそもそもありませんでした。DeckNo=" + DeckNo + "(" + u_deck_chara + "/" + u_deck_no + ")");
            return false;
        }
    }

    /// <summary>
    /// Read by AutoSettingType3; None matches neither strategy branch.
    /// </summary>
    public enum DeckDirection
    {
        None,
        Score,
        Balance
    }

    /// <summary>
    /// Orders the deck by the chosen key, then cost and rarity descending, then attribute
    /// ascending.
    /// </summary>
    public void SortDeck(CardSortFilterSetting.SortMode s_mode, CardSortFilterSetting.SortOrder s_order)
    {
        Debug.Log("SortDeck");

        CardSortFilterSetting cs = new CardSortFilterSetting(false);
        cs.AddSortMode(s_mode, s_order);
        cs.AddSortMode(CardSortFilterSetting.SortMode.Cost, CardSortFilterSetting.SortOrder.Desc);
        cs.AddSortMode(CardSortFilterSetting.SortMode.Rarity, CardSortFilterSetting.SortOrder.Desc);
        cs.AddSortMode(CardSortFilterSetting.SortMode.Attr, CardSortFilterSetting.SortOrder.Asc);

        // Clones are sorted and re-added, so after this the deck holds new Card objects, not the
        // ones that were passed in.
        List<Card> tmp_card = this.CardListClone();

        List<Card> sort_card = cs.GetCardList2(CardSortFilterSetting.FilterMode.Terminate, tmp_card);

        // Clearing and refilling in sorted order is how the new order reaches CardList and
        // CardIds.
        this.CardClear();
        foreach(Card d in sort_card)
        {
            this.CardAdd(d);
        }

    }

    /// <summary>
    /// Fixed order used after auto-build: attribute ascending, then cost, rarity and power
    /// descending.
    /// </summary>
    public void AutoMakeSortDeck()
    {
        Debug.Log("AutoMakeSortDeck");

        CardSortFilterSetting cs = new CardSortFilterSetting(false);
        cs.AddSortMode(CardSortFilterSetting.SortMode.Attr, CardSortFilterSetting.SortOrder.Asc);
        cs.AddSortMode(CardSortFilterSetting.SortMode.Cost, CardSortFilterSetting.SortOrder.Desc);
        cs.AddSortMode(CardSortFilterSetting.SortMode.Rarity, CardSortFilterSetting.SortOrder.Desc);
        cs.AddSortMode(CardSortFilterSetting.SortMode.Power, CardSortFilterSetting.SortOrder.Desc);
        List<Card> tmp_card = this.CardListClone();
        List<Card> sort_card = cs.GetCardList2(CardSortFilterSetting.FilterMode.Terminate, tmp_card);

        this.CardClear();
        foreach (Card d in sort_card)
        {
            this.CardAdd(d);
        }
    }

    /// <summary>
    /// Quotas for one fill pass: how many more cards of each attribute and of each chosen type may
    /// be picked, capped by what the pool holds.
    /// </summary>
    private class TypeCountDict
    {
        private Dictionary<CharaType , NumCounter > typeDict;
        private Dictionary<CardBase.Attribute, NumCounter> attrDict;

        /// <summary>
        /// The pool and the current deck decide the quotas; a new instance is made for each pool or
        /// tier.
        /// </summary>
        public TypeCountDict(List<Card> all_card, CharaType type1, CharaType type2 , CharaType type3 , Deck now_deck)
        {
            typeDict = new Dictionary<CharaType, NumCounter>();
            attrDict = new Dictionary<CardBase.Attribute, NumCounter>();

            Dictionary<CardBase.Attribute, int> all_attr_num = new Dictionary<CardBase.Attribute,int>();

            all_attr_num.Add(CardBase.Attribute.Red, all_card.Where(p => p.Attr == CardBase.Attribute.Red).ToList().Count());
            all_attr_num.Add(CardBase.Attribute.Green, all_card.Where(p => p.Attr == CardBase.Attribute.Green).ToList().Count());
            all_attr_num.Add(CardBase.Attribute.Blue, all_card.Where(p => p.Attr == CardBase.Attribute.Blue).ToList().Count());

            // Attributes are handled from fewest pool cards to most; Red, Green and Blue are all
            // entered, so other attributes are never limited.
            List<CardBase.Attribute> attr_list = all_attr_num.OrderBy(p => p.Value).Select(p => p.Key).ToList();

            int max_allowance = Deck.DECK_CARD_MAX;
            int attr_list_num = attr_list.Count;
            // Even share rounded up: a maximum of 20 over 3 attributes gives (20+2)/3 = 7.
            int max_choice_attr = (max_allowance + (attr_list_num - 1)) / attr_list_num;
            Debug.Log("attr_list_num=" + attr_list_num);

            foreach (var attr in attr_list)
            {
                // 最大割り当て量を計算

                int max_choice = (max_choice_attr - now_deck.CardList.Where(p => p.Attr == attr).ToList().Count());
                // Share minus cards of that attribute already in the deck, floored at zero, e.g. 7
                // - 3 = 4.
                if (max_choice < 0) { max_choice = 0; }

                Debug.Log("max_choice=" + max_choice);
                //再計算
                if (!attrDict.ContainsKey(attr)){
                    int all_attr_type_num = all_attr_num[attr];
                    NumCounter nc = new NumCounter(all_attr_type_num);
                    attrDict.Add(attr, nc);
                }

                // The quota is capped at the pool count for that attribute; an attribute with a
                // zero quota is at its limit from the start.
                int add_num = attrDict[attr].MaxAdd(max_choice);
                max_allowance = max_allowance - add_num;
                attr_list_num -= 1;

                Debug.Log("TypeCountDict:attr=" +attr + "/add=" + add_num + "/残り="+ max_allowance);
            }



            //ここタイプなんだすけど　一応attrで必要な計算は終えてあるはずだけど
            //----
            List<CharaType> char_type_list = new List<CharaType>();
            // Unset types are skipped; when all three are None, typeDict stays empty and no type
            // is ever targeted.
            if (type1 != CharaType.None)
            {
                char_type_list.Add(type1);
            }
            if (type2 != CharaType.None)
            {
                char_type_list.Add(type2);
            }
            if (type3 != CharaType.None)
            {
                char_type_list.Add(type3);
            }

            // Returning early keeps the attribute quotas but gives no type quotas.
            if (char_type_list.Count == 0)
            {
                return;
            }


            Dictionary<CharaType, int> chara_num = new Dictionary<CharaType, int>();
            Dictionary<CharaType, int> chara_now = new Dictionary<CharaType, int>();
            Dictionary<CharaType, int> chara_max = new Dictionary<CharaType, int>();
            List<CharaType> chkCardType = new List<CharaType>();

            int chara_in_num = 0;
            int type_num = char_type_list.Count;
            foreach (var type in char_type_list)
            {
                if (!chara_num.ContainsKey(type))
                {
                    chara_now.Add(type, now_deck.CardList.Where(p => p.Ctype == type).ToList().Count);
                    chara_max.Add(type, all_card.Where(p => p.Ctype == type).ToList().Count);
                    chara_num.Add(type, 0);
                    chkCardType.Add(type);
                    if (chara_now[type] > 0)
                    {
                        chara_in_num += chara_now[type];
                        type_num--;
                    }
                }
            }



            // Slots open to chosen types: empty slots plus chosen-type cards already placed, e.g.
            // 18 empty + 2 placed = 20.
            int chara_max_num = Deck.DECK_CARD_MAX - now_deck.DeckCardNum + chara_in_num;
            // Even share per listed type rounded up: 20 over 2 types gives (20+1)/2 = 10.
            int max_choice_type = (chara_max_num + (char_type_list.Count - 1)) / char_type_list.Count;
            int ex_choice_type = (type_num <= 0 ? 0 : chara_in_num / type_num);



            Debug.Log("in_num=" + chara_in_num + "/in_type_num="+ type_num + "/in_max=" + chara_max_num);
            Debug.Log("max_choice_type=" + max_choice_type + "/ex_choice_type=" + ex_choice_type);


            // Each type's cap is the share minus its cards already placed, e.g. 10 - 2 = 8; a type
            // listed twice has its share added again.
            Dictionary<CharaType, int> max_list = new Dictionary<CharaType, int>();
            foreach (var tgt in char_type_list)
            {

                if (!max_list.ContainsKey(tgt))
                {
                    max_list.Add(tgt, max_choice_type);
                    if (chara_now[tgt] > 0)
                    {
                        max_list[tgt] -= chara_now[tgt];
                    }
                }else{
                    max_list[tgt] += max_choice_type; ;
                }

            }

            int type_add_num = 0;
            foreach (var tgt in char_type_list)
            {
                type_add_num += max_list[tgt];
            }


            bool exf = true;
            int allowance_count = 0;
            // Round-robin over the types, one unit per type per round, while a type has both cap
            // and pool cards, stopping at chara_max_num units in total.
            do
            {
                exf = false;
                foreach (var type in chkCardType)
                {
                    if (max_list[type] > 0 && chara_max[type] > 0)
                    {
                        allowance_count++;
                        exf = true;
                        max_list[type]--;
                        chara_max[type]--;
                        chara_num[type]++;
                    }

                    if (allowance_count >= chara_max_num)
                    {
                        exf = false;
                        break;
                    }
                }
            } while (exf);

            // Units won in the round-robin become each type's quota, capped again by the pool
            // count.
            foreach (var type in chkCardType)
            {
                int max_num = chara_num[type];
                if (!typeDict.ContainsKey(type))
                {
                    int all_attr_type_num = all_card.Where(p => p.Ctype == type).ToList().Count;
                    NumCounter nc = new NumCounter(all_attr_type_num);
                    typeDict.Add(type, nc);
                }
                int add_num2 = typeDict[type].MaxAdd(max_num);
                Debug.Log("TypeCountDict:type=" + type + "/add=" + add_num2 + "/max_choice=" + max_num);
            }

        }

        /// <summary>
        /// Types whose quota is not yet full, in dictionary enumeration order; empty when no type
        /// was chosen.
        /// </summary>
        public List<CharaType> GetTargetTypeList()
        {
            List<CharaType> ret_list = new List<CharaType>();
            foreach (var tgt in typeDict)
            {
                if (!tgt.Value.IsLimit)
                {
                    ret_list.Add(tgt.Key);
                }
            }
            return ret_list;
        }
        /// <summary>
        /// Counts one pick for a tracked type and returns true once its quota is full; untracked
        /// types return false.
        /// </summary>
        public bool SetTargetType(CharaType set_type)
        {
            if (typeDict.ContainsKey(set_type))
            {
                return typeDict[set_type].NowAdd();
            }
            return false;
        }

        /// <summary>
        /// False for an attribute that is not tracked, so such cards are never dropped.
        /// </summary>
        public bool IsAttrLimit(CardBase.Attribute set_attr)
        {
            if (attrDict.ContainsKey(set_attr))
            {
                return attrDict[set_attr].IsLimit;
            }
            return false;
        }
        public bool SetTargetAttr(CardBase.Attribute set_attr)
        {
            if (attrDict.ContainsKey(set_attr))
            {
                return attrDict[set_attr].NowAdd();
            }
            return false;
        }

        /// <summary>
        /// Pick counter with a quota (maxNum) that can never go above the number of matching pool
        /// cards (cardMaxNum); both counts start at zero.
        /// </summary>
        private class NumCounter
        {
            private int nowNum;
            private int maxNum;
            private int cardMaxNum;

            public NumCounter(int card_max)
            {
                cardMaxNum = card_max;
            }

            /// <summary>
            /// At the limit once picks reach the quota, so a zero quota is full at once.
            /// </summary>
            public bool IsLimit
            {
                get
                {
                    return (nowNum < maxNum ? false : true);
                }
            }

            /// <summary>
            /// Raises the quota by add, capped at the pool count, and returns how much was really
            /// added: pool 5, quota 3, add 4 gives 2.
            /// </summary>
            public int MaxAdd(int add)
            {
                int ret_add = add;
                if (maxNum == cardMaxNum)
                {
                    ret_add = 0;
                }
                else
                {
                    if((maxNum + add) > cardMaxNum)
                    {
                        ret_add = cardMaxNum - maxNum;
                    }
                    else
                    {
                        ret_add = add;
                    }
                }
                maxNum += ret_add;
                return ret_add;

            }

            /// <summary>
            /// Counts a pick only while under the quota and reports whether the quota is now full.
            /// </summary>
            public bool NowAdd()
            {
                if (!IsLimit)
                {
                    nowNum++;
                }
                return IsLimit;
            }

        }
    }

}
