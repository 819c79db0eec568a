/// <summary>
/// Plain data row of public fields: a character id, a part, a reaction id, a hateFrom/hateTo pair
/// and extra fields.
/// </summary>
public class m_DetailAction
{
	public int charaId;
	public int part;
	public int reactionId;
	public int hateFrom;
	public int hateTo;
	public string exPart;
	public int exNum;
}
