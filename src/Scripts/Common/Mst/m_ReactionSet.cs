/// <summary>
/// Master row choosing a reaction by chara, relationship level range, condition and hate range.
/// </summary>
public class m_ReactionSet
{
	public int setId;//リアクションのイベントタイミング
	public int no;//条件に通った時の比較の順序
	public int charaId;
	public int relashipLvFrom;
	public int relashipLvMax;
	public int conditionKind;
	public int conditionPrm;
	public int reactionId;//m_Reactionの値を出す
	public int hateFrom;
	public int hateTo;
}
