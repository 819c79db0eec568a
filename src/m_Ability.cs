/// <summary>アビリティマスタ</summary>
public class m_Ability
{
    /// <summary>アビリティID</summary>
    public int id;

    /// <summary>アビリティランク</summary>
    public int grade;

    /// <summary>効果種類1</summary>
    public int kind1;
    /// <summary>効果内容パラメータ11</summary>
    public int prm11;
    /// <summary>効果内容パラメータ12</summary>
    public int prm12;

    /// <summary>効果種類2</summary>
    public int kind2;
    /// <summary>効果内容パラメータ21</summary>
    public int prm21;
    /// <summary>効果内容パラメータ22</summary>
    public int prm22;

    /// <summary>ユニークグループNo</summary>
    public int uniqueGroupNo;
}
