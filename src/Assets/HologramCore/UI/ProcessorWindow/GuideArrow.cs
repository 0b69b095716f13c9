/*
 * Positions a guide arrow above or below a target rect, flipping the sprite and playing the
 * matching animation; any other direction leaves the arrow unchanged.
 */
using UnityEngine;

public class GuideArrow : MonoBehaviour
{
	[SerializeField] private Animation anim;
	[SerializeField] private UISprite sprite;
	
#region Public methods
	public void SetArrow( ArrowDirection direction, Rect rect )
	{	
		switch( direction )
		{
		case ArrowDirection.DOWN:
			sprite.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			// The offset is half the rect height plus half the sprite's y scale, so height 100 and
			// scale 40 give y = 70.
			this.transform.localPosition = new Vector3( 0.0f, rect.height / 2 + sprite.transform.localScale.y / 2 , 0.0f );
			anim.Play("ArrowDown");
			break;
		case ArrowDirection.UP:
			sprite.transform.localEulerAngles = new Vector3(180.0f, 0.0f, 0.0f);
			this.transform.localPosition = new Vector3( 0.0f, -(rect.height / 2 + sprite.transform.localScale.y / 2) , 0.0f );
			anim.Play("ArrowUp");
			break;
		}
	}
#endregion
}
