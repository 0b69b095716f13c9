using UnityEngine;

//set position or scale of this when screen size change
public class SSOrientationTransform : SSOrientation {
	
	public Vector3 _portraitLocalPos = Vector3.zero;//position in portrait
	public Vector3 _portraitLocalScale = Vector3.one;
	public Vector3 _landscapeLocalPos = Vector3.zero;//position in landscape
	public Vector3 _landscapeLocalScale = Vector3.one;

	/// <summary>
	/// Width strictly less than height selects the portrait values. A square screen takes the
	/// landscape values.
	/// </summary>
	public override void UpdateOrientation(bool isPortrait) {
		if(isPortrait) {
			transform.localPosition = _portraitLocalPos;
			transform.localScale = _portraitLocalScale;
		} else {
			transform.localPosition = _landscapeLocalPos;
			transform.localScale = _landscapeLocalScale;
		}
	}
}
