/*
 * Records the object's local position at Start and restores it on request, showing the tab menu
 * again.
 */
using UnityEngine;

public class SlidingRoot : MonoBehaviour {
	
	private Vector3 originalPosition;
	
	void Start() {
		originalPosition = this.gameObject.transform.localPosition;
	}
	
	public void MoveToOriginalPosition() {
		// If this runs before Start, originalPosition is still the zero vector.
		this.gameObject.transform.localPosition = originalPosition;
		SSSceneManager.Instance.ShowTabMenu(true);
	}
}
