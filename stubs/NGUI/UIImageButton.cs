// Stand-in for NGUI 2.x UIImageButton (NGUI not available here): enabled state, which switches its collider.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}
}
