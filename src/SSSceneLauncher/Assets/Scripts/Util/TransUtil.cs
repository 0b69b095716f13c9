using UnityEngine;

// Re-parenting with a clean local transform: each ResetTransform* puts t under parent (a null parent
// keeps the current one), resets its local position, rotation and scale, then sets the named values.
public static class TransUtil
{
	public static void ResetTransform(Transform t, Transform parent)
	{
		if (parent != null) {
			// Assigning parent keeps the world pose, so the local values are reset after it.
			t.parent = parent;
		}
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}

	// Same place, rotation and scale as `like` (taken locally: like is usually a child of parent too).
	public static void ResetTransform(Transform t, Transform parent, Transform like)
	{
		ResetTransform(t, parent);
		t.localPosition = like.localPosition;
		t.localRotation = like.localRotation;
		t.localScale = like.localScale;
	}

	public static void ResetTransformXYZ(Transform t, Transform parent, float x, float y, float z)
	{
		ResetTransform(t, parent);
		t.localPosition = new Vector3(x, y, z);
	}

	public static void ResetTransformY(Transform t, Transform parent, float y)
	{
		ResetTransformXYZ(t, parent, 0f, y, 0f);
	}

	public static void ResetTransformZ(Transform t, Transform parent, float z)
	{
		ResetTransformXYZ(t, parent, 0f, 0f, z);
	}

	public static void ResetTransformXYZScale(Transform t, Transform parent, float scale)
	{
		ResetTransform(t, parent);
		t.localScale = new Vector3(scale, scale, scale);
	}

	// At x, scaled to nothing (it pops in afterwards).
	public static void ResetTransformXScaleZero(Transform t, Transform parent, float x)
	{
		ResetTransformXYZ(t, parent, x, 0f, 0f);
		t.localScale = Vector3.zero;
	}

	/// <summary>
	/// Only x changes; y and z keep their values.
	/// </summary>
	public static void SetTransformLocalScaleX(Transform t, float x)
	{
		Vector3 scale = t.localScale;
		scale.x = x;
		t.localScale = scale;
	}

	/// <summary>
	/// Extension method, callable as t.SetTransformLocalPosX(x); only x changes.
	/// </summary>
	public static void SetTransformLocalPosX(this Transform t, float x)
	{
		Vector3 position = t.localPosition;
		position.x = x;
		t.localPosition = position;
	}
}
