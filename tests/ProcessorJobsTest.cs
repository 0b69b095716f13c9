using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SmoothMoves;
using UnityEngine;
using Xunit;

// Jobs 26-31: the processor screen (ProcessorPanel) as its scene holds it, on plain objects, with the GamePanel
// popup (coins, tab menu, food-fly target) and the first scene's managers; a player past the tutorial.
public class ProcessorJobsTest : GameTest
{
	ProcessorController processor;
	ProcessorWindowController window;
	CacheManager cache;
	GameObject prefabs;
	StringWriter log;

	public ProcessorJobsTest()
	{
		PlayerPrefs.SetInt("done_tutorial", 1);
		FirstScene.Create().enabled = false;
		EtceteraAndroid.ReviewRequests.Clear();
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		cache = CreateCache();
		Global.gameCacheCtrl = cache;
		CreateGamePanel();
		CreateProcessorScreen();
		processor.Set(null);
		FrameRunner.Step();
	}

	#region jobs

	[Fact]
	public void ProcessingFoodTakesItsIngredientsIntoAFreeSlot()
	{
		ProcessorFoodButton button = OpenWindowAndSelect(0);

		button.SendMessage("OnDoButtonClick");

		ProcessorProcessingInfo info = processor.Processors[0].ProcessingInfos[0];
		Assert.Equal(16, info.footId);
		Assert.InRange(info.Remain, 58f, 60f);
		Assert.Equal(6, DataLogic.GetFoodQuantity(2));
		Assert.Equal(7, DataLogic.GetFoodQuantity(4));
	}

	[Fact]
	public void MissingIngredientsShowHowToGetThemInsteadOfProcessing()
	{
		DataLogic.SellInvisible(4, 8, out int price);
		ProcessorFoodButton button = OpenWindowAndSelect(0);
		Assert.True(((GameObject)Get(button, "howToGetButton")).activeSelf);
		Assert.False(((GameObject)Get(button, "doButton")).activeSelf);

		List<string> shown = Popups(() => button.SendMessage("OnHowToGetButtonClick"));

		Assert.Equal(new[] { "ProcessorHowToGetPanel" }, shown);
		Assert.Null(processor.Processors[0].ProcessingInfos[0]);
		Assert.Equal(8, DataLogic.GetFoodQuantity(2));
		UISysFontLabel[] texts = HowToGetPanel(16);
		Assert.Equal("Raised on the farm.", texts[0].Text);
		Assert.Equal("Raised on the farm.", texts[1].Text);
	}

	[Fact]
	public void CollectingProcessedFoodPaysTheFirstTimeBonusAndShowsTheNewFood()
	{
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
		Call(window, "DoInstanceFinish", (object)null);
		FrameRunner.Step();

		Assert.Equal(48, DataLogic.UserTicket);
		Assert.Equal(0f, processor.Processors[0].ProcessingInfos[0].Remain);
		Assert.True(processing.IsDone());
	}

	[Fact]
	public void BuildingTheSecondProcessorTakesItsCoinsUnlocksTheThirdAndAsksForAReview()
	{
		DataLogic.AddPoint(500);

		BuyInShop(2);

		Assert.Equal(0, DataLogic.UserPoint);
		Assert.True(DataLogic.IsBoughtProcessor(2));
		Assert.Equal(0, DataLogic.GetProcessorState(3));
		Assert.Equal(2, processor.Processors.Count);
		Assert.Contains(Localization.instance.Get("ask_review_title"), EtceteraAndroid.ReviewRequests);
	}

	[Fact]
	public void BuildingTheFifthProcessorArmsTheSpecialExchange()
	{
		DataLogic.AddPoint(500 + 1500 + 3000 + 5000);
		for (int id = 2; id <= 4; id++) {
			DataLogic.BuyProcessor(id, DProcessorTable.GetProcessor(id).price_buy_gold);
		}

		BuyInShop(5);

		Assert.True(DataLogic.IsBoughtProcessor(5));
		Assert.Equal(1, PlayerPrefs.GetInt("first_time_special_mission", 0));
		Assert.NotNull(ExchangeManager.Instance.lastExchange);
	}

