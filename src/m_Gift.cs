/// <summary>
/// Gift row for an item and a character. ReactionId2 and ReturnReactionId2 fall back to the first
/// reaction ids when their second values are 0.
/// </summary>
public class m_Gift
{
	public int itemId;
	public int charaId;
	public int relashipExpVol;
	public int returnRate;
	public int prizeRateNo;
	public int reactionId;
	public int returnReactionId;
    public int reactionId2;
    public int returnReactionId2;

    public int ReactionId2 { get { return reactionId2 == 0 ? reactionId : reactionId2; } }
    public int ReturnReactionId2 { get { return returnReactionId2 == 0 ? returnReactionId : returnReactionId2; } }
}
