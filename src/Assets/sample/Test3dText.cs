using UnityEngine;

public class Test3dText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<TextMesh>().text = "asd\nxxx";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
