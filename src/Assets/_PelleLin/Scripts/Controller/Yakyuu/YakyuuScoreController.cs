/*
 * Fills the score popup from PlayerPrefs with the stored high score and total score. For each one
 * it shows the next bonus from its table, or hides that bonus block when the score already reaches
 * the table maximum. The total score is stored as a string, read as a 64-bit value, and shown as
 * Global.MAX_TOTALSCORE once it exceeds that cap.
 */
using System;
using UnityEngine;

/// <summary>
/// score popup controller
/// </summary>
public class YakyuuScoreController : SSController 
{
    /// High score
    public UILabel highScoreLabel;
    public UILabel nextHighScoreLabel;
    public UISprite highScoreBonusIcon;
    public UISysFontLabel highScoreBounsName;
    public GameObject highScoreObj;
    /// Total score
    public UILabel totalScoreLabel;
    public UILabel nextTotalScoreLabel;
    public UISprite totalScoreBonusIcon;
    public UISysFontLabel totalScoreBounsName;
    public GameObject totalScoreObj;


    /// <summary>
    /// set data
    /// </summary>
    /// <param name="data"></param>
    public override void Set(System.Object data)
    {
        // Get high sore data
        int highScore = PlayerPrefs.GetInt("Baseball_HighScores", 0);
        highScoreLabel.text = highScore.ToString();
        // At or above the highest threshold there is no next bonus, so the block is hidden instead
        // of filled.
        if (highScore >= DBaseballHighScoreTable.GetMaxScore())
        {
            highScoreObj.SetActive(false);
        }
        else
        {
            highScoreObj.SetActive(true);
            // FindNextBonusWithScore is reached only when the score is below the table maximum.
            DBaseballHighScore dHighScore = DBaseballHighScoreTable.FindNextBonusWithScore(highScore);
            SetHighScoreBonusUI(dHighScore);
        }

        // Get Total score data
		long totalScore = System.Convert.ToInt64(PlayerPrefs.GetString("Baseball_TotalScores", "0"));

        // A stored total above the cap is shown as the cap, with no next bonus offered.
        if (totalScore <= Global.MAX_TOTALSCORE)
        {
            totalScoreLabel.text = totalScore.ToString();

            if (totalScore >= DBaseballTotalScoreTable.GetMaxScore())
            {
                totalScoreObj.SetActive(false);
            }
            else
            {
                totalScoreObj.SetActive(true);
                DBaseballTotalScore dTotalScore = DBaseballTotalScoreTable.FindNextBonusWithScore(totalScore);
                SetTotalScoreBonusUI(dTotalScore);
            }
        }
        else
        {
            totalScoreLabel.text = Global.MAX_TOTALSCORE.ToString();
            totalScoreObj.SetActive(false);
        }
    }

    /// <summary>
    /// set next high score bonus
    /// </summary>
    /// <param name="dHighScore"></param>
    private void SetHighScoreBonusUI(DBaseballHighScore dHighScore)
    {
        // Only the ticket id fills the labels; for any other id the next score, icon and name keep
        // whatever they showed before.
        switch (dHighScore.id)
        {
            case Global.TICKET_CODE:
                nextHighScoreLabel.text = dHighScore.score.ToString();
                highScoreBonusIcon.spriteName = "icon_ticket_large";
                highScoreBounsName.Text = dHighScore.name + dHighScore.quantity.ToString() + "枚";
                break;
        }
    }

    /// <summary>
    /// set next total score bonus
    /// </summary>
    /// <param name="dTotalScore"></param>
    private void SetTotalScoreBonusUI(DBaseballTotalScore dTotalScore)
    {
        // Unlike the high-score version, the next score is shown for every id, while icon and name
        // are set only for the ticket code and ids 16 to 19.
        nextTotalScoreLabel.text = dTotalScore.score.ToString();

        switch (dTotalScore.id)
        {
            case Global.TICKET_CODE:
                totalScoreBonusIcon.spriteName = "icon_ticket_large";
                totalScoreBounsName.Text = dTotalScore.name + dTotalScore.quantity.ToString() + "枚";
                break;
            case 16:
                totalScoreBonusIcon.spriteName = "f16";
                totalScoreBounsName.Text = dTotalScore.name + dTotalScore.quantity.ToString() + "個";
                break;
            case 17:
                totalScoreBonusIcon.spriteName = "f17";
                totalScoreBounsName.Text = dTotalScore.name + dTotalScore.quantity.ToString() + "杯";
                break;
            case 18:
                totalScoreBonusIcon.spriteName = "f18";
                totalScoreBounsName.Text = dTotalScore.name + dTotalScore.quantity.ToString() + "匹";
                break;
            case 19:
                totalScoreBonusIcon.spriteName = "f19";
                totalScoreBounsName.Text = dTotalScore.name + dTotalScore.quantity.ToString() + "杯";
                break;
        }
    }

    /// <summary>
    /// close popup
    /// </summary>
    void CloseButtonTap()
    {
        // Unlike the result popup, this close raises no event; it only hides the popup.
        if (null != SSSceneManager.Instance)
        {
            SSSceneManager.Instance.HidePopup(true);
        }
    }

	#region
    /// <summary>
    /// OnDisable this instance.
    /// </summary>
    void OnDisable() 
    {
		Yakyuu.Log ("Disable YakyuuScore controller");
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy() 
    {
        Yakyuu.Log("Destroy YakyuuScore controller");
	}
	#endregion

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
        return "YakyuuScorePanel";
    }
}
