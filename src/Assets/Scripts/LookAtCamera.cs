/*
 * Every frame, including in edit mode, turns the object toward a point with its own x and the
 * camera's y and z, so it tilts without turning sideways toward the camera.
 */
using UnityEngine;
[ExecuteInEditMode]
public class LookAtCamera : MonoBehaviour {
	public Camera m_Camera;

	Transform m_Transform;

	Vector3  m_CamPos;

	public void SetCamera(Camera cam) {
		m_Camera = cam;
	}

	void Start () {
		m_Transform = transform;
		if (m_Camera == null) {
			return;
		}
		m_CamPos = new Vector3 (m_Transform.position.x, m_Camera.transform.position.y,  m_Camera.transform.position.z);
		LookCamera ();
	}
	void LookCamera(){
		if (m_Camera == null) {
			return;
		}
		m_CamPos = new Vector3 (m_Transform.position.x, m_Camera.transform.position.y,  m_Camera.transform.position.z);
		m_Transform.LookAt(m_CamPos);
	}
	// Update is called once per frame
	void Update () {
		LookCamera ();
	}
}