	[Fact]
	public void LevellingUpAProcessorTakesItsCoinsAndShowsAStar()
	{
		DataLogic.AddPoint(300);

		ProcessorBuyItemController item = BuyInShop(1);

		Assert.Equal(1, DataLogic.GetLevelProcessor(1));
		Assert.Equal(0, DataLogic.UserPoint);
		FrameRunner.Run(1f);
		ProcessorLevelStar[] stars = (ProcessorLevelStar[])Get(View(1), "levelStars");
		Assert.True(stars[0].gameObject.activeSelf);
		Assert.False(stars[1].gameObject.activeSelf);
		Assert.Equal("600", ((UILabelAutoSize)Get(item, "point")).text);
	}

	#endregion

	#region rules

	[Fact]
	public void ProcessingTimeShrinksWithTheLevelAndAHalfTimeEvent()
	{
		DataLogic.AddPoint(300 + 600 + 1200);
		DataLogic.LevelupProcessor(1, 300);
		DataLogic.LevelupProcessor(1, 600);
		DataLogic.LevelupProcessor(1, 1200);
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
		Process(0);
		Process(0);
		Process(0);
		ProcessorFoodButton button = window.foodButtons[0];

		List<string> shown = Popups(() => button.SendMessage("OnDoButtonClick"));

		Assert.Equal(new[] { "PopupPanel" }, shown);
		Assert.Equal(2, DataLogic.GetFoodQuantity(2));
		Assert.Null(processor.Processors[0].ProcessingInfos[3]);
	}

	[Fact]
	public void WithTooFewTicketsTheProcessingGoesOnAndTheTicketShopIsOffered()
	{
		ProcessorProcessing processing = Process(0);
		DataLogic.SetTicket(1);
		float remain = processor.Processors[0].ProcessingInfos[0].Remain;

		List<string> shown = Popups(() => {
			processing.SendMessage("OnClick");
			Call(window, "DoInstanceFinish", (object)null);
		});

		Assert.Equal(new[] { "PersonConfirmPanel", "PopupTicketPanel" }, shown);
		Assert.Equal(1, DataLogic.UserTicket);
		Assert.InRange(processor.Processors[0].ProcessingInfos[0].Remain, remain - 1, remain);
	}

	[Fact]
	public void DoneFoodStaysOnTheTableWhileTheWarehouseIsFull()
	{
		ProcessorProcessingInfo done = new ProcessorProcessingInfo();
		done.Start(16, -1f);
		processor.Processors[0].ProcessingInfos[0] = done;
		FrameRunner.Step();
		DataLogic.AddFood(1, 550);

		List<string> shown = Popups(() => View(1).SendMessage("OnCompletedTableClick"));

		Assert.Equal(new[] { "PopupPanel" }, shown);
		Assert.Same(done, processor.Processors[0].ProcessingInfos[0]);
		Assert.Equal(0, DataLogic.GetFoodQuantity(16));
	}

	[Fact]
	public void BuildingWithoutEnoughCoinsBuildsNothing()
	{
		List<string> shown = Popups(() => {
			ShopItem(2).OnBuyClick();
			Call(Get(ShopItem(2), "listCtrl"), "Buy", (object)null);
		});

		Assert.Equal(new[] { "PersonConfirmPanel", "PopupPanel" }, shown);
		Assert.False(DataLogic.IsBoughtProcessor(2));
		Assert.Single(processor.Processors);
	}

	[Fact]
	public void AProcessorStopsAtLevelThreeWithSixSlots()
	{
		DataLogic.AddPoint(300 + 600 + 1200 + 5000);
		BuyInShop(1);
		BuyInShop(1);
		ProcessorBuyItemController item = BuyInShop(1);

		((ProcessorBuySSController)Get(Get(item, "listCtrl"), "ssController")).LevelupProcessor();

		Assert.Equal(3, DataLogic.GetLevelProcessor(1));
		Assert.Equal(5000, DataLogic.UserPoint);
		Assert.Equal(ProcessorBuyState.MAX, item.State);
		Assert.True(((GameObject)Get(item, "bought")).activeSelf);
		Assert.False(((GameObject)Get(item, "unlock")).activeSelf);
		DataLogic.AddFood(2, 10);
		for (int i = 0; i < 6; i++) {
			Process(0);
		}
		Assert.NotNull(processor.Processors[0].ProcessingInfos[5]);
	}

