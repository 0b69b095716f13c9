// Stand-in for NGUI 2.x UILabel (NGUI not available here; the project's copy is patched with SetTextCustomize): keeps its text.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = string.Empty;

	public string text { get { return mText; } set { mText = value ?? string.Empty; } }

	// Patched-in setter of the project's NGUI copy: sets the text.
	public void SetTextCustomize(string text)
	{
		this.text = text;
	}
}
