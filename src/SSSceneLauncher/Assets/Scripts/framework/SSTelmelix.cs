using UnityEngine;

public class SSTelmelix : MonoBehaviour {
	void Start() {
		SSTelmelixManager.Instance.Add(this);
		UpdateTelmelix(SSTelmelixManager.Instance.isPortrait());
	}
	
	void OnDestroy() {
		SSTelmelixManager.Instance.Remove(this);
	}
	
	public virtual void UpdateTelmelix(bool isPortrait) {
	}
	
	public virtual int GetPriority() {
		return 0;
	}
}
