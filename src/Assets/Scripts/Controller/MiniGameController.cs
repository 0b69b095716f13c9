/*
 * Controller for the panel named MiniGamePanel. Set restarts game time and shows the header bar.
 * Button taps open the play scene or the score popup, and the panel is kept rather than destroyed
 * when hidden.
 */
using UnityEngine;

public class MiniGameController : SSController
{
    public override void Set (object data)
    {
        // Restores normal speed because the pause popup sets the time scale to 0.
        Time.timeScale = 1;
        GamePanelController.Instance.ShowHeaderBar(true);
        GoogleAnalytics.SendViewScreen("Minigame");
    }

    void PlayButtonTap()
    {
        SSSceneManager.Instance.ShowSceneLevel0("YakyuuScene", this.gameObject, "bgm7");
    }

    void ScoreButtonTap()
    {
        SSSceneManager.Instance.ShowPopup("YakyuuScorePanel", null);
    }

    void OnDisable()
    {
        Yakyuu.Log("Disable MiniGame controller");
    }

    void OnDestroy()
    {
        Yakyuu.Log("Destroy MiniGame controller");
    }

    public override bool IsDestroyAfterHide()
    {
        return false;
    }

    public override string GetSceneName ()
	{
        return "MiniGamePanel";
	}
}