	#endregion

	#region taps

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
		if (!window.IsShowing) {
			View(1).SendMessage("OnClick");
			window.processorWindowShowHide.SendMessage("ProcessWindowMoveInCompleted");
			FrameRunner.Step();
		}
		ProcessorFoodButton button = window.foodButtons[slot];
		button.SendMessage("OnClick");
		return button;
	}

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
		processor.Processors[0].ProcessingInfos[0].endTime = DateTime.Now.AddSeconds(-1);
		FrameRunner.Run(0.5f);
		return processing;
	}

	// The shop popup on the item: its button, the confirm's OK, then the popup hidden and the build animation's triggers.
	ProcessorBuyItemController BuyInShop(int id)
	{
		ProcessorBuyItemController item = ShopItem(id);
		ProcessorBuyController list = (ProcessorBuyController)Get(item, "listCtrl");
		bool bought = DataLogic.IsBoughtProcessor(id);
		item.OnBuyClick();
		Call(list, bought ? "Levelup" : "Buy", (object)null);
		list.ssController.SendMessage("OnFinishHidePanel");
		FrameRunner.Step();
		Trigger("Build", "build_end");
		if (!bought) {
			Trigger("00" + id, "build_end");
		}
		item.Refresh();
		return item;
	}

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
			int at = line.IndexOf("Scene '");
			if (at >= 0) {
				shown.Add(line.Substring(at + 7, line.IndexOf('\'', at + 7) - at - 7));
			}
		}
		foreach (SSPopupData waiting in (IList)Get(SSSceneManager.Instance, "popupsWaiting")) {
			shown.Add(waiting.sceneName);
		}
		return shown;
	}

	// ProcessorHowToGetPanel's controller given the food, as SSSceneManager would hand it on.
	UISysFontLabel[] HowToGetPanel(int foodId)
	{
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

	void HalfTimeEvent(bool on)
	{
		double now = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		EventData.Instance.LoadFromJson(on ? new JSONObject("{\"event\":true,\"current_time\":" + (long)now + ",\"from\":" + (long)(now - 60) +
			",\"to\":" + (long)(now + 3600) + ",\"img_url\":\"\",\"link_url\":\"\",\"event_type\":" + EventData.EVENT_HALF_TIME + "}") : null);
	}

	#endregion

	#region the scene's objects

	GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Child(prefabs, name);
		foreach (Type t in components) {
			go.AddComponent(t);
		}
		return go;
	}

	CacheManager CreateCache()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (string effect in new[] { "ProcessorGet", "GetSmokeEffect", "GrowUp", "Crap", "Smoke", "MusicNote", "GlowBallTail", "ExchangeEffect" }) {
			list.Add(Prefab(effect, typeof(ParticleSystem)));
		}
		list.Add(Prefab("Build", typeof(BoneAnimation)));
		for (int id = 1; id <= 8; id++) {
			list.Add(Prefab("00" + id, typeof(BoneAnimation)));
		}
		foreach (string worker in new[] { "Mikage", "Hachiken", "Komaba", "Aikawa", "Yoshino", "Tokiwa", "Tamako" }) {
			list.Add(Prefab(worker, typeof(Animation), typeof(UnityAnimationEventListener), typeof(CharactorController)));
		}
		GameObject workerAction = Prefab("WorkerAction", typeof(WorkerAction), typeof(Talker));
		Set(workerAction.GetComponent<WorkerAction>(), "rotation", Child(workerAction, "Rotation"));
		list.Add(workerAction);

		GameObject food = Prefab("FoodOnTable");
		Child<SpriteResizer>(food, "Icon");
		list.Add(food);

		GameObject view = Prefab("Processor");
		ProcessorProcessorView ppv = view.AddComponent<ProcessorProcessorView>();
		ppv.processorImage = view.AddComponent<UISprite>();
		ppv.completedFootsTable = Child(view, "Table").transform;
		ProcessorLevelStar[] stars = new ProcessorLevelStar[3];
		for (int i = 0; i < 3; i++) {
			stars[i] = Child<ProcessorLevelStar>(view, "Star" + i);
			Set(stars[i], "starAnim", stars[i].gameObject.AddComponent<Animation>());
			UISprite yellow = Child<UISprite>(stars[i].gameObject, "Yellow");
			yellow.gameObject.AddComponent<ColorAnimationHelper>();
			UISprite white = Child<UISprite>(stars[i].gameObject, "White");
			white.gameObject.AddComponent<ColorAnimationHelper>();
			Set(stars[i], "starYellow", yellow);
			Set(stars[i], "starWhite", white);
		}
		Set(ppv, "levelStars", stars);
		Set(ppv, "levelupEffect", view.AddComponent<ParticleSystem>());
		list.Add(view);

		GameObject processing = Prefab("Processing", typeof(BoxCollider));
		ProcessorProcessing pp = processing.AddComponent<ProcessorProcessing>();
		Set(pp, "remainObj", Child(processing, "Remain"));
		Set(pp, "instanceFinishObj", Child(processing, "InstanceFinish"));
		Set(pp, "progressSlider", Child<UISlider>(processing, "Slider"));
		Set(pp, "progressBackground", Child<SpriteResizer>(processing, "Background"));
		Set(pp, "progressForeground", Child<SpriteResizer>(processing, "Foreground"));
		pp.progressRemain = Child<UILabel>(processing, "RemainText");
		list.Add(processing);

		GameObject go = Inactive("Caches");
		CacheManager cm = go.AddComponent<CacheManager>();
		cm.prefabs = list.ToArray();
		go.SetActive(true);
		return cm;
	}

	void CreateGamePanel()
	{
		GameObject root = Inactive("GamePanel");
		GamePanelController panel = root.AddComponent<GamePanelController>();
		Set(panel, "m_Coin", Child<UILabel>(root, "Coin"));
		Set(panel, "m_Ticket", Child<UILabel>(root, "Ticket"));
		Set(panel, "m_TabController", Child<TabController>(root, "TabMenu"));
		Set(panel, "m_MissionNotif", Child<UISprite>(root, "MissionNotif"));
		Set(panel, "m_WarehouseNotif", Child<StretchAutoHide>(root, "WarehouseNotif"));
		panel.m_ProcessorNotify = Child(root, "ProcessorNotify");
		panel.m_WareHouse = Child(root, "WareHouse").transform;
		panel.foodFlyTarget = Child(root, "FoodFlyTarget").transform;
		FoodFly fly = Child<FoodFly>(root, "FoodFly");
		Set(fly, "cache", cache);
		Set(fly, "flyPanel", Child<UIPanel>(root, "FlyPanel"));
		Set(fly, "warehouseButton", panel.m_WareHouse);
		Set(fly, "missionFoodStartPos", Child(root, "MissionFoodStart").transform);
		root.SetActive(true);
		Set(AppController.Instance, "gamePanel", panel);
	}

	PageManager CreatePageManager(GameObject parent, string name, GameObject page)
	{
		PageManager pm = Child<PageManager>(parent, name);
		Set(pm, "moveTarget", Child(pm.gameObject, "MoveTarget").transform);
		Set(pm, "pagePrefab", page);
		Set(pm, "pageWidth", 640);
		Set(pm, "maxPage", 1);
		return pm;
	}

	void CreateProcessorScreen()
	{
		GameObject root = Inactive("ProcessorPanel");
		processor = root.AddComponent<ProcessorController>();
		processor.cacheManager = cache;
		GameObject page = Prefab("ProcessorPage");
		Set(page.AddComponent<ProcessorPageContent>(), "processorsRoot", Child(page, "Processors").transform);
		processor.pageManager = CreatePageManager(root, "Pages", page);
		foreach (string field in new[] { "effectRoot", "workerRoot", "foodsFlyRoot", "leftOutPos", "rightOutPos" }) {
			Set(processor, field, Child(root, field).transform);
		}
		Set(processor, "buttonShop", Child(root, "ButtonShop"));
		Set(processor, "panel", Child<UIPanel>(root, "Panel"));
		Set(processor, "camera2D", Child<Camera>(root, "Camera2D"));
		Set(processor, "processorGetObj", Child<Animation>(root, "ProcessorGetObj").gameObject);
		Set(processor, "limits", new FixCloudLimitX[0]);
		Set(processor, "eventObject", Child(root, "Event"));
		Set(processor, "eventMessage", Child<UISprite>(root, "EventMessage"));

		GameObject win = Child(root, "Window");
		window = win.AddComponent<ProcessorWindowController>();
		processor.processorWindowController = window;
		window.cacheManager = cache;
		window.processingTransform = Child(win, "Processings").transform;
		window.arrow = Child(win, "Arrow").transform;
		Set(window, "header", Child<UITexture>(win, "Header"));
		PageManager pads = CreatePageManager(win, "Pads", Prefab("Pad", typeof(PageContent)));
		Set(pads, "maxPage", 2);
		Set(window, "pageManager", pads);
		ProcessorWindowShowHide showHide = Child<ProcessorWindowShowHide>(win, "ShowHide");
		showHide.gameObject.AddComponent<Animation>();
		Set(showHide, "closeButton", Child(win, "Close"));
		Set(showHide, "windowControl", window);
		Set(showHide, "processorPos", Child(win, "ProcessorPos").transform);
		Set(showHide, "pageManager", pads);
		Set(showHide, "mSlidingRoot", Child(win, "SlidingRoot").transform);
		window.processorWindowShowHide = showHide;
		window.foodButtons = new ProcessorFoodButton[3];
		for (int i = 0; i < 3; i++) {
			window.foodButtons[i] = FoodButton(win, i);
		}

		GameObject shop = Child(root, "ProcessorBuyPanel");
		ProcessorBuyController list = Child<ProcessorBuyController>(shop, "List");
		list.items = new ProcessorBuyItemController[0];
		Set(shop.AddComponent<ProcessorBuySSController>(), "buyListCtrl", list);
		root.SetActive(true);
	}

	ProcessorFoodButton FoodButton(GameObject parent, int index)
	{
		ProcessorFoodButton button = Child<ProcessorFoodButton>(parent, "Food" + index);
		GameObject go = button.gameObject;
		Set(button, "processWindowController", window);
		Set(button, "foodIcon", Child<SpriteResizer>(go, "Icon"));
		Set(button, "foodName", Child<UILabelAutoSize>(go, "Name"));
		Set(button, "foodPrice", Child<UILabel>(go, "Price"));
		Set(button, "timeProcess", Child<UILabel>(go, "Time"));
		Set(button, "newIcon", Child(go, "New"));
		GameObject req = Child(go, "Req");
		ProcessorFoodReq[] reqs = new ProcessorFoodReq[3];
		for (int i = 0; i < 3; i++) {
			reqs[i] = Child<ProcessorFoodReq>(req, "Req" + i);
			Set(reqs[i], "foodImg", Child<SpriteResizer>(reqs[i].gameObject, "Icon"));
			Set(reqs[i], "numFoodBg", Child<UISprite>(reqs[i].gameObject, "Bg"));
			Set(reqs[i], "numReq", Child<UILabel>(reqs[i].gameObject, "Num"));
		}
		Set(button, "foodsReq", reqs);
		Set(button, "reqRoot", req);
		Set(button, "doButton", Child(go, "Do"));
		Set(button, "howToGetButton", Child(go, "HowToGet"));
		return button;
	}

	// The shop popup's row for the processor.
	ProcessorBuyItemController ShopItem(int id)
	{
		ProcessorBuyController list = processor.GetComponentInChildren<ProcessorBuyController>();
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
		go.SetActive(true);
		List<ProcessorBuyItemController> items = new List<ProcessorBuyItemController>(list.items);
		items.Add(item);
		list.items = items.ToArray();
		return item;
	}

	#endregion
}
