using System;
using UnityEngine;

// Sits on an animated model and receives the events of its Animation clips (OnAnimationEvent with the
// event's string): raises `action` with it and sends it to the receiver registered with Reg.
public class UnityAnimationEventListener : MonoBehaviour
{
	public event Action<string> action;

	private GameObject receiver;
	private string funcName;

	public void Reg(GameObject receiver, string funcName)
	{
		this.receiver = receiver;
		this.funcName = funcName;
	}

	public void Unreg()
	{
		receiver = null;
		funcName = null;
	}

	// Called by the animation clips' events.
	public void OnAnimationEvent(string tag)
	{
		if (action != null) {
			action(tag);
		}
		if (receiver != null && !string.IsNullOrEmpty(funcName)) {
			receiver.SendMessage(funcName, tag, SendMessageOptions.DontRequireReceiver);
		}
	}
}
