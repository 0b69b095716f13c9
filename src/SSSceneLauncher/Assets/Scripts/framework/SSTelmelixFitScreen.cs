using UnityEngine;

// this script used to adjust this object in whole screen
public class SSTelmelixFitScreen : SSTelmelix {
	public override void UpdateTelmelix(bool isPortrait) {
		if(isPortrait) {
			transform.localPosition = Vector3.zero;

			float aspect = (SSTelmelixManager.Instance.baseWidth/SSTelmelixManager.Instance.baseHeight) / ((float)(Screen.width)/Screen.height);

			transform.localScale = new Vector3(1f, aspect, 1f);
		} else {
			transform.localPosition = Vector3.zero;

			float aspect1 = (float)(Screen.width)/Screen.height;
			float aspect2 = SSTelmelixManager.Instance.baseWidth/SSTelmelixManager.Instance.baseHeight;

			transform.localScale = new Vector3(aspect1, aspect2, 1f);
		}
	}

}
