/*
 * Serializable HttpSendDataBase subclass holding work and game ids, a log, two scores and a nested
 * Result.
 */
using System;

[Serializable]
public class HttpSendData_work_EndMiniGame : HttpSendDataBase
{
	public int u_workId;
	public int gameId;
	public string log;
	public int totalScore;
	public int maxSerifScore;
	public HttpSendData_work_EndMiniGame.Result result;
	/// <summary>
	/// Values step by ten from Failure 10 to Perfect 40, so an unset field's default of 0 matches
	/// no member.
	/// </summary>
	public enum Result
	{
		Failure = 10,
		Normal = 20,
		Good = 30,
		Perfect = 40
	}
}
