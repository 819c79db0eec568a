/// <summary>
/// Holds one reward to show, tagged with a RewardKind and with a ShowNumber that picks how it is
/// displayed. Each non-copy constructor sets the kind, the show number and one payload, and leaves
/// the other fields at their defaults. The copy constructors take the listed fields from another
/// prize: one keeps that prize's show number and the other replaces it. RewardScenario.SetReward
/// branches on the Story, StoryRead, Audition and End show numbers.
/// </summary>
public class WorkShowPrize
{
	public enum RewardKind
	{
		Type = 0,
		General = 1,
		Card = 5,
		Dress = 6,
		DressUp = -6,
		PlayerExpUp = 12,
		PlayerLevelUp = -12,
		CardLevelUp = -15,
		CardLimitBreak = -25,
		LeagueClassUp = 90,
		LeagueRankUp = 91,
		LeagueRankFix = 93,
		Relaship = 100,
		RelashipUp = 97,
		RelashipLevelUp = 98,
		Scenario = 99
	}

	public enum ShowNumber
	{
		LeagueClassUp = 0,
		LeagueRankUp = 1,
		LeagueRankFix = 2,
		Relaship = 3,
		Point = 4,
		Item = 5,
		Card = 6,
		Dress = 7,
		DressUp = 8,
		CardLevelUp = 9,
		CardLimitBreak = 10,
		PlayerExpUp = 11,
		PlayerLevelUp = 12,
		Type = 13,
		Audition = 14,
		Story = 15,
		StoryRead = 16,
		WorkTime = 17,
		End = 99
	}

	public RewardKind rewardKind;

	public ShowNumber showNum;

	public u_Item uItem;

	public u_Point uPoint;

	public u_Serif uSerif;

	public u_Dress uDress;

	public u_Chara uChara;

	public int uScenario;

	public int uWorkTime;

	public int uWorkId;

	public leagueRankChange lRankChange;

	public bool baseExpUp;

	public bool baseLevelUp;

	public int baseLv;

	public int baseStamina;

	public int basePoint;

	public int friendNum;

	public u_Serif baseSerif;

	public WorkShowPrize(WorkShowPrize _prize)
	{
		rewardKind = _prize.rewardKind;
		uItem = _prize.uItem;
		uPoint = _prize.uPoint;
		uSerif = _prize.uSerif;
		uDress = _prize.uDress;
		uChara = _prize.uChara;
		uScenario = _prize.uScenario;
		uWorkTime = _prize.uWorkTime;
		uWorkId = _prize.uWorkId;
		lRankChange = _prize.lRankChange;
		baseLv = _prize.baseLv;
		baseStamina = _prize.baseStamina;
		basePoint = _prize.basePoint;
		baseSerif = _prize.baseSerif;
		friendNum = _prize.friendNum;
		showNum = _prize.showNum;
	}

	/// <summary>
	/// Copies the same fields as the first constructor, except that showNum comes from the
	/// argument.
	/// </summary>
	public WorkShowPrize(WorkShowPrize _prize, ShowNumber _showNum)
	{
		rewardKind = _prize.rewardKind;
		uItem = _prize.uItem;
		uPoint = _prize.uPoint;
		uSerif = _prize.uSerif;
		uDress = _prize.uDress;
		uChara = _prize.uChara;
		uScenario = _prize.uScenario;
		uWorkTime = _prize.uWorkTime;
		uWorkId = _prize.uWorkId;
		lRankChange = _prize.lRankChange;
		baseLv = _prize.baseLv;
		baseStamina = _prize.baseStamina;
		basePoint = _prize.basePoint;
		baseSerif = _prize.baseSerif;
		friendNum = _prize.friendNum;
		showNum = _showNum;
	}

	public WorkShowPrize(RewardKind _kind, u_Item _uItem, ShowNumber _showNum)
	{
		rewardKind = _kind;
		uItem = _uItem;
		showNum = _showNum;
	}

	public WorkShowPrize(RewardKind kind, u_Point _uPoint, ShowNumber _showNum)
	{
		rewardKind = kind;
		uPoint = _uPoint;
		showNum = _showNum;
	}

	public WorkShowPrize(RewardKind kind, u_Serif _uSerif, ShowNumber _showNum)
	{
		rewardKind = kind;
		uSerif = _uSerif;
		// The serif constructor is the only non-copy constructor that creates a baseSerif. The
		// others leave it at its default unless it is copied from another prize.
		baseSerif = new u_Serif();
		showNum = _showNum;
	}

	public WorkShowPrize(RewardKind kind, u_Dress _uDress, ShowNumber _showNum)
	{
		rewardKind = kind;
		uDress = _uDress;
		showNum = _showNum;
	}

	public WorkShowPrize(RewardKind kind, u_Chara _uChara, ShowNumber _showNum)
	{
		rewardKind = kind;
		uChara = _uChara;
		showNum = _showNum;
	}

	/// <summary>
	/// Same as the u_Chara constructor above, plus a friend count.
	/// </summary>
	public WorkShowPrize(RewardKind kind, u_Chara _uChara, int _friendNum, ShowNumber _showNum)
	{
		rewardKind = kind;
		uChara = _uChara;
		friendNum = _friendNum;
		showNum = _showNum;
	}

	/// <summary>
	/// A single int is taken as a scenario id, while two ints are taken as a work id and a work
	/// time. This matches the two RewardScenario.SetReward overloads.
	/// </summary>
	public WorkShowPrize(RewardKind kind, int _uScenario, ShowNumber _showNum)
	{
		rewardKind = kind;
		uScenario = _uScenario;
		showNum = _showNum;
	}

	public WorkShowPrize(RewardKind kind, int _uWorkId, int _uWorkTime, ShowNumber _showNum)
	{
		rewardKind = kind;
		uWorkId = _uWorkId;
		uWorkTime = _uWorkTime;
		showNum = _showNum;
	}

	public WorkShowPrize(RewardKind kind, leagueRankChange _lrc, ShowNumber _showNum)
	{
		rewardKind = kind;
		lRankChange = _lrc;
		showNum = _showNum;
	}
}
