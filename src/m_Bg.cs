/// <summary>BGマスタ</summary>
public class m_Bg
{
    /// <summary>ID</summary>
    public int id;

    /// <summary>説明テキストID</summary>
    public int textId;

    /// <summary>画像ID</summary>
    public int imgId;

    /// <summary>シェーダーNO</summary>
    public int shaderNo;
}
