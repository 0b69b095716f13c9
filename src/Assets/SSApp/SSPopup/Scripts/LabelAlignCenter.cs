using UnityEngine;

// A label (on this object) and its icon (a coin before a price) kept centred as a group on the point
// where the label first stood, whatever the length of the text.
[RequireComponent(typeof(UILabel))]
public class LabelAlignCenter : MonoBehaviour
{
	[SerializeField]
	private UIWidget icon;
	[SerializeField]
	private float space = 4f;	// between the icon and the text

	private UILabel label;
	private float centerX;

	public string text {
		set {
			if (label == null) {
				label = GetComponent<UILabel>();
				label.pivot = UIWidget.Pivot.Center;
				centerX = label.transform.localPosition.x;
			}
			label.text = value;
			Align();
		}
	}

	private void Align()
	{
		float labelWidth = label.relativeSize.x * label.transform.localScale.x;
		float iconWidth = 0f;
		if (icon != null) {
			icon.pivot = UIWidget.Pivot.Center;
			iconWidth = icon.relativeSize.x * icon.transform.localScale.x + space;
		}
		float left = centerX - (iconWidth + labelWidth) * 0.5f;
		if (icon != null) {
			icon.transform.SetTransformLocalPosX(left + (iconWidth - space) * 0.5f);
		}
		label.transform.SetTransformLocalPosX(left + iconWidth + labelWidth * 0.5f);
	}
}
