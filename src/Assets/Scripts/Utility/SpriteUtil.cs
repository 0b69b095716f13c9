/*
 * Moves every sprite under a GameObject from its current panel to the given panel, one widget at a
 * time.
 */
using UnityEngine;

public class SpriteUtil
{
	// そんなに速度早くない
	public static void ChangeToPanel(GameObject go, UIPanel panel)
	{
		UISprite[] sprites = go.GetComponentsInChildren<UISprite>();
		
		foreach (UISprite sprite in sprites) {
			sprite.panel.RemoveWidget(sprite);
			sprite.panel = panel;
			panel.AddWidget(sprite);
		}
	}
}
