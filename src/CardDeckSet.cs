/*
 * Keeps one player's owned cards and decks, with separate selection indices for the current,
 * edited and league-ready decks. One of UserSet, EnemySet or NpcSet must run first; it clears and
 * rebuilds the card list and decks, which the queries, deck edits and lock wrappers then read.
 * UserSet builds fifteen decks and loads CardOption, which the lock and new-flag wrappers forward
 * to. EnemySet builds at most one deck and leaves CardOption untouched, and NpcSet builds one
 * fixed deck and sets CardOption to null. Deck indices start at 0 and deck numbers at 1.
 */
using System;
using System.Collections.Generic;
using Brinotor;
using UniLinq;
using UnityEngine;

public class CardDeckSet
{
    private int ModelCharaNo;

    public CardOptionManager CardOption;

    /// <summary>
    /// This is the number of decks UserSet and UserDeckSet create; SaveServerAllDeck walks exactly
    /// this many, so it expects all fifteen to exist.
    /// </summary>
    public static int USER_DECK_MAX { get { return 15; } }

    private List<Card> _CardList = new List<Card>();
    public  List<Card>  MyCardList { get { return _CardList; } }

    private List<Deck> _DeckList = new List<Deck>();

    /// <summary>
    /// 選択中のデッキ.
    /// </summary>
    /// <value>The now deck.</value>
    public Deck NowDeck { get { return _DeckList[NowDeckIdx]; } }
    /// <summary>
    /// Takes a zero-based index and throws for one outside the list; SelectDeckCardList is the
    /// bounds-checked alternative.
    /// </summary>
    public Deck SelDeck(int idx) { return _DeckList[idx]; }
    /// <summary>
    /// 選択中のデッキ番号.
    /// </summary>
    /// <value>The index of the deck.</value>
    public int	 NowDeckIdx { get; private set; }
    /// <summary>
    /// 選択中のデッキ番号の設定.
    /// </summary>
    /// <param name="idx">デッキ番号.</param>
    public void ChangeDeckIdx(int idx) { NowDeckIdx = idx; }
    /// <summary>
    /// 選択中のデッキ番号.
    /// </summary>
    /// <returns>The deck no.</returns>
    public int NowDeckNo { get { return DeckNo(NowDeckIdx); } }

    /// <summary>
    /// 指定デッキ番号.
    /// </summary>
    /// <returns>The deck no.</returns>
    /// <param name="idx">デッキ番号.</param>
    public int DeckNo(int idx) { return idx + 1; }


    /// <summary>
    /// 現在編集中のデッキ.
    /// </summary>
    /// <value>The work deck.</value>
    public Deck WorkDeck { get { return _DeckList[WorkDeckIdx]; } }
    /// <summary>
    /// 現在編集中のデッキ番号.
    /// </summary>
    /// <value>The index of the deck.</value>
    public int	 WorkDeckIdx { get; private set; }
    /// <summary>
    /// 編集中のデッキ番号の設定.
    /// </summary>
    /// <param name="idx">デッキ番号.</param>
    public void ChangeWorkDeckIdx(int idx) { WorkDeckIdx = idx; }

    /// <summary>
    /// 選択中のデッキ番号.
    /// </summary>
    /// <returns>The deck no.</returns>
    public int NowLeagueReadyDeckNo { get { return DeckNo(LeagueReadyDeckIdx); } }
    /// <summary>
    /// Converts a one-based deck number to the stored index, clamping zero and negatives to index
    /// 0: number 3 gives index 2, while 0 or -1 gives 0.
    /// </summary>
    public void SetLeagueReadyDeckNo(int no)
    {
        LeagueReadyDeckIdx = (no <= 0) ? 0 : no - 1;
    }

    /// <summary>
    /// 選択中のデッキ番号.
    /// </summary>
    /// <value>The index of the deck.</value>
    public int LeagueReadyDeckIdx { get; private set; }
    /// <summary>
    /// 選択中のデッキ番号の設定.
    /// </summary>
    /// <param name="idx">デッキ番号.</param>
    public void ChangeLeagueReadyDeckIdx(int idx) { LeagueReadyDeckIdx = idx; }

