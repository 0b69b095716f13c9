// Stand-in for the UISysFont plugin's UISysFontLabel (NGUI add-on, not available here): keeps text and font size.
using System;
using UnityEngine;

public class UISysFontLabel : UIWidget
{
	string mText = string.Empty;
	int mFontSize = 12;

	public string Text { get { return mText; } set { mText = value ?? string.Empty; } }

	public int FontSize { get { return mFontSize; } set { mFontSize = value; } }

	// Size of the text: longest line times font size wide, lines times font size high.
	public override Vector2 relativeSize { get { return TextSize(mText, mFontSize); } }

	static Vector2 TextSize(string text, float unit)
	{
		if (string.IsNullOrEmpty(text)) return new Vector2(0f, 0f);
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines) longest = Math.Max(longest, line.Length);
		return new Vector2(longest * unit, lines.Length * unit);
	}
}
