/*
 * Serializable plain class holding dressId, abilityId and two integer times, regTime and delTime.
 */
using System;

[Serializable]
public class u_Ability
{
	public int dressId;

	public int abilityId;

	public int regTime;

	public int delTime;
}
