/*
 * Frames a rectangle with four edge pieces: it reparents under the anchor for the given side,
 * moves to the rectangle's x and y, then sets each edge at half the width or height.
 */
using UnityEngine;

public class SmartShield : MonoBehaviour
{
	[SerializeField]Transform anchorTop;
	[SerializeField]Transform anchorCenter;
	[SerializeField]Transform anchorBottom;

	[SerializeField]Transform shieldTop;
	[SerializeField]Transform shieldBottom;
	[SerializeField]Transform shieldLeft;
	[SerializeField]Transform shieldRight;

	UIAnchor.Side currentSide;

	public void SetShield(UIAnchor.Side side, Rect rect)
	{
		// Reparents only when the side differs from the one stored on the previous call; the local
		// position below is set after any reparenting, so it is relative to the new anchor.
		if (currentSide != side)
		{
			currentSide = side;
			switch(side)
			{
			case UIAnchor.Side.Top: transform.parent = anchorTop; break;
			case UIAnchor.Side.Center: transform.parent = anchorCenter; break;
			case UIAnchor.Side.Bottom: transform.parent = anchorBottom; break;
			}
		}
		
		transform.localPosition = new Vector3(rect.x, rect.y);

		
		// Edges sit at half-extents from the center, so a 230 by 118 rect puts left and right at
		// -115 and 115, and top and bottom at 59 and -59.
		shieldLeft.localPosition = new Vector3(-rect.width / 2.0f, 0.0f, 0.0f);
		shieldRight.localPosition = new Vector3(rect.width / 2.0f, 0.0f, 0.0f);
		shieldTop.localPosition = new Vector3(0.0f, rect.height / 2.0f, 0.0f);
		shieldBottom.localPosition = new Vector3(0.0f, -rect.height / 2.0f, 0.0f);
	}
}
