// UILabel.SetTextCustomize: sets the label's text only when it changes (the countdowns call it every frame,
// and a new text makes NGUI rebuild the label).
public static class UILabelExtension
{
	public static void SetTextCustomize(this UILabel label, string text)
	{
		// Equal text skips the assignment, so an unchanged frame costs no rebuild.
		if (label.text != text) {
			label.text = text;
		}
	}
}
