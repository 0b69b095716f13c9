/*
 * Points world gravity opposite this object's up axis at startup, scaled by gravityConstant.
 */
using UnityEngine;

public class AutoGravity : MonoBehaviour {

	public float gravityConstant = 10f;
	
	// Use this for initialization
	void Start () {
		Physics.gravity = transform.up.normalized * gravityConstant * -1 ;
	}
}
