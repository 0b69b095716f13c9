using UnityEngine;
using System.Collections.Generic;

public class SSTelmelixManager : MonoBehaviour {
	List<SSTelmelix> _polas = new List<SSTelmelix>();
	
	[SerializeField]float _baseWidth = 640;
	[SerializeField]float _baseHeight = 1136;
	
	int _curWidth;
	int _curHeight;
	
	static SSTelmelixManager _instance;
	
	public float baseWidth {
		get { return _baseWidth; }
	}
	
	public float baseHeight {
		get { return _baseHeight; }
	}
	
	public static SSTelmelixManager Instance {
		get { return _instance; }
	}
	
	public void Add(SSTelmelix telmelix) {
		_polas.Add(telmelix);
	}
	
	public void Remove(SSTelmelix telmelix) {
		_polas.Remove(telmelix);
	}
	
	public bool isPortrait() {
		return _curWidth < _curHeight;
	}
	
	void Awake() {
		if(_instance != null) {
			enabled = false;
			return;
		}	
		
		_instance = this;
	}
	
	void Update() {
		if(_curWidth != Screen.width || _curHeight != Screen.height) {
			_curWidth = Screen.width;
			_curHeight = Screen.height;
			_polas.Sort( 
				delegate (SSTelmelix p1, SSTelmelix p2){ return p1.GetPriority().CompareTo(p2.GetPriority()); } 
			);
			
			foreach(SSTelmelix telmelix in _polas) {
				bool isPortrait = _curWidth < _curHeight;
				telmelix.UpdateTelmelix(isPortrait);
			}
		}
	}
}
