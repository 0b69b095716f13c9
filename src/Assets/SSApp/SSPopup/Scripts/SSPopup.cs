using UnityEngine;

// Shortcuts for showing popups through SSSceneManager.
public static class SSPopup
{
	// The generic "PopupPanel" with an OK button and the given message.
	public static Coroutine ShowPopup(string message)
	{
		PopupData data = new PopupData(PopupType.OK, string.Empty, message);
		return ShowPopup("PopupPanel", null, data);
	}

	public static Coroutine ShowPopup(string sceneName, GameObject eventReceiver, object data)
	{
		if (SSSceneManager.Instance == null) {
			return null;
		}
		return SSSceneManager.Instance.ShowPopup(sceneName, eventReceiver, data);
	}
}
