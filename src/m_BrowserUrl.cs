/// <summary>ブラウザ用URLマスタ</summary>
public class m_BrowserUrl
{
    /// <summary>ID</summary>
    public int id;
    /// <summary>
    /// Names for the id values of URL rows; cast them to int to compare with the id field. Related
    /// destinations share a range of ten: 10–11 for notices, 50–51 for serial codes, 60–61 for
    /// lessons and 100–106 for league pages, which leaves free numbers within each range. Each
    /// value stands for one button's destination, so a new button should take an unused number
    /// rather than reuse an existing one.
    /// </summary>
    public enum Id
    {
        /// <summary>Homeのお知らせボタンの飛び先</summary>
        InfoTop = 10,
        /// <summary>お知らせ内ボタンの飛び先</summary>
        InfoBody = 11,
        /// <summary>ヘルプ</summary>
        Help = 20,
        /// <summary>その他</summary>
        Others = 30,
        /// <summary>法的情報</summary>
        Legal = 40,
        /// <summary>シリアル券ボタンの飛び先</summary>
        SerialCampaign = 50,
        /// <summary>シリアル引き換え履歴ボタンの飛び先</summary>
        SerialHistory = 51,
        /// <summary>レッスンボタンの飛び先</summary>
        LessonLineup = 60,
        /// <summary>レッスン履歴ボタンの飛び先</summary>
        LessonHistory = 61,
        /// <summary>特定商取引法に関する表示ボタンの飛び先</summary>
        TradeLaw = 70,
        /// <summary>お問い合わせボタンの飛び先</summary>
        Contact = 80,
        /// <summary>ライセンス表記ボタンの飛び先</summary>
        License = 90,
        /// <summary>リーグ説明ボタンの飛び先</summary>
        LeagueHelp = 100,
        /// <summary>リーグイベントルールボタンの飛び先</summary>
        LeagueEventRule = 101,
        /// <summary>リーグランキング賞品一覧ボタンの飛び先</summary>
        LeagueRankingPrize = 102,
        /// <summary>リーグランキングボタンの飛び先</summary>
        LeagueRanking = 103,
        /// <summary>リーグイベントランキング賞品一覧ボタンの飛び先</summary>
        LeagueEventRankingPrize = 104,
        /// <summary>リーグイベントランキングボタンの飛び先</summary>
        LeagueEventRanking = 105,
        /// <summary>プロデュース部隊ランキングボタンの飛び先</summary>
        LeagueProductionRanking = 106,
        /// <summary>こえったヘルプボタンの飛び先</summary>
        KoettaHelp = 110,
        /// <summary>ショップ内ボックスガチャ</summary>
        ShopBoxGachaLineup = 120,
    }

    /// <summary>URL</summary>
    public string url;
}
