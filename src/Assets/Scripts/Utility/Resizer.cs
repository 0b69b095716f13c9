/*
 * Scales a vector uniformly so it fits inside a bounding size while keeping its proportions.
 */
using UnityEngine;

public class Resizer
{
	public static Vector2 ResizeAspect (Vector2 input, Vector2 max)
	{
		Vector2 rate = new Vector2 ();
		rate.x = max.x / input.x;
		rate.y = max.y / input.y;
		// The smallest ratio wins: input (200,100) and max (100,100) give rates (0.5,1), so the
		// result is (100,50).
		float aspect = Mathf.Min (rate.x, rate.y);
		return input * aspect;
	}

	public static Vector3 ResizeAspect (Vector3 input, Vector3 max)
	{
		Vector3 rate = new Vector3 ();
		rate.x = max.x / input.x;
		rate.y = max.y / input.y;
		rate.z = max.z / input.z;
		float aspect = Mathf.Min (new float[] {rate.x, rate.y, rate.z});
		return input * aspect;
	}
}
