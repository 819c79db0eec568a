/// <summary>ログインボーナスデータ</summary>
public class u_LoginBonus
{
    /// <summary>ボーナスイベントID</summary>
    public int loginBonusId;

    /// <summary>時刻情報</summary>
    public int time;

    /// <summary>合計ログイン日数</summary>
    public int totalDay;
}
