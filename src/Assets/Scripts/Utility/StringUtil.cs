public static class StringUtil
{
	/// <summary>
	/// Countdown text of a number of seconds: "hh:mm:ss".
	/// </summary>
	public static string ConvertTimeToText(float seconds)
	{
		if (seconds < 0f) {
			seconds = 0f;
		}
		long total = (long)seconds;
		return string.Format("{0:D2}:{1:D2}:{2:D2}", total / 3600, (total / 60) % 60, total % 60);
	}

	/// <summary>
	/// The value padded with leading zeros to the given width, e.g. (7, 3) -> "007".
	/// </summary>
	public static string AddZeroChar(int value, int width)
	{
		return value.ToString().PadLeft(width, '0');
	}
}
