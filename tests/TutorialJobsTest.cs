using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The first-play tutorial on a new game. The farm as the app leaves it after the start (FarmTest: its
// LogicController.Start stocks the fields, then waits for the GamePanel), the ad car (NewsController), and the
// TutorialPanel's controller on plain objects, as the top scene manager keeps it once loaded.
public class TutorialJobsTest : FarmTest
{
	NewsController news;

	public TutorialJobsTest()
	{
		news = Add<NewsController>();
	}

	#region jobs

	[Fact]
	public void TheFirstPlayTutorialRunsThroughItsStatesAndIsDoneForGood()
	{
		CreateFarm();
		CreateWareHousePanel();
		// Read before the tutorial starts. The run must end exactly one item-shop price lower, and
		// must still be that low after a reload.
		int tickets = DataLogic.UserTicket;
		TutorialSSController panel = StartTutorial();
		UILabel text = panel.storyWriter.GetComponent<UILabel>();
		Dictionary<string, Action> taps = PlayerActions();

		List<string> visited = new List<string>();
		string log = Console(() => {
			// Taps before this message do not turn the first page (see
			// TapsWaitForTheStartButton...), so the loop would never get past it.
			panel.SendMessage("StartTutorial");
			// At 0.3 s a pass, 400 passes cap the run at 120 simulated seconds. A stuck state ends
			// the loop and fails the sequence check instead of hanging.
			for (int i = 0; i < 400 && TutorialManager.Instance.IsRunningTutorial; i++) {
				string state = TutorialManager.Instance.GetCurrentState().GetType().Name;
				// A state that lasts several passes is logged once. One entered again after
				// another state would be logged twice.
				if (visited.Count == 0 || visited[visited.Count - 1] != state) {
					visited.Add(state);
				}
				// Any state without an entry is moved on by a tap anywhere.
				if (taps.ContainsKey(state)) {
					taps[state]();
				} else {
					panel.OnTouchAnywhere();
				}
				FrameRunner.Run(0.3f);
			}
		});

		Assert.Equal(new[] {
			"TutGuideWelcomeState", "TutWaitFarmTimeButtonState", "TutWaitInstantGrowOkState", "TutGuideFarm1State",
			"TutWaitHarvestAllState", "TutWaitTruckComeAgain", "TutGuideFarm2State", "TutWaitExchangeMenuButtonState",
			"TutGuideExchange1State", "TutWaitExchangeButtonState", "TutGuideExchange2State", "TutWaitExchangeTicketButtonState",
			"TutWaitExchangeTicketConfirmButtonState", "TutWaitBonusOkButtonState", "TutGuideExchange3State",
			"TutWaitProcessorMenuButtonState", "TutGuideProcessor1State", "TutWaitProcessorHouse1TapState", "TutGuideProcessor3State",
			"TutWaitProcessorFirstFoodTapState", "TutGuideProcessor4State", "TutWaitProcessorInstantTapState", "TutWaitProcessorTicketTapState",
			"TutGuideProcessor5State",
			"TutWaitProcessorGetFoodState", "TutWaitProcessorBonusOkButtonState", "TutGuideProcessor6State",
			"TutWaitProcessorMenuButtonCloseState", "TutWaitWarehouseMenuButtonState", "TutGuideWarehouse1State",
			"TutWaitWarehouseFoodTap1State", "TutWaitWarehouseOkTap1State", "TutWaitWarehouseConfirmOkTap1State", "TutGuideWarehouse2State",
			"TutWaitWarehouseFoodTap2State", "TutWaitWarehouseOkTap2State", "TutWaitWarehouseConfirmOkTap2State", "TutGuideWarehouse3State",
			"TutWaitFarmMenuButtonState", "TutGuideFarm12State", "TutWaitFarmLevelUpButtonState", "TutGuideFarm13State",
			"TutWaitCowLevelUpButtonState", "TutWaitCowLevelUpConfirmButtonState", "TutWaitCowLevelUpPopupOkButtonState",
			"TutGuideFarm14State" }, visited);
		Assert.False(TutorialManager.Instance.IsRunningTutorial);
		Assert.Equal(1, PlayerPrefs.GetInt("done_tutorial"));
		Assert.Equal("That's all. Have fun on the farm!", text.text);
		// Unity's overloaded == reports a destroyed object as null, which a plain reference check
		// like Assert.Null would not.
		Assert.True(panel == null);	// hidden and destroyed
		Assert.Equal(tickets - DItemShopTable.GetItemShop(1).price_buy_cash, DataLogic.UserTicket);
		Assert.True((bool)Get(news, "_isEnable"));
		Assert.Contains("ShowNendAdv(True)", log);
		Assert.All(AllAnimals(), a => Assert.True(a.isAdult()));
		Reload();
		// This is read after the reload, so it checks what was saved once the tutorial ended.
		// ProgressMadeDuringTheTutorialIsNotSaved expects the opposite for a save made
		// mid-tutorial.
		Assert.Equal(tickets - DItemShopTable.GetItemShop(1).price_buy_cash, DataLogic.UserTicket);
	}

	[Fact]
	public void SkippingTheTutorialGivesTheStartingTicketsCoinsAndPastureGrownAndSaved()
	{
		CreateFarm();
		LauncherManager.Instance.OnOpenFromGinsaji_1("10");	// opened from Ginsaji 1: the bonus waits for the tutorial's end
		TutorialSSController panel = StartTutorial();
		ExchangeManager.Instance.Init();	// as AppController.LoadPanel does once the GamePanel is shown
		Popup gin1 = Panel("Gin_1_BonusPanel");

		string log = Console(() => {
			panel.SendMessage("SkipTutorial");
			FrameRunner.Run(1f);
		});

		Assert.False(TutorialManager.Instance.IsRunningTutorial);
		Assert.Equal(1, PlayerPrefs.GetInt("done_tutorial"));
		Assert.Contains("ShowNendAdv(True)", log);
		Assert.True((bool)Get(news, "_isEnable"));
		// Skipping stocks field 1 with as many animals as its current level's total_material.
		Assert.Equal(DataLogic.GetCurrentLevelField(1).total_material, Animals(1).Count);
		Assert.All(AllAnimals(), a => Assert.True(a.isAdult()));
		Assert.Equal("{}", PlayerPrefs.GetString("normal_exchange_key"));
		Assert.True(gin1.gameObject.activeInHierarchy);
		Reload();
		// These are read after a reload, so they check what the skip saved, not only what is in
		// memory.
		Assert.Equal(33, DataLogic.UserTicket);
		// Worked: the points are 1200 less the gold price of field 1's level 2, and field 1 stands
		// at level 2.
		Assert.Equal(1200 - DLevelFieldTable.GetLevelField(1, 2).price_buy_gold, DataLogic.UserPoint);
		Assert.Equal(2, DataLogic.GetCurrentLevelField(1).level);
	}

	#endregion

	#region rules

	[Fact]
	public void TheTutorialWaitsForBothTheFarmAndTheGamePanel()
	{
		CreateFarm();
		CreateTutorialPanel();
		FrameRunner.Run(0.5f);
		Assert.Null(TutorialManager.Instance.GetCurrentState());	// the farm has started, the GamePanel is not shown yet

		// Clearing IsLoadDone undoes the farm's check made in CreateFarm, so here the GamePanel
		// comes first and CheckTutorial second. Either order must start the tutorial only once
		// both have happened.
		logic.IsLoadDone = false;	// the other order: the GamePanel shown, then the farm's check
		gamePanel.OnFinishShowPanel("GamePanel");
		FrameRunner.Run(0.5f);
		Assert.Null(TutorialManager.Instance.GetCurrentState());
		Call(logic, "CheckTutorial");
		FrameRunner.Run(0.5f);

		Assert.Equal("TutGuideWelcomeState", TutorialManager.Instance.GetCurrentState().GetState());
	}

	[Fact]
	public void APlayerWhoFinishedTheTutorialIsNotShownItAgain()
	{
		// Set before CreateFarm so the farm's start already sees the finished tutorial.
		PlayerPrefs.SetInt("done_tutorial", 1);
		CreateFarm();
		TutorialSSController panel = CreateTutorialPanel();

		gamePanel.OnFinishShowPanel("GamePanel");
		FrameRunner.Run(0.5f);

		Assert.False(panel.gameObject.activeInHierarchy);
		Assert.Null(TutorialManager.Instance.GetCurrentState());
	}

	[Fact]
	public void ProgressMadeDuringTheTutorialIsNotSaved()
	{
		CreateFarm();
		int tickets = DataLogic.UserTicket;
		StartTutorial();

		// The cast makes the null a single argument; uncast, a params list would itself be null.
		Call(logic, "DoGrowUpInstantly", (object)null);
		// Saved mid-tutorial. After the reload the tickets are back, so this save must not reach
		// storage.
		DataLogic.Save();

		Assert.True(DataLogic.UserTicket < tickets);
		Reload();
		Assert.Equal(tickets, DataLogic.UserTicket);
	}

	[Fact]
	public void TapsWaitForTheStartButtonThenFinishTheTypingThenTurnThePage()
	{
		CreateFarm();
		TutorialSSController panel = StartTutorial();
		UILabel text = panel.storyWriter.GetComponent<UILabel>();
		FrameRunner.Run(2f);

		// Before the start button, a tap must leave the first page, f_1, showing rather than turn
		// it.
		panel.OnTouchAnywhere();
		FrameRunner.Run(0.1f);
		Assert.Equal(DTutorialTable.GetTutorial("f_1").text, text.text);

		panel.SendMessage("StartTutorial");
		FrameRunner.Run(0.1f);
		// 0.1 s is too short for f_2 to be typed out in full.
		Assert.NotEqual(DTutorialTable.GetTutorial("f_2").text, text.text);
		panel.OnTouchAnywhere();
		// No frames run after this tap, so it must complete the typing at once.
		Assert.Equal(DTutorialTable.GetTutorial("f_2").text, text.text);
		Assert.False(panel.startButton.activeSelf);
	}

	#endregion

	#region the player

	// What the handler of each waited-for action does, as far as it reaches the tutorial. The farm and the
	// GamePanel handlers are called; the other screens' handlers are given as the TutorialManager calls they make.
	Dictionary<string, Action> PlayerActions()
	{
		TutorialManager tm = TutorialManager.Instance;
		Action finishAndNext = tm.SetFinishCurrentAndNextState;
		// SetFinishCurrentAndWaitNextState holds the tutorial for a panel still to be shown. The
		// NextState that follows stands for that panel's own call once it is shown.
		Action finishAndWaitForPanel = () => { tm.SetFinishCurrentAndWaitNextState(); tm.NextState(); };
		return new Dictionary<string, Action> {
			// the farm clock, then the confirm popup shown (OnFinishShowFarmTimePopup) and its OK
			{ "TutWaitFarmTimeButtonState", () => { logic.SendMessage("OnTimeButtonClick"); logic.SendMessage("OnFinishShowFarmTimePopup"); } },
			{ "TutWaitInstantGrowOkState", () => Call(logic, "DoGrowUpInstantly", (object)null) },
			// a flick across every grown animal (the meat once the truck waits)
			{ "TutWaitHarvestAllState", () => AllAnimals().Where(a => a.isAdult()).ToList()
				.ForEach(a => TouchController.Instance.TouchObject(a.gameObject, new Vector3(12f, 0f, 0f))) },
			{ "TutWaitTruckComeAgain", () => { } },	// finishes by itself once the truck is back
			// tab 0, then MissionController.Start
			{ "TutWaitExchangeMenuButtonState", () => { gamePanel.SendMessage("OnMissionClick"); tm.NextState(); } },
			// MissionItemNormalController.Select
			{ "TutWaitExchangeButtonState", finishAndNext },
			// MissionController.OnTicketClick, then OnTicketConfirmShow
			{ "TutWaitExchangeTicketButtonState", finishAndWaitForPanel },
			// OnTicketConfirmOk, then PopupNewFoodController.Set
			{ "TutWaitExchangeTicketConfirmButtonState", finishAndWaitForPanel },
			// PopupNewFoodController.OnOkClick
			{ "TutWaitBonusOkButtonState", finishAndNext },
			// tab 1, then ProcessorController.Set
			{ "TutWaitProcessorMenuButtonState", () => { gamePanel.SendMessage("OnProcessorClick"); tm.NextState(); } },
			// ProcessorProcessorView.OnClick; ProcessorFoodButton.OnClick (slot 0)
			{ "TutWaitProcessorHouse1TapState", finishAndNext },
			{ "TutWaitProcessorFirstFoodTapState", finishAndNext },
			// ProcessorProcessing.OnInstanceFinishClick while the food is in process, then the confirm's OK (DoInstanceFinish)
			{ "TutWaitProcessorInstantTapState", finishAndNext },
			{ "TutWaitProcessorTicketTapState", finishAndNext },
			// ProcessorProcessing.GetProduct, then PopupNewFoodController.Set; its OnOkClick
			{ "TutWaitProcessorGetFoodState", finishAndWaitForPanel },
			{ "TutWaitProcessorBonusOkButtonState", finishAndNext },
			// ProcessorWindowShowHide.OnCloseClick
			{ "TutWaitProcessorMenuButtonCloseState", tm.NextState },
			// tab 3, then WareHouseController.Set
			{ "TutWaitWarehouseMenuButtonState", () => { gamePanel.SendMessage("OnWareHouseClick"); tm.NextState(); } },
			// CheckBox.OnClick, WareHouseController.SellSelectFood, DoSellSelectFood
			{ "TutWaitWarehouseFoodTap1State", finishAndNext },
			{ "TutWaitWarehouseOkTap1State", finishAndNext },
			{ "TutWaitWarehouseConfirmOkTap1State", finishAndNext },
			{ "TutWaitWarehouseFoodTap2State", finishAndNext },
			{ "TutWaitWarehouseOkTap2State", finishAndNext },
			{ "TutWaitWarehouseConfirmOkTap2State", finishAndNext },
			// tab 2
			{ "TutWaitFarmMenuButtonState", () => gamePanel.SendMessage("OnFarmClick") },
			// the farm's shop button, then LevelupController.Set
			{ "TutWaitFarmLevelUpButtonState", () => { logic.SendMessage("OnShopButtonClick"); tm.NextState(); } },
			// LevelupController.OnBuyLevelupField, then OnShowFinish; DoBuyLevelField; OnFieldLevelup
			{ "TutWaitCowLevelUpButtonState", finishAndWaitForPanel },
			{ "TutWaitCowLevelUpConfirmButtonState", finishAndNext },
			{ "TutWaitCowLevelUpPopupOkButtonState", finishAndNext },
		};
	}

	// The GamePanel's load done after the farm's start: the tutorial shows its panel and the first state.
	TutorialSSController StartTutorial()
	{
		// The panel must be registered before the GamePanel reports shown, because the tutorial
		// starts from that report.
		TutorialSSController panel = CreateTutorialPanel();
		gamePanel.OnFinishShowPanel("GamePanel");
		// One second lets the first state and its page come up before the test goes on.
		FrameRunner.Run(1f);
		news.enabled = false;	// its Start has turned the ad car off; there is no car to show here
		return panel;
	}

	#endregion

	#region helpers

	/// <summary>
	/// Runs the action with Console.Out captured and returns what it wrote. The old writer is
	/// restored in finally even if the action throws, and it is given the captured text so the
	/// runner still shows it.
	/// </summary>
	static string Console(Action action)
	{
		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		try {
			action();
		} finally {
			System.Console.SetOut(console);
			console.Write(log.ToString());
		}
		return log.ToString();
	}

	#endregion

	#region the scene's objects

	// The WareHousePanel as SSSceneManager keeps it once loaded, as far as the tutorial reads it: the cabinet's centre.
	static void CreateWareHousePanel()
	{
		AutoFixCenterPossition center = Register<AutoFixCenterPossition>("WareHousePanel", null, "_sceneLevel0Dict");
		Set(center, "anchor1", Child(center, "Anchor1").transform);
		Set(center, "anchor2", Child(center, "Anchor2").transform);
	}

	// The TutorialPanel as the top scene manager keeps it once loaded.
	static TutorialSSController CreateTutorialPanel()
	{
		TutorialSSController panel = Register<TutorialSSController>("TutorialPanel", SSSceneTopManager.Instance);
		GameObject root = panel.gameObject;
		panel.storyCharacters = new[] { Child<StoryCharacter>(root, "Mikage") };
		panel.storyBalloon = Child<StoryBalloon>(root, "Balloon");
		Set(panel.storyBalloon, "triangles", new[] { Child(panel.storyBalloon.gameObject, "Triangle") });
		UILabel text = Child<UILabel>(panel.storyBalloon.gameObject, "Text");
		Set(panel.storyBalloon, "label", text);
		// storyWriter is the typewriter on the balloon's label, so tests read the shown text from
		// the label through storyWriter.
		panel.storyWriter = text.gameObject.AddComponent<TypewriterEffect>();
		panel.smartShield = Child<SmartShield>(root, "SmartShield");
		// Each anchor and shield field gets its own child transform, named after the field.
		foreach (string field in new[] { "anchorTop", "anchorCenter", "anchorBottom", "shieldTop", "shieldBottom", "shieldLeft", "shieldRight" }) {
			Set(panel.smartShield, field, Child(root, field).transform);
		}
		panel.arrow = Child<GuideArrow>(root, "Arrow");
		Set(panel.arrow, "anim", panel.arrow.gameObject.AddComponent<Animation>());
		Set(panel.arrow, "sprite", Child<UISprite>(panel.arrow.gameObject, "Sprite"));
		panel.touchArea = Child(root, "TouchArea");
		panel.handAnim = Child(root, "Hand");
		panel.skipButton = Child(root, "Skip");
		panel.startButton = Child(root, "Start");
		return panel;
	}

	#endregion
}
