/*
 * Moves each transform in objects to the world x of the anchor at the same index, keeping its own
 * local y and z. The objects array must be at least as long as anchors. The move runs one frame
 * after an orientation change and again on the next frame.
 */
using UnityEngine;
using System.Collections;

public class SSOrientationAnchor : SSOrientation {
	public Transform[] anchors;
	public Transform[] objects;
	
	public override void UpdateOrientation(bool isPortrait)
	{
		StartCoroutine(IEUpdateOrientation());
	}
	
	IEnumerator IEUpdateOrientation()
	{
		yield return null;
		Imme();
		yield return null;
		Imme();
	}
	
	void Imme()
	{
		int length = anchors.Length;
		for(int i = 0;i < length;i ++)
		{
			// The local position is saved first, because setting the world position also shifts
			// the local y and z.
			Vector3 posLocalObj = objects[i].localPosition;
			objects[i].position = new Vector3(anchors[i].position.x, objects[i].position.y, objects[i].position.z);
			objects[i].localPosition = new Vector3(objects[i].localPosition.x, posLocalObj.y, posLocalObj.z);
		}
	}
}
