/// <summary>こえったログデータ<summary>
public class u_KoettaPost
{
    /// <summary>グループID</summary>
    public int groupId;

    /// <summary>ログID</summary>
    public int postId;

    /// <summary>種類</summary>
    public int kind;

    /// <summary>発言テキスト</summary>
    public string text;

    /// <summary>トーク中の選択肢</summary>
    public int choice;

    /// <summary>発言時刻</summary>
    public int time;
}
