/*
 * Keeps one persistent instance that loads the text table and prebuilt lists of cards, skills,
 * dresses, characters and effects from master data, then answers lookups by id or index. Awake
 * does the whole build once and sets IsInit at the end; text lookups before that return fallback
 * strings. Card and Ability reach it through the singleton instance to turn text ids into strings,
 * so the text loader must exist before any card is built.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Brinotor;
using UnityEngine;


public class AllCsvList : SingletonMonoBehaviour<AllCsvList>
{
    private delegate void InitListDelegate(string[] rowStr);

    private CsvLoader csvText;

    private bool isInit;
    private List<Seiyu> seiyuList = new List<Seiyu>();
    private List<Card> cardList = new List<Card>();
    private List<CardSkill> skillList = new List<CardSkill>();
    private List<Dress> dressList = new List<Dress>();
    private List<EffectObj> effectList = new List<EffectObj>();

    // OutSource
    public string GetText(int text_id, int no)
    {
        // Before Awake has loaded text, callers get this marker string rather than an exception;
        // id 0 means no text and gives an empty string.
        if (csvText == null) return "Not Text Init!";
        if (text_id == 0) return string.Empty;
        return csvText.GetParam2TextId(text_id, no);
    }

    public int GetTextNoMax(int text_id)
    {
        return csvText.ColumnCount2Id(text_id);
    }

    /// <summary>
    /// Same lookup as GetText, but yields an empty string instead of the marker before loading.
    /// </summary>
    public string GetTextParam(int text_id, int no)
    {
        if (csvText == null) return string.Empty;
        if (text_id == 0) return string.Empty;
        return csvText.GetParam2TextId(text_id, no);
    }

    public bool IsInit
    {
        get
        {
            if (!isInit) return false;

            return true;
        }
    }

    void Awake()
    {
        // With no general setting rows the master data counts as not ready, so this object removes
        // itself and nothing is built.
        if (KotodamaDataManager.getMst<m_GeneralSetting>().Count() == 0)
        {
            Debug.Log("KotodamaDataManager.m_general == null");
            Destroy(gameObject);
            return;
        }

		// A second copy is destroyed, so only the registered instance survives scene loads.
		if (this != SingletonMonoBehaviour<AllCsvList>.instance)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        Debug.Log("AllListInit");

        // The text loader has to be in place before the card list below, because each Card
        // constructor reads its names through this instance's GetText.
        csvText = gameObject.AddComponent<CsvLoader>();
        csvText.CsvSetStrArray(KotodamaDataManager.getMst<m_Text>()[0].text.ToArray());

        // データリストを構築する

        // カードリスト
        foreach (var temp in KotodamaDataManager.getMst<m_Serif>())
        {
            // Cards are built through the NPC constructor with model character 1 and level 1, so
            // this list does not depend on user data.
            cardList.Add(new Brinotor.Card(1, temp.id, 1));
        }

        // スキルリスト
        foreach (var temp in KotodamaDataManager.getMst<m_Skill>())
        {
            skillList.Add(new CardSkill(temp.id));
        }

        // コスチューム
        foreach (var temp in KotodamaDataManager.getMst<m_Dress>())
        {
            dressList.Add(new Dress(temp.id));
        }

        // キャラクターリスト
        foreach (var temp in KotodamaDataManager.getMst<m_Chara>())
        {
            seiyuList.Add(new Seiyu(temp.id, Classification.Npc));
        }

        // エフェクトリスト
        foreach (var temp in KotodamaDataManager.getMst<m_Effect>())
        {
            effectList.Add(new EffectObj(temp.id));
        }


        isInit = true;
        Debug.Log("AllListEnd");
    }



    public Seiyu GetSeiyu2Id(int id)
    {
        // Each lookup scans its list linearly and returns null when no entry has the id.
        return seiyuList.Find(item => item.CharaNo == id);
    }

    // カードの持ってるスキル情報
    public CardSkill GetCardSkill2Id(int id)
    {
        return skillList.Find(item => item.skillId == id);
    }

    public Dress GetDress2Id(int id)
    {
        return dressList.Find(item => item.DressId == id);
    }

    public EffectObj GetEffect2Id(int id)
    {
        return effectList.Find(item => item.EffectId == id);
    }

    // カード情報
    public Card GetCardInfo2Id(int id)
    {
        return cardList.Find(item => item.CardId == id);
    }

    public int CardMax
    {
        get
        {
            return cardList.Count;
        }
    }

    public int SkillMax
    {
        get
        {
            return skillList.Count;
        }
    }

    public int DressMax
    {
        get
        {
            return dressList.Count;
        }
    }

    public int EffectMax
    {
        get
        {
            return effectList.Count;
        }
    }

    // カードのパラメータ
    public Card GetCardInfo2Idx(int idx)
    {
        // An index past the end logs and falls back to the first card instead of throwing.
        if (idx < CardMax)
        {
            return cardList[idx];
        }

        Debug.Log("Error:GetCardInfo2Idx: idx " + idx + " notfound");

        return cardList[0];
    }
}
