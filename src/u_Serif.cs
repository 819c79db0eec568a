/// <summary>ユーザー台詞データ</summary>
public class u_Serif
{
    /// <summary>台詞ID</summary>
    public int serifId;
    /// <summary>レベル</summary>
    public int lv;
    /// <summary>経験値</summary>
    public int exp;
    /// <summary>保有数</summary>
    public int num;
    /// <summary>非表示数</summary>
    public int spareNum;
    /// <summary>登録された時間</summary>
    public int regTime;
    /// <summary>獲得した枚数</summary>
    public int getNum;
    /// <summary>
    /// Names what disposing a serif yields: 1 for money, 2 for crystal.
    /// </summary>
    public enum DisposeType
    {
        Money = 1,
        Crystal = 2,
    }
    /// <summary>経験値で強化された数</summary>
    public int upLv;
    /// <summary>強化経験値</summary>
    public int upExp;
    /// <summary>ブレイク数</summary>
    public int isBreak;

    /// <summary>既読か、1で既読</summary>
    public int isPrize;

    //DB外の追加情報
    public bool isNew;

    /// <summary>
    /// Copies only the id, level, exp, both counts and regTime onto target. getNum, upLv, upExp,
    /// isBreak, isPrize and isNew keep the target's values, so set those separately when refreshing
    /// an existing object.
    /// </summary>
    public void copy2existingObj(u_Serif target)
    {
        target.serifId = this.serifId;
        target.lv = this.lv;
        target.exp = this.exp;
        target.num = this.num;
        target.spareNum = this.spareNum;
        target.regTime = this.regTime;
    }
}
