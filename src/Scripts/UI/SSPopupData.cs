using UnityEngine;

// A popup request that SSSceneManager keeps in its queue while another popup is showing.
public class SSPopupData
{
	public string sceneName;
	public GameObject eventReceiver;
	public object data;

	/// <summary>
	/// Stores the three arguments as given; nothing is checked.
	/// </summary>
	public SSPopupData(string sceneName, GameObject eventReceiver, object data)
	{
		this.sceneName = sceneName;
		this.eventReceiver = eventReceiver;
		this.data = data;
	}
}
