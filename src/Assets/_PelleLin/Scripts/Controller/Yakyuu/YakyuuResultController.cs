/*
 * Shows the end-of-game score and grants score bonuses. Set takes the score string and compares
 * the stored total score with the last total-score threshold already paid out. When
 * YakyuuController has flagged a new high score through Global.Is_UpdateHighScore, it does the
 * same for the stored high score. Each newly reached bonus is granted, saved as the new last
 * threshold and shown in its own bonus popup, and _popupCount counts them. Once the last of those
 * popups closes, a full-warehouse notice can follow. Close and retry raise static events before
 * hiding the popup.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// result popup controller
/// </summary>
public class YakyuuResultController : SSController 
{
    public UILabel scoreLabel;
    public UISprite recordSprite;


    /// current bonus
    private int _foodId;
    private int _quantity;
    private string _descript1;
    private string _descript2;
    private string _bonusImageName;

    /// POPUP count
    private int _popupCount;
    /// <summary>
    /// Set by UpdateBouns when a food bonus could not be stored.
    /// </summary>
    private bool _isShowFullPopup;

    /// <summary>
    /// YakyuuController subscribes when it opens this popup and unsubscribes inside its own
    /// handlers.
    /// </summary>
    public static event Action HandleClosePopUp;
    public static event Action HandleRetryPopUp;

    /// <summary>
    /// set data
    /// </summary>
    /// <param name="data"></param>
    public override void Set(System.Object data)
    {
        // The data must be a string, the final score as text.
        string stringData = (string)data;

        scoreLabel.text = stringData;
        _popupCount = 0;
        _isShowFullPopup = false;

        // total score
        long totalScore = System.Convert.ToInt64(PlayerPrefs.GetString("Baseball_TotalScores", "0"));
        // last bonus total score
        long lastBonusTotalScore = System.Convert.ToInt64(PlayerPrefs.GetString("Baseball_LastBonus_TotalScores", "0"));
        // update Bonus
        if (lastBonusTotalScore < DBaseballTotalScoreTable.GetMaxScore())
        {
            List<DBaseballTotalScore> ListTotalScoreResponse = DBaseballTotalScoreTable.FindListBonusBetweenScores(lastBonusTotalScore, totalScore);
            if (ListTotalScoreResponse.Count > 0)
            {
                foreach (DBaseballTotalScore bonus in ListTotalScoreResponse)
                {
                    // save last bonus
                    if (bonus.score > lastBonusTotalScore)
                    {
                        PlayerPrefs.SetString("Baseball_LastBonus_TotalScores", bonus.score.ToString());

                        // show popup la
                        ShowTotalScoreGetBonusPopup(bonus);
                        _popupCount++;
                    }
                }

                // track
                TrackingTotalScore(ListTotalScoreResponse[ListTotalScoreResponse.Count -1]);
            }
        }

        // update high score
        if (Global.Is_UpdateHighScore)
        {
            // update label
            recordSprite.spriteName = "label_bestscore";

            // high score
            int highScore = PlayerPrefs.GetInt("Baseball_HighScores", 0);
            // get lass bonus high score
            int lastBonusHighScore = PlayerPrefs.GetInt("Baseball_LastBonus_HighScores", 0);
            // Unlike the total-score loop, every entry returned here is granted and saved without
            // a further comparison.
            List<DBaseballHighScore> ListHighScoreResponse = DBaseballHighScoreTable.FindListBonusBetweenScores(lastBonusHighScore, highScore);
            if (ListHighScoreResponse.Count > 0)
            {
                // track
                TrackingHighScore(ListHighScoreResponse[ListHighScoreResponse.Count - 1]);

                // update last bonus high score & show popup
                foreach (DBaseballHighScore bonus in ListHighScoreResponse)
                {
                    // save last bonus
                    PlayerPrefs.SetInt("Baseball_LastBonus_HighScores", bonus.score);


                    // show popup
                    ShowHighGetBonusPopup(bonus);

                    _popupCount++;
                }

            }
        }
        else
        {
            // update label
            recordSprite.spriteName = "label_score";
        }

        // Resizes the sprite to fit the sprite name chosen above.
        recordSprite.MakePixelPerfect();
    }

    /// <summary>
    /// button close
    /// </summary>
    void CloseButtonTap()
    {
        if (null != SSSceneManager.Instance)
        {
            // The event is raised before the popup hides, so YakyuuController's handler runs while
            // this popup is still shown.
            if (HandleClosePopUp != null)
            {
                HandleClosePopUp();
            }

            SSSceneManager.Instance.HidePopup(true);
        }   
    }

    /// <summary>
    /// retry
    /// </summary>
    void RetryButtonTap()
    {
        if (null != SSSceneManager.Instance)
        {
            if (HandleRetryPopUp != null)
            {
                HandleRetryPopUp();
            }

            SSSceneManager.Instance.HidePopup(true);
        }
    }

    #region Bonus
    /// <summary>
    /// show total score bonus popup
    /// </summary>
    /// <param name="dTotalScore"></param>
    private void ShowTotalScoreGetBonusPopup(DBaseballTotalScore dTotalScore)
    {
        // Must run first: it fills the fields read by UpdateBouns and by the popup data.
        GetContentsLabel(dTotalScore.id, dTotalScore.quantity, dTotalScore.name);
        UpdateBouns(_foodId, _quantity);

        _descript1 = "トータルスコア" + dTotalScore.score + "達成！";
        BaseballBonusPopupData popupData = new BaseballBonusPopupData(_descript1, _descript2, _bonusImageName);
        popupData.onOkClick += HandleCloseBonusPopup;

        SSSceneManager.Instance.ShowPopup("YakyuuBonusGetPanel", null, popupData);
    }

    /// <summary>
    /// show high score bonus popup
    /// </summary>
    /// <param name="dBaseballHighScore"></param>
    private void ShowHighGetBonusPopup(DBaseballHighScore dBaseballHighScore)
    {
        GetContentsLabel(dBaseballHighScore.id, dBaseballHighScore.quantity, dBaseballHighScore.name);
        UpdateBouns(_foodId, _quantity);

        _descript1 = "ハイスコア" + dBaseballHighScore.score + "達成！";
        BaseballBonusPopupData popupData = new BaseballBonusPopupData(_descript1, _descript2, _bonusImageName);
        popupData.onOkClick += HandleCloseBonusPopup;

        SSSceneManager.Instance.ShowPopup("YakyuuBonusGetPanel", null, popupData);
    }

    /// <summary>
    /// close popup action
    /// </summary>
    private void HandleCloseBonusPopup()
    {
        // When the last bonus popup closes and a food bonus did not fit, this result popup is
        // hidden and the full-warehouse popup shown.
        _popupCount--;

        if(_popupCount == 0 && _isShowFullPopup)
        {
            _isShowFullPopup = false;

            if (null != SSSceneManager.Instance)
            {
                /// End mini game
                SSSceneManager.Instance.HidePopup(true);

                // Show full warehouse
                GamePopup.ShowFullWareHouse();
            }
        }
    }

    /// <summary>
    /// get content
    /// </summary>
    /// <param name="foodId"></param>
    /// <param name="quantity"></param>
    private void GetContentsLabel(int foodId, int quantity, string bonusName)
    {
        _foodId = foodId;
        _quantity = quantity;

        // Ids other than the ticket code and 16 to 19 keep the image name and second line from the
        // previous call.
        switch (_foodId)
        {
            case Global.TICKET_CODE:
                _bonusImageName = "icon_ticket_large";
                _descript2 = bonusName + quantity + "枚";
                break;
            case 16:
                _bonusImageName = "f16";
                _descript2 = bonusName + quantity + "個";
                break;
            case 17:
                _bonusImageName = "f17";
                _descript2 = bonusName + quantity + "杯";
                break;
            case 18:
                _bonusImageName = "f18";
                _descript2 = bonusName + quantity + "匹";
                break;
            case 19:
                _bonusImageName = "f19";
                _descript2 = bonusName + quantity + "杯";
                break;
        }
    }

    /// <summary>
    /// update bonus
    /// </summary>
    /// <param name="bonusId"></param>
    /// <param name="quantity"></param>
    private bool UpdateBouns(int bonusId, int quantity)
    {
        bool isFull = false;

        switch (bonusId)
        {
            case Global.TICKET_CODE:
                DataLogic.AddTicket(quantity);
                break;
            default:
                // A return of -1 means the warehouse had no room; this only sets the flag, and
                // HandleCloseBonusPopup shows the notice later.
                int warehouseQuantity = DataLogic.MiniGameAddFood(bonusId, quantity);
                if (warehouseQuantity == -1)
                {
                    isFull = true;
                    _isShowFullPopup = true;
                }
                break;
        }

        return isFull;
    }
    #endregion

    /// <summary>
    /// tracking high score
    /// </summary>
    /// <param name="dBaseballlHighScore"></param>
    private void TrackingHighScore(DBaseballHighScore dBaseballlHighScore)
    {
        String trackingName = "High score group ";
        int greaterThanScore = dBaseballlHighScore.score;
        int lessThanScore = 0;
        int index = -1;
        List<int> listScore = DBaseballHighScoreTable.GetAllScore();
        
        // get list score
        index = listScore.FindIndex(item => item == greaterThanScore);
        if (index >= listScore.Count - 1)
        {
            trackingName += greaterThanScore + " -";
        }
        else
        {
            lessThanScore = listScore[index + 1]; ;
            trackingName += greaterThanScore + " - " + lessThanScore;
        }

        GoogleAnalytics.SendEvent("Baseball high score", trackingName, string.Empty, 0L);
    }

    /// <summary>
    /// tracking total score
    /// </summary>
    /// <param name="dBaseballTotalScore"></param>
    private void TrackingTotalScore(DBaseballTotalScore dBaseballTotalScore)
    {
        long greaterThanScore = dBaseballTotalScore.score;
        long lessThanScore = 0;
        int index = -1;
        List<long> listScore = DBaseballTotalScoreTable.GetAllScore();

        String trackingName = "Total score group ";

        // Same range naming as TrackingHighScore, using the total-score list.
        index = listScore.FindIndex(item => item == greaterThanScore);

        if (index >= listScore.Count - 1)
        {
            trackingName += greaterThanScore + " -";
        }
        else
        {
            lessThanScore = listScore[index + 1]; ;
            trackingName += greaterThanScore + " - " + lessThanScore;
        }

        GoogleAnalytics.SendEvent("Baseball total score", trackingName, string.Empty, 0L);
    }

	#region
    /// <summary>
    /// OnDisable this instance.
    /// </summary>
    void OnDisable() 
    {
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy() 
    {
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
        return "YakyuuResultPanel";
    }
}
