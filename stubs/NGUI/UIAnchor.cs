// Stand-in for NGUI 2.x UIAnchor (NGUI not available here): keeps the camera and side it anchors to.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
}
