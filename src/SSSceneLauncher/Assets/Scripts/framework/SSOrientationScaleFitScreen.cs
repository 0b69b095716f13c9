using UnityEngine;

// this script used to scale this in screen
public class SSOrientationScaleFitScreen : SSOrientation {
	// resize only x axis
	public override void UpdateOrientation(bool isPortrait) {
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;

		// Screen ratio over base ratio: 768x1024 against 640x1136 gives about 1.33. Only x is
		// scaled.
		float scale = screenWidth*SSOrientationManager.Instance.baseHeight/(screenHeight*SSOrientationManager.Instance.baseWidth);

		transform.localScale = new Vector3(scale, 1f, 1f);
	}
}
