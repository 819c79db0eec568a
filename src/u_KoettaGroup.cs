/// <summary>こえったイベントグループデータ<summary>
public class u_KoettaGroup
{
    /// <summary>グループID</summary>
    public int groupId;

    /// <summary>現在のコエッタのテーマID</summary>
    public int themeId;

    /// <summary>最後に見た時刻</summary>
    public int lookTime;
}
