// Stand-in for Prime31's TwitterAndroidManager (relays the Twitter plug-in's request answers); events fire only when raised.
using System;
using UnityEngine;

public class TwitterAndroidManager : MonoBehaviour
{
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;

	// Test/host hooks.
	public static void RaiseRequestDidFinish(object result) { if (requestDidFinishEvent != null) requestDidFinishEvent(result); }
	public static void RaiseRequestDidFail(string error) { if (requestDidFailEvent != null) requestDidFailEvent(error); }
}
