using UnityEngine;

// TweenPosition (local position) started with an explicit start, end and easing.
public class TweenPosition2 : TweenPosition
{
	public static TweenPosition2 Begin(GameObject go, float duration, UITweener.Method method, Vector3 from, Vector3 to)
	{
		TweenPosition2 comp = UITweener.Begin<TweenPosition2>(go, duration);
		comp.method = method;
		comp.from = from;
		comp.to = to;
		// A zero or negative duration applies the end position at once and leaves the tween
		// disabled.
		if (duration <= 0f) {
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	// Stops and removes the tween of go, if any.
	public static void DestroyTween(GameObject go)
	{
		TweenPosition2 comp = go.GetComponent<TweenPosition2>();
		if (comp != null) {
			// Disabled first, since Destroy only takes effect at the end of the frame.
			comp.enabled = false;
			Destroy(comp);
		}
	}
}
