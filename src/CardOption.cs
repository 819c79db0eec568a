/*
 * Persists per-card flags (new and locked) and per-deck card locks in one encrypted data file.
 * CardOptionManager keeps the card flags in a dictionary keyed by card id for lookups but writes
 * the list form. SaveFile therefore copies the dictionary back into optionList, and
 * CreateOrLoadManager rebuilds the dictionary after loading. Card flag changes save at once, while
 * deck lock changes only set a static dirty flag and wait for DeckLockSave.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;
using Brinotor;

/// <summary>
/// カード毎の保存オプション
/// </summary>
public class CardOption
{
    public int cardId;
    public bool newFlag ;	//新カード
    public bool lockFlag;	//ロック

    public CardOption() {}
    public CardOption(int card_id)
    {
        cardId = card_id;
        // A newly registered card starts flagged as new and unlocked.
        newFlag = true;
    }
}

/// <summary>
/// カードのデッキ毎の保存オプション
/// </summary>
public class DeckLockOption
{
    public int deckIdx;
    public int cardId;

    public DeckLockOption() { }
    public DeckLockOption(int deck_id, int card_id)
    {
        deckIdx = deck_id;
        cardId = card_id;
    }
}

/// <summary>
/// カードオプション管理クラス
/// </summary>
public class CardOptionManager
{
    //データはリスト化して保存
    public List<CardOption>  optionList;
    /// <summary>
    /// This is the working copy keyed by card id, rebuilt from optionList on load and copied back
    /// into it on save.
    /// </summary>
    private Dictionary<int, CardOption> optionDict;

    public List<DeckLockOption>  deckLockList;

    /// <summary>
    /// Because it is static, the dirty state is shared by every manager instance and survives
    /// CreateOrLoadManager creating a new one.
    /// </summary>
    static bool isUpdate = false;

    /// <summary>
    /// フィルタ処理なしのファイル読み込み
    /// </summary>
    /// <returns></returns>
    private static CardOptionManager LoadFile()
    {
        return KotodamaFileManager.readEncFile<CardOptionManager>("data", KotodamaFilePath.CARD_OPTION);
    }

    private void SaveFile()
    {
        Debug.Log("CardOption.save:");
        // The list is refreshed from the dictionary before writing, because the list is what gets
        // written out.
        optionList = optionDict.Values.ToList();
        KotodamaFileManager.writeEncFile(this, "data", KotodamaFilePath.CARD_OPTION);
    }

    public static CardOptionManager CreateOrLoadManager()
    {
        CardOptionManager mgr = LoadFile();
        if (mgr != null)
        {
            Debug.Log("CardOption.load");
            //リストからディクショナリに変換
            mgr.optionDict = mgr.optionList.ToDictionary(option => option.cardId);
        }
        else
        {
            Debug.Log("CardOption.not found");
            mgr = new CardOptionManager();
            mgr.optionDict   = new Dictionary<int, CardOption>();
        }

        // A loaded file without deck locks, or a fresh manager, gets an empty list so later
        // lookups can rely on it.
        if (mgr.deckLockList == null)
        {
            mgr.deckLockList = new List<DeckLockOption>();
        }
        return mgr;
    }

    public void AddOption(int card_id)
    {
        // Existing ids keep their saved flags, and only unseen ids are added, flagged as new.
        // Nothing is written until a later flag change saves.
        if (optionDict.ContainsKey(card_id)) return;

        optionDict.Add(card_id, new CardOption(card_id));
    }

    public bool GetLockCard(int card_id)
    {
        if (!optionDict.ContainsKey(card_id)) return false;
        return optionDict[card_id].lockFlag;
    }
    public bool SetLockCard(int card_id, bool flag)
    {
        if (!optionDict.ContainsKey(card_id)) return false;
        // Returns early without saving when the flag already matches; unknown ids return false and
        // are not added.
        if (optionDict[card_id].lockFlag == flag) return flag;

        optionDict[card_id].lockFlag = flag;
        SaveFile();
        return optionDict[card_id].lockFlag;
    }

    public bool ChangeLockCard(int card_id)
    {
        // Toggles the lock, so a locked card becomes unlocked and the reverse; an unknown id
        // returns false.
        return SetLockCard(card_id, !GetLockCard(card_id));
    }

    /// <summary>
    /// 新カードフラグ取得
    /// </summary>
    /// <param name="card_id"></param>
    /// <returns></returns>
    public bool GetNewFlagCard(int card_id)
    {
        if (!optionDict.ContainsKey(card_id)) return false;
        return optionDict[card_id].newFlag;
    }

    /// <summary>
    /// 新カードフラグクリア
    /// </summary>
    /// <param name="card_id"></param>
    public void ClearNewFlagCard(int card_id)
    {
        if (!optionDict.ContainsKey(card_id)) return;
        // Saves only when the flag actually goes from set to cleared.
        if (!optionDict[card_id].newFlag) return;

        optionDict[card_id].newFlag = false;
        SaveFile();
    }

    public List<int> GetDeckLockList(int deck_idx)
    {
        return deckLockList.Where(p => p.deckIdx == deck_idx).Select(p => p.cardId).ToList();
    }

    /// <summary>
    /// データベースにより追加削除する。データを戻したりはしない
    /// </summary>
    /// <param name="deck_idx"></param>
    /// <param name="card_id"></param>
    /// <param name="flag"></param>
    public void SetDeckLockCard(int deck_idx, int card_id, bool flag)
    {
        DeckLockOption d_option = deckLockList.Where(p => p.deckIdx == deck_idx && p.cardId == card_id).FirstOrDefault();

        // Adds an entry only when locking a pair not yet present, and removes one only when
        // unlocking an existing pair. Repeated calls leave the list unchanged and do not mark it
        // dirty.
        if( d_option == null && flag != false)
        {
            d_option = new DeckLockOption (deck_idx, card_id);
            deckLockList.Add(d_option);
            CardOptionManager.isUpdate = true;
            Debug.Log("isUpdate:" + flag + "/deck_idx=" + deck_idx + "/cardId=" + card_id);
        }
        else if(d_option != null && flag == false)
        {
            deckLockList.Remove(d_option);
            CardOptionManager.isUpdate = true;
            Debug.Log("isUpdate:" + flag + "/deck_idx=" + deck_idx + "/cardId=" + card_id);
        }

        foreach(var d in  deckLockList)
        {
            Debug.Log("d_o:deck_idx=" + d.deckIdx + "/cardId=" + d.cardId);
        }
    }

    public void DeckLockSave()
    {
        // Clears the flag before writing. SaveFile also writes the card flags, since both kinds of
        // data live in one file.
        if (CardOptionManager.isUpdate == false) return;
        CardOptionManager.isUpdate = false;

        SaveFile();
        Debug.Log ("DeckLockSave");
        foreach (var d in  deckLockList)
        {
            Debug.Log ("DeckLockSave:deck_idx=" + d.deckIdx + "/cardId=" + d.cardId);
        }
    }
}