    /// <summary>
    /// リーグ参加デッキ番号.
    /// </summary>
    /// <value>The index of the deck.</value>
    public int LeagueReadyDeckIdxServer  { get; private set; }
    /// <summary>
    /// リーグ参加デッキ番号の設定.
    /// </summary>
    public void SetLeagueReadyDeckIdxServer() { LeagueReadyDeckIdxServer = LeagueReadyDeckIdx; }


    /// <summary>
    /// カード合成用のカードデータの保管場所.
    /// </summary>
    /// <value>The deck make change card.</value>
    public Card DeckMakeChangeCard { get { return deckMakeChangeCard; } set { deckMakeChangeCard = value; deckMakeSwapCard = null; } }
    /// <summary>
    /// This is the card chosen to be replaced in the current deck. Assigning it through
    /// DeckMakeChangeCard also forgets any pending swap card.
    /// </summary>
    private Card deckMakeChangeCard = null;
    /// <summary>
    /// Holds the card currently swapped into NowDeck in place of deckMakeChangeCard, or null when
    /// no trial swap is applied; DeckMakeCancel relies on it to undo.
    /// </summary>
    private Card deckMakeSwapCard = null;


    /// <summary>
    /// Sends only decks whose UserDeckCheck returns false, keyed by deck number (index 4 goes under
    /// key 5), in one multi-deck request. func handles the reply, and the method returns true
    /// without waiting for it.
    /// </summary>
    public bool SaveServerAllDeck(Func<HttpRecvData_serif_Deck,int> func)
    {
        Dictionary<int, List<int>> sDic = new Dictionary<int, List<int>>();
        for (int i = 0; i < USER_DECK_MAX; ++i)
        {
            Deck deck = _DeckList[i];
            if (deck.UserDeckCheck() == false)
            {
                sDic.Add(i + 1, deck.CardIds);
            }
        }

        KotodamaHttpAccessor.serif_DeckMulti(sDic, func);

        return true;
    }

    //デッキデータに配置カードを渡す
    public void UserDeckSet()
    {
        // Rebuilds the fifteen decks from the current card list without reloading cards or
        // options, so _CardList must already be filled by UserSet.
        Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
        _DeckList.Clear();
        for (int i = 0; i < USER_DECK_MAX; ++i)
        {
            Deck deck = new Deck();
            deck.UserDeckSetting(this._CardList, DeckNo(i), seiyu);
            _DeckList.Add(deck);
        }
    }

    //ユーザー用初期化
    public void UserSet()
    {
        favSerifId = KotodamaDataManager.u_user.favSerifId;
        Seiyu Seiyu = KotodamaCommon.myStatus.GetSeiyu();
        ModelCharaNo = Seiyu.ModelCharaId;
        _CardList.Clear();
        _DeckList.Clear();
        // Loaded before the card loop because each new card id is registered with AddOption, which
        // keeps the saved flags of ids it already knows.
        CardOption = CardOptionManager.CreateOrLoadManager();

        //カードデータ管理用初期化
        List<int> serifIdList = new List<int>();
        foreach (u_Serif us in KotodamaDataManager.getUser<u_Serif>())
        {
            // A repeated serifId is logged and skipped, so _CardList holds each id once and
            // GetCard2Id's first match is the only one.
            if (serifIdList.Contains(us.serifId))
            {
                Debug.LogError("u_Serifに同じＩＤのカードが存在します " + us.serifId);
            }
            else
            {
                serifIdList.Add(us.serifId);
                Card c = new Card(us.serifId);
                this._CardList.Add(c);
                CardOption.AddOption(us.serifId);
            }
        }

        //デッキデータに配置カードを渡す
        for (int i = 0; i < USER_DECK_MAX; ++i)
        {
            Deck deck = new Deck();
            deck.UserDeckSetting(this._CardList, DeckNo(i), Seiyu);
            this._DeckList.Add(deck);
        }
    }

