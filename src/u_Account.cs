/*
 * Serializable plain class holding a pw string, an integer pwLimitTime and a pwEnable flag.
 */
using System;

[Serializable]
public class u_Account
{
	public string pw;

	public int pwLimitTime;

	public bool pwEnable;
}
