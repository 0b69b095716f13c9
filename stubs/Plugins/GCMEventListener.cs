// Stand-in for the GCM push plug-in's GCMEventListener (the scene object that relays registration events).
using System;
using UnityEngine;

public class GCMEventListener : MonoBehaviour
{
	public static event Action<string> onRegisterSucceedEvent;
	public static event Action<string> onRegisterErrorEvent;

	// Test/host hooks.
	public static void RaiseRegisterSucceed(string deviceToken) { if (onRegisterSucceedEvent != null) onRegisterSucceedEvent(deviceToken); }
}
