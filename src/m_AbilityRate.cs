/// <summary>アビリティ抽選率マスタ</summary>
public class m_AbilityRate
{
    /// <summary>No</summary>
    public int no;

    /// <summary>アビリティＩＤ</summary>
    public int abilityId;

    /// <summary>重み付けのレート</summary>
    public int rate;
}
