/// <summary>エフェクトマスタ<summary>
public class m_Effect
{
    /// <summary>ID</summary>
	public int id;
    /// <summary>対象オブジェクト</summary>
	public int objectId;
    /// <summary>対象物種別</summary>
	public int targetType;
    /// <summary>エフェクトポジションの種別</summary>
	public int posType;
    /// <summary>ポジションX</summary>
	public int posX;
    /// <summary>ポジションY</summary>
	public int posY;
    /// <summary>ポジションZ</summary>
	public int posZ;
}
