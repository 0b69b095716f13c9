/*
 * Builds the processor screen on plain game objects so tests can run it without its scene: a
 * prefab cache, the game panel, and the processor panel with its window and shop.
 * CreateProcessorScreen fixes the order. First come the inactive prefab holder and the cache,
 * which is published as Global.gameCacheCtrl before the panels that use it. Then the panels are
 * built, ProcessorController.Set is called, and one frame runs. Roots are built inactive, their
 * private fields are set by reflection, and only then are they activated, so their components
 * start with the references in place.
 */
using System;
using System.Collections.Generic;
using SmoothMoves;
using UnityEngine;

// The processor screen (ProcessorPanel) as its scene holds it, on plain objects, with the cache of the prefabs it
// fetches by name, the GamePanel popup (coins, tab menu, food-fly target) and its shop popup (ProcessorBuyPanel,
// as loaded before); the first scene's managers come first.
public abstract class ProcessorTest : GameTest
{
	protected ProcessorController processor;
	protected ProcessorWindowController window;
	protected ProcessorBuySSController shop;
	/// <summary>
	/// The prefab cache shared by the food fly, the processor and its window.
	/// </summary>
	CacheManager cache;
	/// <summary>
	/// Holder for the prefab templates, kept inactive so their components never start.
	/// </summary>
	GameObject prefabs;

	// The screen as ProcessorController.Set leaves it when shown, the saved processors loaded.
	protected void CreateProcessorScreen()
	{
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		cache = CreateCache();
		Global.gameCacheCtrl = cache;
		CreateGamePanel();
		CreateProcessorPanel();
		// One frame after Set lets the created views start.
		processor.Set(null);
		FrameRunner.Step();
	}

	/// <summary>
	/// A template under the inactive holder, with the given components added.
	/// </summary>
	GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Child(prefabs, name);
		foreach (Type t in components) {
			go.AddComponent(t);
		}
		return go;
	}

	/// <summary>
	/// Fills the cache with templates named as the game fetches them: particle effects, build
	/// animations, workers, and the processor, processing and food views, each given the child
	/// objects its fields need. The cache object is activated only after its prefab array is set.
	/// </summary>
	CacheManager CreateCache()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (string effect in new[] { "ProcessorGet", "GetSmokeEffect", "GrowUp", "Crap", "Smoke", "MusicNote", "GlowBallTail", "ExchangeEffect" }) {
			list.Add(Prefab(effect, typeof(ParticleSystem)));
		}
		list.Add(Prefab("Build", typeof(BoneAnimation)));
		// One build animation per processor id 1 to 8, named 001 to 008, which BuyInShop triggers.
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
		// Three level stars, each with yellow and white sprites that carry color animation
		// helpers.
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
		// The notification fields are children of the panel, so the panel's code has objects to
		// show and hide.
		Set(panel, "m_WarehouseNotif", Child<StretchAutoHide>(root, "WarehouseNotif"));
		panel.m_ProcessorNotify = Child(root, "ProcessorNotify");
		panel.m_WareHouse = Child(root, "WareHouse").transform;
		panel.foodFlyTarget = Child(root, "FoodFlyTarget").transform;
		// The food fly gets the same cache and the warehouse button as its target.
		FoodFly fly = Child<FoodFly>(root, "FoodFly");
		Set(fly, "cache", cache);
		Set(fly, "flyPanel", Child<UIPanel>(root, "FlyPanel"));
		Set(fly, "warehouseButton", panel.m_WareHouse);
		Set(fly, "missionFoodStartPos", Child(root, "MissionFoodStart").transform);
		root.SetActive(true);
		// Set on AppController, so game code that reaches the game panel gets this one.
		Set(AppController.Instance, "gamePanel", panel);
	}

	/// <summary>
	/// A page manager with its move target and page template, 640 wide with one page; the window's
	/// pads raise it to two.
	/// </summary>
	PageManager CreatePageManager(GameObject parent, string name, GameObject page)
	{
		PageManager pm = Child<PageManager>(parent, name);
		Set(pm, "moveTarget", Child(pm.gameObject, "MoveTarget").transform);
		Set(pm, "pagePrefab", page);
		Set(pm, "pageWidth", 640);
		Set(pm, "maxPage", 1);
		return pm;
	}

	void CreateProcessorPanel()
	{
		GameObject root = Inactive("ProcessorPanel");
		processor = root.AddComponent<ProcessorController>();
		processor.cacheManager = cache;
		GameObject page = Prefab("ProcessorPage");
		// The page template carries the root that processor views are placed under.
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

		// The window, its pads and its show-hide are wired to one another; the show-hide also gets
		// the pads and the window controller.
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
		Transform sliding = Child(win, "SlidingRoot").transform;
		// 40 is the hidden window's sliding position, which the tests read back.
		sliding.localPosition = new Vector3(0f, 40f, 0f);
		Set(showHide, "mSlidingRoot", sliding);
		window.processorWindowShowHide = showHide;
		window.foodButtons = new ProcessorFoodButton[3];
		for (int i = 0; i < 3; i++) {
			window.foodButtons[i] = FoodButton(win, i);
		}

		// The shop is registered under its scene name, with an empty item list that ShopItem grows
		// row by row.
		shop = Register<ProcessorBuySSController>("ProcessorBuyPanel");
		ProcessorBuyController list = Child<ProcessorBuyController>(shop.gameObject, "List");
		list.items = new ProcessorBuyItemController[0];
		Set(shop, "buyListCtrl", list);
		// Activated last, after the window and the shop are wired.
		root.SetActive(true);
	}

	/// <summary>
	/// One food button with three ingredient rows, plus the do and how-to-get buttons whose
	/// visibility the tests check.
	/// </summary>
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
}