    //相手用初期化（デッキ１つ持ち）
    public void EnemySet()
    {
        // The favorite comes from the first enemy user record, so at least one such record must
        // exist.
        favSerifId = KotodamaDataManager.getEnemy<u_User>()[0].favSerifId;
        var Seiyu = KotodamaCommon.enemyStatus.GetSeiyu();
        ModelCharaNo = Seiyu.ModelCharaId;
        _CardList.Clear();
        _DeckList.Clear();

        //カードデータ管理用初期化
        List<int> serifIdList = new List<int>();
        foreach (var us in KotodamaDataManager.getEnemy<u_Serif>())
        {
            if (serifIdList.Contains(us.serifId))
            {
                Debug.LogError("u_Serifに同じＩＤのカードが存在します " + us.serifId);
                continue;
            }

            // Cards missing from the master table are logged and dropped here, whereas UserSet
            // adds every unique id without this check.
            m_Serif ret = KotodamaDataManager.getMst<m_Serif>().Any(p => p.id == us.serifId) ? KotodamaDataManager.getMst<m_Serif>().FirstOrDefault(p => p.id == us.serifId) : null;
            if (ret == null)
            {
                Debug.LogError("m_Serifにカードが存在しません " + us.serifId);
                continue;
            }
            serifIdList.Add(us.serifId);
            Card c = new Card(ModelCharaNo, us.serifId, us.lv);
            this._CardList.Add(c);
        }

        //デッキデータに配置カードを渡す
        var u = KotodamaDataManager.getEnemy<u_Deck>().FirstOrDefault();
        // Only the first enemy deck record is used; with none, no deck is added and the selected
        // index keeps its previous value.
        if (u != null)
        {
            int Deckno = u.no;
            Deck deck = new Deck();
            deck.EnemyDeckSetting(this._CardList, Deckno, Seiyu);
            this._DeckList.Add(deck);
            ChangeDeckIdx(0);
        }
    }

    /// <summary>
    /// 相対用初期化（デッキ１つ持ち）
    /// </summary>
    public void NpcSet(Seiyu npc_seiyu)
    {
        ModelCharaNo = npc_seiyu.ModelCharaId;
        _CardList.Clear();
        _DeckList.Clear();

        _CardList = Deck.mDeckCardList(npc_seiyu, npc_seiyu.BaseDeckId);
        // With this null, the lock, new-flag and deck-lock methods must not be called on an NPC
        // set, since they all go through CardOption.
        CardOption = null;	//デッキが固定なので

        Deck d = new Deck();
        d.SeiyuInitDeckSetting(_CardList, npc_seiyu);
        this._DeckList.Add(d);
        // The single deck sits at index 0, and the favorite then defaults to the first card of the
        // fixed list, which must not be empty.
        NowDeckIdx = 0;

        //一番目に登録したカードをフェイボリにしとく
        favSerifId = _CardList[0].CardId;
    }

    /// <summary>
    /// カードの数.
    /// </summary>
    /// <returns>The num.</returns>
    public int CardNum()
    {
        return MyCardList.Count;
    }

    /// <summary>
    /// カードの取得.
    /// </summary>
    /// <returns>The card2 identifier.</returns>
    /// <param name="card_id">Card identifier.</param>
    public Card GetCard2Id(int card_id)
    {
        // Returns null when no owned card has the id.
        return MyCardList.Where(p => p.CardId == card_id).FirstOrDefault();
    }

    public bool GetLockCard(int card_id)
    {
        // These wrappers forward to CardOption, which returns false for ids it never registered
        // and writes its file on each real flag change.
        return CardOption.GetLockCard(card_id);
    }

    public bool SetLockCard(int card_id, bool flag)
    {
        return CardOption.SetLockCard(card_id, flag);
    }

    public bool ChangeLockCard(int card_id)
    {
        return CardOption.ChangeLockCard(card_id);
    }

    public bool GetNewFlagCard(int card_id)
    {
        return CardOption.GetNewFlagCard(card_id);
    }

    public void ClearNewFlagCard(int card_id)
    {
        CardOption.ClearNewFlagCard(card_id);
    }

    //デッキをチェックしてロックされてるカードをチェックする（デッキ変更時には必須）
    public void CheckAndSaveDeckLockList(int deck_idx)
    {
        //デッキを正とする
        List<int> deck = SelDeck(deck_idx).CardIds;

        //ロックされているリスト
        List<int> deckLockList = GetDeckLockCardList(deck_idx);

        //デッキ外のリスト
        List<int> other = new List<int>();
        // Locks recorded for this deck whose card is no longer in the deck are gathered first and
        // then cleared one by one; each removal only marks the options dirty.
        foreach (int lock_id in deckLockList)
        {
            if (!deck.Contains(lock_id))
            {
                other.Add(lock_id);
            }
        }

        if (other.Count > 0)
        {
            //デッキ外のリストがある場合は解除依頼（あくまで解除）
            foreach (int unlock_id in other)
            {
                Debug.LogError("デッキに無いカードがロックされています：解除=" + unlock_id);
                SetDeckLockCard(deck_idx, unlock_id, false);
            }
        }

        // Writes the file only if some lock change, here or in an earlier SetDeckLockCard call,
        // set the shared dirty flag.
        DeckLockSave();
    }

