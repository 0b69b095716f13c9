using UnityEngine;

// used for adapt this object to whole Width of current screen (phone or tablet)
public class SSOrientationFitWidth : SSOrientation {
		
	public Vector3 _landscapeLocalPos = Vector3.zero;
	public Vector3 _landscapeLocalScale = Vector3.one;

	public override void UpdateOrientation(bool isPortrait) {
		if(isPortrait) {
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
		} else {
			transform.localPosition = _landscapeLocalPos;
			// Landscape stretches x by the screen's width/height, e.g. 1136x640 gives about 1.78.
			// y and z come from the serialized scale.
			float scale = ((float)Screen.width) / ((float)Screen.height);
			transform.localScale = new Vector3(scale, _landscapeLocalScale.y, _landscapeLocalScale.z);
		}
	}
}
