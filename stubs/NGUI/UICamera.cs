// Stand-in for NGUI 2.x UICamera (NGUI not available here): no input is read; a test or the host raises the events.
using System.Collections.Generic;
using UnityEngine;

// Sits next to the UI Camera. Click/Press/Notify deliver NGUI's event messages (OnPress(bool), OnClick(),
// or any message) to a GameObject by SendMessage, as the real one does for what is under the finger.
public class UICamera : MonoBehaviour
{
	static List<UICamera> mList = new List<UICamera>();

	// Camera of the first enabled UICamera, or null.
	public static Camera mainCamera
	{
		get
		{
			mList.RemoveAll(c => c == null);
			foreach (UICamera c in mList)
				if (c.enabled && c.gameObject.activeInHierarchy) return c.GetComponent<Camera>();
			return null;
		}
	}

	void OnEnable()
	{
		if (!mList.Contains(this)) mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	// Sends funcName (with obj, when not null) to go.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// A finger going down (true) or up (false) on go: sends OnPress(isPressed).
	public static void Press(GameObject go, bool isPressed)
	{
		if (go == null || !go.activeInHierarchy) return;
		Notify(go, "OnPress", isPressed);
	}

	// A tap on go: OnPress(true), OnPress(false), then OnClick(). Inactive objects get nothing.
	public static void Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return;
		Press(go, true);
		Press(go, false);
		Notify(go, "OnClick", null);
	}
}
