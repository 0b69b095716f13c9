using UnityEngine;

// Sets the text of the UILabel on its object and shrinks the label (its scale, which is the font size in
// NGUI) so that the text fits maxWidth; a short text gets the label's own size back.
[RequireComponent(typeof(UILabel))]
public class UILabelAutoSize : MonoBehaviour
{
	[SerializeField]
	private float maxWidth = 0f;	// 0: no limit

	private UILabel label;
	private Vector3 baseScale;

	public string text {
		get { return Label.text; }
		set {
			Label.text = value;
			Fit();
		}
	}

	private UILabel Label {
		get {
			if (label == null) {
				label = GetComponent<UILabel>();
				baseScale = label.transform.localScale;
			}
			return label;
		}
	}

	private void Fit()
	{
		if (maxWidth <= 0f) {
			return;
		}
		float width = label.relativeSize.x * baseScale.x;
		float ratio = width > maxWidth ? maxWidth / width : 1f;
		label.transform.localScale = baseScale * ratio;
	}
}
