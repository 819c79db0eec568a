/// <summary>
/// Master row for a reaction: text id, voice and motion strings.
/// </summary>
public class m_Reaction
{
	public int id;//リアクション内容ID
	public int textId;
	public string voice;
	public string motion;
}
