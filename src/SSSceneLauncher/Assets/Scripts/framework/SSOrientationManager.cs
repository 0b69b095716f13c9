/*
 * Keeps a list of SSOrientation components. Whenever the screen size changes, it calls each one's
 * UpdateOrientation in ascending GetPriority order. Portrait means width < height, so a square
 * screen counts as landscape.
 */
using UnityEngine;
using System.Collections.Generic;

public class SSOrientationManager : MonoBehaviour {
	List<SSOrientation> _orientations = new List<SSOrientation>();
	
	[SerializeField]float _baseWidth = 640;
	[SerializeField]float _baseHeight = 1136;
	
	int _curWidth;
	int _curHeight;
	
	static SSOrientationManager _instance;
	
	public float baseWidth {
		get { return _baseWidth; }
	}
	
	public float baseHeight {
		get { return _baseHeight; }
	}
	
	public static SSOrientationManager Instance {
		get { return _instance; }
	}
	
	public void Add(SSOrientation orientation) {
		_orientations.Add(orientation);
	}
	
	public void Remove(SSOrientation orientation) {
		_orientations.Remove(orientation);
	}
	
	public bool isPortrait() {
		return _curWidth < _curHeight;
	}
	
	void Awake() {
		// A second manager disables itself and leaves Instance pointing at the first one.
		if(_instance != null) {
			enabled = false;
			return;
		}	
		
		_instance = this;
	}
	
	void Update() {
		// The stored size starts at 0, so the first Update with a real screen size always notifies
		// every registered component.
		if(_curWidth != Screen.width || _curHeight != Screen.height) {
			_curWidth = Screen.width;
			_curHeight = Screen.height;
			_orientations.Sort( 
				delegate (SSOrientation p1, SSOrientation p2){ return p1.GetPriority().CompareTo(p2.GetPriority()); } 
			);
			
			foreach(SSOrientation orientation in _orientations) {
				bool isPortrait = _curWidth < _curHeight;
				orientation.UpdateOrientation(isPortrait);
			}
		}
	}
}
