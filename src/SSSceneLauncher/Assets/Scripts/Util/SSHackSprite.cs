using UnityEngine;

// This class is a hack to turn on/off seamless transition between loading scenes
public class SSHackSprite : MonoBehaviour {

	/// <summary>
	/// Keeps the UISprite on this GameObject enabled exactly while this component is; one must be
	/// present.
	/// </summary>
	void OnEnable() {
		UISprite sprite = GetComponent<UISprite>();

		sprite.enabled = true;
	}

	void OnDisable() {
		UISprite sprite = GetComponent<UISprite>();

		sprite.enabled = false;
	}

}
