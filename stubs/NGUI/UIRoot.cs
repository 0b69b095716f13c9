// Stand-in for NGUI 2.x UIRoot (NGUI not available here): the list of enabled UI roots.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	static List<UIRoot> mList = new List<UIRoot>();

	// Enabled roots, in the order they were enabled.
	public static List<UIRoot> list { get { mList.RemoveAll(r => r == null); return mList; } }

	void OnEnable()
	{
		if (!mList.Contains(this)) mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}
}
