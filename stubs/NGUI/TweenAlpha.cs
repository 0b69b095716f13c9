// Stand-in for NGUI 2.x TweenAlpha (NGUI not available here): tweens the alpha of the widget (else the panel) on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;
	UIPanel mPanel;

	// Alpha of the widget on this object, or of its panel when there is no widget.
	public float alpha
	{
		get
		{
			Find();
			if (mWidget != null) return mWidget.alpha;
			return mPanel != null ? mPanel.alpha : 1f;
		}
		set
		{
			Find();
			if (mWidget != null) mWidget.alpha = value;
			else if (mPanel != null) mPanel.alpha = value;
		}
	}

	void Find()
	{
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
		if (mWidget == null && mPanel == null) mPanel = GetComponent<UIPanel>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = from * (1f - factor) + to * factor;
	}

	// Fades go from its current alpha to `alpha`.
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}
