/*
 * Drives the processor screen built by ProcessorTest by sending Unity messages for taps, steps
 * frames with FrameRunner, and then checks the saved state in DataLogic and the popups that were
 * asked for. The constructor marks the tutorial done and disables the first scene before building
 * the screen, so each test starts on its own fresh screen. OpenWindowAndSelect and Process tap a
 * food slot. BuyInShop walks the shop's buy flow and its build animation triggers. Popups captures
 * console output to list the popup scenes requested. The log and confirm fields carry state
 * between helper calls within one test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SmoothMoves;
using UnityEngine;
using Xunit;

// The jobs on the processor screen (ProcessorTest); a player past the tutorial.
public class ProcessorJobsTest : ProcessorTest
{
	/// <summary>
	/// Console output captured by the latest Popups call; each call replaces it.
	/// </summary>
	StringWriter log;
	/// <summary>
	/// The confirm panel whose OK BuyInShop taps; it is fetched by Panel on first use and reused
	/// for later buys in the same test.
	/// </summary>
	Popup confirm;

	public ProcessorJobsTest()
	{
		// Set before the screen is built, so the screen sees the player as past the tutorial.
		PlayerPrefs.SetInt("done_tutorial", 1);
		// Disabling the component stops Unity from calling its Update while frames are stepped.
		FirstScene.Create().enabled = false;
		// The recorded review requests live in a static list, so they are cleared to keep earlier
		// tests out of the review assertion.
		EtceteraAndroid.ReviewRequests.Clear();
		CreateProcessorScreen();
	}

	#region jobs

	[Fact]
	public void ProcessingFoodTakesItsIngredientsIntoAFreeSlot()
	{
		ProcessorFoodButton button = OpenWindowAndSelect(0);

		button.SendMessage("OnDoButtonClick");

		ProcessorProcessingInfo info = processor.Processors[0].ProcessingInfos[0];
		Assert.Equal(16, info.footId);
		// The range leaves room for the time that passes between starting the one-minute job and
		// reading Remain.
		Assert.InRange(info.Remain, 58f, 60f);
		// Food 2 falls from 8 to 6 and food 4 from 8 to 7, so one job of food 16 uses 2 and 1 of
		// them.
		Assert.Equal(6, DataLogic.GetFoodQuantity(2));
		Assert.Equal(7, DataLogic.GetFoodQuantity(4));
	}

	[Fact]
	public void MissingIngredientsShowHowToGetThemInsteadOfProcessing()
	{
		// Selling all 8 of food 4 leaves slot 0 without an ingredient it needs.
		DataLogic.SellInvisible(4, 8, out int price);
		ProcessorFoodButton button = OpenWindowAndSelect(0);
		// With an ingredient missing, the button shows how-to-get in place of do.
		Assert.True(((GameObject)Get(button, "howToGetButton")).activeSelf);
		Assert.False(((GameObject)Get(button, "doButton")).activeSelf);

		List<string> shown = Popups(() => button.SendMessage("OnHowToGetButtonClick"));

		Assert.Equal(new[] { "ProcessorHowToGetPanel" }, shown);
		// Nothing is started, and food 2 stays at its stock of 8.
		Assert.Null(processor.Processors[0].ProcessingInfos[0]);
		Assert.Equal(8, DataLogic.GetFoodQuantity(2));
		// The popup's scene never finishes loading here, so the controller is built by hand and
		// given food 16 directly.
		UISysFontLabel[] texts = HowToGetPanel(16);
		Assert.Equal("Raised on the farm.", texts[0].Text);
		Assert.Equal("Raised on the farm.", texts[1].Text);
	}

	[Fact]
	public void CollectingProcessedFoodPaysTheFirstTimeBonusAndShowsTheNewFood()
	{
		// The job is finished first, so the tap collects it instead of offering an instant finish.
		ProcessorProcessing processing = ProcessAndFinish(0);
		int coins = DataLogic.UserPoint;

		List<string> shown = Popups(() => processing.SendMessage("OnClick"));

		Assert.Equal(1, DataLogic.GetFoodQuantity(16));
		Assert.Equal(coins + 100, DataLogic.UserPoint);
		Assert.Null(processor.Processors[0].ProcessingInfos[0]);
		Assert.Contains("PopupNewFoodPanel", shown);
	}

	[Fact]
	public void ProcessingFinishesAtOnceForTickets()
	{
		ProcessorProcessing processing = Process(0);

		List<string> shown = Popups(() => processing.SendMessage("OnClick"));
		Assert.Equal(new[] { "PersonConfirmPanel" }, shown);
		// The window's finish handler is called by reflection rather than through the confirm
		// panel.
		Call(window, "DoInstanceFinish", (object)null);
		FrameRunner.Step();

		Assert.Equal(48, DataLogic.UserTicket);
		// Remain is set to zero at once rather than waiting for the clock.
		Assert.Equal(0f, processor.Processors[0].ProcessingInfos[0].Remain);
		Assert.True(processing.IsDone());
	}

	[Fact]
	public void BuildingTheSecondProcessorTakesItsCoinsUnlocksTheThirdAndAsksForAReview()
	{
		// The zero balance after the buy shows that the build took all 500 added coins.
		DataLogic.AddPoint(500);

		BuyInShop(2);

		Assert.Equal(0, DataLogic.UserPoint);
		Assert.True(DataLogic.IsBoughtProcessor(2));
		// Building processor 2 moves processor 3 to state 0.
		Assert.Equal(0, DataLogic.GetProcessorState(3));
		Assert.Equal(2, processor.Processors.Count);
		Assert.Contains(Localization.instance.Get("ask_review_title"), EtceteraAndroid.ReviewRequests);
	}

	[Fact]
	public void BuildingTheFifthProcessorArmsTheSpecialExchange()
	{
		// Coins for processors 2 to 5; processors 2 to 4 are bought straight through DataLogic,
		// and only 5 goes through the shop flow.
		DataLogic.AddPoint(500 + 1500 + 3000 + 5000);
		for (int id = 2; id <= 4; id++) {
			DataLogic.BuyProcessor(id, DProcessorTable.GetProcessor(id).price_buy_gold);
		}

		BuyInShop(5);

		Assert.True(DataLogic.IsBoughtProcessor(5));
		// The fifth build sets this saved flag and starts an exchange.
		Assert.Equal(1, PlayerPrefs.GetInt("first_time_special_mission", 0));
		Assert.NotNull(ExchangeManager.Instance.lastExchange);
	}

	[Fact]
	public void LevellingUpAProcessorTakesItsCoinsAndShowsAStar()
	{
		// Exactly enough for the first level-up, as the zero balance afterwards shows.
		DataLogic.AddPoint(300);

		ProcessorBuyItemController item = BuyInShop(1);

		Assert.Equal(1, DataLogic.GetLevelProcessor(1));
		Assert.Equal(0, DataLogic.UserPoint);
		// One second lets the level star show after the level-up.
		FrameRunner.Run(1f);
		ProcessorLevelStar[] stars = (ProcessorLevelStar[])Get(View(1), "levelStars");
		Assert.True(stars[0].gameObject.activeSelf);
		Assert.False(stars[1].gameObject.activeSelf);
		// The row then shows 600, the price of the next level.
		Assert.Equal("600", ((UILabelAutoSize)Get(item, "point")).text);
	}

	#endregion

	#region rules

	[Fact]
	public void ProcessingTimeShrinksWithTheLevelAndAHalfTimeEvent()
	{
		// Coins for the three level-ups, made straight through DataLogic and not through the shop.
		DataLogic.AddPoint(300 + 600 + 1200);
		DataLogic.LevelupProcessor(1, 300);
		DataLogic.LevelupProcessor(1, 600);
		DataLogic.LevelupProcessor(1, 1200);
		// The finally block turns the event off, so the shared EventData does not carry it into
		// other tests.
		HalfTimeEvent(true);
		try {
			Process(0);
		} finally {
			HalfTimeEvent(false);
		}

		// 1 minute × 70 % (level 3) × 0.5 (event)
		Assert.InRange(processor.Processors[0].ProcessingInfos[0].Remain, 19f, 21f);
	}

	[Fact]
	public void AFullProcessorKeepsTheIngredientsAndAsksForALevelUp()
	{
		// Three jobs fill the processor before any level-up; the fourth tap is refused.
		Process(0);
		Process(0);
		Process(0);
		// The window is already open from the Process calls, so the button is tapped directly.
		ProcessorFoodButton button = window.foodButtons[0];

		List<string> shown = Popups(() => button.SendMessage("OnDoButtonClick"));

		Assert.Equal(new[] { "PopupPanel" }, shown);
		// 8 of food 2, less 2 for each of the three jobs; the refused fourth takes none.
		Assert.Equal(2, DataLogic.GetFoodQuantity(2));
		Assert.Null(processor.Processors[0].ProcessingInfos[3]);
	}

	[Fact]
	public void WithTooFewTicketsTheProcessingGoesOnAndTheTicketShopIsOffered()
	{
		ProcessorProcessing processing = Process(0);
		// One ticket is too few for the instant finish.
		DataLogic.SetTicket(1);
		float remain = processor.Processors[0].ProcessingInfos[0].Remain;

		List<string> shown = Popups(() => {
			processing.SendMessage("OnClick");
			Call(window, "DoInstanceFinish", (object)null);
		});

		Assert.Equal(new[] { "PersonConfirmPanel", "PopupTicketPanel" }, shown);
		Assert.Equal(1, DataLogic.UserTicket);
		// Remain may fall by under a second only, so no instant finish took place.
		Assert.InRange(processor.Processors[0].ProcessingInfos[0].Remain, remain - 1, remain);
	}

	[Fact]
	public void DoneFoodStaysOnTheTableWhileTheWarehouseIsFull()
	{
		ProcessorProcessingInfo done = new ProcessorProcessingInfo();
		// A negative duration starts the job already past its end, and it is placed straight into
		// slot 0.
		done.Start(16, -1f);
		processor.Processors[0].ProcessingInfos[0] = done;
		// One frame lets the view put the done food on its table.
		FrameRunner.Step();
		// 550 of food 1 fills the warehouse, so collecting is refused.
		DataLogic.AddFood(1, 550);

		List<string> shown = Popups(() => View(1).SendMessage("OnCompletedTableClick"));

		Assert.Equal(new[] { "PopupPanel" }, shown);
		Assert.Same(done, processor.Processors[0].ProcessingInfos[0]);
		Assert.Equal(0, DataLogic.GetFoodQuantity(16));
	}

	[Fact]
	public void BuildingWithoutEnoughCoinsBuildsNothing()
	{
		OpenShop();
		List<string> shown = Popups(() => {
			ShopItem(2).OnBuyClick();
			// The list's Buy is called by reflection right after the buy tap, with no coins added,
			// so the not-enough-coins popup follows the confirm.
			Call(Get(ShopItem(2), "listCtrl"), "Buy", (object)null);
		});

		Assert.Equal(new[] { "PersonConfirmPanel", "PopupPanel" }, shown);
		Assert.False(DataLogic.IsBoughtProcessor(2));
		Assert.Single(processor.Processors);
	}

	[Fact]
	public void AProcessorStopsAtLevelThreeWithSixSlots()
	{
		// Coins for the three level-ups plus 5000, which must be left untouched after the refused
		// fourth.
		DataLogic.AddPoint(300 + 600 + 1200 + 5000);
		BuyInShop(1);
		BuyInShop(1);
		ProcessorBuyItemController item = BuyInShop(1);

		((ProcessorBuySSController)Get(Get(item, "listCtrl"), "ssController")).LevelupProcessor();

		// The level-up call past level 3 changes neither the level nor the coins.
		Assert.Equal(3, DataLogic.GetLevelProcessor(1));
		Assert.Equal(5000, DataLogic.UserPoint);
		Assert.Equal(ProcessorBuyState.MAX, item.State);
		Assert.True(((GameObject)Get(item, "bought")).activeSelf);
		Assert.False(((GameObject)Get(item, "unlock")).activeSelf);
		// 8 + 10 of food 2 covers six jobs at 2 each.
		DataLogic.AddFood(2, 10);
		for (int i = 0; i < 6; i++) {
			Process(0);
		}
		Assert.NotNull(processor.Processors[0].ProcessingInfos[5]);
	}

	[Fact]
	public void SlotsWhoseTimeEndsInTheSameFrameAreAllDone()
	{
		Process(0);
		Process(0);
		ProcessorProcessingInfo[] infos = processor.Processors[0].ProcessingInfos;
		// Both end times are moved into the past before a single frame, so one update has to mark
		// both slots done.
		infos[0].endTime = infos[1].endTime = DateTime.Now.AddSeconds(-1);

		FrameRunner.Step();

		Assert.Equal(ProcessorProcessingInfo.STATE.Done, infos[0].State);
		Assert.Equal(ProcessorProcessingInfo.STATE.Done, infos[1].State);
	}

	[Fact]
	public void TheWindowTogglesOpenAndSlidesFromWhereTheSceneHoldsIt()
	{
		Transform sliding = (Transform)Get(window.processorWindowShowHide, "mSlidingRoot");
		// 40 is the position CreateProcessorPanel gives the sliding root.
		Assert.Equal(40f, sliding.localPosition.y);	// kept by the hidden window

		window.processorWindowShowHide.ToggleShow();
		FrameRunner.Run(0.5f);

		// The open window sits 98 units lower, compared to three decimal places.
		Assert.Equal(40f - 98f, sliding.localPosition.y, 3);
	}

	#endregion

	#region taps

	/// <summary>
	/// Searches the scene for the processor view with this id and returns null if none matches.
	/// </summary>
	ProcessorProcessorView View(int id)
	{
		foreach (ProcessorProcessorView view in UnityEngine.Object.FindObjectsOfType(typeof(ProcessorProcessorView))) {
			if (view.Id == id) {
				return view;
			}
		}
		return null;
	}

	// Taps the processor (opening its window) and the food button of the slot.
	ProcessorFoodButton OpenWindowAndSelect(int slot)
	{
		// The window opens from a tap on processor 1, and its move-in completion is then sent
		// directly, so it counts as showing without waiting for the slide.
		if (!window.IsShowing) {
			View(1).SendMessage("OnClick");
			window.processorWindowShowHide.SendMessage("ProcessWindowMoveInCompleted");
			FrameRunner.Step();
		}
		ProcessorFoodButton button = window.foodButtons[slot];
		button.SendMessage("OnClick");
		return button;
	}

	/// <summary>
	/// Starts a job from the slot's food and returns the last non-null processing display, which is
	/// the new one as long as slots fill in order.
	/// </summary>
	ProcessorProcessing Process(int slot)
	{
		OpenWindowAndSelect(slot).SendMessage("OnDoButtonClick");
		FrameRunner.Run(0.6f);
		ProcessorProcessing[] processings = (ProcessorProcessing[])Get(window, "processings");
		ProcessorProcessing last = null;
		foreach (ProcessorProcessing p in processings) {
			if (p != null) {
				last = p;
			}
		}
		return last;
	}

	// Processes the food and sets its end time back, as if its time had passed.
	ProcessorProcessing ProcessAndFinish(int slot)
	{
		ProcessorProcessing processing = Process(slot);
		// Only slot 0's end time is moved back, so this suits tests whose job is the first one.
		processor.Processors[0].ProcessingInfos[0].endTime = DateTime.Now.AddSeconds(-1);
		FrameRunner.Run(0.5f);
		return processing;
	}

	// The shop popup opened by its button, as loaded before.
	void OpenShop()
	{
		processor.SendMessage("OnButtonShopClick");
		FrameRunner.Run(0.5f);
		Assert.True(shop.GetComponent<SSPanel>().IsShow);
	}

	// The shop popup on the item: its button, the confirm's OK, then both popups hidden and the build animation's triggers.
	ProcessorBuyItemController BuyInShop(int id)
	{
		confirm = confirm ?? Panel("PersonConfirmPanel");
		OpenShop();
		ProcessorBuyItemController item = ShopItem(id);
		// Whether the processor was built before decides between a build and a level-up; only a
		// build waits on the processor's numbered animation.
		bool bought = DataLogic.IsBoughtProcessor(id);
		item.OnBuyClick();
		FrameRunner.Run(0.5f);
		confirm.Ok();
		FrameRunner.Run(0.5f);
		// Ends the shared build effect, then, for a new build, the animation named 00 plus the id.
		Trigger("Build", "build_end");
		if (!bought) {
			Trigger("00" + id, "build_end");
		}
		// Redraws the row from the saved state so tests can check its labels and state.
		item.Refresh();
		return item;
	}

	/// <summary>
	/// A frame before lets spawned effects exist; the trigger goes to every bone animation with
	/// that name; a frame after lets its handlers act.
	/// </summary>
	void Trigger(string effect, string tag)
	{
		FrameRunner.Step();
		foreach (BoneAnimation bone in UnityEngine.Object.FindObjectsOfType(typeof(BoneAnimation))) {
			if (bone.gameObject.name == effect) {
				bone.RaiseUserTrigger(tag);
			}
		}
		FrameRunner.Step();
	}

	#endregion

	#region popups

	// The popups asked for while the action runs: the first one's scene load (which never finishes) and those queued behind it.
	List<string> Popups(Action action)
	{
		// Output is sent to the log while the action runs and written back afterwards, so it still
		// reaches the console.
		TextWriter console = Console.Out;
		log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
			FrameRunner.Run(1.5f);
		} finally {
			Console.SetOut(console);
			console.Write(log.ToString());
		}
		List<string> shown = new List<string>();
		foreach (string line in log.ToString().Split('\n')) {
			// Each scene load logs the name quoted after Scene '; the name runs from just past
			// those seven characters to the next quote.
			int at = line.IndexOf("Scene '");
			if (at >= 0) {
				shown.Add(line.Substring(at + 7, line.IndexOf('\'', at + 7) - at - 7));
			}
		}
		// Popups queued behind the one loading sit in the scene manager's private waiting list.
		foreach (SSPopupData waiting in (IList)Get(SSSceneManager.Instance, "popupsWaiting")) {
			shown.Add(waiting.sceneName);
		}
		return shown;
	}

	// ProcessorHowToGetPanel's controller given the food, as SSSceneManager would hand it on.
	UISysFontLabel[] HowToGetPanel(int foodId)
	{
		// Fields are wired while the root is inactive, and it is activated before Set, so the
		// component starts with its references in place.
		GameObject root = Inactive("ProcessorHowToGetPanel");
		ProcessorHowToGetController panel = root.AddComponent<ProcessorHowToGetController>();
		Set(panel, "m_Title", Child<UILabel>(root, "Title"));
		Set(panel, "dialogRoot", Child(root, "Dialog"));
		Set(panel, "buttonsObj", Child(root, "Buttons"));
		SpriteResizer[] icons = new SpriteResizer[3];
		UISysFontLabel[] texts = new UISysFontLabel[3];
		for (int i = 0; i < 3; i++) {
			GameObject row = Child(root, "Row" + i);
			icons[i] = Child<SpriteResizer>(row, "Icon");
			texts[i] = Child<UISysFontLabel>(row, "Text");
		}
		Set(panel, "foodIcons", icons);
		Set(panel, "descripts", texts);
		root.SetActive(true);
		panel.Set(foodId);
		return texts;
	}

	/// <summary>
	/// Loads a half-time event running from a minute ago to an hour ahead, in Unix seconds, with
	/// the server time taken as now; passing false loads null.
	/// </summary>
	void HalfTimeEvent(bool on)
	{
		double now = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		EventData.Instance.LoadFromJson(on ? new JSONObject("{\"event\":true,\"current_time\":" + (long)now + ",\"from\":" + (long)(now - 60) +
			",\"to\":" + (long)(now + 3600) + ",\"img_url\":\"\",\"link_url\":\"\",\"event_type\":" + EventData.EVENT_HALF_TIME + "}") : null);
	}

	#endregion

	#region the shop

	// The shop popup's row for the processor.
	ProcessorBuyItemController ShopItem(int id)
	{
		// An existing row is reused; otherwise a row is built with the child objects its fields
		// need and appended by replacing the items array with one a row longer.
		ProcessorBuyController list = (ProcessorBuyController)Get(shop, "buyListCtrl");
		foreach (ProcessorBuyItemController existing in list.items) {
			if (existing.Id == id) {
				return existing;
			}
		}
		GameObject go = Inactive("Item" + id);
		go.transform.parent = list.transform;
		ProcessorBuyItemController item = go.AddComponent<ProcessorBuyItemController>();
		item.Id = id;
		foreach (string field in new[] { "locked", "unlock", "bought" }) {
			Set(item, field, Child(go, field));
		}
		foreach (string field in new[] { "icon", "title", "textLock", "buttonLabel", "bgCell", "doneBuy", "newSprite" }) {
			Set(item, field, Child<UISprite>(go, field));
		}
		Set(item, "content", Child<UISysFontLabel>(go, "content"));
		Set(item, "requireText", Child<UISysFontLabel>(go, "requireText"));
		Set(item, "point", Child<UILabelAutoSize>(go, "point"));
		Set(item, "listCtrl", list);
		UISprite[] stars = new UISprite[3];
		for (int i = 0; i < 3; i++) {
			stars[i] = Child<UISprite>(go, "Star" + i);
		}
		Set(item, "stars", stars);
		// Activated only after every field is set.
		go.SetActive(true);
		List<ProcessorBuyItemController> items = new List<ProcessorBuyItemController>(list.items);
		items.Add(item);
		list.items = items.ToArray();
		return item;
	}

	#endregion
}
