/// <summary>
/// Touch and stroke volumes for each body part number.
/// </summary>
public class m_Hate
{
    /// <summary>箇所</summary>
 	public int parts;
    /// <summary>タッチ時ボリューム</summary>
 	public int volTouch;
    /// <summary>なでるのボリューム</summary>
 	public int volStroke;
}
