using UnityEngine;

// TweenScale started with an explicit start, end and easing (the panels' show/hide, pop-ins).
public class TweenScale2 : TweenScale
{
	public static TweenScale2 Begin(GameObject go, float duration, UITweener.Method method, Vector3 from, Vector3 to)
	{
		TweenScale2 comp = UITweener.Begin<TweenScale2>(go, duration);
		comp.method = method;
		comp.from = from;
		comp.to = to;
		// A zero or negative duration applies the end scale at once and leaves the tween disabled.
		if (duration <= 0f) {
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	// Stops and removes the tween of go, if any.
	public static void DestroyTween(GameObject go)
	{
		TweenScale2 comp = go.GetComponent<TweenScale2>();
		if (comp != null) {
			// Disabled first, since Destroy only takes effect at the end of the frame.
			comp.enabled = false;
			Destroy(comp);
		}
	}
}
