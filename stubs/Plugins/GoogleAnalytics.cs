// Stand-in for the Google Analytics plug-in: screens and events are recorded, nothing is sent.
using System.Collections.Generic;

public class GoogleAnalytics
{
	// Test hooks: screen names; events as "category|action|label|value".
	public static readonly List<string> SentScreens = new List<string>();
	public static readonly List<string> SentEvents = new List<string>();

	public static void SendViewScreen(string screenName)
	{
		SentScreens.Add(screenName);
	}

	public static void SendEvent(string category, string action, string label, long value)
	{
		SentEvents.Add(category + "|" + action + "|" + label + "|" + value);
	}
}
