/*
 * Runs the menu popup. Set logs a screen view, and Start shows the present button and text and
 * resets the note button. Each click handler hides or closes popups, then opens the matching
 * panel, web view, leaderboard or note scene.
 */
using UnityEngine;

public class PRController : SSController {
	[SerializeField]
	private GameObject buttonPresent;
	[SerializeField]
	private GameObject textPresent;
	[SerializeField]
	private GameObject rankButton;
	[SerializeField]
	private GameObject settingButton;
    [SerializeField]
    private TwoPosition noteButton;

    public PRController()
    {
    }
	[SerializeField]
	public override void Set (object data) {
		GoogleAnalytics.SendViewScreen("Menu");
	}

	void Start() {
		this.buttonPresent.SetActive(true);
		this.textPresent.SetActive(true);
        this.noteButton.ResetPos(false);
	}

	// MENUを閉じる
	private void OnCloseClick() {
        // Restores the music stored in Global.previousSound before the menu is hidden.
        SoundManager.Instance.BGM(Global.previousSound);
		if (SSSceneManager.Instance != null) {
			SSSceneManager.Instance.HidePopup();
		}
	}

	// お知らせ画面を開く
	private void OnNewsClick() {
		// On low quality settings HidePopup(true) runs before the news panel opens; on other
		// settings the menu is left as it is.
		if(QualityManager.quality == Quality.Low) {
			SSSceneManager.Instance.HidePopup(true);
		}

		string url = APIManager.ApiHostUrl + "ginsaji/index_pop.html";
		WebViewType type = WebViewType.NEWS;
		WebViewData webViewData = new WebViewData(type, url);
		SSSceneManager.Instance.ShowPopup("WebViewPanel", this.gameObject, webViewData);
	}

	// プレゼント入力パネルを開く
	private void OnPresentClick() {
		if(QualityManager.quality == Quality.Low) {
			SSSceneManager.Instance.HidePopup(true);
		}

		if (SSSceneManager.Instance != null) {
			SSSceneManager.Instance.ShowPopup("KeywordPanel", this.gameObject);
		}
	}

	// 招待メールを開く
	private void OnInviteClick() {
		if(QualityManager.quality == Quality.Low) {
			SSSceneManager.Instance.HidePopup(true);
		}

		if (SSSceneManager.Instance != null) {
			SSSceneManager.Instance.ShowPopup("InvitationPanel", this.gameObject);
		}
	}

	// 設定画面を開く
	private void OnSettingClick() {
		if(QualityManager.quality == Quality.Low) {
			SSSceneManager.Instance.HidePopup(true);
		}

		if (SSSceneManager.Instance != null) {
			SSSceneManager.Instance.ShowPopup("SettingPanel", this.gameObject);
		}
	}
	
	// キーワードヘルプへ移動
	private void OnHelpClick() {
		string path = string.Empty;
		// The help page is loaded from the app's packaged Android assets rather than from the API
		// host.
		path = "file:///android_asset/";
		string help_url = path + "ginsaji_help.html";

		WebViewType type = WebViewType.HELP;
		WebViewData webViewData = new WebViewData(type, help_url);
		SSSceneManager.Instance.ShowPopup("WebViewPanel", this.gameObject, webViewData);
	}
	
	// ランキング画面へ遷移
	private void OnRankingClick() {
        // With no network reachability, the leaderboard is skipped and a localized unreachable
        // message is shown instead.
        if(Application.internetReachability != NetworkReachability.NotReachable) {
			LobiUtil.ShowLeaderboard();
		} else {
            SSPopup.ShowPopup(Localization.instance.Get("NETWORK_UNREACHABLE"));
		}
	}
    
	private void OnNoteClick()
	{
	    // Hides the menu, then opens the note panel as a level-0 scene with its own BGM track.
	    SSSceneManager.Instance.HidePopup(true);
        SSSceneManager.Instance.ShowSceneLevel0("NotePanel", null, "bgm6", null);
	}
}
