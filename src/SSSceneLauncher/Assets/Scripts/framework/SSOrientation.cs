/*
 * Registers with SSOrientationManager on Start and applies the current orientation at once, then
 * unregisters on destroy; subclasses override UpdateOrientation and GetPriority.
 */
using UnityEngine;

public class SSOrientation : MonoBehaviour {
	void Start() {
		SSOrientationManager.Instance.Add(this);
		UpdateOrientation(SSOrientationManager.Instance.isPortrait());
	}
	
	void OnDestroy() {
		SSOrientationManager.Instance.Remove(this);
	}
	
	public virtual void UpdateOrientation(bool isPortrait) {
	}
	
	public virtual int GetPriority() {
		return 0;
	}
}
