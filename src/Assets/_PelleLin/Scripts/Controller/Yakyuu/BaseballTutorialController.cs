using UnityEngine;

/// <summary>
/// tutorial popup controller
/// </summary>
public class BaseballTutorialController : SSController
{
    /// <summary>
    /// set data
    /// </summary>
    /// <param name="data"></param>
    public override void Set(System.Object data)
    {

    }

    /// <summary>
    /// button ok button tap
    /// </summary>
    void OkButtonTap()
    {
        Time.timeScale = 1;
        if (null != SSSceneManager.Instance)
        {
            SSSceneManager.Instance.HidePopup(true);
        }
    }

    /// <summary>
    /// always destroy when hide
    /// </summary>
    /// <returns></returns>
    public override bool IsDestroyAfterHide()
    {
        return true;
    }

    /// <summary>
    /// scene name
    /// </summary>
    /// <returns></returns>
    public override string GetSceneName()
    {
        return "MiniGamePausePopupPanel";
    }
}
