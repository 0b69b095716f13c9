// Stand-in for the GCM push plug-in's GCMManager: registration is recorded; its answer (GCMEventListener) comes only when raised.
public class GCMManager
{
	// Test hooks: the last registration asked for.
	public static string SenderId, Title;

	public static void Init(string senderId, string title, string activityName)
	{
		SenderId = senderId;
		Title = title;
	}
}
