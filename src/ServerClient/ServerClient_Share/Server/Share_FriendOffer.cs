/// <summary>
/// Friend request between two users; state holds a State value, which starts at 1.
/// </summary>
[System.Serializable]
public class s_FriendOffer
{
	public int fromUserId;
	public int toUserId;
	public enum State
	{
		None=1,
		Looked=2,
		Ok=3,
		Ng=4,
		Cancel=5,
	}
	public int state;
	public int regTime;
}
