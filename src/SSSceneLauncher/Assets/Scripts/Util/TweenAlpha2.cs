using UnityEngine;

// TweenAlpha started with an explicit start alpha (the popup shields' fade in and out).
public class TweenAlpha2 : TweenAlpha
{
	public static TweenAlpha2 Begin(GameObject go, float duration, float from, float to)
	{
		TweenAlpha2 comp = UITweener.Begin<TweenAlpha2>(go, duration);
		comp.method = UITweener.Method.Linear;
		comp.from = from;
		comp.to = to;
		// A zero or negative duration applies the end alpha at once and leaves the tween disabled.
		if (duration <= 0f) {
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
