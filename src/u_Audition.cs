/*
 * Serializable plain class holding an auditionId, times, best score and chain, rank fields, four
 * chall counters and npcId.
 */
using System;

[Serializable]
public class u_Audition
{
	public int auditionId;

	public int clearedTime;

	public int lastStartTime;

	public int maxScore;

	public int maxChain;

	public int scoreMaxRank;

	public int chainMaxRank;

	public int challSCleared;

	public int challACleared;

	public int challBCleared;

	public int challCCleared;

	public int npcId;

	/// <summary>
	/// C through S step by ten up from None = 0. scoreMaxRank and chainMaxRank are plain ints, not
	/// this enum type.
	/// </summary>
	public enum MaxRankParam
	{
		None = 0,
		C = 10,
		B = 20,
		A = 30,
		S = 40
	}
}
