using UnityEngine;

//
// this script used to change clip size of panel depend on screen size
//
public class SSOrientationScaleClip : SSOrientation {
	
	const float MAX_RATIO = 2.0f/3;

	public float clipWidth;//width of adjusted clip
	public float clipHeight;//height of adjusted clip

	public override void UpdateOrientation(bool isPortrait) {
		UIPanel panel = GetComponent<UIPanel>();
		if(panel == null) {
			return;
		}
		
		float scale = 1.0f;
		float curRatio = (float)Screen.width/Screen.height;
		float originalRation = SSOrientationManager.Instance.baseWidth/SSOrientationManager.Instance.baseHeight;
		
		// Ratios above the threshold are clamped to MAX_RATIO (2/3), which caps how far the clip
		// grows.
		if(curRatio > 0.6766667f) {
			curRatio = MAX_RATIO;
		}
		
		// With the 640x1136 base (about 0.563), the clamped 2/3 gives a scale of about 1.18.
		scale = curRatio/originalRation;
		
		panel.clipRange = new Vector4(panel.clipRange.x, panel.clipRange.y, clipWidth * scale, clipHeight * scale);
	}
}
