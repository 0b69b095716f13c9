using UnityEngine;

// Moves an object along a smooth (Catmull-Rom) curve through path[1] .. path[n-2]. The callers leave the
// two end slots empty: Begin makes them up by mirroring the second point over the first and the
// second-last over the last, so the curve leaves the start and reaches the end in a natural direction.
public class TweenPositionPath : TweenPosition
{
	private Vector3[] points;
	private bool local = true;

	public static TweenPosition Begin(GameObject go, float duration, UITweener.Method method, bool ignoreTimeScale,
		string callWhenFinished, Vector3[] path, bool local = true)
	{
		TweenPositionPath comp = UITweener.Begin<TweenPositionPath>(go, duration);
		comp.method = method;
		comp.ignoreTimeScale = ignoreTimeScale;
		comp.callWhenFinished = callWhenFinished;
		comp.local = local;

		int last = path.Length - 1;
		comp.points = (Vector3[])path.Clone();
		comp.points[0] = path[1] + (path[1] - path[2]);
		comp.points[last] = path[last - 1] + (path[last - 1] - path[last - 2]);
		comp.from = path[1];
		comp.to = path[last - 1];
		if (duration <= 0f) {
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Vector3 position = PointAt(Mathf.Clamp01(factor));
		if (local) {
			transform.localPosition = position;
		} else {
			transform.position = position;
		}
	}

	// Point of the curve at t (0 = path[1], 1 = path[n-2]).
	private Vector3 PointAt(float t)
	{
		int sections = points.Length - 3;
		int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - i;
		Vector3 a = points[i], b = points[i + 1], c = points[i + 2], d = points[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b);
	}
}
