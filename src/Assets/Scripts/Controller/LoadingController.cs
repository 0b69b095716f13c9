/*
 * Shows the string passed to Set as the title text; null data leaves the current title untouched.
 */
using UnityEngine;

public class LoadingController : SSController {

	[SerializeField] UILabelAutoSize title;
	#region implemented abstract members of SSController

	public override void Set (object data)
	{
		if (data != null) {
			title.text = (string)data;
			if (Global.IsDebug) {
				Debug.Log ("LoadingController.Set: " + title.text);
			}
		}
	}
	#endregion
}
