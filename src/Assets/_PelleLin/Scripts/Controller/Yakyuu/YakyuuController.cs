/*
 * Runs a ten-round batting mini game. Screen taps arrive at OnClickEvent: from StandBy the first
 * tap starts play, and later taps go to the registered touch listeners. The batting side reports
 * each swing back through HandleBattResult, which starts the _showBattResult coroutine. That
 * coroutine scores the swing and plays the hit, miss or home-run presentation. It then starts the
 * next round, switches to the special final round, or ends the game. At the end it updates the
 * high score and accumulated total score in PlayerPrefs and opens the result popup, whose static
 * close and retry events lead back here.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム進行を管理する
/// 1.準備待ち状態
/// 2.マスターからボールを出す準備が出来たらボールを出す
/// 3.ボールを投げる
/// 4.ボールに対してバットを振る(この処理をボタンのイベントのソースに組み込めば、マスターがスタートしーハー成りボタンを押すタイミングに移行も可能)
/// </summary>
public class YakyuuController : SSController {
	/// <summary>
	/// Bonus points for each consecutive perfect beyond the first.
	/// </summary>
	public const int COMBO_FACTOR = 10;
	/// <summary>
	/// Round count: _totalRound runs from 0 to TOTAL_ROUND - 1, and the round list is set to this
	/// value once the game ends.
	/// </summary>
	private const int TOTAL_ROUND = 10;
	private const int POINT_PERFECT = 50;
	private const int POINT_NORMAL = 10;
	/// <summary>
	/// PlayerPrefs key; a value of 0, or no stored value, means the tutorial popup has not yet been
	/// shown.
	/// </summary>
	private const string FIRST_TIME_PLAY = "first_time_play";

    public GameObject mStartLabel;
    public BatterController mBatter; //バッター制御
    public PitcherController mPitcher; //ピッチャー制御
    /// <summary>
    /// Filled in Start, so it must already be created in Awake.
    /// </summary>
    private List<ITouchListener> mTouchObservers; //タッチイベントを受け取る

    // アニメーション関連の設定を書き込む
    public PitchingAnimationController mBallAnimation;
    public HomeRunController mHomeRunController;

    public GameObject mBattingScene;
    public GameObject mHomeRunScene;

    // Label
    public GameObject mHitLabel;
    public GameObject mMissLabel;
    public UILabel mTotalPointLabel;
    public GameObject mBonusPointObj;
    public UILabel mBonusPointLabel;
    public RoundListController mTurnListCtrl;

    public Speaker mSpeaker;

    public GameObject mMangaSlash;

	public ComboLabelController mComboLabel;

    public GameObject mGamePlayObj;
    public GameObject mCloud;
	public HomeRunPointLabelController mHomeRunBonusScore;
    public UISprite mKomabaFace;

	public enum BattResult {
		None,
		Normal,
		Perfect,
		Bad,
	}

	/// <summary>
	/// 状態STATUS
	/// </summary>
	public enum State {
		StandBy = 1,
		Round,
		BattResult,
		End,
	}
	/// <summary>
	/// StandBy waits for the first tap, Round accepts a swing, BattResult covers the result
	/// coroutine, and End lasts until retry or close.
	/// </summary>
	public State mState = State.StandBy;

	/// <summary>
	/// None until the first report of a round, which makes HandleBattResult ignore any later report
	/// in the same round.
	/// </summary>
	private BattResult _mBattResult;
	/// <summary>
	/// Consecutive perfects; a normal or bad result sets it back to 0.
	/// </summary>
	private int _nowCombo = -1;
	private int _totalPoint;
	/// <summary>
	/// Zero-based index of the round being played; index 9 is the special last round, where perfect
	/// and normal hits score double.
	/// </summary>
	private int _totalRound;
	private DateTime _nextRun;
	/// <summary>
	/// Cloud animation position saved when a swing result arrives, so _startRound can resume the
	/// loop from there instead of from zero.
	/// </summary>
	private float _cloudAnimeTime;

    /// Check running tutorial
    private bool isRunningTutorial;
    public static bool isWorking = false;

    /// <summary>
    /// 初期化 データ詰める
    /// </summary>
    /// <param name="data"></param>
    public override void Set(System.Object data)
    {
        // The header bar hidden here is shown again in OnDisable.
        GamePanelController.Instance.ShowHeaderBar(false);
        SSSceneManager.Instance.HideTabMenu(false);
    }

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		Yakyuu.Log ("Awake yakyuu controller");
		this.mTouchObservers = new List<ITouchListener> ();
	}

    /// <summary>
    /// OnEnable this instance
    /// </summary>
    void OnEnable()
    {
        Yakyuu.Log("OnEnable yakyuu controller");
        YakyuuController.isWorking = true;

        // check first time play
        int isFirstTime = PlayerPrefs.GetInt(FIRST_TIME_PLAY, 0);
        if (isFirstTime == 0)
            isRunningTutorial = true;
        else
            isRunningTutorial = false;

        // Running tutorial
        if (isRunningTutorial)
        {
            // The flag is written right after the popup is requested, so the tutorial appears at
            // most once however the popup is closed.
            SSSceneManager.Instance.ShowPopup("YakyuuTutorialPanel", null, null);

            // update first time play
            PlayerPrefs.SetInt(FIRST_TIME_PLAY, 1);
        }
    }
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		Yakyuu.Log ("Start yakyuu controller");

		// Sets points, round and combo to 0; this overwrites the -1 initializer of _nowCombo.
		this.ResetData ();
		
		// 各インスタンスに準備待ち状態を通知する
		this.mState = State.StandBy;

		// タッチイベントのObserver登録を行う
		if (mBatter.gameObject.activeInHierarchy) {
			// Only objects active at Start are registered, and the list is built once per
			// instance.
			this.mTouchObservers.Add(mBatter);
		}
		if (mBallAnimation.gameObject.activeInHierarchy) {
			this.mTouchObservers.Add(mBallAnimation);
		}

		if (mBatter.gameObject.activeInHierarchy) {
			this.mBatter.HandleRoundState(this.mState);
		}

		this.mComboLabel.gameObject.SetActive (false);

		this.mSpeaker.InitAnimation ();
		this.mSpeaker.notifyChanges (mState);

        this.mCloud.animation.Play("Cloud");
	}

	/// <summary>
	/// In StandBy the tap counts one played game and starts round 0; in every other state it is
	/// forwarded to all touch listeners.
	/// </summary>
	public void OnClickEvent() {

		if (this.mState == State.StandBy) {
			// The played-games counter is stored as a string, parsed as a 64-bit integer,
			// incremented, saved and sent to Google Analytics.
			long value = System.Convert.ToInt64 (PlayerPrefs.GetString ("Baseball_Rounds", "0"));
			value++;
			PlayerPrefs.SetString ("Baseball_Rounds", value.ToString ());
			GoogleAnalytics.SendEvent ("Baseball", "Number of round", string.Empty, value);
			// ボタンイベント開始する状態
			this._startRound();
		} else {
			this._notifyTouchEvent();
		}
	}

	private void ResetData() {
		this._totalPoint = 0;
		this._totalRound = 0;
		this._nowCombo = 0;
		this.mTurnListCtrl.currentRoundIdx = 0;
		this.mTotalPointLabel.text = "0";
		this._cloudAnimeTime = 0f;
	}

	/// <summary>
	/// ラウンドを始める
	/// </summary>
	private void _startRound() {
		// Resetting the result to None re-arms HandleBattResult for this round.
		this.mState = State.Round;
		this._mBattResult = BattResult.None;
		if (mBattingScene != null && !mBattingScene.activeInHierarchy)
			mBattingScene.SetActive(true);
		if (mHomeRunScene != null && mHomeRunScene.activeInHierarchy)
			mHomeRunScene.SetActive(false);
		mHitLabel.SetActive(false);
		mMissLabel.SetActive(false);
        mStartLabel.SetActive(false);
		if (this.mBatter.gameObject.activeInHierarchy) {
			this.mBatter.HandleRoundState(this.mState);
		}
   
		this.mPitcher.HandleRoundState(this.mState);

		this.mSpeaker.notifyChanges (this.mState);

        // Resumes the cloud loop from the time saved in _showBattResult.
        if (!mCloud.animation.isPlaying)
        {
            mCloud.animation["Cloud"].time = _cloudAnimeTime;
            mCloud.animation.Play("Cloud");
        }
	}

	// ラウンド結果を処理する
	public void HandleBattResult(BattResult result) {
		// Only the first result of a round is accepted; later calls are dropped until _startRound
		// resets _mBattResult.
		if(_mBattResult == BattResult.None) {
			_mBattResult = result;
			this.mState = State.BattResult;
			this.StartCoroutine(this._showBattResult(result));
		}
	}

	/// <summary>
	/// Perfect gives the combo bonus plus 50 points (100 in round 9) and the home-run scene. Normal
	/// resets the combo and gives 10 (20 in round 9) after the bonus label animation. Bad resets
	/// the combo, gives no points and shows the miss label for one second.
	/// </summary>
	private IEnumerator _showBattResult(BattResult result) {
		this.mSpeaker.notifyChanges (result);
		this._cloudAnimeTime = mCloud.animation["Cloud"].time;

        yield return new WaitForSeconds(0.1f);

		this.mComboLabel.gameObject.SetActive (false);
		int pointGet = 0;

		if (result == BattResult.Perfect) {
			SoundManager.Instance.SE("se_baseball4");
			this._nowCombo++;
			// After ResetData the combo is never negative, so after the increment this test always
			// passes. For example, a third perfect in a row in a regular round adds 10 × (3 − 1) =
			// 20 here, plus 50 below, for 70 in all.
			if (this._nowCombo > 0) {
				this.mComboLabel.Number = this._nowCombo;
				// 加算
				this._totalPoint += COMBO_FACTOR * (this._nowCombo - 1);
			}
			// 加算
			pointGet = this._totalRound == 9 ? 100 : POINT_PERFECT;
			this._totalPoint += pointGet;
			// Integer Random.Range excludes its upper bound, so the direction is 1, 2 or 3.
			int direction = UnityEngine.Random.Range(1,4);
			
			// Slides the play area down; the tween is stopped by its name 0.1 seconds later, when
			// the scenes swap.
			iTween.MoveTo(mGamePlayObj, iTween.Hash("name", "MoveGamePlay", "x", 0, "y", -450, "time", 0.4f, "islocal", true, "looptype", "none", "easetype", iTween.EaseType.easeOutCubic));
			
			yield return new WaitForSeconds(0.1f);
			
			if (mBattingScene != null && mBattingScene.activeInHierarchy) {
				iTween.StopByName("MoveGamePlay");
				mBattingScene.SetActive(false);
			}
			if (mHomeRunScene != null && !mHomeRunScene.activeInHierarchy) {
				mHomeRunScene.SetActive(true);
                mKomabaFace.spriteName = "komaba_face_homerun";
				this.mHomeRunBonusScore.Number = pointGet;
				this.mComboLabel.gameObject.SetActive (this._nowCombo > 1);
			}
			

			this.mHomeRunController.HomeRun(direction);
			yield return new WaitForSeconds(1f);
            // After one second the batting scene, the normal face and the play-area position are
            // restored.
            if (mBattingScene != null && !mBattingScene.activeInHierarchy)
            {
                mBattingScene.SetActive(true);
                mKomabaFace.spriteName = "komaba_face_normal";
                this.mGamePlayObj.transform.localPosition = new Vector3(0, 0, 0);
            }
			if (mHomeRunScene != null && mHomeRunScene.activeInHierarchy) {
				mHomeRunScene.SetActive(false);
			}
			
		} else if (result == BattResult.Normal) {
			SoundManager.Instance.SE("se_baseball3");
			this._nowCombo = 0;
			pointGet = this._totalRound == 9 ? 20 : POINT_NORMAL;
			this.mBonusPointLabel.text = "+" + pointGet.ToString() + "P";
			mBonusPointObj.SetActive(true);

			mHitLabel.SetActive(true);
			// Waits at least one frame, then until the bonus label animation stops; the points are
			// added only afterwards.
			do
			{
				yield return null;
			}
			while ( this.mBonusPointObj.animation.isPlaying );
			this.mBonusPointObj.SetActive(false);

			// 加算
			this._totalPoint += pointGet;
			mHitLabel.SetActive(false);
		} else if (result == BattResult.Bad) {
			SoundManager.Instance.SE("se_baseball2");
			this._nowCombo = 0;
			mMissLabel.SetActive(true);
			yield return new WaitForSeconds(1f);
			mMissLabel.SetActive(false);
		}
		
		// The combo label shows only from two consecutive perfects onward.
		this.mComboLabel.gameObject.SetActive (this._nowCombo > 1);


		DynamicFontBugFix.Refresh ();
		this.mTotalPointLabel.text = this._totalPoint.ToString ();

		// After round index 8 the game goes straight to the special round 9 with a slash effect.
		if (this._totalRound == 8) {
			// うしろすぺしゃるラウンドへ
			this._totalRound++;
            this.mTurnListCtrl.currentRoundIdx = this._totalRound;

			this.mSpeaker.notifyChanges(true);
			
			if (this.mBatter.gameObject.activeInHierarchy) {
				// The batter gets Round before the 1.3-second slash; _startRound then notifies
				// batter, pitcher and speaker again.
				this.mState = State.Round;
				this.mBatter.HandleRoundState(this.mState);
			}
			
			// スラッシュエフェクト再生
            SoundManager.Instance.SE("se_baseball5");
            mMangaSlash.gameObject.SetActive(true);
			yield return new WaitForSeconds(1.3f);
            mMangaSlash.gameObject.SetActive(false);
			
			this._startRound();
			
		} else if (this._totalRound == 9) {
			if (result == BattResult.Perfect) {
				yield return new WaitForSeconds(0.3f);
			}
			
			this.mComboLabel.gameObject.SetActive (false);
			// 終了
			this.mState = State.End;
			// Everyone is told End, and the round counter returns to 0, so IsFinalRound reads
			// false again.
			this.mBatter.HandleRoundState (this.mState);
			this.mPitcher.HandleRoundState (this.mState);
			this.mSpeaker.notifyChanges (this.mState);
			this._totalRound = 0;
            this.mTurnListCtrl.currentRoundIdx = TOTAL_ROUND;
            // Read by YakyuuResultController.Set to pick the best-score label and the high-score
            // bonuses.
            Global.Is_UpdateHighScore = false;

            // get history min high score
            int minHighScore = DBaseballHighScoreTable.GetMinScore();
            // get current high score
            int currHighScore = PlayerPrefs.GetInt("Baseball_HighScores", -1);

            // check first play
            if (currHighScore < 0 && minHighScore > _totalPoint) {
				// A stored -1, the default, means no high score was ever saved. On such a first
				// game below the table minimum, the group-0 event is sent and 0 is stored, so the
				// check below needs a positive score. If the first game reaches the minimum, -1
				// stays, and the total always counts as a new high score.
				GoogleAnalytics.SendEvent("Baseball high score", "High score group 0 - " + minHighScore.ToString(), string.Empty, 0L);
                PlayerPrefs.SetInt("Baseball_HighScores", 0);
                currHighScore = PlayerPrefs.GetInt("Baseball_HighScores", 0);
            }

            // check high score
            if (_totalPoint > currHighScore)
            {
                Global.Is_UpdateHighScore = true;
                PlayerPrefs.SetInt("Baseball_HighScores", _totalPoint);
            }

            // get current total score
            long minTotalScore = DBaseballTotalScoreTable.GetMinScore();
			// The total is kept as a string holding a 64-bit value; -1 again marks that nothing
			// was stored.
			long currTotalScore = System.Convert.ToInt64(PlayerPrefs.GetString("Baseball_TotalScores", "-1"));
            // check first play
			if (currTotalScore < 0 && minTotalScore > _totalPoint) {
				// Same first-play rule as the high score, using the total-score table minimum.
				GoogleAnalytics.SendEvent("Baseball total score", "Total score group 0 - " + minTotalScore.ToString(), string.Empty, 0L);
				PlayerPrefs.SetString("Baseball_TotalScores", "0");
			}
            // Re-read with default "0", so a never-stored total counts as 0 when the first game
            // reaches the table minimum.
            currTotalScore = System.Convert.ToInt64(PlayerPrefs.GetString("Baseball_TotalScores", "0"));
			// accumulate total score
			long totalScore = currTotalScore + _totalPoint;
			// The sum is saved and submitted only while the previous total is below
			// Global.MAX_TOTALSCORE. The game that crosses the cap can therefore store a value
			// above it, and YakyuuScoreController then shows the cap.
			if(currTotalScore < Global.MAX_TOTALSCORE) {
				PlayerPrefs.SetString("Baseball_TotalScores", totalScore.ToString());
				LobiUtil.SubmitScore("baseball", totalScore);
			}

			// The score goes as a string because YakyuuResultController.Set casts its data to
			// string.
			SSSceneManager.Instance.ShowPopup ("YakyuuResultPanel", null, _totalPoint.ToString());
			// Both events are static, so each handler removes both subscriptions; otherwise every
			// further game would add one more call.
			YakyuuResultController.HandleClosePopUp	+= HandleClosePopUp;
            YakyuuResultController.HandleRetryPopUp += HandleRetryPopUp;

		} else {
			this._totalRound++;
            this.mTurnListCtrl.currentRoundIdx = this._totalRound;
			this._startRound();
		}
	}

	private void _notifyTouchEvent() {
		foreach(ITouchListener li in this.mTouchObservers) {
			li.OnTouch();
		}
	}

	#region pubic method
	/// <summary>
	/// True only while the special last round, index 9, is in progress.
	/// </summary>
	public bool IsFinalRound() {
		return this._totalRound == 9;
	}

	public int getNowCombo() {
		return this._nowCombo;
	}

    private void HandleClosePopUp() {		
        YakyuuResultController.HandleClosePopUp -= HandleClosePopUp;
        YakyuuResultController.HandleRetryPopUp -= HandleRetryPopUp;

		if(null != SSSceneManager.Instance) {
			SSSceneManager.Instance.ShowTabMenu(false);
            SSSceneManager.Instance.ShowSceneLevel0("MiniGamePanel", this.gameObject, "bgm8", null);
		}
    }

    /// <summary>
    /// From End this returns to StandBy with the start label and a zeroed score, so the next tap
    /// starts a new game; in any other state only the subscriptions are removed.
    /// </summary>
    private void HandleRetryPopUp()
    {
        if (this.mState == State.End)
        {
            this.mState = State.StandBy;
            this.mStartLabel.SetActive(true);
            this.ResetData();
        }
        YakyuuResultController.HandleClosePopUp -= HandleClosePopUp;
        YakyuuResultController.HandleRetryPopUp -= HandleRetryPopUp;

    }

	/// <summary>
	/// button close
	/// </summary>
	private void OnClose() {
		SSSceneManager.Instance.ShowPopup ("MiniGamePausePopupPanel", null, null);
	}
	#endregion
	#region
	/// <summary>
	/// OnDisable this instance.
	/// </summary>
	void OnDisable() {
        // StandBy set below means a tap after re-enabling starts a round.
        GamePanelController.Instance.ShowHeaderBar(true);
        SSSceneManager.Instance.ShowTabMenu(false);

		this.mState = State.StandBy;
		this.CancelInvoke();
        YakyuuController.isWorking = false;
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy() {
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
		return "YakyuuScene";
	}
}
