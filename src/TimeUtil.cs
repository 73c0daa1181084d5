/*
 * Unix time for the Time table and the countdown texts: seconds since 1970 (UTC), and a number of
 * seconds as h:mm:ss.
 */
using System;

public static class TimeUtil
{
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static long GetUnixTime(DateTime dateTime)
	{
		return (long)(dateTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
	}

	public static string ChangeFormat(long seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, seconds));
		return string.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
	}
}
