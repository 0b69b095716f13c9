using UnityEngine;

// ColorAnimation driven by a whole colour: the colour goes to the widget, its alpha to the animated alpha
// that ColorAnimation pushes to the widget every frame.
public class ColorAnimationHelper : ColorAnimation
{
	public Color color {
		get {
			Color c = GetComponent<UIWidget>().color;
			c.a = alpha;
			return c;
		}
		set {
			GetComponent<UIWidget>().color = value;
			alpha = value.a;
		}
	}
}
