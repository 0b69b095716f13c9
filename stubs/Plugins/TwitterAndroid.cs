// Stand-in for Prime31's TwitterAndroid (Twitter sign-in and posting plug-in): calls are recorded; answers come through TwitterAndroidManager when raised.
using System.Collections.Generic;

public class TwitterAndroid
{
	// Test hooks.
	public static readonly List<string> StatusUpdates = new List<string>();

	public static void init(string consumerKey, string consumerSecret)
	{
	}

	public static void postStatusUpdate(string status, byte[] image)
	{
		StatusUpdates.Add(status);
	}
}
