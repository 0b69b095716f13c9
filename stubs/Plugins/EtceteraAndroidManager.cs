// Stand-in for Prime31's EtceteraAndroidManager (the scene object that relays the device's Etcetera events).
using System;
using UnityEngine;

public class EtceteraAndroidManager : MonoBehaviour
{
	public static event Action<string> notificationReceivedEvent;
}
