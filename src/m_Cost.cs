/// <summary>コストマスタ</summary>
public class m_Cost
{
    /// <summary>ID</summary>
    public int id;

    /// <summary>重み付けのレート</summary>
    public int rate;
}
