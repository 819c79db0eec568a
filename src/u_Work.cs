/// <summary> ユーザー仕事状況データ </summary>
public class u_Work
{
    /// <summary>
    /// Values of state. Working is 0, so a freshly created object reads as Working.
    /// </summary>
    public enum State
	{
        Working = 0,
        DuringEvent = 10,
        AllEnd = 20,
	}

    /// <summary> ID </summary>
    public int id;
    
    /// <summary> キャラID </summary>
    public int charaId;

    /// <summary> 仕事ID </summary>
    public int workId;

    /// <summary> 終了予定時刻 </summary>
    public int endTime;

    /// <summary> 終了時の内容 </summary>
    public int endState;

    /// <summary> 終了時ストーリーID </summary>
    public int storyId;

    /// <summary>ユーザー送付状態</summary>
    public State state;

    public bool instructed;
}
