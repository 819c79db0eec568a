/// <summary>こえったツイートマスタ<summary>
public class m_KoettaPost
{
    /// <summary>ID</summary>
    public int id;

    /// <summary>トークID</summary>
    public int talkId;

    /// <summary>必要な仲良しレベル</summary>
    public int needRelashipLv;

    /// <summary>トーク出現レート</summary>
    public int rate;

    /// <summary>発言者のキャラID</summary>
    public int charaId;

    /// <summary>発言するテキスト</summary>
    public int koettaTextId;

    /// <summary>次のトークID1</summary>
    public int nextTalkId1;

    /// <summary>次のトークID2</summary>
    public int nextTalkId2;

    /// <summary>次のトークID3</summary>
    public int nextTalkId3;

    /// <summary>放置時の次のトークID</summary>
    public int neglectNextTalkId;

    /// <summary>放置時間（秒）</summary>
    public int neglectSec;

    /// <summary>投稿待機時間（秒）</summary>
    public int postWaitSec;

    /// <summary>獲得仲良し経験値</summary>
    public int getRelashipExp;
}
