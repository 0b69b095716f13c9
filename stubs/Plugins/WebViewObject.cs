// Stand-in for the web view plug-in's WebViewObject (an in-app browser): records what is loaded and shown; pages post messages only when a test raises them.
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	static WebViewObject instance;

	// Test hooks.
	public static readonly List<string> LoadedUrls = new List<string>();
	readonly Queue<WebViewObjectMessage> messages = new Queue<WebViewObjectMessage>();

	public bool visibility { get; set; }

	// The live web view; made on its own GameObject when there is none (or it was destroyed).
	public static WebViewObject Instance
	{
		get
		{
			if (instance == null)
				instance = new GameObject("WebViewObject").AddComponent<WebViewObject>();
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
			instance = this;
	}

	public void Init(string name = null)
	{
	}

	public void LoadURL(string url)
	{
		LoadedUrls.Add(url);
	}

	public void SetVisibleWithMargins(int left, int top, int right, int bottom)
	{
		visibility = true;
	}

	public WebViewObjectMessage PollMessage()
	{
		return messages.Count > 0 ? messages.Dequeue() : null;
	}

	// Test/host hook: the page posts a message (its path, e.g. "back" or a URL).
	public static void RaiseMessage(string path)
	{
		Instance.messages.Enqueue(new WebViewObjectMessage { path = path });
	}
}
