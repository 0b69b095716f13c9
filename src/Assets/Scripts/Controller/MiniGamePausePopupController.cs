/*
 * Pause popup for the mini game that freezes time while it is enabled. Resume and Exit set the
 * time scale back to 1 before hiding the popup, and Exit then hides the tab menu and reloads
 * MiniGamePanel. The popup is destroyed after it is hidden.
 */
using UnityEngine;

public class MiniGamePausePopupController : SSController
{
    public override void Set (object data)        
    {
    }

    void OnEnable()
    {
        Time.timeScale = 0;
    }

    void ResumeButtonTap()
    {
        Time.timeScale = 1;
        if (SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.HidePopup(true);
        }
    }

    void ExitButtonTap()
    {
        Time.timeScale = 1;
        if (SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.HidePopup(true);
            SSSceneManager.Instance.ShowTabMenu(false);
            SSSceneManager.Instance.ShowSceneLevel0("MiniGamePanel", this.gameObject, "bgm8");
        }
    }

    void TutorialButtonTap()
    {
        if (SSSceneManager.Instance != null)
        {
            // Swaps this popup for the tutorial popup without changing the time scale.
            SSSceneManager.Instance.HidePopup(true);
            SSSceneManager.Instance.ShowPopup("YakyuuTutorialPanel", null);
        }
    }

    public override bool IsDestroyAfterHide()
    {
        return true;
    }

    public override string GetSceneName ()
	{
        return "MiniGamePausePopupPanel";
	}
}
