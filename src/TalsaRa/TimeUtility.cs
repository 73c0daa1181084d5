/*
 * Unix time helpers for SimpleLogger's header: the current Unix time, and a Unix time as the date
 * and time in Japan (UTC+9).
 */
using System;

namespace TalsaRa
{
	public static class TimeUtility
	{
		static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long GetLocalUnix()
		{
			return (long)(DateTime.UtcNow - UnixEpoch).TotalSeconds;
		}

		public static DateTime ConvertUnixToJST(long unix)
		{
			return UnixEpoch.AddSeconds(unix).AddHours(9);
		}
	}
}
