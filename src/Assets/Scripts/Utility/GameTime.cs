using System;

/// <summary>
/// The game clock.
/// </summary>
public static class GameTime
{
	public static DateTime Now
	{
		get { return DateTime.Now; }
	}
}
