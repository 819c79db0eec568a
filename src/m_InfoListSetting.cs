/// <summary>お知らせリスト設定マスタ</summary> 
public class m_InfoListSetting
{
    /// <summary>ID</summary>
    public int id;

    /// <summary>遷移先シーン番号</summary>
    public int sceneNo;

    /// <summary>タップ後に表示するバナーファイル名</summary>
    public string fname;

    /// <summary>Toppage上のバナー</summary>
    public string imgName;

    /// <summary>公開開始時刻</summary>
    public int fromTime;

    /// <summary>公開終了時刻</summary>
    public int toTime;

    /// <summary>バナーの掲載開始時刻</summary>
    public int bannerFromTime;

    /// <summary>バナーの掲載終了時刻</summary>
    public int bannerToTime;

    /// <summary>詳細に表示するテキスト</summary>
    public string text;

    /// <summary>ストーリーID</summary>
    public int storyId;

    /// <summary>表示順、1が一番上</summary>
    public int priority;
}
