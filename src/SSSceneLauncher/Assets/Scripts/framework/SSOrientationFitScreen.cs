/*
 * Fills the screen by resetting the local position and scaling by the ratio between the base
 * aspect and the screen aspect.
 */
using UnityEngine;

// this script used to adjust this object in whole screen
public class SSOrientationFitScreen : SSOrientation {
	public override void UpdateOrientation(bool isPortrait) {
		if(isPortrait) {
			transform.localPosition = Vector3.zero;

			// Portrait example: base 640/1136 = 0.5634 on a 1080x1920 screen (0.5625) gives a y
			// scale of about 1.0016.
			float aspect = (SSOrientationManager.Instance.baseWidth/SSOrientationManager.Instance.baseHeight) / ((float)(Screen.width)/Screen.height);

			transform.localScale = new Vector3(1f, aspect, 1f);
		} else {
			transform.localPosition = Vector3.zero;

			float aspect1 = (float)(Screen.width)/Screen.height;
			float aspect2 = SSOrientationManager.Instance.baseWidth/SSOrientationManager.Instance.baseHeight;

			// Landscape example: 1920x1080 gives a scale of (1.778, 0.5634, 1) with the default
			// base size.
			transform.localScale = new Vector3(aspect1, aspect2, 1f);
		}
	}

}
