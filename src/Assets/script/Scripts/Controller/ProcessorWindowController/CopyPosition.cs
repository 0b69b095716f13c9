/*
 * Snaps this object once to a source transform's world position after a short frame delay, then
 * removes the component.
 */
using UnityEngine;

public class CopyPosition : MonoBehaviour
{

	[SerializeField]
	private Transform source;
	[SerializeField]
	private bool freeZ;

	/// <summary>
	/// The counter starts at 0, so the first three Updates only count and the copy happens on the
	/// fourth. While source is null it keeps counting and copies on the first frame source is set.
	/// </summary>
	int i;
	void Update()
	{
		if(i > 2 && source != null)
		{
			Vector3 position = source.position;
			if(freeZ)
			{
				// With freeZ on, the object keeps its own depth and takes only x and y from the
				// source.
				position.z = transform.position.z;
			}
			transform.position = position;
			// Destroying this component stops further Updates; the GameObject itself stays.
			Destroy(this);
		}
		i++;
	}
}
