using System;

/// <summary>
/// 汎用処理（時間の変換）
/// </summary>
public static class CommonUtil
{
	// UNIX時間の基準
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// UNIX時間（秒）→ DateTime（端末のローカル時間）
	/// </summary>
	public static DateTime ut2dt(int unixtime)
	{
		return UnixEpoch.AddSeconds(unixtime).ToLocalTime();
	}

	/// <summary>
	/// DateTime → UNIX時間（秒） Kind未指定はローカル時間として扱う
	/// </summary>
	public static int dt2ut(DateTime dt)
	{
		return (int)(dt.ToUniversalTime() - UnixEpoch).TotalSeconds;
	}

	/// <summary>
	/// 端末の現在時刻（UNIX時間・秒）
	/// </summary>
	public static int deviceTime
	{
		get { return dt2ut(DateTime.Now); }
	}
}
