/*
 * Keeps a static list of timed messages sorted by due time and uses Invoke to call SendMsg when
 * the earliest entry falls due. SendMsg delivers that entry with SendMessage, removes it and
 * rearms the timer for the next one. Registering needs an instance that has already run Awake,
 * because RegNotify calls through _instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InGameNotifyInfo
{
	public GameObject objReceiveMsg;
	public string funcName;
	public DateTime atTime;
	public object tab;
}

public class InGameNotifity : MonoBehaviour {
	private static InGameNotifity _instance;
	
	// Use this for initialization
	void Awake() {
		_instance = this;
	}

	public void CaculateTheFirstNotify()
	{
		if (notifies.Count == 0) {
			return;
		}


		// Delay is due time minus now plus 0.1 s; an entry 2 s overdue gives -1.9, which is
		// clamped to 0.01 s so it fires almost at once.
		float secondsDelay = (float)notifies[0].atTime.Subtract(DateTime.Now).TotalSeconds;
		secondsDelay += 0.1f;
		if (secondsDelay < 0f) {
			secondsDelay = 0.01f;
		}
		Debug.Log("GinnosajiNotifyLogic.RegNotify: " + notifies[0].atTime.ToString());
		// Only one timer is pending at a time, so a newly registered earlier entry replaces the
		// later one.
		CancelInvoke("SendMsg");
		Invoke("SendMsg", secondsDelay);
	}

	static List<InGameNotifyInfo> notifies = new List<InGameNotifyInfo>();

	public static void RegNotify(GameObject objReceiveMsg, string funcName, float time)
	{
		InGameNotifyInfo info = new InGameNotifyInfo();
		info.objReceiveMsg = objReceiveMsg;
		info.funcName = funcName;
		info.atTime = DateTime.Now.AddSeconds(time);
		
		
		notifies.Add(info);
		// Sorting keeps index 0 the earliest, which CaculateTheFirstNotify and SendMsg both rely
		// on.
		notifies.Sort((x,y) => {return x.atTime.CompareTo(y.atTime);});


		_instance.CaculateTheFirstNotify();
	}

	public static void RegNotify(InGameNotifyInfo info)
	{
		notifies.Add(info);
		notifies.Sort((x,y) => {return x.atTime.CompareTo(y.atTime);});
		
		
		_instance.CaculateTheFirstNotify();
	}

	void SendMsg() 
	{
		if (notifies.Count == 0) {
			return;
		}

		if (notifies[0].objReceiveMsg != null) {
			// The whole info object is passed as the argument, so the receiver can read tab; an
			// entry whose receiver is gone is dropped without delivery.
			notifies[0].objReceiveMsg.SendMessage(notifies[0].funcName, notifies[0]);
		}
		notifies.RemoveAt(0);

		CaculateTheFirstNotify();
	}
}
