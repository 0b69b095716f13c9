using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 55-56: the first-play tutorial on a new game. The first scene's managers, the farm's controllers
// (LogicController, GameUIController, TouchController, NewsController) with an empty farm, the GamePanel popup,
// and the TutorialPanel's controller on plain objects (its scene load never finishes here).
public class TutorialJobsTest : GameTest
{
	LogicController logic;
	GamePanelController gamePanel;
	NewsController news;

	public TutorialJobsTest()
	{
		FirstScene.Create().enabled = false;
		Add<TouchController>();
		news = Add<NewsController>();
		logic = CreateFarm();
		gamePanel = CreateGamePanel();
	}

	#region jobs

	[Fact]
	public void TheFirstPlayTutorialRunsThroughItsStatesAndIsDoneForGood()
	{
		int tickets = DataLogic.UserTicket;
		TutorialSSController panel = StartTutorial();
		Dictionary<string, Action> taps = PlayerActions();

		List<string> visited = new List<string>();
		string log = Console(() => {
			panel.SendMessage("StartTutorial");
			for (int i = 0; i < 400 && TutorialManager.Instance.IsRunningTutorial; i++) {
				string state = TutorialManager.Instance.GetCurrentState().GetType().Name;
				if (visited.Count == 0 || visited[visited.Count - 1] != state) {
					visited.Add(state);
				}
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
		Assert.Equal("That's all. Have fun on the farm!", panel.storyWriter.GetComponent<UILabel>().text);
		Assert.Equal(tickets - DItemShopTable.GetItemShop(1).price_buy_cash, DataLogic.UserTicket);
		Assert.True((bool)Get(news, "_isEnable"));
		Assert.Contains("ShowNendAdv(True)", log);
		Reload();
		Assert.Equal(tickets - DItemShopTable.GetItemShop(1).price_buy_cash, DataLogic.UserTicket);
	}

	[Fact]
	public void SkippingTheTutorialGivesTheStartingTicketsCoinsAndPasture()
	{
		TutorialSSController panel = StartTutorial();

		string log = Console(() => panel.SendMessage("SkipTutorial"));

		Assert.False(TutorialManager.Instance.IsRunningTutorial);
		Assert.Equal(1, PlayerPrefs.GetInt("done_tutorial"));
		Assert.Contains("ShowNendAdv(True)", log);
		Assert.True((bool)Get(news, "_isEnable"));
		Reload();
		Assert.Equal(33, DataLogic.UserTicket);
		Assert.Equal(1200 - DLevelFieldTable.GetLevelField(1, 2).price_buy_gold, DataLogic.UserPoint);
		Assert.Equal(2, DataLogic.GetCurrentLevelField(1).level);
	}

	#endregion

	#region rules

	[Fact]
	public void TheTutorialWaitsForBothTheFarmAndTheGamePanel()
	{
		string panelFirst = Console(() => {
			gamePanel.OnFinishShowPanel("GamePanel");
			FrameRunner.Run(0.5f);
		});
		string farmSecond = Console(() => {
			Call(logic, "CheckTutorial");
			FrameRunner.Run(0.5f);
		});

		Assert.DoesNotContain("TutorialPanel", panelFirst);
		Assert.Contains("Scene 'TutorialPanel'", farmSecond);
	}

	[Fact]
	public void APlayerWhoFinishedTheTutorialIsNotShownItAgain()
	{
		PlayerPrefs.SetInt("done_tutorial", 1);
		Add<TutorialManager>();

		string log = Console(() => {
			Call(logic, "CheckTutorial");
			gamePanel.OnFinishShowPanel("GamePanel");
			FrameRunner.Run(0.5f);
		});

		Assert.DoesNotContain("TutorialPanel", log);
		Assert.Null(TutorialManager.Instance.GetCurrentState());
	}

	[Fact]
	public void ProgressMadeDuringTheTutorialIsNotSaved()
	{
		int tickets = DataLogic.UserTicket;
		StartTutorial();

		Call(logic, "DoGrowUpInstantly", (object)null);
		DataLogic.Save();

		Assert.True(DataLogic.UserTicket < tickets);
		Reload();
		Assert.Equal(tickets, DataLogic.UserTicket);
	}

	[Fact]
	public void TapsWaitForTheStartButtonThenFinishTheTypingThenTurnThePage()
	{
		TutorialSSController panel = StartTutorial();
		UILabel text = panel.storyWriter.GetComponent<UILabel>();
		FrameRunner.Run(2f);

		panel.OnTouchAnywhere();
		FrameRunner.Run(0.1f);
		Assert.Equal(DTutorialTable.GetTutorial("f_1").text, text.text);

		panel.SendMessage("StartTutorial");
		FrameRunner.Run(0.1f);
		Assert.NotEqual(DTutorialTable.GetTutorial("f_2").text, text.text);
		panel.OnTouchAnywhere();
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
		Action finishAndWaitForPanel = () => { tm.SetFinishCurrentAndWaitNextState(); tm.NextState(); };
		return new Dictionary<string, Action> {
			// the farm clock, then the confirm popup shown (OnFinishShowFarmTimePopup) and its OK
			{ "TutWaitFarmTimeButtonState", () => { logic.SendMessage("OnTimeButtonClick"); logic.SendMessage("OnFinishShowFarmTimePopup"); } },
			{ "TutWaitInstantGrowOkState", () => Call(logic, "DoGrowUpInstantly", (object)null) },
			// the check after each harvest (OnTouch), once no grown animal is left
			{ "TutWaitHarvestAllState", () => logic.SendMessage("TutorialCheckFullFarm") },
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

	// LogicController.Start (its tutorial check) then the GamePanel's load done: the tutorial asks for its panel,
	// whose controller is then made as the scene holds it.
	TutorialSSController StartTutorial()
	{
		Call(logic, "CheckTutorial");
		gamePanel.OnFinishShowPanel("GamePanel");
		FrameRunner.Run(0.5f);
		Assert.Null(TutorialManager.Instance.GetCurrentState());
		TutorialSSController panel = CreateTutorialPanel();
		FrameRunner.Run(0.5f);
		news.enabled = false;	// its Start has turned the ad car off; there is no car to show here
		return panel;
	}

	#endregion

	#region helpers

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

	// The Game scene's controllers, on a farm with no animals (its Start is called by the test).
	LogicController CreateFarm()
	{
		GameObject root = Inactive("Game");
		LogicController lc = root.AddComponent<LogicController>();
		lc.enabled = false;
		GridAuto[] grids = new GridAuto[3];
		for (int i = 0; i < 3; i++) {
			grids[i] = Child<GridAuto>(root, "Grid" + i);
		}
		Set(lc, "m_Grids", grids);
		Set(lc, "m_Agri", new List<AgriProduct>());
		Set(lc, "m_EffectCtrl", Child<EffectController>(root, "Effects"));
		GameUIController ui = root.AddComponent<GameUIController>();
		ui.enabled = false;
		StretchAutoHideAndSetText message = Child<StretchAutoHideAndSetText>(root, "TutorialMessage");
		Child<UILabel>(message.gameObject, "Label");
		Set(ui, "tutorialMessage", message);
		Set(ui, "logicCtrl", lc);
		root.SetActive(true);
		return lc;
	}

	GamePanelController CreateGamePanel()
	{
		GameObject root = Inactive("GamePanel");
		GamePanelController panel = root.AddComponent<GamePanelController>();
		Set(panel, "m_Coin", Child<UILabel>(root, "Coin"));
		Set(panel, "m_Ticket", Child<UILabel>(root, "Ticket"));
		Set(panel, "m_TabController", Child<TabController>(root, "TabMenu"));
		Set(panel, "m_MissionNotif", Child<UISprite>(root, "MissionNotif"));
		panel.m_ProcessorNotify = Child(root, "ProcessorNotify");
		root.SetActive(true);
		return panel;
	}

	static TutorialSSController CreateTutorialPanel()
	{
		GameObject root = Inactive("TutorialPanel");
		TutorialSSController panel = root.AddComponent<TutorialSSController>();
		panel.storyCharacters = new[] { Child<StoryCharacter>(root, "Mikage") };
		panel.storyBalloon = Child<StoryBalloon>(root, "Balloon");
		Set(panel.storyBalloon, "triangles", new[] { Child(panel.storyBalloon.gameObject, "Triangle") });
		UILabel text = Child<UILabel>(panel.storyBalloon.gameObject, "Text");
		Set(panel.storyBalloon, "label", text);
		panel.storyWriter = text.gameObject.AddComponent<TypewriterEffect>();
		panel.smartShield = Child<SmartShield>(root, "SmartShield");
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
		root.SetActive(true);
		return panel;
	}

	#endregion
}
