/*
 * Plays the baseball mini-game frame by frame and checks its scoring, saved scores, bonuses, pause
 * and tutorial, and the menu's music. The scenes are built by hand as their inspector fields hold
 * them, and because the scene manager's loads never finish, popups asked for stay in its queue,
 * where Popups reads their scene names and data. Each failed scene load is written to the console;
 * the constructor copies console output into a log, and Asked counts a scene's requests there. A
 * game is driven by Pitch, which steps frames until the target shows the wanted zone, taps, and
 * waits for the batting result to pass. Scores and bonus markers live in PlayerPrefs, which each
 * test starts with cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// The baseball mini-game and the menu. The scenes' objects are built here as their
// inspector fields hold them; the scene manager's loads never finish, so the popups asked for wait in its queue.
public class MiniGameJobsTest : GameTest, IDisposable
{
	const float UI_UNIT = 0.001760563f;	// world size of one UI pixel (the UIRoot scale the pitch code divides by)
	/// <summary>
	/// Sprite names the target shows while the ball is in the home-run zone or the hit zone.
	/// </summary>
	const string PERFECT = "ball_target_homerun", HIT = "ball_target_hit";

	/// <summary>
	/// The real console, restored in Dispose.
	/// </summary>
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();

	public MiniGameJobsTest()
	{
		// Output goes to both the console and the log, so Asked can count load messages.
		Console.SetOut(new Tee(console, log));
		PlayerPrefs.SetInt("done_tutorial", 1);
		FirstScene.Create().enabled = false;
		// The recorded score submissions and analytics calls are static, so they are cleared for
		// each test.
		LobiUtil.SubmittedScores.Clear();
		GoogleAnalytics.SentEvents.Clear();
		GoogleAnalytics.SentScreens.Clear();
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	[Fact]
	public void TenPitchesScorePerfectsHitsAndCombosAndTheScoresAreKept()
	{
		// Marks the game as played before, so no tutorial is queued.
		PlayerPrefs.SetInt("first_time_play", 1);
		GamePanelController gamePanel = GamePanel();
		gamePanel.SendMessage("OnYakyuuClick");
		// The scene request is made on a frame, so one runs before it is counted.
		FrameRunner.Step();
		Assert.Equal(1, Asked("MiniGamePanel"));
		MiniGameController miniGame = Add<MiniGameController>("MiniGamePanel");
		miniGame.Set(null);
		miniGame.SendMessage("PlayButtonTap");
		FrameRunner.Step();
		// Play switches to the game's music, bgm7, and asks for the game scene.
		Assert.Equal("bgm7", SoundManager.Instance.CurrentBMG);
		Assert.Equal(1, Asked("YakyuuScene"));

		Scene s = Yakyuu();
		// The game scene hides the game panel's header bar.
		Assert.False(((GameObject)Get(gamePanel, "m_HeaderBar")).activeSelf);
		// The first tap starts the game from its stand-by state.
		s.game.OnClickEvent();
		// perfect ×3 (50, 60, 70), a hit (10), a miss, perfect ×4 (50..80), a perfect last round (100 + 40)
		foreach (string zone in new[] { PERFECT, PERFECT, PERFECT, HIT, null, PERFECT, PERFECT, PERFECT, PERFECT, PERFECT }) {
			// Trace: 50 + 60 + 70 = 180, the hit gives 190, the miss breaks the combo, 50 + 60 +
			// 70 + 80 = 260 gives 450, and the last round's 100 + 40 gives 590.
			Pitch(s, zone);
		}

		Assert.Equal(YakyuuController.State.End, s.game.mState);
		Assert.Equal("590", s.game.mTotalPointLabel.text);
		// The high score is an int, while the total and round count are strings.
		Assert.Equal(590, PlayerPrefs.GetInt("Baseball_HighScores"));
		Assert.Equal("590", PlayerPrefs.GetString("Baseball_TotalScores"));
		Assert.Equal("1", PlayerPrefs.GetString("Baseball_Rounds"));
		// The final score is sent to the leaderboard once.
		Assert.Equal(new KeyValuePair<string, long>("baseball", 590), Assert.Single(LobiUtil.SubmittedScores));
		SSPopupData result = Assert.Single(Popups());
		Assert.Equal("YakyuuResultPanel", result.sceneName);
		// The result popup is given the score as a string.
		Assert.Equal("590", result.data);

		Result().SendMessage("CloseButtonTap");
		// Closing the result goes back to the mini-game panel's music, bgm8, and asks for that
		// panel again.
		Assert.Equal("bgm8", SoundManager.Instance.CurrentBMG);
		FrameRunner.Step();
		Assert.Equal(2, Asked("MiniGamePanel"));
	}

	[Fact]
	public void PitchesLetPastScoreNothingAndRetryStartsAGameAnew()
	{
		PlayerPrefs.SetInt("first_time_play", 1);
		GamePanel();
		InScene("YakyuuScene", "bgm7");
		Scene s = Yakyuu();
		s.game.OnClickEvent();
		for (int i = 0; i < 10; i++) {
			// Ten pitches with no tap let every ball pass.
			Pitch(s, null);
		}

		Assert.Equal(YakyuuController.State.End, s.game.mState);
		// The default -1 shows the score 0 was in fact saved.
		Assert.Equal(0, PlayerPrefs.GetInt("Baseball_HighScores", -1));
		Assert.Equal("0", PlayerPrefs.GetString("Baseball_TotalScores"));
		Assert.False(Global.Is_UpdateHighScore);
		// The analytics event puts the score in its hundred-point group.
		Assert.Contains("Baseball high score|High score group 0 - 100||0", GoogleAnalytics.SentEvents);

		Result().SendMessage("RetryButtonTap");
		// Retry returns the game to stand-by with the start label shown.
		Assert.Equal(YakyuuController.State.StandBy, s.game.mState);
		Assert.True(s.game.mStartLabel.activeSelf);
		s.game.OnClickEvent();
		// Starting again counts a second round.
		Assert.Equal("2", PlayerPrefs.GetString("Baseball_Rounds"));
		Assert.Equal(YakyuuController.State.Round, s.game.mState);
	}

	[Fact]
	public void ScoreBonusPaysEachThresholdReachedOnce()
	{
		InScene("YakyuuScene", "bgm7");
		PlayerPrefs.SetInt("Baseball_HighScores", 590);
		PlayerPrefs.SetString("Baseball_TotalScores", "590");
		// The high score counts as new, so high-score bonuses are checked too.
		Global.Is_UpdateHighScore = true;

		YakyuuResultController result = Result();
		result.Set("590");

		Assert.Equal("590", result.scoreLabel.text);
		Assert.Equal("label_bestscore", result.recordSprite.spriteName);
		// The total 590 has passed the 500 threshold: five of food 16.
		Assert.Equal(5, DataLogic.GetFoodQuantity(16));			// total 500: croquette ×5
		// The high score 590 has passed 100, 200 and 400, paying 3, 3 and 5 tickets on top of 50.
		Assert.Equal(50 + 3 + 3 + 5, DataLogic.UserTicket);		// high 100, 200, 400: tickets
		// The last threshold paid is kept for each score, so a later result pays only thresholds
		// above it.
		Assert.Equal("500", PlayerPrefs.GetString("Baseball_LastBonus_TotalScores"));
		Assert.Equal(400, PlayerPrefs.GetInt("Baseball_LastBonus_HighScores"));
		List<SSPopupData> popups = Popups();
		// A new-food popup, then one bonus popup for the total and three for the high score.
		Assert.Equal(new[] { "PopupNewFoodPanel", "YakyuuBonusGetPanel", "YakyuuBonusGetPanel", "YakyuuBonusGetPanel", "YakyuuBonusGetPanel" },
			popups.ConvertAll(p => p.sceneName));
		// The first bonus popup, after the new-food one, is the total's food.
		BaseballBonusPopupData first = (BaseballBonusPopupData)popups[1].data;
		Assert.Equal("Croquette5個", first.m_popupContent2);
		Assert.Equal("f16", first.m_iconName);

		// The same scores again reach no threshold above the kept markers: nothing is paid or
		// queued.
		result.Set("590");
		Assert.Equal(5, DataLogic.GetFoodQuantity(16));
		Assert.Equal(61, DataLogic.UserTicket);
		Assert.Equal(5, Popups().Count);
	}

	[Fact]
	public void BonusFoodThatDoesNotFitIsKeptUntilTheWarehouseHasRoom()
	{
		InScene("YakyuuScene", "bgm7");
		// Fills the warehouse so the bonus food does not fit.
		DataLogic.DebugAddFood(1, 800);
		PlayerPrefs.SetString("Baseball_TotalScores", "500");
		Global.Is_UpdateHighScore = false;

		Result().Set("500");
		// The food is not added, but the bonus popup is still queued.
		Assert.Equal(0, DataLogic.GetFoodQuantity(16));
		SSPopupData bonus = Assert.Single(Popups());
		Assert.Equal("YakyuuBonusGetPanel", bonus.sceneName);

		YakuuBonusGetController panel = BonusPanel();
		// The panel is given the queued data, as the manager would.
		panel.Set(bonus.data);
		Assert.Equal("トータルスコア500達成！", panel.descriptLabel.Text);
		// Closing the bonus reports the full warehouse in a second popup.
		panel.SendMessage("CloseButtonTap");
		SSPopupData full = Popups()[1];
		Assert.Equal("PopupPanel", full.sceneName);
		Assert.Equal(Localization.instance.Get("full_warehouse"), ((PopupData)full.data).popupContent);

		int price;
		// Once all of food 1 is sold, the kept food arrives.
		DataLogic.SellInvisible(1, DataLogic.GetFoodQuantity(1), out price);
		Assert.Equal(5, DataLogic.GetFoodQuantity(16));
	}

	[Fact]
	public void KeptBonusFoodOverAThousandComesInPartsAndNoneIsLost()
	{
		DataLogic.DebugAddFood(1, 800);
		// -1 means the food did not fit and was kept: two times 600 are kept.
		Assert.Equal(-1, DataLogic.MiniGameAddFood(16, 600));
		Assert.Equal(-1, DataLogic.MiniGameAddFood(16, 600));

		int price;
		DataLogic.SellInvisible(1, DataLogic.GetFoodQuantity(1), out price);
		// Of the 1200 kept, 1000 arrive at once.
		Assert.Equal(1000, DataLogic.GetFoodQuantity(16));
		DataLogic.SellInvisible(16, 1000, out price);
		// Selling them makes room for the remaining 200.
		Assert.Equal(200, DataLogic.GetFoodQuantity(16));
	}

	[Fact]
	public void ScorePanelShowsTheScoresAndTheNextBonuses()
	{
		InScene("MiniGamePanel", "bgm8");
		PlayerPrefs.SetInt("Baseball_HighScores", 250);
		PlayerPrefs.SetString("Baseball_TotalScores", "1200");
		// The score button queues the score panel.
		Add<MiniGameController>().SendMessage("ScoreButtonTap");
		Assert.Equal("YakyuuScorePanel", Assert.Single(Popups()).sceneName);

		YakyuuScoreController score = ScorePanel();
		score.Set(null);

		Assert.Equal("250", score.highScoreLabel.text);
		// The next high-score threshold above 250 is 400, and its bonus is tickets.
		Assert.Equal("400", score.nextHighScoreLabel.text);
		Assert.Equal("Ticket5枚", score.highScoreBounsName.Text);
		Assert.Equal("1200", score.totalScoreLabel.text);
		// The next total threshold above 1200 is 3000, with food 18 as bonus.
		Assert.Equal("3000", score.nextTotalScoreLabel.text);
		Assert.Equal("f18", score.totalScoreBonusIcon.spriteName);
		Assert.Equal("Taiyaki5匹", score.totalScoreBounsName.Text);
	}

	[Fact]
	public void ScorePanelHidesTheNextBonusPastTheLastThresholdAndCapsTheTotal()
	{
		PlayerPrefs.SetInt("Baseball_HighScores", 800);
		PlayerPrefs.SetString("Baseball_TotalScores", "1000000");

		YakyuuScoreController score = ScorePanel();
		score.Set(null);

		// Past the last high-score threshold, the next-bonus part is hidden.
		Assert.False(score.highScoreObj.activeSelf);
		// The total is shown capped at 999999.
		Assert.Equal("999999", score.totalScoreLabel.text);
		Assert.False(score.totalScoreObj.activeSelf);
	}

	[Fact]
	public void PauseStopsThePitchUntilResumed()
	{
		PlayerPrefs.SetInt("first_time_play", 1);
		GamePanel();
		InScene("YakyuuScene", "bgm7");
		Scene s = Yakyuu();
		s.game.OnClickEvent();
		// Closing during play queues the pause popup.
		s.game.SendMessage("OnClose");
		Assert.Equal("MiniGamePausePopupPanel", Assert.Single(Popups()).sceneName);

		MiniGamePausePopupController pause = Add<MiniGamePausePopupController>();
		// The pause popup stops time, so 3 seconds of frames leave the round at index 0.
		Assert.Equal(0f, Time.timeScale);
		FrameRunner.Run(3f);
		Assert.Equal(0, s.game.mTurnListCtrl.currentRoundIdx);

		pause.SendMessage("ResumeButtonTap");
		// Resuming restores time, and 3 seconds reach the next round.
		Assert.Equal(1f, Time.timeScale);
		FrameRunner.Run(3f);
		Assert.Equal(1, s.game.mTurnListCtrl.currentRoundIdx);
	}

	[Fact]
	public void QuittingFromThePauseMenuGoesBackToTheMiniGamePanel()
	{
		InScene("YakyuuScene", "bgm7");
		MiniGamePausePopupController pause = Add<MiniGamePausePopupController>();

		// Exit restores time and the mini-game panel's music, then asks for the panel.
		pause.SendMessage("ExitButtonTap");

		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("bgm8", SoundManager.Instance.CurrentBMG);
		FrameRunner.Step();
		Assert.Equal(1, Asked("MiniGamePanel"));
	}

	[Fact]
	public void TutorialShowsOnTheFirstPlayAndAgainFromThePauseMenu()
	{
		GamePanel();
		InScene("YakyuuScene", "bgm7");
		// With no first-play flag, the scene queues its tutorial and sets the flag, so the second
		// scene below queues none.
		Yakyuu();
		Assert.Equal("YakyuuTutorialPanel", Assert.Single(Popups()).sceneName);
		Assert.Equal(1, PlayerPrefs.GetInt("first_time_play"));
		Yakyuu();
		Assert.Single(Popups());

		// The pause menu's tutorial button queues it again.
		Add<MiniGamePausePopupController>().SendMessage("TutorialButtonTap");
		Assert.Equal("YakyuuTutorialPanel", Popups()[1].sceneName);
		Add<BaseballTutorialController>().SendMessage("OkButtonTap");
		// Closing the tutorial restores time.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void MenuPlaysItsMusicAndClosingItRestoresThePreviousOne()
	{
		GamePanelController gamePanel = GamePanel();
		// The game scene with bgm1, the music the menu must give back.
		InScene("Game", "bgm1");

		gamePanel.SendMessage("OnPRClick");
		// Opening the menu plays bgm6 and queues the menu popup.
		Assert.Equal("bgm6", SoundManager.Instance.CurrentBMG);
		Assert.Equal("PRPanel", Assert.Single(Popups()).sceneName);

		// Built inactive so its fields are set before it wakes.
		GameObject go = new GameObject("PRPanel");
		go.SetActive(false);
		PRController menu = go.AddComponent<PRController>();
		Set(menu, "buttonPresent", new GameObject("Present"));
		Set(menu, "textPresent", new GameObject("PresentText"));
		Set(menu, "noteButton", Add<TwoPosition>());
		go.SetActive(true);
		menu.Set(null);
		FrameRunner.Step();
		// The menu sends its analytics screen on the frame after it is shown.
		Assert.Contains("Menu", GoogleAnalytics.SentScreens);

		menu.SendMessage("OnCloseClick");
		// Closing the menu plays the previous scene's music again.
		Assert.Equal("bgm1", SoundManager.Instance.CurrentBMG);
	}

	[Fact]
	public void SoundsAndMusicPlayOnTheNewCameraAfterASceneChange()
	{
		SoundManager.Instance.SE("se6");
		SoundManager.Instance.BGM("bgm1");
		// Destroys the camera the sounds were playing on.
		UnityEngine.Object.DestroyImmediate(Camera.main.gameObject);	// the scene changes, and its camera with it
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>().tag = "MainCamera";

		SoundManager.Instance.SE("se6");
		// bgm2 then bgm1, so the last call is a change of track on the new camera.
		SoundManager.Instance.BGM("bgm2");
		SoundManager.Instance.BGM("bgm1");

		AudioSource[] sources = camera.GetComponents<AudioSource>();
		// The new camera holds the one-shot sound and the playing bgm1.
		Assert.Contains(sources, s => s.OneShots.Count == 1);
		Assert.Contains(sources, s => s.isPlaying && s.clip.name == "bgm1");
	}

	#region the scenes' objects

	/// <summary>
	/// The game controller and the target sprite whose name shows the ball's zone.
	/// </summary>
	sealed class Scene
	{
		public YakyuuController game;
		public UISprite target;
	}

	// Waits for the pitch and taps while the target shows the zone the ball is in (null: lets the ball pass).
	static void Pitch(Scene s, string zone)
	{
		if (zone != null) {
			// Taps only when the target shows the wanted zone during a round.
			Until(() => s.game.mState == YakyuuController.State.Round && s.target.spriteName == zone);
			s.game.OnClickEvent();
		}
		// Waits for the batting result, then for the game to leave it, so the next call starts on
		// the next pitch.
		Until(() => s.game.mState == YakyuuController.State.BattResult);
		Until(() => s.game.mState != YakyuuController.State.BattResult);
	}

	static void Until(Func<bool> done)
	{
		for (int i = 0; !done(); i++) {
			// Gives up after 3000 frames of 1/60 s, which is 50 seconds of game time.
			Assert.True(i < 3000, "not reached");
			FrameRunner.Step(1f / 60f);
		}
	}

	// The level-0 scene the game is on, as the manager was asked for it (its load holds later popups in the queue).
	static void InScene(string scene, string bgm)
	{
		// Asking for a level-0 scene starts a load that never finishes, so popups asked for later
		// stay queued.
		SSSceneManager.Instance.ShowSceneLevel0(scene, null, bgm);
		FrameRunner.Step();
	}

	// How many times the scene was asked for (its load is logged as not in the build).
	int Asked(string scene)
	{
		// Splitting on the message gives one more piece than there are messages: two messages give
		// three pieces, so 2.
		return log.ToString().Split("Scene '" + scene + "' couldn't be loaded").Length - 1;
	}

	static GameObject Obj(Transform parent, string name, bool animated = false)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		if (animated) {
			// The parts the controllers animate get an Animation component.
			go.AddComponent<Animation>();
		}
		return go;
	}

	static T W<T>(Transform parent, string name, bool animated = false) where T : Component
	{
		// A child object carrying one component.
		return Obj(parent, name, animated).AddComponent<T>();
	}

	static GamePanelController GamePanel()
	{
		GameObject go = new GameObject("GamePanel");
		// Inactive while wired, so the controller's Awake and OnEnable run only once its fields
		// are set.
		go.SetActive(false);
		GamePanelController c = go.AddComponent<GamePanelController>();
		Set(c, "m_TabController", W<TabController>(go.transform, "Tabs"));
		Set(c, "m_HeaderBar", Obj(go.transform, "HeaderBar"));
		Set(c, "m_Coin", W<UILabel>(go.transform, "Coin"));
		Set(c, "m_Ticket", W<UILabel>(go.transform, "Ticket"));
		Set(c, "m_MissionNotif", W<UISprite>(go.transform, "MissionNotif"));
		Set(c, "m_WarehouseNotif", W<StretchAutoHide>(go.transform, "WarehouseNotif"));
		// A public field, set directly rather than through reflection.
		c.m_ProcessorNotify = Obj(go.transform, "ProcessorNotify");
		go.SetActive(true);
		return c;
	}

	static YakyuuResultController Result()
	{
		// Result panel with its score label and record sprite.
		YakyuuResultController c = Add<YakyuuResultController>("YakyuuResultPanel");
		c.scoreLabel = W<UILabel>(c.transform, "Score");
		c.recordSprite = W<UISprite>(c.transform, "Record");
		return c;
	}

	static YakuuBonusGetController BonusPanel()
	{
		// Bonus panel with its labels and icon.
		YakuuBonusGetController c = Add<YakuuBonusGetController>("YakyuuBonusGetPanel");
		c.detailLabel = W<UISysFontLabel>(c.transform, "Detail");
		c.descriptLabel = W<UISysFontLabel>(c.transform, "Descript");
		c.itemIcon = W<UISprite>(c.transform, "Icon");
		return c;
	}

	static YakyuuScoreController ScorePanel()
	{
		// Score panel: score, next threshold, bonus icon and name, and the holder hidden past the
		// last threshold, for both the high and the total score.
		YakyuuScoreController c = Add<YakyuuScoreController>("YakyuuScorePanel");
		Transform t = c.transform;
		c.highScoreLabel = W<UILabel>(t, "High");
		c.nextHighScoreLabel = W<UILabel>(t, "NextHigh");
		c.highScoreBonusIcon = W<UISprite>(t, "HighIcon");
		c.highScoreBounsName = W<UISysFontLabel>(t, "HighName");
		c.highScoreObj = Obj(t, "HighBonus");
		c.totalScoreLabel = W<UILabel>(t, "Total");
		c.nextTotalScoreLabel = W<UILabel>(t, "NextTotal");
		c.totalScoreBonusIcon = W<UISprite>(t, "TotalIcon");
		c.totalScoreBounsName = W<UISysFontLabel>(t, "TotalName");
		c.totalScoreObj = Obj(t, "TotalBonus");
		return c;
	}

	// YakyuuScene: the batter, the pitcher, the ball flying from the pitcher to the target (UI pixels under a UIRoot),
	// the home-run view and the labels. Built inactive, wired, then shown; Set as the manager would.
	static Scene Yakyuu()
	{
		GameObject root = new GameObject("YakyuuScene");
		root.SetActive(false);
		Transform r = root.transform;
		YakyuuController game = root.AddComponent<YakyuuController>();
		game.mStartLabel = Obj(r, "StartLabel");
		game.mGamePlayObj = Obj(r, "GamePlay");
		game.mBattingScene = Obj(game.mGamePlayObj.transform, "Batting");
		Transform bat = game.mBattingScene.transform;
		game.mBatter = W<BatterController>(bat, "Batter", true);
		game.mPitcher = W<PitcherController>(bat, "Pitcher", true);

		GameObject uiRoot = Obj(bat, "UIRoot");
		// Scales the UI root so one UI pixel is UI_UNIT in world size, matching the pitch code's
		// division.
		uiRoot.transform.localScale = Vector3.one * UI_UNIT;
		GameObject target = Obj(uiRoot.transform, "Target");
		GameObject ball = Obj(uiRoot.transform, "Ball");
		// Hidden until a pitch shows it.
		ball.SetActive(false);
		GameObject hand = Obj(bat, "Hand");
		// The pitcher's hand sits 340 UI pixels up, where the ball's flight starts.
		hand.transform.localPosition = new Vector3(0f, 340f * UI_UNIT, 0f);

		GameObject pitching = Obj(bat, "Pitching");
		BallMovingAnimation flight = pitching.AddComponent<BallMovingAnimation>();
		flight.startObject = hand;
		flight.movingObjFire = ball;
		flight.firerName = "Ball";
		PitchingAnimationController pitch = pitching.AddComponent<PitchingAnimationController>();
		// The pitch controller's private fields, set by reflection as the scene would.
		Set(pitch, "_ballAnime", ball);
		Set(pitch, "_throwerObj", game.mPitcher.gameObject);
		Set(pitch, "_targetObj", target);
		pitch.mMainController = game;
		pitch._battedObj = Obj(bat, "Batted", true);
		// The centre oval is the target sprite Pitch watches for the zone.
		pitch.mTouchCenterOval = W<UISprite>(target.transform, "CenterOval");
		pitch.mTouchOutOval = W<UISprite>(target.transform, "OutOval", true);
		pitch.mBallSprite = W<UISprite>(ball.transform, "BallSprite");
		pitch.ballmovingAnime = flight;
		pitch.mHitPartical = Obj(bat, "HitParticle");
		game.mBallAnimation = pitch;
		game.mPitcher.pitchingAnime = pitch;
		game.mPitcher.mMainController = game;

		game.mHomeRunScene = Obj(game.mGamePlayObj.transform, "HomeRun");
		// The home-run view stays hidden until a home run.
		game.mHomeRunScene.SetActive(false);
		Transform hr = game.mHomeRunScene.transform;
		HomeRunController homeRun = game.mHomeRunScene.AddComponent<HomeRunController>();
		Set(homeRun, "_ballFlyObj", Obj(hr, "BallFly", true));
		Set(homeRun, "_rotateFieldObj", Obj(hr, "Field"));
		Set(homeRun, "_buildingObj", Obj(hr, "Building"));
		Set(homeRun, "_effectLineCenter", Obj(hr, "LineCenter"));
		Set(homeRun, "_effectLineLeft", Obj(hr, "LineLeft"));
		Set(homeRun, "_effectLineRight", Obj(hr, "LineRight"));
		homeRun.mComboPointLabel = W<UILabel>(hr, "ComboPoint");
		homeRun.mPointLabel = W<UILabel>(hr, "Point");
		homeRun.mBonusLabel = Obj(hr, "Bonus");
		homeRun.mMainController = game;
		homeRun.comboEventListener = W<UnityAnimationEventListener>(hr, "Combo");
		game.mHomeRunController = homeRun;
		HomeRunPointLabelController bonusScore = W<HomeRunPointLabelController>(hr, "BonusScore");
		// Two digit holders and three number sprites for the home-run bonus score.
		bonusScore.labelObjs = new[] { Obj(hr, "Hundreds"), Obj(hr, "Tens") };
		bonusScore.numberSprites = new[] { W<UISprite>(hr, "N0"), W<UISprite>(hr, "N1"), W<UISprite>(hr, "N2") };
		game.mHomeRunBonusScore = bonusScore;

		game.mHitLabel = Obj(r, "Hit");
		game.mMissLabel = Obj(r, "Miss");
		game.mTotalPointLabel = W<UILabel>(r, "TotalPoint");
		game.mBonusPointObj = Obj(r, "BonusPoint", true);
		game.mBonusPointLabel = W<UILabel>(game.mBonusPointObj.transform, "Label");
		RoundListController rounds = W<RoundListController>(r, "Rounds");
		// One sprite per round, for the ten rounds.
		rounds.rounds = new UISprite[10];
		for (int i = 0; i < 10; i++) {
			rounds.rounds[i] = W<UISprite>(rounds.transform, "Round" + i);
		}
		game.mTurnListCtrl = rounds;
		game.mSpeaker = W<Speaker>(r, "Speaker", true);
		game.mSpeaker.mContent = W<UISysFontLabel>(game.mSpeaker.transform, "Content");
		game.mMangaSlash = Obj(r, "MangaSlash");
		ComboLabelController combo = W<ComboLabelController>(r, "Combo");
		combo.combo1Sprite = W<UISprite>(combo.transform, "C1");
		combo.combo2Sprite = W<UISprite>(combo.transform, "C2");
		combo.combo2Obj = combo.combo2Sprite.gameObject;
		game.mComboLabel = combo;
		game.mCloud = Obj(r, "Cloud", true);
		game.mKomabaFace = W<UISprite>(r, "KomabaFace");

		// Shown only after every field is set, then given Set(null) and one frame, as on load.
		root.SetActive(true);
		game.Set(null);
		FrameRunner.Step();
		return new Scene { game = game, target = pitch.mTouchCenterOval };
	}

	// Console output to both the console and the test's log.
	sealed class Tee : TextWriter
	{
		/// <summary>
		/// a is the real console, b the test's log.
		/// </summary>
		readonly TextWriter a, b;
		public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
		public override Encoding Encoding { get { return a.Encoding; } }
		/// <summary>
		/// The base TextWriter routes its other Write overloads to Write(char), so these cover all
		/// output.
		/// </summary>
		public override void Write(char value) { a.Write(value); b.Write(value); }
		public override void Write(string value) { a.Write(value); b.Write(value); }
		public override void WriteLine(string value) { a.WriteLine(value); b.WriteLine(value); }
	}
	#endregion
}
