/// <summary>
/// Formats a number of seconds as a zero-padded "mm:ss" string, returning "00:00" for anything
/// under one second and dropping fractions. For example, 125.7 gives 2 minutes and 5 seconds, so
/// "02:05". Minutes are not capped, so 6000 seconds gives "100:00".
/// </summary>
public class TimeUtils
{
	public static string GetStringFromSecond( int seconds )
	{
		return TimeUtils.GetStringFromSecond( seconds * 1.0f );
	}

	public static string GetStringFromSecond( float seconds )
	{
		if( seconds < 1 )
		{
			return "00:00";
		}

		int minutes = (int)( seconds / 60 );
		int secs = (int)( seconds - ( minutes * 60 ) );

		string minutesStr = minutes.ToString();
		string secondsStr = secs.ToString();

		while( minutesStr.Length < 2 )
		{
			minutesStr = "0" + minutesStr;
		}

		while( secondsStr.Length < 2 )
		{
			secondsStr = "0" + secondsStr;
		}

		return minutesStr + ":" + secondsStr;
	}
}
