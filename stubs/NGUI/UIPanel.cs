// Stand-in for NGUI 2.x UIPanel (NGUI not available here): holds its widgets, alpha and clip range.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	List<UIWidget> mWidgets = new List<UIWidget>();
	float mAlpha = 1f;
	Vector4 mClipRange;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// Clip area: x, y centre, z, w size.
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

	public void AddWidget(UIWidget w)
	{
		if (w != null && !mWidgets.Contains(w)) mWidgets.Add(w);
	}

	public void RemoveWidget(UIWidget w)
	{
		mWidgets.Remove(w);
	}

	// Rebuilds the panel: here only drops destroyed widgets (nothing is drawn).
	public void Refresh()
	{
		mWidgets.RemoveAll(w => w == null);
	}
}
