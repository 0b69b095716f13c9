/*
 * Invisible sets every widget's alpha to zero at once. FadeIn and FadeOut start a TweenAlpha
 * toward 1 or 0 on each widget's own object, inactive widgets included.
 */
using UnityEngine;

// Fades of a whole object tree: every UIWidget under go.
public static class NGUITools2
{
	public static void Invisible(GameObject go)
	{
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true)) {
			widget.alpha = 0f;
		}
	}

	public static void FadeIn(GameObject go, float time)
	{
		Fade(go, time, 1f);
	}

	public static void FadeOut(GameObject go, float time)
	{
		Fade(go, time, 0f);
	}

	private static void Fade(GameObject go, float time, float alpha)
	{
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true)) {
			TweenAlpha.Begin(widget.gameObject, time, alpha);
		}
	}
}
