/// <summary>試験期間マスタ</summary>
public class m_AuditionTerm
{
    /// <summary>試験開始時間</summary>
    public int startTime;
    /// <summary>試験終了時間</summary>
    public int endTime;
    /// <summary>実施曜日</summary>
    public int dayOfWeek;
    /// <summary>開始時間（秒）</summary>
    public int fromHms;
    /// <summary>終了時間（秒）</summary>
    public int toHms;
    /// <summary>対象の試験データID</summary>
    public int auditionId;
}
