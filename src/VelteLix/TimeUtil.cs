using System;

namespace VelteLix
{
	public class TimeUtil
	{
		public TimeUtil()
		{
		}

		/// <summary>
		/// This machine's clock in milliseconds since 1970-01-01 UTC.
		/// </summary>
		public static long currentTimeMillis()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		/// <summary>
		/// The server's clock: this machine's clock plus GameData.serverTimeDelay.
		/// </summary>
		public static long serverTimeMillis()
		{
			return currentTimeMillis() + GameData.serverTimeDelay;
		}

		/// <summary>
		/// Time left of a period of durationMillis that began at startMillis (server time), as
		/// "mm:ss"; "00:00" once it is over. Example: 20 min from 19 min 30 s ago gives "00:30".
		/// </summary>
		public static string compareTimeTwo(long startMillis, long durationMillis)
		{
			long left = startMillis + durationMillis - serverTimeMillis();
			if(left < 0)
			{
				left = 0;
			}
			long seconds = left / 1000;
			return StringUtil.zeroPadding(string.Empty + seconds / 60, 2) + ":" + StringUtil.zeroPadding(string.Empty + seconds % 60, 2);
		}
	}
}
