using UnityEngine;

// scale in fit with screen
public class SSTelmelixScaleFitWidth : SSTelmelix {
	
	// resize x and y axis with the same y and z axis
	public override void UpdateTelmelix(bool isPortrait) {
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		float scale = screenWidth*SSTelmelixManager.Instance.baseHeight/(screenHeight*SSTelmelixManager.Instance.baseWidth);
		
		transform.localScale = new Vector3(scale, scale, 1f);
	}
}
