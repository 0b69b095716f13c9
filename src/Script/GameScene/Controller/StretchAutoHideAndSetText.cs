using UnityEngine;

// StretchAutoHide whose label is given its text each time it opens.
public class StretchAutoHideAndSetText : StretchAutoHide
{
	[SerializeField]
	private UILabel label;

	public void InitAndSetText(string text)
	{
		// The label is looked up once when none is assigned; later calls reuse it.
		if (label == null) {
			label = GetComponentInChildren<UILabel>();
		}
		label.text = text;
		Init();
	}
}
