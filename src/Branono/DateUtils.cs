using System;

namespace Branono
{
	/// <summary>
	/// Unix time stamps in whole seconds.
	/// </summary>
	public class DateUtils
	{
		private static readonly DateTime _Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		// ---

		public static long TimeStamp()
		{
			return TimeStamp(DateTime.UtcNow);
		}

		/// <summary>
		/// A local date is converted to UTC first; an unspecified one is read as UTC, so a date
		/// built from new DateTime(1970, 1, 1).AddSeconds(t) gives t back.
		/// </summary>
		public static long TimeStamp(DateTime date)
		{
			if (date.Kind == DateTimeKind.Local)
			{
				date = date.ToUniversalTime();
			}

			return (long)Math.Floor((date - _Epoch).TotalSeconds);
		}
	}
}
