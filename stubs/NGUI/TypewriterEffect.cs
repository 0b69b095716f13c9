// Stand-in for NGUI 2.x TypewriterEffect (NGUI not available here; the project's copy is patched with IsRunning/ShowAllText/SetText).
using UnityEngine;

// Reveals the UILabel on its object charsPerSecond characters a second (game time). On its first frame it
// types the text the label already holds; SetText starts typing a new text.
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;

	UILabel mLabel;
	string mText;
	float mElapsed;
	bool mRunning;

	UILabel label
	{
		get { if (mLabel == null) mLabel = GetComponent<UILabel>(); return mLabel; }
	}

	void Update()
	{
		if (mText == null && label != null) Restart(label.text);
		if (!mRunning || label == null) return;

		mElapsed += Time.deltaTime;
		int shown = (int)(mElapsed * charsPerSecond);
		if (shown >= mText.Length) ShowAllText();
		else label.text = mText.Substring(0, shown);
	}

	void Restart(string text)
	{
		mText = text ?? string.Empty;
		mElapsed = 0f;
		mRunning = mText.Length > 0;
		if (label != null) label.text = string.Empty;
	}

	// True while the text is still being typed.
	public bool IsRunning()
	{
		return mRunning;
	}

	// Shows the whole text at once and stops typing.
	public void ShowAllText()
	{
		mRunning = false;
		if (mText != null && label != null) label.text = mText;
	}

	// Clears the label and types text from the start.
	public void SetText(string text)
	{
		Restart(text);
	}
}
