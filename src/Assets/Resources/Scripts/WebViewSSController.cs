/*
 * A popup that shows a web page in a native web view over the UI. Set reads the URL and type from
 * a WebViewData, picks the title sprite and starts ActivateWebView. After a short delay,
 * ActivateWebView removes the Nend ad, initialises the shared WebViewObject, loads the URL and
 * shows it with margins scaled to the screen. While the view is visible, Update drains messages
 * from the page: "back" closes the popup, and absolute http or https URLs open in the system
 * browser. Close destroys the web view and shows the banner ad again before hiding the popup.
 */
using UnityEngine;
using System;
using System.Collections;


public class WebViewSSController : SSController
{
    private const float MAX_RATIO = 0.6666667f;
	[SerializeField] private UISprite title;
	public static WebViewSSController Instance { get { return _instance; } }
	private static WebViewSSController _instance;


	void Awake() {
		// The last instance to wake becomes the static Instance.
		_instance = this;
	}
    
	public override void Set (object data)
	{
		WebViewData webviewdata = (WebViewData)data;
		string url = webviewdata.url;
		if (Global.IsDebug) Debug.Log (url);

		SetTitle (webviewdata.type);

		StartCoroutine(ActivateWebView(url));
	}

	private void SetTitle(WebViewType type) {
		switch (type) {
			case WebViewType.NEWS:
			title.spriteName = "title_news";
			break;
			
			case WebViewType.KEYWORD:
			title.spriteName = "title_keyword_help";
			break;
			
			case WebViewType.SERIAL_CODE:
			title.spriteName = "title_serialcode_help";
			break;

			case WebViewType.HELP:
			title.spriteName = "title_help";
			break;

			default:
			title.spriteName = "title_news";
			break;
		}

		title.MakePixelPerfect ();
	}

	public void Close() {
		DeactivateWebView ();
		SSSceneManager.Instance.HidePopup (false);		
	}

	private void OnCloseClick() {         
		Close ();           
	}



	IEnumerator ActivateWebView (string url)
	{
		yield return new WaitForSeconds (0.31f);

		AdvertiseManager.DestroyNend ();
	
		WebViewObject.Instance.Init ();
        float rate = Screen.width / SSOrientationManager.Instance.baseWidth;
        int marginleft = Mathf.RoundToInt(40 * rate);
		// Margins scale with screen width. At a rate of 2, left and right are 80, top is 300 and
		// bottom is 280.
		int margintop = Mathf.RoundToInt(160 * rate) - 20;
		int marginright = marginleft;
		int marginbottom = margintop - 20;

		WebViewObject.Instance.LoadURL (url);
		WebViewObject.Instance.SetVisibleWithMargins (
			marginleft,
			margintop,
			marginright,
			marginbottom
		);
	}
	
	private float GetScale(out bool isTablet) {
		float scale = 1.0f;
		float screenRatio = (float)Screen.width / (float)Screen.height;
		if (screenRatio > 0.6766667f) {
			screenRatio = MAX_RATIO;
			float height = screenRatio * Screen.height;
			scale = height / SSOrientationManager.Instance.baseWidth;
			isTablet = true;
		} else {
			scale = Screen.width / SSOrientationManager.Instance.baseWidth;
			isTablet = false;
		}

		return scale;
	}

	private void DeactivateWebView () {
		UnityEngine.Object.Destroy (WebViewObject.Instance);
		AdvertiseManager.ShowBanerAdv (true);
	}

	void Update() {
		if (WebViewObject.Instance.visibility) {
			ProcessMessages ();
		}
	}

	private static bool IsWebLink(string url) {
		Uri uri;
		return Uri.TryCreate(url, UriKind.Absolute, out uri)
			&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
	}

	private void ProcessMessages() {
		// Polls until the queue is empty, so every message waiting this frame is handled.
		for (;;) {
			var message = WebViewObject.Instance.PollMessage ();
			if (message == null) {
				break;
			}

			if (message.path == "back") {
				OnCloseClick();
			} else {
				string url = message.path;
				// Paths arrive escaped and are unescaped before the scheme check.
				url = WWW.UnEscapeURL(url);
				if (IsWebLink(url)) {
					Application.OpenURL(url);
				}
			}
			
		}
	}
}
