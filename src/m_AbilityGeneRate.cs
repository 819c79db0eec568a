/// <summary>アビリティ生成率マスタ</summary>
public class m_AbilityGeneRate
{
    /// <summary>レアリティ</summary>
    public int rarity;

    /// <summary>条件判定用レベル１</summary>
    public int lvSumFrom;

    /// <summary>条件判定用レベル２</summary>
    public int lvSumTo;

    /// <summary>水晶</summary>
    public int crystal;

    /// <summary>抽選No1</summary>
    public int abilityRateNo1;
    /// <summary>判定確率1</summary>
    public int rate1;

    /// <summary>抽選No2</summary>
    public int abilityRateNo2;
    /// <summary>判定確率2</summary>
    public int rate2;

    /// <summary>抽選No3</summary>
    public int abilityRateNo3;
    /// <summary>判定確率3</summary>
    public int rate3;

    /// <summary>抽選No4</summary>
    public int abilityRateNo4;
    /// <summary>判定確率4</summary>
    public int rate4;
}