    public List<int> GetDeckLockCardList(int deck_idx)
    {
        return CardOption.GetDeckLockList(deck_idx);
    }

    public void SetDeckLockCard(int deck_idx, int card_id, bool flag)
    {
        CardOption.SetDeckLockCard(deck_idx, card_id, flag);
    }

    public void DeckLockSave()
    {
        CardOption.DeckLockSave();
    }

    /// <summary>
    /// 選択中のデッキカードリスト.
    /// </summary>
    /// <returns>The deck card list.</returns>
    public List<Card> NowDeckCardList()
    {
        return NowDeck.CardList;
    }

    /// <summary>
    /// 指定デッキカードリスト.
    /// </summary>
    /// <returns>The deck card list.</returns>
    /// <param name="idx">デッキ番号.</param>
    public List<Card> SelectDeckCardList(int idx)
    {
        // An out-of-range index gives a fresh empty list instead of throwing.
        if (_DeckList.Count > idx)
        {
            return _DeckList[idx].CardList;
        }
        else
        {
            return new List<Card>();
        }
    }

    /// <summary>
    /// 全デッキカードリスト.
    /// </summary>
    /// <returns>The deck card list.</returns>
    public List<Card> AllDeckCardList()
    {
        // Reads ids from the user deck records in the data manager, not from _DeckList; Distinct
        // collapses ids that appear in several decks.
        List<int> id_list = KotodamaDataManager.getUser<u_Deck>().Select(p => p.serifId).Distinct().ToList();
        return this.MyCardList.Where(p => id_list.Contains(p.CardId)).ToList();
    }

    /// <summary>
    /// 全デッキ以外カードリスト.
    /// </summary>
    /// <returns>The deck card list.</returns>
    public List<Card> OtherDeckCardList()
    {
        List<int> id_list = KotodamaDataManager.getUser<u_Deck>().Select(p => p.serifId).Distinct().ToList();
        // This is the complement of AllDeckCardList: owned cards whose id appears in no user deck
        // record.
        return this.MyCardList.Where(p => !id_list.Contains(p.CardId)).ToList();
    }

    /// <summary>
    /// 選択デッキ以外カードリスト.
    /// </summary>
    /// <returns>The deck card list.</returns>
    public List<Card> OtherNowDeckCardList()
    {
        // Unlike OtherDeckCardList, this compares against the in-memory current deck rather than
        // the stored deck records.
        List<int> id_list = NowDeckCardList().Select(p => p.CardId).Distinct().ToList();
        return this.MyCardList.Where(p => !id_list.Contains(p.CardId)).ToList();
    }

    /// <summary>
    /// カード指定の選択デッキのインデックスを求める
    /// </summary>
    /// <returns>The deck card idx.</returns>
    public bool NowDeckCardCheck(int card_id)
    {
        return NowDeckCardList().Where(p => p.CardId == card_id).Any();
    }

    /// <summary>
    /// カード指定の全デッキのインデックスを求める
    /// </summary>
    /// <returns>The deck card idx.</returns>
    public List<int> AllDeckCardCheck(int card_id)
    {
        // Returns the distinct charaId values of the user deck records that hold card_id.
        return KotodamaDataManager.getUser<u_Deck>().Where(p => p.serifId == card_id).Select(p => p.charaId).Distinct().ToList();
    }

    public List<Card> ProgramCardList(int pg_textid)
    {
        // Narrows the owned cards to the given PgTextId, then sorts them by rarity and by cost,
        // both descending.
        CardSortFilterSetting s = new CardSortFilterSetting(false);
        s.AddSortMode(CardSortFilterSetting.SortMode.Rarity, CardSortFilterSetting.SortOrder.Desc);
        s.AddSortMode(CardSortFilterSetting.SortMode.Cost, CardSortFilterSetting.SortOrder.Desc);

        List<Card> program_card_list = MyCardList.Where(p => p.PgTextId == pg_textid).ToList();
        return s.GetCardList2(CardSortFilterSetting.FilterMode.Terminate, program_card_list);
    }

