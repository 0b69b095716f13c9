// Stand-in for NGUI 2.x NGUITools (NGUI not available here): the helpers the scripts call.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// Every enabled T on an active object.
	public static T[] FindActive<T>() where T : Component
	{
		List<T> found = new List<T>();
		foreach (Object o in Object.FindObjectsOfType(typeof(T)))
		{
			T c = o as T;
			if (c == null || !c.gameObject.activeInHierarchy) continue;
			Behaviour b = c as Behaviour;
			if (b == null || b.enabled) found.Add(c);
		}
		return found.ToArray();
	}
}
