// Stand-in for NGUI 2.x UIAnchor (NGUI not available here): keeps the camera and side it anchors to.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { Top, Bottom, Center }

	public Camera uiCamera;
}