    public int ProgramMaxCardNum()
    {
        // Groups owned cards by PgTextId and returns the largest group size: ids {1,1,2} give 2,
        // and no cards give 0.
        var p_group_by = MyCardList.GroupBy(p => p.PgTextId);
        int max_num = 0;
        foreach (var pg_group_by in p_group_by)
        {
            int count = pg_group_by.ToList().Count;
            if (max_num < count) max_num = count;
        }
        return max_num;
    }

    //最強デッキ作成(3枚)
    public void AutoMakeDeckType3(int idx, Deck.DeckDirection deck_direction, CharaType type1, CharaType type2, CharaType type3, int min_cost, int max_cost, int pgtext_id)
    {
        // Ignores an out-of-range index; otherwise that deck is rebuilt from all owned cards, with
        // the deck's locked card ids passed along.
        if (_DeckList.Count > idx)
        {
			_DeckList[idx].AutoSettingTypePG(MyCardList, GetDeckLockCardList(idx), deck_direction, type1, type2, type3, min_cost, max_cost, pgtext_id);
        }
    }

    public void ClearDeck(int idx)
    {
        if (_DeckList.Count > idx)
        {
            _DeckList[idx].CardClear();
        }
    }

    public void DeckMakeSwap(Card cd)
    {
        // Has no effect until DeckMakeChangeCard is set. The previous trial is undone first, so
        // only one swap is ever applied: with A chosen, swapping in B replaces A with B, and then
        // swapping in C restores A before replacing it with C.
        if (deckMakeChangeCard == null) return;

        DeckMakeCancel();

        deckMakeSwapCard = cd;
        NowDeck.CardSub(deckMakeChangeCard.CardId);
        NowDeck.CardAdd(deckMakeSwapCard);
    }

    public void DeckMakeCancel()
    {
        // Puts deckMakeChangeCard back in place of the swapped card and clears the swap, so a
        // second call does nothing.
        if (deckMakeSwapCard == null) return;

        NowDeck.CardSub(deckMakeSwapCard.CardId);
        NowDeck.CardAdd(deckMakeChangeCard);
        deckMakeSwapCard = null;
    }

    public void DeckPosSwap(Card cd1, Card cd2)
    {
        // Works on a clone because the deck is emptied before refilling. Each card is re-added in
        // clone order, with cd2 taking cd1's turn and cd1 taking cd2's, so [A,B,C] with A and C
        // swapped gives [C,B,A].
        List<Card> clone = NowDeck.CardListClone();
        NowDeck.CardClear();
        foreach(Card c in clone)
        {
            if (c.CardId == cd1.CardId)
            {
                NowDeck.CardAdd(cd2);
                continue;
            }
            if (c.CardId == cd2.CardId)
            {
                NowDeck.CardAdd(cd1);
                continue;
            }
            NowDeck.CardAdd(c);
        }
    }

    public bool UserDeckCheck()
    {
        // Returns true only when every deck passes its own check, and also for an empty deck list.
        foreach(var deck in _DeckList)
        {
            if (deck.UserDeckCheck() == false) return false;
        }
        return true;
    }

    public static List<int> Card2IdList(List<Card> cd_list)
    {
        return cd_list.Select(p => p.CardId).ToList();
    }

    int favSerifId;

    public Card GetFavoriteCard()
    {
        return MyCardList.Where(p => p.CardId == favSerifId).FirstOrDefault();
    }

    public void SetFavorite(int card_id)
    {
        // Set locally before the server call; the callback ignores the response and returns 0, so
        // the local value stands whatever the reply is.
        favSerifId = card_id;
        KotodamaHttpAccessor.serif_Favorite(favSerifId, OnFinishserif_Favorite);
    }

    int OnFinishserif_Favorite(HttpRecvData_serif_Favorite recvData)
    {
        return 0;
    }

    public void SortMakeDeck(int idx, CardSortFilterSetting.SortMode s_mode, CardSortFilterSetting.SortOrder s_order)
    {
        // An out-of-range index is ignored.
        if (_DeckList.Count > idx)
        {
            _DeckList[idx].SortDeck(s_mode, s_order);
        }
    }
}
