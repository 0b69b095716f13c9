/*
 * Shows a live hours:minutes:seconds countdown in a label for a limit given in minutes from a
 * start time, and stops updating once the time runs out.
 */
using UnityEngine;
using System;

public class AutoCountDown : MonoBehaviour
{
	public UILabel label;

	private DateTime startTime;
	private float limitTime;
	private bool running;

	public void StartCountDown (DateTime time, float limit)
	{
		startTime = time;
		limitTime = limit;
		running = true;
	}

	/// <summary>
	/// A 90-minute limit started 30 min 15 s ago leaves 59:45, shown as 00:59:45. Hours use
	/// TotalHours, so they do not wrap at a day. Once the span goes negative, updates stop and the
	/// last text stays.
	/// </summary>
	void Update ()
	{
		if (running) {
			TimeSpan realSpan = DateTime.Now.Subtract (startTime);
			TimeSpan limitSpan = TimeSpan.FromMinutes((double)limitTime);
			TimeSpan span = limitSpan.Subtract(realSpan);
			if (span.TotalSeconds >= 0) {
				string remaining = string.Format ("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds, span.Milliseconds);
				label.SetTextCustomize (remaining);
			} else {
				running = false;
			}
		}
	}
}
