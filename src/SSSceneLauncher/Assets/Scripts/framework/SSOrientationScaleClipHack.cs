/*
 * Scales a UIPanel clip to the screen ratio, then shifts the clip and the object by amounts
 * proportional to how far that ratio is from the base ratio.
 */
using UnityEngine;

// this script used to hack when aspect ratio of 5.5inch phone and 3.5 inch phone are the same
public class SSOrientationScaleClipHack : SSOrientation
{
	
	const float MAX_RATIO = 2.0f/3;
	
	bool isUpdated = false;
	
	public float clipWidth;
	public float clipHeight;
	
	public override void UpdateOrientation(bool isPortrait) {
		
		// Runs only once per component, so later screen changes leave the clip untouched.
		if(isUpdated) {
			return;
		}
		
		isUpdated = true;
		
		UIPanel panel = GetComponent<UIPanel>();
		if(panel == null) {
			return;
		}
		
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		float scale = 1.0f;
		float curRatio = (float)screenWidth/screenHeight;
		float originalRation = SSOrientationManager.Instance.baseWidth/SSOrientationManager.Instance.baseHeight;
		
		// Ratios above 0.6766667 are clamped to 2/3; with 640x1136, scale is 0.6667/0.5634 ≈
		// 1.183.
		if(curRatio > 0.6766667f) {
			curRatio = MAX_RATIO;
		}
		
		scale = curRatio/originalRation;
		
		float baseRatio = SSOrientationManager.Instance.baseWidth/SSOrientationManager.Instance.baseHeight;
		float curRatioCheck = curRatio;
		
		// Example: a 768x1024 screen is clamped to 0.6667, so dif is about 1.033, giving yofs
		// -20.7, yofs2 72.3 and yofs3 -85.7; a 640x1136 screen gives 0 for all three.
		float dif = (curRatioCheck-baseRatio)/0.1f;
		
		float yofs = -20 * dif;
		float yofs2 = 70 * dif;
		float yofs3 = -83 * dif;
		
		panel.clipRange = new Vector4(panel.clipRange.x, panel.clipRange.y+yofs2, clipWidth * scale, panel.clipRange.w + yofs);
		
		Vector3 pos = this.transform.localPosition;
		this.transform.localPosition = new Vector3(pos.x, pos.y+yofs3, pos.z);
	}
}
