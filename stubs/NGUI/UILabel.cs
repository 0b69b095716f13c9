// Stand-in for NGUI 2.x UILabel (NGUI not available here): keeps its text.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = string.Empty;

	public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}
