// Stand-in for Prime31's EtceteraAndroid (device notifications, alerts, review prompts): records what was asked.
using System.Collections.Generic;

public class EtceteraAndroid
{
	public class Notification
	{
		public int id;
		public long secondsFromNow;
		public string title, tickerText;
	}

	public class Alert
	{
		public string message;
	}

	// Test hooks: what the game asked of the device.
	public static readonly List<Notification> ScheduledNotifications = new List<Notification>(); // pending ones
	public static readonly List<int> CancelledNotifications = new List<int>();
	public static readonly List<Alert> ShownAlerts = new List<Alert>();
	public static readonly List<string> ReviewRequests = new List<string>(); // the titles asked with
	static int lastNotificationId;

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		Notification n = new Notification { id = ++lastNotificationId, secondsFromNow = secondsFromNow, title = title, tickerText = tickerText };
		ScheduledNotifications.Add(n);
		return n.id;
	}

	public static void cancelNotification(int notificationId)
	{
		ScheduledNotifications.RemoveAll(n => n.id == notificationId);
		CancelledNotifications.Add(notificationId);
	}

	// The device would report a notification that launched the app; here no notification ever launches it.
	public static void checkForNotifications()
	{
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		ShownAlerts.Add(new Alert { message = message });
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore = false)
	{
		ReviewRequests.Add(title);
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore = false)
	{
		ReviewRequests.Add(title);
	}
}
