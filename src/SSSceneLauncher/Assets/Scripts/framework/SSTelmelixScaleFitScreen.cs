using UnityEngine;

// this script used to scale this in screen
public class SSTelmelixScaleFitScreen : SSTelmelix {
	// resize only x axis
	public override void UpdateTelmelix(bool isPortrait) {
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;

		float scale = screenWidth*SSTelmelixManager.Instance.baseHeight/(screenHeight*SSTelmelixManager.Instance.baseWidth);

		transform.localScale = new Vector3(scale, 1f, 1f);
	}
}
