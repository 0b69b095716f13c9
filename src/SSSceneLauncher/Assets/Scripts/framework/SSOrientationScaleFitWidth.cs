using UnityEngine;

// scale in fit with screen
public class SSOrientationScaleFitWidth : SSOrientation {
	
	// resize x and y axis with the same y and z axis
	public override void UpdateOrientation(bool isPortrait) {
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		// The same factor goes on x and y, so proportions are kept while the width follows the
		// screen.
		float scale = screenWidth*SSOrientationManager.Instance.baseHeight/(screenHeight*SSOrientationManager.Instance.baseWidth);
		
		transform.localScale = new Vector3(scale, scale, 1f);
	}
}
