/// <summary>ユーザー体験済みストーリーデータ</summary>
public class u_Story
{
    /// <summary>キャラID</summary>
    public int charaId;
    /// <summary> ストーリーID </summary>
	public int storyId;
    /// <summary> 表示可能時間 </summary>
	public int showableTime;
    /// <summary> 閲覧可能時間 </summary>
	public int readableTime;
    /// <summary> クリア時間 </summary>
	public int clearedTime;
}
