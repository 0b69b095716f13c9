/*
 * Shows one ingredient line of a recipe: the food icon, the required count and the amount held.
 * The required count turns red when it is more than the amount held.
 */
using UnityEngine;

public class ProcessorComponentControl : MonoBehaviour {
	public UISprite icon;
	public UILabel number;
	public UILabel total;
	
	public void SetContent(int _id, int _number, int _total) {
		if (gameObject.activeInHierarchy == false) {
			gameObject.SetActive(true);
		}
		icon.spriteName = "f" + _id.ToString();
		number.text = "x" + _number.ToString();
		total.text = _total.ToString();
		if (_number <= _total) {
			number.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		} else {
			number.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
		}
	}
	
	public void Disable() {
		gameObject.SetActive(false);
	}
}
