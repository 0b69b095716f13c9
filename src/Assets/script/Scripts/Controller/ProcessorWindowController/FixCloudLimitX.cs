/*
 * Sets local x from a page index using a page width of 640. With page 2 and addX 250, x is 1530.
 */
using UnityEngine;

public class FixCloudLimitX : MonoBehaviour {

	[SerializeField]
	private int addX = 250;
	public void FixPage(int page)
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.x = page*640 + addX;

		transform.localPosition = localPosition;
	}
}
