/*
 * Shows an opening web page inside a centered frame. Set builds the page URL from the API host and
 * hands it to ActivateWebView. Once the panel has finished showing, margins from the frame's
 * scaled size make the web view visible. While it is visible, Update drains its messages: "back"
 * closes the panel and any other path is opened as an external URL. Close destroys the web view
 * and either hides the popup or moves on to the bonus panel.
 */
using UnityEngine;

public class OpeningSSController : SSController {
    
	[SerializeField]
    private Transform webviewFrame;

    private static OpeningSSController _instance;
    public static OpeningSSController Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    public override void Set(object data)
    {
        string url = APIManager.ApiHostUrl + "/ginsaji/index_pop.html";
        ActivateWebView(url);
    }

    private void OnStartShowPanel()
    {
        // The condition reduces to "no bonus, or tutorial running"; only a pending bonus outside
        // the tutorial leaves IsOpening unchanged here, and Close sets it later.
        bool isHavingBonus = LauncherManager.Instance.IsHavingBonus();
        bool isTutorial = TutorialManager.Instance.IsRunningTutorial;
        if (!isHavingBonus || (isHavingBonus && isTutorial))
        {
            SSSceneManager.Instance.IsOpening = true;
        }
    }

    private void OnFinishShowPanel()
    {
        int left;
        int top;
        int right;
        int bottom;
        CaculateMargins(out left, out top, out right, out bottom);
        WebViewObject.Instance.SetVisibleWithMargins(left, top, right, bottom);
    }

    public void Close()
    {
        this.DeactivateWebView();

        bool isHavingBonus = LauncherManager.Instance.IsHavingBonus();
        bool isTutorial = TutorialManager.Instance.IsRunningTutorial;        
        // With a bonus and no tutorial, the popup is hidden, IsOpening is set, and the bonus panel
        // is shown.
        if(isHavingBonus && !isTutorial)
        {
            SSSceneManager.Instance.HidePopup(true);
            SSSceneManager.Instance.IsOpening = true;
            SSSceneManager.Instance.ShowPopup("Gin_1_BonusPanel", null);
        }
        else
        {
            SSSceneManager.Instance.HidePopup(false);
        }
    }

	private void OnCloseClick()
	{
        Close();
	}

    /// <summary>
    /// Treats the frame's local scale as its size at base resolution, converts it to screen pixels
    /// and centers it on the screen.
    /// </summary>
    private Rect GetRealRect()
    {
        float scale = this.GetScale();
        float width = webviewFrame.localScale.x * scale;
        float height = webviewFrame.localScale.y * scale;
        float left = (Screen.width - width) / 2;
        float top = (Screen.height - height) / 2;
        if (Global.IsDebug) Debug.Log("RealRect: " + left + "," + top + "," + width + "," + height);
        return new Rect(left, top, width, height);
    }

    private const float MAX_RATIO = 9 / 13.5f;
    /// <summary>
    /// Screens wider than width/height 0.6766667 are limited to 9:13.5 (about 0.667), so the scale
    /// comes from height; narrower screens scale by width. For a 1080x1920 screen the ratio is
    /// 0.5625, so the scale is 1080 divided by baseWidth.
    /// </summary>
    private float GetScale()
    {
        float scale = 1;
        float ratio = (float)Screen.width / Screen.height;
        if (ratio > 0.6766667f)
        {
            ratio = MAX_RATIO;
            float realHeight = ratio * Screen.height;
            scale = realHeight / SSOrientationManager.Instance.baseWidth;
        }
        else
        {
            scale = Screen.width / SSOrientationManager.Instance.baseWidth;
        }
        if (Global.IsDebug) Debug.Log("scale: " + scale);
        return scale;
    }

    private Rect GetPointRect()
    {
	    float scale = 1;
	    // Screens taller than 480 pixels count as double density, so every value of the rect is
	    // halved.
	    bool isTablet = Screen.height > 480;
	    if(isTablet)
        {
            scale = 2;	
	    }
        Rect realRect = this.GetRealRect();
        return new Rect(realRect.x / scale, realRect.y / scale, realRect.width / scale, realRect.height / scale);
    }

    private void ActivateWebView(string url)
    {
    }

    private void CaculateMargins(out int left, out int top, out int right, out int bottom)
    {
        Rect realRect = this.GetRealRect();
        left = (int)realRect.x;
        top = (int)realRect.y;
        // The rect is centered, so the right margin equals the left one and the bottom margin
        // equals the top one.
        right = (int)realRect.x;
        bottom = (int)realRect.y;
    }

    private void DeactivateWebView()
    {
        Destroy(WebViewObject.Instance);
    }

    public override bool IsDestroyAfterHide()
    {
        return true;
    }

    public override string GetSceneName()
    {
        return "OpeningPanel";
    }

    void Update()
    {
        if (WebViewObject.Instance.visibility)
        {
            this.ProcessMessages();
        }
    }

    private void ProcessMessages()
    {
        // Handles every queued message in one frame, in arrival order, until PollMessage returns
        // null.
        while (true)
        {
            WebViewObjectMessage message = WebViewObject.Instance.PollMessage();
            if (message == null)
            {
                return;
            }
            if (message.path == "back")
            {
                this.OnCloseClick();
            }
            else
            {
                string url = message.path;
                // The path arrives escaped and is unescaped before being passed to the system
                // browser.
                url = WWW.UnEscapeURL(url);
                Application.OpenURL(url);
            }
        }
    }
}
